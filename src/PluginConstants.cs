using System;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 插件相关常量定义
    /// </summary>
    public static class PluginConstants
    {
        /// <summary>
        /// 官方插件 ID 前缀
        /// </summary>
        public const string IdPrefix = "com.PriveNor.";

        /// <summary>
        /// 验证插件 ID 是否符合规范
        /// 规则：必须以 "com.PriveNor." 开头，前缀后至少有一个有效后缀字符
        /// 有效后缀字符：字母、数字、点（.）、下划线（_）、连字符（-）
        /// </summary>
        /// <param name="pluginId">插件 ID</param>
        /// <returns>验证是否通过</returns>
        public static bool IsValidPluginId(string pluginId)
        {
            if (string.IsNullOrWhiteSpace(pluginId))
                return false;

            // The comparison is ordinal, so case must match: "COM.PriveNor.x" is rejected.
            if (!pluginId.StartsWith(IdPrefix, StringComparison.Ordinal))
                return false;

            // This rejects an ID that is exactly the prefix, such as "com.PriveNor.", which has an
            // empty suffix.
            if (pluginId.Length <= IdPrefix.Length)
                return false;

            var suffix = pluginId.Substring(IdPrefix.Length);
            foreach (var c in suffix)
            {
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not just ASCII, so a
                // suffix with Chinese characters passes.
                if (!char.IsLetterOrDigit(c) && c != '.' && c != '_' && c != '-')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 获取 ID 验证失败的具体原因
        /// </summary>
        /// <param name="pluginId">插件 ID</param>
        /// <returns>错误信息，验证通过返回 null</returns>
        public static string? GetValidationError(string pluginId)
        {
            // Checks run in the same order as IsValidPluginId, so the message names the first rule
            // that fails.
            if (string.IsNullOrWhiteSpace(pluginId))
                return "插件 ID 不能为空";

            if (!pluginId.StartsWith(IdPrefix, StringComparison.Ordinal))
                return $"插件 ID 必须以 \"{IdPrefix}\" 开头，当前值: {pluginId}";

            if (pluginId.Length <= IdPrefix.Length)
                return $"插件 ID 前缀后至少需要一个字符，当前值: {pluginId}";

            var suffix = pluginId.Substring(IdPrefix.Length);
            // A suffix made only of whitespace would fail the character loop anyway; this gives it
            // a clearer message.
            if (string.IsNullOrWhiteSpace(suffix))
                return $"插件 ID 前缀后至少需要一个有效字符，当前值: {pluginId}";

            foreach (var c in suffix)
            {
                if (!char.IsLetterOrDigit(c) && c != '.' && c != '_' && c != '-')
                    return $"插件 ID 只能包含字母、数字、点、下划线和连字符，无效字符: '{c}'";
            }

            return null;
        }
    }
}
