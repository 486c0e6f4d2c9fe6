#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Core.Assets;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Personas;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Queries;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;

#endregion Using Directives

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// Category Service class.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class CategoryService : DefaultServiceBehavior, ICategoryService
	{
		#region Interface Implementation

		#region Read Category Operations

		/// <summary>
		/// Gets all of the categories.
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <returns>A collection of category summaries.</returns>
		/// <exception cref="System.ArgumentNullException">categoryFilter</exception>
		public CategorySummaryCollection GetCategories(string sessionId, CategoryFilter categoryFilter)
		{
			var summaryCategories = new CategorySummaryCollection();

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

				var sessionData = SessionValidator.Validate3(ref sessionId);

				var categoryReader = new CategoryReader();
				summaryCategories = categoryReader.GetCategories(sessionData.ResourceIdentity, categoryFilter);

				//ACE-18095 If the language is specified then it should be localized, except if used internally within a command line
				if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Command && sessionData.LogOnProtocol != LogOnProtocol.Designer)
				{
					LocalizationHelper.LocalizeCategories(summaryCategories);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return summaryCategories;
		}

		/// <summary>
		/// Gets a specific category.
		/// </summary>
		/// <param name="sessionId">The session ID to validate.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <returns>The category that was requested.</returns>
		/// <exception cref="System.ArgumentNullException">categoryIdentity</exception>
		public Category GetCategory(string sessionId, CategoryIdentity categoryIdentity)
		{
			var category = new Category();

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
				var sessionData = SessionValidator.Validate3(ref sessionId);

				var categoryReader = new CategoryReader();
				category = categoryReader.GetCategory(categoryIdentity);
				//ACE-18095 If the language is specified then it should be localized, except if used internally within a command line
				if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Command && sessionData.LogOnProtocol != LogOnProtocol.Designer)
				{
					LocalizationHelper.LocalizeCategory(category);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return category;
		}

		/// <summary>
		/// Gets the category details.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <returns>The category</returns>
		public Category GetCategoryDetails(string sessionId, CategoryIdentity categoryIdentity)
		{
			var category = new Category();

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				category = categoryReader.GetCategoryDetails(categoryIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return category;
		}

		/// <summary>
		/// Gets all of the categories in the database.
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <returns>All categories</returns>
		public CategorySummaryCollection RetrieveAllCategories(string sessionId)
		{
			var summaryCategories = new CategorySummaryCollection();

			try
			{
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				summaryCategories = categoryReader.RetrieveAllCategories();
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return summaryCategories;
		}

		/// <summary>
		/// Gets the category identity for work queue definition identity.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		/// <returns>The category identity.</returns>
		public CategoryIdentity GetCategoryIdForWQDefinitionId(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			var category = new CategoryIdentity();

			try
			{
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				category = categoryReader.GetCategoryIdForWQDefinitionId(workQueueDefinitionIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return category;
		}

		/// <summary>
		/// Determines whether [is category in use].
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <returns>Boolean value</returns>
		public bool IsCategoryInUse(string sessionId, CategoryIdentity categoryIdentity)
		{
			var exists = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				exists = categoryReader.IsCategoryInUse(categoryIdentity.Id);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return exists;
		}

		/// <summary>
		/// Gets the immediate subcategories under a category based on category ID
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="parentCategoryIdentity"></param>
		/// <returns>CategorySummaryCollection object containing category details</returns>
		public CategorySummaryCollection GetImmediateSubcategories(string sessionId, CategoryIdentity parentCategoryIdentity)
		{
			//ACE-10105
			ArgumentValidator.ValidateForNotNull("parentCategoryIdentity", parentCategoryIdentity);

			var categories = new CategorySummaryCollection();
			try
			{
				var sessionData = SessionValidator.Validate3(ref sessionId);

				var categoryReader = new CategoryReader();
				categories = categoryReader.GetImmediateSubcategories(sessionData.ResourceIdentity, parentCategoryIdentity);

				//ACE-18095 If the language is specified then it should be localized, except if used internally within a command line
				if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Command && sessionData.LogOnProtocol != LogOnProtocol.Designer)
				{
					LocalizationHelper.LocalizeCategories(categories);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return categories;
		}

		/// <summary>
		/// Gets the category identity based on category id.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <returns>Category Identity</returns>
		public CategoryIdentity GetCategoryIdentity(string sessionId, CategoryIdentity categoryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

			try
			{
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				categoryIdentity = categoryReader.GetCategoryIdentity(categoryIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return categoryIdentity;
		}

		/// <summary>
		/// Determines whether [has access] [the specified category].
		/// Checks to see if a user has permission to READ the category.
		/// Returns True/False
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="category">The category.</param>
		/// <returns></returns>
		public bool HasAccess(string sessionId, CategoryIdentity category)
		{
			try
			{
				var resourceIdentity = SessionValidator.Validate(ref sessionId);

				ArgumentValidator.ValidateForNotNull("category", category);
				if (string.IsNullOrEmpty(category.Id) && string.IsNullOrEmpty(category.Name))
				{
					ArgumentValidator.ValidateStringForNotNullOrEmpty("category.id", category.Id);
				}
				Boolean hasAccess = new CategoryReader().HasAccess(resourceIdentity, category);

				return hasAccess;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets the name of the category.
		/// </summary>
		/// <param name="sessionId">The session ID to validate.</param>
		/// <param name="categoryId">The category ID.</param>
		/// <returns>A string containing the category name.</returns>
		public string GetCategoryName(string sessionId, string categoryId)
		{
			string name = string.Empty;

			try
			{
				SessionValidator.Validate(ref sessionId);
				name = new CategoryReader().GetCategoryName(categoryId);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return name;
		}

		/// <summary>
		/// Gets the category associations.
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		public CategoryAssociations GetCategoryAssociations(string sessionId, CategoryIdentity categoryIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

				var resource = SessionValidator.Validate(ref sessionId, false, AclType.Packages, PermissionType.Execute);

				var categoryAssociations = new CategoryAssociations();

				var packageArtifactFilter = new PackageArtifactFilter { UseCategoryFilter = true, UseModifiedDateFilter = false, ArtifactType = PackageType.None, Categories = new StringCollection { categoryIdentity.Id } };

				packageArtifactFilter.UseCategoryFilter = true;

				getCategoriesUsedInWorkflows(resource, categoryIdentity, packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInUserInterface(resource, categoryIdentity, packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInCapture(packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInResources(packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInQueries(resource, categoryIdentity, categoryAssociations);
				getCategoriesUsedInMonitoring(packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInSystemData(resource, categoryIdentity, packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInIntegrations(resource, categoryIdentity, packageArtifactFilter, categoryAssociations);
				getCategoriesUsedInSystemTabAndQuickApps(resource, categoryIdentity, packageArtifactFilter, categoryAssociations);

				return categoryAssociations;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets the categories used in system tab and quick apps.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInSystemTabAndQuickApps(ResourceIdentity resource, CategoryIdentity categoryFilter, PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var spaPackageReader = new SpaPackageReader();
			SpaPackageIdentityCollection spaPackages = spaPackageReader.GetPackageIdentitiesForCategories(packageArtifactFilter, resource);

			categoryAssociations.Packages.AddRange(spaPackages);

			var serverReader = new ServerReader();
			var _jobSchedules = serverReader.GetJobSchedulesForCategories(packageArtifactFilter);

			foreach (JobScheduleIdentity jobScheduleIdentity in _jobSchedules)
			{
				if (jobScheduleIdentity.ScheduleType == ScheduleType.JobSchedule)
				{
					categoryAssociations.JobSchedules.Add(jobScheduleIdentity);
				}
				else
					categoryAssociations.DeploymentSchedules.Add(jobScheduleIdentity);
			}

			var categoryReader = new CategoryReader();

			CategoryIdentityCollection subCategories = categoryReader.GetSubcategoriesForCategory(categoryFilter, resource);
			categoryAssociations.Categories.AddRange(subCategories);

			//getting Category ID used in Quick RPA, Quick capture and Quick Workflows

			var _quickAppItems = new QuickAppReader().GetQuickAppIdentityCollection(categoryFilter);

			foreach (QuickAppIdentity quickAppIdentity in _quickAppItems)
			{
				if (quickAppIdentity.AppType == QuickAppType.QuickRpa)
				{
					categoryAssociations.QuickRPAs.Add(quickAppIdentity);
				}
				else if (quickAppIdentity.AppType == QuickAppType.QuickWorkflow)
				{
					categoryAssociations.QuickWorkflows.Add(quickAppIdentity);
				}
				else
				{
					categoryAssociations.QuickCaptures.Add(quickAppIdentity);
				}
			}
		}

		/// <summary>
		/// Gets the categories used in integrations.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInIntegrations(ResourceIdentity resource, CategoryIdentity categoryIdentity, PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var serverReader = new ServerReader();
			var processReader = new ProcessReader();

			CustomServiceGroupIdentityCollection customServiceGroupIdentityCollection = processReader.GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter);

			categoryAssociations.CustomServiceGroupIdentities.AddRange(customServiceGroupIdentityCollection);

			var oauthServerFilter = new SearchTextFilter();
			oauthServerFilter.Category = categoryIdentity;
			var oauthServerSummaryCollection = new OAuthServerReader().GetOAuthServers(oauthServerFilter);

			var oauthServerIdentities = new OAuthServerIdentityCollection();

			foreach (OAuthServerSummary oauthServerSummary in oauthServerSummaryCollection)
			{
				oauthServerIdentities.Add(oauthServerSummary.Identity);
			}

			categoryAssociations.OAuthServers.AddRange(oauthServerIdentities);

			var dotNetRefFilter = new DotNetReferenceFilter();
			dotNetRefFilter.Category = categoryIdentity;
			dotNetRefFilter.ResourceIdentity = resource;
			DotNetReferenceCollection dotNetReferenceCollection = serverReader.GetDotNetReferences(dotNetRefFilter);
			foreach (DotNetReference dotNetReference in dotNetReferenceCollection)
			{
				categoryAssociations.DotNetReferences.Add(dotNetReference.ReferenceInfo);
			}

			var webServiceFilter = new WebServiceReferenceFilter();
			webServiceFilter.CategoryIdentity = categoryIdentity;
			webServiceFilter.ResourceIdentity = resource;

			WebServiceCollection webServiceReferenceCollection = serverReader.GetWebServiceReferences(webServiceFilter);
			foreach (WebService webService in webServiceReferenceCollection)
			{
				categoryAssociations.WebServiceReferences.Add(webService.WebServiceIdentity);
			}
		}

		/// <summary>
		/// Gets the categories used in system data.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInSystemData(ResourceIdentity resource, CategoryIdentity categoryFilter, PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var serverReader = new ServerReader();

			var serverIdentity = new ServerIdentity { Id = GlobalSettings.ServerId, Name = string.Empty };

			var serverVariablesFilter = new ServerVariablesFilter();
			serverVariablesFilter.ServerIdentity = serverIdentity;
			serverVariablesFilter.ResourceIdentity = resource;
			serverVariablesFilter.CategoryIdentity = categoryFilter;

			VariableCollection serverVariables = serverReader.GetServerVariables(serverIdentity, serverVariablesFilter);
			foreach (Variable variable in serverVariables)
			{
				if (variable.Identity != null) // ACE-16102
				{
					categoryAssociations.ServerVariables.AddUnique(variable.Identity);
				}
			}

			LookupIdentityCollection lookupIdentityCollection = serverReader.GetLookupIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Lookups.AddRange(lookupIdentityCollection);

			var checklistReader = new ChecklistReader();

			ChecklistTemplateIdentityCollection checklistTemplateIdentityCollection = checklistReader.GetChecklistTemplateIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Checklists.AddRange(checklistTemplateIdentityCollection);

			ChecklistItemIdentityCollection checklistItemIdentityCollection = checklistReader.GetChecklistItemIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.ChecklistItems.AddRange(checklistItemIdentityCollection);

			SPPEntityDefinitionIdentityCollection sppEntityDefinitionIdentityCollection = serverReader.GetEntityIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Entities.AddRange(sppEntityDefinitionIdentityCollection);

			var workTypeDefinitionReader = new WorkQueueDefinitionReader();
			WorkQueueDefinitionIdentityCollection workQueueTypeCollection = workTypeDefinitionReader.GetWorkTypeIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.WorkTypes.AddRange(workQueueTypeCollection);

			var dataModelReader = new DataModelReader();
			DataModelIdentityCollection dataModelIdentityCollection = dataModelReader.GetDataModelIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.DataModels.AddRange(dataModelIdentityCollection);
		}

		/// <summary>
		/// Gets the categories used in monitoring.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInMonitoring(PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var businessEventReader = new BusinessEventReader();

			AlertDefinitionIdentityCollection alertDefinitionIdentityCollection = businessEventReader.GetAlertIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Alerts.AddRange(alertDefinitionIdentityCollection);

			EventDefinitionIdentityCollection eventDefinitionIdentities = businessEventReader.GetEventIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Events.AddRange(eventDefinitionIdentities);

			TargetDefinitionIdentityCollection targetDefinitionIdentities = businessEventReader.GetTargetIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Targets.AddRange(targetDefinitionIdentities);
		}

		/// <summary>
		/// Gets the categories used in queries.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInQueries(ResourceIdentity resource, CategoryIdentity categoryFilter, CategoryAssociations categoryAssociations)
		{
			QuerySearchFilter filter = new QuerySearchFilter() { UseAccessType = false };
			var queryReader = new QueryReader();
			QuerySummaryCollection querySummaryCollection = queryReader.GetQueries(resource, categoryFilter, QueryType.Sql, filter);
			foreach (QuerySummary querySUmmary in querySummaryCollection)
			{
				QueryInfo queryInfo = new QueryInfo();
				queryInfo.Identity = querySUmmary.Identity;
				queryInfo.QueryType = querySUmmary.QueryType;
				categoryAssociations.Queries.Add(queryInfo);
			}
		}

		/// <summary>
		/// Gets the categories used in resources.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInResources(PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var resourceReader = new ResourceReader();

			ResourceIdentityCollection resourceIdentityCollection = resourceReader.GetResourceIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Resources.AddRange(resourceIdentityCollection);

			var personaReader = new PersonaReader();
			PersonaIdentityCollection personaIdentityCollection = personaReader.GetPersonaIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Personas.AddRange(personaIdentityCollection);

			var serverReader = new ServerReader();
			WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection = serverReader.GetWorkAllocationIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.WorkAllocationRules.AddRange(workAllocationRuleIdentityCollection);
		}

		/// <summary>
		/// Gets the categories used in capture.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInCapture(PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var captureConfigReader = new CaptureConfigurationReader();

			var serverReader = new ServerReader();

			var classificationGroupFilter = new ClassificationGroupFilter();
			classificationGroupFilter.Category = new CategoryIdentity { Id = packageArtifactFilter.Categories[0] };

			foreach (ClassificationGroupSummary classificationGroupSummary in captureConfigReader.GetClassificationGroups(classificationGroupFilter))
			{
				categoryAssociations.ClassificationGroups.AddUnique(classificationGroupSummary.Identity);
			}

			var documentGroupFilter = new DocumentGroupFilter();
			documentGroupFilter.Category = new CategoryIdentity { Id = packageArtifactFilter.Categories[0] };

			foreach (DocumentGroupSummary documentGroupSummary in captureConfigReader.GetDocumentGroups(documentGroupFilter))
			{
				categoryAssociations.ExtractionGroups.AddUnique(documentGroupSummary.Identity);
			}

			var folderTypeFilter = new FolderTypeFilter();
			folderTypeFilter.Category = new CategoryIdentity { Id = packageArtifactFilter.Categories[0] };

			foreach (FolderTypeSummary folderTypeSummary in captureConfigReader.GetFolderTypes(folderTypeFilter))
			{
				categoryAssociations.Folders.AddUnique(folderTypeSummary.Identity);
			}

			FormatterIdentityCollection formatterIdentityCollection = serverReader.GetFormatterIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Formatters.AddRange(formatterIdentityCollection);

			ValidatorIdentityCollection validatorIdentityCollection = serverReader.GetGlobalValidatorIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.FieldValidators.AddRange(validatorIdentityCollection);
		}

		/// <summary>
		/// Gets the categories used in workflows.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInWorkflows(ResourceIdentity resource, CategoryIdentity categoryFilter, PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var processReader = new ProcessReader();
			ProcessesSummaryFilter processesSummaryFilter = new ProcessesSummaryFilter();
			processesSummaryFilter.Category = categoryFilter;
			ProcessIdentityCollection processIdentityCollection = processReader.GetProcessesSummary(resource, processesSummaryFilter);
			categoryAssociations.Processes.AddRange(processIdentityCollection);

			BusinessRuleIdentityCollection businessRuleIdentityCollection = processReader.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.BusinessRules.AddRange(businessRuleIdentityCollection);

			CustomServiceIdentityCollection customServicesIdentityCollection = processReader.GetCustomServiceIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.CustomServiceIdentities.AddRange(customServicesIdentityCollection);

			var skinFilter = new SkinFilter();
			skinFilter.CategoryIdentity = categoryFilter;
			skinFilter.FetchSkinIdentityOnly = true;
			skinFilter.ResourceIdentity = resource;

			foreach (SkinSummary2 skinSummary in processReader.GetSkinsByCategory(skinFilter))
			{
				categoryAssociations.Skins.Add(skinSummary.SkinIdentity);
			}
		}

		/// <summary>
		/// Gets the categories used in user interface.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="categoryFilter">The category filter.</param>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="categoryAssociations">The category associations.</param>
		private void getCategoriesUsedInUserInterface(ResourceIdentity resource, CategoryIdentity categoryFilter, PackageArtifactFilter packageArtifactFilter, CategoryAssociations categoryAssociations)
		{
			var formReader = new FormReader();
			var variableReader = new VariableReader();

			FormIdentityCollection formIdentityCollection = formReader.GetFormIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Forms.AddRange(formIdentityCollection);

			FormTemplateIdentityCollection formTemplateIdentityCollection = formReader.GetFormTemplateIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.FormTemplates.AddRange(formTemplateIdentityCollection);

			NavigationMenuIdentityCollection navigationMenuIdentityCollection = formReader.GetNavigationIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Navigations.AddRange(navigationMenuIdentityCollection);

			var assetReader = new AssetReader();
			AssetIdentityCollection assetIdentityCollection = assetReader.GetAssetIdentitiesByCategories(packageArtifactFilter);
			categoryAssociations.Assets.AddRange(assetIdentityCollection);

			SiteIdentityCollection siteIdentityCollection = formReader.GetSiteIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Sites.AddRange(siteIdentityCollection);

			ThemeIdentityCollection themeIdentityCollection = formReader.GetThemeIdentitiesForCategories(packageArtifactFilter);
			categoryAssociations.Themes.AddRange(themeIdentityCollection);

			var sessionVariableFilter = new SessionVariableFilter();
			sessionVariableFilter.ResourceIdentity = resource;
			sessionVariableFilter.Category = categoryFilter;

			Model.Variables.SessionVariableCollection sessionVariables = variableReader.GetSessionVariables(sessionVariableFilter);
			foreach (Model.Variables.SessionVariable sessionVariable in sessionVariables)
			{
				if (sessionVariable.Identity != null) // ACE-16102
				{
					categoryAssociations.GlobalVariables.AddUnique(sessionVariable.Identity);
				}
			}

			var securityRoleFilter = new SecurityRoleFilter();
			securityRoleFilter.Category = categoryFilter;

			var securityReader = new SecurityReader();
			SecurityRoleCollection securityRoleCollection = securityReader.GetSecurityRoles(securityRoleFilter);
			foreach (SecurityRole secRole in securityRoleCollection)
			{
				categoryAssociations.SecurityRoles.Add(secRole);
			}

			var secTokenFilter = new SecurityTokenFilter();
			secTokenFilter.Category = categoryFilter;

			SecurityTokenCollection securityTokenCollection = securityReader.GetSecurityTokens(resource.Id, secTokenFilter);
			foreach (SecurityToken secToken in securityTokenCollection)
			{
				categoryAssociations.SecurityTokens.Add(secToken);
			}
		}


		#endregion Read Category Operations

		#region Write Category Operations

		/// <summary>
		/// Adds the category.
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="category">The category definition.</param>
		/// <returns>The category identity for the newly added category.</returns>
		/// <exception cref="System.ArgumentNullException">category</exception>
		public CategoryIdentity AddCategory(string sessionId, Category category)
		{
			var categoryIdentity = new CategoryIdentity();

			try
			{
				ArgumentValidator.ValidateForNotNull("category", category);
				ArgumentValidator.ValidateForNotNull("Resource Access list", category.ResourceAccessList);
				ArgumentValidator.ValidateCountGreaterThanZero("Resource Access list", category.ResourceAccessList.Count);

				var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.PackageContents, PermissionType.Write);

				category.Identity.AutomaticallyPopulate = false;
				category.LastModifiedUser = resourceIdentity.Id;
				category.LastModifiedDate = DateTime.Now;
				bool addDefaultAdmins = true;
				RetryHandler.ExecuteAction(() =>
				 {
					 var categoryWriter = new CategoryWriter();
					 categoryIdentity = categoryWriter.AddCategory(category, addDefaultAdmins);
				 },
				  RetryType.Database, ApplicationSettings.DatabaseRetryCount);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return categoryIdentity;
		}

		/// <summary>
		/// Deletes the category.
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="category">The category identity to be deleted.</param>
		/// <exception cref="System.ArgumentNullException">category</exception>
		public void DeleteCategory(string sessionId, CategoryIdentity category)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("category", category);
				SessionValidator.Validate(ref sessionId, false, AclType.PackageContents, PermissionType.Write);

				var categoryWriter = new CategoryWriter();
				categoryWriter.DeleteCategory(category);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Returns the categories where the given resource has 'Read' permissions
		/// or is in the category admin role.
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="resourceIdentity">The identity for the resource requesting the information.</param>
		/// <returns></returns>
		public CategorySummaryCollection RetrieveCategoriesForUser(string sessionId, ResourceIdentity resourceIdentity)
		{
			var summaryCategories = new CategorySummaryCollection();

			try
			{
				ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				summaryCategories = categoryReader.RetrieveCategoriesForUser(resourceIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return summaryCategories;
		}

		/// <summary>
		/// Determines if a category Id exists
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		/// <param name="categoryIdentity">The identity of the category to check.</param>
		/// <returns>true if the category exisits, else false.</returns>
		public bool CheckCategoryIdExists(string sessionId, CategoryIdentity categoryIdentity)
		{
			var exists = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				exists = categoryReader.CheckCategoryIdExists(categoryIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return exists;
		}

		/// <summary>
		/// Finds and updates the invalid parent categories
		/// </summary>
		/// <param name="sessionId">The session ID to be validated.</param>
		public UpdateInvalidParentCategoryResult UpdateInvalidParentCategories(string sessionId)
		{
			var result = new UpdateInvalidParentCategoryResult();
			try
			{
				SessionValidator.Validate(ref sessionId);
				RetryHandler.ExecuteAction(() =>
				{
					var categoryWriter = new CategoryWriter();
					result = categoryWriter.UpdateInvalidParentCategories();
				},
				RetryType.Database, ApplicationSettings.DatabaseRetryCount);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return result;
		}

		/// <summary>
		/// Determines whether [is category name exists] [the specified category identity].
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <param name="excludeCategory">if set to <c>true</c> [exclude category].</param>
		/// <param name="excludedIdentity">The excluded identity.</param>
		/// <param name="parentIdentity">The parent identity.</param>
		/// <returns>true if the category exists, else false</returns>
		public bool CheckCategoryNameExists(string sessionId, CategoryIdentity categoryIdentity, bool excludeCategory, CategoryIdentity excludedIdentity, CategoryIdentity parentIdentity)
		{
			bool exists = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
				SessionValidator.Validate(ref sessionId);

				var categoryReader = new CategoryReader();
				exists = categoryReader.CheckCategoryNameExists(categoryIdentity, excludeCategory, excludedIdentity, parentIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return exists;
		}

		/// <summary>
		/// Updates the specified category.
		/// </summary>
		/// <param name="sessionId">The session ID to validate.</param>
		/// <param name="category">The category.</param>
		public void UpdateCategory(string sessionId, Category category)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("category", category);

				SessionValidator.Validate(ref sessionId, false, AclType.PackageContents, PermissionType.Write);

				RetryHandler.ExecuteAction(() =>
				{
					var categoryWriter = new CategoryWriter();
					categoryWriter.UpdateCategory(category, false, false);
				},
				RetryType.Database, ApplicationSettings.DatabaseRetryCount);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
		#endregion

		#endregion Interface Implementation
	}
}
