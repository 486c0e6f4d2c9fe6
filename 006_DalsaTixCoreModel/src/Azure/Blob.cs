using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Azure
{
    /// <summary>
    /// Defines an agility blob
    /// </summary>
    /// <seealso cref="System.Object" />
    public class Blob
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Blob"/> class.
        /// </summary>
        public Blob()
        {
            // Blob never disposes BlobDataStream, so whoever sets the stream keeps ownership of it
            // and must close it.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the blob.
        /// </summary>
        /// <value>The name of the blob.</value>
        public string BlobName { get; set; }

        /// <summary>
        /// Gets or sets the name of the blob container.
        /// </summary>
        /// <value>The name of the blob container.</value>
        public string BlobContainerName { get; set; }

        /// <summary>
        /// Gets or sets the blob data.
        /// </summary>
        /// <value>The blob data.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        public byte[] BlobData { get; set; }


        /// <summary>
        /// Gets or sets the blob data stream. When used for uploading to blob storage, blobdatastream takes preference over blob data.
        /// </summary>
        /// <value>The blob data stream.</value>
        public Stream BlobDataStream { get; set; }

        /// <summary>
        /// Gets or sets the blob index tag list.
        /// </summary>
        /// <value>The BLOB index tag list.</value>
        [DataMember]
        public DalsaTix.Core.Model.AzureStorage.BlobIndexTagCollection BlobIndexTagList { get; set; }

        /// <summary>
        /// Gets or sets the blob meta data list.
        /// </summary>
        /// <value>The blob meta data list.</value>
        [DataMember]
        public DalsaTix.Core.Model.AzureStorage.BlobMetaDataCollection BlobMetaDataList { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The tag and metadata collections start empty, never null. BlobData and
            // BlobDataStream stay null until set.
            BlobIndexTagList = new DalsaTix.Core.Model.AzureStorage.BlobIndexTagCollection();
            BlobMetaDataList = new DalsaTix.Core.Model.AzureStorage.BlobMetaDataCollection();
        }

        /// <summary>
        /// Called when deserializing is in progress
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer bypasses the constructor, so both collections are created here before
            // members are read. A stream lacking either one leaves it empty rather than null.
            Initialize();
        }

        #endregion
    }
}
