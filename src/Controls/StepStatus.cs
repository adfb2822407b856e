namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 步骤状态
    /// </summary>
    public enum StepStatus
    {
        /// <summary>
        /// 等待中
        /// </summary>
        Wait
    }
}
