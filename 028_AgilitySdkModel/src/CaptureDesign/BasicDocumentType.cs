using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.CaptureDesign
{
    /// <summary>
    /// Data contract for a document type as exchanged over the service. The member names and Order
    /// values fix the wire shape, so renaming or reordering them changes the contract. Unknown
    /// incoming members are kept in ExtensionData.
    /// </summary>
    [DataContract(Name = "BasicDocumentType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicDocumentType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureDesign.BasicDocumentType>
    {
        /// <summary>
        /// Initializes a new instance of the BasicDocumentType class.
        /// </summary>
        public BasicDocumentType()
        {
            // These defaults apply only to instances built in code. DataContractSerializer does
            // not run constructors. A received message without AvailableForManualClassification
            // therefore yields false, not true.
            this.BasicFieldGroups = new BasicFieldGroupCollection();
            this.Description = string.Empty;

            // 12131: Sets the default behavior to allow manual classification.
            this.AvailableForManualClassification = true;
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value which shows whether the DocumentType is available for Manual classification.
        /// </summary>
        [DataMember(Name = "AvailableForManualClassification", Order = 4, IsRequired = false)]
        public bool AvailableForManualClassification { get; set; }

        /// <summary>
        /// Gets or sets the BasicFieldGroups.
        /// </summary>
        [DataMember(Name = "BasicFieldGroups", Order = 5, IsRequired = false)]
        public BasicFieldGroupCollection BasicFieldGroups { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.CaptureDesign.BasicDocumentType to a DalsaTix.Core.Model.CaptureDesign.BasicDocumentType
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.CaptureDesign.BasicDocumentType</returns>
        public DalsaTix.Core.Model.CaptureDesign.BasicDocumentType ConvertToCoreModel()
        {
            // Only the scalar members are copied here. The field groups are converted separately
            // below.
            DalsaTix.Core.Model.CaptureDesign.BasicDocumentType coreModelSecurityGroup = new DalsaTix.Core.Model.CaptureDesign.BasicDocumentType
            {
                Id = this.Id,
                Name = this.Name,
                Description = this.Description,
                AvailableForManualClassification = this.AvailableForManualClassification,
            };

            // Transfer the tables from SDK BasicDocumentType to Core model BasicDocumentType
            if (this.BasicFieldGroups == null)
            {
                // A null collection is replaced with an empty one, so the core object gets zero
                // groups. This instance also keeps the empty collection after the call.
                this.BasicFieldGroups = new BasicFieldGroupCollection();
            }

            BaseCollection<DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup> newBasicDocumentTypeTables =
                this.BasicFieldGroups.ConvertToCoreModel();
            // The groups are appended to the collection the new core object already holds, not
            // assigned as a new collection.
            coreModelSecurityGroup.BasicFieldGroups.AddRange(newBasicDocumentTypeTables);

            return coreModelSecurityGroup;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureDesign.BasicDocumentType coreModelObject)
        {
            // Throws before anything is copied, so a null argument leaves this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.AvailableForManualClassification = coreModelObject.AvailableForManualClassification;
            // The existing SDK collection is filled in place rather than replaced.
            this.BasicFieldGroups.ConvertFromCoreModel(coreModelObject.BasicFieldGroups);
        }

        #endregion Interface Implementation
    }
}
