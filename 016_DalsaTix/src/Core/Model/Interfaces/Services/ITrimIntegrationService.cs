/*
 * Declares a WCF service contract for TRIM work: creating folders, adding, checking in and
 * checking out documents, validating data set ids, and reading metadata, documents, record types
 * and folders. Every operation takes a session id first. Folder and document writes, checkout and
 * record type lookup address the target through an IntegrationSiteIdentity. Reads and data set
 * checks address it through a url plus a dataSetId.
 */
using DalsaTix.Core.Model.Integration;
using System;
using System.ServiceModel;


namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface ITrimIntegrationService
    {
        /// <summary>
        /// CreateFolder, AddDocument and CheckIn each carry an ignoreMetadataUpdateFailures flag
        /// beside their DocumentFieldCollection.
        /// </summary>
        [OperationContract]
        string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity,
            string relativePath, string mainfolderTitle, string folderTitle,
            string recordType, DocumentFieldCollection documentFields, bool ignoreMetadataUpdateFailures);

        [OperationContract]
        string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, string relativePath,
            string folderTitle, string filePath, string documentTitle,
            bool declareAsRecord, string recordType, DocumentFieldCollection docFields, bool ignoreMetadataUpdateFailures);

        /// <summary>
        /// Unlike AddDocument, this call takes a record number and a doCheckIn flag, and it has no
        /// record type.
        /// </summary>
        [OperationContract]
        string CheckIn(string sessionId, IntegrationSiteIdentity integrationSiteIdentity,
            string relativePath, string folderTitle, string filePath, string documentTitle,
            bool declareAsRecord, DocumentFieldCollection docFields, bool doCheckIn, string recNumber, bool ignoreMetadataUpdateFailures);

        [OperationContract]
        bool ValidateDataSetId(string sessionId, string url, string dataSetId, bool raiseException);

        [OperationContract]
        IntegrationDataCollection GetMetadata(string sessionId, string url, string dataSetId);

        /// <summary>
        /// DateTime is a value type, so both date bounds must be passed even when useDateRange is
        /// false.
        /// </summary>
        [OperationContract]
        FilePlanCollection GetDocuments(string sessionId, string url, string classificationName, string folderPath, bool useDateRange, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo, DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType, string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId);

        /// <summary>
        /// This identifies the document by an int, where the other operations use strings and
        /// paths.
        /// </summary>
        [OperationContract]
        TrimDocument GetDocument(string sessionId, string url, int uniqueIdentifier, string dataSetId);

        [OperationContract]
        IntegrationEventCategoryCollection GetRecordTypes(string sessionId, IntegrationSiteIdentity siteIdentity);

        /// <summary>
        /// A single isCheckout flag sits on this one operation, and it returns nothing.
        /// </summary>
        [OperationContract]
        void CheckoutDocumentFromTrim(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath,
            string folderTitle, string documentTitle, string checkoutLocation, bool isCheckout, string recordNumber);

        [OperationContract]
        FolderPlanCollection GetFolders(string sessionId, string url, string filePlan, string dataSetId);
    }
}
