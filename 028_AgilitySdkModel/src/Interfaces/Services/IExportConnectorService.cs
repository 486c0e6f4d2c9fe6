using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Export;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// The export connector service contract for SDK.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.example/agility/services/sdk", Name = "IExportConnectorService")]
    public interface IExportConnectorService
    {
        /// <summary>
        /// This operation executes export connector on a document with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ExportConnectorResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation executes export connector on a document in a job with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>ExportConnectorResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector2(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// This operation executes export connector on a document in a job with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="takePageImageFromRendition">Take page image from rendition.</param>
        /// <param name="pageRenditionNumber">The page rendition number.</param>
        /// <returns>ExportConnectorResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector3(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber);

        /// <summary>
        /// This operation executes export connector on a document in a job with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="takePageImageFromRendition">Take page image from rendition.</param>
        /// <param name="pageRenditionNumber">The page rendition number.</param>
        /// <param name="exportOrder">Order of exportion.</param>
        /// <param name="exportSourceDocument">The export source document.</param>
        /// <param name="exportPageImage">The export page image.</param>
        /// <returns>ExportConnectorResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector4(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage);

        /// <summary>
        /// This operation executes export connector on a document in a job with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="takePageImageFromRendition">Take page image from rendition.</param>
        /// <param name="pageRenditionNumber">The page rendition number.</param>
        /// <param name="exportOrder">Order of exportion.</param>
        /// <param name="exportSourceDocument">The export source document.</param>
        /// <param name="exportPageImage">The export page image.</param>
        /// <param name="markCompleted">Boolean flag indicating if the export should be marked completed after sucess.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector5(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted);

        /// <summary>
        /// This operation executes export connector on a document in a job with the given one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="takePageImageFromRendition">Take page image from rendition.</param>
        /// <param name="pageRenditionNumber">The page rendition number.</param>
        /// <param name="exportOrder">Order of exportion.</param>
        /// <param name="exportSourceDocument">The export source document.</param>
        /// <param name="exportPageImage">The export page image.</param>
        /// <param name="markCompleted">Boolean flag indicating if the export should be marked completed after sucess.</param>
        /// <param name="includeAnnotations">The include annotations.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector6(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted, short includeAnnotations);

        /// <summary>
        /// Executes the export connector.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="exportConnectorInput">The export connector input.</param>
        /// <returns>ExportConnectorResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector7(string sessionId, ExportConnectorInput exportConnectorInput);

        /// <summary>
        /// This operation retrieves configuration of export connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="connector">Export connector identity or class id.</param>
        /// <returns>System.String.</returns>
        [OperationContract]
        string ExportConnectorConfiguration(string sessionId, ExportConnectorIdentity connector);

        /// <summary>
        /// This operation import configuration from Xml data to export connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="xml">Xml data contains configuration.</param>
        /// <param name="overwrite">Whether existing configuration is overwritten.</param>
        [OperationContract]
        void ImportConnectorConfiguration(string sessionId, string xml, bool? overwrite);

        /// <summary>
        /// This operation retrieves available export connectors for current tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>ExportConnectorSummaryCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorSummaryCollection GetExportConnectors(string sessionId);

        /// <summary>
        /// This operation retrieves export connector by export connector Id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportConnectorIdentity">The export connector identity.</param>
        /// <returns>ExportConnector.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnector GetExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// This operation adds export connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportConnector">ExportConnector object.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddExportConnector(string sessionId, ExportConnector exportConnector);


        /// <summary>
        /// This operation updates existing export connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportConnector">ExportConnector object.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExportConnector(string sessionId, ExportConnector exportConnector);


        /// <summary>
        /// This operation deletes export connector.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportConnectorIdentity">The export connector identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity);

        /// <summary>
        /// This operation retrieves docTypes of the connector which is connected to the given process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>DocumentTypeIdentityCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation retrieves docType to load config parameter mapping for given document definition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ExportConnectorMappingCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorMappingCollection GetExportConnectorMappings(string sessionId, DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation save docType to load config parameter mapping for given document definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="mappingCollection">The mapping collection.</param>
        /// <param name="processIdentity">The process identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveExportConnectorMappings(string sessionId, ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation saves docType/Process to load config parameter mapping for the connector, and also updates XML version deployment property collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportConnectorProcessMappings">The export connector process mappings.</param>
        /// <param name="connectorDeploymentProperties">The connector deployment properties parsed from XML.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveExportConnectorMappings2(string sessionId, ExportConnectorProcessMappingCollection exportConnectorProcessMappings, ConnectorDeploymentPropertyCollection connectorDeploymentProperties);

        /// <summary>
        /// This operation retrieves deployment properties for the connector which is connected to the given process.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ConnectorDeploymentPropertyCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConnectorDeploymentPropertyCollection GetProcessDeploymentProperties(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation retrieves docType to load config parameter mapping for connector override level.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="exportConnectorIdentity">The export connector identity.</param>
        /// <returns>
        /// ExportConnectorMappingCollection.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorMappingCollection GetExportConnectorMappings2(string sessionId, ExportConnectorIdentity exportConnectorIdentity);
    }
}
