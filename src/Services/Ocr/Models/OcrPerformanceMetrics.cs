namespace JalvoTra.SDK.Services.Ocr.Models
{
    /// <summary>
    /// OCR 引擎性能指标
    /// </summary>
    public class OcrPerformanceMetrics
    {
        /// <summary>
        /// 调用总次数
        /// </summary>
        public long TotalCalls { get; set; }

        /// <summary>
        /// 成功次数
        /// </summary>
        public long SuccessfulCalls { get; set; }

        /// <summary>
        /// 失败次数
        /// </summary>
        public long FailedCalls { get; set; }

        /// <summary>
        /// 识别的字符总数
        /// </summary>
        public long TotalCharactersRecognized { get; set; }

        /// <summary>
        /// 识别的行总数
        /// </summary>
        public long TotalLinesRecognized { get; set; }

        /// <summary>
        /// 最短耗时（毫秒）；新对象从 double.MaxValue 开始，以便用 Math.Min 合并
        /// </summary>
        public double MinElapsedMs { get; set; } = double.MaxValue;

        /// <summary>
        /// 最长耗时（毫秒）
        /// </summary>
        public double MaxElapsedMs { get; set; }

        /// <summary>
        /// 平均耗时（毫秒）
        /// </summary>
        public double AverageElapsedMs { get; set; }

        /// <summary>
        /// 平均置信度
        /// </summary>
        public double AverageConfidence { get; set; }
    }
}
