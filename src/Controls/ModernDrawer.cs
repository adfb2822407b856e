/*
 * Slides a content panel in from the left or right edge over a semi-transparent mask, driven by
 * the IsOpen dependency property. Changes to IsOpen go through OnIsOpenChanged to
 * HandleIsOpenChanged, which either shows the root and plays an opening storyboard or plays a
 * closing one that collapses the root when it finishes. One storyboard at a time is tracked in
 * _currentStoryboard, and each new animation stops the previous one first. Template parts are
 * looked up in OnApplyTemplate, partly released on Unloaded and looked up again on Loaded;
 * clicking the mask or the close button sets IsOpen to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化抽屉控件
    /// </summary>
    public class ModernDrawer : ContentControl
    {
        /// <summary>
        /// Template parts are resolved in OnApplyTemplate; until then every animation method
        /// returns early, and OnApplyTemplate then brings the parts in line with IsOpen.
        /// </summary>
        private FrameworkElement? _rootGrid;
        private FrameworkElement? _drawerPanel;
        private FrameworkElement? _mask;
        private Button? _closeButton;
        /// <summary>
        /// The storyboard now playing, or null; a new open or close stops it, and a close's
        /// Completed handler uses it to tell whether that close is still the latest.
        /// </summary>
        private Storyboard? _currentStoryboard;

        /// <summary>
        /// Changing IsOpen is the only trigger for the animations; it defaults to false, so a new
        /// drawer starts collapsed once its template applies.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(ModernDrawer),
                new PropertyMetadata(false, OnIsOpenChanged));

        /// <summary>
        /// Left makes the panel slide in from negative X; every other value uses positive X.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(DrawerPosition), typeof(ModernDrawer),
                new PropertyMetadata(DrawerPosition.Right));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ModernDrawer),
                new PropertyMetadata("抽屉面板"));

        /// <summary>
        /// Used as the off-screen X offset in both animations, in device-independent units.
        /// </summary>
        public static readonly DependencyProperty DrawerSizeProperty =
            DependencyProperty.Register("DrawerSize", typeof(double), typeof(ModernDrawer),
                new PropertyMetadata(300.0));

        /// <summary>
        /// Points the default style key at this type, so WPF looks up a theme style keyed by
        /// ModernDrawer.
        /// </summary>
        static ModernDrawer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDrawer),
                new FrameworkPropertyMetadata(typeof(ModernDrawer)));
        }

        /// <summary>
        /// Loaded and Unloaded are hooked so template parts are released when the control leaves
        /// the tree and resolved again when it returns.
        /// </summary>
        public ModernDrawer()
        {
            Loaded += ModernDrawer_Loaded;
            Unloaded += ModernDrawer_Unloaded;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ModernDrawer drawer)
            {
                drawer.HandleIsOpenChanged((bool)e.NewValue);
            }
        }

        private void HandleIsOpenChanged(bool isOpen)
        {
            // _mask is nulled by DetachTemplateHandlers on Unloaded, so while unloaded toggling
            // IsOpen does nothing until Loaded resolves the parts again.
            if (_rootGrid == null || _drawerPanel == null || _mask == null)
            {
                return;
            }

            if (isOpen)
            {
                // The root must be visible before the storyboard starts, otherwise the slide-in
                // would run on a collapsed element.
                _rootGrid.Visibility = Visibility.Visible;
                PlayOpenAnimation();
            }
            else
            {
                PlayCloseAnimation();
            }
        }

        private void PlayOpenAnimation()
        {
            if (_drawerPanel == null || _mask == null)
            {
                return;
            }

            StopCurrentStoryboard();

            var storyboard = new Storyboard();

            // 遮罩淡入动画
            var maskAnimation = new DoubleAnimation
            {
                From = 0,
                To = 0.3,
                Duration = TimeSpan.FromSeconds(0.3)
            };
            // The mask fades from 0 to 0.3 opacity over 0.3 seconds.
            Storyboard.SetTarget(maskAnimation, _mask);
            Storyboard.SetTargetProperty(maskAnimation, new PropertyPath("Opacity"));
            storyboard.Children.Add(maskAnimation);

            // 抽屉滑入动画
            var drawerAnimation = new DoubleAnimation
            {
                From = Position == DrawerPosition.Left ? -DrawerSize : DrawerSize,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.3),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };
            Storyboard.SetTarget(drawerAnimation, _drawerPanel);
            // This path requires the template to give DrawerPanel a TranslateTransform as its
            // RenderTransform; with DrawerSize 300 and Position Left, X runs from -300 to 0 with
            // an ease-out.
            Storyboard.SetTargetProperty(drawerAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            storyboard.Children.Add(drawerAnimation);

            // Stored before Begin so that a later toggle can stop this storyboard.
            _currentStoryboard = storyboard;
            storyboard.Begin();
        }

        private void PlayCloseAnimation()
        {
            if (_rootGrid == null || _drawerPanel == null || _mask == null)
            {
                return;
            }

            // Stopping any running open animation first means the close always starts from X 0 and
            // opacity 0.3, even if the open had not finished.
            StopCurrentStoryboard();

            var storyboard = new Storyboard();

            // 遮罩淡出动画
            var maskAnimation = new DoubleAnimation
            {
                From = 0.3,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.2)
            };
            Storyboard.SetTarget(maskAnimation, _mask);
            Storyboard.SetTargetProperty(maskAnimation, new PropertyPath("Opacity"));
            storyboard.Children.Add(maskAnimation);

            // 抽屉滑出动画
            var targetX = Position == DrawerPosition.Left ? -DrawerSize : DrawerSize;
            // The close takes 0.2 seconds without easing; with Position Right and DrawerSize 300
            // the panel ends at X 300.
            var drawerAnimation = new DoubleAnimation
            {
                From = 0,
                To = targetX,
                Duration = TimeSpan.FromSeconds(0.2)
            };
            Storyboard.SetTarget(drawerAnimation, _drawerPanel);
            Storyboard.SetTargetProperty(drawerAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            storyboard.Children.Add(drawerAnimation);

            // If IsOpen became true again before this fires, the root stays visible; the identity
            // check keeps a newer storyboard from being cleared.
            storyboard.Completed += (s, e) =>
            {
                if (!IsOpen)
                {
                    _rootGrid.Visibility = Visibility.Collapsed;
                }

                if (_currentStoryboard == storyboard)
                {
                    _currentStoryboard = null;
                }
            };

            _currentStoryboard = storyboard;
            storyboard.Begin();
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public DrawerPosition Position
        {
            get => (DrawerPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public double DrawerSize
        {
            get => (double)GetValue(DrawerSizeProperty);
            set => SetValue(DrawerSizeProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // Handlers on parts of a previous template are removed before the new parts are looked
            // up, so those old elements no longer call into this drawer.
            DetachTemplateHandlers();

            base.OnApplyTemplate();
            // A missing RootGrid, DrawerPanel or PART_Mask leaves the drawer without animations,
            // because each animation method returns early when one of them is null.
            _rootGrid = GetTemplateChild("RootGrid") as FrameworkElement;
            _drawerPanel = GetTemplateChild("DrawerPanel") as FrameworkElement;
            _mask = GetTemplateChild("PART_Mask") as FrameworkElement;
            if (_mask != null)
            {
                _mask.MouseDown += Mask_MouseDown;
            }

            _closeButton = GetTemplateChild("PART_CloseButton") as Button;
            if (_closeButton != null)
            {
                _closeButton.Click += CloseButton_Click;
            }

            // IsOpen may have changed before the template applied or while the drawer was
            // unloaded; an open drawer is shown, a closed one collapsed without animation.
            if (IsOpen)
            {
                HandleIsOpenChanged(true);
            }
            else if (_rootGrid != null)
            {
                _rootGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void ModernDrawer_Loaded(object sender, RoutedEventArgs e)
        {
            // Unloaded detached the parts; a drawer loaded again without a new template
            // resolves and wires them here.
            if (_mask == null && Template != null)
            {
                OnApplyTemplate();
            }
        }

        private void ModernDrawer_Unloaded(object sender, RoutedEventArgs e)
        {
            // _rootGrid and _drawerPanel stay set after this, so Loaded checks _mask to decide
            // whether the template must be applied again.
            StopCurrentStoryboard();
            DetachTemplateHandlers();
        }

        private void StopCurrentStoryboard()
        {
            if (_currentStoryboard == null)
            {
                return;
            }

            _currentStoryboard.Stop();
            // The children are cleared as well as stopped, and the field is reset so that a second
            // call returns at once.
            _currentStoryboard.Children.Clear();
            _currentStoryboard = null;
        }

        /// <summary>
        /// Only the mask and the close button carry handlers, so only those two references are
        /// released; the root and the panel remain.
        /// </summary>
        private void DetachTemplateHandlers()
        {
            if (_mask != null)
            {
                _mask.MouseDown -= Mask_MouseDown;
                _mask = null;
            }

            if (_closeButton != null)
            {
                _closeButton.Click -= CloseButton_Click;
                _closeButton = null;
            }
        }

        /// <summary>
        /// Closing through IsOpen runs the close animation through the property callback, like any
        /// other close.
        /// </summary>
        private void Mask_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsOpen = false;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }
    }
}
