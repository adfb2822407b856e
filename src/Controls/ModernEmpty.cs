/*
 * Holds a description text, a vector icon and an image that a styled empty-state placeholder can
 * bind to, in addition to its ordinary content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化空数据控件
    /// </summary>
    public class ModernEmpty : ContentControl
    {
        /// <summary>
        /// Description falls back to a fixed Chinese message when it is not set.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(ModernEmpty),
                new PropertyMetadata("暂无数据"));

        /// <summary>
        /// IconData and ImageSource both default to null, and the class itself does not choose
        /// between them.
        /// </summary>
        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register("IconData", typeof(Geometry), typeof(ModernEmpty),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ModernEmpty),
                new PropertyMetadata(null));

        /// <summary>
        /// Maps the default style key to this type, so WPF applies the theme style keyed by
        /// ModernEmpty.
        /// </summary>
        static ModernEmpty()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernEmpty),
                new FrameworkPropertyMetadata(typeof(ModernEmpty)));
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public Geometry IconData
        {
            get => (Geometry)GetValue(IconDataProperty);
            set => SetValue(IconDataProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
    }
}
