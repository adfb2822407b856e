namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 插件分类
    /// </summary>
    public enum PluginCategory
    {
        /// <summary>
        /// 生活通用
        /// </summary>
        LifeGeneral
    }
}
