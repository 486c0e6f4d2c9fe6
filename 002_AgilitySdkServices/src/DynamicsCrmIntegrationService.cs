/*
 * Exposes Dynamics CRM integration operations to SDK callers by forwarding each call to a core
 * integration service over a channel. Every public method follows the same path: check its object
 * arguments, open a core channel factory in a using block, create a channel, convert the SDK model
 * arguments to their core counterparts, call the matching core operation, and copy any returned
 * core data back into a new SDK collection or return the core string. No state is kept between
 * calls, since each call builds and disposes its own factory. Any exception raised along the way,
 * including from the argument checks and conversions, is passed to
 * ExceptionHandler.ProcessExceptionAsFault and the object it returns is thrown in its place.
 */
using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.Services;

namespace Agility.Sdk.Services
{

    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The Sdk DynamicsCrmIntegration service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DynamicsCrmIntegrationService : DefaultSdkServiceBehavior, IDynamicsCrmIntegrationService
    {
        #region IDynamicsCrmIntegrationService Members
        
        /// <summary>
        /// Processes a CRM action through the core Dynamics CRM integration service.
        /// </summary>
        /// <param name="sessionId">Logged on Sdk service session Id.</param>
        /// <param name="crmAction">The crm action.</param>
        /// <returns>
        /// The result returned by the core service for the processed CRM action.
        /// </returns>
        public string ProcessCrmNode(string sessionId, Agility.Sdk.Model.Integration.CrmAction crmAction)
        {
            // Starts as the empty string but is overwritten by whatever the core service returns,
            // so the caller receives the core value as is, with no conversion or null check on the
            // string.
            string result = string.Empty;
            // Declared outside the try with a null start value and only assigned inside the using
            // block, after the channel has been created.
            DalsaTix.Core.Model.Integration.CrmAction core_crmAction = null;
            try
            {
                // The check sits inside the try, so any exception it raises reaches the same fault
                // translation as a failure from the core service. The sessionId is not checked
                // here and is passed to the core call as given.
                ArgumentValidator.ValidateForNotNull("crmAction", crmAction);

                // The factory is created per call and disposed when the block ends, after the core
                // call has returned, so the channel created from it is only used within this
                // block.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();

                    // Conversion to the core model happens after the channel is created; if it
                    // throws, control leaves the using block, disposing the factory, before the
                    // catch runs.
                    core_crmAction = crmAction.ConvertToCoreModel();
                    result = service.ProcessCrmNode(sessionId, core_crmAction);
                }
            }
            catch (Exception ex)
            {
                // Every exception, whatever its type, is replaced by the object
                // ProcessExceptionAsFault returns, and that object is thrown instead, so the raw
                // exception does not leave this method; every method in this class passes true as
                // the second argument.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the CRM business units of the integration site.
        /// </summary>
        /// <param name="sessionId">Logged on Sdk service session Id.</param>
        /// <param name="integrationSite">integration site.</param>
        /// <returns>CrmBusinessUnitCollection.</returns>
        public CrmBusinessUnitCollection GetCrmBusinessUnits(string sessionId, IntegrationSite integrationSite)
        {
            // Created before the call so that a null result from the core service leaves the
            // caller with an empty collection rather than null.
            CrmBusinessUnitCollection result = new CrmBusinessUnitCollection();
            DalsaTix.Core.Model.Integration.IntegrationSite core_integrationSite = null;
            try
            {
                // Only the site is checked; sessionId is forwarded unchecked, as in every method
                // here.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();
                    // The SDK site is turned into its core counterpart because the core service
                    // contract takes only core model types.
                    core_integrationSite = integrationSite.ConvertToCoreModel();

                    DalsaTix.Core.Model.Integration.CrmBusinessUnitCollection serviceresult = service.GetBusinessUnits(sessionId, core_integrationSite);

                    // Example: if GetBusinessUnits returns null, conversion is skipped and the
                    // empty collection created at the start is returned; if it returns units, they
                    // are handed to ConvertFromCoreModel on that same SDK collection.
                    if (serviceresult != null)
                    {
                        result.ConvertFromCoreModel(serviceresult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only when no exception was thrown; the returned object is the collection
            // created at the start, filled in place when the core returned data.
            return result;
        }

        /// <summary>
        /// GetCrmEntities
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="integrationSite">integrationSite</param>
        /// <param name="businessUnit">businessUnit</param>        
        /// <returns>
        /// CrmEntityCollection
        /// </returns>
        public CrmEntityCollection GetCrmEntities(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            // Empty by default, so a null core result still yields a non-null collection for the
            // caller.
            CrmEntityCollection result = new CrmEntityCollection();
            DalsaTix.Core.Model.Integration.IntegrationSite core_integrationSite = null;
            DalsaTix.Core.Model.Integration.CrmBusinessUnit core_businessUnit = null;
                            
            try
            {
                // Both the site and the business unit are checked before any channel is opened,
                // and the site is checked first.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                ArgumentValidator.ValidateForNotNull("businessUnit", businessUnit);
                
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();
                    
                    // Each argument is converted separately, and the core call takes the converted
                    // site and unit in that order.
                    core_integrationSite = integrationSite.ConvertToCoreModel();                    
                    core_businessUnit = businessUnit.ConvertToCoreModel();

                    DalsaTix.Core.Model.Integration.CrmEntityCollection serviceresult = service.GetCrmEntities(sessionId, core_integrationSite, core_businessUnit);

                    // Same null guard as the other collection methods: without a core result the
                    // empty collection from the start is returned.
                    if (serviceresult != null)
                    {
                        result.ConvertFromCoreModel(serviceresult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// GetCrmOrganisations
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="integrationSite">integrationSite</param>
        /// <returns>
        /// CrmOrganisationCollection
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ported as in 5.5")]
        public CrmOrganisationCollection GetCrmOrganisations(string sessionId, IntegrationSite integrationSite)
        {
            // Here the core site is declared before the result collection; the order has no effect
            // because neither is used until inside the try.
            DalsaTix.Core.Model.Integration.IntegrationSite core_integrationSite = null;
            CrmOrganisationCollection result = new CrmOrganisationCollection();

            try
            {
                // Only the site is required; the organisations are requested for that site and the
                // session alone.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();

                    // The site is converted after the channel exists, so a conversion failure
                    // still disposes the factory on its way to the catch.
                    core_integrationSite = integrationSite.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.CrmOrganisationCollection serviceresult = service.GetCrmOrganisations(sessionId, core_integrationSite);

                    result.ConvertFromCoreModel(serviceresult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// GetCrmEntityAttributes
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="integrationSite">integrationSite</param>
        /// <param name="businessUnit">businessUnit</param>
        /// <param name="entityName">entityName</param>
        /// <returns>
        /// CrmAttributeCollection
        /// </returns>
        public CrmAttributeCollection GetCrmEntityAttributes(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName)
        {
            // Empty by default, so a null core result still yields a non-null collection for the
            // caller.
            CrmAttributeCollection result = new CrmAttributeCollection();
            DalsaTix.Core.Model.Integration.IntegrationSite core_integrationSite = null;
            DalsaTix.Core.Model.Integration.CrmBusinessUnit core_businessUnit = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                // The business unit is checked after the site, and both must pass before the
                // factory is created.
                ArgumentValidator.ValidateForNotNull("businessUnit", businessUnit);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();

                    core_integrationSite = integrationSite.ConvertToCoreModel();
                    core_businessUnit = businessUnit.ConvertToCoreModel();
                    
                    // entityName is forwarded unchanged and is not checked in this method, unlike
                    // the site and the business unit.
                    DalsaTix.Core.Model.Integration.CrmAttributeCollection serviceresult = service.GetCrmEntityAttributes(sessionId, core_integrationSite, core_businessUnit, entityName);
                    // When the core returns null the conversion is skipped and the empty
                    // collection is returned.
                    if (serviceresult != null)
                    {
                        result.ConvertFromCoreModel(serviceresult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// GetIntegrationRepositoryFolders
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="integrationSite">integrationSite</param>
        /// <param name="repositoryFolder">repositoryFolder</param>
        /// <param name="getChildren">getChildren</param>
        /// <returns>
        /// IntegrationRepositoryFolderCollection
        /// </returns>
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            // Empty by default, so a null core result still yields a non-null collection for the
            // caller.
            IntegrationRepositoryFolderCollection result = new IntegrationRepositoryFolderCollection();
            DalsaTix.Core.Model.Integration.IntegrationSite core_integrationSite = null;
            DalsaTix.Core.Model.Integration.IntegrationRepositoryFolder core_repositoryFolder = null;
            try
            {
                // The site is checked under the name "IntegrationSite", so that is the name any
                // resulting message carries.
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                // The starting folder is required as well; getChildren is a value type and needs
                // no check.
                ArgumentValidator.ValidateForNotNull("repositoryFolder", repositoryFolder);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();

                    core_integrationSite = integrationSite.ConvertToCoreModel();
                    core_repositoryFolder = repositoryFolder.ConvertToCoreModel();

                    // getChildren is forwarded unchanged, and which folders come back for it is
                    // decided by the core service.
                    DalsaTix.Core.Model.Integration.IntegrationRepositoryFolderCollection serviceresult = service.GetIntegrationRepositoryFolders(sessionId, core_integrationSite, core_repositoryFolder, getChildren);

                    if (serviceresult != null)
                    {
                        // The core folders are copied into the SDK collection created at the
                        // start, which is then returned.
                        result.ConvertFromCoreModel(serviceresult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// GetCrmRecord
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="crmAction">crmAction</param>
        /// <returns>
        /// IntegrationVariableCollection
        /// </returns>
        public IntegrationVariableCollection GetCrmRecord(string sessionId, CrmAction crmAction)
        {
            // Empty by default, so a null core result still yields a non-null collection of
            // variables.
            IntegrationVariableCollection result = new IntegrationVariableCollection();
            DalsaTix.Core.Model.Integration.CrmAction core_crmAction = null;
            try
            {
                // The action is the only argument checked; it is converted to the core model
                // below, as in ProcessCrmNode.
                ArgumentValidator.ValidateForNotNull("crmAction", crmAction);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService> factory = CoreServicesCommunicator.CreateCoreDynamicsCrmIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IDynamicsCrmIntegrationService service = factory.CreateChannel();

                    // Uses the same CrmAction conversion as ProcessCrmNode, but the core call here
                    // returns a collection instead of a string.
                    core_crmAction = crmAction.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.IntegrationVariableCollection serviceresult = service.GetCrmRecord(sessionId, core_crmAction);
                                        
                    // Only a non-null core collection is converted; otherwise the empty collection
                    // from the start is returned.
                    if (serviceresult != null)
                    {
                        result.ConvertFromCoreModel(serviceresult);
                    }
                }
            }
            catch (Exception ex)
            {
                // As elsewhere, the exception is rethrown as the object ProcessExceptionAsFault
                // returns, so this method ends either with that throw or with the return below.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // The collection returned is the one created at the start, filled in place when the
            // core service returned data.
            return result;
        }

        #endregion
    }
}
