/*
 * Provides the plugin and host doubles for PluginBaseTests. TestPlugin exposes PluginBase's
 * protected members through public Call wrappers and records its OnInit and language callbacks.
 * TestPluginContext implements the context and all its service interfaces on one object, writes
 * each service call into Calls as a "Kind:text" string and keeps settings in a dictionary.
 * CapableTestPluginContext adds the lifecycle capability, whose members record into the context's
 * Tracked list and ReleaseCount.
 */
using System.Runtime.InteropServices;
using JalvoTra.SDK.Interfaces;
using JalvoTra.SDK.Models;
using JalvoTra.SDK.Models.Plugin;

namespace JalvoTra.SDK.Tests;

/// <summary>
/// 测试插件：把 PluginBase 的受保护帮助方法公开给测试调用
/// </summary>
internal sealed class TestPlugin : PluginBase
{
    public override string Id => "com.PriveNor.test";

    public override string Name => "TestPlugin";

    public override string Description => "测试插件";

    /// <summary>
    /// Runs during OnInit with the plugin itself, so a test can read Context mid-init or throw to
    /// make Init fail.
    /// </summary>
    public Action<TestPlugin>? InitAction { get; set; }

    public List<string> LanguageChanges { get; } = new();

    public bool Initialized => IsInitialized;

    public IPluginContext CurrentContext => Context;

    public override Task<PluginResult> ExecuteAsync(QueryContext query) => Task.FromResult(new PluginResult());

    protected override void OnInit() => InitAction?.Invoke(this);

    protected override void OnLanguageChanged(string lang) => LanguageChanges.Add(lang);

    /// <summary>
    /// False for a plain TestPluginContext, true for CapableTestPluginContext.
    /// </summary>
    public bool HasLifecycleManager => TryGetCapability<IPluginLifecycleManager>(out _);

    /// <summary>
    /// The fixed names "resource" and "cancellation" are what CapableTestPluginContext records in
    /// Tracked.
    /// </summary>
    public OperationResult CallTrackDisposable(IDisposable disposable) => TrackDisposable(disposable, "resource");

    public OperationResult CallTrackCancellation(CancellationTokenSource source) => TrackCancellation(source, "cancellation");

    public T CallGetSetting<T>(string key, T defaultValue) => GetSetting(key, defaultValue);

    public OperationResult<T> CallTryGetSetting<T>(string key, T defaultValue) => TryGetSetting(key, defaultValue);

    public void CallSaveSetting<T>(string key, T value) => SaveSetting(key, value);

    public OperationResult CallTrySaveSetting<T>(string key, T value) => TrySaveSetting(key, value);

    public OperationResult CallTryRemoveSetting(string key) => TryRemoveSetting(key);

    public void CallCopy(string text) => Copy(text);

    public void CallLog(string message) => Log(message);

    public void CallLogError(string message, Exception ex) => LogError(message, ex);
}

/// <summary>
/// 测试上下文（主程序的部分）：记录插件对各服务的调用，设置保存在字典中
/// </summary>
internal class TestPluginContext : IPluginContext, IThemeService, IUIService, ISystemService, IPluginLogger, IStorageService
{
    public List<string> Calls { get; } = new();

    public Dictionary<string, object?> Settings { get; } = new();

    /// <summary>
    /// Every service property returns this, so calls to any service land in the one Calls list in
    /// the order they were made.
    /// </summary>
    public IThemeService Theme => this;

    public IUIService UI => this;

    public ISystemService System => this;

    public IPluginLogger Logger => this;

    public IStorageService Storage => this;

    public string PluginDirectory => AppContext.BaseDirectory;

    public string Language => "zh-CN";

    /// <summary>
    /// Only LanguageChanged stores handlers; ThemeChanged and SettingChanged accept subscriptions
    /// and drop them.
    /// </summary>
    public event EventHandler<string>? LanguageChanged;

    public event EventHandler<ThemeChangedEventArgs> ThemeChanged { add { } remove { } }

    public event EventHandler<SettingChangedEventArgs> SettingChanged { add { } remove { } }

    /// <summary>
    /// Invokes the handlers synchronously; once the plugin has detached, nothing is recorded.
    /// </summary>
    public void RaiseLanguageChanged(string lang) => LanguageChanged?.Invoke(this, lang);

    public void ShowToast(string message, int durationMs) => Calls.Add($"Toast:{message}");

