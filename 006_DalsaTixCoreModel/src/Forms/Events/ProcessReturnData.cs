/*
 * A data contract whose single member is a RedirectReturns value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class ProcessReturnData
    {
        [DataMember]
        public RedirectReturns RedirectReturns { get; set; }
    }
}
