/*
 * Binding converter that shows only the file-name part of a path string and passes every other
 * value through unchanged.
 */
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace JalvoTra.SDK.Controls;

/// <summary>
/// 文件名转换器 — 从完整路径中提取文件名
/// </summary>
public class FileNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null, empty strings and non-string values skip the path call and are returned as they
        // came, so a null binding stays null.
        if (value is string path && !string.IsNullOrEmpty(path))
        {
            return Path.GetFileName(path);
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Binding.DoNothing tells a two-way binding to leave the source untouched.
        return Binding.DoNothing;
    }
}
