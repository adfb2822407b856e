/*
 * Drives the obsolete OcrServiceManager with the engines from TestOcrEngines. BareOcrEngine has no
 * recognition body, and FakeOcrEngine answers with success or a preset error. The tests cover
 * registration rules, choice of the default engine and its move on unregister, disposal, and
 * routing of recognition. Routing skips unavailable engines and falls back after failed results.
 * They also cover how languages, capabilities and performance metrics of all engines are merged.
 * The first engine registered becomes the default.
 */
using JalvoTra.SDK.Services.Ocr.Abstractions;
using JalvoTra.SDK.Services.Ocr.Core;
using JalvoTra.SDK.Services.Ocr.Models;

#pragma warning disable CS0618 // OcrServiceManager 已标记为过时，但仍是主程序兼容实现

namespace JalvoTra.SDK.Tests;

public class OcrServiceManagerTests
{
    /// <summary>
    /// A file-path input; the file never has to exist because no fake engine reads it.
    /// </summary>
    private static readonly OcrImageInput Image = new() { Kind = OcrImageInputKind.FilePath, FilePath = "image.png" };

    /// <summary>
    /// Registers each engine under its own EngineName in argument order, so the first argument
    /// becomes DefaultEngineName.
    /// </summary>
    private static OcrServiceManager CreateManager(params BareOcrEngine[] engines)
    {
        var manager = new OcrServiceManager();
        foreach (var engine in engines)
        {
            manager.RegisterEngine(engine.EngineName, engine);
        }
        return manager;
    }

    [Fact]
    public void RegisterEngine_RejectsBlankNullAndDuplicate_AndFirstIsDefault()
    {
        var manager = CreateManager(new BareOcrEngine("a"), new BareOcrEngine("b"));

        // A blank name throws ArgumentException, a null engine throws ArgumentNullException and a
        // name already in use throws ArgumentException; none of these failed calls changes the
        // count of 2 or the default.
        Assert.Throws<ArgumentException>(() => manager.RegisterEngine(" ", new BareOcrEngine("c")));
        Assert.Throws<ArgumentNullException>(() => manager.RegisterEngine("c", null!));
        Assert.Throws<ArgumentException>(() => manager.RegisterEngine("a", new BareOcrEngine("a")));
        Assert.Equal("a", manager.DefaultEngineName);
        Assert.Throws<ArgumentException>(() => manager.SetDefaultEngine("missing"));
        Assert.Equal(2, manager.EngineCount);
    }

    [Fact]
    public void UnregisterEngine_DisposesIt_AndMovesDefault()
    {
        var first = new BareOcrEngine("a");
        var manager = CreateManager(first, new BareOcrEngine("b"));

        // Unregistering the default disposes it once and hands the default to the remaining engine
        // b; a second call for the same name returns false.
        Assert.True(manager.UnregisterEngine("a"));

        Assert.Equal(1, first.DisposeCount);
        Assert.Equal("b", manager.DefaultEngineName);
        Assert.False(manager.UnregisterEngine("a"));
    }

    [Fact]
    public void Dispose_DisposesEveryEngine_AndLeavesNone()
    {
        var a = new BareOcrEngine("a");
        var b = new BareOcrEngine("b");
        var manager = CreateManager(a, b);

        // After Dispose, each engine has been disposed once, the registry is empty and no default
        // remains.
        manager.Dispose();

        Assert.Equal(1, a.DisposeCount);
        Assert.Equal(1, b.DisposeCount);
        Assert.Equal(0, manager.EngineCount);
        Assert.Null(manager.DefaultEngineName);
    }

    [Fact]
    public async Task Recognize_WithNoEngines_Fails()
    {
        // With no engines, RecognizeAsync returns a failed result with a message instead of
        // throwing.
        var result = await new OcrServiceManager().RecognizeAsync(Image);

        Assert.False(result.Success);
        Assert.Equal("没有可用的 OCR 引擎", result.ErrorMessage);
    }

