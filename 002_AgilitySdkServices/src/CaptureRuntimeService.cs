/*
 * Exposes capture runtime operations as a service whose public methods forward each request to a
 * core capture runtime service over a channel. A typical method checks some of its arguments, then
 * creates a channel factory from CoreServicesCommunicator inside a using block. It converts SDK
 * model arguments such as CommonInfo, ReportingData, CaptureInfo and identity objects to their
 * DalsaTix core counterparts, calls the core operation of the same or a related name, and converts
 * typed replies back to SDK models while untyped object arguments and replies pass through
 * unchanged. Any exception from validation, conversion or the remote call is replaced by whatever
 * ExceptionHandler.ProcessExceptionAsFault returns. No state is kept between calls: each one
 * builds and disposes its own factory.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

namespace Agility.Sdk.Services
{
/// <summary>
/// SDK exposed service implementation for CaptureRuntimeService.
/// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class CaptureRuntimeService : DefaultSdkServiceBehavior, ICaptureRuntimeService
  {
    #region Confirm/Force/Verify field methods

    /// <summary>
    /// Forwards a field confirmation to the core service and returns nothing; ConfirmField2 has the
    /// same arguments but returns the core reply. Only id is checked up front. sessionId,
    /// fieldIdentity, baseField and changes go to the core call exactly as given. A null commonInfo
    /// is not rejected; it is sent to the core side as a null core CommonInfo.
    /// </summary>
    public void ConfirmField(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        // Declared before the try and left null unless a non-null SDK CommonInfo is converted
        // inside the using block, so the core call always gets either a converted copy or null.
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            // The check runs before any channel factory is built, so a request with a missing id
            // never opens a connection. Because it sits inside the try, anything it throws is also
            // replaced through ExceptionHandler, exactly like a failure of the remote call.
            ArgumentValidator.ValidateForNotNull("id", id);

            // The factory lives only for this call. Leaving the using block, normally or through
            // an exception, disposes it, so no channel or factory is shared between requests and
            // nothing has to be cleaned up by the caller.
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // commonInfo is optional for this operation: when it is null no conversion is
                // attempted and the core method receives null in the CommonInfo position.
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // Only CommonInfo is translated to the core model; fieldIdentity, baseField and
                // changes are untyped objects and reach the core method as the same references
                // this method received.
                service.ConfirmField(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            // The caller never sees ex itself. ProcessExceptionAsFault returns an exception built
            // from ex, and this throw statement raises that returned object, so removing the throw
            // keyword would make the method continue silently after a failure.
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Same validation and CommonInfo conversion as ConfirmField, but the core reply is handed
      /// back to the caller untouched as an object, with no conversion to an SDK type.
      /// </summary>
      public object ConfirmField2(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
        // results starts as null and is replaced only by the core reply. The return below the try
        // is reached only when no exception escaped, so the caller gets either the core reply or
        // an exception, never a half-built result.
        object results = null;

        try
        {
            // As in ConfirmField, id is the only argument checked, and the check comes before the
            // channel factory so an invalid request does no connection work.
            ArgumentValidator.ValidateForNotNull("id", id);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The reply of the core ConfirmField2 is stored as it comes back, null included; a
                // null reply from the core side reaches the caller as null.
                results = service.ConfirmField2(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        // Returned after the using block has disposed the factory; results holds a reference to
        // the reply, so disposing the factory does not clear it.
        return results;
    }

    /// <summary>
    /// Forwards a force-valid request for a field. Unlike ConfirmField, no argument is checked
    /// here, so a null or empty id travels to the core service and the outcome for such input is
    /// decided there. The argument list and CommonInfo handling otherwise match ConfirmField
    /// exactly.
    /// </summary>
    public void ForceValidField(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            // With no validation step, creating the channel factory is the first thing this method
            // does; any failure from here on, including a failed conversion, is replaced by the
            // catch below.
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    // Conversion happens after the channel has been created, so a failing
                    // ConvertToCoreModel still leaves the using block and disposes the factory
                    // before the exception reaches the catch.
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The core ForceValidField takes the same seven arguments in the same order, with
                // the converted CommonInfo in the second position.
                service.ForceValidField(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Returning counterpart of ForceValidField: the same unchecked arguments, with the core
      /// ForceValidField2 reply passed back as an untyped object.
      /// </summary>
      public object ForceValidField2(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The reply is not inspected or converted; whatever object the core service
                // returns is what the SDK caller receives.
                results = service.ForceValidField2(sessionId, coreCommonInfo, id, isFolder, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Forwards a field verification with the extra isVerified flag. The flag is not interpreted
    /// here, so true and false follow the same path and only the core service tells them apart. No
    /// argument is validated, so id may be null when it reaches the core call.
    /// </summary>
    public void VerifyField(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      bool isVerified,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                // A fresh channel per call keeps verification requests independent; two concurrent
                // VerifyField calls each get their own factory and channel.
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // isVerified sits between isFolder and fieldIdentity, matching the core signature.
                // Because both flags are bool, swapping them would still compile but would send
                // each value in the other's place.
                service.VerifyField(sessionId, coreCommonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Returning counterpart of VerifyField: the same eight arguments in the same order, with the
      /// core VerifyField2 reply returned as an untyped object.
      /// </summary>
      public object VerifyField2(
      string sessionId,
      CommonInfo commonInfo,
      string id,
      bool isFolder,
      bool isVerified,
      object fieldIdentity,
      object baseField,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // As with the other numbered field methods, the core reply is returned unchanged,
                // so its shape is defined entirely by the core service.
                results = service.VerifyField2(sessionId, coreCommonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Sends a change set for the session with only CommonInfo as context; no document, folder or
    /// field id is involved. changes is not checked, so a null change set is passed on as null.
    /// </summary>
    public void SaveChanges(
      string sessionId,
      CommonInfo commonInfo,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The core SaveChanges gets the converted CommonInfo, or null when none was
                // supplied, together with the untouched changes object.
                service.SaveChanges(sessionId, coreCommonInfo, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Returning counterpart of SaveChanges with identical arguments; the core SaveChanges2 reply
      /// is passed straight back to the caller.
      /// </summary>
      public object SaveChanges2(
      string sessionId,
      CommonInfo commonInfo,
      object changes)
    {
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // Nothing here distinguishes an empty change set from a full one; both take this
                // single call and the reply is returned unchanged.
                results = service.SaveChanges2(sessionId, coreCommonInfo, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Returns the core service's GetPostValidationUpdates reply for the given changes. It has
      /// the same shape as SaveChanges2: no argument is validated, CommonInfo is converted when
      /// present, and the reply is an untyped object passed through unchanged.
      /// </summary>
      public object GetPostValidationUpdates(
      string sessionId,
      CommonInfo commonInfo,
      object changes)
    {
        // Null until the core call returns; an exception anywhere in the try means this value is
        // never returned.
        object results = null;
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // sessionId and changes are forwarded as received, so their contents are
                // interpreted only by the core service.
                results = service.GetPostValidationUpdates(sessionId, coreCommonInfo, changes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Returns an updated document built by the core service from batchEditResults.
    /// batchEditResults comes before commonInfo in this signature and in the core call, and the
    /// arguments are forwarded position for position. Only id is required; batchEditResults may be
    /// null when it is passed on.
    /// </summary>
    public object GetUpdatedDocument(
      string sessionId,
      object batchEditResults,
      CommonInfo commonInfo,
      string id)
    {
        object results = null;
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            // id is the one required argument; it is checked before the channel factory exists so
            // a call without it does no remote work.
            ArgumentValidator.ValidateForNotNull("id", id);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The converted CommonInfo goes in the third position here, not the second as in
                // most methods of this class, matching the core GetUpdatedDocument signature.
                results = service.GetUpdatedDocument(sessionId, batchEditResults, coreCommonInfo, id);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Forwards batch edit results together with the source document, source folder, destination
    /// document, destination folder and parent folder ids used by the numbered variants further
    /// down. None of those five ids is checked, so any of them may be null or empty when they reach
    /// the core call.
    /// </summary>
    public object GetPostBatchEditUpdates(
      string sessionId,
      CommonInfo commonInfo,
      object batchEditResults,
        string sourceDocumentId,
        string sourceFolderId,
        string destinationDocId,
        string destinationFolderId,
        string parentFolderId)
    {
        object results = null;
        DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The five ids are passed in the same order as this method's parameters, right
                // after batchEditResults; keeping that order in step with the core signature is
                // what makes the string arguments land in the right places.
                results = service.GetPostBatchEditUpdates(sessionId, coreCommonInfo, batchEditResults,
                    sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region DeletePages

    /// <summary>
    /// Deletes the given page indexes from one document and returns the core reply unchanged.
    /// commonInfo, documentId and pageIndexes are required; reportingData is optional and becomes
    /// null on the core side when omitted. pageIndexes is an untyped object, so nothing here looks
    /// at how many indexes it holds or whether they are in range.
    /// </summary>
    public object DeletePages(
      string sessionId,
      string documentId,
      object pageIndexes,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            // All three checks run before the channel factory is created; the first one to fail
            // stops the method, so a call missing both commonInfo and documentId reports
            // commonInfo.
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            // documentId goes through the string-specific check, while the two object arguments
            // around it use ValidateForNotNull.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // The converted CommonInfo is declared inside the using block here, unlike the
                // field methods above, so it exists only for the duration of the core call.
                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // ReportingData follows the same optional pattern as CommonInfo: converted when
                // present, otherwise null in the core call.
                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Argument order matches the core DeletePages: documentId and pageIndexes first,
                // then the converted CommonInfo and ReportingData.
                results = service.DeletePages(sessionId, documentId, pageIndexes, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Variant of DeletePages that identifies the document through sourceDocumentId plus source
    /// folder, destination and parent ids. Among those ids only sourceDocumentId is required; the
    /// folder, destination and parent ids are forwarded even when null. commonInfo and pageIndexes
    /// are required as in DeletePages.
    /// </summary>
    public object DeletePages2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object pageIndexes,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            // sourceDocumentId takes the role that documentId has in DeletePages and gets the same
            // string check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core call mirrors this method's parameter order: the five ids, then
                // pageIndexes, the converted CommonInfo and the converted ReportingData.
                results = service.DeletePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region LoadBatch

    /// <summary>
    /// Loads a batch for the session and converts the core initialization data to the SDK model.
    /// processIdentity is required while jobActivityIdentity is optional. When the core service
    /// returns null, this method returns null as well rather than an empty
    /// CaptureInitializationData.
    /// </summary>
    public CaptureInitializationData LoadBatch(
      string sessionId,
      short activityType,
      JobActivityIdentity jobActivityIdentity,
      ProcessIdentity processIdentity)
    {
        try
        {
            // Checked before the factory is created; the later conversion of processIdentity has
            // no null guard of its own and relies on this call coming first.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Declared inside the try, and the method returns from inside the using block, so the
            // factory is disposed after the value is computed and before control leaves the
            // method.
            CaptureInitializationData results = null;

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();
                DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                if (jobActivityIdentity != null)
                {
                    // jobActivityIdentity is optional: without it the core LoadBatch receives null
                    // in that position.
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                }
                // No null guard here, unlike jobActivityIdentity just above; this conversion
                // depends on the ValidateForNotNull call at the top of the method.
                DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                // The last argument is null. LoadBatch2 calls this same core operation with its
                // availableVolume string in that position, so LoadBatch behaves like LoadBatch2
                // called with availableVolume set to null.
                var coreResult = service.LoadBatch(sessionId, activityType, coreJobActivityIdentity, coreProcessIdentity, null);

                // A non-null core reply is copied into a new SDK object through
                // ConvertFromCoreModel; a null reply skips this block and the method returns null.
                if (coreResult != null)
                {
                    results = new CaptureInitializationData();
                    results.ConvertFromCoreModel(coreResult);
                }

                return results;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Unloads a batch, passing jsonData and sessionState through unchanged. Only batchId is
      /// required; jsonData may be null here, unlike in CancelBatch. The core UnloadBatch returns a
      /// string, which UnloadBatch2 hands back, but this void method does not keep it.
      /// </summary>
      public void UnloadBatch(
      string sessionId,
      string batchId,
      string jsonData,
      short sessionState)
    {
        try
        {
            // batchId is the only checked argument; sessionId, jsonData and the short sessionState
            // are forwarded without checks.
            ArgumentValidator.ValidateForNotNull("batchId", batchId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // No SDK models take part in this call, so nothing is converted; the four
                // arguments go to the core service exactly as received.
                service.UnloadBatch(sessionId, batchId, jsonData, sessionState);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

      /// <summary>
      /// Same call shape as UnloadBatch, but both batchId and jsonData are required before the core
      /// CancelBatch runs. sessionState is a raw short whose values are not interpreted here.
      /// </summary>
      public void CancelBatch(
      string sessionId,
      string batchId,
      string jsonData,
      short sessionState)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull("batchId", batchId);
            // jsonData is required for cancelling, so a call with a null jsonData does not reach
            // the core service at all.
            ArgumentValidator.ValidateForNotNull("jsonData", jsonData);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // The core CancelBatch returns nothing to this method; success is signalled only
                // by the absence of an exception.
                service.CancelBatch(sessionId, batchId, jsonData, sessionState);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }
    #endregion

    #region SplitDocument

    /// <summary>
    /// Splits a document at pageIndex and returns the core reply unchanged. commonInfo and
    /// documentId are required. pageIndex is not range-checked here, so values such as 0, a
    /// negative number or one past the last page reach the core service as given.
    /// </summary>
    public object SplitDocument(
      string sessionId,
      ReportingData reportingData,
      CommonInfo commonInfo,
      string documentId,
      int pageIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            // commonInfo is required for splitting, unlike the field methods where it is optional.
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core SplitDocument takes ReportingData before CommonInfo, the reverse of the
                // conversion order above. The order of the conversions does not matter, but the
                // positions in this call do, since both are passed as distinct core types.
                results = service.SplitDocument(sessionId, coreReportingData, coreCommonInfo, documentId, pageIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder-aware SplitDocument: sourceDocumentId replaces documentId and is the only id checked;
    /// the source folder, destination and parent ids are forwarded even when null. pageIndex and
    /// changeContainer are passed on unchanged as in SplitDocument.
    /// </summary>
    public object SplitDocument2(
      string sessionId,
      ReportingData reportingData,
      CommonInfo commonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int pageIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            // sourceDocumentId gets the same string check that documentId gets in SplitDocument;
            // the other four ids are not checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // ReportingData again precedes CommonInfo in the core call, followed by the five
                // ids, pageIndex and the change container.
                results = service.SplitDocument2(sessionId, coreReportingData, coreCommonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Adds preserveDocumentType to the arguments of SplitDocument2 and forwards it as the last
      /// argument of the core SplitDocument3. The flag is not interpreted here, so both values
      /// follow the same path through this method.
      /// </summary>
      public object SplitDocument3
	  (
      string sessionId,
      ReportingData reportingData,
      CommonInfo commonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int pageIndex,
      object changeContainer,
	  bool preserveDocumentType
	  )
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            // Validation matches SplitDocument2: commonInfo and sourceDocumentId are required, the
            // other ids and pageIndex are not checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Identical to the SplitDocument2 call apart from the trailing
                // preserveDocumentType flag and the core method name.
                results = service.SplitDocument3(sessionId, coreReportingData, coreCommonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer, preserveDocumentType);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Moves the listed pages from documentId into destinationDocId at insertIndex. commonInfo,
    /// documentId and pageIndexes are required. destinationDocId is not checked, and insertIndex,
    /// an int, is forwarded without a range check, so the core service decides what an index past
    /// the end of the destination means.
    /// </summary>
    public object MovePages(
      string sessionId,
      ReportingData reportingData,
      CommonInfo commonInfo,
      string documentId,
      string destinationDocId,
      object pageIndexes,
      int insertIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // pageIndexes is only null-checked, so an empty list of pages still produces a core
            // call.
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // ReportingData precedes CommonInfo in the core MovePages, as in SplitDocument;
                // documentId, destinationDocId, pageIndexes, insertIndex and the change container
                // follow in signature order.
                results = service.MovePages(sessionId, coreReportingData, coreCommonInfo, documentId, destinationDocId, pageIndexes, insertIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder-aware MovePages: sourceDocumentId replaces documentId as the required id, and the
    /// source folder, destination and parent ids are forwarded without checks. commonInfo and
    /// pageIndexes remain required, and insertIndex is passed on unchanged.
    /// </summary>
    public object MovePages2(
      string sessionId,
      Agility.Sdk.Model.Capture.ReportingData reportingData,
      CommonInfo commonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object pageIndexes,
      int insertIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            // The same three checks as MovePages, with sourceDocumentId standing in for
            // documentId.
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core MovePages2 gets ReportingData, CommonInfo, the five ids, pageIndexes,
                // insertIndex and the change container in that order.
                results = service.MovePages2(sessionId, coreReportingData, coreCommonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, insertIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Moves a single page and returns the resulting CaptureInfo as an SDK model, unlike the
    /// object-returning MovePages. Both document ids are required. pageIndex and insertIndex are
    /// ints forwarded without range checks, and captureInfo is optional.
    /// </summary>
    public CaptureInfo MovePage(
      string sessionId,
      CaptureInfo captureInfo,
      string sourceDocumentId,
      string destinationDocId,
      int pageIndex,
      int insertIndex)
    {
        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            // destinationDocId is required here, whereas MovePages leaves its destination id
            // unchecked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // CaptureInfo is the context object for this call instead of CommonInfo; it is
                // converted when supplied and sent as null otherwise.
                DalsaTix.Core.Model.Capture.CaptureInfo coreCaptureInfo = null;
                if (captureInfo != null)
                {
                    coreCaptureInfo = captureInfo.ConvertToCoreModel();
                }

                // The reply is a core CaptureInfo, which is converted back below rather than
                // returned as an object.
                var coreResult = service.MovePage(sessionId, coreCaptureInfo, sourceDocumentId, destinationDocId, pageIndex, insertIndex);

                // When the core returns null, captureInfo still holds the caller's own argument,
                // so the method returns the same object it was given. For example, passing info A
                // and getting null back returns A; getting a core object back returns a new
                // CaptureInfo converted from it, not A modified.
                if (coreResult != null)
                {
                    captureInfo = new CaptureInfo();
                    captureInfo.ConvertFromCoreModel(coreResult);
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        // Returns either the freshly converted reply or the original argument, which may itself be
        // null when the caller passed none and the core replied with null.
        return captureInfo;
    }
    #endregion

    #region RotatePages

    /// <summary>
    /// Rotates the given page images in documentId by rotationType and returns the core reply
    /// unchanged. documentId and pageImages are required while commonInfo is optional. rotationType
    /// is a short passed without interpretation, so its permitted values are defined by the core
    /// service.
    /// </summary>
    public object RotatePages(
      string sessionId,
      ReportingData reportingData,
      string documentId,
      CommonInfo commonInfo,
      object pageImages,
      short rotationType,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // pageImages is only null-checked; an empty set of images still produces a core call.
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The core RotatePages takes documentId, the converted CommonInfo, pageImages,
                // rotationType and the change container; only CommonInfo is converted before the
                // call.
                results = service.RotatePages(sessionId, documentId, coreCommonInfo, pageImages, rotationType, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware rotation. It calls the core RotatePages2 with null as the final argument, the
      /// slot where RotatePages3 passes renditionName, so RotatePages2 is the same core call as
      /// RotatePages3 made with renditionName set to null.
      /// </summary>
      public object RotatePages2(
      string sessionId,
      Agility.Sdk.Model.Capture.ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      Agility.Sdk.Model.Capture.CommonInfo commonInfo,
      object pageImages,
      short rotationType,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            // As in RotatePages, sourceDocumentId and pageImages are the required arguments; the
            // other ids are forwarded unchecked.
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The trailing null fills the rendition name slot of the core RotatePages2.
                results = service.RotatePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, pageImages, rotationType, changeContainer, null);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Adds renditionName to the arguments of RotatePages2. Despite the 3 in its name it calls
      /// the core RotatePages2, the same operation the SDK RotatePages2 uses. renditionName is not
      /// checked and may be null.
      /// </summary>
      public object RotatePages3(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      Agility.Sdk.Model.Capture.CommonInfo commonInfo,
      object pageImages,
      short rotationType,
      object changeContainer,
      string renditionName)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            // Checks match RotatePages2: sourceDocumentId and pageImages are required.
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // renditionName goes in the last position, where the SDK RotatePages2 passes null.
                results = service.RotatePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, pageImages, rotationType, changeContainer, renditionName);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Adds preserveOcrData and maps to the core RotatePages3, so SDK numbering runs one ahead of
      /// core numbering for rotation: SDK RotatePages2 and RotatePages3 both use core RotatePages2,
      /// while SDK RotatePages4 uses core RotatePages3.
      /// </summary>
      public object RotatePages4(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      Agility.Sdk.Model.Capture.CommonInfo commonInfo,
      object pageImages,
      short rotationType,
      object changeContainer,
      string renditionName,
      bool preserveOcrData)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            // Same required arguments as the other folder-aware rotations: sourceDocumentId and
            // pageImages.
            ArgumentValidator.ValidateForNotNull("pageImages", pageImages);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The flag is appended after renditionName; both values of preserveOcrData follow
                // the same path here.
                results = service.RotatePages3(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, pageImages, rotationType, changeContainer, renditionName, preserveOcrData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Swaps the front and back sides of one sheet in a document and returns the core reply
    /// unchanged. documentId and sheetId are both required. CommonInfo and ReportingData are
    /// optional and, unlike SplitDocument, CommonInfo comes before ReportingData in both this
    /// signature and the core call.
    /// </summary>
    public object SwapFrontAndBackSides(
      string sessionId,
      CommonInfo commonInfo,
      Agility.Sdk.Model.Capture.ReportingData reportingData,
      string documentId,
      string sheetId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // sheetId is required alongside documentId, since the swap works on a single sheet of
            // the document.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Arguments go to the core SwapFrontAndBackSides in signature order, with
                // converted CommonInfo and ReportingData in the second and third positions.
                results = service.SwapFrontAndBackSides(sessionId, coreCommonInfo, coreReportingData, documentId, sheetId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware sheet swap: sourceDocumentId and sheetId are required, and the folder,
      /// destination and parent ids are forwarded unchecked.
      /// </summary>
      public object SwapFrontAndBackSides2(
      string sessionId,
      CommonInfo commonInfo,
      Agility.Sdk.Model.Capture.ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      string sheetId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sheetId", sheetId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core SwapFrontAndBackSides2 gets the five ids between ReportingData and
                // sheetId, matching this method's parameter order.
                results = service.SwapFrontAndBackSides2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, sheetId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region CreateFolder

    /// <summary>
    /// Creates a folder identified by folderId, which is required; CommonInfo and ReportingData are
    /// converted when present. Unlike the delete and move methods it takes no change container.
    /// </summary>
    public object CreateFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core reply is returned unchanged as an untyped object.
                results = service.CreateFolder(sessionId, coreCommonInfo, coreReportingData, folderId);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Variant of CreateFolder that takes the five document and folder ids. Only sourceFolderId is
    /// required, so the document-side ids and the destination and parent ids may be null when they
    /// reach the core call.
    /// </summary>
    public object CreateFolder2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId)
    {
        object results = null;

        try
        {
            // sourceFolderId takes the role of folderId from CreateFolder and gets the same string
            // check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The five ids are forwarded in signature order after the converted CommonInfo and
                // ReportingData.
                results = service.CreateFolder2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region DeleteFolder

    /// <summary>
    /// Deletes the folder identified by folderId, which is required, and returns the core reply
    /// unchanged. CommonInfo and ReportingData are optional, and changeContainer is passed through
    /// without checks.
    /// </summary>
    public object DeleteFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The change container travels last, after folderId, matching the core
                // DeleteFolder signature.
                results = service.DeleteFolder(sessionId, coreCommonInfo, coreReportingData, folderId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder-aware delete: only sourceFolderId is required, and the document, destination and
    /// parent ids are forwarded as given, null included.
    /// </summary>
    public object DeleteFolder2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core DeleteFolder2 gets the five ids between ReportingData and the change
                // container.
                results = service.DeleteFolder2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region DeleteDocument

    /// <summary>
    /// Deletes the document identified by documentId, which is required, and returns the core reply
    /// unchanged. CommonInfo and ReportingData are optional, and changeContainer is passed on
    /// without checks.
    /// </summary>
    public object DeleteDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Argument order matches the core DeleteDocument: CommonInfo, ReportingData,
                // documentId, then the change container.
                results = service.DeleteDocument(sessionId, coreCommonInfo, coreReportingData, documentId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Variant of DeleteDocument that identifies the document through the five-id set. Only
    /// sourceDocumentId is required; the folder, destination and parent ids are forwarded even when
    /// null.
    /// </summary>
    public object DeleteDocument2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The five ids are passed in signature order between ReportingData and the change
                // container.
                results = service.DeleteDocument2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region DeleteDocuments

    /// <summary>
    /// Deletes several documents in one core call. documentIds is an untyped object that must be
    /// non-null; its contents, including an empty list or repeated ids, are left to the core
    /// service to handle.
    /// </summary>
    public object DeleteDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // One core call covers the whole list, so the reply describes the batch as a whole
                // rather than one reply per document.
                results = service.DeleteDocuments(sessionId, coreCommonInfo, coreReportingData, documentIds, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region RejectDocuments

    /// <summary>
    /// Rejects several documents with a reason. Only documentIds is required; reason is an optional
    /// string forwarded unchecked, so null or empty reasons reach the core service. CommonInfo and
    /// ReportingData are converted when present.
    /// </summary>
    public object RejectDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      string reason,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // reason sits between documentIds and the change container in the core
                // RejectDocuments call.
                results = service.RejectDocuments(sessionId, coreCommonInfo, coreReportingData, documentIds, reason, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Reverses a rejection for several documents. Same arguments as RejectDocuments minus reason;
    /// only documentIds is required.
    /// </summary>
    public object UnrejectDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Like RejectDocuments, a single core call handles all ids in the list.
                results = service.UnrejectDocuments(sessionId, coreCommonInfo, coreReportingData, documentIds, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Rejects selected pages of one document with a reason. commonInfo, documentId and pageIndexes
    /// are required, ReportingData is not an argument of this method, and reason is forwarded
    /// unchecked.
    /// </summary>
    public object RejectPages(
      string sessionId,
      CommonInfo commonInfo,
      string documentId,
      object pageIndexes,
      string reason,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // pageIndexes is only null-checked, so an empty page list still reaches the core
            // service.
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // Only the converted CommonInfo is passed as context; the core RejectPages takes
                // no reporting data.
                results = service.RejectPages(sessionId, coreCommonInfo, documentId, pageIndexes, reason, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Reverses a page rejection. Validation matches RejectPages: commonInfo, documentId and
    /// pageIndexes are required; there is no reason argument.
    /// </summary>
    public object UnrejectPages(
      string sessionId,
      CommonInfo commonInfo,
      string documentId,
      object pageIndexes,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The core UnrejectPages gets CommonInfo, documentId, pageIndexes and the change
                // container; the reply is returned unchanged.
                results = service.UnrejectPages(sessionId, coreCommonInfo, documentId, pageIndexes, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region MoveFolder

    /// <summary>
    /// Moves folderId under destinationFolderId at insertIndex. Both folder ids are required.
    /// insertIndex is not range-checked, so what an out-of-range value such as a negative number
    /// means is up to the core service.
    /// </summary>
    public object MoveFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId,
      string destinationFolderId,
      int insertIndex)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            // Both ends of the move must be named; a missing destination stops the call before any
            // channel is created.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core MoveFolder takes no change container, unlike MoveDocument; the reply is
                // returned unchanged.
                results = service.MoveFolder(sessionId, coreCommonInfo, coreReportingData, folderId, destinationFolderId, insertIndex);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware move: sourceFolderId and destinationFolderId are required, and the
      /// document-side and parent ids are forwarded as given, null included.
      /// </summary>
      public object MoveFolder2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int insertIndex)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFolderId", sourceFolderId);
            // destinationFolderId is required in both MoveFolder variants.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // insertIndex is appended after the five ids, matching the core MoveFolder2
                // signature.
                results = service.MoveFolder2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region ChangeDocumentType

    /// <summary>
    /// Changes documentId to documentTypeId at documentTypeVersion. Nothing is validated here, so
    /// null or empty ids and any double version value go to the core service unchanged. CommonInfo
    /// and ReportingData are the last two parameters in both this signature and the core call.
    /// </summary>
    public object ChangeDocumentType(
      string sessionId,
      string documentId,
      string documentTypeId,
      double documentTypeVersion,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            // With no validation, the first step is creating the channel factory; every failure,
            // including one for a missing document id, comes from the core side or the
            // conversions.
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // documentTypeVersion is a double forwarded as is, so a version such as 2.0
                // arrives on the core side with no rounding or conversion here.
                results = service.ChangeDocumentType(sessionId, documentId, documentTypeId, documentTypeVersion, changeContainer, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    public object ChangeDocumentType2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      string documentTypeId,
      double documentTypeVersion,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Folder-aware type change: the five ids replace documentId, none of them is
                // checked, and the type id, version and change container follow in signature
                // order.
                results = service.ChangeDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, documentTypeId, documentTypeVersion, changeContainer, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Confirms the current type of documentId. Like ChangeDocumentType, nothing is validated, and
    /// CommonInfo and ReportingData are the final two arguments in both signatures.
    /// </summary>
    public object ConfirmDocumentType(
      string sessionId,
      string documentId,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The reply of the core ConfirmDocumentType is returned unchanged.
                results = service.ConfirmDocumentType(sessionId, documentId, changeContainer, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware confirmation of the document type, taking the five ids instead of documentId;
      /// no id is checked.
      /// </summary>
      public object ConfirmDocumentType2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The five ids come first, then the change container, the converted CommonInfo and
                // the converted ReportingData.
                results = service.ConfirmDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region Override/Restore Problem methods

    /// <summary>
    /// Override and restore calls for document and folder problems share one shape: a single id or
    /// the five-id set, then optional CommonInfo and ReportingData, with no validation and an
    /// untyped reply. This one passes documentId to the core OverrideDocumentProblem.
    /// </summary>
    public object OverrideDocumentProblem(
      string sessionId,
      string documentId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            // Nothing is checked before the factory is created, so a null documentId reaches the
            // core service.
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.OverrideDocumentProblem(sessionId, documentId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware document override: the five ids replace documentId and none of them is
      /// checked.
      /// </summary>
      public object OverrideDocumentProblem2
      (
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo commonInfo,
      ReportingData reportingData
      )
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The five ids are forwarded in signature order ahead of the converted CommonInfo
                // and ReportingData.
                results = service.OverrideDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Restores a document problem that was overridden, mirroring OverrideDocumentProblem argument
    /// for argument; only the core method called differs.
    /// </summary>
    public object RestoreDocumentProblem(
      string sessionId,
      string documentId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.RestoreDocumentProblem(sessionId, documentId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware restore for a document problem, taking the five ids with no checks.
      /// </summary>
      public object RestoreDocumentProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Same argument order as OverrideDocumentProblem2, against the core
                // RestoreDocumentProblem2.
                results = service.RestoreDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder counterpart of OverrideDocumentProblem: folderId replaces documentId and is not
    /// checked.
    /// </summary>
    public object OverrideFolderProblem(
      string sessionId,
      string folderId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.OverrideFolderProblem(sessionId, folderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Takes the same five ids as OverrideDocumentProblem2; it is the core OverrideFolderProblem2
      /// call, not the argument set, that makes this a folder operation.
      /// </summary>
      public object OverrideFolderProblem2
      (
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo commonInfo,
      ReportingData reportingData
      )
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The five ids are forwarded unchecked ahead of the converted CommonInfo and
                // ReportingData.
                results = service.OverrideFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder counterpart of RestoreDocumentProblem: folderId is passed unchecked with optional
    /// CommonInfo and ReportingData.
    /// </summary>
    public object RestoreFolderProblem(
      string sessionId,
      string folderId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.RestoreFolderProblem(sessionId, folderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Folder-aware restore of a folder problem, with the five ids forwarded unchecked.
      /// </summary>
      public object RestoreFolderProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo commonInfo,
      ReportingData reportingData)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Same argument order as RestoreDocumentProblem2, against the core
                // RestoreFolderProblem2.
                results = service.RestoreFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, coreCommonInfo, coreReportingData);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region MoveDocument

    /// <summary>
    /// Moves documentId into destinationFolderId at insertIndex. Both ids are required; insertIndex
    /// is not range-checked, and changeContainer is passed through.
    /// </summary>
    public object MoveDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      string destinationFolderId,
      int insertIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // The destination folder is required here, as in MoveFolder.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core MoveDocument gets CommonInfo and ReportingData first, then the ids,
                // insertIndex and the change container.
                results = service.MoveDocument(sessionId, coreCommonInfo, coreReportingData, documentId, destinationFolderId, insertIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Folder-aware document move: sourceDocumentId and destinationFolderId are required, while the
    /// source folder, destination document and parent ids are forwarded as given.
    /// </summary>
    public object MoveDocument2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int insertIndex,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFolderId", destinationFolderId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // insertIndex and the change container follow the five ids, as in the parameter
                // list.
                results = service.MoveDocument2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region CaptureTable Methods
    /// <summary>
    /// Inserts a row into a table field at rowIndex. Nothing is validated: fieldIdentity, id and
    /// rowIndex reach the core service as given, so a negative or too large rowIndex is handled, if
    /// at all, on the core side.
    /// </summary>
    public object CaptureTableInsertRow(
        string sessionId,
        CommonInfo commonInfo,
        Agility.Sdk.Model.Capture.ReportingData reportingData,
        object fieldIdentity,
        int rowIndex,
        string id,
        object changeContainer)
    {
        object results = null;

        try
        {
            // No checks precede the factory in any of the table methods, so the core service
            // receives whatever the caller sent.
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Calls the core CaptureTableInsertRow, whereas the SDK InsertRow2 and InsertRow3
                // both end up at the core CaptureTableInsertRow3.
                results = service.CaptureTableInsertRow(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, rowIndex, id, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Delegates to CaptureTableInsertRow3 with columnDefinitions set to null. It opens no channel
    /// itself; conversion and exception replacement all happen in the callee.
    /// </summary>
    public object CaptureTableInsertRow2(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        object fieldIdentity,
        int rowIndex,
        string id,
        object changeContainer)
    {
        // Because the delegation happens before any try block here, exceptions come out of
        // CaptureTableInsertRow3 already passed through ExceptionHandler.
        return CaptureTableInsertRow3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer, null);
    }

    /// <summary>
    /// Table row insert with optional column definitions. Nothing is validated; columnDefinitions
    /// is an untyped object passed on as received, null included.
    /// </summary>
    public object CaptureTableInsertRow3(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        object fieldIdentity,
        int rowIndex,
        string id,
        object changeContainer,
        object columnDefinitions)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Maps to the core CaptureTableInsertRow3 rather than the core
                // CaptureTableInsertRow used by the first overload, so SDK InsertRow2 and
                // InsertRow3 share one core operation.
                results = service.CaptureTableInsertRow3(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, rowIndex, id, changeContainer, columnDefinitions);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Inserts a row already filled with data into a table field of documentId. Nothing is
    /// validated, and data is an untyped object forwarded unchanged.
    /// </summary>
    public object CaptureTableInsertPopulatedRow(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        string documentId,
        object fieldIdentity,
        object data,
        object changeContainer)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The reply of the core CaptureTableInsertPopulatedRow is returned unchanged.
                results = service.CaptureTableInsertPopulatedRow(sessionId, coreCommonInfo, coreReportingData, documentId, fieldIdentity, data, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Same arguments as CaptureTableInsertPopulatedRow, sent to the core
      /// CaptureTableInsertPopulatedRow2 instead.
      /// </summary>
      public object CaptureTableInsertPopulatedRow2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object fieldIdentity,
      object data,
      object changeContainer)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Only the core method differs from the previous overload; conversion and argument
                // order are identical.
                results = service.CaptureTableInsertPopulatedRow2(sessionId, coreCommonInfo, coreReportingData, documentId, fieldIdentity, data, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Adds several populated rows to a table field. replace is a bool forwarded without
    /// interpretation, so both values take the same path here and only the core service acts on it.
    /// </summary>
    public object CaptureTableAddPopulatedRows(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        string documentId,
        object fieldIdentity,
        object data,
        bool replace,
        object changeContainer)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // replace sits between data and the change container in the core call.
                results = service.CaptureTableAddPopulatedRows(sessionId, coreCommonInfo, coreReportingData, documentId, fieldIdentity, data, replace, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Deletes rows from a table field. rows is an untyped object that is not checked, so a null or
    /// empty selection reaches the core service.
    /// </summary>
    public object CaptureTableDeleteRow(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        object fieldIdentity,
        string id,
        object rows,
        object changeContainer)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Arguments go to the core CaptureTableDeleteRow in signature order after the
                // converted context objects.
                results = service.CaptureTableDeleteRow(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, id, rows, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Same arguments as CaptureTableDeleteRow, sent to the core CaptureTableDeleteRow2.
      /// </summary>
      public object CaptureTableDeleteRow2
      (
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      string id,
      object rows,
      object changeContainer
      )
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The reply is returned unchanged.
                results = service.CaptureTableDeleteRow2(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, id, rows, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Calls the core CaptureTableInterpolate for a table field starting at rowIndex; no argument
    /// is checked.
    /// </summary>
    public object CaptureTableInterpolate(
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        object fieldIdentity,
        int rowIndex,
        string id,
        object changeContainer)
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.CaptureTableInterpolate(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, rowIndex, id, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Delegates to CaptureTableInterpolate3 with endRow fixed at -1; the value is passed straight
    /// through to the core service without being interpreted here.
    /// </summary>
    public object CaptureTableInterpolate2
      (
        string sessionId,
        CommonInfo commonInfo,
        ReportingData reportingData,
        object fieldIdentity,
        int rowIndex,
        string id,
        object changeContainer
      )
    {
        // The -1 is placed in the endRow position, between rowIndex and id, matching
        // CaptureTableInterpolate3's parameter order.
        return CaptureTableInterpolate3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, -1, id, changeContainer);
    }

    /// <summary>
    /// Interpolation with an explicit endRow. Neither rowIndex nor endRow is range-checked, so a
    /// pair such as 5 and 2 reaches the core service unchanged.
    /// </summary>
    public object CaptureTableInterpolate3(
          string sessionId,
          CommonInfo commonInfo,
          ReportingData reportingData,
          object fieldIdentity,
          int rowIndex,
          int endRow,
          string id,
          object changeContainer
          )
    {
        object results = null;

        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Calls the core CaptureTableInterpolate3; SDK Interpolate2 and Interpolate3
                // therefore share one core operation.
                results = service.CaptureTableInterpolate3(sessionId, coreCommonInfo, coreReportingData, fieldIdentity, rowIndex, endRow, id, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region GetWccInitializationData

    /// <summary>
    /// Fetches initialization data for the given scan profile id and converts it to the SDK model.
    /// No argument is checked. The result is always a new WccInitializationData: the conversion
    /// runs on whatever the core call returned, with no null branch as in the other typed methods.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704",
      Justification = "WCC stands for WebCapture Control here")]
    public WccInitializationData GetWccInitializationData(string sessionId,
      string scanVrsProfileId)
    {
        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // Only two strings are sent, so no SDK models need converting before the call.
                var coreData = service.GetWccInitializationData(sessionId, scanVrsProfileId);

                // A new SDK object is built on every successful call; it is returned from inside
                // the using block, before the factory is disposed.
                var wccInitData = new WccInitializationData();
                wccInitData.ConvertFromCoreModel(coreData);
                return wccInitData;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }
    #endregion

    #region CreateDocumentUsingStream

    /// <summary>
    /// Creates a document from base64 content with the given mime type. Neither string is checked,
    /// so their contents are interpreted only by the core service. The reply follows the same rule
    /// as MovePage: a null core reply returns the caller's own captureInfo.
    /// </summary>
    public CaptureInfo CreateDocumentUsingStream(
      string sessionId,
      string base64,
      string mimeType,
      CaptureInfo captureInfo)
    {
        try
        {
            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // captureInfo is optional; without it the core call receives null in the last
                // position.
                DalsaTix.Core.Model.Capture.CaptureInfo coreCaptureInfo = null;
                if (captureInfo != null)
                {
                    coreCaptureInfo = captureInfo.ConvertToCoreModel();
                }

                // base64 and mimeType go to the core service as received, with no decoding done
                // here.
                var coreResult = service.CreateDocumentUsingStream(sessionId, base64, mimeType, coreCaptureInfo);

                // A non-null reply replaces captureInfo with a fresh SDK object; otherwise the
                // argument the caller passed is returned as it was.
                if (coreResult != null)
                {
                    captureInfo = new CaptureInfo();
                    captureInfo.ConvertFromCoreModel(coreResult);
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return captureInfo;
    }
    #endregion

    #region GetDocument

    /// <summary>
    /// Fetches one document as an SDK Document. documentId and commonInfo are required, and the
    /// method returns null when the core service returns null.
    /// </summary>
    public Document GetDocument(string sessionId, string documentId, CommonInfo commonInfo)
    {
        Document results = null;

        try
        {
            // Both checks run before the factory is created, so a call without a document id does
            // no remote work.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", commonInfo);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                // The core GetDocument returns a core model, which is converted back below rather
                // than returned as an object.
                var coreResult = service.GetDocument(sessionId, documentId, coreCommonInfo);

                // Only a non-null reply produces a Document; a null reply leaves results as null.
                if (coreResult != null)
                {
                    results = new Document();
                    results.ConvertFromCoreModel(coreResult);
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    #region MergeDocument

    public object MergeDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string fromDocumentId,
      string toDocumentId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fromDocumentId", fromDocumentId);
            // Both ends of the merge must be named before the channel is created.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("toDocumentId", toDocumentId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Ids are forwarded in the order from, then to, matching the core MergeDocument
                // signature.
                results = service.MergeDocument(sessionId, coreCommonInfo, coreReportingData, fromDocumentId, toDocumentId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Merges the documents listed in documentIds in one core call. Only documentIds is required;
    /// its contents, including a single id or repeats, are not inspected here.
    /// </summary>
    public object MergeDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // Returns the core reply unchanged.
                results = service.MergeDocuments(sessionId, coreCommonInfo, coreReportingData, documentIds, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

    /// <summary>
    /// Unlike the other numbered variants, takes only sourceDocumentId, destinationDocId and
    /// parentFolderId, without the source and destination folder ids. Both document ids are
    /// required; parentFolderId is not checked.
    /// </summary>
    public object MergeDocument2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string destinationDocId,
      string parentFolderId,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // parentFolderId is forwarded unchecked after the two document ids.
                results = service.MergeDocument2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, destinationDocId, parentFolderId, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }

      /// <summary>
      /// Merges a list of documents with sourceDocumentId and parentFolderId as extra context. Only
      /// documentIds is required; the two string ids may be null.
      /// </summary>
      public object MergeDocuments2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string parentFolderId,
      object documentIds,
      object changeContainer)
    {
        object results = null;

        try
        {
            ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = null;
                if (commonInfo != null)
                {
                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                }

                DalsaTix.Core.Model.Capture.ReportingData coreReportingData = null;
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The two ids precede documentIds in the core call, matching this method's
                // parameter order.
                results = service.MergeDocuments2(sessionId, coreCommonInfo, coreReportingData, sourceDocumentId, parentFolderId, documentIds, changeContainer);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return results;
    }
    #endregion

    /// <summary>
    /// Same flow as LoadBatch, but passes availableVolume to the core LoadBatch in the position
    /// where LoadBatch passes null. processIdentity is required, jobActivityIdentity is optional,
    /// and a null core reply returns null.
    /// </summary>
    public CaptureInitializationData LoadBatch2(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, string availableVolume)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            CaptureInitializationData results = null;

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();
                DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                if (jobActivityIdentity != null)
                {
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                }
                // As in LoadBatch, processIdentity is converted without a null guard because the
                // check at the top has already run.
                DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                // availableVolume is forwarded as a string with no parsing or checking here.
                var coreResult = service.LoadBatch(sessionId, activityType, coreJobActivityIdentity, coreProcessIdentity, availableVolume);

                if (coreResult != null)
                {
                    results = new CaptureInitializationData();
                    results.ConvertFromCoreModel(coreResult);
                }

                return results;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

    /// <summary>
    /// Takes BatchSettings in place of availableVolume and calls the core InternalLoadBatch rather
    /// than the core LoadBatch. processIdentity and batchSettings are both required and converted
    /// without null guards, while jobActivityIdentity stays optional.
    /// </summary>
    public CaptureInitializationData LoadBatch3(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, BatchSettings batchSettings)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // batchSettings must be present because it is converted unconditionally below.
            ArgumentValidator.ValidateForNotNull("batchSettings", batchSettings);

            CaptureInitializationData results = null;

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();
                DalsaTix.Core.Model.Activities.JobActivityIdentity coreJobActivityIdentity = null;
                if (jobActivityIdentity != null)
                {
                    coreJobActivityIdentity = jobActivityIdentity.ConvertToCoreModel();
                }
                DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();
                // The SDK BatchSettings is converted to the core model before the call, in the
                // same way as the identity objects.
                DalsaTix.Core.Model.Capture.BatchSettings coreBatchSettings = batchSettings.ConvertToCoreModel();

                // The only method here that reaches InternalLoadBatch; the reply is converted
                // exactly as in LoadBatch.
                var coreResult = service.InternalLoadBatch(sessionId, activityType, coreJobActivityIdentity, coreProcessIdentity, coreBatchSettings);

                if (coreResult != null)
                {
                    results = new CaptureInitializationData();
                    results.ConvertFromCoreModel(coreResult);
                }

                return results;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }

    /// <summary>
    /// Returning counterpart of UnloadBatch: the same arguments and the same core UnloadBatch call,
    /// but the string reply is handed back to the caller. Only batchId is required.
    /// </summary>
    public string UnloadBatch2(string sessionId, string batchId, string jsonData, short sessionState)
    {
        // Null unless the core call completes; an exception means this value is never returned.
        string jsonResult = null;
        try
        {
            ArgumentValidator.ValidateForNotNull("batchId", batchId);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();
                // The core reply is returned as received, with no parsing of the string.
                jsonResult = service.UnloadBatch(sessionId, batchId, jsonData, sessionState);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }

        return jsonResult;
    }

    #region DeletePage
    /// <summary>
    /// Deletes one page of a document and returns nothing. documentId is required, and pageIndex is
    /// the only numeric argument in this class that is checked before the core call. captureInfo is
    /// optional and converted when present.
    /// </summary>
    public void DeletePage(string sessionId, CaptureInfo captureInfo, string documentId, int pageIndex)
    {            
        try
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // pageIndex passes through ValidateNumberForNegative before any channel is created.
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);

            using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
            {
                var service = coreServiceChannelFactory.CreateChannel();

                // CaptureInfo is the context object here, as in MovePage, rather than CommonInfo.
                DalsaTix.Core.Model.Capture.CaptureInfo coreCaptureInfo = null;
                if(captureInfo != null)
                {
                    coreCaptureInfo = captureInfo.ConvertToCoreModel();
                }

                // The core DeletePage returns nothing to this method; success is signalled only by
                // the absence of an exception.
                service.DeletePage(sessionId, coreCaptureInfo, documentId, pageIndex);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex);
        }
    }
    #endregion
  }
}
