using System.Collections.Generic;

namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 插件执行结果
    /// </summary>
    public class PluginResult
    {
        /// <summary>
        /// 结果项列表
        /// </summary>
        public List<ResultItem> Items { get; set; } = new List<ResultItem>();
    }
}
