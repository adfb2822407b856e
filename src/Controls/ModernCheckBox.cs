/*
 * Plain checkbox whose only change is to look up a default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls
{
    public class ModernCheckBox : CheckBox
    {
        static ModernCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernCheckBox), new FrameworkPropertyMetadata(typeof(ModernCheckBox)));
        }
    }
}
