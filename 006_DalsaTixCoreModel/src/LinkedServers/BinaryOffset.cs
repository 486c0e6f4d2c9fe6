using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// A object to represent a binary with its offset and mime type.
    /// </summary>
    [DataContractAttribute]
    public class BinaryOffset
    {
        /// <summary>
        /// Gets or sets the binary id.
        /// </summary>
        [DataMemberAttribute]
        public string BinaryId { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        [DataMemberAttribute]
        public int Offset { get; set; }

        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        [DataMemberAttribute]
        public string MimeType { get; set; }
    }
}
