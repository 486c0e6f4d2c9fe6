using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region ExportConnectorMappingForUpgrade

    /// <summary>
    /// This class defines a Mapping for upgrade between the process definition and an ExportConnector.
    /// </summary>
    [DataContract]
    public class ExportConnectorMappingForUpgrade
    {
        /// <summary>
        /// Constructs a new instance of ExportConnectorMappingForUpgrade.
        /// </summary>
        public ExportConnectorMappingForUpgrade()
        {
        }

        /// <summary>
        /// Gets or sets the process to which this export connector should be applied
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the document type to which this export connector should be applied
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Defines the instance ID <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorConfiguration.ConnectorInstanceId"/> of the export connector which is to be mapped.
        /// </summary>
        [DataMember]
        public string ConnectorId { get; set; }

        /// <summary>
        /// Gets or sets the settings used during delivery.  These are generally configured
        //     settings that the user establishes up front but can be overridden by settings
        //     set in the system somewhere (likely a process) that can override these settings.
        /// </summary>
        [DataMember]
        public string Settings { get; set; }

        /// <summary>
        /// Gets or sets the order by which delivery should occur.
        /// </summary>
        [DataMember]
        public short Order { get; set; }
    }
    #endregion ExportConnectorMappingForUpgrade

    #region ExportConnectorMappingForUpgrade

    /// <summary>
    /// This class acts as a collection of <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorMappingForUpgrade"/> types used to define different delivery
    /// property settings for different delivery pathway on a process and/or document type basis.
    /// </summary>
    [CollectionDataContract]
    public class ExportConnectorMappingForUpgradeCollection : BaseCollection<ExportConnectorMappingForUpgrade>
    {
        /// <summary>
        /// Constructs a new instance of ExportConnectorMappingForUpgradeCollection.
        /// </summary>
        public ExportConnectorMappingForUpgradeCollection()
        {
        }
    }
    #endregion ExportConnectorMapping
}
