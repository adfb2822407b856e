namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// OCR 识别配置
    /// </summary>
    public class OcrConfiguration
    {
        /// <summary>
        /// 标准配置
        /// </summary>
        public static OcrConfiguration Standard() => new OcrConfiguration();
    }
}
