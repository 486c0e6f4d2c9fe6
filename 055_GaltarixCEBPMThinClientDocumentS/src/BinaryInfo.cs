using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Pair of string than can be used to uniquely identify a binary data and its mime type or file extension
    /// </summary>
    [Serializable]
    [DataContract]
    public class BinaryInfo
    {
        /// <summary>
        /// Id and MimeType are serialized as a pair. Either one may be null, since nothing enforces
        /// them.
        /// </summary>
        [DataMember]
        public string Id;
        [DataMember]
        public string MimeType;
    }
}
