/*
 * Wraps an Action<T> and an optional Predicate<T> as a WPF command that checks the parameter's
 * type before it calls either delegate.
 */
using System;
using System.Windows.Input;

namespace JalvoTra.SDK.Controls
{
    /// <summary>
    /// 泛型ICommand实现
    /// </summary>
    /// <typeparam name="T">参数类型</typeparam>
    public class ModernRelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T>? _canExecute;

        /// <summary>
        /// 创建新的RelayCommand实例
        /// </summary>
        /// <param name="execute">执行委托</param>
        /// <param name="canExecute">可执行判断委托(可选)</param>
        public ModernRelayCommand(Action<T> execute, Predicate<T>? canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// 可执行状态变更事件
        /// </summary>
        public event EventHandler? CanExecuteChanged
        {
            // Subscribers are forwarded to CommandManager.RequerySuggested, so WPF re-queries
            // CanExecute after its own input and focus changes rather than on a call from this
            // class.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// 确定命令是否可执行
        /// </summary>
        public bool CanExecute(object? parameter)
        {
            // A null parameter is passed on as default(T) only when T allows null; with T as int,
            // null falls through, fails the type test and gives true only when no predicate was
            // given.
            if (parameter == null && default(T) is null)
            {
                return _canExecute == null ? true : _canExecute(default!);
            }

            if (_canExecute != null && parameter is T validParam)
            {
                return _canExecute(validParam);
            }

            // A parameter of the wrong type counts as executable only when there is no predicate.
            return _canExecute == null;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public void Execute(object? parameter)
        {
            // Execute follows the same type rules as CanExecute; a parameter that is neither an
            // allowed null nor a T is silently ignored.
            if (parameter == null && default(T) is null)
            {
                _execute(default!);
            }
            else if (parameter is T validParam)
            {
                _execute(validParam);
            }
        }
    }
}