    public void ShowSuccess(string message, int durationMs) => Calls.Add($"Success:{message}");

    public void ShowError(string message, int durationMs) => Calls.Add($"ShowError:{message}");

    public void CopyText(string text) => Calls.Add($"Copy:{text}");

    public void OpenUrl(string url) => Calls.Add($"Url:{url}");

    public void OpenPath(string path) => Calls.Add($"Path:{path}");

    public void LogInfo(string message) => Calls.Add($"Info:{message}");

    /// <summary>
    /// Without an exception the entry ends with a bare colon.
    /// </summary>
    public void LogError(string message, Exception? exception = null) => Calls.Add($"Error:{message}:{exception?.Message}");

    /// <summary>
    /// A stored value of another type than T yields the default, the same as a missing key.
    /// </summary>
    public T GetSetting<T>(string key, T defaultValue) =>
        Settings.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;

    public OperationResult<T> TryGetSetting<T>(string key, T defaultValue) =>
        Settings.TryGetValue(key, out var value) && value is T typed
            ? OperationResult<T>.Success(typed)
            : OperationResult<T>.Failure("missing", "storage.missing");

    public void SaveSetting<T>(string key, T value) => Settings[key] = value;

    public OperationResult TrySaveSetting<T>(string key, T value)
    {
        Settings[key] = value;
        return OperationResult.Success();
    }

    /// <summary>
    /// Remove returns false for an absent key, which produces the storage.missing failure.
    /// </summary>
    public OperationResult TryRemoveSetting(string key) =>
        Settings.Remove(key) ? OperationResult.Success() : OperationResult.Failure("missing", "storage.missing");
}

/// <summary>
/// 提供生命周期管理能力的测试上下文。IPluginLifecycleManager.TrackWindow 的签名含 WPF 的 Window，
/// 直接实现该接口会在运行时加载 PresentationFramework，因此经 IDynamicInterfaceCastable 提供其余成员。
/// </summary>
internal sealed class CapableTestPluginContext : TestPluginContext, IPluginCapabilityProvider, IDynamicInterfaceCastable
{
    /// <summary>
    /// Each tracked resource with its name, in call order.
    /// </summary>
    public List<(object Resource, string? Name)> Tracked { get; } = new();

    public int ReleaseCount { get; set; }

    /// <summary>
    /// Returns this cast to the requested type; the cast also succeeds for an interface that is
    /// only provided dynamically.
    /// </summary>
    public bool TryGetCapability<TCapability>(out TCapability capability) where TCapability : class
    {
        capability = (this as TCapability)!;
        return capability != null;
    }

    /// <summary>
    /// Only IPluginLifecycleManager is claimed; casts to any other interface the class lacks still
    /// fail.
    /// </summary>
    bool IDynamicInterfaceCastable.IsInterfaceImplemented(RuntimeTypeHandle interfaceType, bool throwIfNotImplemented) =>
        interfaceType.Equals(typeof(IPluginLifecycleManager).TypeHandle);

    /// <summary>
    /// Every claimed interface is served by the default bodies in ITestLifecycleManager.
    /// </summary>
    RuntimeTypeHandle IDynamicInterfaceCastable.GetInterfaceImplementation(RuntimeTypeHandle interfaceType) =>
        typeof(ITestLifecycleManager).TypeHandle;
}

/// <summary>
/// Its bodies run with this being the CapableTestPluginContext instance. They cast through object
/// because that sealed class does not statically implement this interface, which makes a direct
/// cast a compile error.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ITestLifecycleManager : IPluginLifecycleManager
{
    OperationResult IPluginLifecycleManager.TrackDisposable(IDisposable disposable, string? resourceName)
    {
        ((CapableTestPluginContext)(object)this).Tracked.Add((disposable, resourceName));
        return OperationResult.Success();
    }

    OperationResult IPluginLifecycleManager.TrackCancellation(CancellationTokenSource cancellationTokenSource, string? resourceName)
    {
        ((CapableTestPluginContext)(object)this).Tracked.Add((cancellationTokenSource, resourceName));
        return OperationResult.Success();
    }

    /// <summary>
    /// Only counts calls; PluginBaseTests expects 1 after the plugin is disposed.
    /// </summary>
    void IPluginLifecycleManager.ReleaseTrackedResources() => ((CapableTestPluginContext)(object)this).ReleaseCount++;
}
