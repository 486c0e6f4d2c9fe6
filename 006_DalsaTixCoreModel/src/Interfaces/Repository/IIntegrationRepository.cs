using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Integration.Model.Integration;
using System;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.References.Integration;
using System.Diagnostics.CodeAnalysis;
namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Data-access contract for integration sites, their event mappings and the references they
	/// hold to external systems.
	/// </summary>
	public interface IIntegrationRepository
	{
        /// <summary>
        /// Retrieves all the available integration event mappings.
        /// </summary>
        MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEventIdentity integrationEvent);

        /// <summary>
        /// Gets the integration sites.
        /// </summary>
        /// <param name="addInEntity">The add in entity.</param>
        IntegrationSiteCollection GetIntegrationSites(IntegrationAddInIdentity addInEntity, string categoryId);

        /// <summary>
        /// Retrieves all the available integration event mappings based on the integration site.
        /// </summary>
        MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationSiteIdentity integrationSite, bool returnActionParameterMappings);

        /// <summary>
        /// gets the MappedIntegrationEvent based on the IntegrationEventIdentity
        /// </summary>
        MappedIntegrationEvent GetIntegrationEventMapping(IntegrationEventIdentity integrationEvent);

        /// <summary>
        ///Retrieved the site information by using the map data identity
        /// </summary>
        IntegrationSite GetIntegrationSite(IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Retrieved the site identity by using the sitename 
        /// </summary>
        IntegrationSiteIdentity GetIntegrationSiteIdUsingLocation(IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Gets the integration site information.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        IntegrationSite GetIntegrationSiteUsingNameAndAddIn(IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Checks if the site is in use.
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        bool IsSiteInUse(IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Deletes the integration site.
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        void DeleteIntegrationSite(IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Deletes the integration event mapping.
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapped integration event.</param>
        void DeleteIntegrationEventMapping(MappedIntegrationEventIdentity mappedIntegrationEvent);

        /// <summary>
        /// Create a mapped data operator.
        /// </summary>
        MappedIntegrationEventIdentity AddIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Adds the integration site.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        IntegrationSiteIdentity AddIntegrationSite(IntegrationSite integrationSite);

        /// <summary>
        /// Updates the integration site.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        IntegrationSiteIdentity UpdateIntegrationSite(bool overwrite, IntegrationSite integrationSite);

        /// <summary>
        /// Updates the mapped data operator.
        /// </summary>
        MappedIntegrationEventIdentity UpdateIntegrationEventMapping(bool overwrite, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// retrives active event mappings for a process
        /// </summary>
        MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEvent integrationEvent);
       
        /// <summary>
        /// Gets the CRM virtual folder path.
        /// </summary>
        /// <param name="entity">The entity.</param>
        CrmActivity GetCrmVirtualFolderPath(string entity);

        /// <summary>
        /// Gets the integration sites for upgrade.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Should not be a property")]
        IntegrationSiteInfoCollection GetIntegrationSitesForUpgrade();

        /// <summary>
        /// Updates the integration sites for upgrade.
        /// </summary>
        /// <param name="integrationSites">The integration sites.</param>
        void UpdateIntegrationSitesForUpgrade(IntegrationSiteInfoCollection integrationSites);

        /// <summary>
        /// Encrypts the integration sites password.
        /// </summary>
        void EncryptIntegrationSitesPassword(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// gets the IntegrationSite using IntegrationSiteName.
        /// </summary>
        IntegrationSiteIdentity GetIntegrationSiteIdUsingName(IntegrationSiteIdentity integrationSite);
        /// <summary>
        /// Gets the IntegrationAssociations using IntegrationSite Id.
        /// </summary>
        /// <param name="siteName">integration site name</param>
        /// <param name="integrationType">integration type flag</param>
        IntegrationAssociationCollection GetIntegrationAssociations(string siteName, IntegrationType integrationType);

        /// <param name="integrationId">The integration Site Id.</param>
        /// <param name="integrationType">Integration Type flag.</param>
        /// <param name="references">A collection of reference Ids</param>
        void AddIntegrationReferences(string integrationId, IntegrationType integrationType, IntegrationReferenceCollection references);

        /// <param name="integrationId">The integration Site Id</param>
        void DeleteIntegrationReferences(string integrationId);

        /// <summary>
        /// Checks if reference is in use
        /// </summary>
        /// <param name="integrationReference">The integration reference</param>
        bool IsIntegrationReferenceInUse(IntegrationReference integrationReference);

        /// <summary>
        /// Returns the integration site that the given integration event is linked to.
        /// </summary>
        IntegrationSite GetIntegrationSiteForIntegrationEvent(IntegrationEventIdentity integrationEvent);
    }
}
