/*
 * Forwards calls to a remote capture runtime service. Almost every public method passes its
 * arguments unchanged, in the order received, to the operation of the same name on a channel, and
 * returns that operation's result if it has one. Each forwarding body follows one sequence: assert
 * an unrestricted permission set, build a new channel factory from the stored binding, create a
 * channel, make the single call, dispose the factory, then revert the assertion in a finally
 * block. The only state shared between calls is the binding captured at construction. No factory,
 * channel or session object is cached, so each call is independent and pays for its own factory
 * setup. The numbered variants map to separate remote operations, except CaptureTableInsertRow2
 * and CaptureTableInterpolate2, which fill in a default and delegate to their version 3.
 */
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// After construction an instance holds no mutable state, because binding is written only by a
    /// constructor. Concurrent calls on one instance therefore each build their own factory and
    /// channel rather than sharing one.
    /// </summary>
    public class CaptureRuntimeService
    {
        /// <summary>
        /// Binding handed to every channel-factory creation in this class. It stays null when the
        /// parameterless constructor is used, and that null is passed to the factory helper as it
        /// is.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Default constructor 
        /// </summary>
        public CaptureRuntimeService()
        {
            // Runs before any channel can be built, so this call has been made before the
            // instance's first remote operation. Both constructors make it, so creating many
            // instances repeats it once per instance.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Constructor with specified binding
        /// </summary>
        public CaptureRuntimeService(Binding binding)
        {
            // Made ahead of storing the binding, so both construction paths perform the same setup
            // step before the instance is usable.
            WcfUtilities.SetSecurityProtocol();
            // Stores the caller's Binding reference, not a copy, so the same object is passed to
            // every later factory creation made by this instance.
            this.binding = binding;
        }

        /// <summary>
        /// This member shows the pattern every forwarding method here repeats. SecurityCritical
        /// means that, under the security transparency model, only critical or safe-critical code
        /// may call it. It returns nothing, so completing without an exception is the caller's only
        /// sign of success. A fault raised by the call reaches the caller only after the factory
        /// has been disposed and the assertion reverted.
        /// </summary>
        [SecurityCritical]
        public void ConfirmField(string sessionId, CommonInfo commonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            // The try/finally ensures the assertion is reverted whether factory creation, channel
            // creation or the remote call itself throws.
            try
            {
                // An unrestricted assertion stops code-access stack walks at this frame, so
                // demands raised below it succeed even if callers further up lack those
                // permissions. It is made before the factory is built, so factory construction,
                // channel creation and the call all run under it.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory for every call. Disposing it at the end of the using block closes
                // the factory along with the channel it produced, so no channel outlives the
                // method.
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    // The channel from CreateChannel is neither stored nor closed separately. It
                    // is released only when the enclosing factory is disposed.
                    factory.CreateChannel().ConfirmField(sessionId, commonInfo, id, isFolder, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                // Removes this frame's assertion so elevated rights last only as long as the
                // remote call. A frame cannot assert twice without a revert in between, so every
                // body pairs one Assert with one RevertAssert.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same arguments as ConfirmField but is bound to the separate ConfirmField2
        /// operation. It returns that operation's result typed as object, so the caller must cast
        /// it to whatever the service actually sends.
        /// </summary>
        [SecurityCritical]
        public object ConfirmField2(string sessionId, CommonInfo commonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    // The return value is computed first. The using block then disposes the
                    // factory and the finally block reverts the assertion. Only after both does
                    // the value reach the caller.
                    return factory.CreateChannel().ConfirmField2(sessionId, commonInfo, id, isFolder, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its parameter list matches ConfirmField exactly in types and order, so swapping the two
        /// at a call site still compiles. The method name alone decides which remote operation
        /// runs.
        /// </summary>
        [SecurityCritical]
        public void ForceValidField(string sessionId, CommonInfo commonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().ForceValidField(sessionId, commonInfo, id, isFolder, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a value, unlike ForceValidField. Null values for fieldIdentity, baseField or
        /// changes are forwarded unchecked, because this layer does no validation of its own and
        /// leaves rejection to the service.
        /// </summary>
        [SecurityCritical]
        public object ForceValidField2(string sessionId, CommonInfo commonInfo, string id, bool isFolder, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ForceValidField2(sessionId, commonInfo, id, isFolder, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Adds isVerified between isFolder and fieldIdentity compared with ConfirmField. Both are
        /// bool and sit side by side, so transposing them at the call site would not be caught by
        /// the compiler and would reach the service reversed.
        /// </summary>
        [SecurityCritical]
        public void VerifyField(string sessionId, CommonInfo commonInfo, string id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().VerifyField(sessionId, commonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same eight parameters as VerifyField, forwarded in the same order, but is
        /// bound to the VerifyField2 operation and returns its result as object.
        /// </summary>
        [SecurityCritical]
        public object VerifyField2(string sessionId, CommonInfo commonInfo, string id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().VerifyField2(sessionId, commonInfo, id, isFolder, isVerified, fieldIdentity, baseField, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The narrowest change operation here: only the session id, common info and the changes
        /// object are sent, with no document, folder or field identifier.
        /// </summary>
        [SecurityCritical]
        public void SaveChanges(string sessionId, CommonInfo commonInfo, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().SaveChanges(sessionId, commonInfo, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a value, unlike SaveChanges. If the remote operation throws, no value is
        /// produced and the exception reaches the caller after the factory is disposed and the
        /// assertion reverted.
        /// </summary>
        [SecurityCritical]
        public object SaveChanges2(string sessionId, CommonInfo commonInfo, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SaveChanges2(sessionId, commonInfo, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Has the same three-parameter shape as SaveChanges, so the two are easy to confuse. Each
        /// is bound to its own remote operation, and nothing in this class links their results.
        /// </summary>
        [SecurityCritical]
        public object GetPostValidationUpdates(string sessionId, CommonInfo commonInfo, object changes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetPostValidationUpdates(sessionId, commonInfo, changes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its parameter order differs from its neighbours: batchEditResults comes before
        /// commonInfo here, whereas GetPostBatchEditUpdates takes commonInfo first. Both forward
        /// their arguments exactly as received.
        /// </summary>
        [SecurityCritical]
        public object GetUpdatedDocument(string sessionId, object batchEditResults, CommonInfo commonInfo, string id)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetUpdatedDocument(sessionId, batchEditResults, commonInfo, id);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The first member taking the five-identifier group sourceDocumentId, sourceFolderId,
        /// destinationDocId, destinationFolderId, parentFolderId. All five are strings, so the
        /// compiler does not check their order at the call site, and they are passed on in the
        /// order given.
        /// </summary>
        [SecurityCritical]
        public object GetPostBatchEditUpdates(string sessionId, CommonInfo commonInfo, object batchEditResults, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetPostBatchEditUpdates(sessionId, commonInfo, batchEditResults, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes documentId and pageIndexes before commonInfo, unlike DeletePages2, which places
        /// its identifiers first. pageIndexes is an untyped object forwarded as received, with any
        /// emptiness or range checks left to the service.
        /// </summary>
        [SecurityCritical]
        public object DeletePages(string sessionId, string documentId, object pageIndexes, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeletePages(sessionId, documentId, pageIndexes, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Replaces DeletePages' single documentId with the five-identifier group right after
        /// sessionId. It keeps pageIndexes, commonInfo and reportingData at the end in the same
        /// relative order.
        /// </summary>
        [SecurityCritical]
        public object DeletePages2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object pageIndexes, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeletePages2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// One of the few members with a typed result: the service's CaptureInitializationData is
        /// returned directly. activityType is a short passed through without any range check in
        /// this class.
        /// </summary>
        [SecurityCritical]
        public CaptureInitializationData LoadBatch(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().LoadBatch(sessionId, activityType, jobActivityIdentity, processIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the batch id, a JSON string and a short session state. The string is handed on
        /// unchanged, with no parsing or checking of its content here.
        /// </summary>
        [SecurityCritical]
        public void UnloadBatch(string sessionId, string batchId, string jsonData, short sessionState)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().UnloadBatch(sessionId, batchId, jsonData, sessionState);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Identical to LoadBatch except for an extra availableVolume string after processIdentity.
        /// It is bound to its own LoadBatch2 operation and returns the same typed result.
        /// </summary>
        [SecurityCritical]
        public CaptureInitializationData LoadBatch2(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, string availableVolume)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().LoadBatch2(sessionId, activityType, jobActivityIdentity, processIdentity, availableVolume);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a BatchSettings object in the last position, where LoadBatch2 takes a string. The
        /// three LoadBatch variants share their first four arguments and their
        /// CaptureInitializationData result.
        /// </summary>
        [SecurityCritical]
        public CaptureInitializationData LoadBatch3(string sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, BatchSettings batchSettings)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().LoadBatch3(sessionId, activityType, jobActivityIdentity, processIdentity, batchSettings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Unlike the other returning members, this one stores the result in a local and returns
        /// after the finally block. The outcome is the same ordering: remote call, factory dispose,
        /// assertion revert, then return.
        /// </summary>
        [SecurityCritical]
        public string UnloadBatch2(string sessionId, string batchId, string jsonData, short sessionState)
        {
            // Starts as null, but any exception in the try block skips the final return, so a
            // caller never sees this initial value. A null result can come only from the remote
            // call itself.
            string retVal = null;
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    retVal = factory.CreateChannel().UnloadBatch2(sessionId, batchId, jsonData, sessionState);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            // Reached only when the try block finished without an exception and the assertion has
            // already been reverted.
            return retVal;
        }
        
        /// <summary>
        /// Takes the same four arguments as UnloadBatch, in the same order, but routes them to the
        /// CancelBatch operation. Which of the two runs is decided entirely by which method the
        /// caller picks.
        /// </summary>
        [SecurityCritical]
        public void CancelBatch(string sessionId, string batchId, string jsonData, short sessionState)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().CancelBatch(sessionId, batchId, jsonData, sessionState);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Places reportingData before commonInfo, the reverse of MoveDocument. insertIndex is an
        /// int passed without bounds checking, so negative or out-of-range values reach the service
        /// unchanged.
        /// </summary>
        [SecurityCritical]
        public object MovePages(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string documentId, string destinationDocId, object pageIndexes, int insertIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MovePages(sessionId, reportingData, commonInfo, documentId, destinationDocId, pageIndexes, insertIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Replaces MovePages' documentId and destinationDocId pair with the five-identifier group,
        /// which sits between commonInfo and pageIndexes. insertIndex and changeContainer stay at
        /// the end.
        /// </summary>
        [SecurityCritical]
        public object MovePages2(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object pageIndexes, int insertIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MovePages2(sessionId, reportingData, commonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndexes, insertIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// rotationType is a short forwarded untouched; this class does no mapping or checking of
        /// rotation values. pageImages is untyped and passed as received.
        /// </summary>
        [SecurityCritical]
        public object RotatePages(string sessionId, ReportingData reportingData, string documentId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RotatePages(sessionId, reportingData, documentId, commonInfo, pageImages, rotationType, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of RotatePages. The group goes after reportingData and before
        /// commonInfo, and the remaining arguments keep their relative order.
        /// </summary>
        [SecurityCritical]
        public object RotatePages2(string sessionId, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RotatePages2(sessionId, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, pageImages, rotationType, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Marked SecuritySafeCritical rather than SecurityCritical, so transparent code may call
        /// it directly while the body still makes the unrestricted assertion. Compared with
        /// RotatePages2 it drops reportingData and adds renditionName as the last argument.
        /// </summary>
        [SecuritySafeCritical]
        public object RotatePages3(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer, string renditionName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RotatePages3(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, pageImages, rotationType, changeContainer, renditionName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Extends RotatePages3 with preserveOcrData as the final argument and shares its
        /// SecuritySafeCritical marking. Every earlier argument is forwarded in the same position
        /// as in RotatePages3.
        /// </summary>
        [SecuritySafeCritical]
        public object RotatePages4(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer, string renditionName, bool preserveOcrData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RotatePages4(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, pageImages, rotationType, changeContainer, renditionName, preserveOcrData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// pageIndex is a single int, not a collection, and is passed without being checked against
        /// the document's page count. reportingData comes before commonInfo, as in MovePages.
        /// </summary>
        [SecurityCritical]
        public object SplitDocument(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string documentId, int pageIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SplitDocument(sessionId, reportingData, commonInfo, documentId, pageIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of SplitDocument. The group goes between commonInfo and
        /// pageIndex, and there is no standalone documentId.
        /// </summary>
        [SecurityCritical]
        public object SplitDocument2(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SplitDocument2(sessionId, reportingData, commonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds preserveDocumentType after changeContainer. Otherwise it matches SplitDocument2
        /// argument for argument and is bound to its own SplitDocument3 operation.
        /// </summary>
        [SecurityCritical]
        public object SplitDocument3(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer, bool preserveDocumentType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SplitDocument3(sessionId, reportingData, commonInfo, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, pageIndex, changeContainer, preserveDocumentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Here commonInfo precedes reportingData, the opposite of MovePages. destinationFolderId
        /// and insertIndex are forwarded as given, with no checks.
        /// </summary>
        [SecurityCritical]
        public object MoveDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, string destinationFolderId, int insertIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MoveDocument(sessionId, commonInfo, reportingData, documentId, destinationFolderId, insertIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of MoveDocument. This form has no separate documentId
        /// parameter, and insertIndex and changeContainer follow the group.
        /// </summary>
        [SecurityCritical]
        public object MoveDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MoveDocument2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Sends a single folderId plus the change container. The result object is returned exactly
        /// as the channel produces it.
        /// </summary>
        [SecurityCritical]
        public object DeleteFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeleteFolder(sessionId, commonInfo, reportingData, folderId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of DeleteFolder, with no standalone folderId. changeContainer
        /// stays the last argument.
        /// </summary>
        [SecurityCritical]
        public object DeleteFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeleteFolder2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Mirrors DeleteFolder with documentId in place of folderId. Both are strings in the same
        /// position, so passing one for the other would still compile.
        /// </summary>
        [SecurityCritical]
        public object DeleteDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeleteDocument(sessionId, commonInfo, reportingData, documentId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Its parameter types and order are identical to DeleteFolder2, so the method name alone
        /// selects the remote operation.
        /// </summary>
        [SecurityCritical]
        public object DeleteDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeleteDocument2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes documentIds as an untyped object, so any collection shape gets through. An empty
        /// or null value is forwarded without any local check.
        /// </summary>
        [SecurityCritical]
        public object DeleteDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().DeleteDocuments(sessionId, commonInfo, reportingData, documentIds, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a reason string between documentIds and changeContainer. UnrejectDocuments takes
        /// the same list without reason.
        /// </summary>
        [SecurityCritical]
        public object RejectDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, string reason, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RejectDocuments(sessionId, commonInfo, reportingData, documentIds, reason, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its parameter list is identical to DeleteDocuments, so the two differ only in the remote
        /// operation they reach.
        /// </summary>
        [SecurityCritical]
        public object UnrejectDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().UnrejectDocuments(sessionId, commonInfo, reportingData, documentIds, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike RejectDocuments, this has no reportingData. documentId and pageIndexes identify
        /// the target, and reason follows them.
        /// </summary>
        [SecurityCritical]
        public object RejectPages(string sessionId, CommonInfo commonInfo, string documentId, object pageIndexes, string reason, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RejectPages(sessionId, commonInfo, documentId, pageIndexes, reason, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The same as RejectPages minus the reason argument, with the rest forwarded in the same
        /// order.
        /// </summary>
        [SecurityCritical]
        public object UnrejectPages(string sessionId, CommonInfo commonInfo, string documentId, object pageIndexes, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().UnrejectPages(sessionId, commonInfo, documentId, pageIndexes, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Has no changeContainer parameter, so only the session id, common info, reporting data
        /// and folderId are sent.
        /// </summary>
        [SecurityCritical]
        public object CreateFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateFolder(sessionId, commonInfo, reportingData, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of CreateFolder, still without a change container. The group
        /// follows reportingData.
        /// </summary>
        [SecurityCritical]
        public object CreateFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateFolder2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// insertIndex is the final argument and, like the other positional ints here, is forwarded
        /// with no range check. No change container is sent.
        /// </summary>
        [SecurityCritical]
        public object MoveFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId, string destinationFolderId, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MoveFolder(sessionId, commonInfo, reportingData, folderId, destinationFolderId, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of MoveFolder, with insertIndex still last. Its list up to the
        /// group matches CreateFolder2, so the extra int is the only type difference.
        /// </summary>
        [SecurityCritical]
        public object MoveFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MoveFolder2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// documentTypeVersion is a double passed straight through, so the caller's exact value
        /// reaches the service. In this signature changeContainer comes before commonInfo and
        /// reportingData.
        /// </summary>
        [SecurityCritical]
        public object ChangeDocumentType(string sessionId, string documentId, string documentTypeId, double documentTypeVersion, object changeContainer, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ChangeDocumentType(sessionId, documentId, documentTypeId, documentTypeVersion, changeContainer, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of ChangeDocumentType. The group goes right after sessionId,
        /// ahead of documentTypeId and documentTypeVersion.
        /// </summary>
        [SecurityCritical]
        public object ChangeDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string documentTypeId, double documentTypeVersion, object changeContainer, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ChangeDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, documentTypeId, documentTypeVersion, changeContainer, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Has the same layout as ChangeDocumentType without the document type id and version:
        /// documentId, then changeContainer, then commonInfo and reportingData.
        /// </summary>
        [SecurityCritical]
        public object ConfirmDocumentType(string sessionId, string documentId, object changeContainer, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ConfirmDocumentType(sessionId, documentId, changeContainer, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of ConfirmDocumentType. The group comes after sessionId and
        /// replaces the single documentId.
        /// </summary>
        [SecurityCritical]
        public object ConfirmDocumentType2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ConfirmDocumentType2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, changeContainer, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends no change container; the service's result object is the only thing returned.
        /// </summary>
        [SecurityCritical]
        public object OverrideDocumentProblem(string sessionId, string documentId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().OverrideDocumentProblem(sessionId, documentId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of OverrideDocumentProblem, with commonInfo and reportingData
        /// after the group.
        /// </summary>
        [SecurityCritical]
        public object OverrideDocumentProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().OverrideDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its signature is identical to OverrideDocumentProblem, so the two are told apart only by
        /// method name and remote operation.
        /// </summary>
        [SecurityCritical]
        public object RestoreDocumentProblem(string sessionId, string documentId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RestoreDocumentProblem(sessionId, documentId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of RestoreDocumentProblem. Its parameter list matches
        /// OverrideDocumentProblem2 exactly.
        /// </summary>
        [SecurityCritical]
        public object RestoreDocumentProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RestoreDocumentProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a folderId where OverrideDocumentProblem takes a documentId. Otherwise the two
        /// have the same types in the same order.
        /// </summary>
        [SecurityCritical]
        public object OverrideFolderProblem(string sessionId, string folderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().OverrideFolderProblem(sessionId, folderId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of OverrideFolderProblem. It has the same parameter list as
        /// OverrideDocumentProblem2, so only the name routes the call differently.
        /// </summary>
        [SecurityCritical]
        public object OverrideFolderProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().OverrideFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, reportingData);
                }   
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its signature matches OverrideFolderProblem and is forwarded in the same order to its
        /// own remote operation.
        /// </summary>
        [SecurityCritical]
        public object RestoreFolderProblem(string sessionId, string folderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RestoreFolderProblem(sessionId, folderId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of RestoreFolderProblem, and the last of the four identically
        /// shaped problem methods that take the group.
        /// </summary>
        [SecurityCritical]
        public object RestoreFolderProblem2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().RestoreFolderProblem2(sessionId, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, commonInfo, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Marked SecuritySafeCritical, so transparent callers can reach it, yet the body makes the
        /// same unrestricted assertion. sheetId is a string forwarded alongside documentId.
        /// </summary>
        [SecuritySafeCritical]
        public object SwapFrontAndBackSides(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, string sheetId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SwapFrontAndBackSides(sessionId, commonInfo, reportingData, documentId, sheetId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The five-identifier form of SwapFrontAndBackSides, also SecuritySafeCritical. The group
        /// sits between reportingData and sheetId.
        /// </summary>
        [SecuritySafeCritical]
        public object SwapFrontAndBackSides2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string sheetId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().SwapFrontAndBackSides2(sessionId, commonInfo, reportingData, sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, sheetId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// fieldIdentity, rowIndex and id are forwarded as given, with no check on rowIndex. This
        /// member calls the remote CaptureTableInsertRow operation directly.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInsertRow(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInsertRow(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Never reaches a remote CaptureTableInsertRow2 operation. Instead it calls
        /// CaptureTableInsertRow3 on this instance with columnDefinitions set to null, so the
        /// assertion and factory handling happen inside that method.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInsertRow2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            // Example: a call with rowIndex 4 becomes CaptureTableInsertRow3 with rowIndex 4, the
            // same id and changeContainer, and columnDefinitions null, which is one remote call.
            return CaptureTableInsertRow3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer, null);
        }

        /// <summary>
        /// Accepts columnDefinitions as an untyped object in the last position. When reached
        /// through CaptureTableInsertRow2, that argument is always null.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInsertRow3(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer, object columnDefinitions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInsertRow3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer, columnDefinitions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes documentId and an untyped data object, and has no rowIndex. Both are forwarded as
        /// received.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInsertPopulatedRow(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInsertPopulatedRow(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its parameters are identical to CaptureTableInsertPopulatedRow, so only the method name
        /// selects the separate remote operation.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInsertPopulatedRow2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInsertPopulatedRow2(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a replace flag between data and changeContainer. The bool is forwarded unchanged,
        /// and its effect is decided by the service.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableAddPopulatedRows(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, bool replace, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableAddPopulatedRows(sessionId, commonInfo, reportingData, documentId, fieldIdentity, data, replace, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Identifies rows through an untyped rows object placed after id. An empty or null rows
        /// value is not checked here.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableDeleteRow(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableDeleteRow(sessionId, commonInfo, reportingData, fieldIdentity, id, rows, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Its signature is identical to CaptureTableDeleteRow and is forwarded in the same order
        /// to the CaptureTableDeleteRow2 operation.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableDeleteRow2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableDeleteRow2(sessionId, commonInfo, reportingData, fieldIdentity, id, rows, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Has the same parameters, in the same order, as CaptureTableInsertRow, so the two can be
        /// swapped at a call site without a compile error.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInterpolate(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInterpolate(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, id, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Does not call a remote CaptureTableInterpolate2 operation. It delegates to
        /// CaptureTableInterpolate3 with endRow fixed at -1, and the other arguments are unchanged.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInterpolate2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer)
        {
            // Example: rowIndex 3 becomes CaptureTableInterpolate3 with rowIndex 3 and endRow -1.
            // The -1 is inserted between rowIndex and id.
            return CaptureTableInterpolate3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, -1, id, changeContainer);
        }

        /// <summary>
        /// Adds endRow as an int right after rowIndex. Both ints are forwarded without checking
        /// their relative order.
        /// </summary>
        [SecurityCritical]
        public object CaptureTableInterpolate3(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, int endRow, string id, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CaptureTableInterpolate3(sessionId, commonInfo, reportingData, fieldIdentity, rowIndex, endRow, id, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Content arrives as a base64 string with a MIME type string. Neither is decoded or
        /// checked here, and the result is a typed CaptureInfo.
        /// </summary>
        [SecurityCritical]
        public CaptureInfo CreateDocumentUsingStream(string sessionId, string base64, string mimeType, CaptureInfo captureInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateDocumentUsingStream(sessionId, base64, mimeType, captureInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a typed Document, taking only the session id, documentId and common info. Note
        /// that documentId comes before commonInfo.
        /// </summary>
        [SecurityCritical]
        public Document GetDocument(string sessionId, string documentId, CommonInfo commonInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetDocument(sessionId, documentId, commonInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        [SecurityCritical]
        public object MergeDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string fromDocumentId, string toDocumentId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MergeDocument(sessionId, commonInfo, reportingData, fromDocumentId, toDocumentId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes an untyped documentIds object instead of a from/to pair. An empty or null value is
        /// forwarded without a local check.
        /// </summary>
        [SecurityCritical]
        public object MergeDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MergeDocuments(sessionId, commonInfo, reportingData, documentIds, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Uses sourceDocumentId, destinationDocId and parentFolderId, a three-identifier subset
        /// rather than the full five-identifier group.
        /// </summary>
        [SecurityCritical]
        public object MergeDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string destinationDocId, string parentFolderId, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MergeDocument2(sessionId, commonInfo, reportingData, sourceDocumentId, destinationDocId, parentFolderId, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes sourceDocumentId and parentFolderId plus the untyped documentIds object, again a
        /// subset rather than the full five-identifier group.
        /// </summary>
        [SecurityCritical]
        public object MergeDocuments2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string parentFolderId, object documentIds, object changeContainer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MergeDocuments2(sessionId, commonInfo, reportingData, sourceDocumentId, parentFolderId, documentIds, changeContainer);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// Returns nothing and takes a CaptureInfo in place of common info and reporting data.
        /// pageIndex is a single int forwarded without a range check.
        /// </summary>
        [SecurityCritical]
        public void DeletePage(string sessionId, CaptureInfo captureInfo, string documentId, int pageIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    factory.CreateChannel().DeletePage(sessionId, captureInfo, documentId, pageIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// SecuritySafeCritical, and returns a typed CaptureInfo. pageIndex and insertIndex are
        /// adjacent ints, so swapping them at a call site would compile and reach the service
        /// reversed.
        /// </summary>
        [SecuritySafeCritical]
        public CaptureInfo MovePage(string sessionId, CaptureInfo captureInfo, string sourceDocumentId, string destinationDocId, int pageIndex, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkCaptureRuntimeServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().MovePage(sessionId, captureInfo, sourceDocumentId, destinationDocId, pageIndex, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
