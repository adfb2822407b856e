namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 界面提示服务
    /// </summary>
    public interface IUIService
    {
        /// <summary>
        /// 显示 Toast 提示
        /// </summary>
        void ShowToast(string message, int durationMs);

        /// <summary>
        /// 显示成功提示
        /// </summary>
        void ShowSuccess(string message, int durationMs);

        /// <summary>
        /// 显示错误提示
        /// </summary>
        void ShowError(string message, int durationMs);
    }
}
