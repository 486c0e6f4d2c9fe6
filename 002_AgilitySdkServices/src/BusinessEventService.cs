/*
 * Exposes business event operations for event, alert and target definitions by converting each SDK
 * model argument into its core model counterpart, forwarding it over a newly created core service
 * channel, and converting any core result back into SDK types. Each call opens its own channel
 * factory inside a using block, so no channel or state is kept on the instance or shared between
 * calls. Most operations go to the core business event service; the business-rule-in-use check and
 * the runtime target value go to the core server service instead. The definition methods and
 * GetTargetValue turn every failure into a fault through ExceptionHandler, while the import and
 * export methods let exceptions pass out unchanged.
 */
using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using CoreModelBusinessEvent = DalsaTix.Core.Model.BusinessEvents;
using SdkModelBusinessEvent = Agility.Sdk.Model.BusinessEvents;
using CoreModelCategories = DalsaTix.Core.Model.Categories;
using SdkModelCategories = Agility.Sdk.Model.Categories;
using CoreModelProcesses = DalsaTix.Core.Model.Processes;
using SdkModelProcesses = Agility.Sdk.Model.Processes;
using CoreCategoryIdentity = DalsaTix.Core.Model.Categories.CategoryIdentity;
using CoreModelResources = DalsaTix.Core.Model.Resources;
using SdkModelResources = Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Services;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed lets the service run whether or not the host turns on ASP.NET compatibility mode,
    /// without requiring it. The class declares no fields, so each operation depends only on its
    /// arguments and on the channel it creates for that call.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class BusinessEventService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IBusinessEventService
    {
        #region "Event Definitions"

        /// <summary>
        /// Adds an event defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinition">The event definition to add.</param>
        /// <returns>EventDefinitionIdentity</returns>
        public SdkModelBusinessEvent.EventDefinitionIdentity AddEventDefinition(string sessionId, SdkModelBusinessEvent.EventDefinition eventDefinition)
        {
            // Created before the try so that the method has an SDK identity to fill from the core
            // result and return; if any step throws, the catch rethrows and this object is
            // discarded.
            SdkModelBusinessEvent.EventDefinitionIdentity eventDefinitionIdentity = new SdkModelBusinessEvent.EventDefinitionIdentity();
            CoreModelBusinessEvent.EventDefinition coreEventDefinition = null;
            try
            {
                // Validation sits inside the try, so a null definition reaches the caller as the
                // fault built by ExceptionHandler rather than as the validator's own exception.
                ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

                // The factory lives only for this call. Leaving the using block, normally or
                // through an exception, disposes it before the catch runs, so the channel created
                // from it must not be kept or used after the block.
                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // Conversion happens after the channel is created, so a conversion failure
                    // still disposes the factory and is reported through the same fault path as a
                    // remote failure.
                    coreEventDefinition = eventDefinition.ConvertToCoreModel();
                    // The flag is cleared on the converted core identity, which is a separate
                    // object of a different type from the caller's SDK definition, so the caller's
                    // object is left as passed. AddAlertDefinition does the same, while
                    // AddTargetDefinition sends its converted definition without touching this
                    // flag.
                    coreEventDefinition.Identity.AutomaticallyPopulate = false;
                    // The core service returns the identity of the stored definition; it is copied
                    // into the SDK identity created at the top, and that copy is what the caller
                    // receives.
                    CoreModelBusinessEvent.EventDefinitionIdentity coreEventDefinitionIdentity = serviceChannel.AddEventDefinition(sessionId, coreEventDefinition);
                    eventDefinitionIdentity.ConvertFromCoreModel(coreEventDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                // Every exception from validation, conversion, channel creation or the remote call
                // ends here; the value that ProcessExceptionAsFault returns is what is actually
                // thrown to the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return eventDefinitionIdentity;
        }

        /// <summary>
        /// Updates an event definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinition">The event definition to update.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void UpdateEventDefinition(string sessionId, SdkModelBusinessEvent.EventDefinition eventDefinition, bool overwrite)
        {
            CoreModelBusinessEvent.EventDefinition coreEventDefinition = null;
            try
            {
                // As in the add path, a null definition is reported through the fault handling
                // below, not returned as a plain argument error.
                ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // No AutomaticallyPopulate change is made before an update, so the converted
                    // identity is sent as ConvertToCoreModel produced it.
                    coreEventDefinition = eventDefinition.ConvertToCoreModel();
                    // overwrite is forwarded unchanged; its effect on the stored definition is
                    // decided by the core service. Nothing is returned, so success is known only
                    // from the absence of an exception.
                    serviceChannel.UpdateEventDefinition(sessionId, coreEventDefinition, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes an event defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinitionIdentity">The identity of the event definition to delete.</param>
        public void DeleteEventDefinition(string sessionId, SdkModelBusinessEvent.EventDefinitionIdentity eventDefinitionIdentity)
        {
            CoreModelBusinessEvent.EventDefinitionIdentity coreEventDefinitionIdentity = null;
            try
            {
                // Only the identity is needed to delete; a null identity fails here and is turned
                // into a fault by the catch below.
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreEventDefinitionIdentity = eventDefinitionIdentity.ConvertToCoreModel();
                    // The core call returns nothing, so a caller learns of a missing or
                    // undeletable definition only if the core service throws, which then surfaces
                    // as a fault.
                    serviceChannel.DeleteEventDefinition(sessionId, coreEventDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes event definitions from a specific category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        public void DeleteEventDefinitions(string sessionId, SdkModelCategories.CategoryIdentity categoryIdentity)
        {
            CoreCategoryIdentity coreCategoryIdentity = null;
            try
            {
                // The category identity is the only selector; no list of event definitions is
                // built or sent by this method.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreCategoryIdentity = categoryIdentity.ConvertToCoreModel();
                    // The core service receives just the converted category, so which event
                    // definitions belong to it and are removed is decided entirely on the core
                    // side.
                    serviceChannel.DeleteEventDefinitions(sessionId, coreCategoryIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets a list of event definitions which meets the search criteria.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinitionFilter">The search criteria.</param>
        /// <returns>EventDefinitionSummaryCollection</returns>
        public SdkModelBusinessEvent.EventDefinitionSummaryCollection GetEventDefinitions(string sessionId,
            SdkModelBusinessEvent.EventDefinitionFilter eventDefinitionFilter)
        {
            // Created before the query, so a core result of null leaves the caller with an empty
            // collection rather than null.
            SdkModelBusinessEvent.EventDefinitionSummaryCollection eventDefinitions = new SdkModelBusinessEvent.EventDefinitionSummaryCollection();
            CoreModelBusinessEvent.EventDefinitionFilter coreEventDefinitionFilter = null;

            try
            {
                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // A null filter is accepted here, unlike GetAlertDefinitions:
                    // coreEventDefinitionFilter then stays null and null is passed to the core
                    // query as the filter.
                    if (eventDefinitionFilter != null)
                    {
                        coreEventDefinitionFilter = eventDefinitionFilter.ConvertToCoreModel();
                    }

                    // The core service returns full event definitions; only a few of their fields
                    // are copied into summaries below, so the rest of each definition is not sent
                    // back to the caller.
                    CoreModelBusinessEvent.EventDefinitionCollection coreEventDefinitions = serviceChannel.GetEventDefinitions(sessionId, coreEventDefinitionFilter);

                    // Guards the loop; without it a null core collection would throw in foreach
                    // and come back as a fault instead of an empty result.
                    if (coreEventDefinitions != null)
                    {
                        // Each core definition becomes exactly one summary, added in the order the
                        // core collection enumerates them; for example three core definitions
                        // yield three summaries in the same order.
                        foreach (CoreModelBusinessEvent.EventDefinition coreEventDefinition in coreEventDefinitions)
                        {
                            SdkModelBusinessEvent.EventDefinitionSummary eventDefinitionSummary = new SdkModelBusinessEvent.EventDefinitionSummary();
                            // A summary keeps a null Identity when its core definition has none,
                            // instead of getting an empty identity object; callers of this method
                            // must allow for that.
                            if (coreEventDefinition.Identity != null)
                            {
                                eventDefinitionSummary.Identity = new SdkModelBusinessEvent.EventDefinitionIdentity();
                                eventDefinitionSummary.Identity.ConvertFromCoreModel(coreEventDefinition.Identity);
                            }
                            // Description and LastModifiedDate are copied directly from the core
                            // definition without conversion.
                            eventDefinitionSummary.Description = coreEventDefinition.Description;
                            eventDefinitionSummary.LastModifiedDate = coreEventDefinition.LastModifiedDate;
                            // The modifier here is converted from the core definition's resource
                            // identity object, whereas the alert and target summaries build it
                            // from separate id and name fields.
                            eventDefinitionSummary.LastModifiedBy = new SdkModelResources.ResourceIdentity();
                            eventDefinitionSummary.LastModifiedBy.ConvertFromCoreModel(coreEventDefinition.LastModifiedBy);

                            eventDefinitions.Add(eventDefinitionSummary);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return eventDefinitions;
        }

        /// <summary>
        /// Gets the event definition specified by identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinitionIdentity">The event definition identity.</param>
        /// <returns>EventDefinition</returns>
        public SdkModelBusinessEvent.EventDefinition GetEventDefinition(string sessionId, SdkModelBusinessEvent.EventDefinitionIdentity eventDefinitionIdentity)
        {
            // Starts as an empty SDK definition; when the core service returns null, this empty
            // object is returned instead of null, so a null check cannot tell a caller that
            // nothing was found.
            SdkModelBusinessEvent.EventDefinition eventDefinition = new SdkModelBusinessEvent.EventDefinition();
            CoreModelBusinessEvent.EventDefinitionIdentity coreEventDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreEventDefinitionIdentity = eventDefinitionIdentity.ConvertToCoreModel();
                    // The identity is converted first because the core service takes only core
                    // model types.
                    CoreModelBusinessEvent.EventDefinition coreEventDefinition = serviceChannel.GetEventDefinition(sessionId, coreEventDefinitionIdentity);

                    // Conversion runs only for a non-null result; otherwise the fields keep
                    // whatever the SDK constructor gave them.
                    if (coreEventDefinition != null)
                    {
                        eventDefinition.ConvertFromCoreModel(coreEventDefinition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return eventDefinition;
        }

        /// <summary>
        /// Determines whether an event definition with the specified identity exists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinitionIdentity">The event definition identity.</param>
        /// <returns>True if the event definition exists, otherwise false.</returns>
        public bool DoesEventDefinitionExists(string sessionId, SdkModelBusinessEvent.EventDefinitionIdentity eventDefinitionIdentity)
        {
            // Starts false, but it is only returned after the core call assigns it; any failure
            // leaves through the catch as a fault, never as a false result.
            bool exists = false;
            CoreModelBusinessEvent.EventDefinitionIdentity coreEventDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreEventDefinitionIdentity = eventDefinitionIdentity.ConvertToCoreModel();
                    // The core service's answer is returned as is, with no further lookup on this
                    // side.
                    exists = serviceChannel.DoesEventDefinitionExists(sessionId, coreEventDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exists;
        }

        #endregion

        #region "Alert Definition"

        /// <summary>
        /// Adds an alert defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinition">The alert definition to add.</param>
        /// <returns>AlertDefinitionIdentity</returns>
        public SdkModelBusinessEvent.AlertDefinitionIdentity AddAlertDefinition(string sessionId, SdkModelBusinessEvent.AlertDefinition alertDefinition)
        {
            // Same shape as AddEventDefinition: an SDK identity is created up front and filled
            // from the core service's result.
            SdkModelBusinessEvent.AlertDefinitionIdentity alertDefinitionIdentity = new SdkModelBusinessEvent.AlertDefinitionIdentity();
            CoreModelBusinessEvent.AlertDefinition coreAlertDefinition = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreAlertDefinition = alertDefinition.ConvertToCoreModel();
                    // The flag is cleared on the converted alert identity before the add call,
                    // matching the event add path and differing from the target add path.
                    coreAlertDefinition.Identity.AutomaticallyPopulate = false;
                    // The returned core identity is the one the core service assigned to the
                    // stored alert; it replaces anything the caller put in the request.
                    CoreModelBusinessEvent.AlertDefinitionIdentity coreAlertDefinitionIdentity = serviceChannel.AddAlertDefinition(sessionId, coreAlertDefinition);
                    alertDefinitionIdentity.ConvertFromCoreModel(coreAlertDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return alertDefinitionIdentity;
        }

        /// <summary>
        /// Updates an alert definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinition">The alert definition to update.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void UpdateAlertDefinition(string sessionId, SdkModelBusinessEvent.AlertDefinition alertDefinition, bool overwrite)
        {
            CoreModelBusinessEvent.AlertDefinition coreAlertDefinition = null;
            try
            {
                // A null alert definition becomes a fault before any channel factory is created.
                ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreAlertDefinition = alertDefinition.ConvertToCoreModel();
                    // overwrite is passed through untouched, as in the event and target update
                    // paths.
                    serviceChannel.UpdateAlertDefinition(sessionId, coreAlertDefinition, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes an alert defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinitionIdentity">The identity of the alert definition to delete.</param>
        public void DeleteAlertDefinition(string sessionId, SdkModelBusinessEvent.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            CoreModelBusinessEvent.AlertDefinitionIdentity coreEventDefinitionIdentity = null;
            try
            {
                // A null identity is rejected before the factory is created, so no channel is
                // opened for it.
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreEventDefinitionIdentity = alertDefinitionIdentity.ConvertToCoreModel();
                    // Nothing comes back from the core delete; success is signalled only by no
                    // exception being thrown.
                    serviceChannel.DeleteAlertDefinition(sessionId, coreEventDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets alert definitions that match the specified criteria.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinitionFilter">The alert definition filter.</param>
        /// <returns>AlertDefinitionSummaryCollection</returns>
        public SdkModelBusinessEvent.AlertDefinitionSummaryCollection GetAlertDefinitions(string sessionId,
            SdkModelBusinessEvent.AlertDefinitionFilter alertDefinitionFilter)
        {
            // Starts empty, so a null core collection gives the caller an empty collection.
            SdkModelBusinessEvent.AlertDefinitionSummaryCollection alertDefinitions = new SdkModelBusinessEvent.AlertDefinitionSummaryCollection();
            CoreModelBusinessEvent.AlertDefinitionFilter coreAlertDefinitionFilter = null;

            try
            {
                // The alert filter is required: a null filter fails validation and comes back as a
                // fault, whereas GetEventDefinitions and GetTargetDefinitions forward a null
                // filter to the core query.
                ArgumentValidator.ValidateForNotNull("alertDefinitionFilter", alertDefinitionFilter);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // Converted unconditionally because validation above has already ruled out
                    // null.
                    coreAlertDefinitionFilter = alertDefinitionFilter.ConvertToCoreModel();

                    CoreModelBusinessEvent.AlertDefinitionCollection coreAlertDefinitions = serviceChannel.GetAlertDefinitions(sessionId, coreAlertDefinitionFilter);

                    if (coreAlertDefinitions != null)
                    {
                        // One summary per core alert, in enumeration order, as in the event list.
                        foreach (CoreModelBusinessEvent.AlertDefinition coreAlertDefinition in coreAlertDefinitions)
                        {
                            SdkModelBusinessEvent.AlertDefinitionSummary alertDefinitionSummary = new SdkModelBusinessEvent.AlertDefinitionSummary();
                            // An Identity is created for every alert summary, without the null
                            // test that GetEventDefinitions applies to the core identity.
                            alertDefinitionSummary.Identity = new SdkModelBusinessEvent.AlertDefinitionIdentity();
                            alertDefinitionSummary.Identity.ConvertFromCoreModel(coreAlertDefinition.Identity);
                            //update identity name cause the name can be modified. We need to return the original name so ConvertFromCoreModel broke
                            alertDefinitionSummary.Identity.Name = coreAlertDefinition.Name;
                            // Identity.Name has already been overwritten above, so any later
                            // change that reconverts Identity after that line would lose the
                            // override; keep the conversion before the name assignment.
                            alertDefinitionSummary.Description = coreAlertDefinition.Description;
                            alertDefinitionSummary.LastModifiedDate = coreAlertDefinition.LastModifiedDate;
                            alertDefinitionSummary.LastModifiedBy = new SdkModelResources.ResourceIdentity();
                            // The modifier is assembled from two flat core fields,
                            // LastModifiedById for the id and LastModifiedBy for the name, rather
                            // than converted from a core resource identity as in the event list.
                            alertDefinitionSummary.LastModifiedBy.Id = coreAlertDefinition.LastModifiedById;
                            alertDefinitionSummary.LastModifiedBy.Name = coreAlertDefinition.LastModifiedBy;

                            alertDefinitions.Add(alertDefinitionSummary);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return alertDefinitions;
        }

        /// <summary>
        /// Gets the alert definition specified by identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinitionIdentity">The alert definition identity.</param>
        /// <returns>AlertDefinition</returns>
        public SdkModelBusinessEvent.AlertDefinition GetAlertDefinition(string sessionId, SdkModelBusinessEvent.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // The returned object is always this instance, filled in by ConvertFromCoreModel from
            // whatever the core service returns for the identity.
            SdkModelBusinessEvent.AlertDefinition alertDefinition = new SdkModelBusinessEvent.AlertDefinition();
            CoreModelBusinessEvent.AlertDefinitionIdentity coreAlertDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // The identity is converted inside the using block, so a conversion error
                    // still disposes the factory before the fault is raised.
                    coreAlertDefinitionIdentity = alertDefinitionIdentity.ConvertToCoreModel();
                    CoreModelBusinessEvent.AlertDefinition coreAlertDefinition = serviceChannel.GetAlertDefinition(sessionId, coreAlertDefinitionIdentity);

                    alertDefinition.ConvertFromCoreModel(coreAlertDefinition);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return alertDefinition;
        }

        /// <summary>
        /// Determines whether an alert definition with the specified identity exists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinitionIdentity">The alert definition identity.</param>
        /// <returns>True if the alert definition exists, otherwise false.</returns>
        public bool DoesAlertDefinitionExists(string sessionId, SdkModelBusinessEvent.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Assigned only by the core answer; failures are thrown as faults rather than reported
            // as false.
            bool exists = false;
            CoreModelBusinessEvent.AlertDefinitionIdentity coreAlertDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreAlertDefinitionIdentity = alertDefinitionIdentity.ConvertToCoreModel();
                    // The result is forwarded unchanged from the core business event service.
                    exists = serviceChannel.DoesAlertDefinitionExists(sessionId, coreAlertDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exists;
        }

        #endregion

        #region "Targets"

        /// <summary>
        /// Adds a target defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinition">The target definition to add.</param>
        /// <returns>TargetDefinitionIdentity</returns>
        public SdkModelBusinessEvent.TargetDefinitionIdentity AddTargetDefinition(string sessionId, SdkModelBusinessEvent.TargetDefinition targetDefinition)
        {
            // Created first and filled from the core service's result, as in the other add
            // methods.
            SdkModelBusinessEvent.TargetDefinitionIdentity targetDefinitionIdentity = new SdkModelBusinessEvent.TargetDefinitionIdentity();
            CoreModelBusinessEvent.TargetDefinition coreTargetDefinition = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // Unlike the event and alert add paths, the AutomaticallyPopulate flag is not
                    // touched here; the converted target definition goes to the core service
                    // exactly as ConvertToCoreModel produced it.
                    coreTargetDefinition = targetDefinition.ConvertToCoreModel();
                    CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetDefinitionIdentity = serviceChannel.AddTargetDefinition(sessionId, coreTargetDefinition);
                    // The caller receives the identity assigned by the core service, copied into
                    // the SDK identity created at the top.
                    targetDefinitionIdentity.ConvertFromCoreModel(coreTargetDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return targetDefinitionIdentity;
        }

        /// <summary>
        /// Updates a target definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinition">The target definition to update.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void UpdateTargetDefinition(string sessionId, SdkModelBusinessEvent.TargetDefinition targetDefinition, bool overwrite)
        {
            CoreModelBusinessEvent.TargetDefinition coreTargetDefinition = null;
            try
            {
                // A null target definition fails here and is reported through the fault handling
                // below.
                ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreTargetDefinition = targetDefinition.ConvertToCoreModel();
                    // overwrite is forwarded unchanged and no result is returned; only an
                    // exception indicates failure.
                    serviceChannel.UpdateTargetDefinition(sessionId, coreTargetDefinition, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a target defintion.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionIdentity">The identity of the target definition to delete.</param>
        public void DeleteTargetDefinition(string sessionId, SdkModelBusinessEvent.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetDefinitionIdentity = null;
            try
            {
                // The identity must be present before any channel is opened.
                ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreTargetDefinitionIdentity = targetDefinitionIdentity.ConvertToCoreModel();
                    // The core delete returns nothing, so a successful return from this method
                    // means only that no exception was raised.
                    serviceChannel.DeleteTargetDefinition(sessionId, coreTargetDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes target definitions from a specific category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        public void DeleteTargetDefinitions(string sessionId, SdkModelCategories.CategoryIdentity categoryIdentity)
        {
            CoreCategoryIdentity coreCategoryIdentity = null;
            try
            {
                // The category identity is required; it is the only input to the bulk delete.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreCategoryIdentity = categoryIdentity.ConvertToCoreModel();
                    // Which target definitions belong to the category and are removed is decided
                    // by the core service from the converted category alone.
                    serviceChannel.DeleteTargetDefinitions(sessionId, coreCategoryIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets a list of target definitions which meets the search criteria.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionFilter">The search criteria.</param>
        /// <returns>TargetDefinitionSummaryCollection</returns>
        public SdkModelBusinessEvent.TargetDefinitionSummaryCollection GetTargetDefinitions(string sessionId,
            SdkModelBusinessEvent.TargetDefinitionFilter targetDefinitionFilter)
        {
            // Starts empty, so a null core collection gives the caller an empty collection rather
            // than null.
            SdkModelBusinessEvent.TargetDefinitionSummaryCollection targetDefinitions = new SdkModelBusinessEvent.TargetDefinitionSummaryCollection();
            CoreModelBusinessEvent.TargetDefinitionFilter coreTargetDefinitionFilter = null;

            try
            {
                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    // A null filter is allowed and forwarded as null to the core query, matching
                    // GetEventDefinitions and differing from GetAlertDefinitions.
                    if (targetDefinitionFilter != null)
                    {
                        coreTargetDefinitionFilter = targetDefinitionFilter.ConvertToCoreModel();
                    }

                    CoreModelBusinessEvent.TargetDefinitionCollection coreTargetDefinitions = serviceChannel.GetTargetDefinitions(sessionId, coreTargetDefinitionFilter);
                    if (coreTargetDefinitions != null)
                    {
                        // Each core target becomes one summary, added in the order the core
                        // collection enumerates them.
                        foreach (CoreModelBusinessEvent.TargetDefinition coreTargetDefinition in coreTargetDefinitions)
                        {
                            SdkModelBusinessEvent.TargetDefinitionSummary targetDefinitionSummary = new SdkModelBusinessEvent.TargetDefinitionSummary();
                            // An Identity is created and converted for every target summary,
                            // without the null test used in the event list.
                            targetDefinitionSummary.Identity = new SdkModelBusinessEvent.TargetDefinitionIdentity();
                            targetDefinitionSummary.Identity.ConvertFromCoreModel(coreTargetDefinition.Identity);
                            // Description and LastModifiedDate are copied directly from the core
                            // target.
                            targetDefinitionSummary.Description = coreTargetDefinition.Description;
                            targetDefinitionSummary.LastModifiedDate = coreTargetDefinition.LastModifiedDate;
                            targetDefinitionSummary.LastModifiedBy = new SdkModelResources.ResourceIdentity();
                            // The modifier is built from the flat LastModifiedById and
                            // LastModifiedBy fields of the core target, as in the alert list.
                            targetDefinitionSummary.LastModifiedBy.Id = coreTargetDefinition.LastModifiedById;
                            targetDefinitionSummary.LastModifiedBy.Name = coreTargetDefinition.LastModifiedBy;

                            targetDefinitions.Add(targetDefinitionSummary);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return targetDefinitions;
        }

        /// <summary>
        /// Gets the target definition specified by identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionIdentity">The target definition identity.</param>
        /// <returns>TargetDefinition</returns>
        public SdkModelBusinessEvent.TargetDefinition GetTargetDefinition(string sessionId, SdkModelBusinessEvent.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // Returned even when the core service finds nothing, so a missing target gives an
            // empty SDK object rather than null.
            SdkModelBusinessEvent.TargetDefinition targetDefinition = new SdkModelBusinessEvent.TargetDefinition();
            CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreTargetDefinitionIdentity = targetDefinitionIdentity.ConvertToCoreModel();
                    CoreModelBusinessEvent.TargetDefinition coreTargetDefinition = serviceChannel.GetTargetDefinition(sessionId, coreTargetDefinitionIdentity);

                    // Conversion is skipped for a null core result, leaving the defaults from the
                    // SDK constructor.
                    if (coreTargetDefinition != null)
                    {
                        targetDefinition.ConvertFromCoreModel(coreTargetDefinition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return targetDefinition;
        }

        /// <summary>
        /// Determines whether a target definition with the specified identity exists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionIdentity">The target definition identity.</param>
        /// <returns>True if the target definition exists, otherwise false.</returns>
        public bool DoesTargetDefinitionExists(string sessionId, SdkModelBusinessEvent.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // Returned only after the core call sets it; any failure leaves as a fault.
            bool exists = false;
            CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetDefinitionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

                using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                {
                    IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                    coreTargetDefinitionIdentity = targetDefinitionIdentity.ConvertToCoreModel();
                    // The core service's answer is forwarded unchanged.
                    exists = serviceChannel.DoesTargetDefinitionExists(sessionId, coreTargetDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exists;
        }

        /// <summary>
        /// Determines whether a business rule is in use.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>True if the business rule is in use, false otherwise.</returns>
        public bool IsBusinessRuleInUse(string sessionId, Sdk.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
        {
            // Holds the server service's answer; any failure leaves through the catch, so false is
            // returned only when the server service itself says so.
            bool _result = false;

            try
            {
                // Both the identity object and its Id string are validated before any channel is
                // opened; the identity's other fields are not checked here.
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleIdentity Id", businessRuleIdentity.Id);

                // This check goes to the core server service rather than the business event
                // service used by the other definition methods, so it opens that service's channel
                // factory.
                using (CoreServiceChannelFactory<IServerService> coreServerService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serviceChannel = coreServerService.CreateChannel();
                    DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreModelBusinessRuleIdentity = businessRuleIdentity.ConvertToCoreModel();
                    // The BusinessRule object only carries the identity: the call receives
                    // coreBusinessRule.Identity, which is the same reference ConvertToCoreModel
                    // returned, so no other field of the rule is sent.
                    DalsaTix.Core.Model.BusinessRules.BusinessRule coreBusinessRule = new DalsaTix.Core.Model.BusinessRules.BusinessRule();
                    coreBusinessRule.Identity = coreModelBusinessRuleIdentity;

                    _result = serviceChannel.IsBusinessRuleInUse(sessionId, coreBusinessRule.Identity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return _result;
        }

        #endregion

        /// <summary>
        /// Gets the current value of the target value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionIdentity">The target definition identity.</param>
        /// <param name="userFrequency">The user frequency.</param>
        /// <returns>Gets a primitive type - can be any valid CLR type.</returns>
        public object GetTargetValue(string sessionId, SdkModelBusinessEvent.TargetDefinitionIdentity targetDefinitionIdentity, short userFrequency)
        {
            // Stays null unless the server call assigns it; the server may also return null
            // itself.
            object retValue = null;
            try
            {
                // The identity and its Id are both validated, so a call without an Id fails as a
                // fault before any channel is opened.
                ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("targetDefinitionIdentity Id", targetDefinitionIdentity.Id);

                // Runtime values come from the core server service, not from the business event
                // service used for the target definition itself.
                using (CoreServiceChannelFactory<IServerService> coreServerService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serviceChannel = coreServerService.CreateChannel();
                    CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetDefinitionIdentity = targetDefinitionIdentity.ConvertToCoreModel();
                    // userFrequency is cast straight to the core Frequency enum. A C# enum cast
                    // performs no range check, so a short such as 7 becomes (Frequency)7 whether
                    // or not a member has that value, and how it is handled is left to the server
                    // service.
                    retValue = serviceChannel.GetTargetRuntimeValue(sessionId, coreTargetDefinitionIdentity, (DalsaTix.Core.Model.Enumerations.Frequency)userFrequency);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // The value is returned as the object the server service produced, so callers must
            // test or cast its type themselves and allow for null.
            return retValue;
        }

        //======================
        //Import and Export
        //======================

        /// <summary>
        /// Imports the business alerts to the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertsToImport">The alerts being imported.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>ImportErrorsInfo</returns>
        public SdkModelProcesses.ImportErrorsInfo ImportBusinessAlerts(string sessionId, SdkModelBusinessEvent.ExportedAlertCollection alertsToImport, bool overwrite)
        {
            // Validation and the whole body sit outside any try, so a null collection, a
            // conversion error or a channel failure reaches the caller as the original exception
            // rather than through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("alertsToImport", alertsToImport);
            // Stays null when the core import returns no error information, so callers must handle
            // a null result.
            SdkModelProcesses.ImportErrorsInfo _result = null;

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                // ConvertCollectionToCoreModel fills a collection passed in to it, so the empty
                // core collection has to exist before the call below populates it.
                CoreModelBusinessEvent.ExportedAlertCollection coreAlertsToImport = new CoreModelBusinessEvent.ExportedAlertCollection();
                //Convert to Core Model
                alertsToImport.ConvertCollectionToCoreModel(coreAlertsToImport);
                // The core import takes two more arguments than this method exposes, fixed here at
                // null and false, and returns a wider result from which only AlertImportErrors is
                // read; any other information in that result is dropped.
                CoreModelProcesses.ImportErrorsInfo errorsInfo = serviceChannel.ImportBusinessAlerts(sessionId, coreAlertsToImport, null, overwrite, false).AlertImportErrors;

                if (errorsInfo != null)
                {
                    // A new SDK object is created only for a non-null core result and then filled
                    // from it.
                    _result = new SdkModelProcesses.ImportErrorsInfo();
                    _result.ConvertFromCoreModel(errorsInfo);
                }
            }

            return _result;
        }

        /// <summary>
        /// Imports the business events to the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventsToImport">The events being imported.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>ImportErrorsInfo</returns>
        public SdkModelProcesses.ImportErrorsInfo ImportBusinessEvents(string sessionId, SdkModelBusinessEvent.ExportedEventCollection eventsToImport, bool overwrite)
        {
            // Outside any try, as in the other import and export methods, so exceptions are not
            // converted to faults here.
            ArgumentValidator.ValidateForNotNull("eventsToImport", eventsToImport);
            SdkModelProcesses.ImportErrorsInfo _result = null;

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                // Created empty and filled by the conversion call below, which writes into the
                // collection it is given.
                CoreModelBusinessEvent.ExportedEventCollection coreEventsToImport = new CoreModelBusinessEvent.ExportedEventCollection();
                //Convert To Core Model
                eventsToImport.ConvertCollectionToCoreModel(coreEventsToImport);
                // Unlike the alert import, the core event import takes only the collection and
                // overwrite and returns the error information directly.
                CoreModelProcesses.ImportErrorsInfo errorsInfo = serviceChannel.ImportBusinessEvents(sessionId, coreEventsToImport, overwrite);

                if (errorsInfo != null)
                {
                    // The SDK result exists only when the core service reported error information;
                    // otherwise null is returned.
                    _result = new SdkModelProcesses.ImportErrorsInfo();
                    _result.ConvertFromCoreModel(errorsInfo);
                }
            }

            return _result;
        }

        /// <summary>
        /// Imports the business targets to the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetsToImport">The targets being imported.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>ImportErrorsInfo</returns>
        public SdkModelProcesses.ImportErrorsInfo ImportBusinessTargets(string sessionId, SdkModelBusinessEvent.ExportedTargetCollection targetsToImport, bool overwrite)
        {
            // Checked outside any try, so a null collection reaches the caller as the validator's
            // own exception.
            ArgumentValidator.ValidateForNotNull("targetsToImport", targetsToImport);
            SdkModelProcesses.ImportErrorsInfo _result = null;

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                // The core collection must exist before ConvertCollectionToCoreModel fills it.
                CoreModelBusinessEvent.ExportedTargetCollection coreTargetsToImport = new CoreModelBusinessEvent.ExportedTargetCollection();
                //Convert To Core Model
                targetsToImport.ConvertCollectionToCoreModel(coreTargetsToImport);
                // The core target import returns its error information directly, as the event
                // import does.
                CoreModelProcesses.ImportErrorsInfo errorsInfo = serviceChannel.ImportBusinessTargets(sessionId, coreTargetsToImport, overwrite);

                if (errorsInfo != null)
                {
                    // Converted only when the core service returned error information; otherwise
                    // the method returns null.
                    _result = new SdkModelProcesses.ImportErrorsInfo();
                    _result.ConvertFromCoreModel(errorsInfo);
                }
            }

            return _result;
        }

        /// <summary>
        /// Exports the business targets from the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetToExport">The target to export.</param>
        /// <returns>ExportedTarget</returns>
        public SdkModelBusinessEvent.ExportedTarget ExportBusinessTarget(string sessionId, SdkModelBusinessEvent.TargetDefinitionIdentity targetToExport)
        {
            // Validation runs outside any try, so its exception is not turned into a fault.
            ArgumentValidator.ValidateForNotNull("targetToExport", targetToExport);
            // Stays null when the core service exports nothing, which differs from
            // GetTargetDefinition, where a missing result gives an empty object.
            SdkModelBusinessEvent.ExportedTarget _result = null;

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                CoreModelBusinessEvent.TargetDefinitionIdentity coreTargetToExportIdentity = targetToExport.ConvertToCoreModel();
                // The core export takes the converted identity of a single target and returns a
                // single exported item.
                CoreModelBusinessEvent.ExportedTarget etItem = serviceChannel.ExportBusinessTarget(sessionId, coreTargetToExportIdentity);

                if (etItem != null)
                {
                    _result = new SdkModelBusinessEvent.ExportedTarget();
                    // The SDK exported target is created only for a non-null core item and filled
                    // from it.
                    _result.ConvertFromCoreModel(etItem);
                }
            }

            return _result;
        }

        /// <summary>
        /// Exports the business event from the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventToExport">The event to export.</param>
        /// <returns>ExportedEvent</returns>
        public SdkModelBusinessEvent.ExportedEvent ExportBusinessEvent(string sessionId, SdkModelBusinessEvent.EventDefinitionIdentity eventToExport)
        {
            // Outside any try, so errors reach the caller unchanged rather than as faults.
            ArgumentValidator.ValidateForNotNull("eventToExport", eventToExport);
            // Null is returned when the core service exports nothing for this event identity.
            SdkModelBusinessEvent.ExportedEvent _result = null;

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                CoreModelBusinessEvent.EventDefinitionIdentity coreEventToExportIdentity = eventToExport.ConvertToCoreModel();
                // One identity in, one exported event out; the core service decides what the
                // exported item contains.
                CoreModelBusinessEvent.ExportedEvent eeItem = serviceChannel.ExportBusinessEvent(sessionId, coreEventToExportIdentity);

                if (eeItem != null)
                {
                    // Created only for a non-null core result and then filled from it.
                    _result = new SdkModelBusinessEvent.ExportedEvent();
                    _result.ConvertFromCoreModel(eeItem);
                }
            }

            return _result;
        }

        /// <summary>
        /// Exports the business alerts from the Agility DB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertsToExport">The alerts to export.</param>
        /// <param name="alertExportOptions">The alert export options.</param>
        /// <returns>ExportedAlertCollection</returns>
        public SdkModelBusinessEvent.ExportedAlertCollection ExportBusinessAlerts(string sessionId, SdkModelBusinessEvent.AlertDefinitionIdentityCollection alertsToExport, SdkModelBusinessEvent.AlertExportOptions alertExportOptions)
        {
            // A null identity collection fails here; an empty one passes and is forwarded as an
            // empty core collection.
            ArgumentValidator.ValidateForNotNull("alertsToExport", alertsToExport);
            // Starts empty, so the caller gets an empty collection, never null, when the core
            // export returns null or no items.
            SdkModelBusinessEvent.ExportedAlertCollection _results = new SdkModelBusinessEvent.ExportedAlertCollection();

            using (CoreServiceChannelFactory<IBusinessEventService> coreeventService = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
            {
                IBusinessEventService serviceChannel = coreeventService.CreateChannel();
                // Created empty because ConvertCollectionToCoreModel fills the collection it is
                // handed rather than returning a new one.
                CoreModelBusinessEvent.AlertDefinitionIdentityCollection coreAlertsToExportIdentity = new CoreModelBusinessEvent.AlertDefinitionIdentityCollection();
                //Convert To Core Model
                alertsToExport.ConvertCollectionToCoreModel(coreAlertsToExportIdentity);
                // Default core options are used when the caller passes null; otherwise the
                // converted options replace this default instance before the call.
                CoreModelBusinessEvent.AlertExportOptions coreAlertExportOptions = new CoreModelBusinessEvent.AlertExportOptions();
                if (alertExportOptions != null)
                {
                    coreAlertExportOptions = alertExportOptions.ConvertToCoreModel();
                }
                // The whole identity collection goes to the core service in one call rather than
                // one call per alert, and the core method used is ExportAlerts.
                CoreModelBusinessEvent.ExportedAlertCollection coreExportedAlerts = serviceChannel.ExportAlerts(sessionId, coreAlertsToExportIdentity, coreAlertExportOptions);

                // Conversion runs only when the core result is non-null and has at least one item,
                // so a zero-length core result leaves _results as the empty collection created
                // above.
                if (coreExportedAlerts != null && coreExportedAlerts.Count > 0)
                {
                    _results.ConvertFromCoreModel(coreExportedAlerts);
                }
            }

            return _results;
        }
    }
}
