namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 配置验证警告
    /// </summary>
    public class ConfigValidationWarning
    {
        /// <summary>
        /// 相关的属性名
        /// </summary>
        public string Path { get; set; } = string.Empty;

        /// <summary>
        /// 警告代码（如 "USING_DEFAULT"）
        /// </summary>
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// 警告消息
        /// </summary>
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// 处理建议
        /// </summary>
        public string? Suggestion { get; set; }
    }
}
