namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.JobListActionItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobListActionItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobListActionItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.JobListActionItem>
    {
        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 1, IsRequired = false)]
        public Int16 ActionType { get; set; }

        /// <summary>
        /// Gets or sets the display.
        /// </summary>
        [DataMember(Name = "Display", Order = 2, IsRequired = false)]
        public bool Display { get; set; }

        /// <summary>
        /// Gets or sets the confirmation message.
        /// </summary>
        [DataMember(Name = "ConfirmationMessage", Order = 3, IsRequired = false)]
        public string ConfirmationMessage { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.JobListActionItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.JobListActionItem();
            coreModelObject.ActionType = (DalsaTix.Core.Model.Enumerations.JobActionType)this.ActionType;
            coreModelObject.Display = this.Display;
            coreModelObject.ConfirmationMessage = this.ConfirmationMessage;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.JobListActionItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActionType = (Int16)coreModelObject.ActionType;
            this.Display = coreModelObject.Display;
            this.ConfirmationMessage = coreModelObject.ConfirmationMessage;
        }
    }
}
