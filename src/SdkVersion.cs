using System;
using JalvoTra.SDK.Models;
using JalvoTra.SDK.Models.Plugin;

namespace JalvoTra.SDK
{
    /// <summary>
    /// SDK 版本管理 - 独立于主应用版本
    /// </summary>
    public static class SdkVersion
    {
        /// <summary>
        /// 当前 SDK 版本
        /// </summary>
        public static readonly Version Current = new Version(1, 0, 0);

        /// <summary>
        /// 获取 SDK 版本字符串
        /// </summary>
        public static string CurrentString => Current.ToString();

        /// <summary>
        /// 检查插件是否与当前 SDK 兼容
        /// </summary>
        /// <param name="requiredVersion">插件要求的 SDK 版本</param>
        /// <returns>是否兼容</returns>
        public static bool IsCompatible(Version requiredVersion)
        {
            var result = SdkVersionCompatibility.CheckRequiredSdkVersion(requiredVersion);
            // Any failure of the check itself, or a missing result value, counts as incompatible.
            return result.IsSuccess && (result.Value?.IsCompatible ?? false);
        }

        /// <summary>
        /// 获取不兼容时的错误信息
        /// </summary>
        public static string? GetIncompatibilityReason(Version requiredVersion)
        {
            var result = SdkVersionCompatibility.CheckRequiredSdkVersion(requiredVersion);
            if (!result.IsSuccess)
            {
                // When the check itself fails, its user message is returned instead of a
                // compatibility message.
                return result.UserMessage;
            }

            var compatibilityResult = result.Value;
            // A missing result value returns null here, even though IsCompatible treats the same
            // case as incompatible.
            if (compatibilityResult == null || compatibilityResult.IsCompatible)
            {
                return null;
            }

            return compatibilityResult.StatusMessage;
        }
    }
}
