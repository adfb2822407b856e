/*
 * Adds an IconData string dependency property, empty by default, to the stock tab item and keys
 * its default style to this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化标签页项
    /// </summary>
    public class ModernTabItem : TabItem
    {
        /// <summary>
        /// 图标路径
        /// </summary>
        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register(nameof(IconData), typeof(string), typeof(ModernTabItem),
                new PropertyMetadata(string.Empty));

        static ModernTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernTabItem),
                new FrameworkPropertyMetadata(typeof(ModernTabItem)));
        }

        /// <summary>
        /// The string is stored unchanged, and nothing here parses or checks it.
        /// </summary>
        public string IconData
        {
            get => (string)GetValue(IconDataProperty);
            set => SetValue(IconDataProperty, value);
        }

        /// <summary>
        /// Only the base method runs here, so this override adds no template handling.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
