namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 查询上下文
    /// </summary>
    public class QueryContext
    {
        /// <summary>
        /// 用户输入的原始文本
        /// </summary>
        public string RawQuery { get; set; } = string.Empty;
    }
}
