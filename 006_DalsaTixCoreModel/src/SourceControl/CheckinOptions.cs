/*
 * Data contract holding the two check-in flags that SourceControlActionOptions carries as its
 * CheckinOptions.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class CheckinOptions
    {
        [DataMember]
        public bool KeepCheckedOut { get; set; }
        [DataMember]
        public bool CheckInAssociatedItems { get; set; }
    }
}
