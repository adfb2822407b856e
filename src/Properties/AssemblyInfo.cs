using System.Windows;

// 控件的默认样式位于本程序集的 Themes/Generic.xaml；本程序集不提供按系统主题区分的资源
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
