namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ProcessActivitySummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessActivitySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivitySummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ProcessActivitySummary>
    {
        /// <summary>
        /// Gets or sets the process activity identity.
        /// </summary>
        [DataMember(Name = "ProcessActivityIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ProcessActivityIdentity ProcessActivityIdentity { get; set; }

        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 2, IsRequired = false)]
        public Int16 ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the store variable history.
        /// </summary>
        [DataMember(Name = "StoreVariableHistory", Order = 3, IsRequired = false)]
        public bool StoreVariableHistory { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 4, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the activity design time type.
        /// </summary>
        [DataMember(Name = "ActivityDesignTimeType", Order = 5, IsRequired = false)]
        public short ActivityDesignTimeType { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        public Agility.Sdk.Model.Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the output variables.
        /// </summary>
        public Agility.Sdk.Model.Variables.VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the business process settings xml string.
        /// </summary>
        [DataMember(Name = "BusinessProcessSettingsXmlString", Order = 9, IsRequired = false)]
        public string BusinessProcessSettingsXmlString { get; set; }

        /// <summary>
        /// Gets or sets the mFPready.
        /// </summary>
        public Int16 MFPReady { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.ProcessActivitySummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.ProcessActivitySummary();
            if (this.ProcessActivityIdentity != null)
            {
                coreModelObject.ProcessActivityIdentity = this.ProcessActivityIdentity.ConvertToCoreModel();
            }
            coreModelObject.ActivityType = (DalsaTix.Core.Model.Enumerations.ActivityType)this.ActivityType;
            coreModelObject.StoreVariableHistory = this.StoreVariableHistory;
            coreModelObject.AssociatedFile = this.AssociatedFile;
            coreModelObject.ActivityDesignTimeType = this.ActivityDesignTimeType;
            if (this.InputVariables != null)
            {
                coreModelObject.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }
            if (this.OutputVariables != null)
            {
                coreModelObject.OutputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            coreModelObject.BusinessProcessSettingsXmlString = this.BusinessProcessSettingsXmlString;
            coreModelObject.MFPReady = (DalsaTix.Core.Model.Enumerations.MFPReady)this.MFPReady;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ProcessActivitySummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ProcessActivityIdentity != null)
            {
                this.ProcessActivityIdentity = new Agility.Sdk.Model.Activities.ProcessActivityIdentity();
                this.ProcessActivityIdentity.ConvertFromCoreModel(coreModelObject.ProcessActivityIdentity);
            }
            this.ActivityType = (Int16)coreModelObject.ActivityType;
            this.StoreVariableHistory = coreModelObject.StoreVariableHistory;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.ActivityDesignTimeType = coreModelObject.ActivityDesignTimeType;
            if (coreModelObject.InputVariables != null)
            {
                this.InputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }
            if (coreModelObject.OutputVariables != null)
            {
                this.OutputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            this.BusinessProcessSettingsXmlString = coreModelObject.BusinessProcessSettingsXmlString;
            this.MFPReady = (Int16)coreModelObject.MFPReady;
        }
    }
}
