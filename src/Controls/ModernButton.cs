/*
 * Extends the standard WPF Button with hover, press, keyboard-focus and foreground-colour
 * transitions that drive named parts of its template. OnApplyTemplate looks up those parts once;
 * the mouse, capture, focus and IsEnabled overrides then call the Animate* helpers, which start
 * eased animations on whichever parts were found. The helpers read their timings from six
 * Effective* duration properties, never from the public duration settings directly.
 * UpdateEffectiveAnimationDurations recomputes those six from the duration settings and
 * IsAnimationEnabled, and runs at construction and on every change to any of those seven
 * properties. Foreground colours are chosen by ButtonType and looked up as resource brushes at the
 * moment of each transition.
 */
using JalvoTra.SDK.Helpers;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代按钮控件，支持多种样式类型、形状和图标功能
    /// </summary>
    public class ModernButton : Button
    {
        /// <summary>
        /// Used for every Effective* duration when IsAnimationEnabled is false, so each animation
        /// jumps straight to its end value.
        /// </summary>
        private static readonly Duration InstantDuration = TimeSpan.Zero;
        private static readonly Duration DefaultHoverAnimationDuration = TimeSpan.FromMilliseconds(180);
        private static readonly Duration DefaultLeaveAnimationDuration = TimeSpan.FromMilliseconds(160);
        private static readonly Duration DefaultPressedAnimationDuration = TimeSpan.FromMilliseconds(80);
        private static readonly Duration DefaultReleaseAnimationDuration = TimeSpan.FromMilliseconds(120);
        private static readonly Duration DefaultFocusAnimationDuration = TimeSpan.FromMilliseconds(140);
        private static readonly Duration DefaultForegroundAnimationDuration = TimeSpan.FromMilliseconds(160);

        /// <summary>
        /// Template parts filled by OnApplyTemplate; any of them stays null when the template lacks
        /// a part of that name and type, and every helper that uses them skips null.
        /// </summary>
        private FrameworkElement? _hoverOverlay;
        private FrameworkElement? _hoverBorder;
        private FrameworkElement? _focusBorder;
        private ScaleTransform? _rootScale;
        private TranslateTransform? _contentTranslate;

        /// <summary>
        /// 是否启用交互动画
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty =
            DependencyProperty.Register(nameof(IsAnimationEnabled), typeof(bool), typeof(ModernButton),
                new PropertyMetadata(true, OnAnimationSettingsChanged));

        /// <summary>
        /// Hover 进入动画时长
        /// </summary>
        public static readonly DependencyProperty HoverAnimationDurationProperty =
            DependencyProperty.Register(nameof(HoverAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultHoverAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// Hover 离开动画时长
        /// </summary>
        public static readonly DependencyProperty LeaveAnimationDurationProperty =
            DependencyProperty.Register(nameof(LeaveAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultLeaveAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// 按下动画时长
        /// </summary>
        public static readonly DependencyProperty PressedAnimationDurationProperty =
            DependencyProperty.Register(nameof(PressedAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultPressedAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// 松开动画时长
        /// </summary>
        public static readonly DependencyProperty ReleaseAnimationDurationProperty =
            DependencyProperty.Register(nameof(ReleaseAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultReleaseAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// 获得键盘焦点动画时长
        /// </summary>
        public static readonly DependencyProperty FocusAnimationDurationProperty =
            DependencyProperty.Register(nameof(FocusAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultFocusAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// 前景色动画时长
        /// </summary>
        public static readonly DependencyProperty ForegroundAnimationDurationProperty =
            DependencyProperty.Register(nameof(ForegroundAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultForegroundAnimationDuration, OnAnimationSettingsChanged));

        /// <summary>
        /// 按下缩放比例
        /// </summary>
        public static readonly DependencyProperty PressedScaleProperty =
            DependencyProperty.Register(nameof(PressedScale), typeof(double), typeof(ModernButton),
                new PropertyMetadata(0.985d));

        /// <summary>
        /// 按下内容下移距离
        /// </summary>
        public static readonly DependencyProperty PressedContentOffsetProperty =
            DependencyProperty.Register(nameof(PressedContentOffset), typeof(double), typeof(ModernButton),
                new PropertyMetadata(1d));

        /// <summary>
        /// Hover 遮罩透明度
        /// </summary>
        public static readonly DependencyProperty HoverOverlayOpacityProperty =
            DependencyProperty.Register(nameof(HoverOverlayOpacity), typeof(double), typeof(ModernButton),
                new PropertyMetadata(0.65d));

        /// <summary>
        /// 有色按钮 Hover 强调透明度
        /// </summary>
        public static readonly DependencyProperty PrimaryHoverOverlayOpacityProperty =
            DependencyProperty.Register(nameof(PrimaryHoverOverlayOpacity), typeof(double), typeof(ModernButton),
                new PropertyMetadata(0.16d));

        /// <summary>
        /// 文字按钮 Hover 透明度
        /// </summary>
        public static readonly DependencyProperty TextHoverOverlayOpacityProperty =
            DependencyProperty.Register(nameof(TextHoverOverlayOpacity), typeof(double), typeof(ModernButton),
                new PropertyMetadata(0.72d));

        /// <summary>
        /// 键盘焦点描边透明度
        /// </summary>
        public static readonly DependencyProperty FocusOverlayOpacityProperty =
            DependencyProperty.Register(nameof(FocusOverlayOpacity), typeof(double), typeof(ModernButton),
                new PropertyMetadata(0.75d));

        /// <summary>
        /// 当前生效的 Hover 进入动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectiveHoverAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectiveHoverAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultHoverAnimationDuration));

        /// <summary>
        /// 当前生效的 Hover 离开动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectiveLeaveAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectiveLeaveAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultLeaveAnimationDuration));

        /// <summary>
        /// 当前生效的按下动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectivePressedAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectivePressedAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultPressedAnimationDuration));

        /// <summary>
        /// 当前生效的松开动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectiveReleaseAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectiveReleaseAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultReleaseAnimationDuration));

        /// <summary>
        /// 当前生效的键盘焦点动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectiveFocusAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectiveFocusAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultFocusAnimationDuration));

        /// <summary>
        /// 当前生效的前景色动画时长（只读）
        /// </summary>
        public static readonly DependencyProperty EffectiveForegroundAnimationDurationProperty =
            DependencyProperty.Register(nameof(EffectiveForegroundAnimationDuration), typeof(Duration), typeof(ModernButton),
                new PropertyMetadata(DefaultForegroundAnimationDuration));

        /// <summary>
        /// 按钮类型属性
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty =
            DependencyProperty.Register(nameof(ButtonType), typeof(ModernButtonType), typeof(ModernButton),
                new PropertyMetadata(ModernButtonType.Secondary));

        /// <summary>
        /// 圆角大小属性
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(ModernButton),
                new PropertyMetadata(new CornerRadius(StyleHelper.ButtonCornerRadius)));

        /// <summary>
        /// 按钮形状属性
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register(nameof(Shape), typeof(ModernButtonShape), typeof(ModernButton),
                new PropertyMetadata(ModernButtonShape.Default));

        /// <summary>
        /// 图标数据属性
        /// </summary>
        public static readonly DependencyProperty IconDataProperty =
            IconProperties.RegisterIconDataProperty(typeof(ModernButton), null);

        /// <summary>
        /// 图标大小属性
        /// </summary>
        public static readonly DependencyProperty IconSizeProperty =
            IconProperties.RegisterIconSizeProperty(typeof(ModernButton), StyleHelper.IconSize);

        /// <summary>
        /// 图标放置位置属性
        /// </summary>
        public static readonly DependencyProperty IconPlacementProperty =
            DependencyProperty.Register(nameof(IconPlacement), typeof(ModernIconPlacement), typeof(ModernButton),
                new PropertyMetadata(ModernIconPlacement.Left));

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ModernButton()
        {
            // Points the default style lookup at this type, so the theme style keyed by
            // ModernButton supplies the template whose part names OnApplyTemplate searches for.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernButton),
                new FrameworkPropertyMetadata(typeof(ModernButton)));
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        public ModernButton()
        {
            // Sets the six Effective* durations from the current settings before any template part
            // exists; later changes arrive through OnAnimationSettingsChanged.
            UpdateEffectiveAnimationDurations();
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part is cast with as, so a part of the wrong type is treated the same as a
            // missing one.
            _hoverOverlay = GetTemplateChild("hoverOverlay") as FrameworkElement;
            _hoverBorder = GetTemplateChild("hoverBorder") as FrameworkElement;
            _focusBorder = GetTemplateChild("focusBorder") as FrameworkElement;
            _rootScale = GetTemplateChild("RootScale") as ScaleTransform;
            _contentTranslate = GetTemplateChild("ContentTranslate") as TranslateTransform;

            // Hover parts start hidden and are shown only by AnimateHoverState; these are direct
            // assignments, not animations.
            SetTemplatePartOpacity(_hoverOverlay, 0);
            SetTemplatePartOpacity(_hoverBorder, 0);
            // When the template is applied to a button that already holds keyboard focus, the
            // focus ring is shown at once instead of waiting for the next focus event.
            SetTemplatePartOpacity(_focusBorder, IsKeyboardFocusWithin ? FocusOverlayOpacity : 0);
        }

        /// <inheritdoc />
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The hover colour is resolved at this moment, so a ButtonType change only affects the
            // colour from the next mouse or IsEnabled transition.
            AnimateForegroundTo(ResolveHoverForegroundBrush());
            AnimateHoverState(true);
        }

        /// <inheritdoc />
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            AnimateForegroundTo(ResolveNormalForegroundBrush());
            AnimateHoverState(false);
            // Also reverses the press effect, so a button left while the mouse button is still
            // held does not stay shrunk and shifted.
            AnimatePressedState(false);
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The preview override runs on the tunneling pass, before bubbling handlers of the
            // same press.
            base.OnPreviewMouseLeftButtonDown(e);
            AnimatePressedState(true);
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            AnimatePressedState(false);
        }

        /// <inheritdoc />
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            // Restores the unpressed visuals when capture is taken away without a button-up
            // reaching this control.
            AnimatePressedState(false);
        }

        /// <inheritdoc />
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            AnimateFocusState(true);
        }

        /// <inheritdoc />
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            AnimateFocusState(false);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only IsEnabled changes are handled here; every other property passes through to the
            // base class unchanged.
            if (e.Property != IsEnabledProperty)
            {
                return;
            }

            // When disabled, the running colour transition is stopped; AnimateForegroundTo also
            // refuses to start new ones while IsEnabled is false.
            if (e.NewValue is bool enabled && !enabled)
            {
                ClearForegroundAnimation();
                return;
            }

            // When re-enabled, the colour is restored to match whether the pointer is currently
            // over the button.
            AnimateForegroundTo(IsMouseOver ? ResolveHoverForegroundBrush() : ResolveNormalForegroundBrush());
        }

        private void AnimateHoverState(bool isHovered)
        {
            // For example a Primary button fades its overlay to PrimaryHoverOverlayOpacity (0.16
            // by default), while a Secondary one uses HoverOverlayOpacity (0.65).
            var overlayOpacity = isHovered ? ResolveHoverOverlayOpacity() : 0;
            // The hover outline appears only for Default and Secondary; every other type fades it
            // to 0.
            var borderOpacity = isHovered && ButtonType is ModernButtonType.Default or ModernButtonType.Secondary ? 1 : 0;
            // Entering and leaving use separate timings, 180 ms and 160 ms by default.
            var duration = isHovered ? EffectiveHoverAnimationDuration : EffectiveLeaveAnimationDuration;

            AnimateOpacity(_hoverOverlay, overlayOpacity, duration);
            AnimateOpacity(_hoverBorder, borderOpacity, duration);
        }

        private void AnimatePressedState(bool isPressed)
        {
            var duration = isPressed ? EffectivePressedAnimationDuration : EffectiveReleaseAnimationDuration;
            // With the defaults, pressing scales the root to 0.985 of its size and moves the
            // content down by 1 unit; releasing returns to scale 1 and offset 0.
            var scale = isPressed ? PressedScale : 1;
            var offset = isPressed ? PressedContentOffset : 0;

            AnimateScale(_rootScale, scale, duration);
            AnimateDouble(_contentTranslate, TranslateTransform.YProperty, offset, duration);
        }

        private void AnimateFocusState(bool isFocused)
        {
            // The focus ring fades to FocusOverlayOpacity, 0.75 by default, or back to 0.
            AnimateOpacity(_focusBorder, isFocused ? FocusOverlayOpacity : 0, EffectiveFocusAnimationDuration);
        }

        private void AnimateForegroundTo(Brush? targetBrush)
        {
            // Skips the transition when the button is disabled, or when the target is null or not
            // a solid colour, for example a missing resource or a gradient.
            if (!IsEnabled || targetBrush is not SolidColorBrush targetSolidBrush)
            {
                return;
            }

            // Reads the colour now shown, which is the animated value if a transition is still
            // running, so an interrupted transition continues from where it stopped. A non-solid
            // current brush has no colour to start from, so the target colour is used and no
            // visible transition happens.
            var currentColor = Foreground is SolidColorBrush currentSolidBrush
                ? currentSolidBrush.Color
                : targetSolidBrush.Color;

            // A new unfrozen brush is made on each call, so a brush taken from Foreground or from
            // resources, which may be frozen or shared, is never animated in place.
            var animatedBrush = new SolidColorBrush(currentColor);
            // SetCurrentValue changes the shown value without replacing the value source, such as
            // a binding or local value, behind Foreground.
            SetCurrentValue(ForegroundProperty, animatedBrush);

            // The animation has only a To value, so it starts from the brush's initial colour and
            // eases out to the target over EffectiveForegroundAnimationDuration.
            animatedBrush.BeginAnimation(
                SolidColorBrush.ColorProperty,
                new ColorAnimation
                {
                    To = targetSolidBrush.Color,
                    Duration = EffectiveForegroundAnimationDuration,
                    EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
                },
                HandoffBehavior.SnapshotAndReplace);
        }

        private void ClearForegroundAnimation()
        {
            // Frozen or non-solid brushes carry no animation from AnimateForegroundTo, so only an
            // unfrozen solid brush is touched.
            if (Foreground is SolidColorBrush { IsFrozen: false } foregroundBrush)
            {
                // Passing null removes the colour animation, and the brush falls back to its base
                // colour, which is the colour it had when its last transition started.
                foregroundBrush.BeginAnimation(SolidColorBrush.ColorProperty, null);
            }
        }

        private Brush? ResolveNormalForegroundBrush()
        {
            // Primary prefers TextOnPrimaryBrush and falls back to ButtonPrimaryForegroundBrush;
            // the other coloured types use ButtonPrimaryForegroundBrush, Text uses PrimaryBrush,
            // and all remaining types use TextPrimaryBrush. A missing resource yields null, which
            // leaves the colour unchanged.
            return ButtonType switch
            {
                ModernButtonType.Primary => FindBrush("TextOnPrimaryBrush") ?? FindBrush("ButtonPrimaryForegroundBrush"),
                ModernButtonType.Success or ModernButtonType.Info or ModernButtonType.Danger or ModernButtonType.Warning =>
                    FindBrush("ButtonPrimaryForegroundBrush"),
                ModernButtonType.Text => FindBrush("PrimaryBrush"),
                _ => FindBrush("TextPrimaryBrush")
            };
        }

        private Brush? ResolveHoverForegroundBrush()
        {
            // Only Default, Secondary and Plain get a distinct hover colour; every other type
            // animates to its normal colour, so hovering does not change its text colour.
            return ButtonType switch
            {
                ModernButtonType.Default or ModernButtonType.Secondary => FindBrush("PrimaryBrush"),
                ModernButtonType.Plain => Brushes.White,
                _ => ResolveNormalForegroundBrush()
            };
        }

        private Brush? FindBrush(string key)
        {
            // TryFindResource returns null when no resource has that key, and the as cast also
            // yields null when the resource is not a Brush.
            return TryFindResource(key) as Brush;
        }

        private double ResolveHoverOverlayOpacity()
        {
            // Plain uses a fixed opacity of 1 and cannot be tuned through a property; the other
            // types each read their own configurable opacity.
            return ButtonType switch
            {
                ModernButtonType.Primary or ModernButtonType.Success or ModernButtonType.Info or ModernButtonType.Danger or ModernButtonType.Warning =>
                    PrimaryHoverOverlayOpacity,
                ModernButtonType.Plain => 1,
                ModernButtonType.Text => TextHoverOverlayOpacity,
                _ => HoverOverlayOpacity
            };
        }

        /// <summary>
        /// Used only for the initial state in OnApplyTemplate, where no fade is wanted.
        /// </summary>
        private static void SetTemplatePartOpacity(UIElement? element, double opacity)
        {
            if (element is null)
            {
                return;
            }

            element.Opacity = opacity;
        }

        private static void AnimateOpacity(UIElement? element, double to, Duration duration)
        {
            AnimateDouble(element, OpacityProperty, to, duration);
        }

        /// <summary>
        /// Both axes get the same target, so the scale stays uniform.
        /// </summary>
        private static void AnimateScale(ScaleTransform? transform, double to, Duration duration)
        {
            if (transform is null)
            {
                return;
            }

            AnimateDouble(transform, ScaleTransform.ScaleXProperty, to, duration);
            AnimateDouble(transform, ScaleTransform.ScaleYProperty, to, duration);
        }

        private static void AnimateDouble(DependencyObject? target, DependencyProperty property, double to, Duration duration)
        {
            if (target is null)
            {
                return;
            }

            // Every interaction animation uses a cubic ease-out and only a To value, so it starts
            // from whatever value the property currently shows.
            var animation = new DoubleAnimation
            {
                To = to,
                Duration = duration,
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            // UIElement parts are animated through UIElement.BeginAnimation and transforms through
            // Animatable.BeginAnimation; a target that is neither is ignored without error.
            if (target is UIElement element)
            {
                // SnapshotAndReplace captures the value shown mid-animation and replaces the
                // running animation, so quick hover or press reversals continue smoothly instead
                // of snapping.
                element.BeginAnimation(property, animation, HandoffBehavior.SnapshotAndReplace);
                return;
            }

            if (target is Animatable animatable)
            {
                animatable.BeginAnimation(property, animation, HandoffBehavior.SnapshotAndReplace);
            }
        }

        /// <summary>
        /// Registered on IsAnimationEnabled and on each of the six duration settings, so changing
        /// any of them refreshes all six effective values at once.
        /// </summary>
        private static void OnAnimationSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ModernButton)?.UpdateEffectiveAnimationDurations();
        }

        private void UpdateEffectiveAnimationDurations()
        {
            // With IsAnimationEnabled true, each effective value copies its setting, for example
            // 180 ms for hover; with it false, all six become zero.
            var animationEnabled = IsAnimationEnabled;

            // SetCurrentValue leaves any binding or style setter on these properties in place
            // while changing the value they show.
            SetCurrentValue(EffectiveHoverAnimationDurationProperty,
                animationEnabled ? HoverAnimationDuration : InstantDuration);
            SetCurrentValue(EffectiveLeaveAnimationDurationProperty,
                animationEnabled ? LeaveAnimationDuration : InstantDuration);
            SetCurrentValue(EffectivePressedAnimationDurationProperty,
                animationEnabled ? PressedAnimationDuration : InstantDuration);
            SetCurrentValue(EffectiveReleaseAnimationDurationProperty,
                animationEnabled ? ReleaseAnimationDuration : InstantDuration);
            SetCurrentValue(EffectiveFocusAnimationDurationProperty,
                animationEnabled ? FocusAnimationDuration : InstantDuration);
            SetCurrentValue(EffectiveForegroundAnimationDurationProperty,
                animationEnabled ? ForegroundAnimationDuration : InstantDuration);
        }

        #region 属性
        /// <summary>
        /// 是否启用交互动画
        /// </summary>
        public bool IsAnimationEnabled
        {
            // Read only by UpdateEffectiveAnimationDurations; turning it off makes every
            // transition instant without changing the stored duration settings.
            get => (bool)GetValue(IsAnimationEnabledProperty);
            set => SetValue(IsAnimationEnabledProperty, value);
        }

        /// <summary>
        /// Hover 进入动画时长
        /// </summary>
        public Duration HoverAnimationDuration
        {
            // Like the other five duration settings, this is never used by an animation directly;
            // its value reaches them through EffectiveHoverAnimationDuration.
            get => (Duration)GetValue(HoverAnimationDurationProperty);
            set => SetValue(HoverAnimationDurationProperty, value);
        }

        /// <summary>
        /// Hover 离开动画时长
        /// </summary>
        public Duration LeaveAnimationDuration
        {
            get => (Duration)GetValue(LeaveAnimationDurationProperty);
            set => SetValue(LeaveAnimationDurationProperty, value);
        }

        /// <summary>
        /// 按下动画时长
        /// </summary>
        public Duration PressedAnimationDuration
        {
            get => (Duration)GetValue(PressedAnimationDurationProperty);
            set => SetValue(PressedAnimationDurationProperty, value);
        }

        /// <summary>
        /// 松开动画时长
        /// </summary>
        public Duration ReleaseAnimationDuration
        {
            get => (Duration)GetValue(ReleaseAnimationDurationProperty);
            set => SetValue(ReleaseAnimationDurationProperty, value);
        }

        /// <summary>
        /// 键盘焦点动画时长
        /// </summary>
        public Duration FocusAnimationDuration
        {
            get => (Duration)GetValue(FocusAnimationDurationProperty);
            set => SetValue(FocusAnimationDurationProperty, value);
        }

        /// <summary>
        /// 前景色动画时长
        /// </summary>
        public Duration ForegroundAnimationDuration
        {
            get => (Duration)GetValue(ForegroundAnimationDurationProperty);
            set => SetValue(ForegroundAnimationDurationProperty, value);
        }

        /// <summary>
        /// 按下缩放比例
        /// </summary>
        public double PressedScale
        {
            // Read at the moment each press starts, so changing it affects the next press and
            // never an animation already running.
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        /// <summary>
        /// 按下内容下移距离
        /// </summary>
        public double PressedContentOffset
        {
            // Applied to the Y offset of the ContentTranslate template part; positive values move
            // the content down.
            get => (double)GetValue(PressedContentOffsetProperty);
            set => SetValue(PressedContentOffsetProperty, value);
        }

        /// <summary>
        /// Hover 遮罩透明度
        /// </summary>
        public double HoverOverlayOpacity
        {
            // Used only for Default, Secondary and any other type without its own branch in
            // ResolveHoverOverlayOpacity.
            get => (double)GetValue(HoverOverlayOpacityProperty);
            set => SetValue(HoverOverlayOpacityProperty, value);
        }

        /// <summary>
        /// 有色按钮 Hover 强调透明度
        /// </summary>
        public double PrimaryHoverOverlayOpacity
        {
            get => (double)GetValue(PrimaryHoverOverlayOpacityProperty);
            set => SetValue(PrimaryHoverOverlayOpacityProperty, value);
        }

        /// <summary>
        /// 文字按钮 Hover 透明度
        /// </summary>
        public double TextHoverOverlayOpacity
        {
            get => (double)GetValue(TextHoverOverlayOpacityProperty);
            set => SetValue(TextHoverOverlayOpacityProperty, value);
        }

        /// <summary>
        /// 键盘焦点描边透明度
        /// </summary>
        public double FocusOverlayOpacity
        {
            // Also applied directly in OnApplyTemplate when the button already has keyboard focus.
            get => (double)GetValue(FocusOverlayOpacityProperty);
            set => SetValue(FocusOverlayOpacityProperty, value);
        }

        /// <summary>
        /// 当前生效的 Hover 进入动画时长（只读）
        /// </summary>
        public Duration EffectiveHoverAnimationDuration
        {
            // Written by UpdateEffectiveAnimationDurations through SetCurrentValue; the same
            // applies to the five Effective* properties below.
            get => (Duration)GetValue(EffectiveHoverAnimationDurationProperty);
            private set => SetValue(EffectiveHoverAnimationDurationProperty, value);
        }

        /// <summary>
        /// 当前生效的 Hover 离开动画时长（只读）
        /// </summary>
        public Duration EffectiveLeaveAnimationDuration
        {
            get => (Duration)GetValue(EffectiveLeaveAnimationDurationProperty);
            private set => SetValue(EffectiveLeaveAnimationDurationProperty, value);
        }

        /// <summary>
        /// 当前生效的按下动画时长（只读）
        /// </summary>
        public Duration EffectivePressedAnimationDuration
        {
            get => (Duration)GetValue(EffectivePressedAnimationDurationProperty);
            private set => SetValue(EffectivePressedAnimationDurationProperty, value);
        }

        /// <summary>
        /// 当前生效的松开动画时长（只读）
        /// </summary>
        public Duration EffectiveReleaseAnimationDuration
        {
            get => (Duration)GetValue(EffectiveReleaseAnimationDurationProperty);
            private set => SetValue(EffectiveReleaseAnimationDurationProperty, value);
        }

        /// <summary>
        /// 当前生效的键盘焦点动画时长（只读）
        /// </summary>
        public Duration EffectiveFocusAnimationDuration
        {
            get => (Duration)GetValue(EffectiveFocusAnimationDurationProperty);
            private set => SetValue(EffectiveFocusAnimationDurationProperty, value);
        }

        /// <summary>
        /// 当前生效的前景色动画时长（只读）
        /// </summary>
        public Duration EffectiveForegroundAnimationDuration
        {
            get => (Duration)GetValue(EffectiveForegroundAnimationDurationProperty);
            private set => SetValue(EffectiveForegroundAnimationDurationProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮类型
        /// </summary>
        public ModernButtonType ButtonType
        {
            // Chooses overlay opacity, outline visibility and foreground brushes in the helpers
            // above; it has no change callback, so a change shows only at the next interaction.
            get => (ModernButtonType)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮圆角
        /// </summary>
        public CornerRadius CornerRadius
        {
            // Its default is read from StyleHelper once, when the property is registered.
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮形状
        /// </summary>
        public ModernButtonShape Shape
        {
            get => (ModernButtonShape)GetValue(ShapeProperty);
            set => SetValue(ShapeProperty, value);
        }

        /// <summary>
        /// 获取或设置图标数据
        /// </summary>
        public Geometry? IconData
        {
            // Registered through IconProperties rather than directly with
            // DependencyProperty.Register, as is IconSize below.
            get => (Geometry?)GetValue(IconDataProperty);
            set => SetValue(IconDataProperty, value);
        }

        /// <summary>
        /// 获取或设置图标大小
        /// </summary>
        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        /// <summary>
        /// 获取或设置图标放置位置
        /// </summary>
        public ModernIconPlacement IconPlacement
        {
            get => (ModernIconPlacement)GetValue(IconPlacementProperty);
            set => SetValue(IconPlacementProperty, value);
        }
        #endregion
    }
}
