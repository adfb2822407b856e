namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 按钮图标相对内容的位置
    /// </summary>
    public enum ModernIconPlacement
    {
        /// <summary>
        /// 图标在内容左侧
        /// </summary>
        Left
    }
}
