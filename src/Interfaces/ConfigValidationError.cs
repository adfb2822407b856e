namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 配置验证错误
    /// </summary>
    public class ConfigValidationError
    {
        /// <summary>
        /// 出错的属性名
        /// </summary>
        public string Path { get; set; } = string.Empty;

        /// <summary>
        /// 错误代码（如 "TYPE_MISMATCH"）
        /// </summary>
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// 错误消息
        /// </summary>
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// 期望的值或格式
        /// </summary>
        public string? Expected { get; set; }

        /// <summary>
        /// 实际的值
        /// </summary>
        public object? Actual { get; set; }
    }
}
