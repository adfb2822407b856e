/*
 * Subclasses the stock status bar only to key its default style to this type, adding no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 现代化状态栏控件
    /// </summary>
    public class ModernStatusBar : StatusBar
    {
        static ModernStatusBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernStatusBar),
                new FrameworkPropertyMetadata(typeof(ModernStatusBar)));
        }
    }
}
