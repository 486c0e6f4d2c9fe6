using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.ViewModel;
using Galtarix.Recognizer.WinFormsControls;
using Galtarix.Shared.WPF;
using Galtarix.Transformation.UI;
using Galtarix.Transformation.UI.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Galtarix.Recognizer.View
{
    /// <summary>
    /// Interaction logic for ZoneRecogProfileSettingsDialog.xaml
    /// </summary>
    public partial class ZoneRecogProfileSettingsDialog : Window
        , IZoneRecogProfileSettingsDialogService, IDisposable
    {
        #region Constructor(s)

        /// <summary>
        /// Class default constructor.
        /// </summary>
        public ZoneRecogProfileSettingsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Accesses a value indicating the Zone Recog Profile WinForms control component.
        /// </summary>
        public ZoneProfileSettingsControlBase CtlZoneRecogProfile
        {
            // Throws InvalidCastException if the host holds a child that is not a
            // ZoneProfileSettingsControlBase; returns null when the host is empty.
            get { return (ZoneProfileSettingsControlBase)ZoneProfileControl.Child; }
            set { ZoneProfileControl.Child = value; }
        }

        /// <summary>
        /// Accesses a value indicating the zone Recognition Profile WPF user control.
        /// </summary>
        public IZoneRecogProfileView CtlWpfZoneRecogProfile
        {
            get
            {
                // The WPF panel holds at most one view; an empty panel yields null and more than
                // one child is treated as an error.
                if (WpfZoneProfileControl.Children.Count == 1)
                    return (IZoneRecogProfileView)WpfZoneProfileControl.Children[0];
                if (WpfZoneProfileControl.Children.Count > 1)
                    throw new Exception("Too many child controls in WPF");
                return null;
            }
            set
            {
                // Clearing first keeps the single-child rule the getter relies on; assigning null
                // just empties the panel.
                WpfZoneProfileControl.Children.Clear();
                if (value != null)
                    WpfZoneProfileControl.Children.Add((UserControl)value);
            }
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Called when resources should be released.
        /// </summary>
        public void Dispose()
        {
            // Disposing the host also tears down the hosted WinForms child, so the profile control
            // cannot be reused after this.
            if (ZoneProfileControl != null)
            {
                ZoneProfileControl.Dispose();
            }
        }

        /// <summary>
        /// Clear the window's references to the profile controls.
        /// </summary>
        public void ClearProfileControls()
        {
            // Setting the Child to null detaches the WinForms control from the host without
            // disposing it.
            CtlZoneRecogProfile = null;
            CtlWpfZoneRecogProfile = null;
        }

        /// <summary>
        /// Returns the current context id (i.e. currently active) of the Winforms control.
        /// </summary>
        public int GetContextId()
        {
            int contextId = 0;
            // Yields 0 when no WinForms control is hosted, so callers must treat 0 as no active
            // context.
            contextId = CtlZoneRecogProfile?.GetContextId() ?? 0;
            return contextId;
        }

        /// <summary>
        /// Sets the zone recognition profile WPF control.
        /// </summary>
        public void SetZoneProfileWpfControl(IZoneRecogProfileView view)
        {
            // Unlike the property setter, this adds whatever the cast gives, so a view that is not
            // a UserControl adds null.
            WpfZoneProfileControl.Children.Clear();
            WpfZoneProfileControl.Children.Add(view as UserControl);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Only flags the model when the DataContext is a ZoneRecogProfileSettingsViewModel; any
        /// other DataContext is ignored.
        /// </summary>
        private void CtlPageRecogProfile_OnModified()
        {
            var model = this.DataContext as ZoneRecogProfileSettingsViewModel;
            if (model != null)
                model.Modified = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded disposes the hosted control but leaves it attached, so a later Dispose call
            // reaches an already disposed child.
            if (CtlZoneRecogProfile != null)
            {
                CtlZoneRecogProfile.Dispose();
            }
        }

        #endregion
    }
}
