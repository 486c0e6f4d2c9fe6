using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents report identity collection
    /// </summary>
    [CollectionDataContract]
    public class ReportIdentityCollection : BaseCollection<ReportIdentity>
    {
    }
}
