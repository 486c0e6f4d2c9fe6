using System.Runtime.Serialization;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Identifies a deletion result, including and failure and error messages
    /// </summary>
    [DataContract]
    public class DeletionResult
    {
        /// <summary>
        /// Detailed information about the error (if it occured)
        /// </summary>
        [DataMember]
        public string ErrorInfo { get; set; }

        /// <summary>
        /// Indicates whether the deletion has succeeded or failed.
        /// </summary>
        [DataMember]
        public bool Succeeded { get; set; }
    }
}
