/*
 * Forwards a help request to the delegate given at construction, passing the command parameter as
 * the int topic.
 */
using System;
using Galtarix.Transformation.UI.Core.Interfaces;
using Galtarix.Shared.WPF;

namespace Galtarix.Recognizer.Commands
{
    public class HelpCommand : BaseCommand
    {
        private readonly Action<int> _helpAction;

        public HelpCommand(IDialogCloser viewModel, Action<int> helpAction)
        {
            _helpAction = helpAction;
        }

        public override void Execute(object parameter)
        {
            // The parameter must be a boxed int: null throws NullReferenceException and any other
            // type throws InvalidCastException.
            _helpAction((int)parameter);
        }
    }
}
