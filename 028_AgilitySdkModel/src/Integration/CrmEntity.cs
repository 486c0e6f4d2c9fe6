namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmEntity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CrmEntity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmEntity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CrmEntity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the crm entity name.
        /// </summary>
        [DataMember(Name = "CrmEntityName", Order = 2, IsRequired = false)]
        public string CrmEntityName { get; set; }

        /// <summary>
        /// Gets or sets the crm logical name.
        /// </summary>
        [DataMember(Name = "CrmLogicalName", Order = 3, IsRequired = false)]
        public string CrmLogicalName { get; set; }

        /// <summary>
        /// Gets or sets the logical name.
        /// </summary>
        [DataMember(Name = "LogicalName", Order = 4, IsRequired = false)]
        public string LogicalName { get; set; }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        [DataMember(Name = "Attributes", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CrmAttributeCollection Attributes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CrmEntity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CrmEntity();
            coreModelObject.Id = this.Id;
            coreModelObject.CrmEntityName = this.CrmEntityName;
            coreModelObject.CrmLogicalName = this.CrmLogicalName;
            coreModelObject.LogicalName = this.LogicalName;
            if (this.Attributes != null)
            {
                coreModelObject.Attributes = new DalsaTix.Core.Model.Integration.CrmAttributeCollection();
                this.Attributes.ConvertCollectionToCoreModel(coreModelObject.Attributes);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CrmEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.CrmEntityName = coreModelObject.CrmEntityName;
            this.CrmLogicalName = coreModelObject.CrmLogicalName;
            this.LogicalName = coreModelObject.LogicalName;
            if (coreModelObject.Attributes != null)
            {
                this.Attributes = new Agility.Sdk.Model.Integration.CrmAttributeCollection();
                this.Attributes.ConvertFromCoreModel(coreModelObject.Attributes);
            }
        }
    }
}
