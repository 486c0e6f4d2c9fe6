/*
 * Forwards virtual folder operations for a case from SDK callers to the core job service,
 * translating the SDK model objects in both directions. Each method first checks the identity,
 * folder and document arguments it needs, then builds a new job service channel factory inside a
 * using block and creates a channel from it. It converts the case identity, and any document or
 * filter, with ConvertToCoreModel and calls the matching job service method. The two query methods
 * copy any result into a freshly constructed SDK collection. Every exception, including a failed
 * argument check, is replaced by the object that ExceptionHandler.ProcessExceptionAsFault returns.
 */
using System;

using System.Xml.Serialization;
using System.Net.Http;
using System.Web;

using Agility.Sdk.Model.CaseProcesses;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Interfaces.Services;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Exposes the virtual folder service methods to external code.  Each method validates its arguments, 
	/// converts the SDK model objects into the core model objects, calls the matching method of the core 
	/// job service and converts the returned core model object back into the SDK model object.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class VirtualFolderService : DalsaTix.Common.CustomAttributes.DefaultSdkServiceBehavior, IVirtualFolderService
    {
        /// <summary>
        /// Requires a case identity, a folder id and a document whose Reference is non-empty before
        /// handing the converted case and document to the job service.
        /// </summary>
        public void AddDocumentToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, Sdk.Model.VirtualFolders.VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("virtualFolderDocument", virtualFolderDocument);
                // This check must follow the null check of virtualFolderDocument; reading
                // Reference on a null document would throw a NullReferenceException instead of the
                // named argument failure.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("Reference", virtualFolderDocument.Reference);

                // The virtual folder operations go through the core job service, so this factory
                // is the job service one; it is built per call and disposed when the block ends.
                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    // The case identity and the document are both converted before the call; if
                    // either conversion throws, the job service is not called.
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument coreVirtualFolderDocument = virtualFolderDocument.ConvertToCoreModel();
                    jobService.AddDocumentToVirtualFolder(sessionId, coreCaseJobIdentity, folderId, coreVirtualFolderDocument);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// The parent folder id and the new name must both be non-empty; raiseErrorIfExist is
        /// forwarded so the job service decides what happens when the folder name already exists.
        /// </summary>
        public void AddFolderToVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string existingFolderId, string newFolderName, bool raiseErrorIfExist)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("existingFolderId", existingFolderId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("newFolderName", newFolderName);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    jobService.AddFolderToVirtualFolder(sessionId, coreCaseJobIdentity, existingFolderId, newFolderName, raiseErrorIfExist);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Removes a document identified by its reference string, not by a document object;
        /// raiseErrorIfDoesNotExist is forwarded unchanged to the job service.
        /// </summary>
        public void DeleteDocumentFromVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string folderId, string documentReference, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("documentReference", documentReference);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    // Only the case identity needs conversion; the folder id and reference go to
                    // the job service as plain strings.
                    jobService.DeleteDocumentFromVirtualFolder(sessionId, coreCaseJobIdentity, folderId, documentReference, raiseErrorIfDoesNotExist);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Only the case identity and folder id are checked; whether a missing folder raises an
        /// error is left to the job service through raiseErrorIfDoesNotExist.
        /// </summary>
        public void DeleteFolderFromVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string folderId, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    jobService.DeleteFolderFromVirtualFolder(sessionId, coreCaseJobIdentity, folderId, raiseErrorIfDoesNotExist);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Maps to the job service's RetrieveVirtualFolderContents; recursive and contentToReturn
        /// are passed through unchanged, and a null result gives an empty collection.
        /// </summary>
        public Sdk.Model.VirtualFolders.VirtualFolderContentCollection GetVirtualFolderContents(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string folderId, bool recursive, short contentToReturn)
        {
            Sdk.Model.VirtualFolders.VirtualFolderContentCollection virtualFolderCollection = new Sdk.Model.VirtualFolders.VirtualFolderContentCollection();

            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.VirtualFolders.VirtualFolderContentCollection coreVirtualFolderContentCollection = jobService.RetrieveVirtualFolderContents(sessionId, coreCaseJobIdentity, folderId, recursive, contentToReturn);

                    // The collection created before the try is returned empty when the job service
                    // returns null.
                    if (coreVirtualFolderContentCollection != null)
                        virtualFolderCollection.ConvertFromCoreModel(coreVirtualFolderContentCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return virtualFolderCollection;
        }

        /// <summary>
        /// Applies the same checks as AddDocumentToVirtualFolder, including a non-empty Reference,
        /// before sending the converted document to the job service.
        /// </summary>
        public void UpdateDocumentInVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string folderId, Sdk.Model.VirtualFolders.VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("virtualFolderDocument", virtualFolderDocument);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("Reference", virtualFolderDocument.Reference);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument coreVirtualFolderDocument = virtualFolderDocument.ConvertToCoreModel();

                    // The folder id is passed as given; the job service uses it together with the
                    // converted document.
                    jobService.UpdateDocumentInVirtualFolder(sessionId, coreCaseJobIdentity, folderId, coreVirtualFolderDocument);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Both the folder id and the new name must be non-empty; raiseErrorIfDoesNotExist is
        /// forwarded as given.
        /// </summary>
        public void RenameFolderInVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, string folderId, string newFolderName, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("newFolderName", newFolderName);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    jobService.RenameFolderInVirtualFolder(sessionId, coreCaseJobIdentity, folderId, newFolderName, raiseErrorIfDoesNotExist);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Searches the case's virtual folders with a required filter through the job service's
        /// FindDocumentReferenceInVirtualFolder and returns the matches as an SDK collection.
        /// </summary>
        public Sdk.Model.VirtualFolders.VirtualFolderContentCollection FindDocumentsInVirtualFolder(string sessionId, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, Sdk.Model.VirtualFolders.VirtualFolderDocumentFilter virtualFolderDocumentFilter)
        {
            Sdk.Model.VirtualFolders.VirtualFolderContentCollection virtualFolderContents = new Sdk.Model.VirtualFolders.VirtualFolderContentCollection();

            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                Common.Validation.ArgumentValidator.ValidateForNotNull("virtualFolderDocumentFilter", virtualFolderDocumentFilter);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> proxyFcatory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobService = proxyFcatory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseJobIdentity = caseJobIdentity.ConvertToCoreModel();
                    // The filter is converted alongside the case identity, so a failure in either
                    // conversion stops the search before the job service is called.
                    DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter serverVirtualFolderDocumentFilter = virtualFolderDocumentFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.VirtualFolders.VirtualFolderContentCollection coreVirtualFolderContentCollection = jobService.FindDocumentReferenceInVirtualFolder(sessionId, coreCaseJobIdentity, serverVirtualFolderDocumentFilter);

                    // Conversion is skipped both for a null result and for an empty one; for
                    // example, a core collection with Count 0 leaves the returned collection
                    // freshly constructed.
                    if ((coreVirtualFolderContentCollection != null) && (coreVirtualFolderContentCollection.Count > 0))
                        virtualFolderContents.ConvertFromCoreModel(coreVirtualFolderContentCollection);
                }
            }
            catch (Exception e)
            {
                // The thrown object comes from ProcessExceptionAsFault, so callers never see the
                // original exception type directly.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return virtualFolderContents;
        }
    }
}
