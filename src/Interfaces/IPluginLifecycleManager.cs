using System;
using System.Threading;
using System.Windows;
using JalvoTra.SDK.Models;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 插件生命周期资源管理能力，由主程序提供，插件释放时统一清理登记的资源
    /// </summary>
    public interface IPluginLifecycleManager
    {
        /// <summary>
        /// 登记需要自动释放的资源
        /// </summary>
        OperationResult TrackDisposable(IDisposable disposable, string? resourceName);

        /// <summary>
        /// 登记需要自动取消并释放的 CancellationTokenSource
        /// </summary>
        OperationResult TrackCancellation(CancellationTokenSource cancellationTokenSource, string? resourceName);

        /// <summary>
        /// 登记需要自动关闭的窗口
        /// </summary>
        OperationResult TrackWindow(Window window, string? resourceName);

        /// <summary>
        /// 释放所有已登记但尚未释放的资源
        /// </summary>
        void ReleaseTrackedResources();
    }
}
