/*
 * Adapts two delegates to WPF's ICommand, with the enabled state re-queried on CommandManager's
 * global signal.
 */
using System;
using System.Windows.Input;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// Command that runs a delegate with the command parameter; with no canExecute it can always
    /// run.
    /// </summary>
    public class CommandBase : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public CommandBase(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Bound controls re-ask CanExecute whenever WPF suggests a requery; the class raises
        /// nothing itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Runs whatever CanExecute says; that check is left to the caller.
            _execute(parameter);
        }
    }
}
