/*
 * Exposes a read-only busy flag and an Unlock call for an export process.
 */
namespace DalsaTix.Core.Model.Interfaces.Capture.Export
{
    public interface IExportServiceProcess
    {
        bool IsBusy { get; }
        void Unlock();
    }
}
