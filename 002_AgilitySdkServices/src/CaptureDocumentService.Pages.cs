/*
 * Exposes the page-level operations of the SDK capture document service by forwarding each call to
 * a core capture document service over a channel. Every method follows the same path: validate
 * arguments, build a channel factory in a using block, create a channel, convert SDK model
 * arguments into core model objects, call the matching core operation, and convert any result back
 * into the SDK model. No state is kept between calls, because each method builds and disposes its
 * own factory. Any exception raised inside a method's try block is handed to
 * ExceptionHandler.ProcessExceptionAsFault, and the object it returns is thrown instead.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using System.ServiceModel.Activation;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Document = Agility.Sdk.Model.Capture.Document;
using ReportingData = Agility.Sdk.Model.Capture.ReportingData;
using CoreModels = DalsaTix.Core.Model;
using ICaptureDocumentService = Agility.Sdk.Model.Interfaces.Services.ICaptureDocumentService;
using BinaryData = Agility.Sdk.Model.Capture.BinaryData;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Annotations;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Class implementation for ICaptureDocumentService
    /// </summary>
    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, ICaptureDocumentService
    {

        /// <summary>
        /// Fetches a named binary extension held at document level. GetPageBinaryExtension is the
        /// page-level form and also takes a pageId; otherwise both follow the same flow and return
        /// a converted SDK BinaryData.
        /// </summary>
        public BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            // Created before the try so that the converted result can still be returned after the
            // using block has disposed the factory.
            var binaryData = new BinaryData();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // Both identifiers are checked before any channel factory is built, so a bad
                // argument costs no connection; anything the validators throw lands in the catch
                // below.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                // The factory lives for this one call only and is disposed when the block ends,
                // including when the core call throws; this is why the core result is converted
                // inside the block.
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    // Convert Model to Core Model
                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    // A null reportingData is replaced by a default-constructed core
                    // ReportingData, so the core call gets an empty reporting object rather than
                    // null. The same pattern appears in every method here that takes reporting
                    // data.
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the CoreService
                    var rtn = captureDocumentService.GetBinaryExtension(sessionId, reportingDataCore, documentId, name);
                    // ConvertFromCoreModel fills the BinaryData created above in place rather than
                    // returning a new object.
                    binaryData.ConvertFromCoreModel(rtn);
                }
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault returns the exception to raise, and throwing it here
                // replaces the original exception for the caller; every method in this class ends
                // with this same catch.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return binaryData;
        }


        /// <summary>
        /// Reads page property values for the pages and properties named in
        /// pagePropertyIdentityValues. Unlike most getters here, it can return null instead of an
        /// empty collection.
        /// </summary>
        public PagePropertiesCollection GetPagePropertyValues(string sessionId, string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues)
        {
            // Stays null unless the core service returns a collection. For example, a null core
            // result makes this method return null, while GetRejectedPages returns an empty
            // RejectedPages in the same situation.
            PagePropertiesCollection coll = null;
            // The target is created up front because ConvertCollectionToCoreModel fills a supplied
            // collection rather than returning one.
            var pagePropertiesIdentityCollectionCore = new CoreModels.Capture.PagePropertiesIdentityCollection();

            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pagePropertyIdentityValues", pagePropertyIdentityValues);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    //Convert Page properties identity values to CoreModel
                    if (pagePropertyIdentityValues != null)
                    {
                        pagePropertyIdentityValues.ConvertCollectionToCoreModel(pagePropertiesIdentityCollectionCore);
                    }

                    // Call the CoreService                   
                    var rtn = captureDocumentService.GetPagePropertyValues(sessionId, documentId, pagePropertiesIdentityCollectionCore);

                    // Only a non-null core result produces an SDK collection; the conversion fills
                    // the new collection in place.
                    if (rtn != null)
                    {
                        coll = new PagePropertiesCollection();
                        coll.ConvertFromCoreModel(rtn);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return coll;
        }

        /// <summary>
        /// Adds a page to a document from a file path at insertIndex, passing any runtime fields
        /// and reporting data along to the core service.
        /// </summary>
        public void CreatePage(string sessionId, ReportingData reportingData, string documentId, 
                               RuntimeFieldCollection runtimeFields, string filePath, int insertIndex)
        {
            // Create Core model based runtimeFields 
            CoreModels.Capture.RuntimeFieldCollection runtimeFieldsCore = new CoreModels.Capture.RuntimeFieldCollection();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // insertIndex goes through ValidateNumberForNegative before the call; filePath is
                // not validated here and is forwarded as given.
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    // A null runtimeFields is accepted: the empty core collection created before
                    // the try is sent in its place.
                    if (runtimeFields != null)                    
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeFieldsCore);
                    }

                    CoreModels.Capture.ReportingData reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }
                    // The runtime field collection passed here is never null, because it starts as
                    // a new core instance even when runtimeFields is null.
                    captureDocumentService.CreatePage(sessionId, reportingDataCore, documentId, runtimeFieldsCore, filePath, insertIndex);                    
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same flow as CreatePage, except that the page content arrives as a byte array with its
        /// MIME type instead of a file path.
        /// </summary>
        public void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId, 
                                          RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex, string mimeType)
        {
            // Create Core model based runtimeFields 
            CoreModels.Capture.RuntimeFieldCollection runtimeFieldsCore = new CoreModels.Capture.RuntimeFieldCollection();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeFieldsCore);
                    }

                    CoreModels.Capture.ReportingData reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }
                    // From this entry point the last argument of the core call is always false;
                    // data and mimeType are forwarded without being validated here.
                    captureDocumentService.CreatePageUsingStream(sessionId, reportingDataCore, documentId, runtimeFieldsCore, data, insertIndex, mimeType, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same flow as CreatePage, except that the new page is described by a JSON string for a
        /// page snippet rectangle, which is forwarded to the core service without being parsed or
        /// checked here.
        /// </summary>
        public void CreatePageFromSnippetRectangle(string sessionId, ReportingData reportingData, string documentId, 
                                                   RuntimeFieldCollection runtimeFields, string pageSnippetRectangleJson, int insertIndex)
        {
            // Create Core model based runtimeFields 
            CoreModels.Capture.RuntimeFieldCollection runtimeFieldsCore = new CoreModels.Capture.RuntimeFieldCollection();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeFieldsCore);
                    }

                    CoreModels.Capture.ReportingData reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }
                    captureDocumentService.CreatePageFromSnippetRectangle(sessionId, reportingDataCore, documentId, runtimeFieldsCore, pageSnippetRectangleJson, insertIndex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// To update page attributes
        /// </summary>
        public void UpdatePages(string sessionId, ReportingData reportingData, string docId,
                                PageData2Collection pageData2Collection)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("docId", docId);
                // This null check has to run before the next line reads pageData2Collection.Count,
                // which would otherwise dereference null before the validator is reached.
                ArgumentValidator.ValidateForNotNull("pageData2Collection", pageData2Collection);
                // ValidateCountGreaterThanZero receives the count, so an empty collection is
                // checked here rather than being sent to the core service.
                ArgumentValidator.ValidateCountGreaterThanZero("pageData2Collection", pageData2Collection.Count);
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    var pageDataCoreCollection = new CoreModels.Capture.PageDataCollection();
                    // Converts the PageData2 items into the core PageDataCollection type; there is
                    // no null guard because the checks above cover a null collection.
                    pageData2Collection.ConvertCollectionToCoreModel(pageDataCoreCollection);

                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call Core service for updating the Page attributes
                    captureDocumentService.UpdatePages(sessionId, reportingDataCore, docId, pageDataCoreCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Forwards a reject request for the pages at the given indexes of a document; the reason
        /// string is passed through without validation.
        /// </summary>
        public void RejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes, string reason)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    // The core index collection always exists, so the core call receives an empty
                    // collection rather than null even if no indexes are copied in.
                    var pageIndexesCore = new CoreModels.Capture.PageIndexCollection();
                    if (pageIndexes != null)
                    {
                        pageIndexes.ConvertCollectionToCoreModel(pageIndexesCore);
                    }
                    captureDocumentService.RejectPages(sessionId, documentId, pageIndexesCore, reason);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Counterpart of RejectPages for the same kind of page index collection; it takes no
        /// reason and no reporting data.
        /// </summary>
        public void UnrejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    var pageIndexesCore = new CoreModels.Capture.PageIndexCollection();
                    if (pageIndexes != null)
                    {
                        pageIndexes.ConvertCollectionToCoreModel(pageIndexesCore);
                    }
                    captureDocumentService.UnrejectPages(sessionId, documentId, pageIndexesCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the document's rejected pages as an SDK RejectedPages object, which stays empty
        /// when the core service returns null.
        /// </summary>
        public RejectedPages GetRejectedPages(string sessionId, string documentId)
        {
            var rejectedPages = new RejectedPages();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // The channel is not stored in a variable because only this single core call
                    // is made on it.
                    var rtn = captureDocumentServiceChannelFactory.CreateChannel().GetRejectedPages(sessionId, documentId);

                    if (rtn != null)
                    {
                        rejectedPages.ConvertFromCoreModel(rtn);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }           
            return rejectedPages;
        }
        
        /// <summary>
        /// Forwards deletion of the pages at the given indexes of a document, together with
        /// reporting data, to the core service.
        /// </summary>
        public void DeletePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    // Unlike RejectPages, the conversion below has no null guard of its own and
                    // relies on the ValidateForNotNull call above for pageIndexes.
                    var pageIndexesCore = new CoreModels.Capture.PageIndexCollection();

                    // COnvert Model to Core Model
                    pageIndexes.ConvertCollectionToCoreModel(pageIndexesCore);

                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the CoreService
                    captureDocumentService.DeletePages(sessionId, reportingDataCore, documentId, pageIndexesCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        public void MovePages(string sessionId, ReportingData reportingData, string documentId, string toDocumentId, PageIndexCollection pageIndexes, int insertIndex)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    // As in DeletePages, the conversion below relies on the validation above for a
                    // non-null pageIndexes.
                    var pageIndexesCore = new CoreModels.Capture.PageIndexCollection();

                    // COnvert Model to Core Model
                    pageIndexes.ConvertCollectionToCoreModel(pageIndexesCore);

                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the CoreService
                    captureDocumentService.MovePages(sessionId, reportingDataCore, documentId, toDocumentId, pageIndexesCore, insertIndex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        
        /// <summary>
        /// Looks up the summary of one page. The core operation takes a capture object rather than
        /// a bare document id, so documentId is wrapped first.
        /// </summary>
        public PageSummary GetPageSummary(string sessionId, string documentId, string pageId)
        {
            var pageSummary = new PageSummary();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // Only DocumentId is set on the CaptureObject; all of its other members keep
                    // their default values.
                    var captureObject = new CoreModels.Capture.CaptureObject { DocumentId = documentId };
                    var rtn = captureDocumentServiceChannelFactory.CreateChannel().GetPageSummary(sessionId, captureObject, pageId);
                    pageSummary.ConvertFromCoreModel(rtn);
                    // Returning inside the using block still works: the value is produced first,
                    // and the factory is disposed as the method leaves.
                    return pageSummary;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sends a word collection and a rectangle given by top, left, height and width to the core
        /// service and returns the words it sends back. No argument is validated here.
        /// </summary>
        public WordCollection GetWordsInRectangle(string sessionId, WordCollection words, int top, int left, int height, int width)
        {
            try
            {
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    var coll = new WordCollection();
                    var wordsCore = new CoreModels.Capture.WordCollection();
                    // When words is null no core call is made and an empty WordCollection is
                    // returned; for example, passing null with a rectangle of 0, 0, 100, 100
                    // yields an empty collection.
                    if (words != null)
                    {
                        words.ConvertCollectionToCoreModel(wordsCore);
                        var rtn = captureDocumentService.GetWordsInRectangle(sessionId, wordsCore, top, left, height, width);
                        // A null core result also leaves the returned collection empty, so this
                        // method returns a non-null collection whenever it returns normally.
                        if (rtn != null)
                        {
                            coll.ConvertFromCoreModel(rtn);
                        }
                    }
                    return coll;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Forwards a collection of word updates for one page of a document, together with
        /// reporting data, to the core service.
        /// </summary>
        public void UpdateWords(string sessionId, ReportingData reportingData, string documentId, 
                                string pageId, WordUpdateCollection wordUpdates)
        {
            // Created before the try, so the target collection exists before validation runs and
            // is filled only once the channel is up.
            var wordsCore = new CoreModels.Capture.WordUpdateCollection();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
                ArgumentValidator.ValidateForNotNull("wordUpdates", wordUpdates);

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    if (wordUpdates != null)
                    {
                        wordUpdates.ConvertCollectionToCoreModel(wordsCore);
                    }
                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the CoreService
                    captureDocumentService.UpdateWords(sessionId, reportingDataCore, documentId, pageId, wordsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the document's annotations by calling the core GetAnnotations with its third
        /// argument set to false.
        /// </summary>
        public AnnotationDataCollection GetAnnotations(string sessionId, string documentId)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                var coll = new AnnotationDataCollection();

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var rtn = captureDocumentServiceChannelFactory.CreateChannel().GetAnnotations(sessionId, documentId, false);
                    // The collection is filled in place and returned from inside the using block,
                    // before the factory is disposed.
                    coll.ConvertFromCoreModel(rtn);
                    return coll;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public AnnotationDataCollection GetAnnotations2(string sessionId, string documentId)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                var coll = new AnnotationDataCollection();

                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // The only difference from GetAnnotations is this true flag passed to the same
                    // core operation.
                    var rtn = captureDocumentServiceChannelFactory.CreateChannel().GetAnnotations(sessionId, documentId, true);
                    coll.ConvertFromCoreModel(rtn);
                    return coll;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stores a named binary payload and its MIME type against one page of a document. All five
        /// values are validated before any channel is opened. GetPageBinaryExtension is the
        /// matching read and takes the same documentId, pageId and name.
        /// </summary>
        public void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name,
                                            string mimeType, byte[] data)
        {
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
                ArgumentValidator.ValidateForNotNull("data", data);
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the core method
                    captureDocumentService.SavePageBinaryExtension(sessionId, reportingDataCore,
                                                                   documentId, pageId, name, mimeType, data);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Page-level counterpart of GetBinaryExtension: the extra pageId is validated and
        /// forwarded, and the converted result is returned after the using block.
        /// </summary>
        public BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name)
        {
            var binaryData = new BinaryData();
            try
            {
                // Validations
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                using (var captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                    // Convert Model to Core Model
                    var reportingDataCore = new CoreModels.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataCore = reportingData.ConvertToCoreModel();
                    }

                    // Call the CoreService
                    var rtn = captureDocumentService.GetPageBinaryExtension(sessionId, reportingDataCore, documentId, pageId, name);
                    // Fills the BinaryData created before the try, which is then returned after
                    // the factory has been disposed.
                    binaryData.ConvertFromCoreModel(rtn);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return binaryData;
        }

    }
}
