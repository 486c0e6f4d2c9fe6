using DalsaTix.Core.Model.Capture.Export;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the service contract that is used to communicate with export connector management service.
    /// </summary>
    [ServiceContract]
    public interface IExportConnectorService
    {

        #region Export Connector Management Methods

        /// <summary>
        /// Export and Import export connector methods
        /// </summary>
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="connector">The export connector identity of the configuration to export.</param>
        [OperationContract]
        string ExportConnectorConfiguration(string sessionId, ExportConnectorIdentity connector);

        /// <summary>
        /// Takes connector settings as an XML string, the same form ExportConnectorConfiguration
        /// returns. Because overwrite is nullable, a caller may send no value at all, so the
        /// service must decide what a missing value means. This operation declares no
        /// FaultContract, so CustomExceptionDetail faults are not part of its contract the way they
        /// are for the operations below.
        /// </summary>
        [OperationContract]
        void ImportConnectorConfiguration(string sessionId, string xml, Boolean? overwrite);

        /// <summary>
        /// Returns a collection containing all the export connectors that the user has permission to see.
        /// </summary>        
        /// <param name="sessionId">The session id representing this user.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorSummaryCollection GetExportConnectors(string sessionId);        

        /// <summary>
        /// Returns an export connector definition, its associated export servers and its associated documents.
        /// </summary>   
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnectorIdentity">The export connector identity of the export connector definition to retrieve.</param>         
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnector GetExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// Creates a new export connector.
        /// </summary>   
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnector">The export connector to be created.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddExportConnector(string sessionId, ExportConnector exportConnector);

        /// <summary>
        /// Updates an existing export connector.
        /// </summary>   
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnector">The export connector to be updated</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExportConnector(string sessionId, ExportConnector exportConnector);

        /// <summary>
        /// Deletes an export connector.
        /// </summary>   
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnectorIdentity">The export connector identity of the export connector definition to delete.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// Returns all the document processes and their associated document types.
        /// </summary>
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="processIdentity">The process to retrieve.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(string sessionId, Model.Processes.ProcessIdentity processIdentity);

        /// <summary>
        /// Returns all the export connectors and their associated output data elements based on document type id.
        /// </summary>
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="documentTypeIdentity">The document type to retrieve the mappings for.</param>        
        /// <param name="processIdentity">The process identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorMappingCollection GetExportConnectorMappings(string sessionId, DocumentTypeIdentity documentTypeIdentity, Model.Processes.ProcessIdentity processIdentity);

        /// <summary>
        /// Returns settings for one document type within one process, so the same document type can
        /// carry different settings in different processes. The fully qualified
        /// Model.Capture.DocumentTypeIdentity names the same type as the unqualified
        /// DocumentTypeIdentity used elsewhere in this interface.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorSettings GetExportConnectorSettings(string sessionId, Model.Capture.DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Save the designer output mapping associations.
        /// </summary>        
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="mappingCollection">The document type to export connector mappings to update.</param>        
        /// <param name="processIdentity">The process identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveExportConnectorMappings(string sessionId, ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity);

        /// <summary>
        /// MessageId "4#" points CA1045 at the fifth parameter, counting from zero: sessionId 0,
        /// exportConnectorProcessMappings 1, connectorDeploymentProperties 2, isImport 3,
        /// warningMessages 4. Under WCF a ref parameter travels both ways, so warningMessages is
        /// sent to the service and the version the service leaves is sent back to the caller. That
        /// return trip is how warnings reach the client without the save failing. If parameters are
        /// reordered, the index in MessageId has to change with them. The
        /// rollbackExportConnectorMappings collection goes along in the same call as the new
        /// mappings, and isImport lets one operation serve both interactive saves and imports.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveExportConnectorMappings2(string sessionId, ExportConnectorProcessMappingCollection exportConnectorProcessMappings, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, bool isImport, ref StringCollection warningMessages, ExportConnectorMappingCollection rollbackExportConnectorMappings);

        /// <summary>
        /// Returns the deployment properties for one process as the same collection type that
        /// SaveExportConnectorMappings2 accepts. A client can therefore read the properties here,
        /// edit them and pass them back when saving mappings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConnectorDeploymentPropertyCollection GetProcessDeploymentProperties(string sessionId, ProcessIdentity processIdentity);


        /// <summary>
        /// Retrieves the export connector mappings based on the filters
        /// which is provided by the UI
        /// </summary>
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnectorIdentity">The export connector identity to retrieve the mappings for.</param>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorMappingCollection GetExportConnectorMappings2(string sessionId, ExportConnectorIdentity exportConnectorIdentity);


        #endregion        
    }
}
