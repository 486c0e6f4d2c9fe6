// Stands in for the COM interop of the recognition engine's project object model (document
// classes and their XML documents). The engine can't run here; these are the members the code calls.
namespace Galtarix.Cascade.XDoc
{
    public interface CscXDocument
    {
    }
}

namespace Galtarix.Cascade.Project
{
    public interface CscXDocument : Galtarix.Cascade.XDoc.CscXDocument
    {
    }

    /// <summary>How the engine closes a batch.</summary>
    public enum CscBatchCloseMode
    {
        cscBatchCloseModeNone = 0
    }

    public interface ICscClass
    {
        void InitializeXDocFieldsPreserve(CscXDocument xDocument);

        void ValidateAll(CscXDocument xDocument);
    }
}