    [Fact]
    public async Task Recognize_UnavailableDefault_GivesWayToAvailableEngine()
    {
        var unavailable = new FakeOcrEngine("a", available: false, error: "not ready");
        var available = new FakeOcrEngine("b");
        var manager = CreateManager(unavailable, available);
        // Auto fallback is off, yet b still answers: the unavailable default is skipped before it
        // is ever called (its Configurations stay empty), so this path is separate from failure
        // fallback.
        manager.EnableAutoFallback = false;

        var result = await manager.RecognizeAsync(Image);

        Assert.True(result.Success);
        Assert.Equal("b", result.EngineName);
        Assert.Empty(unavailable.Configurations);
    }

    [Fact]
    public async Task Recognize_FailedResult_FallsBackToAnotherEngine()
    {
        // Fallback is on by default: a returns a failed result, b is tried, and the manager
        // appends the fallback suffix to b's name.
        var manager = CreateManager(new FakeOcrEngine("a", error: "bad image"), new FakeOcrEngine("b"));

        var result = await manager.RecognizeAsync(Image);

        Assert.True(result.Success);
        Assert.Equal("b (故障转移)", result.EngineName);
    }

    [Fact]
    public async Task Recognize_AllFail_ReportsFirstEngineError()
    {
        // When every engine fails, the reported error comes from the primary engine, and the later
        // engine's error is dropped.
        var manager = CreateManager(new FakeOcrEngine("a", error: "first error"), new FakeOcrEngine("b", error: "second error"));

        var result = await manager.RecognizeAsync(Image);

        Assert.False(result.Success);
        Assert.Contains("first error", result.ErrorMessage);
        Assert.DoesNotContain("second error", result.ErrorMessage);
    }

    [Fact]
    public async Task Recognize_WithFallbackDisabled_ReturnsPrimaryFailure()
    {
        var other = new FakeOcrEngine("b");
        var manager = CreateManager(new FakeOcrEngine("a", error: "first error"), other);
        // With fallback off, a's failure is returned as is and b is never called.
        manager.EnableAutoFallback = false;

        var result = await manager.RecognizeAsync(Image);

        Assert.False(result.Success);
        Assert.Equal("first error", result.ErrorMessage);
        Assert.Empty(other.Configurations);
    }

    [Fact]
    public async Task Recognize_ThroughInterface_ReachesManagerLogic()
    {
        // Both overloads, called through IOcrService, must reach the manager's own fallback logic
        // and give the same answer.
        IOcrService service = CreateManager(new FakeOcrEngine("a", error: "bad image"), new FakeOcrEngine("b"));

        var shortResult = await service.RecognizeAsync(Image);
        var configuredResult = await service.RecognizeAsync(Image, OcrConfiguration.Standard());

        Assert.Equal("b (故障转移)", shortResult.EngineName);
        Assert.Equal("b (故障转移)", configuredResult.EngineName);
    }

    [Fact]
    public void LanguagesAndCapabilities_AreTheEnginesUnion()
    {
        // Languages merge in registration order, with duplicates removed ignoring case: "EN-us"
        // matches "en-US" and the first spelling is kept. A blank code is unsupported, and
        // capabilities are OR-ed together.
        var a = new BareOcrEngine("a") { Languages = new() { "zh-CN", "en-US" }, Capabilities = OcrCapabilities.TextRecognition };
        var b = new BareOcrEngine("b") { Languages = new() { "EN-us", "ja-JP" }, Capabilities = OcrCapabilities.TableRecognition };
        var manager = CreateManager(a, b);

        Assert.Equal(new[] { "zh-CN", "en-US", "ja-JP" }, manager.GetSupportedLanguages());
        Assert.False(manager.IsLanguageSupported(" "));
        Assert.True(manager.IsLanguageSupported("ja-JP"));
        Assert.Equal(OcrCapabilities.TextRecognition | OcrCapabilities.TableRecognition, manager.GetCapabilities());

        // a, which lacks ja-JP, keeps zh-CN while b switches.
        manager.SetLanguage("ja-JP");

        Assert.Equal("zh-CN", a.CurrentLanguage);
        Assert.Equal("ja-JP", b.CurrentLanguage);
    }

