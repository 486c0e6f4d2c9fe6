namespace Agility.Sdk.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.AlertDefinition"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AlertDefinition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AlertDefinition : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.AlertDefinition>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the alert condition.
        /// </summary>
        [DataMember(Name = "AlertCondition", Order = 2, IsRequired = false)]
        public string AlertCondition { get; set; }

        /// <summary>
        /// Gets or sets the alert value.
        /// </summary>
        [DataMember(Name = "AlertValue", Order = 3, IsRequired = false)]
        public object AlertValue { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 4, IsRequired = false)]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the create new job.
        /// </summary>
        [DataMember(Name = "CreateNewJob", Order = 5, IsRequired = false)]
        public bool CreateNewJob { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 6, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        [DataMember(Name = "FieldId", Order = 7, IsRequired = false)]
        public string FieldId { get; set; }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        [DataMember(Name = "Frequency", Order = 8, IsRequired = false)]
        public short Frequency { get; set; }

        /// <summary>
        /// Gets or sets the function.
        /// </summary>
        [DataMember(Name = "Function", Order = 9, IsRequired = false)]
        public short Function { get; set; }

        /// <summary>
        /// Gets or sets the generated sql.
        /// </summary>
        [DataMember(Name = "GeneratedSql", Order = 10, IsRequired = false)]
        public string GeneratedSql { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 11, IsRequired = false)]
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified by id.
        /// </summary>
        [DataMember(Name = "LastModifiedById", Order = 12, IsRequired = false)]
        public string LastModifiedById { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 13, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 14, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 15, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the process category id.
        /// </summary>
        [DataMember(Name = "ProcessCategoryId", Order = 16, IsRequired = false)]
        public string ProcessCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 17, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the event definition identity.
        /// </summary>
        [DataMember(Name = "EventDefinitionIdentity", Order = 18, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity EventDefinitionIdentity { get; set; }

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        [DataMember(Name = "EventId", Order = 19, IsRequired = false)]
        public string EventId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessEvents.AlertDefinition ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessEvents.AlertDefinition();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.AlertCondition = this.AlertCondition;
            coreModelObject.AlertValue = this.AlertValue;
            coreModelObject.CategoryId = this.CategoryId;
            coreModelObject.CreateNewJob = this.CreateNewJob;
            coreModelObject.Description = this.Description;
            coreModelObject.FieldId = this.FieldId;
            coreModelObject.Frequency = this.Frequency;
            coreModelObject.Function = this.Function;
            coreModelObject.GeneratedSql = this.GeneratedSql;
            coreModelObject.LastModifiedBy = this.LastModifiedBy;
            coreModelObject.LastModifiedById = this.LastModifiedById;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.Name = this.Name;
            coreModelObject.Id = this.Id;
            coreModelObject.ProcessCategoryId = this.ProcessCategoryId;
            coreModelObject.ProcessId = this.ProcessId;
            if (this.EventDefinitionIdentity != null)
            {
                coreModelObject.EventDefinitionIdentity = this.EventDefinitionIdentity.ConvertToCoreModel();
            }
            coreModelObject.EventId = this.EventId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.AlertDefinition coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.AlertCondition = coreModelObject.AlertCondition;
            this.AlertValue = coreModelObject.AlertValue;
            this.CategoryId = coreModelObject.CategoryId;
            this.CreateNewJob = coreModelObject.CreateNewJob;
            this.Description = coreModelObject.Description;
            this.FieldId = coreModelObject.FieldId;
            this.Frequency = coreModelObject.Frequency;
            this.Function = coreModelObject.Function;
            this.GeneratedSql = coreModelObject.GeneratedSql;
            this.LastModifiedBy = coreModelObject.LastModifiedBy;
            this.LastModifiedById = coreModelObject.LastModifiedById;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            this.ProcessCategoryId = coreModelObject.ProcessCategoryId;
            this.ProcessId = coreModelObject.ProcessId;
            if (coreModelObject.EventDefinitionIdentity != null)
            {
                this.EventDefinitionIdentity = new Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity();
                this.EventDefinitionIdentity.ConvertFromCoreModel(coreModelObject.EventDefinitionIdentity);
            }
            this.EventId = coreModelObject.EventId;
        }
    }
}
