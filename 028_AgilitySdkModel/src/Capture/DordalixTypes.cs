using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Input for Field
    /// </summary>
    [DataContract(Name = "DordalixFieldInput", Namespace = "http://sdk.example/agility/services/sdk")]
    public class DordalixFieldInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixFieldInput>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DordalixFieldInput()
        {
        }


        /// <summary>
        /// Gets or sets string Id
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets string Value
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the additional data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Convert this DordalixFieldInput to the Core model version
        /// </summary>
        /// <returns>Core model instance of this object</returns>
        public DalsaTix.Core.Model.Capture.DordalixFieldInput ConvertToCoreModel()
        {
            // Only Id and Value cross over. ExtensionData, which holds members this contract
            // version does not know, stays on the contract object and is not carried into the core
            // model.
            return new DalsaTix.Core.Model.Capture.DordalixFieldInput { Id = this.Id, Value = this.Value };
        }


        /// <summary>
        /// Convert the Core model instance to this instance
        /// </summary>
        /// <param name="coreModelObject">Core model instance of <see cref="DalsaTix.Core.Model.Capture.DordalixFieldInput"/></param>
        /// <exception cref="ArgumentNullException">If the coreModelObject is null</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixFieldInput coreModelObject)
        {
            // Throws before any assignment, so a null argument leaves this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values are overwritten, including with null, so earlier values are never kept.
            this.Id = coreModelObject.Id;
            this.Value = coreModelObject.Value;
        }
    }


    /// <summary>
    /// Input for InitialiseCreateNewJob
    /// </summary>
    [DataContract(Name = "DordalixInitializeCreateNewJobInputs", Namespace = "http://sdk.example/agility/services/sdk")]
    public class DordalixInitializeCreateNewJobInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobInputs>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DordalixInitializeCreateNewJobInputs()
        {
        }

        /// <summary>
        /// Gets or sets string FolderTypeId
        /// </summary>
        [DataMember(Name = "FolderTypeId", Order = 0, IsRequired = false)]
        public string FolderTypeId { get; set; }

        /// <summary>
        /// Gets or sets string DocumentTypeId
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets string ClassificationGroupId
        /// </summary>
        [DataMember(Name = "ClassificationGroupId", Order = 2, IsRequired = false)]
        public string ClassificationGroupId { get; set; }

        /// <summary>
        /// Gets or sets the additional data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Convert this DordalixInitializeCreateNewJobInputs to the Core model version
        /// </summary>
        /// <returns>Core model instance of this object</returns>
        public DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobInputs ConvertToCoreModel()
        {
            // The three ids are copied as they are, with no check here for null or empty values.
            // ExtensionData is not carried over.
            return new DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobInputs
            {
                ClassificationGroupId = this.ClassificationGroupId,
                DocumentTypeId = this.DocumentTypeId,
                FolderTypeId = this.FolderTypeId
            };
        }


        /// <summary>
        /// Convert the Core model instance to this instance
        /// </summary>
        /// <param name="coreModelObject">Core model instance of <see cref="DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobInputs"/></param>
        /// <exception cref="ArgumentNullException">If the coreModelObject is null</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobInputs coreModelObject)
        {
            // A null argument throws here, before any of the ids below is replaced.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // All three ids are replaced, null values included.
            this.ClassificationGroupId = coreModelObject.ClassificationGroupId;
            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            this.FolderTypeId = coreModelObject.FolderTypeId;
        }
    }


    /// <summary>
    /// Outputs for InitialiseCreateNewJob
    /// </summary>
    [DataContract(Name = "DordalixInitializeCreateNewJobOutputs", Namespace = "http://sdk.example/agility/services/sdk")]
    public class DordalixInitializeCreateNewJobOutputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobOutputs>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DordalixInitializeCreateNewJobOutputs()
        {
        }

        /// <summary>
        /// Gets or sets string BatchId
        /// </summary>
        [DataMember(Name = "BatchId", Order = 0, IsRequired = false)]
        public string BatchId { get; set; }

        /// <summary>
        /// Gets or sets string FolderId
        /// </summary>
        [DataMember(Name = "FolderId", Order = 0, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets string DocumentId
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the additional data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Convert this DordalixInitializeCreateNewJobsOutputs to the Core model version
        /// </summary>
        /// <returns>Core model instance of this object</returns>
        public DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobOutputs ConvertToCoreModel()
        {
            // Assignment order here does not affect the wire order, which the DataMember Order
            // values fix. BatchId and FolderId share Order 0, and the data contract serializer
            // orders equal values by member name, so the wire order is BatchId, FolderId,
            // DocumentId.
            return new DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobOutputs
            {
                BatchId = this.BatchId,
                DocumentId = this.DocumentId,
                FolderId = this.FolderId
            };
        }


        /// <summary>
        /// Convert the Core model instance to this instance
        /// </summary>
        /// <param name="coreModelObject">Core model instance of <see cref="DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobOutputs"/></param>
        /// <exception cref="ArgumentNullException">If the coreModelObject is null</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixInitializeCreateNewJobOutputs coreModelObject)
        {
            // A null argument throws here, before any of the ids below is replaced.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Ids are overwritten even when the core object has them as null, so ids from an
            // earlier call do not survive.
            this.BatchId = coreModelObject.BatchId;
            this.DocumentId = coreModelObject.DocumentId;
            this.FolderId = coreModelObject.FolderId;
        }
    }
}
