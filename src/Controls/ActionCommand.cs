/*
 * Wraps a parameterless delegate as a WPF command that can always execute and ignores its
 * parameter.
 */
using System;
using System.Windows.Input;

namespace JalvoTra.SDK.Controls
{
    public class ActionCommand : ICommand
    {
        private readonly Action _execute;

        public ActionCommand(Action execute)
        {
            // A null delegate is rejected here, so Execute never calls through a null reference.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter) => _execute();
    }
}