    [Fact]
    public void PerformanceMetrics_SumCountsAndWeightAverages()
    {
        // Counts add up: 12+30 calls, 10+30 successes and 2 failures. Min and max are taken across
        // engines (50, 400). Averages are weighted by successful calls: (100×10 + 200×30)/40 = 175
        // ms and (0.5×10 + 0.9×30)/40 = 0.8.
        var a = new BareOcrEngine("a")
        {
            Metrics = new() { TotalCalls = 12, SuccessfulCalls = 10, FailedCalls = 2, MinElapsedMs = 50, MaxElapsedMs = 150, AverageElapsedMs = 100, AverageConfidence = 0.5 }
        };
        var b = new BareOcrEngine("b")
        {
            Metrics = new() { TotalCalls = 30, SuccessfulCalls = 30, MinElapsedMs = 80, MaxElapsedMs = 400, AverageElapsedMs = 200, AverageConfidence = 0.9 }
        };

        var metrics = CreateManager(a, b).GetPerformanceMetrics();

        Assert.Equal(42, metrics.TotalCalls);
        Assert.Equal(40, metrics.SuccessfulCalls);
        Assert.Equal(2, metrics.FailedCalls);
        Assert.Equal(50, metrics.MinElapsedMs);
        Assert.Equal(400, metrics.MaxElapsedMs);
        Assert.Equal(175, metrics.AverageElapsedMs, 6);
        Assert.Equal(0.8, metrics.AverageConfidence, 6);
    }

    [Fact]
    public void PerformanceMetrics_WithNoSuccess_ReportMinZero()
    {
        // With no successful calls there is nothing to weight by, and both min and average come
        // out as 0.
        var a = new BareOcrEngine("a") { Metrics = new() { TotalCalls = 3, FailedCalls = 3 } };

        var metrics = CreateManager(a).GetPerformanceMetrics();

        Assert.Equal(0, metrics.MinElapsedMs);
        Assert.Equal(0, metrics.AverageElapsedMs);
    }

    [Fact]
    public async Task InitializeAllAsync_DefaultOnly_OrEveryEngine()
    {
        var a = new BareOcrEngine("a");
        var b = new BareOcrEngine("b");
        var manager = CreateManager(a, b);

        // The default call initializes only the default engine a; onlyDefault false initializes
        // every engine, so a is initialized a second time.
        await manager.InitializeAllAsync();
        Assert.Equal((1, 0), (a.InitializeCount, b.InitializeCount));

        await manager.InitializeAllAsync(onlyDefault: false);
        Assert.Equal((2, 1), (a.InitializeCount, b.InitializeCount));
    }

    [Fact]
    public async Task InterfaceDefaults_ForwardOrThrowNotSupported()
    {
        var engine = new FakeOcrEngine("a");
        // The short overload, called through the interface, forwards to FakeOcrEngine's configured
        // overload with a non-null configuration.
        await ((IOcrService)engine).RecognizeAsync(Image);
        Assert.NotNull(Assert.Single(engine.Configurations));

        IOcrService bare = new BareOcrEngine("bare");
        // An engine that implements neither overload gets NotSupportedException from the interface
        // default.
        await Assert.ThrowsAsync<NotSupportedException>(() => bare.RecognizeAsync(Image));

        var tableEngine = new FakeTableOcrEngine();
        ITableOcrService table = tableEngine;
        // The table interface default passes a FilePath input's path to
        // RecognizeTableFromFileAsync; a Bytes input has no path to forward and throws
        // NotSupportedException.
        var tableResult = await table.RecognizeTableAsync(Image);
        Assert.True(tableResult.Success);
        Assert.Equal(new[] { "image.png" }, tableEngine.Paths);
        var bytes = new OcrImageInput { Kind = OcrImageInputKind.Bytes, Bytes = new byte[] { 1 } };
        await Assert.ThrowsAsync<NotSupportedException>(() => table.RecognizeTableAsync(bytes));
    }
}
