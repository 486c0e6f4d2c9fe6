using System.Windows;

namespace Galtarix.Shared.WPF.Services
{
    /// <summary>
    /// Opens files and shows messages for a view model.
    /// </summary>
    public interface IDialogService
    {
        string FriendlyName { get; }

        string FileName { get; set; }

        bool? OpenFileDialog();

        MessageBoxResult ShowMessageBox(string message, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage);
    }
}
