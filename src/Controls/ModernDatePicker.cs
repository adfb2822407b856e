/*
 * Stock WPF date picker whose only change is taking its default style from one keyed to this type.
 */
using System.Windows;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 日期选择器
    /// </summary>
    public class ModernDatePicker : System.Windows.Controls.DatePicker
    {
        static ModernDatePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDatePicker),
                new FrameworkPropertyMetadata(typeof(ModernDatePicker)));
        }
    }
}
