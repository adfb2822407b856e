/*
 * Describes one search result with display text, icon sources, score, payload and actions, and
 * releases what it owns when disposed. Dispose(true) clears the primary callback, disposes and
 * empties every context action, and disposes Data and PreviewContent only when they implement
 * IDisposable, nulling each afterward. The finalizer calls Dispose(false), which only sets the
 * disposed flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace JalvoTra.SDK.Models.Plugin
{
    /// <summary>
    /// 搜索结果项 - 实现 IDisposable 以正确释放资源
    /// </summary>
    public class ResultItem : IDisposable
    {
        private bool _disposed = false;

        public string Title { get; set; } = string.Empty;
        public string SubTitle { get; set; }
        public ImageSource Icon { get; set; }
        public string IconPath { get; set; }
        public int Score { get; set; }
        public bool IsPinned { get; set; }
        public object Data { get; set; }

        // 扩展属性
        public PreviewType PreviewType { get; set; }
        public object PreviewContent { get; set; }
        /// <summary>
        /// Starts as an empty list. Actions added here are disposed by this result, so an action
        /// shared between results is disposed by whichever result is disposed first.
        /// </summary>
        public List<ContextAction> ContextActions { get; set; } = new List<ContextAction>();
        public Action PrimaryAction { get; set; }

        // 行为契约属性
        /// <summary>
        /// 图标描述符，用于惰性加载（如 "system_icon:notepad.exe" 或 "fa:FaCog"），
        /// 由 UI 层负责实际解析并填充 Icon。
        /// </summary>
        public string IconDescriptor { get; set; }

        /// <summary>
        /// Tab 键补全文本。
        /// </summary>
        public string AutoCompleteText { get; set; }

        /// <summary>
        /// 快捷键提示文本（如 "Ctrl+Enter" 或 "Space"），UI 层负责展示。
        /// </summary>
        public string ShortcutHint { get; set; }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing, so owned objects are not disposed
            // twice.
            if (!_disposed)
            {
                if (disposing)
                {
                    // 清理主要动作
                    PrimaryAction = null;

                    // 清理上下文菜单动作
                    if (ContextActions != null)
                    {
                        foreach (var action in ContextActions)
                        {
                            // Null entries in the list are skipped rather than throwing.
                            action?.Dispose();
                        }
                        ContextActions.Clear();
                    }

                    // 释放数据与预览内容的资源
                    if (Data is IDisposable disposableData)
                    {
                        // A Data value that does not implement IDisposable, such as a string,
                        // stays assigned.
                        disposableData.Dispose();
                        Data = null;
                    }

                    if (PreviewContent is IDisposable disposablePreview)
                    {
                        disposablePreview.Dispose();
                        PreviewContent = null;
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// 析构函数 - 作为安全网
        /// </summary>
        ~ResultItem()
        {
            Dispose(false);
        }
    }
}
