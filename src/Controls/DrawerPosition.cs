namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 抽屉弹出的位置
    /// </summary>
    public enum DrawerPosition
    {
        /// <summary>
        /// 从左侧弹出
        /// </summary>
        Left,

        /// <summary>
        /// 从右侧弹出
        /// </summary>
        Right
    }
}
