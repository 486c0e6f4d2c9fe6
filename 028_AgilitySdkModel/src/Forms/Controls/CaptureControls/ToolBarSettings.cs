namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CaptureControls.ToolBarSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ToolBarSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.CaptureControls.ToolBarSettings>
    {
        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.CaptureControls.ToolBarSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CaptureControls.ToolBarSettings();
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.CaptureControls.ToolBarSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }
}
