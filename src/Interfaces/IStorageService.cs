using System;
using JalvoTra.SDK.Models;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 插件设置存储服务
    /// </summary>
    public interface IStorageService
    {
        /// <summary>
        /// 读取设置，不存在时返回默认值
        /// </summary>
        T GetSetting<T>(string key, T defaultValue);

        /// <summary>
        /// 读取设置，失败时返回失败结果而不抛出异常
        /// </summary>
        OperationResult<T> TryGetSetting<T>(string key, T defaultValue);

        /// <summary>
        /// 保存设置
        /// </summary>
        void SaveSetting<T>(string key, T value);

        /// <summary>
        /// 保存设置，失败时返回失败结果而不抛出异常
        /// </summary>
        OperationResult TrySaveSetting<T>(string key, T value);

        /// <summary>
        /// 删除设置，失败时返回失败结果而不抛出异常
        /// </summary>
        OperationResult TryRemoveSetting(string key);

        /// <summary>
        /// 设置变更时触发
        /// </summary>
        event EventHandler<SettingChangedEventArgs> SettingChanged;
    }
}
