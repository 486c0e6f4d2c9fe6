namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Contains information about the document which is part of the package
    /// </summary>
    [Serializable]
    [DataContract]
    public class PackageDocumentDetail
    {
        /// <summary>
        /// Gets or sets the document binary content
        /// </summary>
        [DataMember]
        public string DocumentContent { get; set; }

        /// <summary>
        /// Gets or sets the document type
        /// </summary>
        [DataMember]
        public string DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the document name
        /// </summary>
        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the document variable
        /// </summary>
        [DataMember]
        public VariableIdentity DocumentVariable { get; set; }

        /// <summary>
        /// Gets or sets the SigningPackageDocument
        /// </summary>
        [DataMember]
        public SigningDocument SigningPackageDocument { get; set; }

        /// <summary>
        /// Gets or sets the document identifier.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }
    }
}
