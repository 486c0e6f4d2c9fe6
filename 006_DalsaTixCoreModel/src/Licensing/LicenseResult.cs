using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The license result
    /// </summary>
    [DataContract]
    public class LicenseResult
    {
        /// <summary>
        /// The available flag
        /// </summary>
        [DataMember]
        public bool Available { get; set; }

        /// <summary>
        /// The challenge
        /// </summary>
        [DataMember]
        public int Challenge { get; set; }

        /// <summary>
        /// The error message
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
