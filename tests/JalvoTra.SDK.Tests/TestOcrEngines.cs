/*
 * Supplies the OCR engine doubles for OcrServiceManagerTests. BareOcrEngine keeps its state in
 * settable properties so tests can preset languages, capabilities and metrics, and it counts
 * InitializeAsync and Dispose calls. FakeOcrEngine adds the configured recognition overload,
 * records each configuration it receives and answers from its preset error. FakeTableOcrEngine
 * implements only file-based table recognition and records each path.
 */
using JalvoTra.SDK.Services.Ocr.Abstractions;
using JalvoTra.SDK.Services.Ocr.Models;

namespace JalvoTra.SDK.Tests;

/// <summary>
/// 不实现任何 RecognizeAsync 重载的测试引擎（调用方交给管理器的部分）
/// </summary>
internal class BareOcrEngine : IOcrService
{
    /// <summary>
    /// available feeds IsAvailable, which lets a test make the manager skip this engine.
    /// </summary>
    public BareOcrEngine(string name, bool available = true)
    {
        EngineName = name;
        Available = available;
    }

    public string EngineName { get; }

    public string EngineVersion => "1.0";

    public string Provider => "Test";

    public bool Available { get; set; }

    public List<string> Languages { get; set; } = new();

    public string CurrentLanguage { get; set; } = "zh-CN";

    public OcrCapabilities Capabilities { get; set; } = OcrCapabilities.TextRecognition;

    public OcrPerformanceMetrics Metrics { get; set; } = new();

    public int InitializeCount { get; private set; }

    public int DisposeCount { get; private set; }

    public Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        InitializeCount++;
        return Task.CompletedTask;
    }

    public bool IsAvailable() => Available;

    public IReadOnlyList<string> GetSupportedLanguages() => Languages;

    /// <summary>
    /// Lookup ignores case, so "en-us" finds a listed "EN-us".
    /// </summary>
    public bool IsLanguageSupported(string languageCode) => Languages.Contains(languageCode, StringComparer.OrdinalIgnoreCase);

    public OcrCapabilities GetCapabilities() => Capabilities;

    public void SetLanguage(string languageCode) => CurrentLanguage = languageCode;

    public string GetCurrentLanguage() => CurrentLanguage;

    public OcrPerformanceMetrics GetPerformanceMetrics() => Metrics;

    /// <summary>
    /// Resets by replacing the metrics with a fresh object, so a reference held elsewhere keeps the
    /// old values.
    /// </summary>
    public void ResetPerformanceMetrics() => Metrics = new OcrPerformanceMetrics();

    public void Dispose() => DisposeCount++;
}

/// <summary>
/// 只实现带配置的 RecognizeAsync 的测试引擎，返回成功或指定的错误
/// </summary>
internal sealed class FakeOcrEngine : BareOcrEngine, IOcrService
{
    /// <summary>
    /// A null error means every recognition succeeds.
    /// </summary>
    public FakeOcrEngine(string name, bool available = true, string? error = null) : base(name, available)
    {
        Error = error;
    }

    public string? Error { get; }

    public List<OcrConfiguration> Configurations { get; } = new();

    /// <summary>
    /// Because the class lists IOcrService again, this public method replaces the interface's
    /// default body; without that re-declaration, interface calls would keep the default inherited
    /// through BareOcrEngine.
    /// </summary>
    public Task<OcrResult> RecognizeAsync(OcrImageInput image, OcrConfiguration configuration, CancellationToken cancellationToken = default)
    {
        Configurations.Add(configuration);
        // A failed result carries Error as its message and empty text. EngineName is always the
        // plain name, so any suffix seen in the tests comes from the manager.
        return Task.FromResult(new OcrResult
        {
            Success = Error == null,
            Text = Error == null ? $"text from {EngineName}" : string.Empty,
            ErrorMessage = Error ?? string.Empty,
            EngineName = EngineName
        });
    }
}

/// <summary>
/// 只实现按文件识别表格的测试引擎
/// </summary>
internal sealed class FakeTableOcrEngine : ITableOcrService
{
    /// <summary>
    /// Paths forwarded by the interface default, which InterfaceDefaults_ForwardOrThrowNotSupported
    /// checks.
    /// </summary>
    public List<string> Paths { get; } = new();

    public string EngineName => "TableTest";

    public string EngineVersion => "1.0";

    public string Provider => "Test";

    public bool IsAvailable() => true;

    public Task InitializeAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

    public Task<TableOcrResult> RecognizeTableFromFileAsync(string imagePath, CancellationToken cancellationToken = default)
    {
        Paths.Add(imagePath);
        return Task.FromResult(new TableOcrResult { Success = true, HtmlContent = "<table><tr><td>1</td></tr></table>" });
    }

    public void Dispose()
    {
    }
}
