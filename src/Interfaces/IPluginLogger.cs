using System;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 插件日志服务
    /// </summary>
    public interface IPluginLogger
    {
        /// <summary>
        /// 记录信息
        /// </summary>
        void LogInfo(string message);

        /// <summary>
        /// 记录错误
        /// </summary>
        void LogError(string message, Exception? exception = null);
    }
}
