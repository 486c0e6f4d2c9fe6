/*
 * Connects the SDK service layer to the core Dynamics AX integration service, and the
 * CODE_ANALYSIS symbol is defined so that the SuppressMessage attribute below is compiled in,
 * because that attribute is conditional on that symbol. Every method opens its own core channel
 * through a factory that is disposed at the end of the call, then converts SDK integration types
 * such as sites, entities and actions into core types. It then calls the matching core operation
 * and converts the reply back. Entity-updating methods write the core reply back into the caller's
 * own SDK object and return that same reference. Argument checks sit inside each try block, so
 * null arguments also leave through ExceptionHandler.ProcessExceptionAsFault, called here with the
 * flag set to false.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;

using Agility.Sdk.Model.Interfaces.Services;
using SdkDaxEntity = Agility.Sdk.Model.Integration.DaxEntity;
using SdkDaxEntityCollection = Agility.Sdk.Model.Integration.DaxEntityCollection;
using SdkDaxAttributeCollection = Agility.Sdk.Model.Integration.DaxAttributeCollection;
using SdkDynamicsAxAction = Agility.Sdk.Model.Integration.DynamicsAxAction;
using SdkIntegrationSite = Agility.Sdk.Model.Integration.IntegrationSite;
using SdkDaxNodeResults = Agility.Sdk.Model.Integration.DaxNodeResults;
using CoreDaxAttributeCollection = DalsaTix.Core.Model.Integration.DaxAttributeCollection;
using CoreDaxEntity = DalsaTix.Core.Model.Integration.DaxEntity;
using CoreDaxEntityCollection = DalsaTix.Core.Model.Integration.DaxEntityCollection;
using CoreDynamicsAxAction = DalsaTix.Core.Model.Integration.DynamicsAxAction;
using CoreDaxServiceType = DalsaTix.Core.Model.Interfaces.Services.IDynamicsAxIntegrationService;
using CoreIntegrationSite = DalsaTix.Core.Model.Integration.IntegrationSite;
using CoreServiceSdkChannelFactory = DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsAxIntegrationService>;
using CoreCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;
using CoreRaiseDaxEventData = DalsaTix.Core.Model.Integration.RaiseDaxEventData;
using CoreDaxNodeResults = DalsaTix.Core.Model.Integration.DaxNodeResults;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// This service handles Dynamics AX integration.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "ok")]
    public class DynamicsAxIntegrationService : DefaultSdkServiceBehavior, IDynamicsAxIntegrationService
    {
        /// <summary>
        /// Establishes a connection to the site and service of the DAX entity. 
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="site">Integration Site.</param>
        /// <param name="entity">The DAX entity to connect.</param>
        /// <returns>An updated reference of the DAX entity.</returns>
        public SdkDaxEntity EstablishConnectionToSiteAndService(string sessionId, SdkIntegrationSite site, SdkDaxEntity entity)
        {
            // Putting the null checks inside the try means a missing entity or site is also turned
            // into a fault by ExceptionHandler.
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("entity", entity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("site", site);

                // A fresh factory is created for each request and released by the using block, so
                // no channel outlives this call.
                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    // Both the entity and the site are converted before the call because the core
                    // contract takes only core model types.
                    CoreDaxEntity coreDaxEntity = entity.ConvertToCoreModel();
                    CoreIntegrationSite coreSite = site.ConvertToCoreModel();

                    // Core returns the entity in its connected state, which replaces the converted
                    // copy held in the local variable.
                    coreDaxEntity = channel.EstablishConnectionToSiteAndService(sessionId, coreSite, coreDaxEntity);

                    // The core reply is loaded back into the caller's SDK entity, so the returned
                    // reference is the same object that was passed in.
                    entity.ConvertFromCoreModel(coreDaxEntity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return entity;
        }

        public SdkDaxAttributeCollection RetrieveComplexTypeElements(string sessionId, SdkIntegrationSite site, SdkDaxEntity entity) 
        {
            // Created before the try; it is only returned after the core attributes have been
            // converted into it.
            SdkDaxAttributeCollection retVal = new SdkDaxAttributeCollection();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("entity", entity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("site", site);

                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    CoreDaxEntity coreDaxEntity = entity.ConvertToCoreModel();
                    CoreIntegrationSite coreSite = site.ConvertToCoreModel();
                    CoreDaxAttributeCollection coreAttributes = new CoreDaxAttributeCollection();

                    // The attribute list comes only from the core call; retVal is filled with the
                    // SDK translation of that list.
                    coreAttributes = channel.RetrieveComplexTypeElements(sessionId, coreSite, coreDaxEntity);
                    retVal.ConvertFromCoreModel(coreAttributes);
                }
            }
            catch (Exception exception)
            {
                // If any step fails, retVal is never returned, because the processed exception is
                // thrown instead.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return retVal;
        }
       
       
        public SdkDaxEntityCollection UpdateAllEntities(string sessionId, SdkIntegrationSite site, SdkDaxEntityCollection entities)
        {
            try
            {
                // Both the collection and the site are required; an empty collection passes this
                // check and is still sent to core.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("entities", entities);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("site", site);

                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    CoreDaxEntityCollection daxEntitiesListToConvert = new CoreDaxEntityCollection();
                    // The SDK collection copies its entries into the empty core collection
                    // supplied, which must exist before this call.
                    entities.ConvertCollectionToCoreModel(daxEntitiesListToConvert);

                    CoreIntegrationSite coreSite = site.ConvertToCoreModel();

                    // Core returns the updated entities, and that list replaces the one that was
                    // sent.
                    daxEntitiesListToConvert = channel.UpdateAllEntities(sessionId, coreSite, daxEntitiesListToConvert);

                    // The updates are written back into the caller's collection, and that same
                    // instance is returned below.
                    entities.ConvertFromCoreModel(daxEntitiesListToConvert);                   
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return entities;
        }

        /// <summary>
        /// Connect to Site.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="site">Integration Site.</param>
        /// <returns>True or false value for connection updates.</returns>
        public bool ConnectToSite(string sessionId, SdkIntegrationSite site) 
        {
            // The default false is never returned on failure, because every error path throws.
            bool retVal = false;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("site", site);

                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    CoreIntegrationSite coreSite = site.ConvertToCoreModel();

                    // The connection result is whatever boolean the core service reports; no
                    // further check is made here.
                    retVal = channel.ConnectToSite(sessionId, coreSite);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return retVal;
        }
       
        /// <summary>
        /// Takes no session ID and does no argument validation. The three record strings default to
        /// null when they are omitted and reach core as null.
        /// </summary>
        public bool RaiseDaxEvent(string daxInstanceName, string actionType, string tableName, int tableId, long recordId, 
                                  string originalRecord=null, string updatedRecord=null, string fieldsChanged=null)
        {
            bool retVal = false;
            try
            {
                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    // Core takes the event as one data object, so each argument is assigned to the
                    // matching property before the call.
                    CoreRaiseDaxEventData raiseDaxEventData = new CoreRaiseDaxEventData();

                    raiseDaxEventData.ActionType = actionType;
                    raiseDaxEventData.DaxInstanceName = daxInstanceName;
                    raiseDaxEventData.FieldsChanged = fieldsChanged;
                    raiseDaxEventData.OriginalRecord = originalRecord;
                    raiseDaxEventData.RecordId = recordId;
                    raiseDaxEventData.TableId = tableId;
                    raiseDaxEventData.TableName = tableName;
                    raiseDaxEventData.UpdatedRecord = updatedRecord;

                    // The boolean from core is returned directly as the outcome of raising the
                    // event.
                    retVal = channel.RaiseDaxEvent(raiseDaxEventData);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return retVal;
        }

        public SdkDaxNodeResults ProcessDaxNode(string sessionId, SdkDynamicsAxAction daxAction)
        {
            // The result object is created up front and filled from the core reply only after the
            // core call succeeds.
            SdkDaxNodeResults result = new SdkDaxNodeResults();
            CoreDynamicsAxAction coreDynamicsAxAction = null;

            try
            {
                // Only the action itself is checked; sessionId reaches core without any check.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("daxAction", daxAction);

                using (CoreServiceSdkChannelFactory channelFactory = CoreCommunicator.CreateCoreDynamicsAxIntegrationServiceChannelFactory())
                {
                    CoreDaxServiceType channel = channelFactory.CreateChannel();

                    // The SDK action must be converted into the core action type before the core
                    // contract will accept it.
                    coreDynamicsAxAction = daxAction.ConvertToCoreModel();

                    CoreDaxNodeResults coreResult = new CoreDaxNodeResults();
                    coreResult = channel.ProcessDaxNode(sessionId, coreDynamicsAxAction);

                    // The core node results are translated into the SDK result object, which is
                    // the value returned to the caller.
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, false);
            }

            return result;
        }
    }
}
