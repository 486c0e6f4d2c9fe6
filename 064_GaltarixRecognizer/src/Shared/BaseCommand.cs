using System;
using System.Windows.Input;

namespace Galtarix.Shared.WPF
{
    /// <summary>
    /// A command that can always execute; WPF asks again whenever its command manager suggests it.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }
}
