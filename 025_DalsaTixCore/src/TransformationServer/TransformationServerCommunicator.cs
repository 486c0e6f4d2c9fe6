/*
 * Gives the rest of the application one gateway for calling a remote transformation service over
 * WCF, covering image processing, device separation, capture activities, fuzzy search, OCR,
 * classification and extraction training, and publishing. Each public method wraps its call in
 * PerformExecutionWithExceptionHandling, which loops until the call succeeds or ProcessException
 * throws; inside the loop PerformServiceCall opens a channel factory, invokes the service and
 * closes the factory. The endpoint comes from GetTransformationServerInstance, which asks a core
 * server or tenant service once and caches the result in transformationServerInfo.
 * ProcessException may replace or clear that cached server, so the next attempt talks to another
 * instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.QuickClassification;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using InMemoryContext = Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;

namespace DalsaTix.Core.TransformationServer
{
    using TransformationServer = DalsaTix.Core.Model.Server.TransformationServer;
    using Action = System.Action;
    using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
    using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;

    /// <summary>
    /// A single instance keeps the chosen server and the first failure of a retry sequence in
    /// fields, so the server picked for one call is reused by every later call on the same instance
    /// until error handling replaces or clears it.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class TransformationServerCommunicator
    {
        /// <summary>
        /// Upper bound on failed calls before giving up on service faults, and on busy-server
        /// retries when no alternative server is found; the check is "callCount &gt; 3", so the
        /// fourth failure is the one that aborts.
        /// </summary>
        private const int TransformationServerFaultRetryCount = 3;
        /// <summary>
        /// From the fourth communication failure on, each further failure also drops the cached
        /// server so the next attempt asks for a fresh one.
        /// </summary>
        private const int CommunicationFaultRetryCount = 3;

        /// <summary>
        /// Built once in the constructor; its Code is sent as the first argument of every service
        /// operation.
        /// </summary>
        private readonly TenantIdentity tenantIdentity;
        /// <summary>
        /// Cached server shared by all calls on this instance; null means the next
        /// GetTransformationServerInstance call will look one up, and the error handling may
        /// overwrite or clear it between retries.
        /// </summary>
        private TransformationServer transformationServerInfo;
        /// <summary>
        /// Format string whose only placeholder is the port; used only when a caller asks for the
        /// service on the local machine.
        /// </summary>
        private const string localServiceUrl = "net.tcp://localhost:{0}/TransformationServerExternalService";
        /// <summary>
        /// Holds the exception seen on the first attempt so that, when service-fault retries run
        /// out, the user error reports the original failure rather than the last one.
        /// </summary>
        private System.Exception firstException;

        public TransformationServerCommunicator()
        {
            // The tenant code is read from global settings once, so a change to that setting after
            // construction does not affect this instance.
            this.tenantIdentity = new TenantIdentity { Code = GlobalSettings.GetTenantCode() };
        }

        /// <summary>
        /// Serializes the optional scan profile and separation profile to XML before the retry
        /// loop, so retries resend the same strings; a null profile is sent as null, and the server
        /// is looked up with default arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "needed")]
        public void PerformDeviceSeparation(ScanVrsProfile scanVrsProfile, SeparationProfile separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId)
        {
            // Thumbnail generation and TIFF conversion are always switched on for separation,
            // unlike ProcessDocument where TIFF conversion is up to the caller.
            string vrsSettings = scanVrsProfile == null ? null : XmlConverter.ConvertToXml(new ImageProcessingRuntimeActivitySettings { ScanVrsProfile = scanVrsProfile, ConvertPageImagesToTiff = true, GenerateImageThumbnails = true });
            string separationProfileXml = separationProfile == null ? null : XmlConverter.ConvertToXml(separationProfile);

            // Uses the Any action, so service faults are retried up to three times instead of
            // failing at once as Quick actions do, and any error code falls back to the general
            // service-failure code.
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        p.PerformDeviceSeparation(tenantIdentity.Code, ApplicationSettings.EnvironmentName, vrsSettings, separationProfileXml, classificationGroupIdentity, folderId);
                    },
                    GetTransformationServerInstance());

            }, TransformationServerAction.Any);
        }

        /// <summary>
        /// Sends image processing settings for one document; the sync type picks the kind of server
        /// node and also marks the settings string when it is QC.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "needed")]
        [SuppressMessage("Microsoft.Usage", "CA1801", Justification = "documentId will be used later and suppression will be removed")]
        public void ProcessDocument(ScanVrsProfile scanVrsProfile, bool convertPageImagesToTiff, string documentId, ExtractionBehaviorType pdfTextExtractionMode = ExtractionBehaviorType.Disable, string pdfTextWordSeparationChars = "", TransServerNodeSyncType transServerNodeSyncType = TransServerNodeSyncType.Distributed, bool savePagePdfData = false)
        {
            // The ternary binds looser than "+", so the "__QC___" suffix is appended only to a
            // real XML string; with a null profile the whole value stays null, for example (null
            // profile, QC) gives null, while (profile, QC) gives the XML followed by "__QC___".
            string imageProcessingSettings = scanVrsProfile == null ? null : XmlConverter.ConvertToXml(new ImageProcessingRuntimeActivitySettings
            {
                ScanVrsProfile = scanVrsProfile,
                ConvertPageImagesToTiff = convertPageImagesToTiff,
                GenerateImageThumbnails = true,
                PdfTextExtractionMode = pdfTextExtractionMode,
                PdfTextWordSeparationChars = pdfTextWordSeparationChars,
                SavePagePdfData = savePagePdfData
            }) + (transServerNodeSyncType == TransServerNodeSyncType.QC ? "__QC___" : string.Empty);

            // The server sync type is passed only to the lookup, so it matters only when no server
            // is cached yet; a cached server is reused whatever node type was asked for.
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        p.ImageProcessDocument(tenantIdentity.Code, ApplicationSettings.EnvironmentName, imageProcessingSettings, documentId);
                    },
                    GetTransformationServerInstance(false, transServerNodeSyncType));

            }, TransformationServerAction.Any);
        }

        /// <summary>
        /// Rejects a null activity before logging and runs the push under the PushActivity action,
        /// whose local and remote failures map to dedicated error codes.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        public void ExecuteCaptureActivity(JobActivity jobActivity)
        {
            if (jobActivity == null)
            {
                throw new ArgumentNullException("jobActivity");
            }

            Logger.LogMessage("Executing push activity for job: " + jobActivity.JobId, LogCategory.Trace);
            PerformExecutionWithExceptionHandling(() => InternalExecuteCaptureActivity(jobActivity), TransformationServerAction.PushActivity);
        }

        /// <summary>
        /// Rewrites the search words of the query using the fuzzy database before the search, so
        /// the query object passed in is changed for the caller too.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        public SearchResult GetSearchResultsFromLocalFuzzyDatabase(FuzzyDatabaseIdentity databaseIdentity, FuzzyDatabase fuzzyDatabase, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            if (documentTypeIdentity == null)
            {
                throw new ArgumentNullException("documentTypeIdentity");
            }

            // This runs outside the retry loop, so any exception thrown here reaches the caller
            // directly and is not retried.
            var fuzzySearchStringHelper = new FuzzySearchStringHelper();
            fuzzySearchStringHelper.UpdateSearchWords(fuzzyDatabase, query);

            Logger.LogMessage("Executing fuzzy search call for document type identity: " + documentTypeIdentity.Id, LogCategory.Trace);
            SearchResult mainResult = null;

            PerformExecutionWithExceptionHandling(
                () =>
                {
                    mainResult = this.PerformLocalFuzzySearch(databaseIdentity, query, documentTypeIdentity);
                }, TransformationServerAction.FuzzySearch);

            // A failed or empty search never returns null; when the service returns null an empty
            // SearchResult is created instead.
            return mainResult ?? (mainResult = new SearchResult());
        }

        /// <summary>
        /// Runs as a Quick action against a QC node, so service faults fail at once; a null result
        /// from the service becomes an empty collection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public StringCollection GetBarcodeTypes()
        {
            StringCollection barcodeTypes = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        barcodeTypes = p.GetBarcodeTypes(tenantIdentity.Code, ApplicationSettings.EnvironmentName);
                    },
                    GetTransformationServerInstance(false, TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return barcodeTypes ?? new StringCollection();
        }

        /// <summary>
        /// Uses the local server only when cloud OCR mode is on and no server is cached yet; the
        /// result is never null, for the same reason as in GetBarcodeTypes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public StringCollection GetRecognitionLanguages()
        {
            StringCollection recognitionLanguages = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        recognitionLanguages = p.GetRecognitionLanguages(tenantIdentity.Code, ApplicationSettings.EnvironmentName);
                    },
                    GetTransformationServerInstance(ApplicationSettings.IsInCloudOCRMode, TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return recognitionLanguages ?? new StringCollection();
        }

        /// <summary>
        /// Quick action on a QC node; unlike the string lookups, a null result from the service is
        /// passed through to the caller unchanged.
        /// </summary>
        public ClassificationTrainingResultCollection AnalyzeClassificationQuality(string sessionId, CaptureSolution captureSolution)
        {
            ClassificationTrainingResultCollection classificationTrainingResults = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        classificationTrainingResults = p.AnalyzeClassificationQuality(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, captureSolution);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            // When this line runs, the loop has ended with a successful call, because every
            // failure path in ProcessException either throws or leads to another attempt.
            return classificationTrainingResults;
        }

        /// <summary>
        /// Same pattern as AnalyzeClassificationQuality but for quick classification data; the
        /// result may be null if the service returns null.
        /// </summary>
        public ClassificationTrainingResultCollection AnalyzeQuickClassificationQuality2(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            ClassificationTrainingResultCollection classificationTrainingResults = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        classificationTrainingResults = p.AnalyzeQuickClassificationQuality2(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, quickClassificationInfo);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return classificationTrainingResults;
        }

        /// <summary>
        /// Trains on the given document types and returns extraction results from the service, or
        /// null if it returns none.
        /// </summary>
        public ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string projectId, DocumentTypeCollection documentTypes)
        {
            ExtractionTrainingResultCollection extractionTrainingResult = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        extractionTrainingResult = p.TrainAndExtract(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, projectId, documentTypes);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return extractionTrainingResult;
        }

        /// <summary>
        /// Fire-and-forget style Quick call; success means only that the service call returned
        /// without a fault.
        /// </summary>
        public void PublishProject(string sessionId, CaptureSolution captureSolution, string projectId)
        {
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        p.PublishProject(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, captureSolution, projectId);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);
        }

        /// <summary>
        /// Returns false only if the service itself reports false, since an error makes
        /// ProcessException throw or retry rather than leave the initial value.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sessionId")]
        public bool IsTransformationServerInstanceAvailable(string sessionId)
        {
            bool transformationServerIstanceAvailable = false;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        transformationServerIstanceAvailable = p.IsTransformationServerInstanceAvailable(tenantIdentity.Code, ApplicationSettings.EnvironmentName);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return transformationServerIstanceAvailable;
        }

        /// <summary>
        /// Runs OCR on a document with an explicitly chosen provider and language on a QC node.
        /// </summary>
        public void RecognizeDocument(string language, OCRProvider ocrProvider, string documentId)
        {
            PerformExecutionWithExceptionHandling(() =>
            {
                    PerformServiceCall(
                        p =>
                    {
                        p.RecognizeDocumentWithProvider(tenantIdentity.Code, ApplicationSettings.EnvironmentName, language, ocrProvider, documentId);
                         },
                        GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);
        }

        /// <summary>
        /// Runs OCR using the classification group's default profile instead of an explicit
        /// provider.
        /// </summary>
        public void RecognizeDocumentWithDefaultProfile(string classificationGroupId, string documentId)
        {
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                p =>
                {
                    p.RecognizeDocumentWithDefaultProfile(tenantIdentity.Code, ApplicationSettings.EnvironmentName, classificationGroupId, documentId);
                },
                GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);
        }

        /// <summary>
        /// Returns what the service sends back for the uploaded training documents, which may be
        /// null.
        /// </summary>
        public DocumentTypeCollection UploadClassificationTrainingDocuments(string destinationFolderId, string classificationGroupId, DocumentTypeCollection peerDocumentTypes)
        {
            DocumentTypeCollection classificationTrainingDocuments = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        classificationTrainingDocuments = p.UploadClassificationTrainingDocuments(tenantIdentity.Code, ApplicationSettings.EnvironmentName, destinationFolderId, classificationGroupId, peerDocumentTypes);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return classificationTrainingDocuments;
        }

        /// <summary>
        /// The status is passed through as a short without being checked here.
        /// </summary>
        public void PublishQuickClassificationProject(string sessionId, QuickClassificationInfo quickClassificationInfo, short status)
        {
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                     p.PublishQuickClassificationProject(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, quickClassificationInfo, status);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));
            }, TransformationServerAction.Quick);
        }

        /// <summary>
        /// Returns the accuracy value from the service; the initial 0 is returned only if the
        /// service itself returns 0.
        /// </summary>
        public double BenchmarkQuickClassificationProject(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            double accuracyPercent = 0;
            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        accuracyPercent = p.BenchmarkQuickClassificationProject(tenantIdentity.Code, ApplicationSettings.EnvironmentName, sessionId, quickClassificationInfo);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));
            }, TransformationServerAction.Quick);

            return accuracyPercent;
        }

        /// <summary>
        /// Queues a document for quick-capture processing on a QC node.
        /// </summary>
        public void QuickCaptureQueueDocumentProcessing(string documentId)
        {
            PerformExecutionWithExceptionHandling(() =>
            {
                    PerformServiceCall(
                        p =>
                        {
                            p.QuickCaptureQueueDocumentProcessing(tenantIdentity.Code, ApplicationSettings.EnvironmentName, documentId);
                        },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);
        }

        /// <summary>
        /// Unlike most lookups here it uses the Any action and default lookup arguments, so service
        /// faults are retried.
        /// </summary>
        public string GetNarrativeText(string documentId)
        {
            string narrativeText = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                    PerformServiceCall(
                        p =>
                        {
                            narrativeText = p.GetNarrativeText(tenantIdentity.Code, ApplicationSettings.EnvironmentName, documentId);
                        },
                    GetTransformationServerInstance());

            }, TransformationServerAction.Any);

            return narrativeText;
        }

        /// <summary>
        /// Quick call on a QC node; may return null if the service does.
        /// </summary>
        public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes()
        {
            PredefinedDocumentTypeCollection predefinedDocumentTypeCollection = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                    PerformServiceCall(
                        p =>
                        {
                            predefinedDocumentTypeCollection = p.GetPredefinedDocumentTypes(tenantIdentity.Code, ApplicationSettings.EnvironmentName);
                        },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return predefinedDocumentTypeCollection;
        }

        /// <summary>
        /// Classifies the test documents against the given solution on the service and returns its
        /// results as is.
        /// </summary>
        public ClassificationTestResultCollection TestClassification(CaptureSolution captureSolution, CaptureDocumentCollection testDocuments)
        {
            ClassificationTestResultCollection classificationTestResults = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                    {
                        classificationTestResults = p.TestClassification(tenantIdentity.Code, ApplicationSettings.EnvironmentName, captureSolution, testDocuments);
                    },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return classificationTestResults;
        }

        /// <summary>
        /// Extraction counterpart of TestClassification, run for a single document type.
        /// </summary>
        public DocumentTrainAndExtractResultCollection TestExtraction(DocumentType documentType, CaptureDocumentCollection testDocuments)
        {
            DocumentTrainAndExtractResultCollection documentTrainAndExtractResults = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                    PerformServiceCall(
                        p =>
                        {
                            documentTrainAndExtractResults = p.TestExtraction(tenantIdentity.Code, ApplicationSettings.EnvironmentName, documentType, testDocuments);
                        },
                    GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return documentTrainAndExtractResults;
        }

        /// <summary>
        /// Asks the service to detect tables in one stored document; the result may be null.
        /// </summary>
        public DocumentTrainAndExtractResult DetectTables(string documentId)
        {
            DocumentTrainAndExtractResult result = null;

            PerformExecutionWithExceptionHandling(() =>
            {
                PerformServiceCall(
                    p =>
                {
                    result = p.DetectTables(tenantIdentity.Code, ApplicationSettings.EnvironmentName, documentId);
                },
                GetTransformationServerInstance(transServerNodeSyncType: TransServerNodeSyncType.QC));

            }, TransformationServerAction.Quick);

            return result;
        }

        /// <summary>
        /// Chooses between two push styles depending on whether the SDK document services are in
        /// memory: in-memory folder data must travel with the request and come back, while other
        /// services only need the activity itself.
        /// </summary>
        private void InternalExecuteCaptureActivity(JobActivity jobActivity)
        {
            string tenantCode = ApplicationSettings.EnvironmentName;
            // The services object is disposed when the push finishes, including after Deserialize
            // has copied the results back into it.
            using (ISdkService activitiesDocumentServices = CaptureDsUtility.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(new CommonInfo(), new byte[0]), false))
            {
                // The "as" cast yields null for any other implementation, which sends control to
                // the plain push below.
                IDocumentServicesInMemory inMemoryDocumentsServices = activitiesDocumentServices as IDocumentServicesInMemory;
                if (inMemoryDocumentsServices != null)
                {
                    // Serialized before the call so the remote side works on a snapshot of the
                    // in-memory folders.
                    var serializedInputFolderData = inMemoryDocumentsServices.Serialize();
                    InMemoryContext.SerializedFolderData serializedOutputFolderData = null;
                    // The local server is used for RTTS deployments, but only when no server is
                    // cached yet.
                    PerformServiceCall(
                        p =>
                        {
                            serializedOutputFolderData = p.PushInMemoryActivityForExecution(tenantIdentity.Code, tenantCode, jobActivity, serializedInputFolderData);
                        },
                        GetTransformationServerInstance(ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment));

                    // A null reply leaves the in-memory folders as they were instead of clearing
                    // them.
                    if (serializedOutputFolderData != null)
                    {
                        inMemoryDocumentsServices.Deserialize(serializedOutputFolderData, null);
                    }
                }
                else
                {
                    // Without in-memory services the activity is pushed alone, and the server is
                    // looked up with default arguments.
                    PerformServiceCall(
                        p =>
                        {
                            p.PushActivityForExecution(tenantIdentity.Code, tenantCode, jobActivity);
                        },
                        GetTransformationServerInstance());
                }
            }
        }

        /// <summary>
        /// Runs one fuzzy search call inside the retry loop of
        /// GetSearchResultsFromLocalFuzzyDatabase; its result stays null only if the service
        /// returns null.
        /// </summary>
        private SearchResult PerformLocalFuzzySearch(FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            SearchResult result = null;
            string tenantCode = ApplicationSettings.EnvironmentName;

            PerformServiceCall(p =>
            {
                result = p.SearchFuzzyDatabase(tenantIdentity.Code, tenantCode, databaseIdentity, query, documentTypeIdentity);
            },
            GetTransformationServerInstance());

            return result;
        }

        /// <summary>
        /// Runs the call repeatedly: every exception is passed to ProcessException, which either
        /// throws a user exception that ends the loop or returns, in which case the call is tried
        /// again, possibly against another server it has chosen.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions")]
        private void PerformExecutionWithExceptionHandling(Action methodToCall, TransformationServerAction actionType)
        {
            bool repeat = false;
            int callCount = 0;
            Collection<TransformationServer> usedServers = new Collection<TransformationServer>();

            do
            {
                try
                {
                    // The checked addition throws OverflowException instead of wrapping around,
                    // and that exception is also caught below and passed on as a generic error.
                    callCount = checked(callCount + 1);
                    methodToCall();
                    // Success is the only way out of the loop other than an exception thrown from
                    // ProcessException.
                    repeat = false;
                }
                catch (System.Exception ex)
                {
                    this.ProcessException(actionType, ex, callCount, usedServers);
                    repeat = true;
                }
            } while (repeat);
        }

        /// <summary>
        /// Opens a new channel factory for every call, so a faulted channel from an earlier attempt
        /// is never reused by a retry.
        /// </summary>
        private void PerformServiceCall(Action<ITransformationServerExternalService> methodToCall, TransformationServer server)
        {
            ChannelFactory<ITransformationServerExternalService> channelFactory = null;
            try
            {
                // A malformed endpoint URL makes the Uri constructor throw here, and the exception
                // reaches ProcessException like any other call failure.
                channelFactory = this.CreateTransformationServerExternalServiceChannelFactory(server.EndpointUrl);
                ITransformationServerExternalService svcClient = channelFactory.CreateChannel();
                methodToCall(svcClient);
            }
            finally
            {
                // Closing the factory also closes the channel it created; the close runs even when
                // the call threw.
                try
                {
                    if (channelFactory != null)
                    {
                        channelFactory.Close();
                    }
                }
                catch (CommunicationObjectFaultedException commEx)
                {
                    // Only faulted-object and timeout errors from Close are logged and swallowed,
                    // so they never hide the exception from the call itself; other exceptions from
                    // Close propagate.
                    this.HandleConnectionCloseException(commEx, server.EndpointUrl);
                }
                catch (TimeoutException timeEx)
                {
                    this.HandleConnectionCloseException(timeEx, server.EndpointUrl);
                }
            }
        }

        /// <summary>
        /// Logs the endpoint and message as a warning, then logs the exception itself.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        private void HandleConnectionCloseException(System.Exception ex, string endpointUrl)
        {
            Logger.LogMessage("Cannot close connection to Transformation service: " + endpointUrl + ". " + ex.Message, LogCategory.Warning);
            ExceptionHandler.LogException(ex);
        }

        /// <summary>
        /// Decides per exception type whether to fail now with a user exception or return so that
        /// the loop retries; before returning it may sleep, switch to another server or clear the
        /// cached one.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        private void ProcessException(TransformationServerAction actionType, System.Exception ex, int callCount, Collection<TransformationServer> usedServers)
        {
            // Task-processing faults, and service faults during Quick actions, are functional
            // errors, so they are reported at once without any retry.
            if (ex is FaultException<TaskProcessingFault>
                || (ex is FaultException<TransformationServerFault> && actionType == TransformationServerAction.Quick))
            {
                Logger.LogMessage("Task is processed with functional error: " + ex, LogCategory.Error);
                throw ExceptionHandler.CreateUserException(
                    this.GetActionErrorCode(FailureReason.Remote, actionType),
                    ex,
                    this.GetTransformationServerInstance().EndpointUrl, ex.Message);
            }

            // Custom exception details carry a message meant for the user, which is rethrown as is
            // without an error code or endpoint.
            if (ex is FaultException<CustomExceptionDetail>)
            {
                var detailed = ex as FaultException<CustomExceptionDetail>;
                Logger.LogMessage("User error: " + detailed.Detail.ExceptionDetail.Message, LogCategory.Trace);
                throw ExceptionHandler.CreateUserException(detailed.Detail.ExceptionDetail.Message);
            }

            // Recorded only on the first attempt, so later retries do not overwrite the original
            // cause.
            if (callCount == 1)
            {
                firstException = ex;
            }

            // Delay used by the busy and communication branches; the service-fault branch retries
            // without waiting.
            int retryDelaySeconds = ApplicationSettings.TransformationServerCallRetryTimeoutInSeconds;
            // Service faults in non-Quick actions are retried on the same server: failures 1 to 3
            // return for another attempt, and failure 4 throws using the first exception.
            if (ex is FaultException<TransformationServerFault>)
            {
                Logger.LogMessage("Task is processed with unexpected error: " + ex + "\n Trial# " + Convert.ToString(callCount, CultureInfo.InvariantCulture), LogCategory.Error);
                // The endpoint uses a null-conditional access because the cached server may
                // already have been cleared by an earlier communication failure.
                if (callCount > TransformationServerFaultRetryCount)
                {
                    Logger.LogMessage("Aborting task execution", LogCategory.Error);
                    throw ExceptionHandler.CreateUserException(
                        this.GetActionErrorCode(FailureReason.Remote, actionType),
                        firstException, transformationServerInfo?.EndpointUrl,
                        firstException.Message);
                }
            }
            else if (ex is ServerTooBusyException)
            {
                // A busy server is added to this call's exclusion list so the lookup below returns
                // a different instance if one exists.
                Logger.LogMessage("Server is busy: " + ex + "\n Trial# " + Convert.ToString(callCount, CultureInfo.InvariantCulture), LogCategory.Error);
                // The list lives only for one PerformExecutionWithExceptionHandling call, so
                // excluded servers become eligible again for the next public method call.
                usedServers.Add(this.transformationServerInfo);

                TransformationServer newTransServer = null;
                try
                {
                    // A lookup failure reported as the application's SystemException is treated
                    // like finding no server; other exceptions from the lookup propagate.
                    newTransServer = this.GetTransformationServerInstanceWithExcludeList(usedServers);
                }
                catch (Common.ErrorHandling.SystemException)
                {
                }

                // When a new server was found it is already cached by the lookup, so control falls
                // through to the end and the loop retries on it without waiting.
                if (newTransServer == null)
                {
                    // Without an alternative, the same server is retried after a delay while the
                    // attempt count is 3 or less; the fourth busy reply throws.
                    if (callCount <= TransformationServerFaultRetryCount)
                    {
                        Logger.LogMessage("Repeating with existing server, trial# " + Convert.ToString(callCount, CultureInfo.InvariantCulture), LogCategory.Trace);
                        System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, retryDelaySeconds));
                    }
                    else
                    {
                        var transformationServerEndpointUrl = string.Empty;
                        if (transformationServerInfo != null)
                        {
                            transformationServerEndpointUrl = transformationServerInfo.EndpointUrl;
                        }

                        Logger.LogMessage("Repeating failed", LogCategory.Error);
                        throw ExceptionHandler.CreateUserException(
                            this.GetActionErrorCode(FailureReason.Remote, actionType),
                            ex,
                            transformationServerEndpointUrl,
                            ex.Message);
                    }
                    // Returning here after the delay makes the loop call the same cached server
                    // again.
                    return;
                }
            }
            else if (ex is ChannelTerminatedException
              || ex is EndpointNotFoundException
              || (ex is CommunicationException && !(ex is FaultException)))
            {
                // Connection failures include any non-fault CommunicationException; they are
                // logged as a user exception with the local error code but not thrown, so the call
                // is retried.
                Logger.LogMessage("Connection issues with Transformation Server: " + ex + "\n Trial# " + Convert.ToString(callCount, CultureInfo.InvariantCulture), LogCategory.Error);
                ExceptionHandler.LogException(ExceptionHandler.CreateUserException(
                    this.GetActionErrorCode(FailureReason.Local, actionType),
                    ex,
                    this.GetTransformationServerInstance().EndpointUrl,
                    ex.Message));

                // Example: failures 1 to 3 only wait and retry on the cached server, while failure
                // 4 and later also remove it, so the next attempt looks up a server again.
                if (callCount > CommunicationFaultRetryCount)
                {
                    this.RemoveTransformationServerInstance();
                }

                // Waits the configured delay before every retry in this branch, also after the
                // server was removed.
                System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, retryDelaySeconds));
            }
            else if (ex is TimeoutException)
            {
                // A timeout is logged, then the current server is excluded and another one is
                // requested.
                Logger.LogMessage("Communication with Transformation Server has been timed out: " + ex, LogCategory.Error);
                ExceptionHandler.LogException(ExceptionHandler.CreateUserException(
                    this.GetActionErrorCode(FailureReason.Local, actionType),
                    ex,
                    this.GetTransformationServerInstance().EndpointUrl,
                    ex.Message));

                // Calling the lookup here also fetches a server first if none is cached, so the
                // list always receives an instance.
                usedServers.Add(this.GetTransformationServerInstance()); 
                // A found server replaces the cached one, so the retry goes to it; the lookup uses
                // the default Distributed sync type regardless of the original request.
                if (this.GetTransformationServerInstanceWithExcludeList(usedServers) == null)
                { 
                    var transformationServerEndpointUrl = string.Empty;
                    if (transformationServerInfo != null)
                    {
                        transformationServerEndpointUrl = transformationServerInfo.EndpointUrl;
                    }

                    Logger.LogMessage("No Transformation Server instance was found", LogCategory.Error);
                    throw ExceptionHandler.CreateUserException(
                        this.GetActionErrorCode(FailureReason.Local, actionType),
                        ex,
                        transformationServerEndpointUrl,
                        ex.Message);
                }
            }
            else
            {
                // Any other exception, including unmatched FaultException types and the overflow
                // from the attempt counter, ends the loop with the local error code.
                Logger.LogMessage("Generic error processing task: " + ex, LogCategory.Error);
                var transformationServerEndpointUrl = string.Empty;
                if (transformationServerInfo != null)
                {
                    transformationServerEndpointUrl = transformationServerInfo.EndpointUrl;
                }

                throw ExceptionHandler.CreateUserException(
                    this.GetActionErrorCode(FailureReason.Local, actionType),
                    ex,
                    transformationServerEndpointUrl,
                    ex.Message);
            }
        }

        /// <summary>
        /// Maps failure origin and action to an error code; only PushActivity and FuzzySearch have
        /// specific codes, so Any and Quick actions always get the general service-failure code.
        /// </summary>
        private ErrorCode GetActionErrorCode(FailureReason reason, TransformationServerAction actionType)
        {
            if (reason == FailureReason.Local)
            {
                switch (actionType)
                {
                    case TransformationServerAction.PushActivity:
                        return ErrorCode.Core_TransformationServerCommunicator_LocalServiceFault;

                    case TransformationServerAction.FuzzySearch:
                        return ErrorCode.Core_TransformationServerCommunicator_LocalFuzzySearchFault;
                }
            }
            else if (reason == FailureReason.Remote)
            {
                switch (actionType)
                {
                    case TransformationServerAction.PushActivity:
                        return ErrorCode.Core_TransformationServerCommunicator_RemoteServiceFault;

                    case TransformationServerAction.FuzzySearch:
                        return ErrorCode.Core_TransformationServerCommunicator_RemoteFuzzySearchFault;
                }
            }

            // Also reached for a reason that is neither Local nor Remote.
            return ErrorCode.Core_TransformationServerCommunicator_ServiceFailure;
        }

        private string GetSpnIdentityString(Uri transformationServerExternalServiceUri)
        {
            string machineName = transformationServerExternalServiceUri.Host;
            // With no path segment beyond the root only the "/" remains, so the SPN becomes "/"
            // followed by the host.
            string serviceName = (transformationServerExternalServiceUri.Segments.Length > 1 ? transformationServerExternalServiceUri.Segments[1] : string.Empty) + transformationServerExternalServiceUri.Segments[0];
            string spn = serviceName + machineName;
            return spn;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        private void RemoveTransformationServerInstance()
        {
            if (transformationServerInfo != null)
            {
                Logger.LogMessage("Removing Transformation Server instance from the list: " + transformationServerInfo.EndpointUrl, LogCategory.Warning);
                if (!string.IsNullOrEmpty(transformationServerInfo.ID))
                {
                    if (!ApplicationSettings.IsMultitenantDeployment)
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                        {
                            var serverService = factory.CreateChannel();
                            serverService.RemoveTransformationServerInstance(transformationServerInfo.ID);
                        }
                    }
                    else
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                        {
                            var tenantService = factory.CreateChannel();
                            tenantService.RemoveTransformationServerInstance(transformationServerInfo.ID);
                        }
                    }
                }
            }

            transformationServerInfo = null;
        }

        /// <summary>
        /// Binding and behaviours come from the endpoint configuration named
        /// TransformationServerExternalServiceEndPoint, while the address and SPN identity are
        /// replaced with those of the chosen server.
        /// </summary>
        private ChannelFactory<ITransformationServerExternalService> CreateTransformationServerExternalServiceChannelFactory(string endpointUrl)
        {
            var uri = new Uri(endpointUrl);
            // The SPN identity lets the client authenticate the server by its service principal
            // name instead of the identity in configuration.
            var identity = EndpointIdentity.CreateSpnIdentity(GetSpnIdentityString(uri));
            var endpointAddress = new EndpointAddress(uri, identity);
            // The configuration name must exist in the application's WCF settings, otherwise the
            // ChannelFactory constructor throws.
            return new ChannelFactory<ITransformationServerExternalService>("TransformationServerExternalServiceEndPoint", endpointAddress);
        }

        /// <summary>
        /// Asks the core server service, or the tenant service in multi-tenant deployments, for an
        /// instance not in the exclusion list; a found instance replaces the cached one, while null
        /// leaves the cache unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        private TransformationServer GetTransformationServerInstanceWithExcludeList(Collection<TransformationServer> serversToExclude, TransServerNodeSyncType transServerNodeSyncType = TransServerNodeSyncType.Distributed)
        {
            TransformationServer newServerInstance = null;

            if (!ApplicationSettings.IsMultitenantDeployment)
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    newServerInstance = serverService.GetTransformationServerInstanceWithListToExclude(serversToExclude, transServerNodeSyncType);
                }
            }
            else
            {
                using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    var tenantService = factory.CreateChannel();
                    newServerInstance = tenantService.GetTransformationServerInstanceFromDBWithExcludeList(serversToExclude, transServerNodeSyncType);
                }
            }

            // Callers test the returned value rather than the field, since the field still holds
            // the previous server when nothing new was found.
            if (newServerInstance != null)
            {
                Logger.LogMessage("Another Transformation Server instance found: " + newServerInstance.EndpointUrl, LogCategory.Trace);
                transformationServerInfo = newServerInstance;
            }
            else
            {
                Logger.LogMessage("Another Transformation Server instance not found", LogCategory.Warning);
            }
            return newServerInstance;
        }

        /// <summary>
        /// Returns the cached server, looking one up only when the cache is empty; both parameters
        /// are therefore ignored whenever a server is already cached.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Trace strings")]
        private TransformationServer GetTransformationServerInstance(bool useLocalTransformationServer = false, TransServerNodeSyncType transServerNodeSyncType = default(TransServerNodeSyncType))
        {
            // The lookup happens at most once per cache-empty period, since the fields below fill
            // the cache until error handling clears it.
            if (transformationServerInfo == null)
            {
                Logger.LogMessage("Getting Transformation Server instance", LogCategory.Trace);

                // The local option skips the remote lookup and builds the address from the
                // configured synchronous-processing port.
                if (useLocalTransformationServer)
                {
                    // The port is formatted with the invariant culture so the URL never picks up
                    // locale-specific digit grouping.
                    string serviceEndPointUrl = string.Format(CultureInfo.InvariantCulture, localServiceUrl, ApplicationSettings.TSExternalServicePortForSyncProcessing);
                    // A new random ID is created each time, so a local instance never keeps the
                    // same ID across lookups.
                    transformationServerInfo = new TransformationServer(Guid.NewGuid().ToString(), serviceEndPointUrl);
                }
                else if (!ApplicationSettings.IsMultitenantDeployment)
                {
                    // Single-tenant deployments ask the core server service, passing the requested
                    // node sync type.
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var serverService = factory.CreateChannel();
                        transformationServerInfo = serverService.GetTransformationServerInstance(transServerNodeSyncType);
                    }
                }
                else
                {
                    // Multi-tenant deployments ask the tenant service, which reads the instance
                    // from its database.
                    using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        var serverService = factory.CreateChannel();
                        transformationServerInfo = serverService.GetTransformationServerInstanceFromDB(transServerNodeSyncType);
                    }
                }

                // Dereferences the returned instance, so a null reply from either service throws
                // here, before the instance is returned to the caller.
                Logger.LogMessage("Got Transformation Server instance: " + transformationServerInfo.EndpointUrl, LogCategory.Trace);
            }

            return transformationServerInfo;
        }
    }
}
