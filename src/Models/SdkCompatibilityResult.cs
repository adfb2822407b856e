namespace JalvoTra.SDK.Models
{
    /// <summary>
    /// 插件 SDK 版本兼容性检查结果
    /// </summary>
    public class SdkCompatibilityResult
    {
        /// <summary>
        /// 插件是否与当前 SDK 兼容
        /// </summary>
        public bool IsCompatible { get; init; }

        /// <summary>
        /// 兼容性说明
        /// </summary>
        public string StatusMessage { get; init; } = string.Empty;
    }
}
