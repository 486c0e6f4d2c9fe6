/*
 * Base for page recognizer settings initializers that use a WPF view with a view model. Init gets
 * both from the subclass hook, initializes the view model with the profile data and product name,
 * and forwards its Modified event to the caller's callback. It binds the view to that view model
 * and returns both, leaving the WinForms control output null.
 */
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.Properties;
using Galtarix.Recognizer.WinFormsControls;
using System;
using System.Windows.Controls;

namespace Galtarix.Recognizer.ControlInitializer
{
    public abstract class WpfPageControlInitializer : IPageControlInitializer
    {
        protected abstract (IPageRecogProfileViewModel viewModel, IPageRecogProfileView view) CreateWpfControl();

        public void Init(IMpsPageRecogProfile pageProfile, IMpsRecogProfiles profiles, Action modifiedAction, string productName,
            out PageProfileSettingsControlBase pageRecognizerControl, out IPageRecogProfileView pageRecognizerView, out IPageRecogProfileViewModel pageRecognizerViewModel)
        {

            var (viewModel, view) = CreateWpfControl();

            viewModel.Init(pageProfile, profiles, productName);
            viewModel.Modified += (sender, args) => { modifiedAction(); };

            // The view must be a WPF UserControl or this cast throws; setting DataContext binds it
            // to the view model initialized above.
            var wpfView = (UserControl)view;
            wpfView.DataContext = viewModel;

            pageRecognizerView = view;
            pageRecognizerViewModel = viewModel;
            pageRecognizerControl = null;
        }
    }
}
