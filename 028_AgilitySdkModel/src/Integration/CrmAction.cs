namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CrmAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CrmAction>
    {
        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        [DataMember(Name = "InstanceId", Order = 1, IsRequired = false)]
        public string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        [DataMember(Name = "SiteId", Order = 2, IsRequired = false)]
        public string SiteId { get; set; }

        /// <summary>
        /// Gets or sets the site name.
        /// </summary>
        [DataMember(Name = "SiteName", Order = 3, IsRequired = false)]
        public string SiteName { get; set; }

        /// <summary>
        /// Gets or sets the business unit.
        /// </summary>
        [DataMember(Name = "BusinessUnit", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CrmBusinessUnit BusinessUnit { get; set; }

        /// <summary>
        /// Gets or sets the logical entity name.
        /// </summary>
        [DataMember(Name = "LogicalEntityName", Order = 5, IsRequired = false)]
        public string LogicalEntityName { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        [DataMember(Name = "Action", Order = 6, IsRequired = false)]
        public Int16 Action { get; set; }

        /// <summary>
        /// Gets or sets the crm fields.
        /// </summary>
        [DataMember(Name = "CrmFields", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CrmFieldCollection CrmFields { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CrmAction ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CrmAction();
            coreModelObject.InstanceId = this.InstanceId;
            coreModelObject.SiteId = this.SiteId;
            coreModelObject.SiteName = this.SiteName;
            if (this.BusinessUnit != null)
            {
                coreModelObject.BusinessUnit = this.BusinessUnit.ConvertToCoreModel();
            }
            coreModelObject.LogicalEntityName = this.LogicalEntityName;
            coreModelObject.Action = (DalsaTix.Core.Model.Enumerations.CrmActionType)this.Action;
            if (this.CrmFields != null)
            {
                coreModelObject.CrmFields = new DalsaTix.Core.Model.Integration.CrmFieldCollection();
                this.CrmFields.ConvertCollectionToCoreModel(coreModelObject.CrmFields);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CrmAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.InstanceId = coreModelObject.InstanceId;
            this.SiteId = coreModelObject.SiteId;
            this.SiteName = coreModelObject.SiteName;
            if (coreModelObject.BusinessUnit != null)
            {
                this.BusinessUnit = new Agility.Sdk.Model.Integration.CrmBusinessUnit();
                this.BusinessUnit.ConvertFromCoreModel(coreModelObject.BusinessUnit);
            }
            this.LogicalEntityName = coreModelObject.LogicalEntityName;
            this.Action = (Int16)coreModelObject.Action;
            if (coreModelObject.CrmFields != null)
            {
                this.CrmFields = new Agility.Sdk.Model.Integration.CrmFieldCollection();
                this.CrmFields.ConvertFromCoreModel(coreModelObject.CrmFields);
            }
        }
    }
}
