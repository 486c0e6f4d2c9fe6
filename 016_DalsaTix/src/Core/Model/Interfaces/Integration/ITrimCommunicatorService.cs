/*
 * Declares the WCF service contract for a TRIM RM communicator. It covers checking data set and
 * file plan ids, creating folders, adding, checking in, checking out and listing documents, and
 * reading metadata and record types. Every operation takes a dataSetId. It comes first except in
 * ListDocuments, ListFolders, ListFilePlans, ViewDocInBrowser and GetDocumentStream. ListDocuments
 * pairs each optional search criterion with a boolean flag placed just before it.
 */
using System;
using DalsaTix.Core.Model.Integration;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    ///// <summary>
    ///// Service Contract that defines the Communicator service for TRIM RM service
    ///// </summary>
    [ServiceContract]
    public interface ITrimCommunicatorService
    {
        [OperationContract]
        bool IsValidDataSetId(string dataSetId);
        [OperationContract]
        bool IsValidFilePlan(string dataSetId, string filePlan);
        [OperationContract]
        string CreateFolder(string dataSetId, string filePlan, string mainFolder, string folderTitle, string folderRecordType, DocumentFieldCollection metadata, bool ignoreMetadataUpdateFailures);
        [OperationContract]
        string AddDocument(string dataSetId, string filePlan, string folderTitle, string documentName, Byte[] documentContents, string documentTitle, bool declareAsRecord, string documentRecordType, DocumentFieldCollection metadata, bool ignoreMetadataUpdateFailures);
        /// <summary>
        /// CheckinDocument orders its parameters differently from AddDocument: isCheckin and
        /// uriValue follow metadata, and documentRecordType moves near the end. Callers should not
        /// reuse AddDocument's argument order.
        /// </summary>
        [OperationContract]
        bool CheckinDocument(string dataSetId, string filePlan, string folderTitle, string documentName, Byte[] documentContents, string documentTitle, bool declareAsRecord, DocumentFieldCollection metadata, bool isCheckin, string uriValue, string documentRecordType, bool ignoreMetadataUpdateFailures);
        /// <summary>
        /// The date bounds are non-nullable DateTime values, so they must be passed even when
        /// useDateRange is false.
        /// </summary>
        [OperationContract]
        FilePlanCollection ListDocuments(string classificationName, string folderPath, bool useDateRange, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo, bool userSearchCriteriaDocumentMetadata, DocumentFieldCollection searchCriteriaDocumentMetadata, bool userSearchCriteriaTitle, string searchCriteriaTitle, bool userSearchCriteriaDocumentType, string searchCriteriaDocumentType, bool userSearchCriteriaAuthor, string searchCriteriaAuthor, bool userSearchCriteriaContent, string searchCriteriaContent, string dataSetId);
        [OperationContract]
        FolderPlanCollection ListFolders(string classificationName, string dataSetId);
        /// <summary>
        /// Takes and returns IntegrationEventCategory types, so a returned category can be passed
        /// back in as parentCategory.
        /// </summary>
        [OperationContract]
        IntegrationEventCategoryCollection ListFilePlans(IntegrationEventCategory parentCategory, string filePlan, string dataSetId); 
        [OperationContract]
        IntegrationDataCollection GetMetadata(string dataSetId, string recordType);
        [OperationContract]
        String ViewDocInBrowser(int recordId, string dataSetId);
        /// <summary>
        /// Document operations identify a record in different ways: an int here and in
        /// ViewDocInBrowser, a uriValue string in CheckoutDocument, and a record number with titles
        /// in GetCheckoutDocUri and IsDocCheckedOut.
        /// </summary>
        [OperationContract]
        TrimDocument GetDocumentStream(int documentUniqueIdentifier, string dataSetId);
        [OperationContract]
        TrimDocument GetCheckoutDocUri(string dataSetId, string classificationValue, string folderTitle, string recordNumber, string docTitle);

        [OperationContract]
        TrimDocument CheckoutDocument(string dataSetId, bool isCheckout, string checkoutLocation, string uriValue, string location, string documentTitle, string folderTitle);
        /// <summary>
        /// Returns the same collection type as ListFilePlans.
        /// </summary>
        [OperationContract]
        IntegrationEventCategoryCollection  GetRecordTypes(string dataSetId);
        [OperationContract]
        TrimDocument IsDocCheckedOut(string dataSetId, string classificationValue, string searchRecord, string folderTitle, string filePath, string recordNumber);
    }
}
