namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 插件执行模式
    /// </summary>
    public enum PluginType
    {
        /// <summary>
        /// 以结果列表展示
        /// </summary>
        ListResult
    }
}
