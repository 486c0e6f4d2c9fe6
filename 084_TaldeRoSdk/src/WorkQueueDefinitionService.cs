using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.WorkQueueDefinitions;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Class WorkQueueDefinitionService.
    /// </summary>
    public class WorkQueueDefinitionService
    {
        /// <summary>
        /// The binding
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueDefinitionService"/> class.
        /// </summary>
        public WorkQueueDefinitionService()
        {
            // As in UserService, the protocol setup runs in every constructor, before any channel
            // is created.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueDefinitionService"/> class.
        /// </summary>
        /// <param name="binding">The binding to use.</param>
        /// <remarks>This constructor is provided to allow for the declarative inclusion of services from a client configuration file.</remarks>
        public WorkQueueDefinitionService(Binding binding)
        {
            // This constructor repeats the setup because it does not chain to the parameterless
            // one.
            WcfUtilities.SetSecurityProtocol();
            // A null binding is passed unchanged to CreateSdkWorkQueueDefinitionChannelFactory on
            // every call.
            this.binding = binding;
        }

        /// <summary>
        /// Gets the work queue definitions.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionFilter">Filter to be applied.</param>
        /// <returns>Collection of work queue definition.</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(string sessionId, WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            // Every method in this class follows one pattern: assert unrestricted permissions,
            // create and dispose a factory for each call, then revert the assert in the finally.
            // Keep the try around the assert so that the revert always runs.
            try
            {
                // This assert is in force for the whole remote call, including factory creation.
                // It is reverted in the finally even when the call fails.
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                // A new factory is created for each call, and none is reused across calls.
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetWorkQueueDefinitions(sessionId, workQueueDefinitionFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the fields for a work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">Object Identity.</param>
        /// <returns>Collection of work queue definition field.</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetFieldDetailsForDefinition(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">The object identity.</param>
        /// <returns>The work queue item definition.</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinition GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetWorkQueueDefinition(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkTypeOptions workTypeOptions) : Returns the work queue definition for a specified work queue definition identity.
        /// </summary>
        /// <param name="sessionId">A string containing the session id of a valid, authenticated user.</param>
        /// <param name="workQueueDefinitionIdentity">The WorkQueueDefinitionIdentity object that identfiles the work queue definition to obtain the information about.</param>
        /// <param name="workTypeOptions">The WorkTypeOptions parameter that can be used to include decrypted datasource passwords in the returned WorkQueueDefinition.</param>
        /// <returns>A WorkQueueDefinition containing information about the Work Queue Definition.</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinition GetWorkQueueDefinition2(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkTypeOptions workTypeOptions)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The workTypeOptions argument can ask for decrypted data source passwords in
                    // the returned definition, so the result may hold secrets.
                    return communicationChannel.GetWorkQueueDefinition2(sessionId, workQueueDefinitionIdentity, workTypeOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">The object identity.</param>
        [SecuritySafeCritical]
        public void DeleteWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    communicationChannel.DeleteWorkQueueDefinition(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinition">Work queue definition object.</param>
        /// <param name="overwrite">Overwrite or not.</param>
        [SecuritySafeCritical]
        public bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The overwrite flag is passed to the server unchanged, and the boolean result
                    // comes straight from the server.
                    return communicationChannel.UpdateWorkQueueDefinition(sessionId, workQueueDefinition, overwrite);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite, UpdateWorkQueueDefinitionOptions updateOptions): Updates an existing work queue definition.
        /// </summary>
        /// <param name="sessionId">A string containing the session id of a valid, authenticated user.</param>
        /// <param name="workQueueDefinition">The WorkQueueDefinition object that defines the work queue definition to update.</param>
        /// <param name="overwrite">A boolean that controls whether to overwrite if there is another the work queue definition of the same name.</param>
        /// <param name="updateOptions">An UpdateWorkQueueDefinitionOptions enumeration that can be used to control whether to apply the complete list of fields to the match list or keep the original field looks even if they no longer exist in the data source. Maintenance of the field look up will not prevent errors with the work queue definition if the source data is removed in the future.</param>
        /// <returns>A boolean indicating whether the work queue definition already existed.</returns>
        [SecuritySafeCritical]
        public bool UpdateWorkQueueDefinition2(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite, UpdateWorkQueueDefinitionOptions updateOptions)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The update options decide whether fields that are no longer in the data
                    // source stay in the match list.
                    return communicationChannel.UpdateWorkQueueDefinition2(sessionId, workQueueDefinition, overwrite, updateOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinition">Work queue definition object.</param>
        [SecuritySafeCritical]
        public void AddWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    communicationChannel.AddWorkQueueDefinition(sessionId, workQueueDefinition);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the process associated with a work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">The object identity.</param>
        /// <returns>ProcessSummary collection.</returns>
        [SecuritySafeCritical]
        public ProcessSummaryCollection GetWorkQueueDefinitionAssociatedProcesses(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetWorkQueueDefinitionAssociatedProcesses(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Work queue definition's metadata.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">The object identity.</param>
        /// <returns>Work Queue Definition metadata.</returns>
        [SecuritySafeCritical]
        public string GetWorkQueueMetadata(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetWorkQueueMetadata(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Copies the work queue definition.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="workQueueDefinitionIdentity">The object identity.</param>
        /// <returns>WorkQueueDefinitionIdentity of new copy.</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinitionIdentity CopyWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWorkQueueDefinitionService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWorkQueueDefinitionChannelFactory(binding))
                {
                    IWorkQueueDefinitionService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The identity of the new copy comes from the server; the identity passed in
                    // still refers to the source definition.
                    return communicationChannel.CopyWorkQueueDefinition(sessionId, workQueueDefinitionIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
