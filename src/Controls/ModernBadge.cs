/*
 * Badge control that turns a count and a dot flag into display text and a visibility flag. Count
 * and ShowDot are the public inputs. Their change callbacks write the privately set DisplayText
 * and IsBadgeVisible, so a template can bind to the derived values. Both callbacks apply the same
 * visibility rule: the count is positive or the dot is on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JalvoTra.SDK.Helpers;

namespace JalvoTra.SDK.Controls;

/// <summary>
/// 现代角标控件 - 显示红点和数字角标
/// </summary>
public class ModernBadge : ContentControl
{
    public static readonly DependencyProperty CountProperty =
        DependencyProperty.Register(nameof(Count), typeof(int), typeof(ModernBadge),
            new PropertyMetadata(0, OnCountChanged));

    public int Count
    {
        get => (int)GetValue(CountProperty);
        set => SetValue(CountProperty, value);
    }

    private static void OnCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ModernBadge badge) return;
        var count = (int)e.NewValue;
        // Counts above 99 collapse to a fixed label: 150 gives "99+", while 42 gives "42" and -3
        // gives "-3".
        badge.DisplayText = count > 99 ? "99+" : count.ToString();
        // Reads the current ShowDot so that a count of zero still shows the badge when the dot is
        // requested.
        badge.IsBadgeVisible = count > 0 || badge.ShowDot;
    }

    public static readonly DependencyProperty ShowDotProperty =
        DependencyProperty.Register(nameof(ShowDot), typeof(bool), typeof(ModernBadge),
            new PropertyMetadata(false, OnShowDotChanged));

    public bool ShowDot
    {
        get => (bool)GetValue(ShowDotProperty);
        set => SetValue(ShowDotProperty, value);
    }

    private static void OnShowDotChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ModernBadge badge) return;
        // Takes the new flag from the event args and the current Count, keeping the rule identical
        // to OnCountChanged.
        badge.IsBadgeVisible = badge.Count > 0 || (bool)e.NewValue;
    }

    /// <summary>
    /// The metadata creates the default brush once, and every badge without its own value shares
    /// that brush instance.
    /// </summary>
    public static readonly DependencyProperty BadgeBackgroundProperty =
        DependencyProperty.Register(nameof(BadgeBackground), typeof(Brush), typeof(ModernBadge),
            new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0xF4, 0x43, 0x36))));

    public Brush BadgeBackground
    {
        get => (Brush)GetValue(BadgeBackgroundProperty);
        set => SetValue(BadgeBackgroundProperty, value);
    }

    /// <summary>
    /// Defaults to "0" to match Count's default, because the callback only runs when Count actually
    /// changes.
    /// </summary>
    public static readonly DependencyProperty DisplayTextProperty =
        DependencyProperty.Register(nameof(DisplayText), typeof(string), typeof(ModernBadge),
            new PropertyMetadata("0"));

    public string DisplayText
    {
        get => (string)GetValue(DisplayTextProperty);
        // Only the change callbacks assign this, so callers cannot set text that disagrees with
        // Count.
        private set => SetValue(DisplayTextProperty, value);
    }

    public static readonly DependencyProperty IsBadgeVisibleProperty =
        DependencyProperty.Register(nameof(IsBadgeVisible), typeof(bool), typeof(ModernBadge),
            new PropertyMetadata(false));

    public bool IsBadgeVisible
    {
        get => (bool)GetValue(IsBadgeVisibleProperty);
        private set => SetValue(IsBadgeVisibleProperty, value);
    }

    static ModernBadge()
    {
        // Directs the theme lookup to a style keyed by ModernBadge instead of the ContentControl
        // style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernBadge),
            new FrameworkPropertyMetadata(typeof(ModernBadge)));
    }
}
