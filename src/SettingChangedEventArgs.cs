using System;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 设置变更事件参数
    /// </summary>
    public class SettingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 设置键名
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// 新值
        /// </summary>
        public object? Value { get; }

        /// <summary>
        /// Key is stored without checks, so it may be null; Value may be null when a setting is
        /// cleared.
        /// </summary>
        public SettingChangedEventArgs(string key, object? value)
        {
            Key = key;
            Value = value;
        }
    }
}
