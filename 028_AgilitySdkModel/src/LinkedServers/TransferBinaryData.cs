namespace Agility.Sdk.Model.LinkedServers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// class for storing the request to transfer the binary data.
    /// </summary>
    [DataContract(Name = "TransferBinaryData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TransferBinaryData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.TransferBinaryData>
    {
        /// <summary>
        /// initializes a new instance of the TransferBinaryData class.
        /// </summary>
        public TransferBinaryData()
        {
            // ConvertFromCoreModel uses both members without a null check,
            // so it relies on these defaults. The data contract serializer does not run this
            // constructor when it deserializes a message.
            this.BinaryOffsets = new BinaryOffsetCollection();
            this.UserCredentials = new UserCredentials();
        }

        /// <summary>
        /// gets or sets the user credentials when called by the webservice.
        /// </summary>
        [MessageHeader]
        [DataMember(Name = "UserCredentials", Order = 0, IsRequired = false)]
        public UserCredentials UserCredentials
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the batch id.
        /// </summary>
        [MessageHeader]
        [DataMember(Name = "BatchId", Order = 1, IsRequired = false)]
        public string BatchId
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the binary offsets.
        /// </summary>
        [MessageHeader]
        [DataMember(Name = "BinaryOffsets", Order = 2, IsRequired = false)]
        public BinaryOffsetCollection BinaryOffsets
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the transfer batch id.
        /// </summary>
        [MessageHeader]
        [DataMember(Name = "TransferBatchId", Order = 3, IsRequired = false)]
        public string TransferBatchId
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the binary data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "required")]
        [MessageBodyMember]
        [DataMember(Name = "BinaryData", Order = 4, IsRequired = false)]
        public byte[] BinaryData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the struct that contains extra data for the implementing class.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// used to convert to the core model object.
        /// </summary>
        /// <returns>the converted object.</returns>
        public DalsaTix.Core.Model.LinkedServers.TransferBinaryData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.LinkedServers.TransferBinaryData result = new DalsaTix.Core.Model.LinkedServers.TransferBinaryData();
            result.BatchId = this.BatchId;
            result.TransferBatchId = this.TransferBatchId;

            // A null array becomes a null stream, not an empty one. The MemoryStream wraps the
            // array rather than copying it, so the core object reads the same bytes this contract
            // holds.
            System.IO.Stream binaryData = this.BinaryData != null ? new System.IO.MemoryStream(this.BinaryData) : null;
            result.BinaryData = binaryData;

            // Offsets are written into the collection the new core object already holds; that
            // collection is never replaced here.
            (this.BinaryOffsets ?? new BinaryOffsetCollection()).ConvertCollectionToCoreModel(result.BinaryOffsets);

            result.UserCredentials = (this.UserCredentials ?? new UserCredentials()).ConvertToCoreModel();
            return result;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.TransferBinaryData coreModelObject)
        {
            // Throws before any member of this instance is changed, so a null argument leaves the
            // contract as it was.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.BatchId = coreModelObject.BatchId;
            this.TransferBatchId = coreModelObject.TransferBatchId;
            // Offsets and credentials are filled into the existing instances rather than replaced
            // with new ones.
            this.BinaryOffsets.ConvertFromCoreModel(coreModelObject.BinaryOffsets);
            this.UserCredentials.ConvertFromCoreModel(coreModelObject.UserCredentials);

            // A null source stream leaves BinaryData null, so null survives a round trip in both
            // directions.
            byte[] binaryData = null;
            if (coreModelObject.BinaryData != null)
            {
                using (System.IO.MemoryStream streamBuffer = new System.IO.MemoryStream())
                {
                    // CopyTo reads from the stream's current position to its end. The source
                    // stream is neither rewound nor disposed here, and it is left at its end.
                    coreModelObject.BinaryData.CopyTo(streamBuffer);
                    // ToArray returns a right-sized copy of the buffer, so disposing the buffer
                    // afterwards does not affect the array.
                    binaryData = streamBuffer.ToArray();
                }
            }

            this.BinaryData = binaryData;
        }
    }
}
