/*
 * An Expander that toggles IsExpanded when the left mouse button is pressed on its template's
 * HeaderBorder.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化折叠面板控件
    /// </summary>
    public class ModernExpander : Expander
    {
        static ModernExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernExpander),
                new FrameworkPropertyMetadata(typeof(ModernExpander)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // 处理头部点击事件
            var headerBorder = GetTemplateChild("HeaderBorder") as Border;
            if (headerBorder != null)
            {
                // Marking the event handled stops it from bubbling further, so one press toggles
                // once; a template without HeaderBorder leaves the header without this toggle.
                headerBorder.MouseLeftButtonDown += (s, e) =>
                {
                    IsExpanded = !IsExpanded;
                    e.Handled = true;
                };
            }
        }
    }
}
