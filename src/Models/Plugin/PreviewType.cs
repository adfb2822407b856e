namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 结果预览类型
    /// </summary>
    public enum PreviewType
    {
        /// <summary>
        /// 无预览
        /// </summary>
        None
    }
}
