using System.Collections.Generic;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 插件配置架构
    /// </summary>
    public class PluginConfigSchema
    {
        /// <summary>
        /// 属性名到属性架构的映射
        /// </summary>
        public Dictionary<string, ConfigPropertySchema> Properties { get; set; } = new Dictionary<string, ConfigPropertySchema>();

        /// <summary>
        /// 必需的属性名
        /// </summary>
        public List<string> RequiredProperties { get; set; } = new List<string>();

        /// <summary>
        /// 是否允许架构中未定义的属性（默认允许）
        /// </summary>
        public bool AllowAdditionalProperties { get; set; } = true;
    }
}
