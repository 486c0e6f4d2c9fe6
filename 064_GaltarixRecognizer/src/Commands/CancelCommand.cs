/*
 * Closes a dialog as cancelled: executing the command sets the dialog's close result to false and
 * then closes it through the IDialogCloser given at construction.
 */
using Galtarix.Recognizer.Interfaces;
using Galtarix.Transformation.UI.Core.Interfaces;
using Galtarix.Shared.WPF;

namespace Galtarix.Recognizer.Commands
{
    public class CancelCommand : BaseCommand
    {
        private readonly IDialogCloser _viewModel;
        private readonly IZoneRecogProfileSettingsDialogService _zoneRecogProfileSettingsDialogService;

        public CancelCommand(IDialogCloser viewModel, IZoneRecogProfileSettingsDialogService zoneRecogProfileSettingsDialogService)
        {
            _viewModel = viewModel;
            _zoneRecogProfileSettingsDialogService = zoneRecogProfileSettingsDialogService;
        }

        public override void Execute(object parameter)
        {
            // The result is set before Close so the false value is already in place when closing
            // runs.
            _viewModel.WindowCloseResult = false;
            _viewModel.Close();
        }
    }
}
