using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for perfroming export connector operations
    /// </summary>
    public interface IExportConnectorRepository
    {
        /// <summary>
        /// Gets all the export connectors
        /// </summary>
        /// <returns>Collection of export connectors</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It is Ok")]
        ExportConnectorSummaryCollection GetExportConnectors();

        /// <summary>
        /// Gets a specific export connector
        /// </summary>
        /// <param name="exportConnectorIdentity">Identity of the export connector to retrieve</param>
        /// <returns>ExportConnector if found, otherwise null</returns>
        ExportConnector GetExportConnector(ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// Retrieves list of document types mapped to given connector
        /// </summary>
        /// <param name="processIdentity">Identity of process</param>
        /// <returns>List of DocumentTypeIdentity objects</returns>
        DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves list of mapping summaries
        /// </summary>
        /// <param name="documentTypeIdentity">Document specific identity</param>
        /// <param name="processIdentity">Identity of process</param>
        /// <returns>List of export connector mapping summaries</returns>
        ExportConnectorMappingCollection GetExportConnectorMappings(DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Adds an export connector
        /// </summary>
        /// <param name="exportConnector">export connector</param>
        void AddExportConnector(ExportConnector exportConnector);

        /// <summary>
        /// Updates an existing export connector
        /// </summary>
        /// <param name="exportConnector">connector to update</param>
        void UpdateExportConnector(ExportConnector exportConnector);

        /// <summary>
        /// Deletes the specified export connector
        /// </summary>
        /// <param name="exportConnectorIdentity">Identity of the export connector to delete</param>
        void DeleteExportConnector(ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// Saves the export connector mappings.
        /// </summary>
        /// <param name="mappingCollection">mapping collection</param>
        /// <param name="processIdentity">Identity of process</param>
        /// <param name="currentExportConnectorMappings">Current export connector mappings</param>
        void SaveExportConnectorMappings(ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity, ExportConnectorMappingCollection currentExportConnectorMappings);

        /// <summary>
        /// Gets the export connector configuration to use when connecting to a external connector service
        /// </summary>
        /// <param name="connector">identity of the export connector configuration to retieve</param>
        /// <returns>ExportConnectorConfigurationCollection</returns>
        ExportConnectorConfigurationCollection ExportConnectorConfiguration(ExportConnectorIdentity connector);

        /// <summary>
        /// Deletes export connector mapping
        /// </summary>
        /// <param name="processIdentity">identity of process</param>
        /// <param name="documentTypeIdentity">identity of document</param>
        /// <param name="connectorIdentity">identity of export connector</param>
        void DeleteMapping(ProcessIdentity processIdentity,
            DocumentTypeIdentity documentTypeIdentity,
            ExportConnectorIdentity connectorIdentity);

        /// <summary>
        /// Adds export connector mapping
        /// </summary>
        /// <param name="processIdentity">identity of process</param>
        /// <param name="documentTypeIdentity">identity of document</param>
        /// <param name="connectorIdentity">identity of export connector</param>
        /// <param name="order">sort order for the mapping</param>
        /// <param name="mappingXml">mapping xml</param>
        /// <param name="overwrite">indicates whether the existing mapping must be overwritten or not</param>
        void AddMapping(ProcessIdentity processIdentity,
            DocumentTypeIdentity documentTypeIdentity,
            ExportConnectorIdentity connectorIdentity,
            short order, string mappingXml, bool overwrite);

        /// <summary>
        /// Retrieves mapping data
        /// </summary>
        /// <param name="exportConnectorIdentity">identity of export connector</param>
        /// <returns>Mapping collection for the connector</returns>
        ExportConnectorMappingCollection GetExportConnectorMappings(ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// Gets the export connector mappings
        /// </summary>
        /// <param name="oldSecurityKey">old security key </param>
        /// <returns>returns export connector mappings</returns>
        ExportConnectorMappingForUpgradeCollection GetExportConnectorMappings(string oldSecurityKey);

        /// <summary>
        /// Encrypts the export connector mappings
        /// </summary>
        /// <param name="oldSecurityKey">old security key</param>
        /// <param name="newSecurityKey">new security key</param>
        void EncryptExportConnectorMappings(string oldSecurityKey, string newSecurityKey);
    }
}
