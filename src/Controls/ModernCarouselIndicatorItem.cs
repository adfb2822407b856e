/*
 * Holds one carousel indicator's index and selected state. PropertyChanged is raised only when
 * IsSelected actually changes, so bound templates update just on real selection moves.
 */
using System.ComponentModel;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 走马灯指示器项，模板绑定 IsSelected 以跟随当前选中项
    /// </summary>
    public class ModernCarouselIndicatorItem : INotifyPropertyChanged
    {
        private bool _isSelected;

        public ModernCarouselIndicatorItem(int index, bool isSelected)
        {
            Index = index;
            // The constructor writes the field directly, so the initial state raises no
            // notification.
            _isSelected = isSelected;
        }

        /// <summary>
        /// 对应项的索引
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// 是否为当前选中项
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Assigning the current value again raises nothing, avoiding redundant template
                // updates.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
