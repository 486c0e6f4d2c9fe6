/*
 * A data contract pairing a ReturnDataCollection with a control string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class RedirectReturns
    {
        [DataMember]
        public ReturnDataCollection ReturnData {get;set;}

        [DataMember]
        public string Control {get;set;}
    }
}
