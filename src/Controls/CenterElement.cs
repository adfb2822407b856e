/*
 * A content control whose constructor sets its content alignment so the child sits centred both
 * horizontally and vertically.
 */
using System.Windows.Controls;

namespace JalvoTra.SDK.Controls;

/// <summary>
/// 居中元素 — 将内容水平和垂直居中
/// </summary>
public class CenterElement : ContentControl
{
    public CenterElement()
    {
        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
        VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
    }
}
