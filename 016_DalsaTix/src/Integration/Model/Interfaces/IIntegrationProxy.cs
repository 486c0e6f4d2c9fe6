/*
 * Declares a plain interface, not a WCF contract, that takes no session ids. Its methods register
 * and remove event handlers, validate sites, and read event categories and events. They also read
 * CRM business units, entities, attributes, organisations and records, plus repository folders,
 * metadata and SharePoint templates.
 */
using DalsaTix.Core.Model.Integration;



namespace DalsaTix.Integration.Model.Interfaces
{
    public interface IIntegrationProxy
    {

        /// <summary>
        /// Registration takes an addIn string that removal does not.
        /// </summary>
        void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn);
        void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation);

        /// <summary>
        /// This returns only a bool, while ValidateIntegrationSite returns detailed results.
        /// </summary>
        bool IsValidSite(IntegrationSite site);

        IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite);
        IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category);

        CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite);
        CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit);
        CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1);

        /// <summary>
        /// The getChildren flag controls whether child folders are included.
        /// </summary>
        IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren);

        IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent);

        CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite);

        IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite);

        IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite);

        /// <summary>
        /// This takes the same CrmAction type as GetCrmRecord, but returns a string where that
        /// returns an IntegrationVariableCollection.
        /// </summary>
        string ExecuteCrmAction(CrmAction action);

        IntegrationVariableCollection GetCrmRecord(CrmAction crmAction);
    }
}
