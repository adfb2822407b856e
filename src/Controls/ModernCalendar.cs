using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代日历控件，基于WPF原生Calendar控件实现
    /// </summary>
    public class ModernCalendar : Calendar
    {
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ModernCalendar()
        {
            // 重写默认样式键
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernCalendar), 
                new FrameworkPropertyMetadata(typeof(ModernCalendar)));
        }

        /// <summary>
        /// 初始化日历控件
        /// </summary>
        public ModernCalendar()
        {
        }
    }
}
