namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Document Pack Runtime data.
    /// </summary>
    [DataContract]
    public class CCMDocumentPackRuntimeData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentPackRuntimeData"/> class.
        /// </summary>
        public CCMDocumentPackRuntimeData()
        {
            // This class has no deserializing callback, so Initialize runs only on construction. A
            // deserialized instance has a null DataBackboneXml when the payload omits it.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the data backbone XML.
        /// </summary>
        /// <value>
        /// The data backbone XML.
        /// </value>
        [DataMember]
        public string DataBackboneXml { get; set; }

        /// <summary>
        /// Gets or sets the document data.
        /// </summary>
        /// <value>The document.</value>
        [DataMember]
        public List<byte[]> Documents { get; set; }

        /// <summary>
        /// Gets or sets the document pack.
        /// </summary>
        /// <value>
        /// The document pack.
        /// </value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required for document to be returned")]
        [DataMember]
        public byte[] DocumentPack { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.DataBackboneXml = string.Empty;
            // Neither the pack bytes nor the per-document list defaults to empty. Both stay null
            // until filled, so test for null before reading their length or count.
            this.DocumentPack = null;
            this.Documents = null;
        }
    }
}
