/*
 * A sample plugin that fuzzy-matches the query against a fixed list of five program names. It
 * keeps only entries scoring above zero and returns them highest score first. It also logs how
 * many matched.
 */
using JalvoTra.SDK;
using JalvoTra.SDK.Extensions;
using JalvoTra.SDK.Models.Plugin;

namespace SamplePlugin
{
    /// <summary>
    /// 示例插件：按查询对一组固定条目做模糊匹配，按得分从高到低返回
    /// </summary>
    public class SampleLauncherPlugin : PluginBase
    {
        /// <summary>
        /// Only Title is scored against the query; SubTitle is only displayed with the result.
        /// </summary>
        private static readonly (string Title, string SubTitle)[] Entries =
        {
            ("VisualStudio", "集成开发环境"),
            ("VisualStudioCode", "代码编辑器"),
            ("Notepad", "记事本"),
            ("Calculator", "计算器"),
            ("Terminal", "命令行终端"),
        };

        public override string Id => "com.PriveNor.sample";

        public override string Name => "示例插件";

        public override string Description => "按名称模糊匹配常用程序";

        public override string[] Keywords => new[] { "sample", "示例" };

        /// <summary>
        /// Program.cs passes this to the SDK version check and refuses to load the plugin if it
        /// reports a problem.
        /// </summary>
        public override Version RequiredSdkVersion => new Version(1, 0, 0);

        public override Task<PluginResult> ExecuteAsync(QueryContext query)
        {
            // 用对象初始化器创建结果项：CreateResult 带有 ImageSource 参数，而 WPF 类型在控制台中无法加载
            var items = Entries
                .Select(entry => new ResultItem
                {
                    Title = entry.Title,
                    SubTitle = entry.SubTitle,
                    Score = entry.Title.FuzzyMatch(query.RawQuery)
                })
                .Where(item => item.Score > 0)
                .OrderByDescending(item => item.Score)
                .ToList();

            // Log comes from PluginBase. The count is taken after filtering, so it covers only
            // items with a positive score.
            Log($"查询 \"{query.RawQuery}\" 匹配到 {items.Count} 项");
            // Nothing here is awaited, so the list is wrapped in an already completed task.
            return Task.FromResult(new PluginResult { Items = items });
        }
    }
}
