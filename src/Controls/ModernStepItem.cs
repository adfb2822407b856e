/*
 * Represents one step of a step indicator as a content control with a title, a description, a
 * status, a step number and a last-step flag. All five are dependency properties with no change
 * callbacks or validation, and the class never reads them itself, so how a step appears is left to
 * the applied style. Status starts at StepStatus.Wait and the number starts at 1.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化步骤条项
    /// </summary>
    public class ModernStepItem : ContentControl
    {
        /// <summary>
        /// 步骤标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ModernStepItem),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// 步骤描述
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(ModernStepItem),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// 步骤状态
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(StepStatus), typeof(ModernStepItem),
                new PropertyMetadata(StepStatus.Wait));

        /// <summary>
        /// 步骤序号
        /// </summary>
        public static readonly DependencyProperty StepIndexProperty =
            DependencyProperty.Register(nameof(StepIndex), typeof(int), typeof(ModernStepItem),
                new PropertyMetadata(1));

        /// <summary>
        /// 是否最后一步
        /// </summary>
        public static readonly DependencyProperty IsLastProperty =
            DependencyProperty.Register(nameof(IsLast), typeof(bool), typeof(ModernStepItem),
                new PropertyMetadata(false));

        static ModernStepItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernStepItem),
                new FrameworkPropertyMetadata(typeof(ModernStepItem)));
        }

        /// <summary>
        /// Title and Description default to empty strings, not null, but a caller may still set
        /// null, and the getter then returns null.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public StepStatus Status
        {
            get => (StepStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// This class neither numbers items nor sets IsLast, so whatever creates the steps must
        /// keep StepIndex and IsLast in line with their order.
        /// </summary>
        public int StepIndex
        {
            get => (int)GetValue(StepIndexProperty);
            set => SetValue(StepIndexProperty, value);
        }

        public bool IsLast
        {
            get => (bool)GetValue(IsLastProperty);
            set => SetValue(IsLastProperty, value);
        }
    }
}
