/*
 * Context menu that carries an item padding value and takes its look from a style keyed to its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化上下文菜单控件，支持内边距定制
    /// </summary>
    public class ModernContextMenu : ContextMenu
    {
        /// <summary>
        /// Default padding is 12 left and right, 8 top and bottom; nothing in this class reads the
        /// value itself.
        /// </summary>
        public static readonly DependencyProperty ItemPaddingProperty =
            DependencyProperty.Register(
                nameof(ItemPadding),
                typeof(Thickness),
                typeof(ModernContextMenu),
                new PropertyMetadata(new Thickness(12, 8, 12, 8)));

        /// <summary>
        /// 获取或设置菜单项内边距
        /// </summary>
        public Thickness ItemPadding
        {
            get => (Thickness)GetValue(ItemPaddingProperty);
            set => SetValue(ItemPaddingProperty, value);
        }

        static ModernContextMenu()
        {
            // Without this override WPF would apply the base ContextMenu style and ignore a style
            // keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernContextMenu),
                new FrameworkPropertyMetadata(typeof(ModernContextMenu)));
        }
    }
}
