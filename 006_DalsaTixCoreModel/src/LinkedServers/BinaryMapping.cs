using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// A object to represent a row in a dictionary of source binaries mapped to target binaries.  
    /// </summary>
    [DataContractAttribute]
    public class BinaryMapping
    {
        /// <summary>
        /// Gets or sets the source binary id.
        /// </summary>
        [DataMemberAttribute]
        public string SourceBinaryId { get; set; }

        /// <summary>
        /// Gets or sets the target binary id.
        /// </summary>
        [DataMemberAttribute]
        public string TargetBinaryId { get; set; }
    }
}
