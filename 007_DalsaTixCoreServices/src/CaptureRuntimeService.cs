using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common.Utilities;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using DsErrorCode = Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode;
using DsUtils = Galtarix.CEBPM.ThinClient.DocumentServices.Utils;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Implements the Core Capture Runtime Services.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification="Needed")]
    public class CaptureRuntimeService : DefaultServiceBehavior, ICaptureRuntimeService
    {
        #region Field Level Methods

        /// <summary>
        /// Confirms the field without starting a new transaction.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>        
        public void ConfirmField(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                processor.ConfirmField(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
            {
                throw HandleDocumentServicesException(documentServicesException);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Confirms the field without starting a new transaction.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>        
        /// <returns>Returns a changes container with a problem-detail object in it if the field is now invalid.</returns>
        public object ConfirmField2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.ConfirmField2(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Forces a field into the valid state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>        
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")]
        public void ForceValidField(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                processor.ForceValidField(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
            {
                throw HandleDocumentServicesException(documentServicesException);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Forces a field into the valid state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>
        /// <returns>Returns a changes container with a problem-detail object in it if the field is now invalid.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")]
        public object ForceValidField2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.ForceValidField2(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
            {
                throw HandleDocumentServicesException(documentServicesException);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Verify a field without starting a new transaction.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="isVerified">A boolean value that specifies whether the state of field is Verified (True) or not (False).</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>        
        public void VerifyField(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                processor.VerifyField(sessionId, coreCommonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
            {
                throw HandleDocumentServicesException(documentServicesException);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Verify a field without starting a new transaction.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="id">The id.</param>
        /// <param name="isFolder">If true, the id represents a folder. False for a document.</param>
        /// <param name="isVerified">A boolean value that specifies whether the state of field is Verified (True) or not (False).</param>
        /// <param name="fieldIdentity">The id string.</param>
        /// <param name="baseField">The field object.</param>
        /// <param name="changes">The changes container object</param>
        /// <returns>Returns a changes container with a problem-detail object in it if the field is now invalid.</returns>        
        public object VerifyField2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.VerifyField2(sessionId, coreCommonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save changes, no return values
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="changes">The changes container object</param>
        public void SaveChanges(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object changes)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                processor.SaveChanges(sessionId, coreCommonInfo, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if (!((ex.ErrorCode == DsErrorCode.BatchCanceled) && coreCommonInfo.CancelingActivity))
                {
                    throw HandleDocumentServicesException(ex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save changes on a field that is not part of a transaction
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="changes">The changes container object</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object SaveChanges2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object changes)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            object results = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                results = processor.SaveChanges2(sessionId, coreCommonInfo, changes);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if ((ex.ErrorCode == DsErrorCode.BatchCanceled) && coreCommonInfo.CancelingActivity)
                {
                    // The batch was cancelled while the user was working on the data, and they are trying to cancel/finish out 
                    // Return a blank validation container since the save of changes will never succeed here.  
                    // For all other save of changes, without cancel activity, fall through to normal exception processing below.
                    results = new Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer();
                }
                else
                {
                    throw HandleDocumentServicesException(ex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Run any server-side validation on the batch.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="changes">The changes container object</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object GetPostValidationUpdates(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object changes)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            object results = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                results = processor.GetPostValidationUpdates(sessionId, coreCommonInfo, changes);
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if ((ex.ErrorCode == DsErrorCode.BatchCanceled) && coreCommonInfo.CancelingActivity)
                {
                    // The batch was cancelled while the user was working on the data, and they are trying to cancel/finish out 
                    // Return no updates since the validation will never succeed here.  
                    // For all other cases, without cancel activity, fall through to normal exception processing below.
                }
                else
                {
                    throw HandleDocumentServicesException(ex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Gets a document object from the runtime cache.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the requested document.</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <returns>Returns a document definition from the runtime cache.</returns>
        public DalsaTix.Core.Model.Capture.Document GetDocument(string sessionId, string documentId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            DalsaTix.Core.Model.Capture.Document document = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                document = processor.GetDocument(sessionId, documentId, coreCommonInfo).EncryptProperties(sessionId);
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if ((ex.ErrorCode == DsErrorCode.BatchCanceled) && coreCommonInfo.CancelingActivity)
                {
                    // The batch was cancelled while the user was working on the data.
                    // Return null document - this is ok in the case of finishing out an activity.
                }
                else
                {
                    throw HandleDocumentServicesException(ex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return document;
        }

        /// <summary>
        /// Gets the document whose Id is passed and latest updated document results
        /// </summary>
        /// <param name="sessionId">Session id for which document details are required</param>
        /// <param name="batchEditResults">object for updates</param>
        /// <param name="coreCommonInfo">The common info object</param>
        /// <param name="id">document id</param>
        /// <returns>updated batch edit results</returns>
        public object GetUpdatedDocument(string sessionId, object batchEditResults, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string id)
        {
            object results = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                results = processor.GetUpdatedDocument(sessionId, batchEditResults, coreCommonInfo, id);
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Gets updates that occur after a batch edit operation
        /// </summary>
        /// <param name="sessionId">Session id for which document details are required</param>
        /// <param name="coreCommonInfo">The common info object</param>
        /// <param name="batchEditResults">object for updates</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the source folder</param>
        /// <param name="destinationDocId">The id of the destination document id</param>
        /// <param name="destinationFolderId">The id of the destination folder id</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by this command</param>
        /// <returns>updated batch edit results</returns>
        public object GetPostBatchEditUpdates(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object batchEditResults, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            object updatedEditResults = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                updatedEditResults = processor.GetPostBatchEditUpdates(sessionId, coreCommonInfo, batchEditResults, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return updatedEditResults;
        }

        #endregion

        #region Document Operation

        /// <summary>
        /// Deletes specified pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id string.</param>
        /// <param name="pageIndexes">The list of page IDs. Use null for all pages.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <returns>A BatchEditResults object.</returns>
        public object DeletePages(string sessionId, string documentId, object pageIndexes, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.DeletePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.DeletePages(sessionId, documentId, pageIndexes, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }
                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes specified pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="pageIndexes">The list of page IDs. Use null for all pages.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <returns>A BatchEditResults object.</returns>
        public object DeletePages2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object pageIndexes, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.DeletePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.DeletePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Session Methods

        /// <summary>
        /// Loads a batch for the specified activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param> 
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="availableVolume">The available volume.</param>
        /// <returns>Returns a batch.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        public CaptureInitializationData LoadBatch(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, string availableVolume)
        {
            return InternalLoadBatch(sessionId, activityType, jobActivityIdentity, processIdentity, new BatchSettings() { AvailableVolume = availableVolume });
        }

        /// <summary>
        /// Loads the batch.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="batchSettings">The batch settings.</param>
        /// <returns>
        /// Returns a batch.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
        public CaptureInitializationData InternalLoadBatch(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity,
                                                    ProcessIdentity processIdentity, BatchSettings batchSettings)
        {
            try
            {
                SessionData sessionData = SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("batchSettings", batchSettings);

                CaptureInitializationData results;
                CaptureActivityRuntimeData captureActivityRuntimeData = null;
                JobActivity jobActivity = null;
                JobIdentity newJobIdentity;
                string skinId = null;
                short nodeId = 0;
                ProcessIdentity localProcessIdentity = new ProcessIdentity
                                                           {
                                                               Id = processIdentity.Id,
                                                               Name = processIdentity.Name,
                                                               Version = processIdentity.Version
                                                           };
                InputOutputVariables activityInputOutputVariables = null;

                if (jobActivityIdentity != null)
                {
                    JobSummary jobSummary = new JobReader().GetProcessDetails(
                        new JobIdentity
                        {
                            Id = jobActivityIdentity.JobId,
                            EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount
                        },
                        false);
                    skinId = jobSummary.SkinId;
                    nodeId = jobActivityIdentity.NodeId;
                    jobActivity = new JobActivity
                    {
                        AssociatedCaseId = jobSummary.AssociatedCaseId,
                        CategoryId = jobSummary.CategoryId,
                        JobId = jobSummary.Id,
                        ParentProcess = new ProcessIdentity
                        {
                            Id = jobSummary.ParentProcessId,
                            Name = jobSummary.ParentProcessName,
                            Version = jobSummary.ParentProcessVersion
                        },
                        Process = new ProcessIdentity
                        {
                            Id = jobSummary.ProcessId,
                            Name = jobSummary.ProcessName,
                            Version = jobSummary.ProcessVersion
                        },
                        VariableOwnerId = string.IsNullOrEmpty(jobSummary.SubJobId) ? jobSummary.Id : jobSummary.SubJobId
                    };

                    GetProcessDetailsBasedOnEpc(jobActivityIdentity.EmbeddedProcessCount, localProcessIdentity, jobSummary);
                    if (string.IsNullOrEmpty(processIdentity.Id))
                    {
                        processIdentity = new ProcessIdentity
                        {
                            Id = jobSummary.ProcessId,
                            Name = jobSummary.ProcessName,
                            Version = jobSummary.ProcessVersion
                        };
                    }

                    activityInputOutputVariables = new VariableReader().GetActivityInputOutputVariables(null, jobActivityIdentity, true, VariableInputOutput.Input, false, null, null, false);
                    captureActivityRuntimeData = GetCaptureActivityRuntimeData(activityInputOutputVariables, activityType);
                }
                else
                {
                    captureActivityRuntimeData = null;
                    jobActivity = null;
                }

                // Get activity settings.
                ActivitySettings activitySettings = GetActivitySettings(sessionId, jobActivityIdentity, processIdentity);

                ValidateActivitySettingsAgainstActivityType(activitySettings, activityType);

                //Need to get process settings
                ProcessAdditionalSettings processAdditionalSettings = new ProcessReader().GetProcessAdditionalSettings(localProcessIdentity);
                BusinessProcessSettings businessProcessSettings = processAdditionalSettings.BusinessProcessSettings;

                CaptureInitializationProcessor captureInitializationProcessor = new CaptureInitializationProcessor();
                DocumentAndFolderTypes documentAndFolderTypes = captureInitializationProcessor.RetrieveFolderAndDocumentTypeId(sessionId, activitySettings, processIdentity, activityType, activityInputOutputVariables, businessProcessSettings.CaptureProcessSettings);
                string folderTypeId = documentAndFolderTypes.FolderTypeId;
                string documentTypeId = documentAndFolderTypes.DocumentTypeId;

                bool allowOperatorClassify;
                string classificationGroupId = GetCaptureClassificationGroupId(activitySettings, businessProcessSettings.CaptureProcessSettings, activityType, jobActivity, out allowOperatorClassify);

                ClassificationGroupIdentity skinClassificationGroup = null;
                if (!string.IsNullOrEmpty(skinId))
                {
                    switch (activityType)
                    {
                        case (short)ActivityType.Scan:
                        case (short)ActivityType.DocumentReview:
                        case (short)ActivityType.Validation:
                            MappedItemIdentity skinOverrideClassificationGroup = new ProcessReader().GetSkinOverrideClassificationGroup(processIdentity, nodeId, skinId);
                            if (skinOverrideClassificationGroup != null)
                            {
                                skinClassificationGroup = new ClassificationGroupIdentity();
                                if (skinOverrideClassificationGroup.MappedItemType == MappedItemType.ProcessData)
                                {
                                    string variableClassificationGroupId = GetClassificationGroupId(jobActivity, skinOverrideClassificationGroup.MappedItemId);
                                    skinClassificationGroup.Id = variableClassificationGroupId;
                                }
                                else
                                {
                                    skinClassificationGroup.Id = skinOverrideClassificationGroup.MappedItemId;
                                }

                                classificationGroupId = skinClassificationGroup.Id;
                            }

                            break;
                    }
                }

                JobIdentity jobIdentity;
                if (activityType == (short)ActivityType.Scan)
                {
                    jobIdentity = new JobIdentity();
                    jobIdentity.Id = BinaryConverter.GenerateGuid();
                    jobActivityIdentity = new JobActivityIdentity();
                    jobActivityIdentity.JobId = jobIdentity.Id;
                }
                else
                {
                    jobIdentity = null;
                }

                CaptureRuntimeProcessor runtimeProcessor = new CaptureRuntimeProcessor();
                if (string.IsNullOrWhiteSpace(batchSettings.AvailableVolume))
                {
                    batchSettings.AvailableVolume = null;
                }

                // Local copy of ClassificationState is null.
                results = runtimeProcessor.LoadBatch(sessionId, activityType, folderTypeId, documentTypeId, classificationGroupId, captureActivityRuntimeData, jobActivityIdentity, batchSettings, processIdentity.Id, processIdentity.Version, processAdditionalSettings.CategoryId);

                try
                {
                    var sessionInitResult = results.SessionInitResult as Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionInitResult;
                    if (sessionInitResult != null)
                    {
                        sessionInitResult.ProcessName = processIdentity.Name;
                        sessionInitResult.UseBackgroundDocumentLoading = GlobalSettings.ServerSettings.ServerEntity.UseBackgroundDocumentLoading;
                    }

                    results.HotKeyMappings = GlobalSettings.ServerSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection;
                    results.EndOfActivityBehaviors = GlobalSettings.ServerSettings.ServerEntity.EndOfActivityBehaviors;
                    results.AllowPreserveOcrDataOnRotate = GlobalSettings.ServerSettings.ServerEntity.AllowPreserveOcrDataOnRotate;
                    results.UseSingleThumbnailPanel = !GlobalSettings.ServerSettings.ServerEntity.ThumbnailPanelMultipleDisplayMode;
                    results.MaximumNumberOfUploadRequests = GlobalSettings.ServerSettings.ServerEntity.MaximumNumberOfUploadRequests;
                    results.UseGaltarixVrsEliteProfile = GlobalSettings.ServerSettings.ServerEntity.UseGaltarixVrsEliteProfile;
                    results.WebCaptureDownloadUrl = GlobalSettings.ServerSettings.ServerEntity.WebCaptureDownloadUrl;
                    results.WebCaptureCompatibilityMode = GlobalSettings.ServerSettings.ServerEntity.WebCaptureCompatibilityMode;
                    results.WebCaptureSkipCompatibilityModeAlert = GlobalSettings.ServerSettings.ServerEntity.WebCaptureSkipCompatibilityModeAlert;
                    results.CaptureThumbnailSettings = GlobalSettings.ServerSettings.ServerEntity.CaptureThumbnailSettings;
                    results.AutoValidateAfterOcrLassoing = GlobalSettings.ServerSettings.ServerEntity.AutoValidateAfterOcrLassoing;
                    results.ConfirmOrValidateWithTabKey = GlobalSettings.ServerSettings.ServerEntity.ConfirmOrValidateWithTabKey;
                    results.HighlightEntireCaptureField = GlobalSettings.ServerSettings.ServerEntity.HighlightEntireCaptureField;
                    results.ScrollImageViewerWithMouseWheel = GlobalSettings.ServerSettings.ServerEntity.ScrollImageViewerWithMouseWheel;
                    results.ScrollAcrossPagesAndDocuments = GlobalSettings.ServerSettings.ServerEntity.ScrollAcrossPagesAndDocuments;
                    results.EnableAbandonedSessions = GlobalSettings.ServerSettings.ServerEntity.EnableAbandonedSessions;

                    //Set Page Renditions information
                    ServerService serverService = new ServerService();
                    PageRenditionCollection renditions = serverService.GetPageRenditions(sessionId);
                    results.PageRenditions = renditions;
                    results.SaveScannedImageAsPageRendition = businessProcessSettings.CaptureProcessSettings.SaveScannedImageAsPageRendition;

                    if (renditions.Count < businessProcessSettings.CaptureProcessSettings.PageRendition)
                    {
                        businessProcessSettings.CaptureProcessSettings.PageRendition = 0;
                    }

                    results.ScannedImagePageRendition = businessProcessSettings.CaptureProcessSettings.PageRendition;

                    PageRendition renditionDefault = renditions.FirstOrDefault(item => item.IsDefault);
                    if (renditionDefault != null)
                    {
                        results.DefaultPageRendition = renditionDefault.Id;
                    }
                    else
                    {
                        results.DefaultPageRendition = 0;      // Default Rendition
                    }

                    results.AllowImportedDocumentModification = businessProcessSettings.CaptureProcessSettings.AllowSplitMergeDeleteImportedDocument;
                    results.AllowImportedDocumentPageReorder = businessProcessSettings.CaptureProcessSettings.AllowRotateReorderImportedImages;

                    ServerSettingsFilter filter = new ServerSettingsFilter();
                    filter.UseScanVrsProfileCheck = true;
                    filter.Resource = sessionData.ResourceIdentity;
                    switch ((ActivityType)activityType)
                    {
                        case ActivityType.CaptureInitialization:
                            CaptureProfiles profiles = new ServerReader().GetServerSettingsSummary(filter).CaptureProfiles;
                            RetrieveProfileInformation(activitySettings, businessProcessSettings.CaptureProcessSettings, results, profiles);

                            results.SaveScannedImageAsPageRendition = businessProcessSettings.CaptureProcessSettings.SaveScannedImageAsPageRendition;
                            if (renditions.Count < businessProcessSettings.CaptureProcessSettings.PageRendition)
                            {
                                businessProcessSettings.CaptureProcessSettings.PageRendition = 0;
                            }

                            results.ScannedImagePageRendition = businessProcessSettings.CaptureProcessSettings.PageRendition;
                            break;

                        case ActivityType.Scan:
                            CaptureProfiles scanCaptureProfiles = new ServerReader().GetServerSettingsSummary(filter).CaptureProfiles;
                            RetrieveProfileInformation(activitySettings, businessProcessSettings.CaptureProcessSettings, results, scanCaptureProfiles);
                            ScanCaptureActivitySettings scanSettings = (ScanCaptureActivitySettings)activitySettings;

                            if (scanSettings.RenditionLevel == RenditionLevel.Page)
                            {
                                results.SaveScannedImageAsPageRendition = scanSettings.SaveScannedImageAsPageRendition;
                                results.ScannedImagePageRendition = scanSettings.PageRendition;
                                if (scanSettings.DefaultDisplayPageRendition >= 0)
                                {
                                    results.DefaultPageRendition = scanSettings.DefaultDisplayPageRendition;
                                }
                            }

                            results.AutoNavigateToRejectedItems = scanSettings.AutoNavigateToRejectedItems;
                            results.AllowCompletionOnlyWhenNoRejectedItems = scanSettings.AllowCompletionOnlyWhenNoRejectedItems;

                            if (!scanSettings.InheritDocumentModifySettings)
                            {
                                results.AllowImportedDocumentModification = scanSettings.AllowSplitMergeDeleteImportedDocument;
                                results.AllowImportedDocumentPageReorder = scanSettings.AllowRotateReorderImportedImages;
                            }

                            break;

                        case ActivityType.Validation:
                            ValidationCaptureActivitySettings validationSettings = (ValidationCaptureActivitySettings)activitySettings;
                            if (validationSettings.DefaultDisplayPageRendition >= 0)
                            {
                                results.DefaultPageRendition = validationSettings.DefaultDisplayPageRendition;
                            }

                            if (!validationSettings.InheritDocumentModifySettings)
                            {
                                results.AllowImportedDocumentModification = validationSettings.AllowSplitMergeDeleteImportedDocument;
                                results.AllowImportedDocumentPageReorder = validationSettings.AllowRotateReorderImportedImages;
                            }

                            break;

                        case ActivityType.Verification:
                            VerificationCaptureActivitySettings verificationActivitySettings = (VerificationCaptureActivitySettings)activitySettings;
                            if (verificationActivitySettings.DefaultDisplayPageRendition >= 0)
                            {
                                results.DefaultPageRendition = verificationActivitySettings.DefaultDisplayPageRendition;
                            }

                            break;

                        case ActivityType.DocumentReview:
                            DocumentReviewCaptureActivitySettings documentReviewSettings = (DocumentReviewCaptureActivitySettings)activitySettings;
                            if (documentReviewSettings.DefaultDisplayPageRendition >= 0)
                            {
                                results.DefaultPageRendition = documentReviewSettings.DefaultDisplayPageRendition;
                            }

                            if (!documentReviewSettings.InheritDocumentModifySettings)
                            {
                                results.AllowImportedDocumentModification = documentReviewSettings.AllowSplitMergeDeleteImportedDocument;
                                results.AllowImportedDocumentPageReorder = documentReviewSettings.AllowRotateReorderImportedImages;
                            }

                            break;
                    }

                    GetCaptureACLSettings(sessionId, results, localProcessIdentity);
                    results.CapturePermissions.ChangeDocumentsAccess = results.CapturePermissions.ChangeDocumentsAccess && allowOperatorClassify;

                    if ((activityType == (short)ActivityType.Scan) && (jobIdentity != null))
                    {
                        results.JobIdentity = jobIdentity;
                    }

                    SetAllowActivityWithInvalidFields(activityType, results, activitySettings);

                    if (jobActivity != null)
                    {
                        results.JobActivity = jobActivity;
                    }
                }
                catch (Exception)
                {
                    try
                    {
                        if (results != null)
                        {
                            runtimeProcessor.UnloadBatch(sessionId, results.BatchId, Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionState.Cancelled, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex);
                    }

                    throw;
                }

                return results;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unloads the batch.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="batchId">The batch id</param>
        /// <param name="jsonData">The data serialized in JSON format</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>Possible return a separated batch, based upon server setting for batch release</returns>
        public string UnloadBatch(string sessionId, string batchId, string jsonData, short sessionState)
        {
            try
            {
                string nextBatchString = string.Empty;
                
                ArgumentValidator.ValidateForNotNull("batchId", batchId);

                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureRuntimeProcessor captureRuntimeProcessor = new CaptureRuntimeProcessor();
                    nextBatchString = captureRuntimeProcessor.UnloadBatch(sessionId, batchId, (Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionState)sessionState, jsonData);

                    if (nextBatchString == null)
                    {
                        nextBatchString = string.Empty;
                    }
                }

                return nextBatchString;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Cancels the batch.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="batchId">The batch id</param>
        /// <param name="jsonData">The data serialized in JSON format</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>No result. This will throw an error if there is an error</returns>
        public void CancelBatch(string sessionId, string batchId, string jsonData, short sessionState)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("batchId", batchId);
                ArgumentValidator.ValidateForNotNull("jsonData", jsonData);

                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureRuntimeProcessor captureRuntimeProcessor = new CaptureRuntimeProcessor();
                    captureRuntimeProcessor.UnloadBatch(sessionId, batchId, (Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionState)sessionState, jsonData);
                }
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if (ex.ErrorCode != DsErrorCode.BatchCanceled)
                {
                    throw HandleDocumentServicesException(ex);
                }

                /* Doc Services removed the underlying session for us. So remove our reference to it too. */
                CaptureContextData.Current.DeactivateBatchCache();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Other Batch Operations

        /// <summary>
        /// Splits a document into two documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="pageIndex">The index of the selected page in a document.</param>
        /// <param name="changeContainer">The change container object</param>
        /// <returns>Return a object that specifies the results from an operation that edits a batch.</returns>
        public object SplitDocument(string sessionId, DalsaTix.Core.Model.Capture.ReportingData reportingData, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string documentId, int pageIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                SessionValidator.Validate5(ref sessionId, AclType.SplitDocument, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.SplitDocument(sessionId, reportingData, coreCommonInfo, documentId, pageIndex, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Splits a document into two documents.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param> 
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>        
        /// <param name="pageIndex">The index of the selected page in a document.</param>
        /// <param name="changeContainer">The change container object</param>
        /// <returns>Returns a batch edit results object that contains information required to update runtime data</returns>
        public object SplitDocument2(string sessionId, DalsaTix.Core.Model.Capture.ReportingData reportingData, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

                SessionValidator.Validate5(ref sessionId, AclType.SplitDocument, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.SplitDocument2(sessionId, reportingData, coreCommonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Splits a document into two documents.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="commonInfo">the common info</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document. Can be supplied as null, in which case the document is created automatically</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param> 
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>        
        /// <param name="pageIndex">The index of the selected page in a document.</param>
        /// <param name="changeContainer">The change container object</param>
        /// <param name="preserveDocumentType">If true, preserves the document Type of the source document in the under review folder.</param>
        /// <returns>Returns a data contract that contains a batch edit results object and a (converted) document id</returns>
        public object SplitDocument3(string sessionId, DalsaTix.Core.Model.Capture.ReportingData reportingData, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer, bool preserveDocumentType)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

                SessionValidator.Validate5(ref sessionId, AclType.SplitDocument, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.SplitDocument3(sessionId, reportingData, commonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer, preserveDocumentType);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Rotate pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="pageImages">The list of pages.</param>
        /// <param name="rotationType">The rotation type</param>
        /// <param name="changeContainer">The change container object</param>
        /// <returns>Returns a data contract that contains a batch edit results object and a (converted) document.</returns>
        public object RotatePages(string sessionId, string documentId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

                SessionValidator.Validate5(ref sessionId, AclType.RotatePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.RotatePages(sessionId, documentId, coreCommonInfo, pageImages, rotationType, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Rotate pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document object</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by the Id</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="pageImages">The list of pages.</param>
        /// <param name="rotationType">The rotation type</param>
        /// <param name="changeContainer">The change container object</param>
        /// <param name="renditionName">Rendition name</param>
        /// <returns>Returns a data contract that contains a batch edit results object and a (converted) (target) document.</returns>
        public object RotatePages2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer, string renditionName)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

                SessionValidator.Validate5(ref sessionId, AclType.RotatePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.RotatePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, pageImages, rotationType, changeContainer, renditionName);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Rotate pages in a document keeping OCR data (if any)
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document object</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by the Id</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="pageImages">The list of pages.</param>
        /// <param name="rotationType">The rotation type</param>
        /// <param name="changeContainer">The change container object</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="preserveOcrData">default false</param>
        /// <returns>Returns a data contract that contains a batch edit results object and a (converted) (target) document.</returns>
        public object RotatePages3(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, object pageImages, short rotationType, object changeContainer, string renditionName, bool preserveOcrData)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

                SessionValidator.Validate5(ref sessionId, AclType.RotatePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.RotatePages3(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, pageImages, rotationType, changeContainer, renditionName, preserveOcrData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Swap the front and back side of a double-sided sheet.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="sheetId">The id of the sheet.</param>
        /// <param name="changeContainer">The change container</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object SwapFrontAndBackSides(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, string sheetId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.SwapFrontAndBackSides(sessionId, commonInfo, reportingData, documentId, sheetId, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Swap the front and back side of a double-sided sheet.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="sheetId">The id of the sheet.</param>
        /// <param name="changeContainer">The change container</param>
        /// <returns>Returns a BatchEditResults object and a (converted) document id</returns>
        public object SwapFrontAndBackSides2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string sheetId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.SwapFrontAndBackSides2(sessionId, coreCommonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, sheetId, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="documentId">The id of the source document.</param>
        /// <param name="destinationDocId">The id of the destinationDocument</param>
        /// <param name="pageIndexes">The list of pages.</param>
        /// <param name="insertIndex">The index of the location where this node is to be inserted. Zero-based index.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object MovePages(string sessionId, DalsaTix.Core.Model.Capture.ReportingData reportingData, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string documentId, string destinationDocId, object pageIndexes, int insertIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.MovePages(sessionId, reportingData, coreCommonInfo, documentId, destinationDocId, pageIndexes, insertIndex, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="pageIndexes">The list of pages.</param>
        /// <param name="insertIndex">The index of the location where this node is to be inserted. Zero-based index.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a BatchEditResults object</returns>
        public object MovePages2(string sessionId, DalsaTix.Core.Model.Capture.ReportingData reportingData, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object pageIndexes, int insertIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.MovePages2(sessionId, reportingData, coreCommonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, insertIndex, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="destinationFolderId">The id of the destination folder.</param>
        /// <param name="insertIndex">The index of the location where this node is to be inserted. Zero-based index.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object MoveDocument(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, string destinationFolderId, int insertIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.MoveDocument(sessionId, commonInfo, reportingData, documentId, destinationFolderId, insertIndex, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="coreReportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the source folder id</param>
        /// <param name="destinationDocId">The id of destination document. Can be null, in which case the method creates the document automatically</param>
        /// <param name="destinationFolderId">The id of the destination folder.</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by the id</param>
        /// <param name="insertIndex">The index of the location where this node is to be inserted. Zero-based index.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object MoveDocument2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData coreReportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.MoveDocument2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex, changeContainer);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The id of the folder.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object DeleteFolder(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string folderId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.DeleteFolders, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.DeleteFolder(sessionId, commonInfo, reportingData, folderId, changeContainer);

                Galtarix.CEBPM.ThinClient.DocumentServices.DeletedObjectsInfo deletedObjects = results.DeletedObjects;
                CaptureProcessor.AddAuditEntries(sessionData.ResourceIdentity, deletedObjects.DocumentIds, deletedObjects.FolderIds);

                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a  batch edit results object.</returns>
        public object DeleteFolder2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
                ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.DeleteFolders, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.DeleteFolder2(sessionId, coreCommonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);

                Galtarix.CEBPM.ThinClient.DocumentServices.DeletedObjectsInfo deletedObjects = results.DeletedObjects;
                CaptureProcessor.AddAuditEntries(sessionData.ResourceIdentity, deletedObjects.DocumentIds, deletedObjects.FolderIds);

                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a object.</returns>
        public object DeleteDocument(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.DeleteDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.DeleteDocument(sessionId, commonInfo, reportingData, documentId, changeContainer);

                AuditExecutor.AddAuditLogEntry(AuditEntryType.DeleteCapturedDocument, documentId, sessionData.ResourceIdentity);

                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a object.</returns>
        public object DeleteDocument2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.DeleteDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.DeleteDocument2(sessionId, coreCommonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);

                AuditExecutor.AddAuditLogEntry(AuditEntryType.DeleteCapturedDocument, sourceDocumentId, sessionData.ResourceIdentity);

                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes multiple documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The id string.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a object.</returns>
        public object DeleteDocuments(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.DeleteDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                string[] ids = ((IEnumerable)documentIds).Cast<string>().ToArray();
                object results = processor.DeleteDocuments(sessionId, commonInfo, reportingData, ids, changeContainer);

                CaptureProcessor.AddAuditEntries(sessionData.ResourceIdentity, ids, null);

                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Rejects multiple documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The id string.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object RejectDocuments(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object documentIds, string reason, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.RejectDocumentsPages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.RejectDocuments(sessionId, commonInfo, reportingData, documentIds, reason, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unrejects multiple documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentIds">The id string.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object UnrejectDocuments(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.RejectDocumentsPages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.UnrejectDocuments(sessionId, commonInfo, reportingData, documentIds, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Rejects a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="pageIndexes">The list of pages.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object RejectPages(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, string documentId, object pageIndexes, string reason, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);


                SessionValidator.Validate5(ref sessionId, AclType.RejectPages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.RejectPages(sessionId, commonInfo, documentId, pageIndexes, reason, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unrejects pages in a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="pageIndexes">The list of pages.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object UnrejectPages(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, string documentId, object pageIndexes, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                SessionValidator.Validate5(ref sessionId, AclType.RejectPages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.UnrejectPages(sessionId, commonInfo, documentId, pageIndexes, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The id of the folder.</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object CreateFolder(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string folderId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.AllowAddFolderCmd, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.CreateFolder(sessionId, commonInfo, reportingData, folderId);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the Parent folder referred to by Id</param>
        /// <returns>Returns a BatchEditResults object</returns>
        public object CreateFolder2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
                ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.AllowAddFolderCmd, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.CreateFolder2(sessionId, coreCommonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves a folder and its contents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The id of the folder.</param>
        /// <param name="destinationFolderId">The id of the destination folder.</param>
        /// <param name="insertIndex">Index to insert the moved folder</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object MoveFolder(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string folderId, string destinationFolderId, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MoveFolder(sessionId, commonInfo, reportingData, folderId, destinationFolderId, insertIndex);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves a folder and its contents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the Parent folder referred to by Id</param>
        /// <param name="insertIndex">Index to insert the moved folder</param>
        public object MoveFolder2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);
                ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MoveFolder2(sessionId, coreCommonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Changes the document type of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="documentTypeId">The id of the document type.</param>
        /// <param name="documentTypeVersion">The document Version.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <param name="commonInfo">common info object</param>
        /// <param name="reportingData">report data object</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object ChangeDocumentType(string sessionId, string documentId, string documentTypeId, double documentTypeVersion, object changeContainer, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.ChangeDocumentClass, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.ChangeDocumentType(sessionId, documentId, documentTypeId, documentTypeVersion, changeContainer, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Changes the document type of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="documentTypeId">The id of the document type.</param>
        /// <param name="documentTypeVersion">The document Version.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <param name="coreCommonInfo">common info object</param>
        /// <param name="reportingData">report data object</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object ChangeDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string documentTypeId, double documentTypeVersion, object changeContainer, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.ChangeDocumentClass, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.ChangeDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, documentTypeId, documentTypeVersion, changeContainer, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Confirms the document type of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <param name="commonInfo">common info object</param>
        /// <param name="reportingData">report data object</param>
        /// <returns>Returns a batch edit results object.</returns>
        public object ConfirmDocumentType(string sessionId, string documentId, object changeContainer, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.ChangeDocumentClass, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.ConfirmDocumentType(sessionId, documentId, changeContainer, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Confirms the document type of the specified document in the specified folder in the specified job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <param name="coreCommonInfo">common info object</param>
        /// <param name="reportingData">report data object</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object ConfirmDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.ChangeDocumentClass, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.ConfirmDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Overrides the problem(s) on a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="commonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object OverrideDocumentProblem(string sessionId, string documentId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.OverrideDocumentProblem(sessionId, documentId, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Overrides the problem(s) on the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object OverrideDocumentProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.OverrideDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Restores the problem(s) on a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="commonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object RestoreDocumentProblem(string sessionId, string documentId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.RestoreDocumentProblem(sessionId, documentId, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Restores the problem(s) on the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object RestoreDocumentProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.RestoreDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Overrides the problems on a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The id of the folder.</param>
        /// <param name="commonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object OverrideFolderProblem(string sessionId, string folderId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.OverrideFolderProblem(sessionId, folderId, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Overrides the problems on the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object OverrideFolderProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.OverrideFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Restores the problems on a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The id of the folder.</param>
        /// <param name="commonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a object.</returns>
        public object RestoreFolderProblem(string sessionId, string folderId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.RestoreFolderProblem(sessionId, folderId, commonInfo, reportingData);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Restores the problems on the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The id of the source document</param>
        /// <param name="sourceFolderId">The id of the parent folder of the source document</param>
        /// <param name="destinationDocId">The id of the destination document</param>
        /// <param name="destinationFolderId">The id of the parent folder of the destination document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id</param>
        /// <param name="coreCommonInfo">common info.</param>
        /// <param name="reportingData">reporting data.</param>
        /// <returns>Returns a BatchEditResults object.</returns>
        public object RestoreFolderProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, AclType.OverrideProblems, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults results = processor.RestoreFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, reportingData);
                if (coreCommonInfo != null && !string.IsNullOrEmpty(coreCommonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, coreCommonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Inserts a row in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion index.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInsertRow(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInsertRow(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Inserts a row in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion index.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInsertRow2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            return CaptureTableInsertRow3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer, null);
        }

        /// <summary>
        /// Inserts a row in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion index.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <param name="columnDefinitions">the column definitions</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInsertRow3(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer, object columnDefinitions)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInsertRow2(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer, columnDefinitions);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Inserts a fully populated row in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the parent document.</param>
        /// <param name="fieldIdentity">The identity of the table.</param>
        /// <param name="data">A collection of duplicated fields.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInsertPopulatedRow(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInsertPopulatedRow(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Inserts a fully populated row in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the parent document.</param>
        /// <param name="fieldIdentity">The identity of the table.</param>
        /// <param name="data">A collection of duplicated fields.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInsertPopulatedRow2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInsertPopulatedRow2(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Inserts fully populated rows in a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of the parent document.</param>
        /// <param name="fieldIdentity">The identity of the table.</param>
        /// <param name="data">A collection of duplicated fields.</param>
        /// <param name="replace">A value indicating whether the contents of the table are to be replaced.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableAddPopulatedRows(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string documentId, object fieldIdentity, object data, bool replace, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableAddPopulatedRows(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, replace, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes one or more rows from a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="rows">The number of rows to delete.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableDeleteRow(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableDeleteRow(sessionId, commonInfo, reportingData, fieldIdentity, id, rows, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes one or more rows from a table.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="rows">The number of rows to delete.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableDeleteRow2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableDeleteRow2(sessionId, commonInfo, reportingData, fieldIdentity, id, rows, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds rows to a table to complete a series.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion index.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInterpolate(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInterpolate(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds rows to a table to complete a series.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion start index.</param>
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInterpolate2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            return CaptureTableInterpolate3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, -1, id, changeContainer);
        }

        /// <summary>
        /// Adds rows to a table to complete a series.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="fieldIdentity">A field identity.</param>
        /// <param name="rowIndex">Zero-based insertion start index.</param>
        /// <param name="endRow">Zero-based insertion end index.</param>
        ///
        /// <param name="id">The id of the lowest row of the table.</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>Returns a validation data container.</returns>
        public object CaptureTableInterpolate3(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object fieldIdentity, int rowIndex, int endRow, string id, object changeContainer)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer results = processor.CaptureTableInterpolate3(sessionId, commonInfo, fieldIdentity, rowIndex, endRow, id, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the Wcc Initialization Data
        /// </summary>
        /// <param name="sessionId">The id of the session.</param>
        /// <param name="scanVrsProfileId">The Id of the Scan VRS Profile</param>
        /// <returns>Returns a WccInitializationData object</returns>
        public WccInitializationData GetWccInitializationData(string sessionId, string scanVrsProfileId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), 0);

                string defaultScanVrsProfileId = "C525FA863EB74348961543C740ED00A0"; // Galtarix VRS Home
                ScanVrsProfile scanVrsProfile = new ServerReader().GetScanVrsProfile(
                                            new ScanVrsProfileIdentity
                                                {
                                                    Id = string.IsNullOrEmpty(scanVrsProfileId) ? defaultScanVrsProfileId : scanVrsProfileId
                                                });

                ServerSettingsServerEntity serverEntity = GlobalSettings.ServerSettings.ServerEntity;
                WccInitializationData results =
                    new WccInitializationData
                    {
                        ScanVrsProfile = scanVrsProfile,
                        AllowMaskAndRedactImages = CaptureProcessor.IsMaskAndRedactImagesAllowed(sessionId),
                        WebCaptureServiceDownloadUrl = serverEntity.WebCaptureDownloadUrl,
                        WebCaptureServiceCompatibilityMode = serverEntity.WebCaptureCompatibilityMode,
                        WebCaptureServiceSkipCompatibilityModeAlert = serverEntity.WebCaptureSkipCompatibilityModeAlert
                    };

                return results;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a captured document using a stream (typically a Base 64 stream)
        /// </summary>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="base64">The Base 64 string data</param>
        /// <param name="mimeType">The mimeType</param>
        /// <param name="captureInfo">Document Capture Info</param>        
        /// <returns>Returns Capture Info object</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "objects are disposed in fianlly block")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper", Justification = "Required")]
        public CaptureInfo CreateDocumentUsingStream(string sessionId, string base64, string mimeType, CaptureInfo captureInfo)
        {
            List<Stream> streams = new List<Stream>();
            MemoryStream tiffStream = null;
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);

                if (!string.IsNullOrEmpty(mimeType) && mimeType.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    mimeType = DsUtils.ToMimeType(mimeType);
                }

                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                if (base64 != null)
                {
                    bool isDocument = (!string.IsNullOrEmpty(mimeType) && !mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase));

                    AddPages(base64, ref streams);
                    if (captureInfo != null && captureInfo.SaveDocumentToFileSystem | isDocument)
                    {
                        tiffStream = new MemoryStream();
                        GetMultiPageTiffStream(streams, ref tiffStream);
                    }

                    captureInfo = processor.CreateDocumentUsingStreamWithCaptureInfo(sessionId, streams, tiffStream, mimeType, captureInfo);
                }

                return captureInfo;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if ((ex.ErrorCode).ToString() == ErrorCode.InvalidImageFormat.ToString().ToUpper())
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.InvalidImageFormat, ex), true);
                }

                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                if (streams != null && streams.Count > 0)
                {
                    foreach (MemoryStream stream in streams)
                    {
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }

                    streams.Clear();
                }

                if (tiffStream != null)
                {
                    tiffStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates a captured document using a stream (typically a Base 64 stream)
        /// </summary>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="stream">The memory stream data</param>
        /// <param name="mimeType">The mimeType</param>
        /// <param name="captureInfo">Document Capture Info</param>        
        /// <returns>Returns Capture Info object</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper", Justification = "required")]
        public CaptureInfo CreateDocumentUsingMemoryStream(string sessionId, MemoryStream stream, string mimeType, CaptureInfo captureInfo)
        {
            try
            {
                SessionValidator.Validate5(ref sessionId, (AclType)(-1), 0);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                List<Stream> pages = new List<Stream>();
                pages.Add(stream);

                captureInfo = processor.CreateDocumentUsingStreamWithCaptureInfo(sessionId, pages, stream, mimeType, captureInfo);
                return captureInfo;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                if ((ex.ErrorCode).ToString() == ErrorCode.InvalidImageFormat.ToString().ToUpper())
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.InvalidImageFormat, ex), true);
                }

                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a captured document, or adds pages to one, in a folder of the given batch from a memory stream
        /// </summary>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="stream">The document content</param>
        /// <param name="mimeType">The mimeType</param>
        /// <param name="batchInfo">The batch, folder and document the content goes to</param>
        /// <returns>Returns the batch info with the ids of the folder and document</returns>
        public BatchInfo CreateDocumentUsingStreamWithBatchId(string sessionId, MemoryStream stream, string mimeType, BatchInfo batchInfo)
        {
            if (batchInfo == null)
            {
                return null;
            }

            CaptureInfo captureInfo = new CaptureInfo
            {
                FolderId = batchInfo.FolderId,
                DocumentId = batchInfo.DocumentId,
                AddPageToExistingDocument = batchInfo.AddPageToExistingDocument,
                AddPagesToExistingDocument = batchInfo.AddPagesToExistingDocument,
                SaveDocumentToFileSystem = batchInfo.SaveDocumentToFileSystem,
                DocumentTypeIdentity = batchInfo.DocumentTypeIdentity,
                FolderTypeIdentity = batchInfo.FolderTypeIdentity,
                InsertIndex = batchInfo.InsertIndex,
                SourceFileName = batchInfo.SourceFileName
            };

            captureInfo = this.CreateDocumentUsingMemoryStream(sessionId, stream, mimeType, captureInfo);
            batchInfo.FolderId = captureInfo.FolderId;
            batchInfo.DocumentId = captureInfo.DocumentId;
            batchInfo.OutOfAllVolume = captureInfo.OutOfAllVolume;
            return batchInfo;
        }

        /// <summary>
        /// Deletes the specified page
        /// </summary>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="captureInfo">Document Capture Info</param>            
        /// <param name="documentId">the id of the document</param>
        /// <param name="pageIndex">The index of the page to be deleted</param>             
        public void DeletePage(string sessionId, CaptureInfo captureInfo, string documentId, int pageIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndex);

                SessionValidator.Validate5(ref sessionId, AclType.DeletePages, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();

                // Client will pass only documentId for now, but future versions of API will pass folderId and documentId.
                // Set DocumentId and FolderId in captureInfo.
                if (captureInfo == null)
                {
                    captureInfo = new CaptureInfo();
                    captureInfo.DocumentId = documentId;
                }
                else if ((captureInfo != null) && (string.IsNullOrEmpty(captureInfo.DocumentId)))
                {
                    captureInfo.DocumentId = documentId;
                }

                if (!string.IsNullOrEmpty(captureInfo.DocumentId) && (string.IsNullOrEmpty(captureInfo.FolderId)))
                {
                    // Get FolderId if not passed in client.
                    CaptureObject captureObject = new CaptureObject() { DocumentId = captureInfo.DocumentId };
                    RuntimeFieldIdentity runtimefieldIdentity = new RuntimeFieldIdentity("F54574DE15514CD58572E40F8BEA6FE2");
                    CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                    DocumentFieldValue docFieldvalue = captureDocumentProcessor.GetDocumentFieldValue(captureObject, runtimefieldIdentity);
                    captureInfo.FolderId = Convert.ToString(docFieldvalue.Value, CultureInfo.InvariantCulture);
                }

                processor.DeletePage(sessionId, captureInfo, documentId, pageIndex);
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Merge One document into another
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="commonInfo">information about the batch and activity</param>
        /// <param name="reportingData">activity status information</param>
        /// <param name="fromDocumentId">id of the source document</param>
        /// <param name="toDocumentId">id of the destination document</param>
        /// <param name="changeContainer">pending Action changes</param>
        /// <returns>a batch Edit results object</returns>
        public object MergeDocument(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string fromDocumentId, string toDocumentId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("fromDocumentId", fromDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("fromDocumentId", fromDocumentId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.MergeDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MergeDocument(sessionId, commonInfo, reportingData, fromDocumentId, toDocumentId, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Merge More than two documents into another
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="commonInfo">information about the batch and activity</param>
        /// <param name="reportingData">activity status information</param>
        /// <param name="documentIds">a collection of Ids of documents to be merge</param>
        /// <param name="changeContainer">Pending Action changes</param>
        /// <returns>a batch edit results object</returns>
        public object MergeDocuments(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.MergeDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MergeDocuments(sessionId, commonInfo, reportingData, documentIds, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Merge One document into another
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="commonInfo">information about the batch and activity</param>
        /// <param name="reportingData">activity status information</param>
        /// <param name="sourceDocumentId">id of the source document</param>
        /// <param name="destinationDocId">id of the destination document</param>
        /// <param name="parentFolderId">id of the parent folder referred to by this command</param>
        /// <param name="changeContainer">pending Action changes</param>
        /// <returns>a result object</returns>
        public object MergeDocument2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string destinationDocId, string parentFolderId, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.MergeDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MergeDocument2(sessionId, commonInfo, reportingData, sourceDocumentId, destinationDocId, parentFolderId, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Merge More than two documents into another
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="commonInfo">information about the batch and activity</param>
        /// <param name="reportingData">activity status information</param>
        /// <param name="sourceDocumentId">the id of the source document</param>
        /// <param name="parentFolderId">The id of the parent folder referred to by Id parameter</param>
        /// <param name="documentIds">a collection of Ids of documents to be merged</param>
        /// <param name="changeContainer">pending Action changes</param>
        /// <returns>a result object</returns>
        public object MergeDocuments2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, DalsaTix.Core.Model.Capture.ReportingData reportingData, string sourceDocumentId, string parentFolderId, object documentIds, object changeContainer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

                SessionValidator.Validate5(ref sessionId, AclType.MergeDocuments, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();
                object results = processor.MergeDocuments2(sessionId, commonInfo, reportingData, sourceDocumentId, parentFolderId, documentIds, changeContainer);
                if (commonInfo != null && !string.IsNullOrEmpty(commonInfo.BatchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(sessionId, commonInfo.BatchId);
                }

                return results;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Runs the MovePages operation.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="captureInfo">The document Capture Info</param>            
        /// <param name="sourceDocumentId">the id of the source document</param>
        /// <param name="destinationDocId">the id of the destination document</param>
        /// <param name="pageIndex">The index of the selected page in a document.</param>
        /// <param name="insertIndex">The index of the location in which this node is to be moved</param>
        /// <returns>Returns Capture Info object</returns>
        public CaptureInfo MovePage(string sessionId, CaptureInfo captureInfo, string sourceDocumentId, string destinationDocId, int pageIndex, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);
                ArgumentValidator.ValidateForNotNull("captureInfo", captureInfo);

                SessionValidator.Validate5(ref sessionId, AclType.OtherBatchEditingOperations, PermissionType.Allowed);
                CaptureRuntimeProcessor processor = new CaptureRuntimeProcessor();

                // Client will pass only documentId for now, but future versions of API will pass folderId and documentId.
                // Set DocumentId and FolderId in captureInfo.
                if ((captureInfo == null) || (string.IsNullOrEmpty(captureInfo.DocumentId)) || (string.IsNullOrEmpty(captureInfo.FolderId)))
                {
                    captureInfo.DocumentId = sourceDocumentId;
                    CaptureObject captureObject = new CaptureObject() { DocumentId = sourceDocumentId };

                    if (!string.IsNullOrEmpty(captureInfo.DocumentId) && (string.IsNullOrEmpty(captureInfo.FolderId)))
                    {
                        // Get FolderId if not passed in client.
                        RuntimeFieldIdentity runtimefieldIdentity = new RuntimeFieldIdentity("F54574DE15514CD58572E40F8BEA6FE2");
                        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                        DocumentFieldValue docFieldvalue = captureDocumentProcessor.GetDocumentFieldValue(captureObject, runtimefieldIdentity);
                        captureInfo.FolderId = Convert.ToString(docFieldvalue.Value, CultureInfo.InvariantCulture);
                    }
                }

                processor.MovePage(sessionId, captureInfo, sourceDocumentId, destinationDocId, pageIndex, insertIndex);
                return captureInfo;
            }
            catch (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Extract the profile names from the process and validate the profile names
        /// </summary>
        /// <param name="activitySettings">Activity setting.</param>
        /// <param name="processSettings">Process setting.</param>
        /// <param name="result">Capture initialization resul.t</param>
        /// <param name="captureProfiles">list of capture profiles</param>
        private void RetrieveProfileInformation(ActivitySettings activitySettings, ProcessCaptureSettings processSettings, CaptureInitializationData result, CaptureProfiles captureProfiles)
        {
            ScanVrsProfileIdentityCollection profileNames = new ScanVrsProfileIdentityCollection();
            SeparationProfileIdentityCollection separationProfileNames = new SeparationProfileIdentityCollection();
            BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfileNames = new BarcodePatchcodeProfileIdentityCollection();

            GetProfileSettings(activitySettings, processSettings, profileNames, separationProfileNames, barcodePatchcodeProfileNames);
            List<ScanVrsProfile> scanVrsProfiles = new List<ScanVrsProfile>();
            Hashtable hashtable = new Hashtable();

            // populate profile objects from capture profiles
            foreach (ScanVrsProfile item in captureProfiles.ScanVrsProfiles)
            {
                hashtable.Add(item.Identity.Id, item);
            }

            //// Get the profile objects which are valid and present in the capture setting in the BPD
            foreach (ScanVrsProfileIdentity scanProfile in profileNames)
            {
                if (hashtable.ContainsKey(scanProfile.Id))
                {
                    scanVrsProfiles.Add(hashtable[scanProfile.Id] as ScanVrsProfile);
                }
            }

            if (scanVrsProfiles.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoScanVrsProfilesOnServer);
            }

            IEnumerable<SeparationProfile> validSeparationProfiles =
                from separationProfile in captureProfiles.SeparationProfiles
                join processSeparationCapture in separationProfileNames on separationProfile.Identity.Id equals processSeparationCapture.Id
                orderby processSeparationCapture.Name
                select separationProfile;

            // Check for barcode profile
            BarcodePatchcodeProfile scanBarcodePatchcodeProfiles = null;
            foreach (BarcodePatchcodeProfile item in captureProfiles.BarcodePatchcodeProfiles)
            {
                if (barcodePatchcodeProfileNames.Count > 0 && item.Identity.Id == barcodePatchcodeProfileNames[0].Id)
                {
                    scanBarcodePatchcodeProfiles = item;
                    break;
                }
            }

            result.AddVrsProfiles(scanVrsProfiles);
            result.AddSeparationProfiles(validSeparationProfiles.ToList());
            result.AddBarcodePatchcodeProfile(scanBarcodePatchcodeProfiles);
        }

        /// <summary>
        /// Get Capture Active Directory Service for this resource
        /// </summary>
        /// <param name="sessionId">Current SessionId</param>
        /// <param name="result">output for updating Capture Settings</param>
        /// <param name="processIdentity">Process Identity</param> 
        private void GetCaptureACLSettings(string sessionId, CaptureInitializationData result, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("result", result);
            CapturePermissions capturePermissions = new CapturePermissions();

            using (CoreServiceChannelFactory<ISecurityService> factory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
            {
                ISecurityService service = factory.CreateChannel();
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, (AclType)(-1), 0);
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = sessionData.ResourceIdentity.Id;
                ResourceAclCollection resourceAcls = service.GetCaptureResourceACLs(sessionId, resourceIdentity);
                if (resourceAcls != null)
                {
                    foreach (ResourceAcl resourceAcl in resourceAcls)
                    {
                        bool acl = (resourceAcl.PermissionType == PermissionType.Allowed);
                        switch (resourceAcl.AclType)
                        {
                            case AclType.DeleteDocuments:
                                capturePermissions.DeleteDocuments = acl;
                                break;
                            case AclType.MaintainDocumentAnnotation:
                                capturePermissions.Annotations = acl;
                                break;
                            case AclType.RejectDocumentsPages:
                                capturePermissions.RejectDocuments = acl;
                                break;
                            case AclType.OverrideProblems:
                                capturePermissions.OverrideProblems = acl;
                                break;
                            case AclType.OnlineLearning:
                                capturePermissions.OnlineLearning = acl;
                                break;
                            case AclType.ChangeDocumentClass:
                                capturePermissions.ChangeDocumentsAccess = acl;
                                break;
                            case AclType.AllowAddFolderCmd:
                                capturePermissions.AddFolderAccess = acl;
                                break;
                            case AclType.OtherBatchEditingOperations:
                                capturePermissions.BatchEditingOperationsAccess = acl;
                                break;
                            case AclType.DeleteFolders:
                                capturePermissions.DeleteFolders = acl;
                                break;
                            case AclType.DeletePages:
                                capturePermissions.DeletePages = acl;
                                break;
                            case AclType.AllowSplitOnBackPage:
                                capturePermissions.SplitOnBackPageAccess = acl;
                                break;
                            case AclType.SplitDocument:
                                capturePermissions.SplitDocumentAccess = acl;
                                break;
                            case AclType.RejectPages:
                                capturePermissions.RejectPagesAccess = acl;
                                break;
                            case AclType.RotatePages:
                                capturePermissions.RotatePagesAccess = acl;
                                break;
                            case AclType.CreateDocumentsAndPages:
                                capturePermissions.CreateDocumentAndPagesAccess = acl;
                                break;
                            case AclType.ModifyReadDocuments:
                                capturePermissions.ModifyDocumentAccess = acl;
                                break;
                            case AclType.ConfirmFields:
                                capturePermissions.ConfirmFieldsAccess = acl;
                                break;
                            case AclType.MergeDocuments:
                                capturePermissions.MergeDocuments = acl;
                                break;
                            case AclType.MaskAndRedactImages:
                                capturePermissions.MaskAndRedactImages = acl;
                                break;
                            case AclType.WebCaptureMaskAndRedact:
                                capturePermissions.WebCaptureMaskAndRedactImages = acl;
                                break;
                        }
                    }
                }
            }

            using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService service = factory.CreateChannel();

                if (service.GetProcessAccessPermission(sessionId, processIdentity, (short)AccessType.ScanVrsProfileAccess) == 0)
                {
                    capturePermissions.ScanVrsProfilesAccess = true;
                }

                if (service.GetProcessAccessPermission(sessionId, processIdentity, (short)AccessType.SeparationProfileAccess) == 0)
                {
                    capturePermissions.SeparationProfileAccess = true;
                }
            }

            result.CapturePermissions = capturePermissions;
        }

        /// <summary>
        /// Extract the profile identities from the process and validate the profile identities
        /// </summary>
        /// <param name="activitySettings">Activity setting.</param>
        /// <param name="processSettings">Process setting.</param>
        /// <param name="scanProfiles">List of scan profiles</param>
        /// <param name="separationProfiles">List of separation profiles</param>
        /// <param name="barcodePatchcodeProfiles">List of barcode patchcode profiles</param>
        private void GetProfileSettings(
            ActivitySettings activitySettings,
            ProcessCaptureSettings processSettings,
            ScanVrsProfileIdentityCollection scanProfiles,
            SeparationProfileIdentityCollection separationProfiles,
            BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfiles)
        {
            if (activitySettings != null)
            {
                ScanCaptureActivitySettings scanSettings = activitySettings as ScanCaptureActivitySettings;
                if (scanSettings.ScanVrsProfiles == null || scanSettings.ScanVrsProfiles.Count == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RequiredScanVrsProfilesNotSpecified);
                }

                scanProfiles.AddRange(scanSettings.ScanVrsProfiles);

                if (scanSettings.SeparationProfile != null)
                {
                    separationProfiles.Add(scanSettings.SeparationProfile);
                }

                if (scanSettings.BarcodePatchcodeProfile != null)
                {
                    barcodePatchcodeProfiles.Add(scanSettings.BarcodePatchcodeProfile);
                }
            }
            else if (processSettings != null && processSettings.ScanVrsProfiles != null && processSettings.ScanVrsProfiles.Count > 0)
            {
                scanProfiles.AddRange(processSettings.ScanVrsProfiles);
                separationProfiles.Add(processSettings.SeparationProfile);
                barcodePatchcodeProfiles.Add(processSettings.BarcodePatchcodeProfile);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.RequiredScanVrsProfilesNotSpecified);
            }
        }

        /// <summary>
        /// Get Activity Settings
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="processIdentity">Process Identity</param> 
        /// <returns>object of the current activity settings</returns>
        private ActivitySettings GetActivitySettings(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity)
        {
            ActivitySettings activitySettings = null;

            if (jobActivityIdentity != null)
            {
                ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
                processActivityIdentity.ProcessId = processIdentity.Id;
                processActivityIdentity.ProcessName = processIdentity.Name;
                processActivityIdentity.Version = processIdentity.Version;
                processActivityIdentity.NodeId = jobActivityIdentity.NodeId;

                using (CoreServiceChannelFactory<IActivityService> factory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService service = factory.CreateChannel();
                    activitySettings = service.GetCaptureActivitySettings(sessionId, processActivityIdentity);
                }
            }

            return activitySettings;
        }

        /// <summary>
        /// Validate activity settings and activity type object.
        /// </summary>
        /// <param name="activitySettings">The activity setting.</param>
        /// <param name="activityType">The activity type.</param>
        private void ValidateActivitySettingsAgainstActivityType(ActivitySettings activitySettings, short activityType)
        {
            if (activitySettings != null)
            {
                bool throwException = false;
                switch ((ActivityType)activityType)
                {
                    case ActivityType.Scan:
                        throwException = !(activitySettings is ScanCaptureActivitySettings);
                        break;

                    case ActivityType.DocumentReview:
                        throwException = !(activitySettings is DocumentReviewCaptureActivitySettings);
                        break;

                    case ActivityType.Validation:
                        throwException = !(activitySettings is ValidationCaptureActivitySettings);
                        break;

                    case ActivityType.Verification:
                        throwException = !(activitySettings is VerificationCaptureActivitySettings);
                        break;
                }

                if (throwException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CurrentActivitySettingDoesNotExistInProcess);
                }
            }
        }

        /// <summary>
        /// Gets the capture classification group id.
        /// </summary>
        /// <param name="activitySettings">The activity settings.</param>
        /// <param name="processSettings">The process settings.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="jobActivity">The job activity.</param>
        /// <param name="allowOperatorClassify">if set to <c>true</c> [allow operator classify].</param>
        /// <returns>
        /// Returns the classification group id.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        private string GetCaptureClassificationGroupId(ActivitySettings activitySettings, ProcessCaptureSettings processSettings,
                                                        short activityType, JobActivity jobActivity, out bool allowOperatorClassify)
        {
            allowOperatorClassify = true;
            if (activitySettings != null)
            {
                switch ((ActivityType)activityType)
                {
                    case ActivityType.Scan:
                        ScanCaptureActivitySettings scanActivitySetting = new ScanCaptureActivitySettings();
                        scanActivitySetting = activitySettings as ScanCaptureActivitySettings;
                        return this.GetCaptureClassificationGroupId(scanActivitySetting.ClassificationGroupLevel, scanActivitySetting.ClassificationGroup, scanActivitySetting.ClassificationGroupVarId, processSettings, jobActivity, out allowOperatorClassify);

                    case ActivityType.Validation:
                        ValidationCaptureActivitySettings validationActivitySettings = new ValidationCaptureActivitySettings();
                        validationActivitySettings = activitySettings as ValidationCaptureActivitySettings;
                        return this.GetCaptureClassificationGroupId(validationActivitySettings.ClassificationGroupLevel, validationActivitySettings.ClassificationGroup, validationActivitySettings.ClassificationGroupVarId, processSettings, jobActivity, out allowOperatorClassify);

                    case ActivityType.Verification:
                        if (processSettings != null && processSettings.ClassificationGroup != null)
                        {
                            return processSettings.ClassificationGroup.Id;
                        }

                        break;

                    case ActivityType.DocumentReview:
                        DocumentReviewCaptureActivitySettings documentReviewActivitySettings = new DocumentReviewCaptureActivitySettings();
                        documentReviewActivitySettings = activitySettings as DocumentReviewCaptureActivitySettings;
                        return this.GetCaptureClassificationGroupId(documentReviewActivitySettings.ClassificationGroupLevel, documentReviewActivitySettings.ClassificationGroup, documentReviewActivitySettings.ClassificationGroupVarId, processSettings, jobActivity, out allowOperatorClassify);
                }

                return null;
            }

            return processSettings?.ClassificationGroup?.Id;
        }

        /// <summary>
        /// Gets the capture classification group id.
        /// </summary>
        /// <param name="classificationGroupLevel">The classification group level.</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="classificationGroupVarId">The classification group variable id.</param>
        /// <param name="processSettings">The process settings.</param>
        /// <param name="jobActivity">The job activity.</param>
        /// <param name="allowOperatorClassify">if set to <c>true</c> [allow operator classify].</param>
        /// <returns>Returns the classification group id.</returns>
        private string GetCaptureClassificationGroupId(ClassificationGroupLevel classificationGroupLevel, ClassificationGroupIdentity classificationGroup, string classificationGroupVarId,
                                                        ProcessCaptureSettings processSettings, JobActivity jobActivity, out bool allowOperatorClassify)
        {
            string classificationGroupId = string.Empty;

            allowOperatorClassify = true;

            if (classificationGroupLevel != ClassificationGroupLevel.None && classificationGroup != null && string.IsNullOrEmpty(classificationGroupVarId))
            {
                classificationGroupId = classificationGroup.Id;
                if (classificationGroupLevel == ClassificationGroupLevel.Job)
                {
                    if (processSettings != null && processSettings.ClassificationGroup != null)
                    {
                        classificationGroupId = processSettings.ClassificationGroup.Id;
                    }
                }
            }
            else if (classificationGroupLevel == ClassificationGroupLevel.None &&
                       (classificationGroup != null || processSettings?.ClassificationGroup != null))
            {
                classificationGroupId = classificationGroup?.Id;
                if (processSettings != null && processSettings.ClassificationGroup != null)
                {
                    classificationGroupId = processSettings.ClassificationGroup.Id;
                }

                if (!string.IsNullOrEmpty(classificationGroupId))
                {
                    DocumentGroupCollection documentGroups = new CaptureConfigurationReader().GetClassificationGroupAndDocumentGroups(new ClassificationGroupIdentity { Id = classificationGroupId }).Item2;

                    // Disable classification selection in the classification dialog if only one Document type is available in the classificationgroup
                    if (documentGroups.Sum(g =>
                        g.DocumentTypes != null
                            ? g.DocumentTypes.Where(dg => dg.ParentDocumentType != null
                                                            && !string.IsNullOrEmpty(dg.Name)
                                                            && dg.AvailableForManualClassification).ToList().Count
                            : 0) == 1)
                    {
                        allowOperatorClassify = false;
                    }
                    else
                    {
                        classificationGroupId = string.Empty;
                    }
                }
                else
                {
                    classificationGroupId = string.Empty;
                }
            }
            else if (!string.IsNullOrEmpty(classificationGroupVarId))
            {
                classificationGroupId = this.GetClassificationGroupId(jobActivity, classificationGroupVarId);
            }

            return classificationGroupId;
        }

        /// <summary>
        /// Gets the classification group id.
        /// </summary>
        /// <param name="jobActivity">The job activity.</param>
        /// <param name="classificationGroupVarId">The classification group variable id.</param>
        /// <returns>Returns the classification group id.</returns>
        private string GetClassificationGroupId(JobActivity jobActivity, string classificationGroupVarId)
        {
            VariableCollection variables = new VariableCollection();
            Variable classifiationGroupVariable = new Variable();
            classifiationGroupVariable.Identity = new VariableIdentity()
            {
                Id = classificationGroupVarId
            };

            variables.Add(classifiationGroupVariable);

            string classificationGroupId = new VariableReader().RetrieveClassificationGroupVariableValues(jobActivity, variables);
            return classificationGroupId;
        }

        /// <summary>
        /// Gets the capture activity runtime data.
        /// </summary>
        /// <param name="inputOutputVariables">The input and output variables.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <returns>Returns the capture activity runtime data.</returns>
        private CaptureActivityRuntimeData GetCaptureActivityRuntimeData(InputOutputVariables inputOutputVariables, short activityType)
        {
            CaptureActivityRuntimeData captureActivityRuntimeData = new CaptureActivityRuntimeData();
            bool isScanActivity = (ActivityType)activityType == ActivityType.Scan;

            if (inputOutputVariables != null)
            {
                this.GetTargetDocumentOrFolder(inputOutputVariables.InputVariables, captureActivityRuntimeData, isScanActivity);

                if (isScanActivity)
                {
                    this.GetNewDocumentOrFolder(inputOutputVariables.OutputVariables, captureActivityRuntimeData);
                }
            }

            if (captureActivityRuntimeData.ScanningToNewDocOrFolder())
            {
                captureActivityRuntimeData = null;
            }

            return captureActivityRuntimeData;
        }

        /// <summary>
        /// Gets the target document or folder.
        /// </summary>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="captureActivityRuntimeData">The capture activity runtime data.</param>
        /// <param name="isScanActivity">if set to <c>true</c> [is scan activity].</param>
        private void GetTargetDocumentOrFolder(VariableCollection inputVariables, CaptureActivityRuntimeData captureActivityRuntimeData, bool isScanActivity)
        {
            bool isDocumentEmpty = false;
            bool isFolderEmpty = false;

            foreach (Variable variable in inputVariables)
            {
                #region Document Input Variable check
                if ((int)variable.VariableType == (int)VariableType.Document)
                {
                    if (!string.IsNullOrEmpty(variable.Value as string))
                    {
                        DocumentVariableValue documentVariableValue = (DocumentVariableValue)CaptureFormVariableHelper.Deserialize(variable.Value as string, typeof(DocumentVariableValue));
                        captureActivityRuntimeData.TargetDocumentId = documentVariableValue.InstanceId.ToString();
                        isDocumentEmpty = true;
                    }
                }
                #endregion
                #region Folder Input Variable check
                else if ((int)variable.VariableType == (int)VariableType.Folder)
                {
                    if (!string.IsNullOrEmpty(variable.Value as string))
                    {
                        FolderVariableValue folderVariableValue = (FolderVariableValue)CaptureFormVariableHelper.Deserialize(variable.Value as string, typeof(FolderVariableValue));
                        captureActivityRuntimeData.TargetFolderId = folderVariableValue.InstanceId.ToString();
                        isFolderEmpty = true;
                    }
                }
                #endregion
            }

            if (isScanActivity)
            {
                if (isDocumentEmpty && string.IsNullOrEmpty(captureActivityRuntimeData.TargetDocumentId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedDocumentDoesNotExistInTheJob);
                }

                if (isFolderEmpty && string.IsNullOrEmpty(captureActivityRuntimeData.TargetFolderId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedFolderDoesNotExistInTheJob);
                }
            }
        }

        /// <summary>
        /// Gets the new document or folder.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        /// <param name="captureActivityRuntimeData">The capture activity runtime data.</param>
        private void GetNewDocumentOrFolder(VariableCollection outputVariables, CaptureActivityRuntimeData captureActivityRuntimeData)
        {
            foreach (Variable variable in outputVariables)
            {
                if ((int)variable.VariableType == (int)VariableType.Document)
                {
                    captureActivityRuntimeData.NewDocumentId = variable.Value.ToString();
                }
                else if ((int)variable.VariableType == (int)VariableType.Folder)
                {
                    captureActivityRuntimeData.NewFolderId = variable.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the Set allow activity with invalid fields flag value from process Settings.
        /// </summary>
        /// <param name="activityType">The activity type.</param>
        /// <param name="result">The result object.</param>
        /// <param name="activitySettings">The activity settings from the process.</param>
        private void SetAllowActivityWithInvalidFields(short activityType, CaptureInitializationData result, ActivitySettings activitySettings)
        {
            if (activityType == (short)ActivityType.Validation)
            {
                ValidationCaptureActivitySettings validationSettings = activitySettings as ValidationCaptureActivitySettings;
                result.AllowActivityWithInvalidFields = validationSettings.AllowCompleteActivityWithInvalidFields;
            }
            else if (activityType == (short)ActivityType.Verification)
            {
                VerificationCaptureActivitySettings verificationSettings = activitySettings as VerificationCaptureActivitySettings;
                result.AllowActivityWithInvalidFields = verificationSettings.AllowCompleteActivityWithInvalidFields;
            }
        }

        /// <summary>
        /// Transforms Document Services exceptions into a proper user exception. (TAG-888) Use where we don't expect the CEBPM session to be closed.
        /// </summary>
        /// <param name="documentServicesException">The Document Services exception to transform.</param>
        /// <returns>User exception to throw.</returns>
        private Exception HandleDocumentServicesException(Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
        {
            Exception exception = documentServicesException;
            if (documentServicesException.ErrorCode == DsErrorCode.BatchCanceled)
            {
                // Don't attempt to return any valid instance id for this error situation (since we expect batch to be canceled)
                CaptureContextData.Current.DeactivateBatchCache();
                exception = ExceptionHandler.CreateUserException(ErrorCode.BatchCanceled, documentServicesException, documentServicesException.Message);
            }

            // Convert to nice SOAP exception if not convertable into a user exception or something.
            return ExceptionHandler.ProcessExceptionAsFault(exception, true);
        }

        /// <summary>
        /// Gets the multi page TIFF stream
        /// </summary>
        /// <param name="streams">The list of streams passed to it</param>
        /// <param name="tiffStream">The stream that will contain the multipage TIFF</param>         
        private void GetMultiPageTiffStream(List<Stream> streams, ref MemoryStream tiffStream)
        {
            if (streams.Count > 1)
            {
                TiffDecoder decoder = new TiffDecoder();
                TiffFile tiffFile = new TiffFile();
                foreach (MemoryStream stream in streams)
                {
                    TiffDirectory directory = new TiffDirectory(decoder.Read(stream, null));
                    tiffFile.Images.Add(directory);
                }

                tiffFile.Save(tiffStream);
            }
            else
            {
                tiffStream = new MemoryStream(((MemoryStream)streams[0]).ToArray());
            }
        }

        /// <summary>
        /// Adds pages to the list of memory streams.
        /// </summary>
        /// <param name="base64">String data to be split into pages</param>
        /// <param name="memoryStreams">list of streams as pages</param>
        private void AddPages(string base64, ref List<Stream> memoryStreams)
        {
            string[] pages = base64.Split(new char[] { ',' });  // each page is separated by a comma
            for (int i = 0; i < pages.Length; i++)
            {
                memoryStreams.Add(new MemoryStream(Convert.FromBase64String(pages[i])));
            }
        }

        /// <summary>
        /// get process settings
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="processIdentity">the process identity for which settings to be retrieved</param>
        /// <returns>ProcessAdditionalSettings object</returns>
        private BusinessProcessSettings GetProcessSettings(string sessionId, ProcessIdentity processIdentity)
        {
            BusinessProcessSettings processSettings = null;

            using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                processSettings = factory.CreateChannel().GetProcessSettings(sessionId, processIdentity);
            }

            return processSettings;
        }

        /// <summary>
        /// Method to Get ProcessDetails For EPC
        /// </summary>
        /// <param name="embeddedProcessCount">the EPCs </param>
        /// <param name="dataProcessIdentity"> the process identity </param>
        /// <param name="jobSummary"> job summary from dataaccess </param>
        private void GetProcessDetailsBasedOnEpc(short embeddedProcessCount, ProcessIdentity dataProcessIdentity, JobSummary jobSummary)
        {
            if (embeddedProcessCount > 0)
            {
                dataProcessIdentity.Id = jobSummary.ParentProcessId;
                dataProcessIdentity.Name = jobSummary.ParentProcessName;
                dataProcessIdentity.Version = jobSummary.ParentProcessVersion;
            }
            else
            {
                dataProcessIdentity.Id = jobSummary.ProcessId;
                dataProcessIdentity.Name = jobSummary.ProcessName;
                dataProcessIdentity.Version = jobSummary.ProcessVersion;
            }
        }
        #endregion
    }
}
