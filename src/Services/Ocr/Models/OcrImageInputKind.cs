namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// OCR 图像输入的来源类型
    /// </summary>
    public enum OcrImageInputKind
    {
        /// <summary>
        /// 图像文件路径
        /// </summary>
        FilePath,

        /// <summary>
        /// 图像字节
        /// </summary>
        Bytes
    }
}
