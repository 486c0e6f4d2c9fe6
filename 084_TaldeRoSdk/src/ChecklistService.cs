namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Checklists;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Common.Utilities;
    using System.Security;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Provides access to Checklist components within TaldeRo.
    /// </summary>
    public class ChecklistService
    {
        /// <summary>
        /// Reference to Binding object.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChecklistService"/> class.
        /// Default Constructor
        /// </summary>
        public ChecklistService()
        {
            // As in the category service, every checklist service instance sets the security
            // protocol before any channel is created. With no binding given, the field stays null
            // for every call.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChecklistService"/> class.
        /// </summary>
        /// <param name="binding">Binding object for Service</param>
        public ChecklistService(Binding binding)
        {
            // The protocol setup is repeated in both constructors, so a change to one must be
            // copied to the other.
            WcfUtilities.SetSecurityProtocol();
            // The binding is stored unchecked and shared by every call on this instance.
            this.binding = binding;
        }

        /// <summary>
        /// Gets the checklist items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItemFilter">Filter to determine checklists returned for a given web user group</param>
        /// <returns>
        /// Collection of checklist items.
        /// </returns>
        [SecuritySafeCritical]
        public ChecklistItemCollection GetChecklistItems(string sessionId, ChecklistItemFilter checklistItemFilter)
        {
            // Each method here repeats the same assert, single call, dispose and revert pattern.
            // Keeping the revert in finally stops the unrestricted assert from leaking past the
            // call when the server or channel throws.
            try
            {
                // The assert lets partially trusted callers make the WCF call. Asserting twice in
                // one frame without a revert throws, so the assert and the revert must always stay
                // paired.
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // A factory is built for each call and disposed at the end of the using block; no
                // channel is kept between calls.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // The result comes back before the factory is disposed and before the revert
                    // in finally runs.
                    return checklistService.GetChecklistItems(sessionId, checklistItemFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistIdentity">The checklist identity.</param>
        /// <returns>
        /// Checklist Item.
        /// </returns>
        [SecuritySafeCritical]
        public ChecklistItem GetChecklistItem(string sessionId, ChecklistItemIdentity checklistIdentity)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    return checklistService.GetChecklistItem(sessionId, checklistIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the checklist templates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateFilter">Filter to determine The Category the Checklist is in.</param>
        /// <returns>
        /// Collection of Templates in the Category.
        /// </returns>
        [SecuritySafeCritical]
        public ChecklistTemplateCollection GetChecklistTemplates(string sessionId, ChecklistTemplateFilter checklistTemplateFilter)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    return checklistService.GetChecklistTemplates(sessionId, checklistTemplateFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateIdentity">The checklist template identity.</param>
        /// <returns>
        /// Checklist Template with Given Identity.
        /// </returns>
        [SecuritySafeCritical]
        public ChecklistTemplate GetChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    return checklistService.GetChecklistTemplate(sessionId, checklistTemplateIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Checklist variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Checklist variables.</returns>
        [SecuritySafeCritical]
        public VariableSummaryCollection GetAllChecklistVariables(string sessionId)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // Only the session id is sent, so which variables come back is decided
                    // entirely by the server for that session.
                    return checklistService.GetAllChecklistVariables(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the checklist items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItemCollection">Checklist Items to add.</param>
        [SecuritySafeCritical]
        public void AddChecklistItems(string sessionId, ChecklistItemCollection checklistItemCollection)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // The whole collection goes in a single remote call; whether a partial failure
                    // leaves some items added is decided by the server, not by this method.
                    checklistService.AddChecklistItems(sessionId, checklistItemCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the checklist templates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateCollection">Checklist Templates to add.</param>
        [SecuritySafeCritical]
        public void AddChecklistTemplates(string sessionId, ChecklistTemplateCollection checklistTemplateCollection)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // Templates are sent as one batch in one call, in the same way as the
                    // checklist items batch.
                    checklistService.AddChecklistTemplates(sessionId, checklistTemplateCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">Checklist to add.</param>
        [SecuritySafeCritical]
        public void AddChecklistItem(string sessionId, ChecklistItem checklistItem)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    checklistService.AddChecklistItem(sessionId, checklistItem);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">Checklist Template to add.</param>
        [SecuritySafeCritical]
        public void AddChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    checklistService.AddChecklistTemplate(sessionId, checklistTemplate);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a Checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The updated template.</param>
        /// <param name="overwrite">Overwrite to Overwrite the item in the database.</param>
        [SecuritySafeCritical]
        public void UpdateChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate, bool overwrite)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // The overwrite flag is passed through unchanged; how it is interpreted is
                    // left to the server.
                    checklistService.UpdateChecklistTemplate(sessionId, checklistTemplate, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a Checklist Item
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">Item to Update</param>
        /// <param name="overwrite">Overwrite to Overwrite the item in the database.</param>
        [SecuritySafeCritical]
        public void UpdateChecklistItem(string sessionId, ChecklistItem checklistItem, bool overwrite)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // As with templates, overwrite goes to the server as given and is not checked
                    // here.
                    checklistService.UpdateChecklistItem(sessionId, checklistItem, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a Checklist Item
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The ChecklistItemIdentity.</param>
        [SecuritySafeCritical]
        public void DeleteChecklistItem(string sessionId, ChecklistItemIdentity checklistItem)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    checklistService.DeleteChecklistItem(sessionId, checklistItem);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a Checklist Template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The ChecklistTemplateIdentity</param>
        [SecuritySafeCritical]
        public void DeleteChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistItem)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    checklistService.DeleteChecklistTemplate(sessionId, checklistItem);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines if a Checklist Template is in Use.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The Checklist Template to be checked.</param>
        /// <returns>Boolean value indicating if the checklist is in use, true = in use.</returns>
        [SecuritySafeCritical]
        public bool IsChecklistTemplateInUse(string sessionId, ChecklistTemplateIdentity checklistTemplate)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // The in-use answer reflects the server's state at the moment of the call
                    // only; nothing stops the template from coming into use before a later delete.
                    return checklistService.IsChecklistTemplateInUse(sessionId, checklistTemplate);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reviews Checklist Variables from a job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="checklistVariables">The checklist variables.</param>
        [SecuritySafeCritical]
        public void ReviewChecklistVariables(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables)
        {
            try
            {
                new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkChecklistServiceChannelFactory(this.binding))
                {
                    var checklistService = channelFactory.CreateChannel();

                    // The variable identities are sent together with the job identity in one call,
                    // and no check is made here for an empty or null collection.
                    checklistService.ReviewChecklistVariables(sessionId, jobIdentity, checklistVariables);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
