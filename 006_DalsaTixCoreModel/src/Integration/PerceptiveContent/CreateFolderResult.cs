using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Model defining the result of CreateFolder operation
    /// </summary>
    [DataContract]
    public class CreateFolderResult
    {
        /// <summary>
        /// Gets or Sets FolderId of the created folder
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the error code that occurred.
        /// </summary>
        [DataMember]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error message that occurred.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
