using System.Windows;
using System.Windows.Media;

namespace JalvoTra.SDK.Helpers;

/// <summary>
/// 图标依赖属性注册助手
/// </summary>
public static class IconProperties
{
    /// <summary>
    /// 在指定类型上注册 Geometry 类型的 "IconData" 依赖属性
    /// </summary>
    public static DependencyProperty RegisterIconDataProperty(Type ownerType, Geometry? defaultValue)
    {
        return DependencyProperty.Register("IconData", typeof(Geometry), ownerType, new PropertyMetadata(defaultValue));
    }

    /// <summary>
    /// 在指定类型上注册 double 类型的 "IconSize" 依赖属性
    /// </summary>
    public static DependencyProperty RegisterIconSizeProperty(Type ownerType, double defaultValue)
    {
        return DependencyProperty.Register("IconSize", typeof(double), ownerType, new PropertyMetadata(defaultValue));
    }
}
