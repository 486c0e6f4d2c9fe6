using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A patch code found on a document page.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PatchCode
    {
        [DataMember]
        public CapturePatchCodeType Type { get; set; }
        [DataMember]
        public int PageIndex { get; set; }
        [DataMember]
        public string PageId { get; set; }
    }
}
