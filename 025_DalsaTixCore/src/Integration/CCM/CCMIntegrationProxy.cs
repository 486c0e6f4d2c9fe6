using System;
using Agility.Common.Validation;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Interfaces;

namespace DalsaTix.Core.Integration.CCM
{
	/// <summary>
	/// Implements the CCM version of the IIntegrationProxy.
	/// This allows the DalsaTix to communicate directly with the CCM/Cirrus Connect service.
	/// </summary>
	public class CCMIntegrationProxy : IIntegrationProxy
	{
		#region IIntegrationProxy Implementation

		/// <summary>
		/// Registers the specified event handler.
		/// </summary>
		/// <param name="mappedIntegrationEvent">The mapped integration event.</param>
		/// <param name="serviceLocation">The service location.</param>
		/// <param name="addIn">The add in.</param>
		/// <exception cref="System.NotImplementedException">as no longer supported.</exception>
		public void RegisterEventHandler(
			MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
		{
			// Like most members of this proxy, this is unsupported and always throws; only
			// IsValidSite and ValidateIntegrationSite do any work.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Removes the event handler.
		/// </summary>
		/// <param name="mappedIntegrationEvent">The mapped integration event.</param>
		/// <param name="serviceLocation">The service location.</param>
		/// <exception cref="System.NotImplementedException">as no longer supported.</exception>
		public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns a flag to indicate whether the specified IntegrationSite instance is valid.
		/// </summary>
		/// <param name="site">The IntegrationSite instance to validate.</param>
		/// <returns>True or false indicating IntegrationSite validity.</returns>
		public bool IsValidSite(IntegrationSite site)
		{
			// Delegates to full validation and keeps only the flag, so a null site throws here
			// rather than returning false.
			return ValidateIntegrationSite(site).IsValidSite;
		}

		/// <summary>
		/// Gets integration event categories by querying an integrtion service.
		/// </summary>
		/// <param name="eventCategory">The event category.</param>
		/// <param name="integrationSite">The integration site.</param>
		/// <returns>The collection of integration event categories.</returns>
		public IntegrationEventCategoryCollection GetIntegrationEventCategories(
			IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets integration events by querying an integrtion service.
		/// </summary>
		/// <param name="category">The category, determining the nature of the events required.</param>
		/// <returns>A list of integration events.</returns>
		public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the business units from CRM.
		/// </summary>
		/// <param name="integrationSite">The Integration Site used to obtain the business units from CRM.</param>
		/// <returns>Collection of CrmBusinessUnit.</returns>
		public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the CRM entities.
		/// </summary>
		/// <param name="integrationSite">The Integration Site object that contains connection information for the CRM.</param>
		/// <param name="businessUnit">The Business Unit object that contains Business Unit information.</param>
		/// <returns>A collection of CRM entities for the given Integration Site and Business Unit.</returns>
		public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the CRM entity attributes.
		/// </summary>
		/// <param name="integrationSite">The integration site.</param>
		/// <param name="businessUnit">The business unit.</param>
		/// <param name="entityName1">The entity name.</param>
		/// <returns>A collection of CRM attributes based on the selected entity name.</returns>
		public CrmAttributeCollection GetCrmEntityAttributes(
			IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the top level repository folders stored in the specified Integration Site.
		/// </summary>
		/// <param name="integrationSite">The Integration Site to retrieve the repository folders from.</param>
		/// <param name="repositoryFolder">The repository folder from which to retrieve the child folders.</param>
		/// <param name="getChildren">A value determining whether or not to retrieve child folders along with parent folders.</param>
		/// <returns>The repository folders in the Integration Site.</returns>
		public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(
			IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the Integration Metadata contained in the specified Integration Site
		/// </summary>
		/// <param name="integrationSite">The Integration Site to retrieve the Site Metadata from.</param>
		/// <param name="integrationEvent">The Integration Event to retrieve the Integration Metadata from.</param>
		/// <returns>The Site Metadata in the Integration Site, for the specified Integration Event.</returns>
		public IntegrationDataCollection GetIntegrationMetadata(
			IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the organisations from CRM.
		/// </summary>
		/// <param name="integrationSite">The Integration Site used to obtain the business units from CRM.</param>
		/// <returns>Collection of CrmOrganisation.</returns>
		public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the templates from SharePoint.
		/// </summary>
		/// <param name="integrationSite">The Integration Site used to obtain the templates from SharePoint.</param>
		/// <returns>A collection of IntegrationTemplateData objects that represent the templates in SharePoint.</returns>
		public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Validate an integration site.
		/// </summary>
		/// <param name="integrationSite">Integration site.</param>
		/// <returns>IntegrationSiteValidationResults.</returns>
		public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
		{
			ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
			// A summary is built from the site's identity, settings and URL so the factory can
			// pick the communicator matching that site. Validation itself is then done by that
			// communicator.
			return CCMCommunicatorFactory
				.CreateCommunicator(new IntegrationSiteSummary()
				{
					Identity = integrationSite.Identity,
					IntegrationSiteSettings = integrationSite.IntegrationSiteSettings,
					WebServiceUrl = integrationSite.WebServiceUrl
				})
				.ValidateIntegrationSite(integrationSite);
		}

		/// <summary>
		/// Executes the crm action.
		/// </summary>
		/// <param name="action">The action.</param>
		public string ExecuteCrmAction(CrmAction action)
		{
			// Always throws; CRM actions are not handled through this proxy.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the crm record.
		/// </summary>
		/// <param name="crmAction">The crm action.</param>
		public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
		{
			throw new NotImplementedException();
		}
		#endregion

	}
}
