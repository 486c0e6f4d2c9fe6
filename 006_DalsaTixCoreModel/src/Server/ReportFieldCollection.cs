#region Using Directives

using System.Runtime.Serialization;


#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents a collection of ReportField objects.
    /// </summary>
    [CollectionDataContract()]
    public class ReportFieldCollection : BaseCollection<ReportField>
    {
    }
}
