/*
 * Shows the file-open dialog and message boxes so they can be called from any thread. Each call
 * runs its dialog synchronously on the application dispatcher, stores the outcome in a local
 * inside the lambda and returns it once Invoke finishes. A confirmed open stores the chosen path
 * in FileName for callers to read afterwards.
 */
using Galtarix.Shared.WPF.Services;
using Galtarix.TaldeRo.KCKTMConverter.Helpers;
using Microsoft.Win32;
using System;
using System.Windows;

namespace Galtarix.TaldeRo.KCKTMConverter.Dialogs
{
    public class DialogService : IDialogService
    {
        private string _fileName;

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
            }
        }

        public bool? OpenFileDialog()
        {
            // Invoke blocks until the lambda has run, so this value is replaced by the dialog's
            // own result before it is returned.
            bool? result = false;
            Application.Current.Dispatcher.Invoke(() =>
            {
                OpenFileDialog fileDialog = new OpenFileDialog()
                {
                    Filter = "Project files (*.fpr;*.cab) |*.fpr;*.cab"
                };
                result = fileDialog.ShowDialog();

                // ShowDialog returns a nullable bool, and only true updates FileName, so
                // cancelling keeps the previously chosen path.
                if (result == true)
                {
                    this.FileName = fileDialog.FileName;
                }
            });

            return result;
        }

        public string FriendlyName { get { return nameof(IDialogService); } }

        public MessageBoxResult ShowMessageBox(string message, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
        {
            MessageBoxResult mrReturned = MessageBoxResult.None;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // This runs on the dispatcher thread immediately before Show, so it takes effect
                // on the box opened next.
                MessageBoxHelper.PrepToCenterMessageBoxOnForm(Application.Current.MainWindow);
                mrReturned = MessageBox.Show(message, "Transformation Converter", messageBoxButton, messageBoxImage);
            });

            return mrReturned;
        }
    }
}
