namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.RefreshCaptureFormAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RefreshCaptureFormAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RefreshCaptureFormAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.RefreshCaptureFormAction>
    {
        /// <summary>
        /// Gets or sets the full batch reset.
        /// </summary>
        [DataMember(Name = "FullBatchReset", Order = 1, IsRequired = false)]
        public bool FullBatchReset { get; set; }

        /// <summary>
        /// Gets or sets the treat all refreshed fields as complete.
        /// </summary>
        [DataMember(Name = "TreatAllRefreshedFieldsAsComplete", Order = 2, IsRequired = false)]
        public bool TreatAllRefreshedFieldsAsComplete { get; set; }

        /// <summary>
        /// Gets or sets the disable complete activity prompt.
        /// </summary>
        [DataMember(Name = "DisableCompleteActivityPrompt", Order = 3, IsRequired = false)]
        public bool DisableCompleteActivityPrompt { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormActionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        [DataMember(Name = "Method", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.DotNet.Method Method { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        [DataMember(Name = "Languages", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.EventLanguageCollection Languages { get; set; }

        /// <summary>
        /// Gets or sets the controls.
        /// </summary>
        [DataMember(Name = "Controls", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.ControlIdentityCollection Controls { get; set; }

        /// <summary>
        /// Gets or sets the firing condition.
        /// </summary>
        [DataMember(Name = "FiringCondition", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Forms.ConditionCollection FiringCondition { get; set; }

        /// <summary>
        /// Gets or sets the entity definition id.
        /// </summary>
        [DataMember(Name = "EntityDefinitionId", Order = 10, IsRequired = false)]
        public string EntityDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the single action batch.
        /// </summary>
        [DataMember(Name = "SingleActionBatch", Order = 11, IsRequired = false)]
        public bool SingleActionBatch { get; set; }

        /// <summary>
        /// Gets or sets the is read only.
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 12, IsRequired = false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the is capture.
        /// </summary>
        [DataMember(Name = "IsCapture", Order = 13, IsRequired = false)]
        public bool IsCapture { get; set; }

        /// <summary>
        /// Gets or sets the return outputs without processing.
        /// </summary>
        [DataMember(Name = "ReturnOutputsWithoutProcessing", Order = 14, IsRequired = false)]
        public bool ReturnOutputsWithoutProcessing { get; set; }

        /// <summary>
        /// Gets or sets the exclude from variables deployed form.
        /// </summary>
        [DataMember(Name = "ExcludeFromVariablesDeployedForm", Order = 15, IsRequired = false)]
        public bool ExcludeFromVariablesDeployedForm { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.RefreshCaptureFormAction ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.RefreshCaptureFormAction();
            coreModelObject.FullBatchReset = this.FullBatchReset;
            coreModelObject.TreatAllRefreshedFieldsAsComplete = this.TreatAllRefreshedFieldsAsComplete;
            coreModelObject.DisableCompleteActivityPrompt = this.DisableCompleteActivityPrompt;
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            if (this.Method != null)
            {
                coreModelObject.Method = this.Method.ConvertToCoreModel();
            }
            if (this.Languages != null)
            {
                coreModelObject.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                this.Languages.ConvertCollectionToCoreModel(coreModelObject.Languages);
            }
            if (this.Controls != null)
            {
                coreModelObject.Controls = new DalsaTix.Core.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertCollectionToCoreModel(coreModelObject.Controls);
            }
            if (this.FiringCondition != null)
            {
                coreModelObject.FiringCondition = new DalsaTix.Core.Model.Forms.ConditionCollection();
                this.FiringCondition.ConvertCollectionToCoreModel(coreModelObject.FiringCondition);
            }
            coreModelObject.EntityDefinitionId = this.EntityDefinitionId;
            coreModelObject.SingleActionBatch = this.SingleActionBatch;
            coreModelObject.IsReadOnly = this.IsReadOnly;
            coreModelObject.IsCapture = this.IsCapture;
            coreModelObject.ReturnOutputsWithoutProcessing = this.ReturnOutputsWithoutProcessing;
            coreModelObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.RefreshCaptureFormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FullBatchReset = coreModelObject.FullBatchReset;
            this.TreatAllRefreshedFieldsAsComplete = coreModelObject.TreatAllRefreshedFieldsAsComplete;
            this.DisableCompleteActivityPrompt = coreModelObject.DisableCompleteActivityPrompt;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.FormActionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.Method != null)
            {
                this.Method = new Agility.Sdk.Model.DotNet.Method();
                this.Method.ConvertFromCoreModel(coreModelObject.Method);
            }
            if (coreModelObject.Languages != null)
            {
                this.Languages = new Agility.Sdk.Model.Forms.Events.EventLanguageCollection();
                this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
            }
            if (coreModelObject.Controls != null)
            {
                this.Controls = new Agility.Sdk.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertFromCoreModel(coreModelObject.Controls);
            }
            if (coreModelObject.FiringCondition != null)
            {
                this.FiringCondition = new Agility.Sdk.Model.Forms.ConditionCollection();
                this.FiringCondition.ConvertFromCoreModel(coreModelObject.FiringCondition);
            }
            this.EntityDefinitionId = coreModelObject.EntityDefinitionId;
            this.SingleActionBatch = coreModelObject.SingleActionBatch;
            this.IsReadOnly = coreModelObject.IsReadOnly;
            this.IsCapture = coreModelObject.IsCapture;
            this.ReturnOutputsWithoutProcessing = coreModelObject.ReturnOutputsWithoutProcessing;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
        }
    }
}
