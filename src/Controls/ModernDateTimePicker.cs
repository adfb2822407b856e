/*
 * Edits one nullable date-time through a text box, a popup and separate date, hour, minute and
 * second parts. Setting SelectedDateTime pushes the value into the parts and the text and raises a
 * bubbling change event, while the shared _isUpdating flag keeps those part writes from flowing
 * back. Edits to the parts either commit at once when AutoUpdate is on, or only refresh the text
 * until the confirm or now button commits them. Typed text is parsed on focus loss or Enter
 * against a chain of patterns. The template parts are found in OnApplyTemplate, and text updates
 * are skipped until it has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Globalization;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 日期时间选择器，结合了日期和时间选择功能
    /// </summary>
    public class ModernDateTimePicker : Control
    {
        /// <summary>
        /// Two-way by default, so a plain binding gets committed values written back to its source;
        /// null means nothing is selected and is the default.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty =
            DependencyProperty.Register(
                nameof(SelectedDateTime),
                typeof(DateTime?),
                typeof(ModernDateTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDateTimeChanged));
        
        /// <summary>
        /// The default is read once when the type is initialized, so a picker created on a later
        /// day still starts from that first day until SelectedDateTime sets it.
        /// </summary>
        public static readonly DependencyProperty InternalDateProperty =
            DependencyProperty.Register(
                nameof(InternalDate),
                typeof(DateTime),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(DateTime.Today, OnInternalPropertyChanged));
                
        /// <summary>
        /// Hour is clamped by CoerceHour rather than rejected, so any int is accepted and stored as
        /// 0 to 23.
        /// </summary>
        public static readonly DependencyProperty InternalHourProperty =
            DependencyProperty.Register(
                nameof(InternalHour),
                typeof(int),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(0, OnInternalPropertyChanged, CoerceHour));
                
        /// <summary>
        /// Stored minutes always lie in 0 to 59 after coercion.
        /// </summary>
        public static readonly DependencyProperty InternalMinuteProperty =
            DependencyProperty.Register(
                nameof(InternalMinute),
                typeof(int),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(0, OnInternalPropertyChanged, CoerceMinute));
                
        public static readonly DependencyProperty InternalSecondProperty =
            DependencyProperty.Register(
                nameof(InternalSecond),
                typeof(int),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(0, OnInternalPropertyChanged, CoerceSecond));

        /// <summary>
        /// This pattern drives both display and the first parsing attempt; an invalid pattern falls
        /// back to yyyy/MM/dd HH:mm:ss when formatting.
        /// </summary>
        public static readonly DependencyProperty DateTimeFormatProperty =
            DependencyProperty.Register(
                nameof(DateTimeFormat),
                typeof(string),
                typeof(ModernDateTimePicker),
                new PropertyMetadata("yyyy/MM/dd HH:mm:ss"));
                
        /// <summary>
        /// Checked only by the text box handlers, so typed input is ignored when set, while the
        /// confirm and now buttons still commit.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                nameof(IsReadOnly),
                typeof(bool),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(false));
                
        /// <summary>
        /// 获取或设置是否自动更新绑定值(实时更新)
        /// </summary>
        public static readonly DependencyProperty AutoUpdateProperty =
            DependencyProperty.Register(
                nameof(AutoUpdate),
                typeof(bool),
                typeof(ModernDateTimePicker),
                new PropertyMetadata(false));

        /// <summary>
        /// 日期时间变化事件
        /// </summary>
        public static readonly RoutedEvent SelectedDateTimeChangedEvent =
            EventManager.RegisterRoutedEvent(
                nameof(SelectedDateTimeChanged),
                RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<DateTime?>),
                typeof(ModernDateTimePicker));

        /// <summary>
        /// 获取或设置选中的日期时间
        /// </summary>
        public DateTime? SelectedDateTime
        {
            get => (DateTime?)GetValue(SelectedDateTimeProperty);
            set => SetValue(SelectedDateTimeProperty, value);
        }
        
        /// <summary>
        /// 获取或设置内部日期值
        /// </summary>
        public DateTime InternalDate
        {
            get => (DateTime)GetValue(InternalDateProperty);
            // Writes made while no sync runs trigger OnInternalPropertyChanged, which commits or
            // only refreshes the text depending on AutoUpdate.
            set => SetValue(InternalDateProperty, value);
        }
        
        /// <summary>
        /// 获取或设置内部小时值
        /// </summary>
        public int InternalHour
        {
            get => (int)GetValue(InternalHourProperty);
            // Passes through CoerceHour, so setting 30 stores 23 and the getter then returns 23.
            set => SetValue(InternalHourProperty, value);
        }
        
        /// <summary>
        /// 获取或设置内部分钟值
        /// </summary>
        public int InternalMinute
        {
            get => (int)GetValue(InternalMinuteProperty);
            set => SetValue(InternalMinuteProperty, value);
        }
        
        /// <summary>
        /// 获取或设置内部秒值
        /// </summary>
        public int InternalSecond
        {
            get => (int)GetValue(InternalSecondProperty);
            set => SetValue(InternalSecondProperty, value);
        }

        /// <summary>
        /// 获取或设置显示的日期时间格式
        /// </summary>
        public string DateTimeFormat
        {
            get => (string)GetValue(DateTimeFormatProperty);
            set => SetValue(DateTimeFormatProperty, value);
        }
        
        /// <summary>
        /// 获取或设置是否只读模式
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
        
        /// <summary>
        /// 获取或设置是否自动更新绑定值(实时更新)
        /// </summary>
        public bool AutoUpdate
        {
            // Read at each part change, so switching it takes effect on the next edit without
            // touching the current value.
            get => (bool)GetValue(AutoUpdateProperty);
            set => SetValue(AutoUpdateProperty, value);
        }

        /// <summary>
        /// 日期时间变化事件
        /// </summary>
        public event RoutedPropertyChangedEventHandler<DateTime?> SelectedDateTimeChanged
        {
            // Bubbling lets ancestors handle it too; it is raised only from
            // OnSelectedDateTimeChanged.
            add => AddHandler(SelectedDateTimeChangedEvent, value);
            remove => RemoveHandler(SelectedDateTimeChangedEvent, value);
        }
        
        // 用于防止循环更新的标记
        private bool _isUpdating = false;
        
        // 文本框和弹出框引用
        private TextBox? _inputTextBox;
        /// <summary>
        /// The popup is only ever closed here, by setting IsOpen to false; opening it is left to
        /// the template.
        /// </summary>
        private Popup? _popup;
        /// <summary>
        /// The buttons and text box are kept so OnApplyTemplate can detach their handlers before it
        /// picks up new parts.
        /// </summary>
        private Button? _confirmButton;
        private Button? _nowButton;
        
        // 验证和强制值
        private static object CoerceHour(DependencyObject d, object value)
        {
            // Clamps instead of throwing: 24 becomes 23 and -5 becomes 0.
            int hour = (int)value;
            return Math.Max(0, Math.Min(23, hour));
        }
        
        private static object CoerceMinute(DependencyObject d, object value)
        {
            int minute = (int)value;
            // Same clamp for minutes, so 75 becomes 59.
            return Math.Max(0, Math.Min(59, minute));
        }
        
        private static object CoerceSecond(DependencyObject d, object value)
        {
            int second = (int)value;
            // Same clamp for seconds; 60 becomes 59 rather than rolling into the next minute.
            return Math.Max(0, Math.Min(59, second));
        }

        static ModernDateTimePicker()
        {
            // Points WPF at a style keyed to this type; a Control has no visuals of its own, so
            // that style's template provides everything OnApplyTemplate looks for.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDateTimePicker),
                new FrameworkPropertyMetadata(typeof(ModernDateTimePicker)));
        }
        
        /// <summary>
        /// SelectedDateTime属性变化处理
        /// </summary>
        private static void OnSelectedDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The flag is set only while this handler syncs the parts and raises the event, so a
            // value written by a handler of that event is stored but not synced again.
            if (d is not ModernDateTimePicker picker || picker._isUpdating)
                return;
                
            picker._isUpdating = true;
            // The finally clears the flag even if a handler of the event throws; otherwise the
            // picker would ignore every later change.
            try
            {
                var oldValue = (DateTime?)e.OldValue;
                var newValue = (DateTime?)e.NewValue;
                
                // 更新内部日期和时间值
                if (newValue.HasValue)
                {
                    // The parts keep whole seconds only, and UpdateSelectedDateTimeFromInternal
                    // rebuilds them with a constructor that takes no milliseconds or Kind, so a
                    // value of 10:20:30.5 comes back as 10:20:30.
                    var value = newValue.Value;
                    picker.InternalDate = value.Date;
                    picker.InternalHour = value.Hour;
                    picker.InternalMinute = value.Minute;
                    picker.InternalSecond = value.Second;
                }
                else
                {
                    // A null value resets the parts to today at midnight, so confirming without
                    // edits afterwards yields today at 00:00:00 rather than null.
                    picker.InternalDate = DateTime.Today;
                    picker.InternalHour = 0;
                    picker.InternalMinute = 0;
                    picker.InternalSecond = 0;
                }
                
                // 更新文本框
                picker.UpdateTextDisplay();
                
                // 触发事件
                picker.RaiseEvent(new RoutedPropertyChangedEventArgs<DateTime?>(
                    oldValue, newValue, SelectedDateTimeChangedEvent));
            }
            finally
            {
                picker._isUpdating = false;
            }
        }
        
        /// <summary>
        /// 内部日期或时间属性变化处理
        /// </summary>
        private static void OnInternalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // During a sync from OnSelectedDateTimeChanged the flag is set, so the four part
            // writes made there don't rebuild and reassign SelectedDateTime.
            if (d is not ModernDateTimePicker picker || picker._isUpdating)
                return;
                
            // Each single part change takes this branch, so with AutoUpdate on, a change of the
            // hour alone commits a new value at once.
            if (picker.AutoUpdate)
            {
                // 自动更新时立即同步到绑定值
                picker.UpdateSelectedDateTimeFromInternal();
            }
            else
            {
                // 手动模式下，仅更新显示文本
                picker.UpdateTextDisplayFromInternal();
            }
        }

        /// <summary>
        /// 应用模板时处理
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // 如果之前已经有连接的事件处理器，先解除它们
            if (_inputTextBox != null)
            {
                // A template can be applied more than once; detaching from the old parts first
                // stops them from still writing to this picker and avoids doubled handlers if the
                // same part comes back.
                _inputTextBox.LostFocus -= OnInputTextBoxLostFocus;
                _inputTextBox.KeyDown -= OnInputTextBoxKeyDown;
            }
            
            if (_confirmButton != null)
            {
                _confirmButton.Click -= OnConfirmButtonClick;
            }
            
            if (_nowButton != null)
            {
                _nowButton.Click -= OnNowButtonClick;
            }
            
            // 获取模板部件
            _inputTextBox = GetTemplateChild("PART_Input") as TextBox;
            // The as casts turn a missing or wrongly typed part into null, and each feature below
            // is skipped for a null part.
            _popup = GetTemplateChild("PART_Popup") as Popup;
            _confirmButton = GetTemplateChild("PART_ConfirmButton") as Button;
            _nowButton = GetTemplateChild("PART_NowButton") as Button;
            
            // 添加事件处理
            if (_inputTextBox != null)
            {
                _inputTextBox.LostFocus += OnInputTextBoxLostFocus;
                _inputTextBox.KeyDown += OnInputTextBoxKeyDown;
                
                // 初始化文本显示
                UpdateTextDisplay();
            }
            
            if (_confirmButton != null)
            {
                _confirmButton.Click += OnConfirmButtonClick;
            }
            
            if (_nowButton != null)
            {
                _nowButton.Click += OnNowButtonClick;
            }
        }
        
        private void OnConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            ConfirmSelection();
        }
        
        private void OnNowButtonClick(object sender, RoutedEventArgs e)
        {
            // 设置为当前时间
            var now = DateTime.Now;
            // Each of these four writes fires OnInternalPropertyChanged on its own, so with
            // AutoUpdate on, SelectedDateTime is committed up to four times and handlers may see
            // mixes such as the new date with the old hour before ConfirmSelection writes the
            // final value.
            InternalDate = now.Date;
            InternalHour = now.Hour;
            InternalMinute = now.Minute;
            InternalSecond = now.Second;
            
            // 确认选择
            ConfirmSelection();
        }
        
        private void OnInputTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // 如果是IsReadOnly为true，不处理输入
            if (IsReadOnly)
                return;
                
            // Focus loss commits typed text the same way as Enter but leaves the popup as it is.
            ValidateAndUpdateDateTime();
        }
        
        private void OnInputTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // 如果是IsReadOnly为true，不处理输入
            if (IsReadOnly)
                return;
                
            if (e.Key == Key.Enter)
            {
                ValidateAndUpdateDateTime();
                // SetCurrentValue changes IsOpen without removing a binding set on it, unlike a
                // plain assignment.
                _popup?.SetCurrentValue(Popup.IsOpenProperty, false);
                // Marking the key handled stops the routed key event from being handled again
                // further up the tree.
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Only the text is reset from SelectedDateTime; part edits not yet confirmed stay
                // in the parts.
                UpdateTextDisplay(); // 恢复原值
                _popup?.SetCurrentValue(Popup.IsOpenProperty, false);
                e.Handled = true;
            }
        }
        
        private void ConfirmSelection()
        {
            // Writes the parts into SelectedDateTime even when AutoUpdate has already done so,
            // then closes the popup.
            UpdateSelectedDateTimeFromInternal();
            _popup?.SetCurrentValue(Popup.IsOpenProperty, false);
        }
        
        private void UpdateSelectedDateTimeFromInternal()
        {
            // Assigning goes through OnSelectedDateTimeChanged, which refreshes the text and raises
            // SelectedDateTimeChanged; the parts it writes back already hold these values.
            // The clamped parts always form a valid time, so this constructor only fails on an
            // invalid date value.
            var dateTime = new DateTime(
                InternalDate.Year, InternalDate.Month, InternalDate.Day,
                InternalHour, InternalMinute, InternalSecond);
                
            SelectedDateTime = dateTime;
        }
        
        /// <summary>
        /// 更新文本框显示
        /// </summary>
        private void UpdateTextDisplay()
        {
            // Before OnApplyTemplate finds the text box there is nothing to write; OnApplyTemplate
            // shows the current value once it does.
            if (_inputTextBox == null)
                return;
                
            if (SelectedDateTime.HasValue)
            {
                try
                {
                    // A format string with an unknown specifier throws FormatException here and
                    // falls back to the fixed pattern; a null or empty format gives the culture's
                    // general pattern.
                    _inputTextBox.Text = SelectedDateTime.Value.ToString(DateTimeFormat, CultureInfo.CurrentCulture);
                }
                catch
                {
                    // 格式化错误处理
                    _inputTextBox.Text = SelectedDateTime.Value.ToString("yyyy/MM/dd HH:mm:ss");
                }
            }
            else
            {
                // Null shows as empty text, which ValidateAndUpdateDateTime reads back as null.
                _inputTextBox.Text = string.Empty;
            }
        }
        
        /// <summary>
        /// 仅从内部属性更新文本框显示
        /// </summary>
        private void UpdateTextDisplayFromInternal()
        {
            if (_inputTextBox == null)
                return;
                
            try
            {
                // Built from the parts alone, so manual mode shows the pending edit while
                // SelectedDateTime and its binding keep the old value.
                var dateTime = new DateTime(
                    InternalDate.Year, InternalDate.Month, InternalDate.Day,
                    InternalHour, InternalMinute, InternalSecond);
                    
                _inputTextBox.Text = dateTime.ToString(DateTimeFormat, CultureInfo.CurrentCulture);
            }
            catch
            {
                // 格式化错误处理
                try
                {
                    // The rebuild repeats the first attempt, so when the constructor itself threw
                    // it throws again and the text box keeps whatever it showed before.
                    var dateTime = new DateTime(
                        InternalDate.Year, InternalDate.Month, InternalDate.Day,
                        InternalHour, InternalMinute, InternalSecond);
                    
                    _inputTextBox.Text = dateTime.ToString("yyyy/MM/dd HH:mm:ss");
                }
                catch
                {
                    // 如果格式化仍然失败，不更新文本
                }
            }
        }
        
        /// <summary>
        /// 验证并更新日期时间
        /// </summary>
        private void ValidateAndUpdateDateTime()
        {
            // Emptying the box, or leaving only spaces, clears the selection to null instead of
            // restoring the old text.
            if (_inputTextBox == null || string.IsNullOrWhiteSpace(_inputTextBox.Text))
            {
                SelectedDateTime = null;
                return;
            }
            
            // Trimming matters because the exact patterns below are tried with
            // DateTimeStyles.None, which allows no leading or trailing spaces.
            string input = _inputTextBox.Text.Trim();
            
            // 尝试解析日期时间
            if (TryParseDateTime(input, out DateTime result))
            {
                // The parsed value goes through OnSelectedDateTimeChanged, which rewrites the text
                // in DateTimeFormat, so input accepted by a fallback pattern is shown again in the
                // display format.
                SelectedDateTime = result;
            }
            else
            {
                // 解析失败，恢复原值
                UpdateTextDisplay();
            }
        }
        
        /// <summary>
        /// 尝试解析日期时间字符串
        /// </summary>
        private bool TryParseDateTime(string input, out DateTime dateTime)
        {
            // Each attempt overwrites dateTime, and callers read it only on true. In every pattern
            // the slash stands for the current culture's date separator and the colon for its time
            // separator, so under a culture that uses dashes a slash pattern expects dashes.
            // Seconds are optional through the shorter patterns: text ending in 10:00 fails the
            // seconds pattern and matches the next one with 0 seconds.
            dateTime = DateTime.MinValue;
            
            // 0. 先按当前显示格式解析(可能是自定义格式)，控件自己显示的文本按原样读回
            if (!string.IsNullOrEmpty(DateTimeFormat) && 
                DateTime.TryParseExact(input, DateTimeFormat, 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 1. 尝试标准格式：yyyy/MM/dd HH:mm:ss
            if (DateTime.TryParseExact(input, "yyyy/MM/dd HH:mm:ss", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 2. 尝试不含秒数的格式：yyyy/MM/dd HH:mm
            if (DateTime.TryParseExact(input, "yyyy/MM/dd HH:mm", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 3. 尝试另一种常见格式：yyyy-MM-dd HH:mm:ss
            if (DateTime.TryParseExact(input, "yyyy-MM-dd HH:mm:ss", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 4. 尝试不含秒数的格式：yyyy-MM-dd HH:mm
            if (DateTime.TryParseExact(input, "yyyy-MM-dd HH:mm", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 5. 尝试美式日期格式：MM/dd/yyyy HH:mm:ss
            if (DateTime.TryParseExact(input, "MM/dd/yyyy HH:mm:ss", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 6. 尝试不含秒数的美式格式：MM/dd/yyyy HH:mm
            if (DateTime.TryParseExact(input, "MM/dd/yyyy HH:mm", 
                    CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                return true;
            
            // 7. 尝试使用.NET解析 (这会处理很多其他格式)
            if (DateTime.TryParse(input, CultureInfo.CurrentCulture, 
                    DateTimeStyles.None, out dateTime))
                return true;
            
            // The order matters: the display format comes first, so text the control wrote itself,
            // such as a day-first date, reads back unchanged; other input like 03/04/2024 10:00 is
            // read month-first by pattern 6 before culture-wide rules apply.
            return false;
        }
    }
}
