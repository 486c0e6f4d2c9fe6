/*
 * Client-side wrapper that forwards virtual-folder operations for a case to a remote
 * IVirtualFolderService: adding, updating, deleting, renaming, listing and searching folders and
 * documents. Each method asserts an unrestricted permission set and builds a new channel factory
 * from the binding kept since construction. It makes exactly one remote call on a fresh channel,
 * then disposes the factory and reverts the assert in a finally block. Folders are addressed by
 * string ids and documents by a VirtualFolderDocument or a string reference. None of these are
 * checked here, so empty or unknown ids are handled only by the service.
 */
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.VirtualFolders;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model.CaseProcesses;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Same structure as SimulationService, but it targets the virtual-folder endpoint through
    /// CreateSdkVirtualFolderServiceChannelFactory.
    /// </summary>
    public class VirtualFolderService
    {
        /// <summary>
        /// Null unless the binding overload is used; passed unchanged to every factory creation.
        /// </summary>
        private Binding binding;

        public VirtualFolderService()
        {
            // Called by both constructors, so it has run before any method can open a channel.
            WcfUtilities.SetSecurityProtocol();
        }

        public VirtualFolderService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Each call pairs the unrestricted Assert with RevertAssert in finally, so the elevated
        /// permissions last only through factory creation, the remote call and the factory's
        /// disposal.
        /// </summary>
        [SecuritySafeCritical]
        public void AddDocumentToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A fresh factory per call means no channel is shared between operations; the
                // using block disposes it before the finally block runs.
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    // The document object is sent whole, together with folderId and the case
                    // identified by caseJobIdentity.
                    hostService.AddDocumentToVirtualFolder(sessionId, caseJobIdentity, folderId, virtualFolderDocument);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// raiseErrorIfExist is only forwarded; how an existing folder name is treated under this
        /// flag is left to the remote service.
        /// </summary>
        [SecuritySafeCritical]
        public void AddFolderToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string existingFolderId, string newFolderName, bool raiseErrorIfExist)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    hostService.AddFolderToVirtualFolder(sessionId, caseJobIdentity, existingFolderId, newFolderName, raiseErrorIfExist);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Documents are removed by their string reference rather than by object;
        /// raiseErrorIfDoesNotExist is forwarded for the service to act on.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteDocumentFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string documentReference, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    hostService.DeleteDocumentFromVirtualFolder(sessionId, caseJobIdentity, folderId, documentReference, raiseErrorIfDoesNotExist);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        [SecuritySafeCritical]
        public void DeleteFolderFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    hostService.DeleteFolderFromVirtualFolder(sessionId, caseJobIdentity, folderId, raiseErrorIfDoesNotExist);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// recursive and contentToReturn go to the service unchanged; this wrapper does not
        /// interpret the short value, and the collection comes back exactly as returned.
        /// </summary>
        [SecuritySafeCritical]
        public VirtualFolderContentCollection GetVirtualFolderContents(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool recursive, short contentToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    return hostService.GetVirtualFolderContents(sessionId, caseJobIdentity, folderId, recursive, contentToReturn);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Same argument shape as AddDocumentToVirtualFolder, but a separate remote operation with
        /// its own factory.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    hostService.UpdateDocumentInVirtualFolder(sessionId, caseJobIdentity, folderId, virtualFolderDocument);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// The folder is located by folderId and given newFolderName; names are not trimmed or
        /// checked here.
        /// </summary>
        [SecuritySafeCritical]
        public void RenameFolderInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string newFolderName, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    hostService.RenameFolderInVirtualFolder(sessionId,caseJobIdentity, folderId, newFolderName, raiseErrorIfDoesNotExist);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Searches by a filter object instead of a folder id, so no folderId argument is passed.
        /// </summary>
        [SecuritySafeCritical]
        public VirtualFolderContentCollection FindDocumentsInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, VirtualFolderDocumentFilter virtualFolderDocumentFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IVirtualFolderService> channelFactory = SdkServicesCommunicator.CreateSdkVirtualFolderServiceChannelFactory(this.binding))
                {
                    IVirtualFolderService hostService = channelFactory.CreateChannel();
                    return hostService.FindDocumentsInVirtualFolder(sessionId, caseJobIdentity, virtualFolderDocumentFilter);
                }
            }
            finally
            {
                // Reverting here removes the assert on every exit path, including an exception
                // thrown by the search.
                PermissionSet.RevertAssert();
            }
        }
    }
}
