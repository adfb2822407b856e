/*
 * Acts as the host. It rejects the plugin with exit code 1 on the first Id or SDK version error.
 * Otherwise it initialises the plugin, runs one query and prints the scored results.
 */
using JalvoTra.SDK;
using JalvoTra.SDK.Models.Plugin;
using SamplePlugin;

// 主程序的部分：加载前检查插件 ID 与 SDK 版本，然后初始化、执行查询并释放插件
var plugin = new SampleLauncherPlugin();

var loadError = PluginConstants.GetValidationError(plugin.Id)
    ?? SdkVersion.GetIncompatibilityReason(plugin.RequiredSdkVersion);
if (loadError != null)
{
    Console.WriteLine($"拒绝加载插件 {plugin.Name}: {loadError}");
    return 1;
}

plugin.Init(new ConsolePluginContext(AppContext.BaseDirectory));

// Arguments are joined with spaces, so running with no arguments sends an empty query.
var result = await plugin.ExecuteAsync(new QueryContext { RawQuery = string.Join(" ", args) });
foreach (var item in result.Items)
{
    Console.WriteLine($"{item.Score,3}  {item.Title}  {item.SubTitle}");
}

plugin.Dispose();
return 0;
