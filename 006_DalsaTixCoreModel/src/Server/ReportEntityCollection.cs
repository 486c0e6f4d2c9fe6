/*
 * Serializes a list of ReportEntity items as a collection data contract, building on
 * BaseCollection without adding any members.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [CollectionDataContract()]
    public class ReportEntityCollection : BaseCollection<ReportEntity>
    {
        
        public ReportEntityCollection() : 
                base()
        {
        }
    }
}
