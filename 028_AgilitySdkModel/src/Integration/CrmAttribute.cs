namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmAttribute"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CrmAttribute", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmAttribute : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CrmAttribute>
    {
        /// <summary>
        /// Gets or sets the attribute name.
        /// </summary>
        [DataMember(Name = "AttributeName", Order = 1, IsRequired = false)]
        public string AttributeName { get; set; }

        /// <summary>
        /// Gets or sets the attribute display name.
        /// </summary>
        [DataMember(Name = "AttributeDisplayName", Order = 2, IsRequired = false)]
        public string AttributeDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the attribute type.
        /// </summary>
        [DataMember(Name = "AttributeType", Order = 3, IsRequired = false)]
        public string AttributeType { get; set; }

        /// <summary>
        /// Gets or sets the attribute required level.
        /// </summary>
        [DataMember(Name = "AttributeRequiredLevel", Order = 4, IsRequired = false)]
        public string AttributeRequiredLevel { get; set; }

        /// <summary>
        /// Gets or sets the attribute valid for update.
        /// </summary>
        [DataMember(Name = "AttributeValidForUpdate", Order = 5, IsRequired = false)]
        public bool AttributeValidForUpdate { get; set; }

        /// <summary>
        /// Gets or sets the attribute valid for read.
        /// </summary>
        [DataMember(Name = "AttributeValidForRead", Order = 6, IsRequired = false)]
        public bool AttributeValidForRead { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CrmAttribute ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CrmAttribute();
            coreModelObject.AttributeName = this.AttributeName;
            coreModelObject.AttributeDisplayName = this.AttributeDisplayName;
            coreModelObject.AttributeType = this.AttributeType;
            coreModelObject.AttributeRequiredLevel = this.AttributeRequiredLevel;
            coreModelObject.AttributeValidForUpdate = this.AttributeValidForUpdate;
            coreModelObject.AttributeValidForRead = this.AttributeValidForRead;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CrmAttribute coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AttributeName = coreModelObject.AttributeName;
            this.AttributeDisplayName = coreModelObject.AttributeDisplayName;
            this.AttributeType = coreModelObject.AttributeType;
            this.AttributeRequiredLevel = coreModelObject.AttributeRequiredLevel;
            this.AttributeValidForUpdate = coreModelObject.AttributeValidForUpdate;
            this.AttributeValidForRead = coreModelObject.AttributeValidForRead;
        }
    }
}
