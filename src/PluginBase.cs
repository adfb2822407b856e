/*
 * Base class for plugins. A subclass supplies Id, Name, Description and ExecuteAsync, and can
 * override the other metadata, which has defaults. The host calls Init with a context, which
 * stores it, subscribes to language changes, then runs OnInit. Most helpers forward to the
 * services on Context, so they throw InvalidOperationException until Init has run.
 * LoadLocalizedResources merges a strings dictionary into the application resources and remembers
 * its folder, so a language change reloads it. Dispose detaches from the theme and asks an
 * optional lifecycle capability to release whatever the Track helpers registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JalvoTra.SDK.Interfaces;
using JalvoTra.SDK.Models;
using JalvoTra.SDK.Models.Plugin;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 插件基类，提供常用功能封装
    /// </summary>
    public abstract class PluginBase : IPlugin, IDisposable
    {
        /// <summary>
        /// Null until Init assigns it; TryGetContext reports that as false, while the Context
        /// property turns it into an exception.
        /// </summary>
        private IPluginContext _context;
        /// <summary>
        /// Set by LoadLocalizedResources so that OnLanguageChanged can reload the same folder;
        /// while it is null or empty, language changes reload nothing.
        /// </summary>
        private string _lastResourceDirectory;
        /// <summary>
        /// The dictionary this plugin last merged into the application resources, kept by reference
        /// so a reload can find it and replace it in place.
        /// </summary>
        private ResourceDictionary _currentPluginDictionary;

        #region 元数据（必须实现）

        /// <summary>
        /// 插件 ID（唯一标识符）
        /// </summary>
        public abstract string Id { get; }

        /// <summary>
        /// 插件名称
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// 插件描述
        /// </summary>
        public abstract string Description { get; }

        #endregion

        #region 元数据（可选覆盖）

        /// <summary>
        /// 插件版本
        /// </summary>
        public virtual Version Version => new Version(1, 0, 0);

        /// <summary>
        /// 插件作者
        /// </summary>
        public virtual string Author => "Unknown";

        /// <summary>
        /// 插件图标
        /// </summary>
        public virtual ImageSource Icon => null;

        /// <summary>
        /// 插件分类
        /// </summary>
        public virtual PluginCategory Category => PluginCategory.LifeGeneral;

        /// <summary>
        /// 插件执行模式
        /// </summary>
        public virtual PluginType PluginType => PluginType.ListResult;

        /// <summary>
        /// 触发类型
        /// </summary>
        public virtual ActivationType ActivationType => ActivationType.Keyword;

        /// <summary>
        /// 触发关键词（ActivationType.Keyword 时有效）
        /// </summary>
        public virtual string[] Keywords => null;

        /// <summary>
        /// 正则表达式（ActivationType.Regex 时有效）
        /// </summary>
        public virtual string ActivationRegex => null;

        /// <summary>
        /// 支持的文件类型（ActivationType.FileAction 时有效）
        /// </summary>
        public virtual string[] SupportedFileTypes => null;

        /// <summary>
        /// 优先级
        /// </summary>
        public virtual int Priority => 0;

        /// <summary>
        /// 要求的最小 SDK 版本
        /// </summary>
        public virtual Version RequiredSdkVersion => null;

        #endregion

        #region 生命周期

        /// <summary>
        /// 插件初始化
        /// </summary>
        public void Init(IPluginContext context)
        {
            // A null context throws here before any subscription is made, so the failed call
            // leaves no handler attached.
            _context = context ?? throw new ArgumentNullException(nameof(context));
            
            // 订阅语言变更事件
            Context.Theme.LanguageChanged += OnContextLanguageChanged;
            
            // OnInit runs after the context is stored and the handler is attached, so overrides
            // can use Context and the helpers; if OnInit throws, IsInitialized stays false but the
            // subscription remains.
            OnInit();
            IsInitialized = true;
        }

        /// <summary>
        /// A named method rather than a lambda, so that Dispose can remove exactly the same
        /// delegate it added here.
        /// </summary>
        private void OnContextLanguageChanged(object sender, string lang)
        {
            OnLanguageChanged(lang);
        }

        /// <summary>
        /// 尝试获取当前插件上下文能力。
        /// 适用于插件需要主程序额外能力，但又希望兼容旧主程序时的场景。
        /// </summary>
        protected bool TryGetContext(out IPluginContext context)
        {
            // Unlike the Context property, this never throws; it reports false before Init.
            context = _context;
            return context != null;
        }

        /// <summary>
        /// 尝试从当前插件上下文中获取可选能力接口。
        /// 如果主程序尚未提供该能力，返回 false。
        /// </summary>
        protected bool TryGetCapability<TCapability>(out TCapability capability) where TCapability : class
        {
            capability = null;

            // Before Init there is no context to ask, so no capability is returned.
            if (!TryGetContext(out var context) || context == null)
            {
                return false;
            }

            // A context that does not implement IPluginCapabilityProvider (an older host) provides
            // no capability, so this returns false.
            return context is IPluginCapabilityProvider provider && provider.TryGetCapability<TCapability>(out capability);
        }

        /// <summary>
        /// 当语言变更时调用
        /// </summary>
        protected virtual void OnLanguageChanged(string lang)
        {
            // This default only reloads if LoadLocalizedResources was called earlier; an override
            // that skips base loses this automatic reload.
            if (!string.IsNullOrEmpty(_lastResourceDirectory))
            {
                LoadLocalizedResources(_lastResourceDirectory);
            }
        }

        /// <summary>
        /// 初始化时执行的操作（子类可覆盖）
        /// </summary>
        protected virtual void OnInit()
        {
        }


        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The managed cleanup lives in Dispose(bool) so that subclasses can extend it; an
            // override that does not call base leaves the language handler attached.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nothing happens if Init never ran, because there is no subscription or tracked
            // resource to undo.
            if (disposing && _context != null)
            {
                // Detaching stops the host's theme service from calling OnLanguageChanged on a
                // disposed plugin.
                _context.Theme.LanguageChanged -= OnContextLanguageChanged;

                // 自动清理已登记但未释放的生命周期资源
                if (TryGetCapability<IPluginLifecycleManager>(out var lifecycleManager) && lifecycleManager != null)
                {
                    // This releases what TrackDisposable, TrackCancellation and TrackWindow
                    // registered; on a host without the lifecycle capability nothing is released
                    // here, so the plugin must clean up those resources itself.
                    lifecycleManager.ReleaseTrackedResources();
                }
            }
        }


        /// <summary>
        /// 插件是否已初始化
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// 当前插件上下文（运行时由主程序注入）
        /// </summary>
        protected IPluginContext Context => _context ?? throw new InvalidOperationException("插件上下文尚未初始化");

        #endregion

        #region 扩展方法

        /// <summary>
        /// 获取设置 UI（可选）
        /// </summary>
        public virtual UserControl GetSettingsView() => null;

        /// <summary>
        /// Optional widget view, like GetSettingsView; it returns null unless a subclass overrides
        /// it.
        /// </summary>
        public virtual UserControl GetWidgetView() => null;


        #endregion

        #region 核心处理方法（必须实现）

        /// <summary>
        /// 处理查询（必须实现）
        /// </summary>
        public abstract Task<PluginResult> ExecuteAsync(QueryContext query);

        #endregion

        #region 辅助方法（可选使用）

        /// <summary>
        /// 创建单个结果项
        /// </summary>
        protected ResultItem CreateResult(string title, string subTitle = null,
            ImageSource icon = null, Action action = null, int score = 0)
        {
            // When no icon is passed, the plugin's own Icon is used, and both can be null.
            return new ResultItem
            {
                Title = title,
                SubTitle = subTitle,
                Icon = icon ?? Icon,
                PrimaryAction = action,
                Score = score
            };
        }

        /// <summary>
        /// 创建带操作菜单的结果项
        /// </summary>
        protected ResultItem CreateResultWithActions(
            string title,
            string subTitle = null,
            ImageSource icon = null,
            Action primaryAction = null,
            List<ContextAction> contextActions = null,
            int score = 0)
        {
            // ContextActions is never null: it gets a fresh empty list when none is given, so
            // consumers can enumerate it directly.
            return new ResultItem
            {
                Title = title,
                SubTitle = subTitle,
                Icon = icon ?? Icon,
                PrimaryAction = primaryAction,
                ContextActions = contextActions ?? new List<ContextAction>(),
                Score = score
            };
        }

        #endregion

        #region 帮助方法（便捷方法）

        /// <summary>
        /// 显示 Toast 提示
        /// </summary>
        protected void Toast(string message) => Context.UI.ShowToast(message, 3000);

        /// <summary>
        /// 显示成功提示
        /// </summary>
        protected void Success(string message) => Context.UI.ShowSuccess(message, 3000);

        /// <summary>
        /// 显示错误提示
        /// </summary>
        protected void Error(string message) => Context.UI.ShowError(message, 5000);

        /// <summary>
        /// 复制文本到剪贴板
        /// </summary>
        protected void Copy(string text)
        {
            // The toast follows the copy; if CopyText throws, no toast is shown.
            Context.System.CopyText(text);
            Toast("已复制到剪贴板");
        }

        /// <summary>
        /// 打开 URL
        /// </summary>
        protected void OpenUrl(string url) => Context.System.OpenUrl(url);

        /// <summary>
        /// 打开文件夹
        /// </summary>
        protected void OpenPath(string path) => Context.System.OpenPath(path);

        /// <summary>
        /// 日志记录
        /// </summary>
        protected void Log(string message) => Context.Logger.LogInfo($"[{Name}] {message}");

        /// <summary>
        /// 日志记录（错误）
        /// </summary>
        protected void LogError(string message, Exception ex = null) => Context.Logger.LogError($"[{Name}] {message}", ex);


        /// <summary>
        /// 读取设置（基础方法）
        /// </summary>
        protected T GetSetting<T>(string key, T defaultValue = default) => Context.Storage.GetSetting(key, defaultValue);

        /// <summary>
        /// A variant of GetSetting that hands back the storage layer's OperationResult instead of a
        /// bare value.
        /// </summary>
        protected OperationResult<T> TryGetSetting<T>(string key, T defaultValue = default) => Context.Storage.TryGetSetting<T>(key, defaultValue);

        /// <summary>
        /// 保存设置
        /// </summary>
        protected void SaveSetting<T>(string key, T value) => Context.Storage.SaveSetting(key, value);

        /// <summary>
        /// A variant of SaveSetting that returns the storage layer's OperationResult.
        /// </summary>
        protected OperationResult TrySaveSetting<T>(string key, T value) => Context.Storage.TrySaveSetting<T>(key, value);

        /// <summary>
        /// This forwards the removal to storage and returns its OperationResult.
        /// </summary>
        protected OperationResult TryRemoveSetting(string key) => Context.Storage.TryRemoveSetting(key);

        /// <summary>
        /// 登记需要自动释放的资源
        /// </summary>
        protected OperationResult TrackDisposable(IDisposable disposable, string resourceName = null)
        {
            // Without the lifecycle capability (an older host or no context), this returns a
            // failure with code "lifecycle.not_provided" instead of throwing; the object is then
            // not tracked, so the caller still owns its disposal.
            return this.TryGetCapability<IPluginLifecycleManager>(out var lifecycleManager) && lifecycleManager != null
                ? lifecycleManager.TrackDisposable(disposable, resourceName)
                : OperationResult.Failure("主程序未提供插件生命周期管理能力", "lifecycle.not_provided");
        }

        /// <summary>
        /// 登记需要自动释放的 CancellationTokenSource
        /// </summary>
        protected OperationResult TrackCancellation(CancellationTokenSource cancellationTokenSource, string resourceName = null)
        {
            // The same fallback as TrackDisposable: on failure the token source is not tracked and
            // the caller must dispose it.
            return this.TryGetCapability<IPluginLifecycleManager>(out var lifecycleManager) && lifecycleManager != null
                ? lifecycleManager.TrackCancellation(cancellationTokenSource, resourceName)
                : OperationResult.Failure("主程序未提供插件生命周期管理能力", "lifecycle.not_provided");
        }

        /// <summary>
        /// 登记需要自动关闭的窗口
        /// </summary>
        protected OperationResult TrackWindow(Window window, string resourceName = null)
        {
            // The same fallback as TrackDisposable: on failure the window is not tracked and will
            // not be closed on Dispose.
            return this.TryGetCapability<IPluginLifecycleManager>(out var lifecycleManager) && lifecycleManager != null
                ? lifecycleManager.TrackWindow(window, resourceName)
                : OperationResult.Failure("主程序未提供插件生命周期管理能力", "lifecycle.not_provided");
        }

        #region Localization

        /// <summary>
        /// 加载当前语言的本地化资源
        /// </summary>
        protected void LoadLocalizedResources(string directory = "Resources")
        {
            // The folder is stored before any file check, so a later language change retries it
            // even if this call found no file.
            _lastResourceDirectory = directory;
            // For example, language "en-US" with the default "Resources" gives
            // PluginDirectory\Resources\Strings.en-US.xaml; reading Context throws if Init has not
            // run.
            string lang = Context.Theme.Language;
            string fileName = $"Strings.{lang}.xaml";
            string fullPath = Path.Combine(Context.PluginDirectory, directory, fileName);
            
            // 降级逻辑：如果当前语言资源不存在，尝试加载默认资源 (zh-CN)
            if (!File.Exists(fullPath))
            {
                 // The fallback is a fixed zh-CN file in the same folder.
                 fullPath = Path.Combine(Context.PluginDirectory, directory, "Strings.zh-CN.xaml");
            }

            // If neither file exists, nothing is loaded or logged, and any dictionary merged
            // earlier stays in place.
            if (File.Exists(fullPath))
            {
                try
                {
                    // Setting Source loads the XAML here, so a malformed file throws into the
                    // catch below; exceptions from the dispatched block also arrive there through
                    // Invoke.
                    var dict = new ResourceDictionary { Source = new Uri(fullPath, UriKind.Absolute) };
                    
                    // UI 线程操作
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // 1. 如果之前有插件词典，先移除
                        if (_currentPluginDictionary != null)
                        {
                            // The lookup is by reference; replacing at the same index keeps the
                            // dictionary's precedence, since later merged dictionaries win on
                            // duplicate keys.
                            int idx = Application.Current.Resources.MergedDictionaries.IndexOf(_currentPluginDictionary);
                            if (idx >= 0)
                            {
                                // 2. 原地替换，保持顺序
                                Application.Current.Resources.MergedDictionaries[idx] = dict;
                            }
                            else
                            {
                                // 如果找不到（可能被手动移除），则追加
                                Application.Current.Resources.MergedDictionaries.Add(dict);
                            }
                        }
                        else
                        {
                            // On the first load the dictionary is appended, which places it after
                            // the existing merged dictionaries and lets its keys take precedence.
                            Application.Current.Resources.MergedDictionaries.Add(dict);
                        }

                        // 3. 记录当前引用
                        _currentPluginDictionary = dict;
                    });
                }
                catch (Exception ex)
                {
                    // The failure is logged and shown to the user but not rethrown, so the caller
                    // continues with whatever strings were loaded before.
                    string errorMsg = $"插件 {Name} 资源加载失败: {fullPath}";
                    LogError(errorMsg, ex);

                    // 通知主程序显示错误弹窗
                    Application.Current.Dispatcher.Invoke(() => 
                    {
                        // This runs on the UI thread through the dispatcher, like the merge above.
                        Context.UI.ShowError($"插件 '{Name}' 资源加载出错，部分界面可能显示异常。\n{ex.Message}", 5000);
                    });
                }
            }
        }
        #endregion


        #region SVG Icon

        /// <summary>
        /// 创建 SVG 图标（从 Path Data）
        /// </summary>
        protected ImageSource CreateSvgIcon(string pathData, string colorCode = "#000000")
        {
            // Bad path data or an unparseable colour code returns null after logging instead of
            // throwing, so callers must handle a null icon.
            try
            {
                // pathData uses the WPF path markup syntax, for example "M0,0 L10,10 Z".
                var geometry = Geometry.Parse(pathData);
                var drawing = new GeometryDrawing(
                    new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorCode)),
                    null,
                    geometry
                );
                // Freezing makes the image immutable, so it can be shared across threads and
                // result items.
                var image = new DrawingImage(drawing);
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                LogError($"创建 SVG 图标失败: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// 创建多层 SVG 图标
        /// </summary>
        protected ImageSource CreateLayeredSvgIcon(string bgPath, string bgColor, string fgPath, string fgColor)
        {
            try
            {
                // Both geometries are parsed before anything is built, so either one failing
                // yields null.
                var bgGeometry = Geometry.Parse(bgPath);
                var fgGeometry = Geometry.Parse(fgPath);

                // Children draw in insertion order, so the background layer goes first and the
                // foreground is painted over it.
                var drawingGroup = new DrawingGroup();
                // 背景层
                drawingGroup.Children.Add(new GeometryDrawing(
                    new SolidColorBrush((Color)ColorConverter.ConvertFromString(bgColor)),
                    null, bgGeometry));
                // 前景层
                drawingGroup.Children.Add(new GeometryDrawing(
                    new SolidColorBrush((Color)ColorConverter.ConvertFromString(fgColor)),
                    null, fgGeometry));

                var image = new DrawingImage(drawingGroup);
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                // Like CreateSvgIcon, this logs and returns null on any failure.
                LogError($"创建双层 SVG 图标失败: {e.Message}");
                return null;
            }
        }

        #endregion

        #endregion
    }
}
