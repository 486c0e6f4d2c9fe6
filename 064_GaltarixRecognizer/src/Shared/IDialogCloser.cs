namespace Galtarix.Transformation.UI.Core.Interfaces
{
    /// <summary>
    /// A dialog's view model that closes its window with a result.
    /// </summary>
    public interface IDialogCloser
    {
        bool? WindowCloseResult { get; set; }

        void Close();
    }
}
