/*
 * Holds one context-menu entry: a label, an icon, shortcut text, a callback, or a separator flag.
 * It implements the standard dispose pattern, in which disposing only drops the callback
 * reference.
 */
using System;
using System.Windows.Media;

namespace JalvoTra.SDK.Models.Plugin
{
    public class ContextAction : IDisposable
    {
        private bool _disposed = false;

        public string Name { get; set; } = string.Empty;
        public ImageSource Icon { get; set; }
        public string Shortcut { get; set; }
        public Action Action { get; set; }
        public bool IsSeparator { get; set; } = false;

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
            if (!_disposed)
            {
                if (disposing)
                {
                    // Clearing the delegate releases the objects its closure captured. The
                    // finalizer path skips this step because it passes disposing as false.
                    Action = null;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ContextAction()
        {
            Dispose(false);
        }
    }
}
