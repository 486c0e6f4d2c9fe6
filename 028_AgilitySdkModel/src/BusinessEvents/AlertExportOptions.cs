namespace Agility.Sdk.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.AlertExportOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AlertExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AlertExportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.AlertExportOptions>
    {
        /// <summary>
        /// Gets or sets the process export options.
        /// </summary>
        [DataMember(Name = "ProcessExportOptions", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessExportOptions ProcessExportOptions { get; set; }

        /// <summary>
        /// Gets or sets the export associated process.
        /// </summary>
        [DataMember(Name = "ExportAssociatedProcess", Order = 2, IsRequired = false)]
        public bool ExportAssociatedProcess { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessEvents.AlertExportOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessEvents.AlertExportOptions();
            if (this.ProcessExportOptions != null)
            {
                coreModelObject.ProcessExportOptions = this.ProcessExportOptions.ConvertToCoreModel();
            }
            coreModelObject.ExportAssociatedProcess = this.ExportAssociatedProcess;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.AlertExportOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ProcessExportOptions != null)
            {
                this.ProcessExportOptions = new Agility.Sdk.Model.Processes.ProcessExportOptions();
                this.ProcessExportOptions.ConvertFromCoreModel(coreModelObject.ProcessExportOptions);
            }
            this.ExportAssociatedProcess = coreModelObject.ExportAssociatedProcess;
        }
    }
}
