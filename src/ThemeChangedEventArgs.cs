using System;
using System.Windows.Media;

namespace JalvoTra.SDK
{
    /// <summary>
    /// 主题变更事件参数
    /// </summary>
    public class ThemeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 是否为深色主题
        /// </summary>
        public bool IsDarkTheme { get; set; }

        /// <summary>
        /// 主题色
        /// </summary>
        public Color ThemeColor { get; set; }
    }
}
