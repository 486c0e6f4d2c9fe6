/*
 * Gives SDK callers access to integration sites, integration events, event categories, event
 * mappings, metadata and associations by forwarding each call to one of two core back-end
 * services. Each method follows the same pattern inside one try block: check the required
 * arguments, open a core channel factory in a using block, create a channel, convert the SDK
 * argument models to core models, call the matching core operation, and copy the core result into
 * a fresh SDK result object. Mapping changes, site deletes, event, category and metadata queries,
 * and site validation go to the core integration configuration service. Site reads, site adds and
 * updates, in-use checks, single-mapping reads and associations go to the core integration
 * service. The class holds no fields, so each call builds and disposes its own factory and no
 * state is shared between calls, while any exception raised in a method is passed to
 * ExceptionHandler.ProcessExceptionAsFault and whatever that returns is thrown.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core;

    /// <summary>
    /// Contains all methods for managing integration sites and integration event mappings.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class IntegrationService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IIntegrationService
    {
        /// <summary>
        ///  Returns a collection of mapped integration events for 
        ///  the given integration site
        /// </summary>
        /// <param name="sessionId">
        ///  The session identifier
        /// </param>
        /// <param name="integrationSite">
        ///     The integration site for which mapped integration events to be bought
        /// </param>
        /// <remarks>
        ///  - Added in Agility.Sdk.Services v4.0.1
        /// </remarks>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(
            string sessionId, IntegrationSiteIdentity integrationSite)
        {
            // The result object is created before the call, so when the core service returns null
            // no conversion runs and the caller gets this empty collection, never null. A site for
            // which the core returns null therefore looks the same to the caller as a site with
            // zero mappings.
            MappedIntegrationEventCollection results = new MappedIntegrationEventCollection();

            Core.Model.Integration.IntegrationSiteIdentity integrationSiteIdentityCoreModel = null;

            try
            {
                // The argument check sits inside the try, so a null site is not raised to the
                // caller directly. It goes through the same ExceptionHandler fault conversion as
                // back-end errors. The session id is not checked here and is forwarded exactly as
                // given.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                // The factory is disposed when the using block ends, whether the core call returns
                // or throws. The channel created from it is used only inside this block and is not
                // kept between calls.
                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                       CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    // Conversion runs inside the using block, so if converting the identity
                    // throws, the factory is still disposed before the exception reaches the catch
                    // below.
                    integrationSiteIdentityCoreModel = integrationSite.ConvertToCoreModel();

                    Core.Model.Integration.MappedIntegrationEventCollection mappedIntegrationEventCoreModel =
                        svc.GetIntegrationEventMappings
                            (
                                sessionId,
                                integrationSiteIdentityCoreModel
                            );

                    // Copies the core mappings into the pre-built SDK collection only when the
                    // core actually returned one; otherwise the empty collection from the start of
                    // the method is returned.
                    if (mappedIntegrationEventCoreModel != null)
                    {
                        results.ConvertFromCoreModel(mappedIntegrationEventCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                // The throw raises the exception object returned by ProcessExceptionAsFault, not
                // ex itself, so callers see whatever fault form that handler builds. Every method
                // in this class passes true as the second argument, so changing it here alone
                // would make this method behave differently from the rest.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        ///  Returns Mapped Integration Event for 
        ///  the given integration event
        /// </summary>
        /// <param name="sessionId">
        ///  The session identifier
        /// </param>
        /// <param name="integrationEvent">
        ///     The integration event for which mapped integration event to be bought
        /// </param>
        /// <remarks>
        ///  - Added in Agility.Sdk.Services v4.1.1
        /// </remarks>
        public MappedIntegrationEvent GetIntegrationEventMapping(
            string sessionId, IntegrationEventIdentity integrationEvent)
        {
            // As in the mappings query, the caller receives an empty MappedIntegrationEvent rather
            // than null when the core service returns nothing for this event.
            MappedIntegrationEvent results = new MappedIntegrationEvent();

            Core.Model.Integration.IntegrationEventIdentity integrationEvntIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

                // Unlike GetIntegrationEventMappings, which uses the configuration service, this
                // single-event lookup is served through the core integration service channel. Both
                // methods must be updated if the mapping lookups move to another service.
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                       CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    integrationEvntIdentityCoreModel = integrationEvent.ConvertToCoreModel();

                    Core.Model.Integration.MappedIntegrationEvent mappedIntegrationEventCoreModel =
                        svc.GetIntegrationEventMapping
                            (
                                sessionId,
                                integrationEvntIdentityCoreModel
                            );

                    // Fills the pre-built SDK event from the core mapping only when one came back;
                    // a null core result leaves the empty object in place.
                    if (mappedIntegrationEventCoreModel != null)
                    {
                        results.ConvertFromCoreModel(mappedIntegrationEventCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Returns a collection of integration sites for the given addin.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="addInEntity"></param>        
        public IntegrationSiteCollection GetIntegrationSites(string sessionId, IntegrationAddInIdentity addInEntity)
        {
            // Starts as an empty collection, so a null answer from the core service reaches the
            // caller as zero sites rather than null.
            IntegrationSiteCollection results = new IntegrationSiteCollection();
            Core.Model.Integration.IntegrationAddInIdentity integrationAddinIdentityCoreModel = null;
            try
            {
                // Only the add-in identity is required. A null value fails here, inside the try,
                // and is turned into a fault by the catch like any other error.
                ArgumentValidator.ValidateForNotNull("IntegrationAddInIdentity", addInEntity);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    integrationAddinIdentityCoreModel = addInEntity.ConvertToCoreModel();
                    // The trailing flag is passed as true here, as in GetIntegrationSite and
                    // GetIntegrationSites2. Only GetIntegrationSite2 passes false, and what the
                    // flag changes is decided by the core service, not by this class.
                    Core.Model.Integration.IntegrationSiteCollection IntegrationSiteCoreModel =
                        svc.GetIntegrationSites
                        (
                            sessionId,
                            integrationAddinIdentityCoreModel,
                            true
                        );
                    if (IntegrationSiteCoreModel != null)
                    {
                        // The core site collection is copied into the SDK collection created at
                        // the top of the method.
                        results.ConvertFromCoreModel(IntegrationSiteCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Returns the matchin integration site entity from the system
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite"></param>        
        public IntegrationSite GetIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            // The caller gets this empty IntegrationSite, not null, if the core service finds no
            // matching site.
            IntegrationSite results = new IntegrationSite();
            Core.Model.Integration.IntegrationSiteIdentity integrationSiteIdentityCoreModel = null;
            try
            {
                // A null identity is rejected before any channel factory is created, so no
                // back-end connection is opened for an invalid request.
                ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSite);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    integrationSiteIdentityCoreModel = integrationSite.ConvertToCoreModel();
                    // Calls the core lookup with the flag set to true. GetIntegrationSite2 makes
                    // the same core call with false, which is the only behavioural difference
                    // between the two besides the input type.
                    Core.Model.Integration.IntegrationSite IntegrationSiteCoreModel =
                        svc.GetIntegrationSite
                        (
                            sessionId,
                            integrationSiteIdentityCoreModel,
                            true
                        );
                    if (IntegrationSiteCoreModel != null)
                    {
                        results.ConvertFromCoreModel(IntegrationSiteCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Returns the matchin integration site entity from the system
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite"></param>
        public IntegrationSite GetIntegrationSite2(string sessionId, IntegrationSiteIdentity2 integrationSite)
        {
            // Returns the same IntegrationSite type as GetIntegrationSite and, like it, an empty
            // instance when the core returns null.
            IntegrationSite results = new IntegrationSite();
            Core.Model.Integration.IntegrationSiteIdentity integrationSiteIdentityCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity2", integrationSite);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    // IntegrationSiteIdentity2 converts into the same core IntegrationSiteIdentity
                    // model that GetIntegrationSite uses, so both methods reach the one core
                    // GetIntegrationSite operation.
                    integrationSiteIdentityCoreModel = integrationSite.ConvertToCoreModel();
                    // The false flag here and the true flag in GetIntegrationSite are the only
                    // difference in the core call. A change to site lookup behaviour must
                    // therefore be checked against both methods.
                    Core.Model.Integration.IntegrationSite IntegrationSiteCoreModel =
                        svc.GetIntegrationSite
                        (
                            sessionId,
                            integrationSiteIdentityCoreModel,
                            false
                        );
                    if (IntegrationSiteCoreModel != null)
                    {
                        results.ConvertFromCoreModel(IntegrationSiteCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Returns true if this integration site is in use by any integration event mappings.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSiteIdentity"></param>        
        public bool IsIntegrationSiteInUse(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            // The initial false is never returned. A successful core call always overwrites it,
            // and any failure throws from the catch instead of reaching the return.
            bool results = false;
            Core.Model.Integration.IntegrationSiteIdentity integrationSiteIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    integrationSiteIdentityCoreModel =
                        integrationSiteIdentity.ConvertToCoreModel();

                    // The in-use answer comes straight from the core service; no SDK model
                    // conversion is needed for a bool result.
                    results = svc.IsIntegrationSiteInUse
                    (
                        sessionId,
                        integrationSiteIdentityCoreModel
                    );
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Updates the integration event mapping for the supplied integration event mapping entity.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="overwrite"></param>
        /// <param name="mappedIntegrationEvent"></param>
        public void UpdateIntegrationEventMapping(string sessionId, bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Declared outside the try but only assigned inside the using block, after the channel
            // is created.
            Core.Model.Integration.MappedIntegrationEvent mappedIntegrationEventCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);
                // The overwrite flag is forwarded unchanged to the configuration service. With a
                // void return, success is signalled only by the absence of an exception.
                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                      CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    // The whole SDK mapping is converted to its core model before the update call,
                    // so every field the converter copies is sent to the core service.
                    mappedIntegrationEventCoreModel = mappedIntegrationEvent.ConvertToCoreModel();
                    svc.UpdateIntegrationEventMapping(sessionId, overwrite, mappedIntegrationEventCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the integration site for the supplied integration site entity.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite"></param>
        public IntegrationSiteIdentity AddIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            // If the core add returns a null identity, the caller receives an empty
            // IntegrationSiteIdentity rather than null.
            IntegrationSiteIdentity results = new IntegrationSiteIdentity();
            Core.Model.Integration.IntegrationSite integrationSiteCoreEntity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // Site additions go through the core integration service, whereas
                    // DeleteIntegrationSite goes through the configuration service, so the two
                    // paths use different channel factories.
                    IIntegrationService svc = factory.CreateChannel();
                    integrationSiteCoreEntity = integrationSite.ConvertToCoreModel();
                    Core.Model.Integration.IntegrationSiteIdentity integrationSiteId =
                        svc.AddIntegrationSite(sessionId, integrationSiteCoreEntity);
                    if (integrationSiteId != null)
                    {
                        // Copies the core identity of the new site into the SDK identity returned
                        // to the caller.
                        results.ConvertFromCoreModel(integrationSiteId);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Updates the integration site for the supplied integration site entity.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="overwrite"></param>
        /// <param name="integrationSite"></param>
        public void UpdateIntegrationSite(string sessionId, bool overwrite, IntegrationSite integrationSite)
        {
            Core.Model.Integration.IntegrationSite integrationSiteCoreEntity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // Like AddIntegrationSite, the update uses the core integration service. The
                    // overwrite flag is passed through unchanged, and nothing is returned on
                    // success.
                    IIntegrationService svc = factory.CreateChannel();
                    integrationSiteCoreEntity = integrationSite.ConvertToCoreModel();
                    svc.UpdateIntegrationSite(sessionId, overwrite, integrationSiteCoreEntity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the integration event mapping for the supplied integration event mapping entity.
        /// </summary>
        /// <param name="sessionId"></param>        
        /// <param name="mappedIntegrationEvent"></param>
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Starts empty, so a null identity from the core add reaches the caller as an empty
            // MappedIntegrationEventIdentity.
            MappedIntegrationEventIdentity results = new MappedIntegrationEventIdentity();
            Core.Model.Integration.MappedIntegrationEvent mappedIntegrationEventCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("MappedIntegrationEvent", mappedIntegrationEvent);
                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                      CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    mappedIntegrationEventCoreModel = mappedIntegrationEvent.ConvertToCoreModel();
                    // The new mapping is added through the configuration service. The identity it
                    // returns is the only piece of the created mapping sent back to the caller.
                    Core.Model.Integration.MappedIntegrationEventIdentity mappedIntegrationEventId =
                        svc.AddIntegrationEventMapping(sessionId, mappedIntegrationEventCoreModel);
                    if (mappedIntegrationEventId != null)
                    {
                        results.ConvertFromCoreModel(mappedIntegrationEventId);
                    }
                }
            }
            catch (Exception ex)
            {

                // Add failures, including a null mapping argument, leave through the same fault
                // conversion as every other method.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Deletes the integration event mapping for the given mapped integration event.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="mappedIntegrationEvent"></param>
        public void DeleteIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            Core.Model.Integration.MappedIntegrationEvent mappedIntegrationEventCoreModel = null;
            try
            {
                // The whole mapped event is required and converted, not just an identity, and the
                // full core model is what the delete call receives.
                ArgumentValidator.ValidateForNotNull("MappedIntegrationEventIdentity", mappedIntegrationEvent);
                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                       CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    mappedIntegrationEventCoreModel = mappedIntegrationEvent.ConvertToCoreModel();
                    // Nothing is returned, so a caller learns that the delete failed only through
                    // the fault thrown from the catch.
                    svc.DeleteIntegrationEventMapping(sessionId, mappedIntegrationEventCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the integration site for the given integration site.
        /// </summary>
        /// <param name="sessionId"></param>        
        /// <param name="integrationSite"></param>
        public void DeleteIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            Core.Model.Integration.IntegrationSiteIdentity mappedIntegrationEventCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("MappedIntegrationEventIdentity", integrationSite);
                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                       CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    // Despite its name, this local holds the converted site identity, and that
                    // identity is the only value sent to the core delete.
                    mappedIntegrationEventCoreModel = integrationSite.ConvertToCoreModel();
                    svc.DeleteIntegrationSite(sessionId, mappedIntegrationEventCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Checks if the supplied integration site is valid.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite"></param>
        /// <remarks>
        /// - Added in Agility.Sdk.Services v3.4.1
        /// </remarks>
        public bool IsValidSite(string sessionId, IntegrationSite integrationSite)
        {
            // Stays null until conversion inside the using block. It is not read anywhere outside
            // that block.
            Core.Model.Integration.IntegrationSite integrationSiteCoreEntity = null;
            bool results = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);

                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    integrationSiteCoreEntity = integrationSite.ConvertToCoreModel();
                    // Returns the core service's answer directly as a bool.
                    // ValidateIntegrationSite is the method that returns validation messages
                    // instead of a plain yes or no.
                    results = svc.IsValidSite(sessionId, integrationSiteCoreEntity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Returns the collection of Integration Events of given category and integration site
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventCategory"></param>
        /// <param name="integrationSite"></param>
        public IntegrationEventCollection GetIntegrationEvents(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteIdentity integrationSite)
        {
            Core.Model.Integration.IntegrationEventCategory integrationEventCategoryCoreModel = null;
            Core.Model.Integration.IntegrationSiteIdentity integrationSiteCoreModel = null;
            // Starts empty, so a null answer from the core service reaches the caller as zero
            // events.
            IntegrationEventCollection results = new IntegrationEventCollection();

            try
            {
                // Both the category and the site are required here, unlike
                // GetIntegrationEventCategories, where the category may be null. The category is
                // checked first, then the site.
                ArgumentValidator.ValidateForNotNull("eventCategory", eventCategory);
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    // Both SDK arguments are converted before the call. The core operation
                    // receives the category before the site, matching this method's parameter
                    // order.
                    integrationEventCategoryCoreModel = eventCategory.ConvertToCoreModel();
                    integrationSiteCoreModel = integrationSite.ConvertToCoreModel();

                    Core.Model.Integration.IntegrationEventCollection integrationEventCoreModel = svc.GetIntegrationEvents
                        (
                            sessionId,
                            integrationEventCategoryCoreModel,
                            integrationSiteCoreModel
                        );

                    if (integrationEventCoreModel != null)
                    {
                        // The core event collection is copied into the empty SDK collection
                        // created above.
                        results.ConvertFromCoreModel(integrationEventCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;

        }

        /// <summary>
        /// Returns the collection of Integration Event Categories for the given integration site
        /// and optional event category.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventCategory"></param>
        /// <param name="integrationSite"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
                                                        Justification = "Event Category is nullable")]
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            // Stays null when no category is supplied, and that null is passed on to the core
            // service as the optional category argument.
            Core.Model.Integration.IntegrationEventCategory integrationEventCategoryCoreModel = null;
            Core.Model.Integration.IntegrationSiteSummary integrationSiteCoreModel = null;

            IntegrationEventCategoryCollection results = new IntegrationEventCategoryCollection();

            try
            {
                // Only the site is required. The SuppressMessage attribute on this method marks
                // the unchecked category parameter as deliberately nullable.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();

                    // The category is converted only when present. Calling ConvertToCoreModel on a
                    // null category would throw before the core call is made.
                    if (eventCategory != null)
                    {
                        integrationEventCategoryCoreModel = eventCategory.ConvertToCoreModel();
                    }

                    integrationSiteCoreModel = integrationSite.ConvertToCoreModel();

                    Core.Model.Integration.IntegrationEventCategoryCollection integrationEventCategoryCoreModels = svc.GetIntegrationEventCategories
                        (
                            sessionId,
                            integrationEventCategoryCoreModel,
                            integrationSiteCoreModel
                        );

                    if (integrationEventCategoryCoreModels != null)
                    {
                        // Copies the returned categories into the SDK collection; a null core
                        // result leaves it empty.
                        results.ConvertFromCoreModel(integrationEventCategoryCoreModels);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }
        /// <summary>
        ///  Returns the collection of metadata for the given integration site and integration event
        /// </summary>
        /// <remarks>
        /// - Added in Agility.Sdk.Services v4.3
        /// </remarks>
        public IntegrationDataCollection GetIntegrationMetadata(string sessionId, IntegrationSiteSummary integrationSite,
            IntegrationEventIdentity2 integrationEvent)
        {
            Core.Model.Integration.IntegrationEventIdentity2 integrationEventCoreModel = null;
            Core.Model.Integration.IntegrationSiteSummary integrationSiteCoreModel = null;
            IntegrationDataCollection results = new IntegrationDataCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                // Both the site summary and the event identity are required. The site is checked
                // first, then the event.
                ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    integrationEventCoreModel = integrationEvent.ConvertToCoreModel();
                    integrationSiteCoreModel = integrationSite.ConvertToCoreModel();

                    // The core call takes the site before the event, matching this method's
                    // parameter order, although the conversions above run event first.
                    Core.Model.Integration.IntegrationDataCollection integrationMetadataCoreModel = svc.GetIntegrationMetadata
                        (
                            sessionId,
                            integrationSiteCoreModel,
                            integrationEventCoreModel
                        );
                    // The metadata collection is filled from the core result in one step, inside
                    // the using block, before the factory is disposed.
                    results.ConvertFromCoreModel(integrationMetadataCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }
        /// <summary>
        /// Returns the collection of IntegrationAssociation
        /// </summary>
        /// <remarks>
        /// - Added in Agility.Sdk.Services v5.1.0
        /// </remarks>
        public IntegrationAssociationCollection GetIntegrationAssociations(string sessionId, string siteName, short integrationType)
        {
            // Unlike the other queries, the result starts as null. A collection is created only
            // when the core returns one, so callers must handle a null return.
            IntegrationAssociationCollection results = null;

            try
            {
                // siteName must be non-null and non-empty. integrationType is forwarded without
                // any check, and no model conversion is needed because both values go to the core
                // service as plain strings and numbers.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("siteName", siteName);

                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();

                    Core.Model.Integration.IntegrationAssociationCollection integrationAssociationCoreEntityModels =
                        svc.GetIntegrationAssociations(sessionId, siteName, integrationType);
                    if (integrationAssociationCoreEntityModels != null)
                    {
                        results = new IntegrationAssociationCollection();
                        // The collection is built and filled only on this branch. This is the one
                        // method here whose return value depends on whether the core result was
                        // null.
                        results.ConvertFromCoreModel(integrationAssociationCoreEntityModels);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Validates the integration site and returns validation messages/errors if any.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite"></param>
        public IntegrationSiteValidationResults ValidateIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            Core.Model.Integration.IntegrationSite integrationSiteCoreEntity = null;
            // The SDK results object is created up front and filled from the core validation
            // results returned inside the using block.
            IntegrationSiteValidationResults validationResults = new IntegrationSiteValidationResults();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (CoreServiceChannelFactory<IIntegrationConfigurationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationConfigurationServiceChannelFactory())
                {
                    IIntegrationConfigurationService svc = factory.CreateChannel();
                    integrationSiteCoreEntity = integrationSite.ConvertToCoreModel();

                    // Validation is done by the configuration service on the converted site; this
                    // method only carries its messages back.
                    Core.Model.Integration.IntegrationSiteValidationResults validationCoreModel = svc.ValidateIntegrationSite(sessionId, integrationSiteCoreEntity);

                    // The core validation results are copied into the SDK results object that the
                    // method returns.
                    validationResults.ConvertFromCoreModel(validationCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return validationResults;
        }

        /// <summary>
        /// Returns a collection of integration sites for the given addin 
        /// and associated category.
        /// </summary>
        /// <remarks>
        /// - Added in Agility.Sdk.Services v5.2.0
        /// </remarks>
        public IntegrationSiteCollection GetIntegrationSites2(string sessionId, IntegrationAddInIdentity addInEntity, string categoryId)
        {
            // Starts empty, so a null answer from the core service reaches the caller as zero
            // sites.
            IntegrationSiteCollection results = new IntegrationSiteCollection();
            Core.Model.Integration.IntegrationAddInIdentity integrationAddinIdentityCoreModel = null;
            try
            {
                // Only the add-in identity is validated. categoryId is forwarded as given, so a
                // null or empty id reaches the core service unchanged.
                ArgumentValidator.ValidateForNotNull("IntegrationAddInIdentity", addInEntity);
                using (CoreServiceChannelFactory<IIntegrationService> factory =
                        CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService svc = factory.CreateChannel();
                    integrationAddinIdentityCoreModel = addInEntity.ConvertToCoreModel();
                    // The call follows the GetIntegrationSites pattern, with the category id
                    // inserted before the trailing true flag that the core GetIntegrationSites2
                    // operation receives.
                    Core.Model.Integration.IntegrationSiteCollection IntegrationSiteCoreModel =
                        svc.GetIntegrationSites2
                        (
                            sessionId,
                            integrationAddinIdentityCoreModel,
                            categoryId,
                            true
                        );
                    if (IntegrationSiteCoreModel != null)
                    {
                        results.ConvertFromCoreModel(IntegrationSiteCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                // As in every method, any failure, including a null add-in identity, is converted
                // by ExceptionHandler and thrown to the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }
    }
}
