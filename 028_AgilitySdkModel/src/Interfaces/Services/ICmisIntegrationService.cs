using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Integration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    using StringCollection = Agility.Sdk.Model.Server.StringCollection;
    /// <summary>
    /// Represents the actions that can be performed on integration.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification="ok")]
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
        Name = "ICmisIntegrationService")]
    public interface ICmisIntegrationService
    {
        /// <summary>
        /// Updates the metadata of a document in the repository.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="documentId">The documentId of the reference document.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>document id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType);

        /// <summary>
        /// Updates the metadata of a document in the repository.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="documentId">The documentId of the reference document.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>document id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateMetadata2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType);

        /// <summary>
        /// Uploads the document available in the relative path.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="sourceDocument">Binary representation of the source document.</param>
        /// <param name="relativePath">Repository path of the document to be added into ECM.</param>
        /// <param name="versioningState">Indicates the versioning state.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>document id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType);

        /// <summary>
        /// Uploads the document available in the relative path.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="sourceDocument">Binary representation of the source document.</param>
        /// <param name="relativePath">Repository path of the document to be added into ECM.</param>
        /// <param name="versioningState">Indicates the versioning state.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>document id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType);

        /// <summary>
        /// Uploads the document available in the relative path.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="sourceDocFilePath">Repository path of the source document.</param>
        /// <param name="relativePath">Repository path of the document to be added into ECM.</param>
        /// <param name="versioningState">Indicates the versioning state.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>document id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string sourceDocFilePath, string relativePath, short versioningState, string documentType);

        /// <summary>
        /// Represents the operation of creating a folder in the repository.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="folder">Folder details need to be created in repository.</param>
        /// <returns>Repository id of the folder.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateFolder(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder);


        /// <summary>
        /// Represents the operation of creating a folder in the repository.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="folder">Folder details need to be created in repository.</param>
        /// <returns>Repository id of the folder.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateFolder2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder);

        /// <summary>
        /// Represents the operation of retrieving a document from repository
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="relativePath">Interenal ECM Relative path with the repository and the need to route to save the downloaded document. You will find the address by going to category detail view and selecting Advanced tab. You will find an address like http://localhost/Reportername/AddDocument</param>
        /// <param name="documentName">Document name to be downloaded.</param>
        /// <param name="documentId">The documentId of the reference document. The documentId  is not mandatory. However, if the documentID is provided then it will be used for downloading the document. </param>
        /// <param name="documentSavePath">Local paths on TaldeRo server to save the downloaded document.</param>
        /// <param name="checkout">Whether do you want to checkout the document while downloading. If this option is set as true, document will be checked out and security levels are changed.</param>
        /// <returns>Source document path to local drive where the document has been downloaded.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout);

        /// <summary>
        /// Represents the operation of retrieving a document from repository
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="relativePath">Interenal ECM Relative path with the repository and the need to route to save the downloaded document. You will find the address by going to category detail view and selecting Advanced tab. You will find an address like http://localhost/Reportername/AddDocument</param>
        /// <param name="documentName">Document name to be downloaded.</param>
        /// <param name="documentId">The documentId of the reference document. The documentId  is not mandatory. However, if the documentID is provided then it will be used for downloading the document. </param>
        /// <param name="documentSavePath">Local paths on TaldeRo server to save the downloaded document.</param>
        /// <param name="checkout">Whether do you want to checkout the document while downloading. If this option is set as true, document will be checked out and security levels are changed.</param>
        /// <returns>Source document path to local drive where the document has been downloaded.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocument2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout);

        /// <summary>
        /// Cancels checked-out document
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="pwcCopyId">Private working copy id of the document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelCheckout(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string pwcCopyId);

        /// <summary>
        /// Cancels checked-out document
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="pwcCopyId">Private working copy id of the document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelCheckout2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string pwcCopyId);

        /// <summary>
        /// Check-in the document 
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="pwcCopyId">Private working copy id of the document.</param>
        /// <param name="sourceDocFilePath">Source docuemnt file path.</param>
        /// <param name="checkinComment">Check-in comment for the document,</param>
        /// <param name="majorVersion">It specifies whether to create a major or a minor version on check in.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>It will return versionSeriesCheckedOutID for major versioning and documentID for minor versioning.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "checkin", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Checkin", Justification="ok")]
        [OperationContract]
        string CheckinDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, string sourceDocFilePath, string checkinComment, bool majorVersion, string documentType);

        /// <summary>
        /// Check-in the document, overwriting the source document
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="pwcCopyId">Private working copy id of the document.</param>
        /// <param name="sourceDocument">Binary representation of the source document.</param>
        /// <param name="checkinComment">Check-in comment for the document,</param>
        /// <param name="majorVersion">It specifies whether to create a major or a minor version on check in.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>It will return versionSeriesCheckedOutID for major versioning and documentID for minor versioning.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "checkin", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Checkin", Justification="ok")]
        [OperationContract]
        string CheckinDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType);

        /// <summary>
        /// Check-in the document, overwriting the source document
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="pwcCopyId">Private working copy id of the document.</param>
        /// <param name="sourceDocument">Binary representation of the source document.</param>
        /// <param name="checkinComment">Check-in comment for the document,</param>
        /// <param name="majorVersion">It specifies whether to create a major or a minor version on check in.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>It will return versionSeriesCheckedOutID for major versioning and documentID for minor versioning.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "checkin", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Checkin", Justification="ok")]
        [OperationContract]
        string CheckinDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType);

        /// <summary>
        /// This interface is responsible for searching documents in the external ECM system.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Name of the source adapter with which the activity is associated.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="query">Search criteria.</param>
        /// <returns>List of documents matching the sent parameters are retrived.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection FindDocuments(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string query);

        /// <summary>
        /// Represents the operation of retrieving a list of folder details from repository
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="repositoryFolderIdentity">Repository folder identity.</param>
        /// <param name="getChildren">Indicates whether subfolders also have to be retrived.</param>
        /// <returns> List of folders inside the directory. This method returns all the folders inside the directory,if the input repository path is a directory.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationRepositoryFolderCollection GetRepositoryFolders(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolderIdentity repositoryFolderIdentity, bool getChildren);

        /// <summary>
        /// Represents the operation of collecting the integration data type meta data
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="integrationEvent">Integration event details.</param>
        /// <returns>Integration metadata.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentDataTypeCollection GetIntegrationMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventIdentity2 integrationEvent);

        /// <summary>
        /// This interface is responsible for searching documents in the external ECM system.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Name of the source adapter with which the activity is associated.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="fields">Instances of the ECM List fields and their values.</param>
        /// <param name="query">Search criteria.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>List of documents matching the sent parameters are retrived.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection FindDocuments2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string query, string documentType);

        /// <summary>
        /// Searches documents in the external ECM system using a rule based search criteria.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="searchCriteria">Search criteria</param>
        /// <param name="variables">Variables to be updated with search criteria.</param>
        /// <param name="query">Search criteria.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>list of documents matching the sent parameters</returns>    
        [OperationContract]
        StringCollection FindDocuments3(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, Agility.Sdk.Model.Rules.Rule searchCriteria, VariableValue3Collection variables, string query, string documentType);

        /// <summary>
        /// Searches documents in the external ECM system using a rule based search criteria.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="siteIdentity">Integration Location through which the service is executed.</param>
        /// <param name="list">ECM list from which the category has to be retrived.</param>
        /// <param name="parentCategories">Parent Categories of the ECM list.</param>
        /// <param name="searchCriteria">Search criteria</param>
        /// <param name="variables">Variables to be updated with search criteria.</param>
        /// <param name="query">Search criteria.</param>
        /// <param name="documentType">Specifies the definition of a document, that is, the kind of information it contains and how it is used.</param>
        /// <returns>list of documents matching the sent parameters</returns>    
        [OperationContract]
        StringCollection FindDocuments4(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, Agility.Sdk.Model.Rules.Rule searchCriteria, VariableValue3Collection variables, string query, string documentType);
    }
}
