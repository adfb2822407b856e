/*
 * Routes OCR requests across a registry of named IOcrService engines, and also implements
 * IOcrService and IOcrDiagnosticsService so callers can treat the whole set as one engine. Engines
 * are registered by name and the first becomes the default. Unregistering an engine, or disposing
 * the manager, disposes the engines it removes. A recognition call goes to the default engine when
 * it reports available, otherwise to the first available one; on an unsuccessful result it may
 * retry the other available engines in turn. Language, capability and metrics queries fan out to
 * every registered engine and merge the answers. One lock guards the registry and the default
 * name.
 */
using JalvoTra.SDK.Services.Ocr.Models;
using JalvoTra.SDK.Services.Ocr.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalvoTra.SDK.Services.Ocr.Core
{
    /// <summary>
    /// OCR 服务管理器。
    /// 管理多个 OCR 引擎实例，提供统一的访问接口。
    /// </summary>
    [Obsolete("Use IOcrService, IOcrDiagnosticsService, or TryGetCapability<IOcrService>() instead. OcrServiceManager is a host compatibility implementation. Removal: SDK 2.0.")]
    public class OcrServiceManager : IOcrService, IOcrDiagnosticsService
    {
        #region 字段

        /// <summary>
        /// Keyed by the name given to RegisterEngine, using the default case-sensitive string
        /// comparer, so "Main" and "main" are separate entries. The manager disposes each engine it
        /// removes, in UnregisterEngine and Dispose.
        /// </summary>
        private readonly Dictionary<string, IOcrService> _engines = new Dictionary<string, IOcrService>();
        /// <summary>
        /// Guards _engines and _defaultEngineName. Query methods call into engines while holding
        /// it, so a slow engine call delays every other manager call until it returns.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Null only while the registry is empty. RegisterEngine fills it for the first engine,
        /// UnregisterEngine moves it to a remaining key, SetDefaultEngine accepts only registered
        /// names, and Dispose clears it together with the registry.
        /// </summary>
        private string _defaultEngineName;
        /// <summary>
        /// Read and written without the lock; RecognizeAsync checks it once, after the first engine
        /// returns a failed result.
        /// </summary>
        private bool _enableAutoFallback = true;
        private bool _disposed;

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化 OcrServiceManager。
        /// </summary>
        /// <param name="autoRegisterEngines">是否自动注册内置引擎。</param>
        public OcrServiceManager(bool autoRegisterEngines = true)
        {
            if (autoRegisterEngines)
            {
                AutoRegisterEngines();
            }
        }

        #endregion

        #region 公共属性

        /// <inheritdoc/>
        public string EngineName => DefaultEngineName ?? "PriveNor OCR";

        /// <inheritdoc/>
        public string EngineVersion => "1.0.0";

        /// <inheritdoc/>
        public string Provider => "PriveNor";
        
        /// <summary>
        /// 获取或设置是否启用自动故障转移。
        /// </summary>
        public bool EnableAutoFallback
        {
            get => _enableAutoFallback;
            set => _enableAutoFallback = value;
        }
        
        /// <summary>
        /// 已注册的引擎数量。
        /// </summary>
        public int EngineCount
        {
            get { lock (_lock) { return _engines.Count; } }
        }

        /// <summary>
        /// 默认引擎名称。
        /// </summary>
        public string DefaultEngineName
        {
            get { lock (_lock) { return _defaultEngineName; } }
        }

        #endregion

        #region 引擎管理

        /// <summary>
        /// 注册一个 OCR 引擎。
        /// </summary>
        /// <param name="name">引擎名称（唯一标识）。</param>
        /// <param name="engine">OCR 引擎实例。</param>
        /// <exception cref="ArgumentException">当名称重复时抛出。</exception>
        public void RegisterEngine(string name, IOcrService engine)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("引擎名称不能为空", nameof(name));
            if (engine == null)
                throw new ArgumentNullException(nameof(engine));

            lock (_lock)
            {
                if (_engines.ContainsKey(name))
                    throw new ArgumentException($"引擎 '{name}' 已存在", nameof(name));

                // Registration order sets the default: registering "a" then "b" leaves "a" as the
                // default until SetDefaultEngine or UnregisterEngine changes it.
                _engines[name] = engine;
                
                // 如果这是第一个引擎，设为默认
                if (_defaultEngineName == null)
                {
                    _defaultEngineName = name;
                }
            }
        }

        /// <summary>
        /// 注销一个 OCR 引擎。
        /// </summary>
        /// <param name="name">引擎名称。</param>
        /// <returns>是否成功注销。</returns>
        public bool UnregisterEngine(string name)
        {
            lock (_lock)
            {
                // A null name makes the dictionary lookup throw ArgumentNullException instead of
                // returning false.
                if (!_engines.TryGetValue(name, out var engine))
                    return false;

                // The entry is removed before Dispose is called. Any exception from Dispose is
                // swallowed, so the removal stands and the method still returns true.
                _engines.Remove(name);
                
                try
                {
                    engine.Dispose();
                }
                catch { /* 忽略释放异常 */ }

                // 如果删除的是默认引擎，需要更新默认引擎
                if (_defaultEngineName == name)
                {
                    // The new default is whichever key the dictionary enumerates first, not
                    // necessarily the next one registered. With "a" and "b" registered and "a"
                    // removed, the default becomes "b"; with nothing left it becomes null.
                    _defaultEngineName = _engines.Keys.FirstOrDefault();
                }

                return true;
            }
        }

        /// <summary>
        /// 设置默认 OCR 引擎。
        /// </summary>
        /// <param name="name">引擎名称。</param>
        /// <exception cref="ArgumentException">当引擎不存在时抛出。</exception>
        public void SetDefaultEngine(string name)
        {
            lock (_lock)
            {
                if (!_engines.ContainsKey(name))
                    throw new ArgumentException($"引擎 '{name}' 不存在", nameof(name));

                _defaultEngineName = name;
            }
        }

        /// <summary>
        /// 获取指定名称的引擎。
        /// </summary>
        /// <param name="name">引擎名称。</param>
        /// <returns>OCR 引擎实例，不存在则返回 null。</returns>
        public IOcrService GetEngine(string name)
        {
            lock (_lock)
            {
                return _engines.TryGetValue(name, out var engine) ? engine : null;
            }
        }

        /// <summary>
        /// 获取所有已注册的引擎名称列表。
        /// </summary>
        public IReadOnlyList<string> GetRegisteredEngineNames()
        {
            lock (_lock)
            {
                return _engines.Keys.ToList();
            }
        }

        /// <summary>
        /// 获取所有已注册的可用引擎名称列表。
        /// </summary>
        public IReadOnlyList<string> GetAvailableEngineNames()
        {
            lock (_lock)
            {
                // IsAvailable is asked afresh for each engine while the lock is held, so the list
                // reflects engine state at the moment of the call.
                return _engines
                    .Where(kvp => kvp.Value.IsAvailable())
                    .Select(kvp => kvp.Key)
                    .ToList();
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化默认 OCR 引擎。
        /// </summary>
        /// <param name="cancellationToken">取消令牌。</param>
        public Task InitializeAsync(
            CancellationToken cancellationToken = default)
        {
            return InitializeAllAsync(onlyDefault: true, cancellationToken);
        }
        
        /// <summary>
        /// 初始化所有已注册的引擎。
        /// </summary>
        /// <param name="onlyDefault">是否只初始化默认引擎。</param>
        /// <param name="cancellationToken">取消令牌。</param>
        public async Task InitializeAllAsync(
            bool onlyDefault = true,
            CancellationToken cancellationToken = default)
        {
            List<IOcrService> enginesToInit;

            lock (_lock)
            {
                // When onlyDefault is true and no default exists, the registry is empty and the
                // else branch yields an empty list. Task.WhenAll then completes at once.
                if (onlyDefault && _defaultEngineName != null && _engines.TryGetValue(_defaultEngineName, out var defaultEngine))
                {
                    enginesToInit = new List<IOcrService> { defaultEngine };
                }
                else
                {
                    enginesToInit = _engines.Values.ToList();
                }
            }

            // Engines are collected under the lock but started outside it, since a lock cannot
            // span an await. All selected engines initialize concurrently. Task.WhenAll waits for
            // every engine before it surfaces any failure.
            await Task.WhenAll(enginesToInit.Select(e => e.InitializeAsync(cancellationToken)));
        }

        #endregion

        #region OCR 操作

        /// <inheritdoc/>
        public async Task<OcrResult> RecognizeAsync(
            OcrImageInput image,
            OcrConfiguration configuration = null,
            CancellationToken cancellationToken = default)
        {
            AutoRegisterEnginesIfNeeded();

            // The default engine is used while it reports available; otherwise the first available
            // engine is.
            var engine = GetDefaultOrFirstAvailableEngine();
            // An empty or fully unavailable registry produces a failed result instead of an
            // exception, so callers check Success in both cases.
            if (engine == null)
            {
                return new OcrResult
                {
                    Success = false,
                    ErrorMessage = "没有可用的 OCR 引擎",
                    Timestamp = DateTimeOffset.Now
                };
            }

            // A null configuration becomes OcrConfiguration.Standard(). The engine call runs
            // outside the lock, so registry changes made meanwhile do not affect this request. An
            // exception thrown by this first engine propagates to the caller; only an unsuccessful
            // result triggers fallback.
            var result = await engine.RecognizeAsync(image, configuration ?? OcrConfiguration.Standard(), cancellationToken);

            // 如果启用故障转移且识别失败，尝试使用其他引擎
            if (!result.Success && _enableAutoFallback)
            {
                // The original configuration is passed on, possibly null, because
                // TryFallbackEnginesAsync applies the same Standard() default itself.
                result = await TryFallbackEnginesAsync(image, configuration, engine.EngineName, result.ErrorMessage, cancellationToken);
            }

            return result;
        }

        /// <summary>
        /// Both IOcrService overloads are implemented explicitly and forward to the public method.
        /// Calls made through the interface therefore reach the manager's routing and fallback, not
        /// the interface's default bodies, one of which throws NotSupportedException.
        /// </summary>
        Task<OcrResult> IOcrService.RecognizeAsync(
            OcrImageInput image,
            CancellationToken cancellationToken)
        {
            return RecognizeAsync(image, OcrConfiguration.Standard(), cancellationToken);
        }

        Task<OcrResult> IOcrService.RecognizeAsync(
            OcrImageInput image,
            OcrConfiguration configuration,
            CancellationToken cancellationToken)
        {
            return RecognizeAsync(image, configuration, cancellationToken);
        }

        /// <summary>
        /// 尝试使用备用引擎进行识别。
        /// </summary>
        /// <param name="image">图像输入。</param>
        /// <param name="configuration">识别配置。</param>
        /// <param name="failedEngineName">已失败的引擎名称。</param>
        /// <param name="originalErrorMessage">原始错误消息。</param>
        /// <param name="cancellationToken">取消令牌。</param>
        /// <returns>识别结果。</returns>
        private async Task<OcrResult> TryFallbackEnginesAsync(
            OcrImageInput image,
            OcrConfiguration configuration,
            string failedEngineName,
            string originalErrorMessage,
            CancellationToken cancellationToken)
        {
            List<IOcrService> fallbackEngines;

            lock (_lock)
            {
                // Engines are excluded by their EngineName property, not by registration key.
                // Every registration whose engine reports the failed name is skipped, while a
                // different name lets an engine be tried again. Candidates are tried in dictionary
                // enumeration order.
                fallbackEngines = _engines
                    .Where(e => e.Value.EngineName != failedEngineName && e.Value.IsAvailable())
                    .Select(e => e.Value)
                    .ToList();
            }

            var effectiveConfig = configuration ?? OcrConfiguration.Standard();
            foreach (var engine in fallbackEngines)
            {
                try
                {
                    // Each fallback receives the same image input as the first attempt.
                    var result = await engine.RecognizeAsync(image, effectiveConfig, cancellationToken);
                    if (result.Success)
                    {
                        // The engine name on the returned result is overwritten with the fallback
                        // engine's name plus a marker, so callers can tell the first engine did
                        // not produce it.
                        result.EngineName = $"{engine.EngineName} (故障转移)";
                        return result;
                    }
                }
                // The caller's cancellation ends the fallback; other failures move on to the next engine.
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) { throw; }
                catch { /* 忽略并尝试下一个引擎 */ }
            }

            // Only the first engine's error message is kept; failure messages and exceptions from
            // fallback engines are dropped.
            return new OcrResult
            {
                Success = false,
                ErrorMessage = $"所有 OCR 引擎识别失败。原始错误: {originalErrorMessage}",
                Timestamp = DateTimeOffset.Now
            };
        }

        /// <summary>
        /// 获取默认引擎，如果默认引擎不可用则获取第一个可用的引擎。
        /// </summary>
        private IOcrService GetDefaultOrFirstAvailableEngine()
        {
            lock (_lock)
            {
                // IsAvailable is rechecked on every call, so an engine that becomes unavailable is
                // passed over without being unregistered.
                if (_defaultEngineName != null && _engines.TryGetValue(_defaultEngineName, out var defaultEngine) && defaultEngine.IsAvailable())
                {
                    return defaultEngine;
                }
                return _engines.Values.FirstOrDefault(e => e.IsAvailable());
            }
        }

        #endregion

        #region 性能指标

        /// <summary>
        /// 获取所有引擎的性能指标。
        /// </summary>
        public IReadOnlyDictionary<string, OcrPerformanceMetrics> GetAllPerformanceMetrics()
        {
            lock (_lock)
            {
                // Metrics are fetched from each engine while the lock is held; the result is a new
                // dictionary keyed by registration name.
                return _engines.ToDictionary(
                    kvp => kvp.Key,
                    kvp => kvp.Value.GetPerformanceMetrics());
            }
        }

        /// <summary>
        /// 获取指定引擎的性能指标。
        /// </summary>
        /// <param name="engineName">引擎名称。</param>
        public OcrPerformanceMetrics GetEnginePerformanceMetrics(string engineName)
        {
            // GetEngine takes the lock for the lookup, and the metrics call then runs outside it.
            // An unknown name returns null rather than throwing.
            var engine = GetEngine(engineName);
            return engine?.GetPerformanceMetrics();
        }

        #endregion

        #region 接口实现（向后兼容）

        /// <inheritdoc/>
        public bool IsAvailable()
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                // True as soon as any registered engine reports available; with no engines
                // registered it is false.
                return _engines.Values.Any(engine => engine.IsAvailable());
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<string> GetSupportedLanguages()
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                // The union across engines, de-duplicated case-insensitively; "en-US" from one
                // engine and "EN-us" from another appear once, in the spelling met first.
                return _engines.Values
                    .SelectMany(engine => engine.GetSupportedLanguages())
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        /// <inheritdoc/>
        public bool IsLanguageSupported(string languageCode)
        {
            // Blank codes are rejected before the registry is consulted, so engines never see
            // them.
            if (string.IsNullOrWhiteSpace(languageCode))
                return false;

            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                return _engines.Values.Any(engine => engine.IsLanguageSupported(languageCode));
            }
        }

        /// <inheritdoc/>
        public OcrCapabilities GetCapabilities()
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                // Flags are combined with bitwise OR starting from None, so a capability is
                // reported if any one engine has it.
                return _engines.Values.Aggregate(
                    OcrCapabilities.None,
                    (current, engine) => current | engine.GetCapabilities());
            }
        }

        /// <inheritdoc/>
        public void SetLanguage(string languageCode)
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                // Only engines that report support for the code are switched; the others keep
                // their language. A code that no engine supports changes nothing and raises no
                // error.
                foreach (var engine in _engines.Values)
                {
                    if (engine.IsLanguageSupported(languageCode))
                    {
                        engine.SetLanguage(languageCode);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public string GetCurrentLanguage()
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                // The first engine in dictionary order answers, not necessarily the default
                // engine; with no engines the fixed code "zh-CN" is returned.
                var firstEngine = _engines.Values.FirstOrDefault();
                return firstEngine?.GetCurrentLanguage() ?? "zh-CN";
            }
        }

        /// <summary>
        /// 获取所有引擎的合并性能指标。
        /// </summary>
        public OcrPerformanceMetrics GetPerformanceMetrics()
        {
            var aggregated = new OcrPerformanceMetrics();
            // The per-engine snapshot is taken under the lock inside GetAllPerformanceMetrics; the
            // sums below run outside it.
            var allMetrics = GetAllPerformanceMetrics().Values.ToList();

            foreach (var metrics in allMetrics)
            {
                aggregated.TotalCalls += metrics.TotalCalls;
                aggregated.SuccessfulCalls += metrics.SuccessfulCalls;
                aggregated.FailedCalls += metrics.FailedCalls;
                aggregated.TotalCharactersRecognized += metrics.TotalCharactersRecognized;
                aggregated.TotalLinesRecognized += metrics.TotalLinesRecognized;
                aggregated.MaxElapsedMs = Math.Max(aggregated.MaxElapsedMs, metrics.MaxElapsedMs);
                aggregated.MinElapsedMs = Math.Min(aggregated.MinElapsedMs, metrics.MinElapsedMs);
            }

            if (aggregated.SuccessfulCalls > 0)
            {
                var successfulMetrics = allMetrics.Where(m => m.SuccessfulCalls > 0).ToList();
                // Averages are weighted by each engine's successful call count: engine A with 2
                // successes at 100 ms and engine B with 3 at 200 ms give (200 + 600) / 5 = 160 ms.
                // Engines with no successes are left out, so they cannot skew the result.
                aggregated.AverageElapsedMs = successfulMetrics.Sum(m => m.AverageElapsedMs * m.SuccessfulCalls) / aggregated.SuccessfulCalls;
                aggregated.AverageConfidence = successfulMetrics.Sum(m => m.AverageConfidence * m.SuccessfulCalls) / aggregated.SuccessfulCalls;
            }
            else
            {
                // With no successful calls anywhere, both averages keep their initial values and
                // the minimum time is reported as 0.
                aggregated.MinElapsedMs = 0;
            }

            return aggregated;
        }

        /// <inheritdoc/>
        public void ResetPerformanceMetrics()
        {
            AutoRegisterEnginesIfNeeded();
            lock (_lock)
            {
                foreach (var engine in _engines.Values)
                {
                    // Each engine resets its own counters, so later calls to GetPerformanceMetrics
                    // start again from zero across all engines.
                    engine.ResetPerformanceMetrics();
                }
            }
        }

        #endregion

        #region 内部方法

        private void AutoRegisterEnginesIfNeeded()
        {
            lock (_lock)
            {
                if (_engines.Count > 0)
                    return;

                AutoRegisterEngines();
            }
        }

        private void AutoRegisterEngines()
        {
        }

        #endregion

        #region IDisposable 接口实现

        /// <inheritdoc/>
        public void Dispose()
        {
            // A repeated call returns at once, because the registry was already cleared.
            if (_disposed)
                return;

            lock (_lock)
            {
                foreach (var engine in _engines.Values)
                {
                    // Each engine is disposed inside its own try, so one throwing Dispose does not
                    // stop the others from being released.
                    try
                    {
                        engine.Dispose();
                    }
                    catch { /* 忽略释放异常 */ }
                }
                // Clearing both fields keeps the rule that the default name is null exactly when
                // no engines are registered.
                _engines.Clear();
                _defaultEngineName = null;
            }

            _disposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
