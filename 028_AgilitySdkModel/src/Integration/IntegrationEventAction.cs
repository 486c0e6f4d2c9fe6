namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides the data contract for the IntegrationEventAction
    /// </summary>
    [DataContract(Name = "IntegrationEventAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventAction : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationEventAction>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the type of the action.
        /// </summary>
        /// <value>
        /// The type of the action.
        /// </value>
        [DataMember(Name = "ActionType", Order = 2, IsRequired = false)]
        public short ActionType { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        /// <value>
        /// The process identity.
        /// </value>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the init params.
        /// </summary>
        /// <value>
        /// The init params.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params", Justification = "This is valid")]
        [DataMember(Name = "InitParams", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.JobVariableCollection InitParams { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Convert from IntegrationEventAction SimplifiedModel to IntegrationEventAction DataObject.
        /// </summary>
        /// <returns>IntegrationEventAction DataObject</returns>
        public DalsaTix.Core.Model.Integration.IntegrationEventAction ConvertToCoreModel()
        {
            // ProcessIdentity is flattened into ProcessId and ProcessName. ActionType is copied as
            // a raw short.
            CoreModel.Integration.IntegrationEventAction integrationEventAction = new CoreModel.Integration.IntegrationEventAction();

            integrationEventAction.ActionType = this.ActionType;

            // Without a ProcessIdentity, the core ProcessId and ProcessName stay at their
            // defaults.
            if (this.ProcessIdentity != null)
            {
                integrationEventAction.ProcessId = this.ProcessIdentity.Id;
                integrationEventAction.ProcessName = this.ProcessIdentity.Name;
            }

            return integrationEventAction;
        }

        /// <summary>
        /// Convert from IntegrationEventAction DataObject to IntegrationEventAction SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">IntegrationEventAction DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationEventAction coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActionType = coreModelObject.ActionType;

            // A ProcessIdentity is created only when ProcessId is set, so a ProcessName on its own
            // is dropped. With a null ProcessId, the current ProcessIdentity is left as it was.
            if (coreModelObject.ProcessId != null)
            {
                ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                ProcessIdentity.Id = coreModelObject.ProcessId;
                ProcessIdentity.Name = coreModelObject.ProcessName;
            }
        }
    }
}
