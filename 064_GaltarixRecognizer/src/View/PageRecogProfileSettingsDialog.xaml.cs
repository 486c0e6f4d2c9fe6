using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.WinFormsControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Galtarix.Recognizer.View
{
    /// <summary>
    /// Interaction logic for PageRecogProfileSettingsDialog.xaml
    /// </summary>
    public partial class PageRecogProfileSettingsDialog : Window
        , IPageRecogProfileSettingsDialogService, IDisposable
    {
        #region Constructor(s)

        /// <summary>
        /// Class default constructor.
        /// </summary>
        public PageRecogProfileSettingsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Accesses a value indicating the Page Recog Profile WinForms control component.
        /// </summary>
        public PageProfileSettingsControlBase CtlPageRecogProfile
        {
            // The cast throws if the host holds any other WinForms control type; an empty host
            // yields null.
            get { return (PageProfileSettingsControlBase)PageProfileControl.Child; }
            set { PageProfileControl.Child = value; }
        }

        /// <summary>
        /// Accesses a value indicating the page Recognition Profile WPF user control.
        /// </summary>
        public IPageRecogProfileView CtlWpfPageRecogProfile
        {
            get
            {
                // One child is the expected state, zero means no WPF view, and more than one is
                // rejected with an exception.
                if (WpfPageProfileControl.Children.Count == 1)
                    return (IPageRecogProfileView)WpfPageProfileControl.Children[0];
                if (WpfPageProfileControl.Children.Count > 1)
                    throw new Exception("Too many child controls in WPF");
                return null;
            }
            set
            {
                // Clearing before adding keeps at most one child in the panel; null leaves it
                // empty.
                WpfPageProfileControl.Children.Clear();
                if (value != null)
                    WpfPageProfileControl.Children.Add((UserControl)value);
            }
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Called when resources should be released.
        /// </summary>
        public void Dispose()
        {
            // Disposing the WindowsFormsHost also disposes its hosted WinForms child.
            if (PageProfileControl != null)
            {
                PageProfileControl.Dispose();
            }
        }

        /// <summary>
        /// Clear the window's references to the profile controls.
        /// </summary>
        public void ClearProfileControls()
        {
            // Detaches the WinForms control from the host without disposing it.
            CtlPageRecogProfile = null;
            CtlWpfPageRecogProfile = null;
        }

        /// <summary>
        /// Returns the current context id (i.e. currently active) of the Winforms control.
        /// </summary>
        public int GetContextId()
        {
            // Returns 0 when no WinForms control is hosted.
            return CtlPageRecogProfile?.GetContextId() ?? 0;
        }

        /// <summary>
        /// Sets the page recognition profile WPF control.
        /// </summary>
        public void SetPageProfileWpfControl(IPageRecogProfileView view)
        {
            // A view that is not a UserControl makes the cast give null, which is then added.
            WpfPageProfileControl.Children.Clear();
            WpfPageProfileControl.Children.Add(view as UserControl);
        }

        #endregion
        #region Private Methods

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Disposes on unload while the control stays attached to the host.
            if (CtlPageRecogProfile != null)
            {
                CtlPageRecogProfile.Dispose();
            }
        }

        #endregion
    }
}
