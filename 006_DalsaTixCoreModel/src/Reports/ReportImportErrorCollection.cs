using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// Collection for ReportImportError
    /// </summary>
    [CollectionDataContract]
    public class ReportImportErrorCollection : BaseCollection<ReportImportError>
    {
    }
}
