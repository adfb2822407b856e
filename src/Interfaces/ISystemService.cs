namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 系统操作服务
    /// </summary>
    public interface ISystemService
    {
        /// <summary>
        /// 复制文本到剪贴板
        /// </summary>
        void CopyText(string text);

        /// <summary>
        /// 打开 URL
        /// </summary>
        void OpenUrl(string url);

        /// <summary>
        /// 打开文件或文件夹
        /// </summary>
        void OpenPath(string path);
    }
}
