/*
 * Obtains document-services API objects (SDK, thin client, maintenance) from the factory, builds
 * the CommonInfo context objects passed to them, translates between three activity-type
 * enumerations, and converts runtime field collections into the service's field types. Most paths
 * read the ambient CaptureContextData.Current for the batch id, hybrid cache mode, storage key and
 * activity context; GetCurrentContextData turns that ambient state into the ContextData every
 * factory call receives. GetSdkDocumentServices and InitializeInMemorySdkDocumentService also
 * write ContextStorageKey back to that context. So a local in-memory service created by the latter
 * is found again by a later batchless GetSdkDocumentServices call. Each service lookup reads a
 * fresh ConfigurationManager from Web.Config in the output folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using model = DalsaTix.Core.Model;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using FieldProperties = Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties;
using GlobalSettings = DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.Capture
{
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

    /// <summary>
    /// Capture calls utility.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ds", Justification = "ignore")]
    public static class CaptureDsUtility
    {
        /// <summary>
        /// A field identity built from a fixed identifier string, with row and column both -1, the
        /// same values Convert passes for system-property identities.
        /// </summary>
        internal static readonly FieldIdentity TypeXmlIdentity = new FieldIdentity("87CD1C8417224896876BC80C77D21A01", -1, -1);

        #region Capture DS)

        #region (ISdkService)

        /// <summary>
        /// Get the SDK Document Services instance to access SDK API
        /// </summary>
        /// <param name="contextInfo">Common information</param>
        /// <param name="isForImage">Indicates if this is called to get image services.</param>
        /// <returns>Document Services API instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "OK Here")]
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "OK Here")]
        public static ISdkService GetSdkDocumentServices(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo, bool isForImage = false)
        {
            // A new configuration manager is created for every call; see GetConfigurationManager.
            ConfigurationManager configurationManager = GetConfigurationManager();
            CaptureContextData captureCurrentContextData = CaptureContextData.Current;

            // The batch id on contextInfo takes precedence and the ambient one applies only when
            // it is null; an empty string is not replaced by ?? and so leads to the batchless path
            // below. contextInfo is dereferenced without a null check, so it must not be null.
            string batchId = contextInfo.BatchId ?? captureCurrentContextData.BatchId;

            ContextData contextData = GetCurrentContextData();

            // With a batch id the service is bound to that batch, in its image or regular variant,
            // and the ambient hybrid cache mode is passed through.
            if (!string.IsNullOrEmpty(batchId))
            {
                return isForImage
                    ? DocumentServicesFactory.GetSdkDocumentServiceBatchForImage(contextData, batchId, configurationManager, captureCurrentContextData.BatchCacheHybridMode, contextOperator: contextInfo)
                    : DocumentServicesFactory.GetSdkDocumentServiceBatch(contextData, batchId, configurationManager, captureCurrentContextData.BatchCacheHybridMode, contextOperator: contextInfo);
            }

            // Without a batch, the stored storage key is offered to the factory, which looks for a
            // local service under it and may hand back a different key through the ref parameter.
            string storageKey = captureCurrentContextData.ContextStorageKey;
            ISdkService serviceInstance = DocumentServicesFactory.GetLocalSdkDocumentService(contextData, contextInfo, configurationManager, ref storageKey);

            // The possibly updated key is saved to the ambient context only when a local service
            // was found, so later calls reach the same store. Otherwise a non-local SDK service is
            // created and the stored key is left unchanged.
            if (serviceInstance != null)
            {
                captureCurrentContextData.ContextStorageKey = storageKey;
            }
            else
            {
                serviceInstance = DocumentServicesFactory.GetSdkDocumentService(contextData, contextInfo, configurationManager);
            }

            return serviceInstance;
        }

        #endregion (ISdkService)

        #region (IThinClientService)

        /// <summary>
        /// Get ThinClient Service instance to access the ThinClient API.
        /// </summary>
        /// <param name="contextInfo">Common Information</param>
        /// <param name="propertyName">Callers name.</param>
        /// <returns>Document Services API instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "OK here")]
        public static IThinClientService GetThinClientServices(BaseInfo contextInfo, [CallerMemberName] string propertyName = "")
        {
            // CallerMemberName fills propertyName with the calling member's name; it is used only
            // in the error log written when no batch id is available.
            return GetThinClientServicesInternal(contextInfo, false, propertyName);
        }

        /// <summary>
        /// Get ThinClient Service instance to access the ThinClient API.
        /// </summary>
        /// <param name="contextInfo">Common Information</param>
        /// <param name="propertyName">Callers name.</param>
        /// <returns>Document Services API instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "OK here")]
        public static IThinClientService GetThinClientServicesForImage(BaseInfo contextInfo, [CallerMemberName] string propertyName = "")
        {
            // Same as GetThinClientServices but asks the factory for the image variant of the thin
            // client service.
            return GetThinClientServicesInternal(contextInfo, true, propertyName);
        }

        /// <summary>
        /// Gets the thin client services internal.
        /// </summary>
        /// <param name="contextInfo">The context info.</param>
        /// <param name="isForImage">if set to <c>true</c> [is for image].</param>
        /// <param name="propertyName">The calling property name.</param>
        /// <returns>The thin client service interface.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ThinClient", Justification = "ThinClient is a reserved name.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "very special case - must never happen")]
        internal static IThinClientService GetThinClientServicesInternal(BaseInfo contextInfo, bool isForImage = false, string propertyName = "")
        {
            // Unlike GetSdkDocumentServices, a null context is rejected up front with
            // ArgumentNullException.
            if (contextInfo == null)
            {
                throw new ArgumentNullException("contextInfo");
            }

            ConfigurationManager configurationManager = GetConfigurationManager();

            // Same precedence as the SDK path: contextInfo's batch id, or the ambient one only
            // when it is null.
            string batchId = contextInfo.BatchId ?? CaptureContextData.Current.BatchId;

            if (!string.IsNullOrEmpty(batchId))
            {
                // Context data is built only once a batch id is known, since the thin client
                // service is always batch-bound.
                ContextData contextData = GetCurrentContextData();

                return isForImage
                    ? DocumentServicesFactory.GetThinClientServiceForImage(contextData, batchId, configurationManager, CaptureContextData.Current.BatchCacheHybridMode)
                    : DocumentServicesFactory.GetThinClientService(contextData, batchId, configurationManager, CaptureContextData.Current.BatchCacheHybridMode);
            }

            // There is no batchless fallback for the thin client service. A missing or empty batch
            // id is logged with the caller's name and then raised as an ApplicationException
            // carrying the ThinClientBatchIdEmpty message.
            LogTool.LogError("CaptureDsUtility.GetThinClientServices [{0}] : Couldn't initialize ThinClient API due to batch data is missing.", propertyName);
            throw new System.ApplicationException(ErrorStrings.GetErrorString(ErrorCode.ThinClientBatchIdEmpty));
        }

        #endregion (IThinClientService)

        #region DataConversion

        /// <summary>
        /// Build contextInfo
        /// </summary>
        /// <param name="coreCommonInfo">Server Object Common info.</param>
        /// <param name="resourceId">Resource Id.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="processVersion">The process version.</param>
        /// <returns>ContextInfo object</returns>
        public static Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo BuildContextInfo(CommonInfo coreCommonInfo, byte[] resourceId, string processId = "", double processVersion = -1)
        {
            // Throws for a null coreCommonInfo before any field is read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            // The activity type is converted by a C# enum cast, which keeps the underlying numeric
            // value and not the name, so the two enumerations must agree numerically. The activity
            // instance id comes from the ambient activity context, not from coreCommonInfo, so
            // that context must be set or the call fails with NullReferenceException.
            return new Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo(
                (Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType)coreCommonInfo.ActivityType,
                coreCommonInfo.JobId,
                coreCommonInfo.BatchId,
                coreCommonInfo.NodeId,
                coreCommonInfo.EmbeddedProcessCount,
                CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                coreCommonInfo.UserId,
                coreCommonInfo.StationId,
                resourceId,
                processId,
                processVersion);
        }

        /// <summary>
        /// Build contextInfo for a call made on behalf of no session user (an empty resource id).
        /// </summary>
        /// <param name="coreCommonInfo">Server Object Common info.</param>
        /// <returns>ContextInfo object</returns>
        public static Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo BuildContextInfo(CommonInfo coreCommonInfo)
        {
            // An empty resource id array is passed, so the context carries no resource identity.
            return BuildContextInfo(coreCommonInfo, new byte[0]);
        }

        /// <summary>
        /// Builds the context info of a call that creates documents of the document type: the
        /// session's context for the activity, with the type's name template and the name templates
        /// of the folder hierarchy.
        /// </summary>
        public static Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo BuildContextInfo(string sessionId, DalsaTix.Core.Model.Capture.DocumentType documentType,
            IList<string> folderNameTemplates, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType activityType, ReportingData reportingData)
        {
            // Starts from an empty core info, so job, batch and node values stay at their
            // defaults. User, station and reporting settings come from the session and reporting
            // data, and the user's logon state is validated.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo = BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);
            // The caller's activity type overrides whatever the cast in the core overload produced
            // from the empty core info.
            contextInfo.ActivityType = activityType;
            contextInfo.folderNameTemplates = folderNameTemplates;
            // Document name templates are set only when the type has an identity and a non-empty
            // template, keyed by the type's identity id; otherwise the context keeps whatever the
            // base overload left there.
            if (documentType != null && documentType.Identity != null && !string.IsNullOrEmpty(documentType.NameTemplate))
            {
                contextInfo.documentNameTemplates = new Dictionary<string, string> { { documentType.Identity.Id, documentType.NameTemplate } };
            }

            return contextInfo;
        }

        /// <summary>
        /// Converts a ThinClient server activity type into a reporting activity type.
        /// </summary>
        /// <param name="activityType">The activity type.</param>
        /// <returns>A ReportingActivityType type.</returns>
        public static ReportingActivityType ConvertThinClientActivityTypeToReporting(ThinClientActivityType activityType)
        {
            // Undefined becomes PendingBatch and each other listed value maps to its counterpart.
            // Any value not listed throws ArgumentOutOfRangeException, unlike the TaldeRo
            // conversion below.
            switch (activityType)
            {
                case ThinClientActivityType.Undefined:
                    return ReportingActivityType.PendingBatch;
                case ThinClientActivityType.Capture:
                    return ReportingActivityType.Capture;
                case ThinClientActivityType.ValidationActivity:
                    return ReportingActivityType.Validation;
                case ThinClientActivityType.Indexing:
                    return ReportingActivityType.Indexing;
                case ThinClientActivityType.LearningQuestionnaire:
                    return ReportingActivityType.Questionnaire;
                case ThinClientActivityType.Classification:
                    return ReportingActivityType.Classification;
                case ThinClientActivityType.QuestionnaireIndexing:
                    return ReportingActivityType.QuestionnaireIndexing;
            
                default:
                    throw new ArgumentOutOfRangeException("activityType", activityType, null);
            }
        }

        /// <summary>
        /// Converts a TaldeRo server activity type into a reporting activity type.
        /// </summary>
        /// <param name="activityType">The activity type.</param>
        /// <returns>A ReportingActivityType type.</returns>
        public static ReportingActivityType ConvertTaldeRoActivityTypeToReporting(ActivityType activityType)
        {
            // This mapping never throws: Undefined and any value not listed fall back to
            // PendingBatch. Together with ConvertActivityType, for example, Undefined becomes
            // PendingBatch and then PreSubmit.
            switch (activityType)
            {
                case ActivityType.Undefined:
                    return ReportingActivityType.PendingBatch;

                case ActivityType.ValidationTask:
                    return ReportingActivityType.Validation;

                case ActivityType.IndexingTask:
                    return ReportingActivityType.Indexing;

                case ActivityType.QuestionnaireTask:
                    return ReportingActivityType.Questionnaire;

                case ActivityType.ClassificationTask:
                    return ReportingActivityType.Classification;

                case ActivityType.DependantProcessTask:
                    return ReportingActivityType.DependantProcess;

                case ActivityType.ScriptTask:
                    return ReportingActivityType.Script;

                case ActivityType.HumanTaskExternal:
                    return ReportingActivityType.HumanTaskExternal;

                case ActivityType.DataExtractionTask:
                    return ReportingActivityType.DataExtraction;

                case ActivityType.CustomTask:
                    return ReportingActivityType.Custom;

                case ActivityType.DocumentScanTask:
                    return ReportingActivityType.DocumentScan;

                case ActivityType.KtmTask:
                    return ReportingActivityType.KTM;

                default:
                    return ReportingActivityType.PendingBatch;
            }
        }

        /// <summary>
        /// Build contextInfo
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="coreCommonInfo">Server Object Common info.</param>
        /// <param name="reportingData">Current batch reporting data.</param>
        /// <param name="validateLogonState">Indicates if the logon state of the user should be validated (when fetching user name).</param>
        /// <returns>ContextInfo object</returns>
        public static Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo BuildContextInfo(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, bool validateLogonState = true)
        {
            // Builds the base context with an empty resource id; user name and resource id are
            // replaced only when a session id is given.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo = BuildContextInfo(coreCommonInfo, new byte[0]);

            if (!string.IsNullOrEmpty(sessionId))
            {
                // Resolves the session's user, optionally checking the logon state. Its id string
                // is converted to bytes to form the resource id.
                ResourceIdentity userId = CaptureUtility.GetUserId(sessionId, validateLogonState);

                contextInfo.UserId = userId.Name;
                contextInfo.ResourceId = DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(userId.Id);
            }
            
            // Station comes from the reporting data when it names one, otherwise the server name;
            // for example, null reportingData or an empty Station both yield
            // GlobalSettings.ServerName.
            contextInfo.StationId = reportingData != null && !string.IsNullOrEmpty(reportingData.Station) ? reportingData.Station : GlobalSettings.ServerName;

            // The global reporting switch wins: when reporting is globally off the context is
            // always marked disabled, whatever reportingData says.
            if (!GlobalSettings.GetReportingEnabled())
            {
                contextInfo.ReportingDisabled = true;
            }
            else
            {
                // With reporting globally on, the batch's own flag decides, and a null
                // reportingData means reporting stays enabled.
                contextInfo.ReportingDisabled = reportingData != null ? reportingData.IsReportingDisabled : false;
            }

            return contextInfo;
        }

        #endregion DataConversion

        /// <summary>
        /// Converts an AC activity type to a TAS activity type.
        /// </summary>
        /// <param name="activityType">The activity type.</param>
        /// <returns>A TAS activity type.</returns>
        public static Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType ConvertActivityType(ReportingActivityType activityType)
        {
            // Several names differ between the enumerations: PendingBatch becomes PreSubmit,
            // Questionnaire becomes LearningQuestionnaire, DependantProcess becomes Process and
            // Script becomes ScriptTask. Any value not listed throws ArgumentOutOfRangeException.
            // GetCurrentContextData calls this, so an unlisted ambient activity type makes every
            // service lookup throw.
            switch (activityType)
            {
                case ReportingActivityType.Capture:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Capture;
                case ReportingActivityType.Validation:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Validation;
                case ReportingActivityType.Classification:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Classification;
                case ReportingActivityType.Indexing:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Indexing;
                case ReportingActivityType.Questionnaire:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.LearningQuestionnaire;
                case ReportingActivityType.DependantProcess:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Process;
                case ReportingActivityType.QuestionnaireIndexing:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.QuestionnaireIndexing;
                case ReportingActivityType.HumanBatches:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.HumanBatches;
                case ReportingActivityType.Custom:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Custom;
                case ReportingActivityType.Script:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.ScriptTask;
                case ReportingActivityType.PendingBatch:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.PreSubmit;
                case ReportingActivityType.Completed:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Completed;
                case ReportingActivityType.DataExtraction:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.DataExtractionTask;
                case ReportingActivityType.HumanTaskExternal:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.HumanTaskExternal;
                case ReportingActivityType.Suspended:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Suspended;
                case ReportingActivityType.DocumentScan:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.DocumentScanTask;
                case ReportingActivityType.KTM:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.KTM;
                case ReportingActivityType.NoActivity:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity;
                case ReportingActivityType.CreateDoc:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.CreateDoc;
                case ReportingActivityType.CreateFolder:
                    return Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.CreateFolder;
                default:
                    throw new ArgumentOutOfRangeException("activityType", activityType, null);
            }
        }

        #region Utility methods


        /// <summary>
        /// Gets the SDK document maintenance service.
        /// </summary>
        /// <returns>The document services.</returns>
        internal static IMaintenanceService GetSdkDocumentMaintenanceService(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo)
        {
            // Returns the same non-local SDK service that GetSdkDocumentServices falls back to,
            // without any batch id or storage key.
            return DocumentServicesFactory.GetSdkDocumentService(GetCurrentContextData(), contextInfo, GetConfigurationManager());
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ThinClient", Justification = "ThinClient is a reserved name.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "very special case - must never happen")]
        internal static IThinClientService GetThinClientServiceForBatchInitialization(SessionData sessionData)
        {
            // Only the session's batch id is checked; sessionData itself must not be null.
            ConfigurationManager configurationManager = GetConfigurationManager();

            if (!string.IsNullOrEmpty(sessionData.BatchId))
            {
                return DocumentServicesFactory.GetThinClientServiceForBatchInitialization(GetCurrentContextData(), sessionData, configurationManager);
            }

            // A missing or empty batch id raises the same ThinClientBatchIdEmpty error as
            // GetThinClientServicesInternal, but without logging.
            throw new System.ApplicationException(ErrorStrings.GetErrorString(ErrorCode.ThinClientBatchIdEmpty));
        }

        /// <summary>
        /// Initializes the in memory SDK DS.
        /// </summary>
        /// <param name="contextInfo">The context info.</param>
        /// <returns>The SDK service.</returns>
        internal static ISdkService InitializeInMemorySdkDocumentService(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo)
        {
            // Creates a new configuration manager for this call, as GetSdkDocumentServices does.
            ConfigurationManager configurationManager = GetConfigurationManager();

            string storageKey;
            // The factory creates the in-memory service and returns the key under which it is
            // stored.
            ISdkService result = DocumentServicesFactory.InitializeInMemorySdkDocumentService(GetCurrentContextData(), contextInfo, configurationManager, out storageKey);

            // The key replaces any earlier one on the ambient context unconditionally. A later
            // batchless GetSdkDocumentServices call passes it to GetLocalSdkDocumentService, so
            // initialization must come first for that lookup to find this service.
            CaptureContextData.Current.ContextStorageKey = storageKey;

            return result;
        }

        /// <summary>
        /// Gets the DS context data from the current capture context data.
        /// </summary>
        /// <returns>The DS context data.</returns>
        internal static ContextData GetCurrentContextData()
        {
            // Reads the ambient session context; it must be set, as its members are accessed
            // without a null check.
            CaptureContextData sessionContext = CaptureContextData.Current;
            TaldeRoActivityContext activityContext = sessionContext.ActivityContext;

            // Reporting context is always present; ReportingEnabled reflects the global setting at
            // the time of each call.
            ContextData contextData = new ContextData
                                          {
                                              ReportingContext =
                                                  new ReportingContextData
                                                      {
                                                          SystemChangeMode =
                                                              sessionContext.ReportingSystemChangeMode,
                                                          ReportingEnabled =
                                                              GlobalSettings.GetReportingEnabled()
                                                      }
                                          };

            // With an activity context, job, node, embedded process count and instance id are
            // copied and the activity type is converted, which throws for a type
            // ConvertActivityType does not list.
            if (activityContext != null)
            {
                contextData.Activity = new ActivityContextData
                                           {
                                               JobId = activityContext.JobId,
                                               NodeId = activityContext.NodeId,
                                               EmbeddedProcessCount = activityContext.EmbeddedProcessCount,
                                               ActivityType = ConvertActivityType(activityContext.ActivityType),
                                               ActivityInstanceId = CaptureContextData.Current.ActivityContext.ActivityInstanceId
                                           };

                // The classification group is copied only when the activity has one; otherwise the
                // property is left unset.
                ClassificationGroupContext classificationGroup = activityContext.ClassificationGroup;
                if (classificationGroup != null)
                {
                    contextData.Activity.ClassificationGroup = new ClassificationGroupData
                                                                   {
                                                                       Id = classificationGroup.Id,
                                                                       Version = classificationGroup.Version,
                                                                       Name = classificationGroup.Name,
                                                                       CategoryId = classificationGroup.CategoryId,
                                                                       CategoryName = classificationGroup.CategoryName
                                                                   };
                }
            }
            else
            {
                // Without an activity context the activity is treated as PreSubmit, and its ids
                // stay at their default values.
                contextData.Activity = new ActivityContextData
                                           {
                                               ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.PreSubmit
                                           };
            }

            return contextData;
        }

        /// <summary>
        /// Gets the configuration manager.
        /// </summary>
        /// <returns>The configuration manager.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Better as a method.")]
        internal static ConfigurationManager GetConfigurationManager()
        {
            // The path is a plain concatenation with no separator inserted, so GetOutputFolder
            // must end with a directory separator for Web.Config to be read from inside that
            // folder.
            return new ConfigurationManager(FileAccessor.GetOutputFolder + "Web.Config");
        }

        /// <summary>
        /// Convert model entity to external entity.
        /// </summary>
        /// <param name="runtimeFields">Model entity collection.</param>
        /// <returns>External entity collection.</returns>
        internal static IList<FieldIdentityValuePair> Convert(RuntimeFieldCollection runtimeFields)
        {
            // A null collection yields an empty list, never null.
            List<FieldIdentityValuePair> fieldIdentityValuePair = new List<FieldIdentityValuePair>();

            if (runtimeFields != null)
            {
                foreach (RuntimeField runtimeField in runtimeFields)
                {
                    // The field id is preferred and the name is used when the id is null or empty;
                    // row and column are passed through. For example, Id "", Name "Amount", row 2,
                    // column 0 gives FieldIdentity("Amount", 2, 0).
                    FieldIdentity fieldIdentity = new FieldIdentity(
                        string.IsNullOrEmpty(runtimeField.Id) ? runtimeField.Name : runtimeField.Id,
                        runtimeField.TableRow,
                        runtimeField.TableColumn);

                    // Values are paired with their identity in the collection's enumeration order;
                    // duplicates are kept as they come.
                    fieldIdentityValuePair.Add(new FieldIdentityValuePair(fieldIdentity, runtimeField.Value));
                }
            }

            return fieldIdentityValuePair;
        }

        /// <summary>
        /// Convert CC runtime field properties to TC runtime field properties
        /// </summary>
        /// <param name="runtimeFieldProperties">CC runtime field properties</param>
        /// <returns>TC runtime field properties</returns>
        internal static IList<FieldProperties> Convert(FieldPropertiesCollection runtimeFieldProperties)
        {
            // As in the runtime-field overload, a null collection yields an empty list.
            var fieldIdentityValuePairProperties = new List<FieldProperties>();

            if (runtimeFieldProperties != null)
            {
                foreach (model.Capture.FieldProperties fieldProperties in runtimeFieldProperties)
                {
                    // Each item's Identity is dereferenced without a check and must be non-null.
                    RuntimeFieldIdentity cmptimeFieldIdentity = fieldProperties.Identity;

                    // The identity uses the id when it is non-empty, otherwise the name, together
                    // with the field's row and column.
                    var fieldIdentityValuePairPropertyPair = new FieldProperties(
                        string.IsNullOrEmpty(cmptimeFieldIdentity.Id) ? cmptimeFieldIdentity.Name : cmptimeFieldIdentity.Id,
                        cmptimeFieldIdentity.TableRow,
                        cmptimeFieldIdentity.TableColumn);

                    // Each system property becomes a pair keyed by its system field id, or its
                    // name when the id is empty, with row and column fixed at -1.
                    // PropertyCollection must not be null.
                    List<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs = new List<FieldIdentitySystemPropertyPair>();
                    foreach (FieldSystemProperty fieldSystemProperty in fieldProperties.PropertyCollection)
                    {
                        var fieldIdentitySystemPropertyPair = new FieldIdentitySystemPropertyPair(
                            string.IsNullOrEmpty(fieldSystemProperty.SystemFieldIdentity.Id) ? fieldSystemProperty.SystemFieldIdentity.Name : fieldSystemProperty.SystemFieldIdentity.Id,
                            -1,
                            -1,
                            fieldSystemProperty.Value);
                        fieldIdentitySystemPropertyPairs.Add(fieldIdentitySystemPropertyPair);
                    }

                    // The built list replaces the Properties of the new item, even when it is
                    // empty.
                    fieldIdentityValuePairPropertyPair.Properties = fieldIdentitySystemPropertyPairs;

                    fieldIdentityValuePairProperties.Add(fieldIdentityValuePairPropertyPair);
                }
            }

            return fieldIdentityValuePairProperties;
        }

        #endregion Utility methods
    }

    #endregion Capture DS
}
