namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 按钮形状
    /// </summary>
    public enum ModernButtonShape
    {
        /// <summary>
        /// 默认形状
        /// </summary>
        Default
    }
}
