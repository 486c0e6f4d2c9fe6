/*
 * Collection data contract of ReportACLs entries, the type of Report.ReportACL; its list behaviour
 * comes entirely from BaseCollection.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in class name", 
        Justification = "For Now no change in class name")]
    public class ReportACLsCollection : BaseCollection<ReportACLs>
    {
    }
}
