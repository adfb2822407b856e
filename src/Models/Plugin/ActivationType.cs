namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 插件触发类型
    /// </summary>
    public enum ActivationType
    {
        /// <summary>
        /// 按关键词触发
        /// </summary>
        Keyword,

        /// <summary>
        /// 按正则表达式触发
        /// </summary>
        Regex,

        /// <summary>
        /// 按文件类型触发
        /// </summary>
        FileAction
    }
}
