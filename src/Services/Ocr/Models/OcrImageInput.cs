namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// 来源无关的 OCR 图像输入
    /// </summary>
    public class OcrImageInput
    {
        /// <summary>
        /// 输入来源类型
        /// </summary>
        public OcrImageInputKind Kind { get; init; }

        /// <summary>
        /// 图像文件路径（Kind 为 FilePath 时）
        /// </summary>
        public string? FilePath { get; init; }

        /// <summary>
        /// 图像字节（Kind 为 Bytes 时）
        /// </summary>
        public byte[]? Bytes { get; init; }
    }
}
