#region Using Directives

using System.Runtime.Serialization;


#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents a collection of ReportFieldEntity objects.
    /// </summary>
    [CollectionDataContract()]
    public class ReportFieldEntityCollection : BaseCollection<ReportFieldEntity>
    {
    }
}
