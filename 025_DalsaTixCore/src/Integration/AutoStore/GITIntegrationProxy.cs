/*
 * Implements IIntegrationProxy with a single working member, ValidateIntegrationSite, which tests
 * a GIT source control connection for an integration site. Registering and removing event handlers
 * do nothing. The lookups for event categories, events, business units, entities, attributes,
 * repository folders and metadata return null. The remaining five members throw
 * NotImplementedException.
 */
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Integration.GIT;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Model.Interfaces;


using Agility.Common.Validation;
using System;



using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.AutoStore
{
    public class GITIntegrationProxy : IIntegrationProxy
    {
        public GITIntegrationProxy()
        {
        }

        /// <summary>
        /// Accepts the call and does nothing, so registration never fails here.
        /// </summary>
        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
        }

        /// <summary>
        /// Callers get null, not an empty collection, and must check for it.
        /// </summary>
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            return null;
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            return null;
        }

        /// <summary>
        /// Like registration, removal does nothing and never fails.
        /// </summary>
        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
        }


        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            return null;
        }

        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "integrationsite", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            return null;
        }

        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            return null;
        }

        /// <summary>
        /// Only integrationSite is checked for null. The communicator comes from
        /// SourceControlCommunicatorFactory and is cast to GITCommunicator, so the factory must
        /// return that type for the GIT kind. The test gets the site plus a ResourceIdentity that
        /// carries only the id of the site's LastModifiedResource, and its results are returned
        /// unchanged.
        /// </summary>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            GITCommunicator sourceControlCommunicator =
                (GITCommunicator)SourceControlCommunicatorFactory
                    .CreateCommunicator(SourceControlCommunicatorType.GIT);
            ResourceIdentity resource = new ResourceIdentity();
            resource.Id = integrationSite.LastModifiedResource.Id;

            return sourceControlCommunicator.TestConnection(resource, integrationSite);
        }

        /// <summary>
        /// Throws on every call, as do the four members after it, so site checks must go through
        /// ValidateIntegrationSite.
        /// </summary>
        public bool IsValidSite(IntegrationSite site)
        {
            throw new System.NotImplementedException();
        }

        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public string ExecuteCrmAction(CrmAction action)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new System.NotImplementedException();
        }
    }
}
