/*
 * A content container whose only behaviour is pointing its default style key at its own type, so
 * its whole look comes from the theme style.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代卡片控件
    /// </summary>
    public class ModernCard : ContentControl
    {
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ModernCard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernCard), 
                new FrameworkPropertyMetadata(typeof(ModernCard)));
        }
    }
}
