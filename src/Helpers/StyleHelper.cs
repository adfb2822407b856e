/*
 * Shared layout constants and factory methods that build themed WPF elements in code. Colours come
 * from dynamic resource keys (BorderBrush, SurfaceBrush, TextPrimaryBrush, TextSecondaryBrush,
 * WindowBackgroundBrush) rather than fixed brushes. The built elements therefore follow whichever
 * resource dictionary is in scope where they are placed, and they pick up later changes to those
 * resources. The factories read the size, radius and shadow values from the constants at the top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace JalvoTra.SDK.Helpers;

/// <summary>
/// 窗口样式助手 - 统一窗口样式配置
/// </summary>
public static class StyleHelper
{
    // ==================== 圆角半径常量 ====================
    public const double WindowCornerRadius = 12;
    public const double ControlCornerRadius = 8;
    public const double ButtonCornerRadius = 5;
    public const double SmallCornerRadius = 4;
    public const double CardCornerRadius = 10;

    // ==================== 尺寸常量 ====================
    public const double TitleBarHeight = 50;
    public const double SearchBarHeight = 32;
    /// <summary>
    /// Not readonly: assigning a new Thickness here changes the value every later reader sees.
    /// </summary>
    public static Thickness SearchBarMargin = new Thickness(10);
    /// <summary>
    /// Thickness order is left, top, right, bottom, giving 12 on the sides, 8 on top and 12 at the
    /// bottom.
    /// </summary>
    public static readonly Thickness ContentPadding = new Thickness(12, 8, 12, 12);
    public const double IconButtonSize = 28;
    public const double IconContainerSizeLarge = 36;
    public const double IconSize = 14;
    public const double IconSizeLarge = 16;
    public const double ListItemHeight = 60;
    public static readonly Thickness ListAreaPadding = new Thickness(20, 20, 20, 10);
    public static readonly Thickness SidebarPadding = new Thickness(10, 20, 10, 20);

    // ==================== 效果常量 ====================
    public const double DefaultShadowBlur = 15;
    public const double DefaultShadowOpacity = 0.15;
    public const double DefaultWindowMargin = 20;

    // ==================== 透明度常量 ====================
    public const double HoverOpacity = 0.9;
    public const double PressedOpacity = 0.7;

    // ==================== 边距常量 ====================
    public static readonly Thickness SearchBoxBottomMargin = new Thickness(0, 0, 0, 15);
    public static readonly Thickness TitleTextMargin = new Thickness(16, 0, 0, 0);
    public static readonly Thickness TitleBarControlsMargin = new Thickness(0, 0, 8, 0);
    public static readonly Thickness CardPadding = new Thickness(16, 12, 16, 12);

    // ==================== 创建方法 ====================

    /// <summary>
    /// 创建现代分隔线
    /// </summary>
    public static Border CreateSeparator()
    {
        var separator = new Border
        {
            Height = 1,
            Margin = new Thickness(0, 10, 0, 10)
        };
        // A resource reference rather than a copied brush, so the line repaints if the BorderBrush
        // resource is replaced.
        separator.SetResourceReference(Border.BackgroundProperty, "BorderBrush");
        return separator;
    }

    /// <summary>
    /// 创建现代阴影效果的容器
    /// </summary>
    public static Border CreateShadowBorder(double cornerRadius = WindowCornerRadius)
    {
        // ShadowDepth 0 places the shadow directly under the border, so the blur spreads evenly on
        // every side instead of offset in one direction.
        var border = new Border
        {
            CornerRadius = new CornerRadius(cornerRadius),
            Effect = new DropShadowEffect
            {
                BlurRadius = DefaultShadowBlur,
                ShadowDepth = 0,
                Opacity = DefaultShadowOpacity,
                Color = Colors.Black
            }
        };
        border.SetResourceReference(Border.BackgroundProperty, "SurfaceBrush");
        return border;
    }

    /// <summary>
    /// 创建现代标题文本
    /// </summary>
    public static TextBlock CreateTitleText(string text, double fontSize = 16)
    {
        // The bottom margin of 10 spaces the title from whatever follows it in a stacked layout.
        var titleText = new TextBlock
        {
            Text = text,
            FontSize = fontSize,
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 0, 0, 10)
        };
        titleText.SetResourceReference(TextBlock.ForegroundProperty, "TextPrimaryBrush");
        return titleText;
    }

    /// <summary>
    /// 创建正文文本
    /// </summary>
    public static TextBlock CreateNormalText(string text, double fontSize = 14)
    {
        // Wrap lets long body text break onto new lines instead of being clipped at the container
        // width.
        var normalText = new TextBlock
        {
            Text = text,
            FontSize = fontSize,
            TextWrapping = TextWrapping.Wrap
        };
        normalText.SetResourceReference(TextBlock.ForegroundProperty, "TextSecondaryBrush");
        return normalText;
    }

    /// <summary>
    /// 创建现代列表项
    /// </summary>
    public static Border CreateListItem(UIElement content)
    {
        // The fixed height of 60 includes the padding, so content gets 60 minus 2×12, which is 36
        // units of vertical room.
        var item = new Border
        {
            Height = ListItemHeight,
            CornerRadius = new CornerRadius(ControlCornerRadius),
            Padding = new Thickness(WindowCornerRadius),
            Margin = new Thickness(0, 0, 0, 8),
            Child = content,
            Cursor = Cursors.Hand
        };
        item.SetResourceReference(Border.BackgroundProperty, "SurfaceBrush");

        // The handlers capture this Border and stay attached for its lifetime; hovering dims it to
        // 0.9 and leaving restores full opacity.
        item.MouseEnter += (s, e) =>
        {
            item.Opacity = HoverOpacity;
        };

        item.MouseLeave += (s, e) =>
        {
            item.Opacity = 1;
        };

        return item;
    }

    /// <summary>
    /// 应用窗口主题样式
    /// </summary>
    public static void ApplyWindowTheme(Border border)
    {
        // Sets only the two brushes; corner radius, thickness and padding stay whatever the caller
        // gave the border.
        border.SetResourceReference(Border.BackgroundProperty, "WindowBackgroundBrush");
        border.SetResourceReference(Border.BorderBrushProperty, "BorderBrush");
    }
}
