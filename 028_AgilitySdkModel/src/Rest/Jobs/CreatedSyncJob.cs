namespace Agility.Sdk.Model.Rest.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a DataContract for a Web Service response.
    /// </summary>
    [DataContract(Name = "CreatedSyncJob", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreatedSyncJob
    {
        /// <summary>
        /// Gets or sets the JobID in form of a string
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets DocumentId
        /// The created document if document was captured
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets FolderId
        /// Id of the created document's folder
        /// </summary>
        [DataMember(Name = "FolderId", Order = 3, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets ReturnedDocumentFields
        /// A collection of DocumentFields which have a isVariable set to true. (If none are true it will be null)
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields", Order = 4, IsRequired = false)]
        public Capture.DocumentFields2Collection ReturnedDocumentFields { get; set; }

        /// <summary>
        /// Gets or sets ReturnedVariables
        /// Collection of returned variables if any
        /// </summary>
        [DataMember]
        public Variables.VariableValueCollection ReturnedVariables { get; set; }
    }
}
