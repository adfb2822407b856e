using System;

namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// OCR 引擎的功能特性
    /// </summary>
    [Flags]
    public enum OcrCapabilities
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 文字识别
        /// </summary>
        TextRecognition = 1,

        /// <summary>
        /// 表格识别
        /// </summary>
        TableRecognition = 2
    }
}
