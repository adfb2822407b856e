using System.Collections.Generic;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 插件配置验证器
    /// </summary>
    public interface IConfigValidator
    {
        /// <summary>
        /// 注册插件的配置架构
        /// </summary>
        void RegisterSchema(string pluginId, PluginConfigSchema schema);

        /// <summary>
        /// 获取插件的配置架构，未注册时返回 null
        /// </summary>
        PluginConfigSchema? GetSchema(string pluginId);

        /// <summary>
        /// 按已注册的架构验证插件配置
        /// </summary>
        ConfigValidationResult Validate(string pluginId, IDictionary<string, object?> config);

        /// <summary>
        /// 验证单个配置值
        /// </summary>
        ConfigValidationResult ValidateValue(PluginConfigSchema schema, string key, object? value);
    }
}
