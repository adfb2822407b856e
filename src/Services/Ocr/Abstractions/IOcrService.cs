using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalvoTra.SDK.Services.Ocr.Models;

namespace JalvoTra.SDK.Services.Ocr.Abstractions
{
    /// <summary>
    /// OCR（光学字符识别）服务接口。
    /// 所有 OCR 引擎实现都应实现此接口，
    /// 以便能够通过统一的方式访问和切换。
    /// </summary>
    public interface IOcrService : System.IDisposable
    {
        /// <summary>
        /// 获取 OCR 引擎名称。
        /// </summary>
        string EngineName { get; }

        /// <summary>
        /// 获取 OCR 引擎版本。
        /// </summary>
        string EngineVersion { get; }

        /// <summary>
        /// 获取 OCR 引擎提供商（公司或组织名称）。
        /// </summary>
        string Provider { get; }
        
        /// <summary>
        /// 异步初始化 OCR 引擎。
        /// </summary>
        /// <param name="cancellationToken">取消令牌。</param>
        Task InitializeAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 执行图像的光学字符识别（OCR）。
        /// </summary>
        /// <param name="image">来源无关的 OCR 图像输入。</param>
        /// <param name="cancellationToken">取消令牌，用于取消识别操作。</param>
        /// <returns>包含识别结果的 OcrResult。</returns>
        Task<OcrResult> RecognizeAsync(
            OcrImageInput image,
            CancellationToken cancellationToken = default)
        {
            // The single-argument overload always delegates to the configured overload with
            // Standard(), so an implementer only needs to override that one.
            return RecognizeAsync(image, OcrConfiguration.Standard(), cancellationToken);
        }

        /// <summary>
        /// 使用指定配置执行图像的光学字符识别（OCR）。
        /// </summary>
        Task<OcrResult> RecognizeAsync(
            OcrImageInput image,
            OcrConfiguration configuration,
            CancellationToken cancellationToken = default)
        {
            // An implementer that overrides neither overload gets NotSupportedException from both,
            // including the one without a configuration.
            throw new System.NotSupportedException(
                "当前 OCR 引擎不支持 OcrImageInput 输入，请升级主程序或使用文件路径输入。");
        }

        /// <summary>
        /// 检查 OCR 引擎是否已初始化且可用。
        /// </summary>
        /// <returns>如果引擎可用则返回 true。</returns>
        bool IsAvailable();

        /// <summary>
        /// 获取当前引擎支持的所有语言代码列表。
        /// </summary>
        /// <returns>支持的语言代码列表（如 ["zh-Hans-CN", "en-US"]）。</returns>
        IReadOnlyList<string> GetSupportedLanguages();

        /// <summary>
        /// 检查是否支持指定语言的识别。
        /// </summary>
        /// <param name="languageCode">语言代码。</param>
        /// <returns>如果支持则返回 true。</returns>
        bool IsLanguageSupported(string languageCode);

        /// <summary>
        /// 获取此 OCR 引擎的功能特性。
        /// </summary>
        /// <returns>一个 OcrCapabilities 值。</returns>
        OcrCapabilities GetCapabilities();

        /// <summary>
        /// 设置 OCR 识别语言。
        /// </summary>
        /// <param name="languageCode">语言代码（如 "zh-Hans-CN" 或 "en-US"）。</param>
        void SetLanguage(string languageCode);

        /// <summary>
        /// 获取当前设置的 OCR 识别语言。
        /// </summary>
        /// <returns>当前语言代码。</returns>
        string GetCurrentLanguage();

        /// <summary>
        /// 获取 OCR 引擎的性能指标。
        /// </summary>
        OcrPerformanceMetrics GetPerformanceMetrics();

        /// <summary>
        /// 重置性能指标统计。
        /// </summary>
        void ResetPerformanceMetrics();
    }

    /// <summary>
    /// 表格 OCR（光学字符识别）服务接口。
    /// 用于表格结构识别和单元格 OCR 操作。
    /// </summary>
    public interface ITableOcrService : System.IDisposable
    {
        /// <summary>
        /// 获取 OCR 引擎名称。
        /// </summary>
        string EngineName { get; }

        /// <summary>
        /// 获取 OCR 引擎版本。
        /// </summary>
        string EngineVersion { get; }

        /// <summary>
        /// 获取 OCR 引擎提供商（公司或组织名称）。
        /// </summary>
        string Provider { get; }

        /// <summary>
        /// 检查引擎是否可用。
        /// </summary>
        bool IsAvailable();
        
        /// <summary>
        /// 异步初始化 OCR 引擎。
        /// </summary>
        /// <param name="cancellationToken">取消令牌。</param>
        Task InitializeAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// 使用 OCR 识别图像中的表格结构。
        /// </summary>
        /// <param name="image">来源无关的 OCR 图像输入。</param>
        /// <param name="cancellationToken">取消令牌。</param>
        Task<TableOcrResult> RecognizeTableAsync(
            OcrImageInput image,
            CancellationToken cancellationToken = default)
        {
            // Only file-path inputs with a non-blank path are forwarded. Other input kinds throw
            // unless an implementer overrides this member.
            if (image.Kind == OcrImageInputKind.FilePath && !string.IsNullOrWhiteSpace(image.FilePath))
            {
                return RecognizeTableFromFileAsync(image.FilePath, cancellationToken);
            }

            throw new System.NotSupportedException(
                "当前表格 OCR 引擎不支持 OcrImageInput 字节输入，请升级主程序或使用文件路径输入。");
        }

        /// <summary>
        /// 使用 OCR 从文件路径识别图像中的表格结构。
        /// </summary>
        Task<TableOcrResult> RecognizeTableFromFileAsync(string imagePath, CancellationToken cancellationToken = default);
    }
}
