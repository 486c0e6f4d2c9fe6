namespace Agility.Sdk.Model.QuickApps
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.QuickApps.QuickAppSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QuickAppSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppSettings>
    {
        /// <summary>
        /// Gets or sets the allowed processes.
        /// </summary>
        [DataMember(Name = "AllowedProcesses", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.AllowedProcessCollection AllowedProcesses { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.QuickApps.QuickAppSettings();
            if (this.AllowedProcesses != null)
            {
                coreModelObject.AllowedProcesses = new DalsaTix.Core.Model.Processes.AllowedProcessCollection();
                this.AllowedProcesses.ConvertCollectionToCoreModel(coreModelObject.AllowedProcesses);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AllowedProcesses != null)
            {
                this.AllowedProcesses = new Agility.Sdk.Model.Processes.AllowedProcessCollection();
                this.AllowedProcesses.ConvertFromCoreModel(coreModelObject.AllowedProcesses);
            }
        }
    }
}
