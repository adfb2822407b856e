using System;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 单个配置属性的架构
    /// </summary>
    public class ConfigPropertySchema
    {
        /// <summary>
        /// 属性类型
        /// </summary>
        public ConfigPropertyType Type { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        public object? DefaultValue { get; set; }

        /// <summary>
        /// 值是否不能为 null
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// 字符串最小长度
        /// </summary>
        public int? MinLength { get; set; }

        /// <summary>
        /// 字符串最大长度
        /// </summary>
        public int? MaxLength { get; set; }

        /// <summary>
        /// 数值最小值（数组时为最少元素数）
        /// </summary>
        public double? MinValue { get; set; }

        /// <summary>
        /// 数值最大值（数组时为最多元素数）
        /// </summary>
        public double? MaxValue { get; set; }

        /// <summary>
        /// 允许的值列表，为空时不限制
        /// </summary>
        public object?[] AllowedValues { get; set; } = Array.Empty<object?>();

        /// <summary>
        /// 字符串须匹配的正则表达式
        /// </summary>
        public string? Pattern { get; set; }

        /// <summary>
        /// 自定义验证函数，返回 false 表示验证失败
        /// </summary>
        public Func<object, bool>? CustomValidator { get; set; }

        /// <summary>
        /// 自定义验证失败时的错误消息
        /// </summary>
        public string? ValidationErrorMessage { get; set; }
    }
}
