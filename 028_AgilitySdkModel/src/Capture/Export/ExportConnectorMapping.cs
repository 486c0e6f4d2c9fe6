namespace Agility.Sdk.Model.Capture.Export
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ExportConnectorMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping>
    {
        /// <summary>
        /// Gets or sets the connector identity.
        /// </summary>
        [DataMember(Name = "ConnectorIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Export.ExportConnectorIdentity ConnectorIdentity { get; set; }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        [DataMember(Name = "Settings", Order = 2, IsRequired = false)]
        public string Settings { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        [DataMember(Name = "Order", Order = 3, IsRequired = false)]
        public short Order { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 4, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 5, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the document type id.
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 6, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the document type name.
        /// </summary>
        [DataMember(Name = "DocumentTypeName", Order = 7, IsRequired = false)]
        public string DocumentTypeName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping();
            if (this.ConnectorIdentity != null)
            {
                coreModelObject.ConnectorIdentity = this.ConnectorIdentity.ConvertToCoreModel();
            }
            coreModelObject.Settings = this.Settings;
            coreModelObject.Order = this.Order;
            coreModelObject.ProcessId = this.ProcessId;
            coreModelObject.ProcessName = this.ProcessName;
            coreModelObject.DocumentTypeId = this.DocumentTypeId;
            coreModelObject.DocumentTypeName = this.DocumentTypeName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ConnectorIdentity != null)
            {
                this.ConnectorIdentity = new Agility.Sdk.Model.Capture.Export.ExportConnectorIdentity();
                this.ConnectorIdentity.ConvertFromCoreModel(coreModelObject.ConnectorIdentity);
            }
            this.Settings = coreModelObject.Settings;
            this.Order = coreModelObject.Order;
            this.ProcessId = coreModelObject.ProcessId;
            this.ProcessName = coreModelObject.ProcessName;
            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            this.DocumentTypeName = coreModelObject.DocumentTypeName;
        }
    }
}
