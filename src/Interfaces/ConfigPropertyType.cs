namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 配置属性类型
    /// </summary>
    public enum ConfigPropertyType
    {
        /// <summary>
        /// 字符串
        /// </summary>
        String,

        /// <summary>
        /// 整数
        /// </summary>
        Integer,

        /// <summary>
        /// 数值
        /// </summary>
        Number,

        /// <summary>
        /// 布尔值
        /// </summary>
        Boolean,

        /// <summary>
        /// 数组
        /// </summary>
        Array,

        /// <summary>
        /// 颜色（#RRGGBB 或 #AARRGGBB）
        /// </summary>
        Color,

        /// <summary>
        /// 文件路径
        /// </summary>
        FilePath,

        /// <summary>
        /// 目录路径
        /// </summary>
        DirectoryPath,

        /// <summary>
        /// URL
        /// </summary>
        Url,

        /// <summary>
        /// 热键
        /// </summary>
        Hotkey
    }
}
