/*
 * A sidebar entry that can hold nested entries, each built as another ModernSideBarItem whose
 * IndentLevel is one deeper than its parent's. A left click toggles expansion when the entry has
 * children and selects it. When IsSelected becomes true, a bubbling Selected routed event is
 * raised. When IsExpanded becomes true, the internal Expanded event is raised. Both flags bind
 * two-way by default.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace JalvoTra.SDK.Controls;

public class ModernSideBarItem : HeaderedItemsControl
{
    public static readonly DependencyProperty IsExpandedProperty =
        DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ModernSideBarItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(bool), typeof(ModernSideBarItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

    public static readonly DependencyProperty IconDataProperty =
        DependencyProperty.Register("IconData", typeof(Geometry), typeof(ModernSideBarItem), new PropertyMetadata(null));

    public static readonly DependencyProperty IndentLevelProperty =
        DependencyProperty.Register("IndentLevel", typeof(int), typeof(ModernSideBarItem), new PropertyMetadata(0));

    static ModernSideBarItem()
    {
        // Makes WPF look up a default style keyed to this type rather than the base control's.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernSideBarItem), new FrameworkPropertyMetadata(typeof(ModernSideBarItem)));
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only the change to true raises Expanded; collapsing raises nothing.
        if (d is ModernSideBarItem item && (bool)e.NewValue)
        {
            item.Expanded?.Invoke(item, EventArgs.Empty);
        }
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ModernSideBarItem item && (bool)e.NewValue)
        {
            // Bubbling lets any ancestor observe a selection made at any nesting depth.
            item.RaiseEvent(new RoutedEventArgs(SelectedEvent, item));
        }
    }

    public Geometry IconData
    {
        get => (Geometry)GetValue(IconDataProperty);
        set => SetValue(IconDataProperty, value);
    }

    public int IndentLevel
    {
        get => (int)GetValue(IndentLevelProperty);
        set => SetValue(IndentLevelProperty, value);
    }

    public static readonly RoutedEvent SelectedEvent =
        EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ModernSideBarItem));

    public event RoutedEventHandler Selected
    {
        add { AddHandler(SelectedEvent, value); }
        remove { RemoveHandler(SelectedEvent, value); }
    }

    /// <summary>
    /// Being internal, only code in this assembly can subscribe.
    /// </summary>
    internal event EventHandler Expanded;

    protected override DependencyObject GetContainerForItemOverride()
    {
        return new ModernSideBarItem();
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
        // Items already of this type serve as their own container; any other item gets one from
        // GetContainerForItemOverride.
        return item is ModernSideBarItem;
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        if (element is ModernSideBarItem subItem)
        {
            // Example: children of a level 0 item get 1, their children get 2; any IndentLevel set
            // on the item beforehand is overwritten.
            subItem.IndentLevel = this.IndentLevel + 1;
        }
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);
        // Marking the click handled below keeps ancestor items, which receive the same bubbling
        // click, from toggling or selecting themselves.
        if (!e.Handled)
        {
            if (HasItems)
            {
                // Entries without children are only selected.
                IsExpanded = !IsExpanded;
            }
            IsSelected = true;
            e.Handled = true;
        }
    }
}
