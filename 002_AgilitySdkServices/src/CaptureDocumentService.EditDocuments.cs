using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Exceptions = DalsaTix.Common.ErrorHandling;
using ICoreCaptureDocumentService = DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;
namespace Agility.Sdk.Services
{
    /// <summary>
    /// This is a WCF (Windows Communication Foundation) service implementation. 
    /// This service implements operations to create new documents and folders. 
    /// It also include document and folder modification (properties, names), deletion, export, archive.
    /// </summary>
    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, ICaptureDocumentService
    {
        #region Public interface methods

        /// <summary>
        /// This method updates the document type of a given document, alerting the system about changes in its classification
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document to be updated</param>
        /// <param name="documentTypeIdentity">identity of the document type the operation should use for updates</param>
        /// <param name="classificationGroupIdentity">the optional data element to update a document's classification information for new classification groups</param>
        public void UpdateDocumentType3(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Validation runs inside the try so that argument errors also come back as service
            // faults and not as raw exceptions.
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                    // The identity object is checked before its Id is read, so a missing identity
                    // fails validation instead of causing a null dereference.
                    ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);
                // Disposing the factory at the end of the using block closes the core channel
                // after each call, so every request opens its own channel.
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity2 = documentTypeIdentity.ConvertToCoreModel();
                    // The classification group is optional; when it is absent, null is passed on
                    // to the core service.
                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentity classificationGroupIdentity1 = classificationGroupIdentity?.ConvertToCoreModel();
                    // A default core ReportingData is created so the core service never receives
                    // null, even when the caller leaves the optional reporting data out.
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    // The caller's reporting data replaces the default only when it is supplied.
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    coreCaptureDocumentService.UpdateDocumentType(sessionId, reportingData2, documentId, documentTypeIdentity2, classificationGroupIdentity1);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a validation failure, is turned into a service fault;
                // the second argument is passed as true at every call site in this class.
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method updates the document type of a given document with a confidence level, alerting the system about changes in its classification
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentId">the unique identifier of the document to be updated</param>
        /// <param name="documentTypeIdentity">identity of the document type the operation should use for updates</param>
        /// <param name="confidenceLevel">a value between 0 and 100, representing the percentage confidence of a document type match or a classification group match</param>
        public void UpdateDocumentTypeWithConfidence(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                    ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity2 = documentTypeIdentity.ConvertToCoreModel();
                    // Reporting data and classification group are passed as null, and
                    // classificationConfident is always true for this overload; the confidence
                    // level is forwarded without a range check.
                    coreCaptureDocumentService.UpdateDocumentTypeWithConfidence(sessionId, null, documentId, documentTypeIdentity2, null, confidenceLevel, true);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method updates the document type of a given document with a confidence level, alerting the system about changes in its classification
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentId">the unique identifier of the document to be updated</param>
        /// <param name="documentTypeIdentity">identity of the document type the operation should use for updates</param>
        /// <param name="confidenceLevel">a value between 0 and 100, representing the percentage confidence of a document type match or a classification group match</param>
        /// <param name="classificationConfident">classification confidence</param>
        public void UpdateDocumentTypeWithConfidence2(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel, bool classificationConfident)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                    ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);
                    // The confidence level must pass the percentage check before any channel is
                    // opened.
                    ArgumentValidator.ValidatePercentage("confidenceLevel", confidenceLevel);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity2 = documentTypeIdentity.ConvertToCoreModel();
                    // This is the same as the shorter overload, except that the caller chooses
                    // classificationConfident and no classification group is sent.
                    coreCaptureDocumentService.UpdateDocumentTypeWithConfidence(sessionId, null, documentId, documentTypeIdentity2, null, confidenceLevel, classificationConfident);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method updates the document type of a given document with a confidence level, alerting the system about changes in its classification
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document to be updated</param>
        /// <param name="documentTypeIdentity">identity of the document type the operation should use for updates</param>
        /// <param name="confidenceLevel">a value between 0 and 100, representing the percentage confidence of a document type match or a classification group match</param>
        /// <param name="classificationConfident">classification confidence</param>
        public void UpdateDocumentTypeWithConfidence3(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel, bool classificationConfident)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                    ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);
                    ArgumentValidator.ValidatePercentage("confidenceLevel", confidenceLevel);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity2 = documentTypeIdentity.ConvertToCoreModel();
                   DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The classification group is always null for this overload; use
                    // UpdateDocumentTypeWithConfidence4 to send one.
                    coreCaptureDocumentService.UpdateDocumentTypeWithConfidence(sessionId, reportingData2, documentId, documentTypeIdentity2, null, confidenceLevel, classificationConfident);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method updates the document type of a given document with a confidence level, alerting the system about changes in its classification
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document to be updated</param>
        /// <param name="documentTypeIdentity">identity of the document type the operation should use for updates</param>
        /// <param name="classificationGroupIdentity">the optional data element to update a document's classification information for new classification groups</param>
        /// <param name="confidenceLevel">a value between 0 and 100, representing the percentage confidence of a document type match or a classification group match</param>
        /// <param name="classificationConfident">classification confidence</param>
        public void UpdateDocumentTypeWithConfidence4(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity, double confidenceLevel, bool classificationConfident)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                    ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);
                    ArgumentValidator.ValidatePercentage("confidenceLevel", confidenceLevel);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity2 = documentTypeIdentity.ConvertToCoreModel();
                    // The group is optional, and null is forwarded when it is missing.
                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentity classificationGroupIdentity1 = classificationGroupIdentity?.ConvertToCoreModel();
                   DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // This is the only confidence overload that forwards a classification group.
                    coreCaptureDocumentService.UpdateDocumentTypeWithConfidence(sessionId, reportingData2, documentId, documentTypeIdentity2, classificationGroupIdentity1, confidenceLevel, classificationConfident);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method merges the given documents.
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentIds">the unique identifiers of the documents to merge</param>
        public void MergeDocuments(string sessionId, StringCollection documentIds)
        {
            try
            {
                    // Only null is rejected; an empty list and duplicate ids are copied through as
                    // they are and left to the core service.
                    ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection documentIds2 = new DalsaTix.Core.Model.StringCollection();
                    // The ids are copied one by one into the core model's collection type, which
                    // is the type the core contract takes; order and duplicates are kept.
                    foreach (string documentId in documentIds)
                    {
                        documentIds2.Add(documentId);
                    }
                    coreCaptureDocumentService.MergeDocuments(sessionId, documentIds2);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// SplitDocument the source document by the starting page into two. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document to split</param>
        /// <param name="pageIndex">the index of the first page in the new document</param>
        /// <returns>the document ID of the new document, which is  started from the page index we input</returns>
        public string SplitDocument(string sessionId, ReportingData reportingData, string documentId, int pageIndex)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    // A pageIndex of zero or less is rejected here, before the core service is
                    // reached, so the lowest index this front end passes on is 1.
                    ArgumentValidator.ValidateCountGreaterThanZero("pageIndex", pageIndex);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The returned id is that of the new document, which starts at pageIndex.
                    return coreCaptureDocumentService.SplitDocument(sessionId, reportingData2, documentId, pageIndex);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// split a document into several new documents in a defined order, with classification of each new document in the same operation
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document to split</param>
        /// <param name="splitDocumentInfoCollection">the list of start indexes with respective page counts to split the document</param>
        /// <returns>collection of new splitted document ids</returns>
        public DocumentIdentityCollection SplitDocumentAndClassify(string sessionId, ReportingData reportingData, string documentId, SplitDocumentInfoCollection splitDocumentInfoCollection)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    // A null split list is rejected, but an empty one is forwarded for the core
                    // service to handle.
                    ArgumentValidator.ValidateForNotNull("splitDocumentInfoCollection", splitDocumentInfoCollection);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    // A default ReportingData is used when the caller supplies none, as in the
                    // other operations.
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2=  new DalsaTix.Core.Model.Capture.ReportingData();
                    DalsaTix.Core.Model.Capture.SplitDocumentInfoCollection splitDocumentInfoCollection2 = new DalsaTix.Core.Model.Capture.SplitDocumentInfoCollection();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The caller's split entries are converted and copied in their given order,
                    // and the core service uses that order to create the new documents.
                    splitDocumentInfoCollection2.AddRange(splitDocumentInfoCollection.ConvertToCoreModel());
                    DalsaTix.Core.Model.Capture.DocumentIdentityCollection documentIdentityCollection = coreCaptureDocumentService.SplitDocumentAndClassify(sessionId, reportingData2, documentId, splitDocumentInfoCollection2);
                    DocumentIdentityCollection documentIdentityCollection2 = new DocumentIdentityCollection();
                    // A null core result is returned as an empty collection, so callers of this
                    // method never receive null on success.
                    if (documentIdentityCollection != null)
                    {
                        documentIdentityCollection2.ConvertFromCoreModel(documentIdentityCollection);
                    }
                    return documentIdentityCollection2;
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method reject document by marking it as rejected
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentId">the unique identifier of the document to reject</param>
        /// <param name="reason">the reason to reject the document</param>
        public void RejectDocument(string sessionId, string documentId, string reason)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    // The reason is passed on without any check, so it may be null or empty.
                    coreCaptureDocumentService.RejectDocument(sessionId, documentId, reason);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// RejectDocuments method marks Documents as rejected. 
        /// Documents cannot be rejected more than once without throwing an exception if the second 
        /// attempt to reject is done by a different user. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentIds">List of document Ids. </param>
        /// <param name="reportingData">The reporting data of the process.</param>
        /// <param name="reason">Reason of rejection.</param>
        public void RejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData, string reason)
        {
            try
            {
                    // An empty list is not rejected here, unlike
                    // UpdateDocumentsProcessingCompleted, so the core service decides what an
                    // empty reject means.
                    ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection documentIds2 = new DalsaTix.Core.Model.StringCollection();
                    foreach (string documentId in documentIds)
                    {
                        documentIds2.Add(documentId);
                    }
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The reason is forwarded unchecked, and the reporting data is always a
                    // non-null object when it reaches the core service.
                    coreCaptureDocumentService.RejectDocuments(sessionId, documentIds2, reportingData2, reason);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// UnrejectDocuments method marks Documents as unrejected. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentIds">List of document Ids. </param>
        /// <param name="reportingData">The reporting data of the process.</param>
        public void UnrejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData)
        {
            try
            {
                    // An empty list is accepted and forwarded, just as in RejectDocuments.
                    ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection documentIds2 = new DalsaTix.Core.Model.StringCollection();
                    foreach (string documentId in documentIds)
                    {
                        documentIds2.Add(documentId);
                    }
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    coreCaptureDocumentService.UnrejectDocuments(sessionId, documentIds2, reportingData2);
                }
            }
            catch (Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method copies a document, does some of its part or include extension to a new document or replaces an empty existing document
        /// if no document id is given.
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="sourceDocumentId">the unique identifier of the document to copy from. </param>
        /// <param name="targetDocumentId">the unique identifier of the document to replace. </param>
        /// <param name="fieldNames">the field names list for copying. </param>
        /// <param name="copyDocumentOptions">the type of document copy see <see cref="CopyDocumentOptions"/> for list of options. </param>
        /// <returns>the document ID of the new document</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public string CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, StringCollection fieldNames, short copyDocumentOptions)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                // Only the source id is checked; a null or empty target id is passed through to
                // the core service as given.
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection fieldNames2 = new DalsaTix.Core.Model.StringCollection();
                    // A null field list is passed on as an empty core collection rather than as
                    // null, so the core service always receives a collection.
                    if (null != fieldNames)
                    {
                        foreach (string fieldName in fieldNames)
                        {
                            fieldNames2.Add(fieldName);
                        }
                    }
                    // The short is cast straight to the core enumeration without a range check, so
                    // any numeric value the caller sends reaches the core service unchanged.
                    DalsaTix.Core.Model.Enumerations.CopyDocumentOptions copyDocumentOptions2 = (DalsaTix.Core.Model.Enumerations.CopyDocumentOptions)copyDocumentOptions;
                    return coreCaptureDocumentService.CopyDocument(sessionId, sourceDocumentId, targetDocumentId, fieldNames2, copyDocumentOptions2);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method creates a new document based on already existing document and adds all the pages from the orignial document.
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentId">the ID of the document used as base document.</param> 
        /// <param name="insertIndex">the index from which the new copy of pages is appended to the new document. 
        /// should be 0 to copy all pages. </param> 
        /// <returns>the document ID of the new document</returns>
        public string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    // insertIndex is not range-checked here, and the documented value that copies
                    // all pages is 0.
                    return coreCaptureDocumentService.CopyDocumentWithPages(sessionId, documentId, insertIndex);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This operation returns in the specified order the documents in a given folder, The caller can specify three 
        /// field names of which the values are used for ordering the documents.
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="folderId">the ID of the folder containing the documents, can not be null</param>
        /// <param name="field1NameForSort">name of the field whose values are used as primary ordering key; if null or empty, documents are not sorted</param>
        /// <param name="field2NameForSort">name of the field whose values are used as 2nd ordering key; if null or empty, only one level of sorting is performed</param>
        /// <param name="field3NameForSort">name of the field whose values are used as 3rd ordering key; if null or empty, only two levels of sorting are performed</param>
        /// <param name="ascending">true to sort in ascending order, false for descending order, will be used for all sorting levels</param>
        /// <returns>the result of the sorting or, if no document was found within the folder, null</returns>
        public DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId, string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending)
        {
            // The result stays null when the core service returns no sort result, which is the
            // documented "no documents found" reply; an exception never reaches this return
            // because the catch block always rethrows.
            DocumentSortResult sortResult = null;
            try
            {
                    // Only the folder id is required; the sort field names may be null or empty,
                    // which the core service reads as fewer sort levels.
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    // The ascending flag applies to every sort level, because only one flag is
                    // passed on.
                    DalsaTix.Core.Model.Capture.DocumentSortResult documentSortResult = coreCaptureDocumentService.GetDocumentsInOrder(sessionId, folderId, field1NameForSort, field2NameForSort, field3NameForSort, ascending);
                    // The result is converted only when the core returns one, so null passes
                    // straight back to the caller instead of becoming an empty result.
                    if (null != documentSortResult)
                    {
                        sortResult = new DocumentSortResult();
                        sortResult.ConvertFromCoreModel(documentSortResult);
                    }
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return sortResult;
        }

        /// <summary>
        /// This operation updates documents to be Processing Completed..
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="documentIds">a list containing the internal unique identifiers of all documents to be updated</param>
        public void UpdateDocumentsProcessingCompleted(string sessionId, StringCollection documentIds)
        {
            try
            {
                    ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                    // Both a null list and an empty list are rejected here, so the core service
                    // always gets at least one id; a null list is caught first so reading Count
                    // cannot throw.
                    ArgumentValidator.ValidateCountGreaterThanZero("documentIds", documentIds.Count);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection documentIds2 = new DalsaTix.Core.Model.StringCollection();
                    foreach (string documentId in documentIds)
                    {
                        documentIds2.Add(documentId);
                    }
                    coreCaptureDocumentService.UpdateDocumentsProcessingCompleted(sessionId, documentIds2);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method assign the document variant to the document.
        /// </summary>
        /// <param name="sessionId">unique identifier for session allocated from StartSession call</param>
        /// <param name="documentId">the document ID of the document</param>
        /// <param name="variantName">The name of the variant which needs to be given to the document</param>
        public void UpdateDocumentVariant(string sessionId, string documentId, string variantName)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    // An empty variant name is rejected, so this method cannot be used to clear a
                    // variant.
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("variantName", variantName);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    coreCaptureDocumentService.UpdateDocumentVariant(sessionId, documentId, variantName);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method returns a Text Document Extension's content by its name. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document containing the extension</param>
        /// <param name="name">the name of the text extension</param>
        /// <returns>the contents of the Text Extension found or an empty string if no matching text extension is found</returns>
        public string GetTextExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            // This starts as an empty string, but it is overwritten by whatever the core service
            // returns, so a null from the core reaches the caller unchanged.
            string textExtension = string.Empty;
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The core's return value is passed back directly, and no empty-string
                    // substitution is made here, unlike GetTextExtensions.
                    textExtension = coreCaptureDocumentService.GetTextExtension(sessionId, reportingData2, documentId, name);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return textExtension;
        }

        /// <summary>
        /// This method returns a list of Text Document Extension's content by their names. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document containing the extensions</param>
        /// <param name="names">the names of the text extensions</param>
        /// <returns>the contents of the Text Extensions found, with an empty string for each text extension that has no content</returns>
        public StringCollection GetTextExtensions(string sessionId, ReportingData reportingData, string documentId, string[] names)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateListForNotNullOrEmpty("names", names);
                // Each name is checked on its own after the list check, so a list such as { "x",
                // "" } fails before any channel is opened, even though the list itself is
                // non-empty.
                foreach (string name in names)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                }
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The names array is passed through as it is, and the core result is then
                    // copied into the SDK collection type.
                    DalsaTix.Core.Model.StringCollection textExtensions = coreCaptureDocumentService.GetTextExtensions(sessionId, reportingData2, documentId, names);
                    StringCollection stringsToReturn = new StringCollection();
                    foreach (string r in textExtensions)
                    {
                        // The core may return null entries, and each one is sent back as an empty
                        // string, so callers get one non-null string per returned entry; for
                        // example, core results of "a", null and "b" come back as "a", "", "b".
                        stringsToReturn.Add(r ?? string.Empty);
                    }
                    return stringsToReturn;
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method saves a Text Document Extension for a document. If an extension with the same name already exists, it overwrites it. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document the extension belongs</param>
        /// <param name="name">the name of the Text Extension to be saved</param>
        /// <param name="text">the text content of the Text Extension</param>
        public void SaveTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, string text)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // The text is not validated, so null or empty text is passed to the core
                    // service, which overwrites any extension with the same name.
                    coreCaptureDocumentService.SaveTextExtension(sessionId, reportingData2, documentId, name, text);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method deletes an extension of a document by it's name. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document containing the extension</param>
        /// <param name="name">the name of the extension</param>
        public void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    // Both the id and the name must be non-empty; what happens when no extension
                    // has that name is left to the core service.
                    coreCaptureDocumentService.DeleteExtension(sessionId, reportingData2, documentId, name);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method saves a Binary Document Extension for a document. If an extension with the same name already exists, it overwrites it. 
        /// </summary>
        /// <param name="sessionId">a reference to the session in which the operation should execute</param>
        /// <param name="reportingData">an optional reference to a ReportingData object carrying session reporting data</param>
        /// <param name="documentId">the unique identifier of the document the extension belongs</param>
        /// <param name="name">the name of the Binary Extension to be saved</param>
        /// <param name="mimeType">the mime type of the extension data</param>
        /// <param name="data">the binary content of the Binary Extension</param>
        public void SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name, string mimeType, byte[] data)
        {
            try
            {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                    // A MIME type is required for binary extensions but has no counterpart for
                    // text extensions.
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
                    // A null data array is rejected, but an empty array is accepted and forwarded.
                    ArgumentValidator.ValidateForNotNull("data", data);
                using (CoreServiceChannelFactory<ICoreCaptureDocumentService> coreCaptureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICoreCaptureDocumentService coreCaptureDocumentService = coreCaptureDocumentServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingData2 = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (null != reportingData)
                    {
                        reportingData2 = reportingData.ConvertToCoreModel();
                    }
                    coreCaptureDocumentService.SaveBinaryExtension(sessionId, reportingData2, documentId, name, mimeType, data);
                }
            }
            catch(Exception ex)
            {
                throw Exceptions.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion
    }
}
