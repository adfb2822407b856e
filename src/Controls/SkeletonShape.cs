namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 骨架屏占位形状
    /// </summary>
    public enum SkeletonShape
    {
        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle
    }
}
