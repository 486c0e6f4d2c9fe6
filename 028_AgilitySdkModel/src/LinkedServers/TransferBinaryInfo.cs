namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// used to hold the transfer binary info.
    /// </summary>
    [DataContract(Name = "TransferBinaryInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TransferBinaryInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.TransferBinaryInfo>
    {
        /// <summary>
        /// initializes a new instance of the TransferBinaryInfo class.
        /// </summary>
        public TransferBinaryInfo()
        {
            // ConvertFromCoreModel writes into this collection without a null check, so it relies
            // on this default.
            this.BinaryMappings = new BinaryMappingCollection();
        }

        /// <summary>
        /// gets or sets the binary mappings used.
        /// </summary>
        [DataMember(Name = "BinaryMappings", Order = 0, IsRequired = false)]
        public BinaryMappingCollection BinaryMappings
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the batch id.
        /// </summary>
        [DataMember(Name = "BatchId", Order = 1, IsRequired = false)]
        public string BatchId
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets a value indicating whether the transfer is complete.
        /// </summary>
        [DataMember(Name = "Completed", Order = 2, IsRequired = false)]
        public bool Completed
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
        public DalsaTix.Core.Model.LinkedServers.TransferBinaryInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.LinkedServers.TransferBinaryInfo result = new DalsaTix.Core.Model.LinkedServers.TransferBinaryInfo();

            // With no mappings, result.BinaryMappings is left exactly as the new core object
            // created it. Mappings are written into the core object's own collection rather than
            // assigned.
            if (this.BinaryMappings != null)
            {
                this.BinaryMappings.ConvertCollectionToCoreModel(result.BinaryMappings);
            }

            result.BatchId = this.BatchId;
            // A bool member that is absent from the message deserializes as false, which reads as
            // not completed.
            result.Completed = this.Completed;

            return result;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.TransferBinaryInfo coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null source collection leaves the current mappings unchanged rather than clearing
            // them.
            if (coreModelObject.BinaryMappings != null)
            {
                this.BinaryMappings.ConvertFromCoreModel(coreModelObject.BinaryMappings);
            }

            this.BatchId = coreModelObject.BatchId;
            this.Completed = coreModelObject.Completed;
        }
    }
}
