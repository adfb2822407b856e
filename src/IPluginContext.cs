using JalvoTra.SDK.Interfaces;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 插件上下文，由主程序实现并在 <see cref="IPlugin.Init"/> 时注入
    /// </summary>
    public interface IPluginContext
    {
        /// <summary>
        /// 主题与语言服务
        /// </summary>
        IThemeService Theme { get; }

        /// <summary>
        /// 界面提示服务
        /// </summary>
        IUIService UI { get; }

        /// <summary>
        /// 系统操作服务（剪贴板、打开链接与路径）
        /// </summary>
        ISystemService System { get; }

        /// <summary>
        /// 日志服务
        /// </summary>
        IPluginLogger Logger { get; }

        /// <summary>
        /// 设置存储服务
        /// </summary>
        IStorageService Storage { get; }

        /// <summary>
        /// 插件所在目录
        /// </summary>
        string PluginDirectory { get; }
    }
}
