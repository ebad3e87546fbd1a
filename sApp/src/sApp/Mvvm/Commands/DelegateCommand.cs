/*
 * Wraps a parameterless action as an ICommand; the parameter that bindings pass is ignored
 * throughout.
 */
using System;
using System.Windows.Input;

namespace sApp.Mvvm.Commands
{
    /// <summary>
    /// A command that runs an action, enabled while its condition holds.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            // A null action is refused at construction, while a null condition is allowed and
            // means always enabled.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            // The condition is checked again here, so a call made while disabled does nothing.
            if (CanExecute(parameter))
                _execute();
        }

        /// <summary>
        /// The class never raises CanExecuteChanged on its own; callers invoke this when the
        /// condition's inputs change, so bound controls ask CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
