using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.Properties;
using Galtarix.Recognizer.WinFormsControls;
using System;
using System.Windows.Controls;

namespace Galtarix.Recognizer.ControlInitializer
{
    /// <summary>
    /// Base for zone recognizer settings initializers that use a WPF view with a view model. Init
    /// gets both from the subclass hook, initializes the view model with the zone profile and
    /// profile set, and forwards its Modified event to the caller's callback. It binds the view to
    /// the view model and returns both, with the WinForms control output null.
    /// </summary>
    public abstract class WpfZoneControlInitializer : IZoneControlInitializer
    {
        protected abstract (IZoneRecogProfileViewModel viewModel, IZoneRecogProfileView view) CreateWpfControl();

        public void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction,
            out ZoneProfileSettingsControlBase zoneRecognizerControl, out IZoneRecogProfileView zoneRecognizerView, out IZoneRecogProfileViewModel zoneRecognizerViewModel)
        {
            var (viewModel, view) = CreateWpfControl();

            viewModel.Init(profile, profiles);
            viewModel.Modified += (sender, args) => { modifiedAction(); };

            // The view must be a WPF UserControl or this cast throws; DataContext ties it to the
            // view model initialized above.
            var wpfView = (UserControl)view;
            wpfView.DataContext = viewModel;

            zoneRecognizerView = view;
            zoneRecognizerViewModel = viewModel;
            zoneRecognizerControl = null;
        }
    }
}
