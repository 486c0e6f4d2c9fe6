/*
 * AXIntegrationProxy implements IIntegrationProxy for the Dynamics AX integration.
 * RegisterEventHandler and RemoveEventHandler have empty bodies and do nothing.
 * GetIntegrationEventCategories and GetIntegrationRepositoryFolders return null. Every other
 * interface member throws NotImplementedException. No member reads its arguments or keeps any
 * state, so calls can come in any order. DaxEntityHelper declares no members.
 */
namespace DalsaTix.Core.Integration.DynamicsAx
{
	#region Using Directives

	using System.Diagnostics.CodeAnalysis;
	
	using DalsaTix.Core.Model.Integration;
	using DalsaTix.Integration.Model.Interfaces;

	#endregion

	/// <summary>
	/// AXIntegrationProxy
	/// </summary>
	public partial class AXIntegrationProxy : IIntegrationProxy
	{
		#region IIntegrationProxy Members
		
		/// <summary>
		/// Registers the event handler.
		/// </summary>
		/// <param name="mappedIntegrationEvent">The mapped integration event.</param>
		/// <param name="serviceLocation">The service location.</param>
		/// <param name="addIn">The add in.</param>
		public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
		{
		}

		/// <summary>
		/// Removes the event handler.
		/// </summary>
		/// <param name="mappedIntegrationEvent">The mapped integration event.</param>
		/// <param name="serviceLocation">The service location.</param>
		public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
		{
		}

		/// <summary>
		/// Gets the integration event categories.
		/// </summary>
		/// <param name="eventCategory">The event category.</param>
		/// <param name="integrationSite">The integration site.</param>
		/// <returns></returns>
		public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
		{
			// Callers get null here rather than an empty collection, so they must test for null
			// before they enumerate the result.
			return null;
		}

		/// <summary>
		/// Gets the integration repository folders.
		/// </summary>
		/// <param name="integrationSite">The integration site.</param>
		/// <param name="repositoryFolder">The repository folder.</param>
		/// <param name="getChildren">if set to <c>true</c> [get children].</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
		public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
		{
			// As with the event categories, the result is null and not an empty collection; a
			// caller that walks folders has to check for null first.
			return null;
		}

		#endregion IIntegrationProxy Members

		/// <summary>
		/// This throws on every call, so code that checks sites in a general way must not send an
		/// AX site here.
		/// </summary>
		public bool IsValidSite(IntegrationSite site)
		{
		    throw new System.NotImplementedException();
		}

		public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
		{
		    throw new System.NotImplementedException();
		}

		public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
		{
		    throw new System.NotImplementedException();
		}

		public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
		{
		    throw new System.NotImplementedException();
		}

		public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
		{
		    throw new System.NotImplementedException();
		}

		public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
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

		public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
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

	/// <summary>
	/// DaxEntityHelper
	/// </summary>
	public class DaxEntityHelper
	{
		
	}
}
