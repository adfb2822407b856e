using System;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 主题与语言服务
    /// </summary>
    public interface IThemeService
    {
        /// <summary>
        /// 当前界面语言（如 "zh-CN"）
        /// </summary>
        string Language { get; }

        /// <summary>
        /// 界面语言变更时触发，参数为新语言
        /// </summary>
        event EventHandler<string> LanguageChanged;

        /// <summary>
        /// 主题变更时触发
        /// </summary>
        event EventHandler<ThemeChangedEventArgs> ThemeChanged;
    }
}
