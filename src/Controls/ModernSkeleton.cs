/*
 * Defines a placeholder control with three dependency properties and no logic of its own: a shape
 * that defaults to Rectangle, a corner radius that defaults to 4 on every corner, and an active
 * flag that defaults to true. The class never reads these values and registers no change
 * callbacks, so any effect they have comes from the style applied to the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 骨架屏控件
    /// </summary>
    public class ModernSkeleton : Control
    {
        /// <summary>
        /// 骨架屏形状
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register(nameof(Shape), typeof(SkeletonShape), typeof(ModernSkeleton),
                new PropertyMetadata(SkeletonShape.Rectangle));

        /// <summary>
        /// 圆角半径
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(ModernSkeleton),
                new PropertyMetadata(new CornerRadius(4)));

        /// <summary>
        /// 是否激活动画
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ModernSkeleton),
                new PropertyMetadata(true));

        /// <summary>
        /// Pointing the default style key at this type makes WPF look up the theme style keyed by
        /// ModernSkeleton, which Themes/Generic.xaml provides.
        /// </summary>
        static ModernSkeleton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernSkeleton),
                new FrameworkPropertyMetadata(typeof(ModernSkeleton)));
        }

        /// <summary>
        /// This is a CLR wrapper only; XAML and bindings can set ShapeProperty directly without
        /// calling this setter, so logic added here would be skipped.
        /// </summary>
        public SkeletonShape Shape
        {
            get => (SkeletonShape)GetValue(ShapeProperty);
            set => SetValue(ShapeProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// The default is true, so a new skeleton counts as active until this is set to false.
        /// </summary>
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
