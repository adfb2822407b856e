using System;

namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// 文字识别结果
    /// </summary>
    public class OcrResult
    {
        /// <summary>
        /// 识别是否成功
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 识别出的文本
        /// </summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// 失败时的错误消息
        /// </summary>
        public string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// 给出此结果的引擎名称
        /// </summary>
        public string EngineName { get; set; } = string.Empty;

        /// <summary>
        /// 结果产生的时间
        /// </summary>
        public DateTimeOffset Timestamp { get; set; } = DateTimeOffset.Now;
    }
}
