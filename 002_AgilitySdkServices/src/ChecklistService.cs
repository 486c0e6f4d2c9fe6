namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Authentication;
    using Agility.Sdk.Model.Checklists;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Variables;

    /// <summary>
    /// Provides methods that are used for managing checklist templates and checklist items.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ChecklistService : DefaultSdkServiceBehavior, IChecklistService
    {
        /// <summary>
        /// Gets a list of checklist items that match the filter criteria.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the checklist items.</param>
        /// <param name="checklistItemFilter">List of sub filters that can be applied to checklist items.</param>
        /// <returns>A collection of checklist items that match the filter criteria.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ChecklistItemCollection GetChecklistItems(string sessionId, ChecklistItemFilter checklistItemFilter)
        {
            // The collection is created before the call so a successful call always returns a
            // non-null collection, even when the core returns nothing.
            var checklistItems = new ChecklistItemCollection();

            try
            {
                // The factory is disposed when the block ends, so the channel must not be used
                // after it; each call opens and closes its own factory.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // A null filter is passed on to the core as null rather than converted, so the
                    // core decides what an absent filter means; converting it here would throw.
                    var coreChecklistItemFilter = default(DalsaTix.Core.Model.Checklists.ChecklistItemFilter);
                    if (checklistItemFilter != null)
                    {
                        coreChecklistItemFilter = checklistItemFilter.ConvertToCoreModel();
                    }

                    // Every failure inside the try, including conversion and channel errors, is
                    // turned into a fault by the handler below instead of escaping as a raw
                    // exception.
                    var coreChecklistItems = channel.GetChecklistItems(sessionId, coreChecklistItemFilter);
                    checklistItems.ConvertFromCoreModel(coreChecklistItems);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing the processed fault keeps clients on the service's fault contract;
                // the second argument is passed as true in every method of this service.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return checklistItems;
        }

        /// <summary>
        /// Gets the checklist item that matches the specified identity.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the checklist item.</param>
        /// <param name="checklistIdentity">The checklist identity of the checklist item whose detail has to be retrieved.</param>
        /// <returns>The checklist item that matches the specified identity.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public ChecklistItem GetChecklistItem(string sessionId, ChecklistItemIdentity checklistIdentity)
        {
            var checklistItem = new ChecklistItem();

            try
            {
                // Validation sits inside the try, so a null identity reaches the client as a
                // fault, not as a plain argument exception.
                ArgumentValidator.ValidateForNotNull("checklistIdentity", checklistIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var coreChecklistIdentity = checklistIdentity.ConvertToCoreModel();
                    var coreChecklistItem = channel.GetChecklistItem(sessionId, coreChecklistIdentity);
                    checklistItem.ConvertFromCoreModel(coreChecklistItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return checklistItem;
        }

        /// <summary>
        /// Gets a list of checklist template that match the filter criteria.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the checklist templates.</param>
        /// <param name="checklistTemplateFilter">List of sub filters that can be applied to checklist templates.</param>
        /// <returns>A collection of checklist templates that match the filter criteria.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public ChecklistTemplateCollection GetChecklistTemplates(string sessionId, ChecklistTemplateFilter checklistTemplateFilter)
        {
            var checklistTemplates = new ChecklistTemplateCollection();

            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // As with checklist items, a null template filter goes to the core unchanged.
                    var coreChecklistTemplateFilter = default(DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter);
                    if (checklistTemplateFilter != null)
                    {
                        coreChecklistTemplateFilter = checklistTemplateFilter.ConvertToCoreModel();
                    }

                    var coreChecklistTemplates = channel.GetChecklistTemplates(sessionId, coreChecklistTemplateFilter);
                    checklistTemplates.ConvertFromCoreModel(coreChecklistTemplates);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return checklistTemplates;
        }

        /// <summary>
        /// Gets the checklist template that matches the specified identity.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to get the checklist template.</param>
        /// <param name="checklistTemplateIdentity">The checklist identity of the checklist template whose detail has to be retrieved.</param>
        /// <returns>The checklist template that matches the specified identity.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public ChecklistTemplate GetChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            var checklistTemplate = new ChecklistTemplate();

            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var coreChecklistTemplateIdentity = checklistTemplateIdentity.ConvertToCoreModel();
                    var coreChecklistTemplate = channel.GetChecklistTemplate(sessionId, coreChecklistTemplateIdentity);
                    checklistTemplate.ConvertFromCoreModel(coreChecklistTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return checklistTemplate;
        }

        /// <summary>
        /// Copy a checklist template matches the specified identity.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to copy the checklist template.</param>
        /// <param name="checklistTemplateIdentity">The checklist identity of the checklist template that has to be copied.</param>
        /// <returns>The checklist identity of copied checklist.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public ChecklistTemplateIdentity CopyChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            // Stays null until the core answers, and is only replaced after a successful copy; on
            // failure the method throws and never returns it.
            var checklistTemplate = default(ChecklistTemplateIdentity);

            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var coreChecklistTemplateIdentity = checklistTemplateIdentity.ConvertToCoreModel();
                    // The core returns the identity of the new copy, not the source identity that
                    // was passed in.
                    var coreChecklistTemplate = channel.CopyChecklistTemplate(sessionId, coreChecklistTemplateIdentity);
                    checklistTemplate = new ChecklistTemplateIdentity();
                    checklistTemplate.ConvertFromCoreModel(coreChecklistTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return checklistTemplate;
        }

        /// <summary>
        /// Gets the variable list having all checklist variables.
        /// </summary>
        /// <param name="sessionId">The session identifier for which checklist variables need to be retrieved.</param>
        /// <returns>Returns the list of checklist variables.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public VariableSummaryCollection GetAllChecklistVariables(string sessionId)
        {
            VariableSummaryCollection variableSummaries = new VariableSummaryCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    // The channel is created and used in one expression because it is needed for
                    // this single call only.
                    DalsaTix.Core.Model.Variables.VariableSummaryCollection coreVariableSummaries = channelFactory.CreateChannel().GetAllChecklistVariables(sessionId);
                    variableSummaries.ConvertFromCoreModel(coreVariableSummaries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return variableSummaries;
        }

        /// <summary>
        /// Adds the new checklist items.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to add checklist items.</param>
        /// <param name="checklistItemCollection">Checklist items that have to be added</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void AddChecklistItems(string sessionId, ChecklistItemCollection checklistItemCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistItemCollection", checklistItemCollection);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    // Items are sent one at a time over the same channel, so a failure part way
                    // leaves the earlier items added and stops the rest; an empty collection makes
                    // no core calls.
                    foreach (ChecklistItem checklistItem in checklistItemCollection)
                    {
                        // Unlike the single-item add, this path leaves AutomaticallyPopulate as
                        // the conversion set it.
                        var coreChecklistItem = checklistItem.ConvertToCoreModel();
                        channel.AddChecklistItem(sessionId, coreChecklistItem);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the new checklist templates.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to add checklist templates.</param>
        /// <param name="checklistTemplateCollection">Checklist templates that have to be added</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void AddChecklistTemplates(string sessionId, ChecklistTemplateCollection checklistTemplateCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplateCollection", checklistTemplateCollection);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    // Templates are added one by one; if one fails, those already sent stay added
                    // and the remainder are skipped.
                    foreach (ChecklistTemplate checklistTemplate in checklistTemplateCollection)
                    {
                        var coreChecklistTemplate = checklistTemplate.ConvertToCoreModel();
                        channel.AddChecklistTemplate(sessionId, coreChecklistTemplate);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the new checklist item.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to add checklist item.</param>
        /// <param name="checklistItem">Checklist item that has to be added</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void AddChecklistItem(string sessionId, ChecklistItem checklistItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistItem coreChecklistItem = checklistItem.ConvertToCoreModel();
                    // Cleared after conversion so the core keeps the identity supplied by the
                    // caller for this single add; the batch add does not clear it.
                    coreChecklistItem.Identity.AutomaticallyPopulate = false;
                    channel.AddChecklistItem(sessionId, coreChecklistItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the new checklist template.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to add checklist template.</param>
        /// <param name="checklistTemplate">Checklist template that has to be added</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void AddChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistTemplate coreChecklistTemplate = checklistTemplate.ConvertToCoreModel();
                    // Cleared after conversion so the core uses the caller's template identity
                    // instead of generating its own.
                    coreChecklistTemplate.Identity.AutomaticallyPopulate = false;
                    channel.AddChecklistTemplate(sessionId, coreChecklistTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the checklist template based on the overwrite value.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to update checklist templates.</param>
        /// <param name="checklistTemplate">The checklist template that has to updated</param>
        /// <param name="overwrite">This value specifies if all basic properties of the checklist templates should be overwritten.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void UpdateChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate, Boolean overwrite)
        {
            DalsaTix.Core.Model.Checklists.ChecklistTemplate coreChecklistTemplate;
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    coreChecklistTemplate = checklistTemplate.ConvertToCoreModel();
                    // The overwrite flag is passed through unchanged; what it affects is decided
                    // by the core.
                    channel.UpdateChecklistTemplate(sessionId, coreChecklistTemplate, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the checklist items.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to update checklist item.</param>
        /// <param name="checklistItem">The checklist item that has to updated</param>
        /// <param name="overwrite">This value specifies if all basic properties of the checklist item should be overwritten.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void UpdateChecklistItem(string sessionId, ChecklistItem checklistItem, Boolean overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistItem coreChecklistItem = checklistItem.ConvertToCoreModel();
                    channel.UpdateChecklistItem(sessionId, coreChecklistItem, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the checklist item.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to delete checklist item.</param>
        /// <param name="checklistItem">The checklist item.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void DeleteChecklistItem(string sessionId, ChecklistItemIdentity checklistItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistItemIdentity coreChecklistItem = checklistItem.ConvertToCoreModel();
                    channel.DeleteChecklistItem(sessionId, coreChecklistItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the checklist template.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to delete checklist template.</param>
        /// <param name="checklistItem">The identity of the checklist template that has to be deleted.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void DeleteChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity coreChecklistItem = checklistItem.ConvertToCoreModel();
                    channel.DeleteChecklistTemplate(sessionId, coreChecklistItem);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Determines whether the checklist template is in use.
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to check the checklist template.</param>
        /// <param name="checklistTemplate">The identity of the checklist template that has to be checked.</param>
        /// <returns>Specifies if the checklist template is in use.</returns>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public Boolean IsChecklistTemplateInUse(string sessionId, ChecklistTemplateIdentity checklistTemplate)
        {
            // Only read when the core call succeeds; any failure throws, so false is never
            // returned for an error.
            Boolean result = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity coreChecklistTemplate = checklistTemplate.ConvertToCoreModel();
                    result = channel.IsChecklistTemplateInUse(sessionId, coreChecklistTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Reviews job data using given checklist
        /// </summary>
        /// <param name="sessionId">The session identifier that has enough permissions to review checklist variables.</param>
        /// <param name="jobIdentity">The job identifier whose data needs to reviewed.</param>
        /// <param name="checklistVariables">Variables/Values from Checklist for manual check.</param>
        /// <exception cref="AgilityFaultException">Provides information about the errors as custom exceptions.</exception>
        public void ReviewChecklistVariables(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                // Both arguments are checked before any channel is opened, so a null reaches the
                // client as a fault.
                ArgumentValidator.ValidateForNotNull("checklistVariables", checklistVariables);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IChecklistService> channelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IChecklistService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityModel = jobIdentity.ConvertToCoreModel();

                    // The variables are converted into a new core collection in the caller's
                    // order; an empty collection is still sent to the core.
                    DalsaTix.Core.Model.Variables.VariableIdentityCollection coreChecklistVariables = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    foreach (VariableIdentity variableIdentity in checklistVariables)
                    {
                        DalsaTix.Core.Model.Variables.VariableIdentity variableModel = variableIdentity.ConvertToCoreModel();
                        coreChecklistVariables.Add(variableModel);
                    }

                    channel.ReviewChecklistVariables(sessionId, jobIdentityModel, coreChecklistVariables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
