namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum ModernButtonType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,

        /// <summary>
        /// 次要
        /// </summary>
        Secondary,

        /// <summary>
        /// 主要
        /// </summary>
        Primary,

        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 信息
        /// </summary>
        Info,

        /// <summary>
        /// 危险
        /// </summary>
        Danger,

        /// <summary>
        /// 警告
        /// </summary>
        Warning,

        /// <summary>
        /// 文字按钮
        /// </summary>
        Text,

        /// <summary>
        /// 朴素按钮
        /// </summary>
        Plain
    }
}
