using System.Collections.Generic;
using JalvoTra.SDK.Services.Ocr.Models;

namespace JalvoTra.SDK.Services.Ocr.Abstractions
{
    /// <summary>
    /// OCR 诊断服务：查看已注册引擎及其性能指标
    /// </summary>
    public interface IOcrDiagnosticsService
    {
        /// <summary>
        /// 获取所有已注册的引擎名称列表。
        /// </summary>
        IReadOnlyList<string> GetRegisteredEngineNames();

        /// <summary>
        /// 获取所有已注册的可用引擎名称列表。
        /// </summary>
        IReadOnlyList<string> GetAvailableEngineNames();

        /// <summary>
        /// 获取所有引擎的性能指标。
        /// </summary>
        IReadOnlyDictionary<string, OcrPerformanceMetrics> GetAllPerformanceMetrics();

        /// <summary>
        /// 获取指定引擎的性能指标，引擎不存在时返回 null。
        /// </summary>
        OcrPerformanceMetrics? GetEnginePerformanceMetrics(string engineName);
    }
}
