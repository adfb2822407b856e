using JalvoTra.SDK.Models.Plugin;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 插件基础接口
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// 插件唯一标识
        /// </summary>
        string Id { get; }

        /// <summary>
        /// 插件名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 插件描述
        /// </summary>
        string Description { get; }

        /// <summary>
        /// 插件版本
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// 插件作者
        /// </summary>
        string Author { get; }

        /// <summary>
        /// 此插件要求至少兼容的 PriveNor.SDK 版本。
        /// </summary>
        Version? RequiredSdkVersion => null;

        /// <summary>
        /// 插件图标
        /// </summary>
        ImageSource Icon { get; }

        /// <summary>
        /// 插件分类
        /// </summary>
        PluginCategory Category { get; }

        /// <summary>
        /// 插件类型
        /// </summary>
        PluginType PluginType { get; }

        /// <summary>
        /// 激活类型
        /// </summary>
        ActivationType ActivationType { get; }

        /// <summary>
        /// 关键词数组，用于 Keyword 类型插件的快速匹配
        /// 示例: ["启动微信", "打开微信", "微信"]
        /// </summary>
        string[] Keywords { get; }

        /// <summary>
        /// 正则表达式，用于 Regex 类型插件的匹配
        /// 示例: "^data:" 匹配以 data: 开头的输入
        /// </summary>
        string ActivationRegex { get; }

        /// <summary>
        /// 支持的文件类型，用于 File 类型插件的文件匹配
        /// 示例: [".jpg", ".png", ".pdf"]
        /// </summary>
        string[] SupportedFileTypes { get; }

        /// <summary>
        /// 搜索结果排序优先级。
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 初始化插件
        /// </summary>
        /// <param name="context">插件上下文</param>
        void Init(IPluginContext context);

        /// <summary>
        /// 释放插件资源
        /// </summary>
        void Dispose();

        /// <summary>
        /// 执行插件
        /// </summary>
        /// <param name="query">查询上下文</param>
        /// <returns>插件执行结果</returns>
        Task<PluginResult> ExecuteAsync(QueryContext query);

        /// <summary>
        /// 获取插件设置视图
        /// </summary>
        /// <returns>设置视图</returns>
        UserControl GetSettingsView();

        /// <summary>
        /// 获取小组件视图
        /// </summary>
        /// <returns>小组件视图</returns>
        UserControl GetWidgetView();

        /// <summary>
        /// 插件卸载前调用（在释放资源之前）
        /// </summary>
        void OnBeforeReload() { }

        /// <summary>
        /// 插件卸载后调用（在资源已释放之后）
        /// </summary>
        void OnAfterReload() { }
    }
}
