/*
 * Resolves capture field ids from names, tracks the lifetime of capture batches, builds the
 * context objects that capture data service calls need, and reads document and folder type
 * configuration with defaults filled in. The field population methods work in two passes. Names
 * are first matched against system fields. Only after a miss is the folder or document loaded and
 * its type's fields searched, and a name that still cannot be found raises a user error. A batch
 * is tracked by a worker task whose id is the batch id: AddBatchTimeoutWorkerTask creates it, and
 * the unload methods complete it or drop it from the in-process session list. The encrypted unload
 * result then feeds the license volume audit. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes below in effect for code analysis.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Threading;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using TableField = DalsaTix.Core.Model.Capture.TableField;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Provides capture configuration
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="static usage")]
    public class CaptureProcessor
    {
        /// <summary>
        /// Capture configuration web.config file
        /// </summary>
        protected const string WebConfig = "Web.Config";

        /// <summary>
        /// Default document type ID
        /// </summary>
        protected const string DefaultDocTypeId = "298D0A0CFE2342A4BB66E240E9E2967D";

        /// <summary>
        /// Default folder type ID
        /// </summary>
        protected const string DefaultFolderTypeId = "0BA56967F1FC42EC89758D4674149019";

        /// <summary>
        /// Gets an instance of the ThinClient ConfigurationManager.
        /// </summary>
        /// <returns>ConfigurationManager instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Better as a method.")]
        public static ConfigurationManager GetConfigurationManager()
        {
            return CaptureDsUtility.GetConfigurationManager();
        }

        /// <summary>
        /// Checks to see if maskAndRedact is allowed for the specified user
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns>Whether maskAndRedact operation is allowed for the specified user</returns>
        public static bool IsMaskAndRedactImagesAllowed(string sessionId)
        {
            // Denial is signalled only by a UserException from validation. It is caught and turned
            // into false, while any other exception type still reaches the caller.
            try
            {
                AclTypeCollection aclTypes = new AclTypeCollection { AclType.PdfRedaction };
                // Checks the PdfRedaction ACL at View permission. The validator may rewrite the
                // ref argument, but sessionId is a by-value parameter, so the caller's string is
                // unchanged.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.View, false, false, true); // will throw UserException if not allowed
                return true;
            }
            catch (UserException)
            {
                // do nothing - return false
            }
            return false;
        }


        /// <summary>
        /// Schedules the expiration task for one batch. The task's id is the batch id, which
        /// UnloadBatch and UnloadExpiredBatch use to complete the same task later.
        /// </summary>
        public static void AddBatchTimeoutWorkerTask(short activityType, string batchId, int batchTimeoutInMinutes)
        {
            WorkerTask task = new WorkerTask
            {
                SystemLevel = false,
                TaskType = WorkerTaskType.CaptureBatchExpiration
            };
            // Adds the timeout to the DueDateTime the new task starts with; for example, 30 moves
            // it 30 minutes later. TimeSpan(0, m, 0) normalises larger values, so 90 becomes 1
            // hour 30 minutes.
            task.DueDateTime += new TimeSpan(0, batchTimeoutInMinutes, 0);
            var taskData = new CaptureBatchWorkerTaskData();
            taskData.ActivityType = activityType;
            // The activity type is stored with the task in its serialized data rather than in the
            // identity, which holds only the batch id.
            task.DataXML = taskData.Serialize();
            task.Identity.Id = batchId;
            ServerWriter serverWriter = new ServerWriter();
            serverWriter.AddWorkerTask(task, false, false);
        }

        /// <summary>
        /// Returns at once. The expiry update runs on a background thread, so the caller gets no
        /// result and sees no failure from the remote call.
        /// </summary>
        public static void UpdateBatchSessionTimeoutAsync(string sessionId, string batchId)
        {
            // at this point the threadpool is not busy, so run on background thread
            ThreadRunner.Run(() =>
            {
                // The new expiry is local time plus the server's configured batch timeout
                // interval. For example, at 10:00 with an interval of 20 minutes it becomes 10:20.
                // It is computed when the background work runs, not when the method is called.
                DateTime newExpiration = DateTime.Now + new TimeSpan(0,
                    GlobalSettings.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins, 0);

                // The channel factory is disposed when the block ends, so each update uses its own
                // factory and channel.
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    serverService.UpdateBatchSessionTimeout(sessionId, batchId, newExpiration);
                }
            });
        }

        /// <summary>
        /// Writes one delete audit entry per id, each carrying that id as its only parameter. Each
        /// non-null list is submitted as its own bulk call, and a null list skips that kind.
        /// Example: documents {"D1","D2"} with null folders give one call with two CaptureDocDelete
        /// entries.
        /// </summary>
        public static void AddAuditEntries(ResourceIdentity resourceIdentity, IEnumerable<string> deletedDocuments, IEnumerable<string> deletedFolders)
        {
            if (deletedDocuments != null)
            {
                //Document
                var auditEntryBulkDataCollection = new AuditEntryBulkDataCollection();
                // AddRange enumerates the Select here, so a lazy source sequence is read once at
                // this point. An empty sequence still produces a bulk call with no entries.
                auditEntryBulkDataCollection.AddRange(deletedDocuments.Select(docId =>
                    new AuditEntryBulkData(AuditEntryType.CaptureDocDelete, resourceIdentity)
                    {
                        Parameters = new object[] { docId }
                    }));
                AuditExecutor.AddAuditEntries(auditEntryBulkDataCollection);
            }
            if (deletedFolders != null)
            {
                //Folder
                var auditEntryBulkDataCollection = new AuditEntryBulkDataCollection();
                // The folder counterpart of the document block above, using the CaptureFolDelete
                // entry type and its own bulk call.
                auditEntryBulkDataCollection.AddRange(deletedFolders.Select(folderId =>
                    new AuditEntryBulkData(AuditEntryType.CaptureFolDelete, resourceIdentity)
                    {
                        Parameters = new object[] { folderId }
                    }));
                AuditExecutor.AddAuditEntries(auditEntryBulkDataCollection);
            }
        }

        /// <summary>
        /// Populates all the common information required for ContextInfo to communicate with Capture DS.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="reportingData">reporting data</param>
        /// <returns></returns>
        public static CommonInfo PopulateCommonInfo(string sessionId, ReportingData reportingData)
        {
            // Starts from an empty core CommonInfo, so only the session and the reporting data
            // shape the returned context.
            var commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            return CaptureDsUtility.BuildContextInfo(sessionId, commonInfo, reportingData);
        }

        /// <summary>
        /// Unloads the batch from shared cache.
        /// </summary>
        /// <param name="sessionId">The sessionId.</param>
        /// <param name="batchId">The batch id.</param>
        /// <param name="sessionState">State of the session.</param>
        /// <param name="jsonData">json serialized active panels state</param>
        public string UnloadBatch(string sessionId, string batchId, SessionState sessionState, string jsonData)
        {
            string unloadBatchResult = null;

            var sessionIdCopy = sessionId;
            var commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo
            {
                BatchId = batchId
            };

            // The service context carries only the batch id from this CommonInfo. The service is
            // disposed after both the unload and its audit have run.
            using (var thinClientService = this.GetThinClientServices(sessionIdCopy, null, commonInfo))
            {
                // Passes the reporting change mode from the current capture context. The returned
                // string is the encrypted result that AddUnloadBatchAudit decrypts.
                unloadBatchResult = thinClientService.UnloadBatch(sessionState, jsonData, CaptureContextData.Current.ReportingSystemChangeMode);
                AddUnloadBatchAudit(unloadBatchResult);
            }

            // Runs only after the unload returns. If the unload throws, the cache deactivation and
            // the task bookkeeping below are both skipped.
            CaptureContextData.Current.DeactivateBatchCache();
            // InProc session state mode indicates that calls are coming from Service Station.  In this scenario do not remove the task now since the session has been removed.
            // The task was stored along with the batch ids in the session.  When the Service Station session ends this will accomplish a similar goal of keeping track of tasks for orphan batches.
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session.Mode == SessionStateMode.InProc)
            {
                // The session list holds tuples whose first item is a batch id. Every tuple for
                // this batch is removed, and a missing entry or one of another type means there is
                // nothing to remove.
                List<Tuple<string, short, string>> batchTasks = HttpContext.Current.Session["BatchIds"] as List<Tuple<string, short, string>>;
                if (batchTasks != null)
                {
                    batchTasks.RemoveAll(t => t.Item1 == batchId);
                }
            }
            else
            {
                //Mark the batchTask as complete
                var serverWriter = new ServerWriter();
                // Only the identity is filled in. Its id is the batch id, which matches the task
                // created by AddBatchTimeoutWorkerTask.
                var workerTask = new WorkerTask
                {
                    Identity = new WorkerTaskIdentity { Id = batchId }
                };
                serverWriter.CompleteWorkerTask(workerTask, null, true);
            }

            // Returned exactly as the service gave it, so callers receive the still-encrypted
            // result.
            return unloadBatchResult;
        }

        /// <summary>
        /// Unloads the batch from shared cache for automatically expired batch.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="sessionState">State of the session.</param>
        /// <param name="jsonData">json serialized active panels state</param>
        /// <param name="activityType"></param>
        public void UnloadExpiredBatch(string batchId, SessionState sessionState, string jsonData, short activityType)
        {
            //Mark the batchTask as complete
            ServerWriter serverWriter = new ServerWriter();
            // The expiration task is completed before any unload work, so it is closed even if the
            // unload below throws.
            WorkerTask workerTask = new WorkerTask
            {
                Identity = new WorkerTaskIdentity { Id = batchId }
            };
            serverWriter.CompleteWorkerTask(workerTask, null, true);

            // Builds the service context by hand from the current activity context instead of a
            // user session. The user is the process's Windows identity and the server name comes
            // from settings. An empty resource id, an empty string and -1 fill the remaining
            // arguments.
            var commonInfoMin = new CommonInfo(
                (ActivityType)activityType,
                CaptureContextData.Current.ActivityContext.JobId,
                batchId,
                CaptureContextData.Current.ActivityContext.NodeId,
                CaptureContextData.Current.ActivityContext.EmbeddedProcessCount,
                CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                WindowsIdentity.GetCurrent().Name,
                GlobalSettings.ServerSettings.ServerName,
                new byte[0],
                string.Empty,
                -1);

            // SDK batches take a separate path: orphans for the batch id are removed through the
            // SDK document service, and the method returns. No unload and no license audit happen
            // for them.
            if (activityType == (short)ActivityType.SDK)
            {
                // The SDK service context gets an empty batch id, because the batch id is passed
                // to RemoveSessionOrphans directly.
                var commonInfo = new Model.Capture.CommonInfo { BatchId = string.Empty };
                var sdkInterfaceCommonInfo = CaptureDsUtility.BuildContextInfo(commonInfo, new byte[0], "", -1);
                using (var sdkService = CaptureDsUtility.GetSdkDocumentServices(sdkInterfaceCommonInfo, false))
                    sdkService.RemoveSessionOrphans(batchId);
                return;
            }

            // Uses the hand-built context together with a label naming this operation.
            using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfoMin, "UnloadExpiredBatch"))
            {
                var unloadBatchResult = thinClientService.UnloadBatch(sessionState, jsonData, CaptureContextData.Current.ReportingSystemChangeMode);
                // As in UnloadBatch, the encrypted result is handed to the license volume audit.
                AddUnloadBatchAudit(unloadBatchResult);
            }
        }

        /// <summary>
        /// Populates the system runtime fields.
        /// </summary>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="isFolder">if set to <c>true</c> [is folder].</param>
        public void PopulateSystemRuntimeFields(RuntimeFieldCollection runtimeFields, bool isFolder)
        {
            // Fills in missing ids from system fields only. Fields that already have an id, and
            // names matching no system field, are left unchanged, and a null collection does
            // nothing. Unlike the PopulateRuntimeFields methods, no error is raised and no object
            // is loaded.
            if (runtimeFields != null)
            {
                foreach (var runtimeField in runtimeFields)
                {
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        var fieldId = GetFieldIdFromSystemFields(isFolder, runtimeField.Name);
                        if (!string.IsNullOrEmpty(fieldId))
                        {
                            runtimeField.Id = fieldId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates the runtime fields by getting the Ids for the document fields whose Ids were not specified.
        /// </summary>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="documentType"></param>
        /// <param name="folderType"></param>
        public PopulateFieldsOutput PopulateRuntimeFieldsIfRequired(RuntimeFieldCollection runtimeFields, CaptureObject captureObject, DocumentTypeIdentity documentType = null, FolderTypeIdentity folderType = null)
        {
            // The capture object is required even when every field resolves from system fields,
            // because IsFolder is read from it just below.
            ArgumentValidator.ValidateForNotNull("documentIdentity", captureObject);

            // A non-empty FolderId marks the object as a folder. DocumentId is not looked at in
            // this decision.
            var output = new PopulateFieldsOutput {IsFolder = !string.IsNullOrEmpty(captureObject.FolderId)};

            // Set on the first name that no system field matches. It decides whether the second
            // pass, which loads the object and its type, runs at all.
            var noDocOrFolder = false;
            if (runtimeFields != null)
            {
                foreach (var runtimeField in runtimeFields)
                {
                    //BugFix: GEURO-65
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        var fieldId = this.GetFieldIdFromSystemFields(output.IsFolder, runtimeField.Name);
                        // Once the flag is set, later misses take the else branch and store the
                        // empty string the lookup returned. They stay empty, so the second pass
                        // still picks them up. Example: two unmatched names in a row both end pass
                        // one with an empty id.
                        if (String.IsNullOrEmpty(fieldId) && !noDocOrFolder)
                        {
                            noDocOrFolder = true;
                        }
                        else
                        {
                            runtimeField.Id = fieldId;
                        }
                    }
                }
            }

            // Skipped when every missing id was found among system fields. The output then holds
            // only IsFolder, and nothing is read from the server.
            if (noDocOrFolder)
            {
                // Order matters: the folder or document is loaded first, because the type lookup
                // falls back to its type identity when no documentType or folderType argument is
                // given.
                this.PopulateDocumentFolderDetails(output, captureObject);
                this.PopulateDocumentFolderTypeDetails(output, documentType, folderType);
                // Each field still without an id is matched by name, case-insensitively, across
                // the field groups of the loaded type.
                foreach (var runtimeField in runtimeFields ?? new RuntimeFieldCollection())
                {
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        //BugFix: GEURO-65
                        runtimeField.Id = GetDocumentFolderFieldIdByName(output, runtimeField.Name);

                        if (String.IsNullOrEmpty(runtimeField.Id))
                        {
                            // A name found neither among system fields nor among the type's fields
                            // stops the whole call. Ids already assigned to earlier fields stay on
                            // those objects.
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RecordSpecifiedNotFound,
                                null, string.Format(CultureInfo.CurrentCulture,
                                    ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, runtimeField.Name));
                        }
                    }
                }
            }

            // When the second pass ran, the output also carries the loaded folder or document and
            // its type, which callers can reuse.
            return output;
        }

        /// <summary>
        /// Same two-pass resolution, but the second pass searches the supplied fieldCollection
        /// instead of loading an object and its type. isFolder comes from the caller.
        /// </summary>
        public void PopulateRuntimeFieldIdentitiesIfRequired(RuntimeFieldIdentityCollection runtimeFieldIdentities, IFieldCollection fieldCollection, bool isFolder)
        {
            // A null collection is rejected here, whereas PopulateRuntimeFieldsIfRequired treats
            // null as empty.
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFieldIdentities);
            var noDocOrFolder = false;
            foreach (RuntimeFieldIdentity runtimeField in runtimeFieldIdentities)
            {
                //BugFix: GEURO-65
                if (String.IsNullOrEmpty(runtimeField.Id))
                {
                    var fieldId = this.GetFieldIdFromSystemFields(isFolder, runtimeField.Name);
                    
                    if (String.IsNullOrEmpty(fieldId) && !noDocOrFolder)
                    {
                        noDocOrFolder = true;
                    }
                    else
                    {
                        runtimeField.Id = fieldId;
                    }
                }
            }

            if (noDocOrFolder)
            {
                foreach (RuntimeFieldIdentity runtimeField in runtimeFieldIdentities)
                {
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        //BugFix: GEURO-65
                        runtimeField.Id = this.GetFieldIdFromFieldsByName(fieldCollection, runtimeField.Name);

                        if (String.IsNullOrEmpty(runtimeField.Id))
                        {
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RecordSpecifiedNotFound,
                                null, string.Format(CultureInfo.CurrentCulture,
                                    ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, runtimeField.Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates the runtime fields by getting the Ids for the document fields whose Ids were not specified.
        /// </summary>
        /// <param name="runtimeFieldIdentities">The runtime fields.</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="documentType"></param>
        /// <param name="folderType"></param>
        public PopulateFieldsOutput PopulateRuntimeFieldIdentitiesIfRequired(RuntimeFieldIdentityCollection runtimeFieldIdentities, CaptureObject captureObject, DocumentTypeIdentity documentType = null, FolderTypeIdentity folderType = null)
        {
            // The same steps as PopulateRuntimeFieldsIfRequired, applied to identity objects,
            // except that a null collection is rejected up front.
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFieldIdentities);
            ArgumentValidator.ValidateForNotNull("documentId", captureObject);
            
            var output = new PopulateFieldsOutput { IsFolder = !string.IsNullOrEmpty(captureObject.FolderId) };

            var noDocOrFolder = false;
            foreach (RuntimeFieldIdentity runtimeField in runtimeFieldIdentities)
                {
                //BugFix: GEURO-65
                if (String.IsNullOrEmpty(runtimeField.Id))
                {
                    var fieldId = this.GetFieldIdFromSystemFields(output.IsFolder, runtimeField.Name);
                    
                    if (String.IsNullOrEmpty(fieldId) && !noDocOrFolder)
                    {
                        noDocOrFolder = true;
                    }
                    else
                    {
                        runtimeField.Id = fieldId;
                    }
                }
            }

            if (noDocOrFolder)
            {
                // The folder or document and its type are loaded only here, after at least one
                // system-field miss.
                this.PopulateDocumentFolderDetails(output, captureObject);
                this.PopulateDocumentFolderTypeDetails(output, documentType, folderType);
                foreach (RuntimeFieldIdentity runtimeField in runtimeFieldIdentities)
                {
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        //BugFix: GEURO-65
                        runtimeField.Id = this.GetDocumentFolderFieldIdByName(output, runtimeField.Name);

                        if (String.IsNullOrEmpty(runtimeField.Id))
                        {
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RecordSpecifiedNotFound,
                                null, string.Format(CultureInfo.CurrentCulture,
                                    ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, runtimeField.Name));
                        }
                    }
                }
            }

            return output;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public void PopulateSystemPropertyIdentities(FieldSystemPropertyIdentity fieldSystemPropertyIdentity, ObjectType objectType)
        {
            // Looks up an id from the name only when no id is set. A preset id is kept and only
            // checked for being non-blank at the end.
            ArgumentValidator.ValidateForNotNull("fieldSystemPropertyIdentity", fieldSystemPropertyIdentity);
            string fieldSystemProperty = fieldSystemPropertyIdentity.Name;
            if (!String.IsNullOrWhiteSpace(fieldSystemProperty))
            {
                // Trimmed and upper-cased with the invariant culture before the dictionary lookup.
                // For example, "  page count " is looked up as "PAGE COUNT".
                fieldSystemProperty = fieldSystemProperty.Trim().ToUpper(CultureInfo.InvariantCulture);
                if (String.IsNullOrEmpty(fieldSystemPropertyIdentity.Id))
                {
                    string fieldSystemPropertyId;

                    //Retrieve the ID
                    IReadOnlyDictionary<string, string> fieldSystemProperties = null;
                    // Document uses FieldProperties and Folder uses PageProperties. Any other
                    // object type picks no dictionary, so a missing id stays missing and the check
                    // below throws.
                    if (objectType == ObjectType.Document)
                    {
                        fieldSystemProperties = CaptureConfigurationConstants.FieldProperties;
                    }
                    else if (objectType == ObjectType.Folder)
                    {
                        fieldSystemProperties = CaptureConfigurationConstants.PageProperties;
                    }

                    if(fieldSystemProperties != null)
                    {
                        // On a miss TryGetValue sets the out value to null. That null is written
                        // back and then rejected by the check below.
                        fieldSystemProperties.TryGetValue(fieldSystemProperty, out fieldSystemPropertyId);
                        fieldSystemPropertyIdentity.Id = fieldSystemPropertyId;
                    }
                }
            }

            //Check for invalid ID
            if (String.IsNullOrWhiteSpace(fieldSystemPropertyIdentity.Id))
            {
                // The message shows the normalised name. It shows "null" when the name was null
                // and an empty string when the name was blank.
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RecordSpecifiedNotFound,
                    null, string.Format(CultureInfo.CurrentCulture,
                        ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound,
                        String.IsNullOrWhiteSpace(fieldSystemProperty) ? (fieldSystemProperty == null ? "null" : string.Empty) : fieldSystemProperty));
            }
        }

        /// <summary>
        /// Populates the field identities by getting the Ids for the document fields whose Ids were not specified.
        /// </summary>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="documentType"></param>
        /// <param name="folderType"></param>
        public PopulateFieldsOutput PopulateFieldIdentitiesIfRequired(FieldIdentityCollection fieldIdentities, CaptureObject captureObject, DocumentTypeIdentity documentType, FolderTypeIdentity folderType)
        {
            // The same two-pass resolution as the methods above, for plain field identities. Both
            // the collection and the capture object are required.
            ArgumentValidator.ValidateForNotNull("fieldIdentities", fieldIdentities);
            ArgumentValidator.ValidateForNotNull("captureObject", captureObject);

            var output = new PopulateFieldsOutput { IsFolder = !string.IsNullOrEmpty(captureObject.FolderId) };

            var noDocOrFolder = false;
            foreach (var runtimeField in fieldIdentities)
            {
                //BugFix: GEURO-65
                if (String.IsNullOrEmpty(runtimeField.Id))
                {
                    var fieldId = this.GetFieldIdFromSystemFields(output.IsFolder, runtimeField.Name);
                    // A miss sets the flag and leaves that field for pass two, against the type's
                    // fields. Later fields are still resolved against system fields here.
                    if (String.IsNullOrEmpty(fieldId))
                    {
                        noDocOrFolder = true;
                        if (noDocOrFolder)
                        {
                            continue;
                        }
                        continue;
                    }
                    // Only hits among system fields are written in this pass; misses keep their
                    // empty id for the second pass.
                    runtimeField.Id = fieldId;
                }
            }

            if (noDocOrFolder)
            {
                this.PopulateDocumentFolderDetails(output, captureObject);
                // Both calls run before the loop, because GetDocumentFolderFieldIdByName reads the
                // FolderType or DocumentType they fill in.
                this.PopulateDocumentFolderTypeDetails(output, documentType, folderType);

                foreach (var runtimeField in fieldIdentities)
                {
                    if (String.IsNullOrEmpty(runtimeField.Id))
                    {
                        //BugFix: GEURO-65
                        runtimeField.Id = this.GetDocumentFolderFieldIdByName(output, runtimeField.Name);

                        if (String.IsNullOrEmpty(runtimeField.Id))
                        {
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RecordSpecifiedNotFound,
                                null, string.Format(CultureInfo.CurrentCulture,
                                    ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, runtimeField.Name));
                        }
                    }
                }
            }

            return output;

        }

        /// <summary>
        /// Returns the id of the first field whose name matches after invariant upper-casing of
        /// both sides. For example, "invoiceDate" matches "INVOICEDATE". Returns null when nothing
        /// matches.
        /// </summary>
        public string GetFieldIdFromFieldsByName(IFieldCollection fields, string fieldName)
        {
            IField fieldInfo = fields.FirstOrDefault(x => x.Name.ToUpperInvariant() == fieldName.ToUpperInvariant());
            return fieldInfo?.Id;
        }

        /// <summary>
        /// The same matching over capture fields, but the id comes from Identity, and a miss
        /// returns string.Empty instead of null.
        /// </summary>
        public string GetFieldIdFromFieldsByName(CaptureFieldCollection fields, string fieldName)
        {
            CaptureField fieldInfo = fields.FirstOrDefault(x => x.Name.ToUpperInvariant() == fieldName.ToUpperInvariant());
            return fieldInfo != null ? fieldInfo.Identity.Id : string.Empty;
        }

        /// <summary>
        /// Populates the document type and folder type details.
        /// </summary>
        /// <param name="populateFieldsOutput"></param>
        /// <param name="documentType"></param>
        /// <param name="folderType"></param>
        public void PopulateDocumentFolderTypeDetails(PopulateFieldsOutput populateFieldsOutput, DocumentTypeIdentity documentType, FolderTypeIdentity folderType)
        {
            // Loads the full folder or document type into the output. Without an explicit type
            // argument, the identity is taken from the Folder or Document, which
            // PopulateDocumentFolderDetails must have loaded first.
            ArgumentValidator.ValidateForNotNull("populateFieldsOutput", populateFieldsOutput);

            var captureReader = new CaptureConfigurationReader();

            // An explicit folder type overrides the earlier decision and sets IsFolder. Later name
            // lookups then search the folder type's fields.
            if (folderType != null)
            {
                populateFieldsOutput.IsFolder = true;
            }

            if (populateFieldsOutput.IsFolder)
            {
                FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();

                if (folderType != null)
                {
                    folderTypeIdentity = folderType;
                }
                else
                {
                    // With no folderType argument, this reads the loaded Folder's type identity.
                    folderTypeIdentity = populateFieldsOutput.Folder.FolderType;
                }

                populateFieldsOutput.FolderType = captureReader.GetFolderType(folderTypeIdentity);
            }
            else
            {
                DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                if (documentType != null)
                {
                    documentTypeIdentity = documentType;
                }
                else
                {
                    // With no documentType argument, this reads the type identity of the Document
                    // loaded earlier.
                    documentTypeIdentity = populateFieldsOutput.Document.DocumentType.Identity;
                }

                populateFieldsOutput.DocumentType = captureReader.GetDocumentType(documentTypeIdentity);
            }
        }

        /// <summary>
        /// Generates the Data Services Common info Object
        /// </summary>
        /// <param name="coreCommonInfo">The Core Common Info object.</param>
        /// <param name="resourceId">Current user SID</param>
        /// <returns></returns>
        public CommonInfo PopulateCommonInfo(DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, byte[] resourceId)
        {
            // Builds the context without a session. It uses the supplied resource id with an empty
            // string and -1, the same fill values used in UnloadExpiredBatch.
            return CaptureDsUtility.BuildContextInfo(coreCommonInfo, resourceId, "", -1);
        }

        /// <summary>
        /// Generates the Data Services Common info Object
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="coreCommonInfo">The Core Common Info object.</param>
        /// <param name="reportingData">reporting data</param>
        /// <param name="requiresAuthenticatedSession">whether the logon state is validated</param>
        /// <returns></returns>
        public CommonInfo PopulateCommonInfo(string sessionId, Model.Capture.CommonInfo coreCommonInfo, ReportingData reportingData, bool requiresAuthenticatedSession = true)
        {
            // All four arguments are passed through unchanged. requiresAuthenticatedSession
            // defaults to true when the caller omits it.
            return CaptureDsUtility.BuildContextInfo(sessionId, coreCommonInfo, reportingData, requiresAuthenticatedSession);
        }

        /// <summary>
        /// Generates the Data Services Common info Object for a call that carries no reporting data.
        /// </summary>
        public CommonInfo PopulateCommonInfo(string sessionId, Model.Capture.CommonInfo coreCommonInfo)
        {
            // Passes null reporting data and keeps the default of requiring an authenticated
            // session.
            return this.PopulateCommonInfo(sessionId, coreCommonInfo, null);
        }

        /// <summary>
        /// set default values for choice fields
        /// </summary>
        /// <param name="fieldGroups">field groups</param>
        public static bool SetDefaultValues(FieldGroupCollection fieldGroups)
        {
            // Becomes true when at least one simple field refers to a lookup. That result both
            // triggers the remote calls and tells callers to re-serialize the changed groups.
            bool fieldGroupsModified = false;
            if (fieldGroups != null)
            {
                List<SimpleField> choiceFields = new List<SimpleField>();
                foreach (var fieldGroup in fieldGroups)
                {
                    foreach (var captureField in fieldGroup.Fields)
                    {
                        // Only fields of type Simple with a non-empty lookup id are collected; all
                        // other fields are left as they are.
                        if (captureField.FieldType == CaptureFieldType.Simple)
                        {
                            SimpleField simpleField = captureField as SimpleField;
                            if (simpleField.Lookup != null && !String.IsNullOrEmpty(simpleField.Lookup.Id))
                            {
                                fieldGroupsModified = true;
                                choiceFields.Add(simpleField);
                            }
                        }
                    }
                }

                if (fieldGroupsModified)
                {
                    // Caches lookups for this call only, so fields sharing a lookup id cause one
                    // GetLookup call. For example, three fields on L1 and one on L2 make two
                    // remote calls.
                    Dictionary<string, Lookup> lookups = new Dictionary<string, Lookup>();
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var serverService = factory.CreateChannel();
                        foreach (var simpleField in choiceFields)
                        {
                            Lookup lookup;
                            if (!lookups.TryGetValue(simpleField.Lookup.Id, out lookup))
                            {
                                lookup = serverService.GetLookup(simpleField.Lookup);
                                // The cache key is the id of the returned lookup, while
                                // TryGetValue above uses the field's lookup id. Reuse therefore
                                // depends on the two ids being equal.
                                lookups.Add(lookup.Identity.Id, lookup);
                            }
                            // Each collected field takes its lookup's default value, replacing
                            // whatever default it had.
                            simpleField.DefaultValue = lookup.DefaultValue;
                        }
                    }
                }
            }
            return fieldGroupsModified;
        }

        /// <summary>
        /// Rewrites a document type's name template from display-name tokens to name tokens for
        /// simple, choice, currency, numeric and date fields. Example: "Inv [Total Due]", with a
        /// field displayed as Total Due and named TotalDue, becomes "Inv [[TotalDue]]". An empty
        /// template or null FieldGroups returns the template unchanged, and other tokens are left
        /// as typed.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "OK here")]
        internal static string GetDocumentNameTemplate(DocumentType documentType)
        {
            //Get complete Name Template
            var nameTemplate = documentType.NameTemplate;
            if (!String.IsNullOrEmpty(nameTemplate) && documentType.FieldGroups != null)
            {
                //Run through each field group
                foreach (var fieldGroup in documentType.FieldGroups)
                {
                    //Run through each capture field
                    foreach (var captureField in fieldGroup.Fields)
                    {
                        //If field is simple, choice, currency, numeric or date
                        switch (captureField.FieldType)
                        {
                            case CaptureFieldType.Simple:
                            case CaptureFieldType.Choice:
                            case CaptureFieldType.Currency:
                            case CaptureFieldType.Numeric:
                            case CaptureFieldType.Date:

                                //Update the field name in the name template from the display name to the name.
                                //Use "[Name]" as the search text since this is the format used in the name template.
                                nameTemplate = nameTemplate.Replace("[" + captureField.DisplayName + "]", "[[" + captureField.Name + "]]");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return nameTemplate;
        }

        /// <summary>
        /// A non-empty id other than the default id is read from configuration at the given version
        /// and gets choice-field defaults filled in. An empty id or the default id returns the
        /// serialized built-in default type instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        protected string GetDocumentTypeXml(string documentTypeId, CaptureConfigurationReader captureReader, double documentTypeVersion = 0)
        {
            ArgumentValidator.ValidateForNotNull("captureReader", captureReader);

            string documentTypeXml = null;

            if (!String.IsNullOrEmpty(documentTypeId) && documentTypeId != DefaultDocTypeId)
            {
                //Verify that documentType with ID directly under folder type exists.
                var documentTypeIdentity = new DocumentTypeIdentity();
                documentTypeIdentity.Id = documentTypeId;
                documentTypeIdentity.Version = documentTypeVersion;
                
                documentTypeXml = captureReader.GetDocumentTypeAsXml(documentTypeIdentity);
                // Fills in choice-field defaults. If no field refers to a lookup, the string read
                // from configuration is returned untouched.
                documentTypeXml = this.PopulateDocumentChoiceFieldsDefaultValue(documentTypeXml);
            }
            else
            {
                documentTypeXml = GetDefaultDocumentTypeXml();
            }
            return documentTypeXml;
        }

        /// <summary>
        /// Round-trips the XML through the DocumentType model only when SetDefaultValues reports a
        /// change. Otherwise the input string is returned as is.
        /// </summary>
        protected string PopulateDocumentChoiceFieldsDefaultValue(string documentTypeXml)
        {
            DocumentType documentType = (DocumentType)XmlConverter.ConvertFromXml(documentTypeXml, typeof(DocumentType));
            if (SetDefaultValues(documentType.FieldGroups))
            {
                var updatedDocumentTypeXml = XmlConverter.ConvertToXml(documentType);
                return updatedDocumentTypeXml;
            }
            return documentTypeXml;
        }

        /// <summary>
        /// The folder counterpart of the method above. GetFolderTypeXmlValue does not call it, so
        /// folder XML from that path has no defaults filled in.
        /// </summary>
        protected string PopulateFolderChoiceFieldsDefaultValue(string folderTypeXml)
        {
            FolderType folderType = (FolderType)XmlConverter.ConvertFromXml(folderTypeXml, typeof(FolderType));
            if (SetDefaultValues(folderType.FieldGroups))
            {
                var updatedFolderTypeXml = XmlConverter.ConvertToXml(folderType);
                return updatedFolderTypeXml;
            }
            return folderTypeXml;
        }
        
        /// <summary>
        /// Wraps the id in an identity with no version set and defers to the identity overload. A
        /// null or empty id therefore also yields the default type.
        /// </summary>
        protected DocumentType GetDocumentType(string documentTypeId, CaptureConfigurationReader captureReader)
        {
            ArgumentValidator.ValidateForNotNull("captureReader", captureReader);

            var documentTypeIdentity = new DocumentTypeIdentity {Id = documentTypeId};

            return this.GetDocumentType(documentTypeIdentity, captureReader);
        }

        protected DocumentType GetDocumentType(DocumentTypeIdentity documentTypeIdentity, CaptureConfigurationReader captureReader)
        {
            ArgumentValidator.ValidateForNotNull("captureReader", captureReader);

            DocumentType documentType;

            // A null identity, an empty id or the default id all yield the in-memory default type.
            // Any other id is read through the reader's cache.
            if (documentTypeIdentity != null && !String.IsNullOrEmpty(documentTypeIdentity.Id) && documentTypeIdentity.Id != DefaultDocTypeId)
            {
                documentType = captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true);
            }
            else
            {
                documentType = GetDefaultDocumentType();
            }

            return documentType;
        }

        /// <summary>
        /// Returns folder type XML without its XML declaration. For example, a string starting with
        /// an XML declaration followed by the FolderType element comes back as just the element.
        /// </summary>
        protected string GetFolderTypeXmlValue(string folderTypeId)
        {
            string folderTypeXml;
            // Only a null, empty or whitespace id selects the default XML. DefaultFolderTypeId
            // itself is not compared here, so it is read from configuration like any other id.
            if (string.IsNullOrWhiteSpace(folderTypeId))
            {
                folderTypeXml = CaptureRuntimeProcessor.DefaultFolderTypeXml;
            }
            else
            {
                var captureReader = new CaptureConfigurationReader();
                var folderTypeIdentity = new FolderTypeIdentity();
                folderTypeIdentity.Id = folderTypeId;
                folderTypeXml = captureReader.GetFolderTypeAsXml(folderTypeIdentity);
            }

            var doc = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(folderTypeXml, null);
            // Only a declaration that is the first node is removed. XML without one is returned
            // exactly as it was read or supplied.
            if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                doc.RemoveChild(doc.FirstChild);
                folderTypeXml = doc.InnerXml;
            }
            return folderTypeXml;
        }

        protected string GetUserId(string sessionId)
        {
            // Returns the Name of the identity that CaptureUtility resolves for the session.
            return CaptureUtility.GetUserId(sessionId, true).Name;
        }

        /// <summary>
        /// Builds a new default document type on every call. It uses the fixed default id, version
        /// 1, active status and the localized default text for name and description, with no parent
        /// type or field validators.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Better as a method.")]
        protected DocumentType GetDefaultDocumentType()
        {
            DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity
            {
                Id = DefaultDocTypeId,
                Name = Strings.GetString(StringName.SR000251_Default),
                Version = 1
            };

            var documentType = new DocumentType
            {
                Name = Strings.GetString(StringName.SR000251_Default),
                Description = Strings.GetString(StringName.SR000251_Default),
                Status = CaptureItemStatus.Active,
                ParentDocumentType = null,
                FieldValidators = null,
                Identity = documentTypeIdentity
            };

            return documentType;
        }

        /// <summary>
        /// Maps a field id to a runtime field address, searching only table fields. A table's own
        /// id sets isTable and returns that table in currentTableField. A column id points the
        /// result at its table with that column index and row 0. Example: table T with columns [C0,
        /// C1] and id C1 give Id T, TableColumn 1, TableRow 0; any other id comes back unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        protected RuntimeField GetRuntimeFieldForCaptureField(string captureFieldId, IEnumerable<CaptureField> captureFields, out bool isTable, out TableField currentTableField)
        {
            isTable = false;
            currentTableField = null;
            var runtimeField = new RuntimeField { Id = captureFieldId };
            //If Id not found in field/row, look in the table columns
            foreach (TableField captureField in captureFields.Where(field => field.FieldType == CaptureFieldType.Table))
            {
                //if field id passed is Table Field
                if (captureFieldId == captureField.Identity.Id)
                {
                    isTable = true;
                    currentTableField = captureField;
                    break;
                }
                
                // The column index is the position in FieldColumns, so reordering the columns
                // changes the TableColumn produced.
                for (int tableColumnCount = 0; tableColumnCount < captureField.FieldColumns.Count; tableColumnCount++)
                {
                    if (captureField.FieldColumns[tableColumnCount].Identity.Id == captureFieldId)
                    {
                        runtimeField.Id = captureField.Identity.Id;
                        runtimeField.TableColumn = tableColumnCount;
                        runtimeField.TableRow = 0; //assume the table is 1 row when using Rest services for capture
                        // This break exits only the column loop; the scan continues with the next
                        // table field.
                        break;
                    }
                }
            }
            return runtimeField;
        }

        /// <summary>
        /// Flattens every field group of one type into a single lazily evaluated sequence of
        /// fields. Only the type chosen by isFolder is read, so the other type may be null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "Ported as is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fol", Justification = "Ported as is")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "needed, as one of them can be null")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "needed, as one of them can be null")]
        protected IEnumerable<CaptureField> GetCaptureFieldsForDocFolTypes(bool isFolder, DocumentType docType, FolderType folType)
        {
            return (isFolder ? folType.FieldGroups : docType.FieldGroups).SelectMany(
                fieldGroup => fieldGroup.Fields, 
                (fieldGroup, captureField) => captureField);
        }

        /// <summary>
        /// Collects converted name templates for the folder type returned by GetRootFolderType and
        /// its direct child types. A null identity, an empty id or the default folder type id gives
        /// an empty list. The first entry is added even when its template is null, while children
        /// are added only when they have one. Grandchildren are not visited.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "needed")]
        protected IList<string> GetNameTemplatesForFolderHierarchy(FolderTypeIdentity folderTypeIdentity, CaptureConfigurationReader captureReader)
        {
            IList<string> nameTemplates = new List<string>();
            if (folderTypeIdentity != null && !String.IsNullOrEmpty(folderTypeIdentity.Id) && String.Compare(folderTypeIdentity.Id, DefaultFolderTypeId, StringComparison.Ordinal) != 0)
            {
                FolderType folderType = captureReader.GetRootFolderType(folderTypeIdentity);

                nameTemplates.Add(GetFolderNameTemplate(folderType));
                //Get Name Template for Child Folder types
                if (folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
                {
                    foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                    {
                        if (childFolderType.NameTemplate != null)
                        {
                            nameTemplates.Add(GetFolderNameTemplate(childFolderType));
                        }
                    }
                }
            }
            return nameTemplates;
        }

        /// <summary>
        /// Gets the complete name template for all fields belonging to itself and its child types.
        /// </summary>
        /// <param name="folderType"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "needed")]
        protected IList<string> GetNameTemplatesForFolderHierarchy(FolderType folderType)
        {
            // Same as the identity overload, but starts from an already loaded folder type with no
            // default-id check. A null type gives an empty list.
            var nameTemplates = new List<string>();
            if (folderType != null)
            {
                nameTemplates.Add(GetFolderNameTemplate(folderType));
                //Get Name Template for Child Folder types
                if (folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
                {
                    foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                    {
                        if (childFolderType.NameTemplate != null)
                        {
                            nameTemplates.Add(GetFolderNameTemplate(childFolderType));
                        }
                    }
                }
            }
            return nameTemplates;
        }

        /// <summary>
        /// Serializes a newly built default document type, so the XML carries the default id,
        /// version 1 and the localized default name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Better as a method.")]
        protected string GetDefaultDocumentTypeXml()
        {
            DocumentType docType = GetDefaultDocumentType();
            string docTypeXml = XmlConverter.ConvertToXml(docType);
            return docTypeXml;
        }

        /// <summary>
        /// Creates a thin client service bound to a context built from the session, optional
        /// reporting data and an optional core CommonInfo, using an empty one when null. The caller
        /// owns the returned service and must dispose it, as UnloadBatch does with using.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "OK here")]
        protected IThinClientService GetThinClientServices(string sessionId, ReportingData reportingData = null,
            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = null)
        {
            var ci = commonInfo ?? new DalsaTix.Core.Model.Capture.CommonInfo();
            return CaptureDsUtility.GetThinClientServices(this.PopulateCommonInfo(sessionId, ci, reportingData), "GetThinClientServices");
        }

        /// <summary>
        /// Returns the name template of the folder type with its field display names
        /// replaced by field names enclosed within [[ ]], e.g. [[Amount]]
        /// </summary>
        /// <param name="folderType"></param>
        /// <returns></returns>
        private string GetFolderNameTemplate(FolderType folderType)
        {
            //Get complete Name Template
            var nameTemplate = folderType.NameTemplate;
            // Substitutes only fields declared on this folder type. Inherited groups are skipped,
            // so tokens naming inherited fields keep their display-name form, and an empty or null
            // template is returned as is.
            if (!String.IsNullOrEmpty(nameTemplate))
            {
                //Run through each field group.
                //Exclude inherited fields as we're interested in only fields defined on this folder type.
                foreach (FieldGroup fieldGroup in folderType.FieldGroups)
                {
                    if (fieldGroup.IsInherited)
                    {
                        continue;
                    }

                    //Run through each capture field
                    foreach (var captureField in fieldGroup.Fields)
                    {
                        //If field is simple, choice, currency, numeric or date
                        switch (captureField.FieldType)
                        {
                            case CaptureFieldType.Simple:
                            case CaptureFieldType.Choice:
                            case CaptureFieldType.Currency:
                            case CaptureFieldType.Numeric:
                            case CaptureFieldType.Date:
                                //Update the field name in the name template from the display name to the name.
                                //Use "[Name]" as the search text since this is the format used in the name template.
                                nameTemplate = nameTemplate.Replace("[" + captureField.DisplayName + "]",
                                                                    "[[" + captureField.Name + "]]");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return nameTemplate;
        }

        /// <summary>
        /// Searches the loaded folder type or document type group by group and stops at the first
        /// group with a match, returning an empty string when none matches. FolderType or
        /// DocumentType must already be filled in by PopulateDocumentFolderTypeDetails.
        /// </summary>
        private string GetDocumentFolderFieldIdByName(PopulateFieldsOutput populateFieldsOutput, string fieldName)
        {
            string fieldId = String.Empty;
            if (populateFieldsOutput.IsFolder)
            {
                foreach (var fieldGroups in populateFieldsOutput.FolderType.FieldGroups)
                {
                    fieldId = this.GetFieldIdFromFieldsByName(fieldGroups.Fields, fieldName);
                    
                    if (!String.IsNullOrEmpty(fieldId))
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach (var fieldGroups in populateFieldsOutput.DocumentType.FieldGroups)
                {
                    fieldId = this.GetFieldIdFromFieldsByName(fieldGroups.Fields, fieldName);

                    if (!String.IsNullOrEmpty(fieldId))
                    {
                        break;
                    }
                }
            }
            return fieldId;
        }

        /// <summary>
        /// Matches a name against the folder or document system fields plus the page system fields.
        /// Page system field names therefore resolve for both kinds of object, and a miss yields
        /// string.Empty.
        /// </summary>
        private string GetFieldIdFromSystemFields(bool isFolder, string fieldName)
        {
            var systemFields = isFolder
                ? CaptureConfigurationConstants.GetFolderTypeSystemFields()
                : CaptureConfigurationConstants.GetDocumentTypeSystemFields(); ;
            systemFields.AddRange(CaptureConfigurationConstants.GetPageSystemFields());
            return this.GetFieldIdFromFieldsByName(systemFields, fieldName);
        }

        /// <summary>
        /// Loads the capture object with the system session id rather than the caller's session. A
        /// folder id wins over a document id, and with neither id both output properties stay
        /// unset.
        /// </summary>
        private void PopulateDocumentFolderDetails(PopulateFieldsOutput populateFieldsOutput, CaptureObject captureObject)
        {
            var doesContainDocumentId = !String.IsNullOrEmpty(captureObject.DocumentId);
            var doesContainFolderId = !String.IsNullOrEmpty(captureObject.FolderId);

            var captureDocumentProcessor = new CaptureDocumentProcessor();

            if (doesContainFolderId)
            {
                populateFieldsOutput.Folder = captureDocumentProcessor.GetFolder(GlobalSettings.SystemSessionId, captureObject);
            }
            else if (doesContainDocumentId)
            {
                populateFieldsOutput.Document = captureDocumentProcessor.GetDocument(GlobalSettings.SystemSessionId, null, captureObject);
            }
        }

        /// <summary>
        /// Adds the audit record for the UnloadBatch call
        /// </summary>
        public static void AddUnloadBatchAuditList(IEnumerable<string> unloadBatchResultList)
        {
            // if not in AR mode, short-circuit
            if (!GlobalSettings.AuditRecordLicenseUsage || unloadBatchResultList == null)
                return;

            // Each result is handled on its own, and ones that fail AddUnloadBatchAudit's checks
            // are skipped quietly. An exception from one result stops the remaining ones.
            foreach (string unloadBatchResult in unloadBatchResultList)
                AddUnloadBatchAudit(unloadBatchResult);
        }

        /// <summary>
        /// Adds the audit record for the UnloadBatch call
        /// </summary>
        /// <param name="unloadBatchResult"></param>
        public static void AddUnloadBatchAudit(string unloadBatchResult)
        {
            // if not in AR mode, short-circuit
            if (!GlobalSettings.AuditRecordLicenseUsage || string.IsNullOrEmpty(unloadBatchResult))
                return;

            // Each stage can end the call quietly: a result that decrypts to nothing, JSON that
            // does not parse into the result type, or a result without UsedVolume.
            var decryptedUnloadBatchResult = SymmetricEncryptionHelper.Decrypt(unloadBatchResult);
            if (string.IsNullOrEmpty(decryptedUnloadBatchResult))
                return;

            var unloadBatchResultSimple =
                SerializationHelper.FromJsonSafe<UnloadBatchResult>(decryptedUnloadBatchResult);
            if (unloadBatchResultSimple == null || !unloadBatchResultSimple.UsedVolume.HasValue)
                return;

            // The session id comes from the decrypted result, not from the caller. It is validated
            // with no ACL or permission check, only to obtain the user for the audit record.
            var sessionId = unloadBatchResultSimple.SessionId;
            var userInfo = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
            // Records the used volume against the category id carried in the same decrypted
            // result.
            AuditExecutor.AddImagingLicenseVolumeUsedAuditLog(userInfo, unloadBatchResultSimple.CategoryId,
                unloadBatchResultSimple.UsedVolume.Value);
        }
    }
}
