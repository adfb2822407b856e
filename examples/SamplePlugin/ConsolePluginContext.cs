/*
 * Stands in for the host program by implementing the plugin context and all five service
 * interfaces on one object, so each service property returns this same instance. Toasts, logs and
 * system actions are only written to the console, not performed. Settings live in an in-memory
 * dictionary that is lost when the process exits. Saving updates the dictionary and then raises
 * SettingChanged. Reading falls back to the default when the key is missing or the stored value
 * has another type.
 */
using JalvoTra.SDK;
using JalvoTra.SDK.Interfaces;
using JalvoTra.SDK.Models;

namespace SamplePlugin
{
    /// <summary>
    /// 控制台插件上下文：代替主程序向插件提供服务。提示与日志写到控制台，
    /// 系统操作只打印将要执行的动作，设置保存在内存字典中。
    /// </summary>
    public class ConsolePluginContext : IPluginContext, IThemeService, IUIService, ISystemService, IPluginLogger, IStorageService
    {
        /// <summary>
        /// Values are stored as object, so the type given to SaveSetting is not kept; GetSetting
        /// tests the type again on each read.
        /// </summary>
        private readonly Dictionary<string, object?> _settings = new Dictionary<string, object?>();

        public ConsolePluginContext(string pluginDirectory)
        {
            PluginDirectory = pluginDirectory;
        }

        /// <summary>
        /// Because every service property returns this, code holding Theme and code holding Storage
        /// share the same settings and events.
        /// </summary>
        public IThemeService Theme => this;

        public IUIService UI => this;

        public ISystemService System => this;

        public IPluginLogger Logger => this;

        public IStorageService Storage => this;

        public string PluginDirectory { get; }

        public string Language => "zh-CN";

        /// <summary>
        /// 控制台不会切换语言或主题，因此这两个事件从不触发
        /// </summary>
        public event EventHandler<string> LanguageChanged { add { } remove { } }

        public event EventHandler<ThemeChangedEventArgs> ThemeChanged { add { } remove { } }

        public event EventHandler<SettingChangedEventArgs>? SettingChanged;

        /// <summary>
        /// durationMs is ignored here and in the other prompt methods, because console output has
        /// no display time.
        /// </summary>
        public void ShowToast(string message, int durationMs) => Console.WriteLine($"[提示] {message}");

        public void ShowSuccess(string message, int durationMs) => Console.WriteLine($"[成功] {message}");

        public void ShowError(string message, int durationMs) => Console.WriteLine($"[错误] {message}");

        public void CopyText(string text) => Console.WriteLine($"[复制] {text}");

        public void OpenUrl(string url) => Console.WriteLine($"[打开链接] {url}");

        public void OpenPath(string path) => Console.WriteLine($"[打开路径] {path}");

        public void LogInfo(string message) => Console.WriteLine($"[日志] {message}");

        /// <summary>
        /// When exception is null the interpolated tail is empty, leaving the message followed by a
        /// single space.
        /// </summary>
        public void LogError(string message, Exception? exception = null) =>
            Console.WriteLine($"[日志错误] {message} {exception?.Message}");

        /// <summary>
        /// A missing key, a stored null or a value of another type all yield defaultValue. For
        /// example, a key saved as int 5 and read with T as string returns defaultValue, since
        /// value is T is false.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue) =>
            _settings.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;

        /// <summary>
        /// Never fails, because GetSetting already covers the missing-key case with the default.
        /// </summary>
        public OperationResult<T> TryGetSetting<T>(string key, T defaultValue) =>
            OperationResult<T>.Success(GetSetting(key, defaultValue));

        public void SaveSetting<T>(string key, T value)
        {
            // The indexer overwrites an existing key instead of throwing as Add would. The event
            // fires after the store, so handlers that read the key see the new value; it fires
            // even when the value is unchanged.
            _settings[key] = value;
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(key, value));
        }

        public OperationResult TrySaveSetting<T>(string key, T value)
        {
            SaveSetting(key, value);
            return OperationResult.Success();
        }

        /// <summary>
        /// Removing an absent key returns a failure with code storage.not_found instead of
        /// throwing, and raises no SettingChanged.
        /// </summary>
        public OperationResult TryRemoveSetting(string key) =>
            _settings.Remove(key) ? OperationResult.Success() : OperationResult.Failure($"设置项不存在: {key}", "storage.not_found");
    }
}
