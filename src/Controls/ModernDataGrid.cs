/*
 * Data grid with preset defaults for a read-only, borderless table that shows only column headers,
 * plus a corner radius and an attachable per-element cell alignment. The static constructor routes
 * styling to a style keyed to this type. The instance constructor fixes the defaults. The static
 * accessor pair reads and writes the attached alignment on any element.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化数据表格控件
    /// </summary>
    public class ModernDataGrid : DataGrid
    {
        /// <summary>
        /// Uniform radius of 4 on all corners unless set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                nameof(CornerRadius),
                typeof(CornerRadius),
                typeof(ModernDataGrid),
                new PropertyMetadata(new CornerRadius(4)));

        /// <summary>
        /// Nullable with a null default, so an element that was never given the setting reads back
        /// null rather than a concrete alignment.
        /// </summary>
        public static readonly DependencyProperty ColumnHorizontalAlignmentProperty =
            DependencyProperty.RegisterAttached(
                "ColumnHorizontalAlignment",
                typeof(HorizontalAlignment?),
                typeof(ModernDataGrid),
                new PropertyMetadata(null));

        /// <summary>
        /// 获取或设置圆角半径
        /// </summary>
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// 获取属性未设置的标记值
        /// </summary>
        public static object UnsetValue => DependencyProperty.UnsetValue;

        static ModernDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDataGrid),
                new FrameworkPropertyMetadata(typeof(ModernDataGrid)));
        }

        /// <summary>
        /// These are local values, which outrank style setters in WPF, so a style cannot change
        /// them; to differ they must be set on the instance or in markup.
        /// </summary>
        public ModernDataGrid()
        {
            // 设置默认值
            AutoGenerateColumns = false;
            IsReadOnly = true;
            HeadersVisibility = DataGridHeadersVisibility.Column;
            Background = Brushes.Transparent;
            BorderThickness = new Thickness(0);
            HorizontalContentAlignment = HorizontalAlignment.Left;
            VerticalContentAlignment = VerticalAlignment.Center;
        }
        
        /// <summary>
        /// 设置单元格水平对齐方式
        /// </summary>
        public static void SetColumnHorizontalAlignment(DependencyObject element, HorizontalAlignment? value)
        {
            element.SetValue(ColumnHorizontalAlignmentProperty, value);
        }
        
        /// <summary>
        /// 获取单元格水平对齐方式
        /// </summary>
        public static HorizontalAlignment? GetColumnHorizontalAlignment(DependencyObject element)
        {
            // WPF checks stored values against the registered type, so the cast back to a nullable
            // alignment holds.
            return (HorizontalAlignment?)element.GetValue(ColumnHorizontalAlignmentProperty);
        }
    }
}
