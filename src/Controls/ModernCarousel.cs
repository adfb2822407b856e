/*
 * Shows one item at a time from its Items and cycles through them, wrapping at both ends, when a
 * template button, an indicator or a timer asks it to. Each change to Items rebuilds
 * IndicatorItems as one entry per item and pulls SelectedIndex back into range. Each selection
 * change refreshes the IsSelected flags on those entries. A DispatcherTimer moves the selection
 * forward while the control is loaded, auto-play is on and there are at least two items. Manual
 * navigation restarts the timer so a full interval passes before the next automatic step. Template
 * button handlers are wired in OnApplyTemplate, removed on Unloaded and wired again on Loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace JalvoTra.SDK.Controls
{
    public class ModernCarousel : Selector
    {
        public static readonly DependencyProperty ShowIndicatorsProperty =
            DependencyProperty.Register(nameof(ShowIndicators), typeof(bool), typeof(ModernCarousel), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowNavigationButtonsProperty =
            DependencyProperty.Register(nameof(ShowNavigationButtons), typeof(bool), typeof(ModernCarousel), new PropertyMetadata(true));

        public static readonly DependencyProperty IsAutoPlayEnabledProperty =
            DependencyProperty.Register(nameof(IsAutoPlayEnabled), typeof(bool), typeof(ModernCarousel), new PropertyMetadata(false, OnAutoPlayChanged));

        public static readonly DependencyProperty AutoPlayIntervalProperty =
            DependencyProperty.Register(nameof(AutoPlayInterval), typeof(TimeSpan), typeof(ModernCarousel), new PropertyMetadata(TimeSpan.FromSeconds(5), OnAutoPlayChanged));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(ModernCarousel), new PropertyMetadata(new CornerRadius(8)));

        /// <summary>
        /// Callers can only read it. Its contents are replaced in full whenever Items changes, one
        /// entry per item in order.
        /// </summary>
        public static readonly DependencyProperty IndicatorItemsProperty =
            DependencyProperty.Register(nameof(IndicatorItems), typeof(ObservableCollection<ModernCarouselIndicatorItem>), typeof(ModernCarousel));

        private ButtonBase? _previousButton;
        private ButtonBase? _nextButton;
        private readonly DispatcherTimer _autoPlayTimer;

        static ModernCarousel()
        {
            // Makes the control look up a default style keyed to this type rather than to
            // Selector.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernCarousel), new FrameworkPropertyMetadata(typeof(ModernCarousel)));
        }

        public ModernCarousel()
        {
            // Created per instance here rather than as a metadata default, so two carousels never
            // share one collection.
            IndicatorItems = new ObservableCollection<ModernCarouselIndicatorItem>();
            _autoPlayTimer = new DispatcherTimer();
            // Each tick steps forward exactly like the Next button, including the wrap from the
            // last item back to the first.
            _autoPlayTimer.Tick += (_, _) => MoveNext();
            Loaded += ModernCarousel_Loaded;
            Unloaded += ModernCarousel_Unloaded;
            // IsLoaded is still false at this point, so this call only leaves the timer stopped
            // until Loaded runs.
            UpdateTimer();
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public bool ShowNavigationButtons
        {
            get => (bool)GetValue(ShowNavigationButtonsProperty);
            set => SetValue(ShowNavigationButtonsProperty, value);
        }

        public bool IsAutoPlayEnabled
        {
            get => (bool)GetValue(IsAutoPlayEnabledProperty);
            set => SetValue(IsAutoPlayEnabledProperty, value);
        }

        public TimeSpan AutoPlayInterval
        {
            get => (TimeSpan)GetValue(AutoPlayIntervalProperty);
            set => SetValue(AutoPlayIntervalProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public ObservableCollection<ModernCarouselIndicatorItem> IndicatorItems
        {
            get => (ObservableCollection<ModernCarouselIndicatorItem>)GetValue(IndicatorItemsProperty);
            private set => SetValue(IndicatorItemsProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // Clears the handlers on the buttons of any earlier template, so a re-templated
            // carousel does not react twice to one click.
            DetachTemplateHandlers();

            base.OnApplyTemplate();

            _previousButton = GetTemplateChild("PART_PreviousButton") as ButtonBase;
            _nextButton = GetTemplateChild("PART_NextButton") as ButtonBase;

            if (_previousButton is not null)
            {
                _previousButton.Click += PreviousButton_Click;
            }

            if (_nextButton is not null)
            {
                _nextButton.Click += NextButton_Click;
            }

            // Indicator buttons sit inside generated items rather than being named parts, so their
            // clicks are caught here as they bubble up, and OnButtonClick filters them by
            // DataContext.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
        }

        private void ModernCarousel_Loaded(object sender, RoutedEventArgs e)
        {
            // Unloaded detached the buttons; a carousel loaded again without a new template wires
            // them here.
            if (_previousButton is null && _nextButton is null && Template is not null)
            {
                OnApplyTemplate();
            }

            UpdateTimer();
        }

        private void ModernCarousel_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops auto-play so an unloaded carousel does not keep changing its selection.
            _autoPlayTimer.Stop();
            // Handlers are removed on unload, and Loaded wires them again when no new template
            // is applied.
            DetachTemplateHandlers();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // This runs before SelectedIndex is clamped below, so the flags it sets can be stale,
            // but the selection change that follows corrects them through
            // UpdateIndicatorSelection.
            UpdateIndicators();

            // For example, removing the only item gives -1, and with 3 items an index of -1 or 5
            // resets to 0.
            if (Items.Count == 0)
            {
                SelectedIndex = -1;
            }
            else if (SelectedIndex < 0 || SelectedIndex >= Items.Count)
            {
                SelectedIndex = 0;
            }

            // The item count may have crossed the two-item threshold that auto-play needs.
            UpdateTimer();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            UpdateIndicatorSelection();
        }

        public void MoveNext()
        {
            if (Items.Count == 0)
            {
                return;
            }

            // With 4 items, index 3 wraps to 0 and an index of -1 moves to 0.
            SelectedIndex = SelectedIndex >= Items.Count - 1 ? 0 : SelectedIndex + 1;
        }

        public void MovePrevious()
        {
            if (Items.Count == 0)
            {
                return;
            }

            // With 4 items, index 0 or -1 wraps to 3 and index 2 moves to 1.
            SelectedIndex = SelectedIndex <= 0 ? Items.Count - 1 : SelectedIndex - 1;
        }

        private static void OnAutoPlayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ModernCarousel carousel)
            {
                carousel.UpdateTimer();
            }
        }

        private void UpdateTimer()
        {
            // Stopping first turns every call into a restart, so a new interval or a manual step
            // resets the countdown.
            _autoPlayTimer.Stop();

            if (!IsLoaded || !IsAutoPlayEnabled || Items.Count <= 1)
            {
                return;
            }

            // A zero or negative interval falls back to the five-second default instead of being
            // handed to the timer.
            _autoPlayTimer.Interval = AutoPlayInterval <= TimeSpan.Zero ? TimeSpan.FromSeconds(5) : AutoPlayInterval;
            _autoPlayTimer.Start();
        }

        private void UpdateIndicators()
        {
            IndicatorItems.Clear();

            for (var i = 0; i < Items.Count; i++)
            {
                // Each entry keeps its own position so that a click on its indicator can select it
                // directly.
                IndicatorItems.Add(new ModernCarouselIndicatorItem(i, i == SelectedIndex));
            }
        }

        private void UpdateIndicatorSelection()
        {
            for (var i = 0; i < IndicatorItems.Count; i++)
            {
                // Only the flags change, so entries keep their identity and ordinary navigation
                // does not rebuild the collection.
                IndicatorItems[i].IsSelected = i == SelectedIndex;
            }
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            MovePrevious();
            RestartTimer();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            MoveNext();
            RestartTimer();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Clicks from the previous and next parts also arrive here, but only an element whose
            // DataContext is an indicator entry changes the selection.
            if (e.OriginalSource is FrameworkElement element &&
                element.DataContext is ModernCarouselIndicatorItem item)
            {
                SelectedIndex = item.Index;
                RestartTimer();
            }
        }

        private void RestartTimer()
        {
            if (IsAutoPlayEnabled)
            {
                UpdateTimer();
            }
        }

        private void DetachTemplateHandlers()
        {
            if (_previousButton is not null)
            {
                _previousButton.Click -= PreviousButton_Click;
                _previousButton = null;
            }

            if (_nextButton is not null)
            {
                _nextButton.Click -= NextButton_Click;
                _nextButton = null;
            }

            // Removing a handler that was never added has no effect, so the first call from
            // OnApplyTemplate passes through here harmlessly.
            RemoveHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
        }
    }
}
