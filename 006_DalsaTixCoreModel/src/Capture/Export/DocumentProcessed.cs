using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region DocumentProcessed

    /// <summary>
    ///  This class defines a record for a document that was processed via an export connector.
    /// </summary>
    [DataContract]
    public class DocumentProcessed
    {
        /// <summary>
        /// Constructs a new instance of DocumentProcessed.
        /// </summary>
        public DocumentProcessed()
        {
        }

        /// <summary>
        /// Gets or sets the Id of the document that was processed.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the connector name of the document that was processed.
        /// </summary>
        [DataMember]
        public string ConnectorName { get; set; }
    

        /// <summary>
        /// Gets or sets the document type Id of the document that was processed.
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the document type name of the document that was processed.
        /// </summary>
        [DataMember]
        public string DocumentTypeName { get; set; }

		/// <summary>
		/// Gets or sets the document export connector display name of the document that was processed.
		/// </summary>
		[DataMember]
		public string ConnectorDisplayName { get; set; }
    }
    #endregion DocumentProcessed

    #region DocumentProcessedCollection

    /// <summary>
    ///  This class acts as a collection of <see cref="DalsaTix.Core.Model.Capture.Export.DocumentProcessed"/> types.
    /// </summary>
    [CollectionDataContract]
    public class DocumentProcessedCollection : BaseCollection<DocumentProcessed>
    {
        /// <summary>
        /// Constructs a new instance of DocumentProcessedCollection.
        /// </summary>
        public DocumentProcessedCollection()
        {
        }
    }
#endregion DocumentProcessedCollection
}
