/*
 * Extends the stock slider so that, with IsMoveToPointEnabled on, a press on the track outside the
 * thumb jumps to that point and keeps following the mouse until the button is released. The
 * preview mouse-down handler starts the drag by capturing the mouse and setting
 * IsDraggingFromTrack. The move handler updates Value while both hold, and the button-up handler
 * releases capture and clears the flag. Each update maps the pointer through the template's
 * PART_Track.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化滑块控件
    /// </summary>
    public class ModernSlider : Slider
    {
        /// <summary>
        /// 是否正在从轨道拖动
        /// </summary>
        public static readonly DependencyProperty IsDraggingFromTrackProperty =
            DependencyProperty.Register(nameof(IsDraggingFromTrack), typeof(bool), typeof(ModernSlider),
                new PropertyMetadata(false));

        static ModernSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernSlider),
                new FrameworkPropertyMetadata(typeof(ModernSlider)));
        }

        public bool IsDraggingFromTrack
        {
            get => (bool)GetValue(IsDraggingFromTrackProperty);
            set => SetValue(IsDraggingFromTrackProperty, value);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // 如果启用了 IsMoveToPointEnabled 且点击在轨道上（而非滑块上）
            if (IsMoveToPointEnabled)
            {
                // FindName returns null when the template has no PART_Track or that part is not a
                // Track, and the press then gets the base behavior.
                var track = Template.FindName("PART_Track", this) as Track;
                if (track != null && !track.Thumb.IsMouseOver)
                {
                    // 标记事件已处理，防止默认的点击移动行为
                    e.Handled = true;
                    // 捕获鼠标以便拖动
                    CaptureMouse();
                    IsDraggingFromTrack = true;
                    // 更新值到点击位置
                    UpdateValueFromMouse(e);
                    return;
                }
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Capture alone is not enough, because the base slider also captures during thumb
            // drags, and the flag keeps this handler out of those.
            if (IsMouseCaptured && IsDraggingFromTrack)
            {
                // 从轨道拖动时更新值
                UpdateValueFromMouse(e);
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured && IsDraggingFromTrack)
            {
                ReleaseMouseCapture();
                IsDraggingFromTrack = false;
            }

            base.OnMouseLeftButtonUp(e);
        }

        private void UpdateValueFromMouse(MouseEventArgs e)
        {
            var track = Template.FindName("PART_Track", this) as Track;

            if (track != null)
            {
                var point = e.GetPosition(track);
                var newValue = track.ValueFromPoint(point);

                if (!double.IsNaN(newValue))
                {
                    // ValueFromPoint can give NaN, which is skipped, or a value past the ends,
                    // which is clamped; for example, with Minimum 0 and Maximum 100, a result of
                    // 112 sets Value to 100.
                    Value = Math.Max(Minimum, Math.Min(Maximum, newValue));
                }
            }
        }
    }
}
