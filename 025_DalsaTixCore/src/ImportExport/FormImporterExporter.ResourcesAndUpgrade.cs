/*
 * Imports worker resources from form packages, validates header forms and navigation menus during
 * import, builds the categories and site for a legacy solution upgrade, and gathers associated
 * processes and navigation images for export. The package import reads the stream into XML entries
 * keyed by package path. It deserializes the worker resources and optional resource extensions and
 * saves them with the form's formatted product database version. The Validate methods record
 * missing header forms and navigation menus in caller-owned dictionaries, and the Populate methods
 * turn those entries into import warnings. Several methods read or replace the shared formInfo and
 * legacyFormInfo fields, so the caller must set those fields before calling them.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Upgrades.Forms;
using DalsaTix.Core.Server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Upgrade.Forms;
using FormControl = DalsaTix.Core.Model.Forms.Controls.FormControl;

namespace DalsaTix.Core.ImportExport
{
	public partial class FormImporterExporter
	{
        /// <summary>
        /// Get Resources from exported Form info. It create new list of resources and it won't effect exportedFormInfo resources
        /// </summary>
        /// <param name="resources">List of Reources</param>
        /// <param name="exportedFormInfo">Exported Form with worker and Group resources</param>
        /// <param name="exportGroupResourceMembers">Flag to create those worker resources which are not direct the memebers of groups</param>
        public void GetResources(ResourceIdentityCollection resources, ExportedFormInfo exportedFormInfo, bool exportGroupResourceMembers)
        {
            // A null exportedFormInfo leaves the resources collection unchanged.
            if (exportedFormInfo != null)
            {
                // Passes the worker and group lists and the member flag through to the helper,
                // which fills the resources collection.
                importExportHelper.GetResources(resources, exportedFormInfo.WorkerResources, exportedFormInfo.WorkerGroupResources, exportGroupResourceMembers);
            }
        }

        /// <summary>
        /// Import Resources from the portal forms packages and create resources which are not present at the system.
        /// </summary>
        /// <param name="packageData">package of resource form</param>
        /// <param name="exportedFormInfo">Exported Form Info. (Optional)</param>
        public void ImportResourcesFromPackageStream(Stream packageData, ExportedFormInfo exportedFormInfo)
        {
            // Starts as an empty collection, so SaveWorkerResources receives an empty collection
            // rather than null when the package has no Resource.xml entry.
            WorkerResourceCollection workerResources = new WorkerResourceCollection();
            ServerReader serverReader = new ServerReader();
			// The returned entries map package paths to XML text; the lookups below compare the
			// keys with fixed paths.
			Dictionary<string, string> resources = serverReader.GetResourcesFromPackage(packageData);
			// A null or empty package skips everything, including the formInfo update and the
			// resource save.
			if (resources != null && resources.Count > 0)
			{
				// FirstOrDefault on a dictionary returns a default KeyValuePair with a null Value
				// when the key is absent, which is why the check below tests Value rather than
				// Key.
				var resourceInfo = resources.FirstOrDefault(x => x.Key == "/Resource/Resource.xml");
				// Get resources
				if (resourceInfo.Value != null)
				{
					workerResources = (WorkerResourceCollection) XmlConverter.ConvertFromXml(resourceInfo.Value,  typeof (WorkerResourceCollection));
				}
				if (exportedFormInfo != null)
				{
					// Overwrites the shared formInfo field; when exportedFormInfo is null, the
					// version below comes from whatever formInfo already holds.
					formInfo = (FormInfo) XmlConverter.ConvertFromXml(exportedFormInfo.FormInfoXml, typeof(FormInfo));
				}
				// "0" is the version passed to the save when the form info carries no product
				// database version.
				string productDatabaseVersionNumber = "0";
				if (!string.IsNullOrEmpty(formInfo.ProductDatabaseVersion))
				{
					productDatabaseVersionNumber = StringHelper.FormatProductDatabaseVersion(formInfo.ProductDatabaseVersion);
				}
				// Runs even when the package has no resources, in which case the collection is
				// empty.
				importExportHelper.SaveWorkerResources(workerResources, this.resource, productDatabaseVersionNumber);
				// Resource extensions are imported only when at least one worker resource came
				// from the package.
				if (workerResources.Count > 0)
				{
					var resourceExtensionInfo = resources.FirstOrDefault(x => x.Key == "/Resource/ResourceExtensions.xml");
					// Get Resource Extensions.
					if (resourceExtensionInfo.Value != null)
					{
						SPPEntityDefinition entity = (SPPEntityDefinition)XmlConverter.ConvertFromXml(resourceExtensionInfo.Value, typeof(SPPEntityDefinition));
						ProcessesImporterExporter processesImporterExporter = new ProcessesImporterExporter(this.resource);
						// Starts null and is passed by reference so the importer can assign it;
						// this method doesn't read it afterwards.
						RollbackLog rollbackLog = null;
						processesImporterExporter.ImportResourceExtensionEntityDefinition(entity, true, true, ref rollbackLog);
					}
				}
			}
		}

      
        /// <summary>
        /// Add Time pending and Time Spent as Query Columns for Work queue control
        /// </summary>
        /// <param name="form">Form</param>
        private void UpdateWorkLoadControl(Form form)
        {
            // Every workload control on the form gets a TimePending and a TimeSpent query column
            // appended, with no check for existing columns of the same names.
            FormControlCollection workLoadControls = form.GetFormControlsBasedOnType(FormControlType.WorkloadControl);
            if (workLoadControls != null && workLoadControls.Count > 0)
            {
                //Get Work queue control
                foreach (FormControl formControl in workLoadControls)
                {
                    // The cast assumes each control returned for the WorkloadControl type is a
                    // WorkloadControl; any other type throws InvalidCastException.
                    WorkloadControl controlWorkQueueControl = (WorkloadControl)formControl;
                    if (controlWorkQueueControl.QueryColumns == null)
                    {
                        // A null column list is replaced so that both Add calls below have a
                        // collection to append to.
                        controlWorkQueueControl.QueryColumns = new WorkQueueColumnIdentityCollection();
                    }
                    //create time pending query column
                    WorkQueueColumnIdentity timePendingQueryColumn = new WorkQueueColumnIdentity();
                    // Both columns share the same settings apart from Name and DisplayName: unused
                    // by default, marked as default columns, a long-date format, width 280 and
                    // percentage width 10.
                    timePendingQueryColumn.Name = "TimePending";
                    timePendingQueryColumn.DisplayName = "Time pending";
                    timePendingQueryColumn.UseColumn = false;
                    timePendingQueryColumn.IsDefaultColumn = true;
                    timePendingQueryColumn.DateFormat = DateFormat.dddd_d_MMMM_yyyy;
                    timePendingQueryColumn.Width = 280;
                    timePendingQueryColumn.PercentageWidth = 10;
                    controlWorkQueueControl.QueryColumns.Add(timePendingQueryColumn);
                    WorkQueueColumnIdentity timeSpentQueryColumn = new WorkQueueColumnIdentity();
                    timeSpentQueryColumn.Name = "TimeSpent";
                    timeSpentQueryColumn.DisplayName = "Time spent";
                    timeSpentQueryColumn.UseColumn = false;
                    timeSpentQueryColumn.IsDefaultColumn = true;
                    timeSpentQueryColumn.DateFormat = DateFormat.dddd_d_MMMM_yyyy;
                    timeSpentQueryColumn.Width = 280;
                    timeSpentQueryColumn.PercentageWidth = 10;
                    controlWorkQueueControl.QueryColumns.Add(timeSpentQueryColumn);
                }
            }
        }

        /// <summary>
        /// Put everyone resource access token for forms without access tokens when no version is given.
        /// </summary>
        private void UpdateResourceAccessTokens(Form form, ProductVersionInfo version)
        {
            // Forms that already carry access tokens are left untouched.
            if (form.ResourceAccessTokens == null || form.ResourceAccessTokens.Count == 0)
            {
                // With a version supplied, an empty token list stays empty; only a null version
                // grants the default access.
                if (version == null)
                {
                    form.ResourceAccessTokens = new ResourceAccessCollection();
                    // Builds the group identity named Everyone, with the fixed id that
                    // CreateNewCategoryforUpgrade also uses, and grants it Allow Read on the form.
                    var everyoneResourceIdentity = new ResourceIdentity()
                    {
                        Id = "7DF43CCDF24611D2804B00104B71BD15",
                        Name = "Everyone",
                        ResourceType = ResourceType.Group
                    };
                    form.ResourceAccessTokens.Add(new ResourceAccess()
                    {
                        AccessType = AccessType.Allow,
                        PermissionType = PermissionType.Read,
                        ResourceIdentity = everyoneResourceIdentity
                    });
                }
            }

        }

        private FormIdentity GetFormIdentity(string associatedFile)
        {
            FormReader formReader = new FormReader();
            FormIdentity formIdentity = new FormIdentity();
            // The name is the text before the first dot, so "Order.v2.xml" gives "Order"; with no
            // dot, Name stays unset when the lookup runs.
            int getExtensionIndex = associatedFile.IndexOf('.');
            if (getExtensionIndex != -1)
            {
                formIdentity.Name = associatedFile.Remove(getExtensionIndex);
            }
            // The reader's result replaces the local identity, so the caller gets the identity as
            // the server resolves it.
            formIdentity = formReader.GetFormIdentity(formIdentity);
            return formIdentity;
        }

        private void PopulateHeaderFormWarnings(FormImportErrorCollection importErrorCollection, Dictionary<FormIdentity, FormIdentity> formHearders)
        {
            // Adds one import error per form, with the importing form as the key and its missing
            // header form as the value; the message is built from the header form's name.
            foreach (KeyValuePair<FormIdentity, FormIdentity> formhearder in formHearders)
            {
                FormImportError formImportError = new FormImportError();
                formImportError.Form = formhearder.Key;
                FormsImportWarningsInfo formHeaderWarning = new FormsImportWarningsInfo();
                formHeaderWarning.ImportWarningType = FormsImportWarningType.HeaderFormNotAvailable;
                formImportError.Warnings = new FormsImportWarningsInfoCollection();
                formHeaderWarning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.HeaderFormNotAvailable, formhearder.Value.Name));
                formImportError.Warnings.Add(formHeaderWarning);
                importErrorCollection.Add(formImportError);
            }
        }

        private void PopulateNavigationFormWarnings(FormImportErrorCollection importErrorCollection, Dictionary<FormIdentity, NavigationMenuIdentityCollection> formNavigations)
        {
            foreach (KeyValuePair<FormIdentity, NavigationMenuIdentityCollection> formNavigationMenu in formNavigations)
            {
                FormImportError formImportError = new FormImportError();
                formImportError.Form = formNavigationMenu.Key;
                FormsImportWarningsInfo formHeaderWarning = new FormsImportWarningsInfo();
                formHeaderWarning.ImportWarningType = FormsImportWarningType.NavigationMenusNotAvailable;
                formImportError.Warnings = new FormsImportWarningsInfoCollection();
                // Adds one message per missing menu, all inside a single
                // NavigationMenusNotAvailable warning for that form.
                foreach (var nav in formNavigationMenu.Value)
                {
                    formHeaderWarning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.NavigationMenuDoesexistsMessage, nav.Name));
                }
                formImportError.Warnings.Add(formHeaderWarning);
                importErrorCollection.Add(formImportError);
            }
        }

        private void ValidateFormNavigations(Form form, Dictionary<FormIdentity, NavigationMenuIdentityCollection> formNavigations)
        {
            NavigationMenuIdentityCollection menuIdentityCollection = new NavigationMenuIdentityCollection();
            ServerReader serverReader = new ServerReader();
            // GetValueOrDefault treats a null flag as false, so a menu is checked only when its
            // navigation is turned on and a menu is assigned.
            if (form.UseHorizontalNavigation.GetValueOrDefault() && form.HorizontalNavigationMenu != null)
            {
                // A null result from the server means the menu is not present there, so the import
                // would reference a missing menu.
                if (serverReader.GetNavigationMenu(form.HorizontalNavigationMenu, false) == null)
                {
                    menuIdentityCollection.Add(form.HorizontalNavigationMenu);
                }
            }
            if (form.UseVerticalNavigation.GetValueOrDefault() && form.VerticalNavigationMenu != null)
            {
                if (serverReader.GetNavigationMenu(form.VerticalNavigationMenu, false) == null)
                {
                    // When the horizontal and vertical navigation point to the same missing menu
                    // id, it is recorded only once.
                    if (!menuIdentityCollection.Exists(x => x.Id == form.VerticalNavigationMenu.Id))
                    {
                        menuIdentityCollection.Add(form.VerticalNavigationMenu);
                    }
                }
            }
            if (menuIdentityCollection.Count > 0)
            {
                // Dictionary.Add throws ArgumentException on a key already present, so validating
                // the same form twice against one dictionary fails.
                formNavigations.Add(form.FormIdentity, menuIdentityCollection);
            }
        }

        private void ValidateHeaderForm(FormReader formReader, Form form, Dictionary<FormIdentity, FormIdentity> formHearders, FormIdentityCollection allForms)
        {
            // Resolves the header form through GetHeaderForm on a fresh Form; only its
            // HeaderIdentity is used here.
            Form headerForm = new Form().GetHeaderForm(form);
            if (headerForm.HeaderIdentity != null && !string.IsNullOrWhiteSpace(headerForm.HeaderIdentity.Id))
            {
                // A header counts as missing only when it is not among the forms in this import
                // and the server reports 0 as its latest version. A header imported in the same
                // batch therefore raises no warning.
                if (allForms.FindForm(headerForm.HeaderIdentity) == null && formReader.GetLatestFormVersion(headerForm.HeaderIdentity) == 0)
                {
                    formHearders.Add(form.FormIdentity, headerForm.HeaderIdentity);
                }
            }
        }

        /// <summary>
        /// Add Rule maps to Associated Process Collection
        /// </summary>
        private void AddRuleMapsToAssociatedProcessCollection(ExportedFormInfo exportedFormInfo)
        {
            // Reads the shared formInfo field, which must already be deserialized.
            if (formInfo.BusinessRules != null && formInfo.BusinessRules.Count > 0)
            {
                // Replaces any existing AssociatedProcesses list.
                // AddCustomServicesToAssociatedProcessCollection replaces it the same way, so
                // whichever of the two runs later with a non-empty list decides the result.
                exportedFormInfo.AssociatedProcesses = new ProcessIdentityCollection();
                foreach (BusinessRule businessRuleMap in formInfo.BusinessRules)
                {
                    // Changes the rule's ProcessIdentity inside formInfo by copying the rule's
                    // version onto it before adding it.
                    businessRuleMap.ProcessIdentity.Version = businessRuleMap.Version;
                    exportedFormInfo.AssociatedProcesses.Add(businessRuleMap.ProcessIdentity);
                }
            }
        }

        private void AddCustomServicesToAssociatedProcessCollection(ExportedFormInfo exportedFormInfo)
        {
            if (formInfo.CustomServices != null && formInfo.CustomServices.Count > 0)
            {
                exportedFormInfo.AssociatedProcesses = new ProcessIdentityCollection();
                foreach (CustomService customServiceIdentity in formInfo.CustomServices)
                {
                    // Builds a new ProcessIdentity from the service's id, name and version instead
                    // of adding the service's own identity object.
                    exportedFormInfo.AssociatedProcesses.Add(new ProcessIdentity() { Id = customServiceIdentity.Identity.Id, Name = customServiceIdentity.Identity.Name, Version = customServiceIdentity.Identity.Version });
                }
            }
        }

        private CategoryIdentity AddLegacySolutionInfo(ResourceIdentity lastModifiedResource, FormImportOptions formImportOptions)
        {
            CategoryIdentity legacySolutionCategory = null;
            // The root category takes the solution name with no parent. The empty id makes
            // CreateNewCategoryforUpgrade generate a GUID if the category must be created.
            legacySolutionCategory = CreateCategoryForUpgrade(legacyFormInfo.SolutionName, string.Empty, null, lastModifiedResource);
            if (legacyFormInfo.FolderCollection != null)
            {
                foreach (Folder folder in legacyFormInfo.FolderCollection)
                {
                    // Each legacy folder becomes a child category of the solution category,
                    // reusing the folder id as the category id when it has to be created.
                    CategoryIdentity categoryIdentity = CreateCategoryForUpgrade(folder.FolderName, folder.FolderId, legacySolutionCategory, lastModifiedResource);
                    foreach (FormWithFolder formWithFolder in legacyFormInfo.FormWithFolderCollection)
                    {
                        if (formWithFolder.FolderId == folder.FolderId)
                        {
                            // Rewrites matching forms' folder ids to the resolved category id,
                            // which is an existing category's id when one was found. For example,
                            // forms in folder "F1" end up pointing at the category that "F1"
                            // mapped to.
                            formWithFolder.FolderId = categoryIdentity.Id;
                        }
                    }
                }
            }
            FormReader formReader = new FormReader();
            SiteIdentityCollection siteIdentities = formReader.GetSites(null);
            bool isSiteExists = false;
            SiteIdentity solutionSiteIdentity = new SiteIdentity();
            solutionSiteIdentity.Name = legacyFormInfo.SolutionName;
            foreach (SiteIdentity siteIdentity in siteIdentities)
            {
                // Sites match by trimmed, case-insensitive name, so a site named " hr " matches
                // solution "HR".
                if (string.Compare(siteIdentity.Name.Trim(), legacyFormInfo.SolutionName.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Site exists
                    isSiteExists = true;
                    solutionSiteIdentity = siteIdentity;
                    break;
                }
            }
            // A site is created only when no existing site matches; a matching site is left
            // unchanged.
            if (!isSiteExists)
            {
                FormWriter formWriter = new FormWriter();
                Site site = new Site();
                site.SiteIdentity = solutionSiteIdentity;
                site.SiteIdentity.Name = legacyFormInfo.SolutionName;
                site.CategoryIdentity = legacySolutionCategory;
                site.Settings = new SiteSettings();
                // The desktop, tablet and mobile sites all get the same fixed theme identity.
                site.Settings.DesktopSite.ThemeIdentity = new ThemeIdentity()
                {
                    Id = "0178FEA2525C4F3D8AC51E3C273D865D",
                    Name = "TaldeRo Workspace"
                };
                site.Settings.TabletSite.ThemeIdentity = new ThemeIdentity()
                {
                    Id = "0178FEA2525C4F3D8AC51E3C273D865D",
                    Name = "TaldeRo Workspace"
                };
                site.Settings.MobileSite.ThemeIdentity = new ThemeIdentity()
                {
                    Id = "0178FEA2525C4F3D8AC51E3C273D865D",
                    Name = "TaldeRo Workspace"
                };
                site.LastModifiedUser = lastModifiedResource;
                site.Settings.SiteLanguages = new SiteLanguageCollection();
                // Copies each legacy solution language and its neutral flag into the new site's
                // language list.
                foreach (SolutionLanguage solutionLanguage in legacyFormInfo.SolutionLanguages)
                {
                    SiteLanguage siteLanguage = new SiteLanguage();
                    siteLanguage.Language = solutionLanguage.Language;
                    siteLanguage.IsNeutral = solutionLanguage.IsNeutral;
                    site.Settings.SiteLanguages.Add(siteLanguage);
                }
                RollbackLog rollbackLog = null;
                formWriter.AddSite(site, false, false, ref rollbackLog);
            }
            // Runs whether the site was found or created, and uses the root solution category.
            UpdateRelevantSolutionItemswithCategory(formImportOptions, legacySolutionCategory);
            return legacySolutionCategory;
        }

        private CategoryIdentity CreateCategoryForUpgrade(string categoryName, string categoryId, CategoryIdentity parentCategory, ResourceIdentity lastModifiedResource)
        {
            CategoryIdentity categroyIdentity = new CategoryIdentity();
            categroyIdentity.Name = categoryName;
            CategoryReader categoryReader = new CategoryReader();
            // Takes one of three paths. If the name is not found by DoesCategoryNameExist, the
            // category is reused when it exists under the parent and created otherwise. If the
            // name is found and a parent is given, it is looked up under that parent and created
            // when absent. With no parent, the existing id is reused by name alone.
            if (!categoryReader.DoesCategoryNameExist(categoryName, string.Empty, false))
            {
                bool categoryExists = false;
                if (parentCategory != null)
                {
                    if (categoryReader.CheckCategoryNameExists(categroyIdentity, false, null, parentCategory))
                    {
                        categoryExists = true;
                        // This lookup goes by name only, while the branch below passes the parent
                        // to GetCategoryId as well.
                        categroyIdentity.Id = categoryReader.GetCategoryId(categoryName);
                    }
                }
                if (!categoryExists)
                {
                    categroyIdentity = CreateNewCategoryforUpgrade(categoryName, categoryId, parentCategory, categroyIdentity, lastModifiedResource);
                }
            }
            else if (parentCategory != null)
            {
                if (categoryReader.CheckCategoryNameExists(categroyIdentity, false, null, parentCategory))
                {
                    categroyIdentity.Id = categoryReader.GetCategoryId(categoryName, parentCategory);
                }
                else
                {
                    categroyIdentity = CreateNewCategoryforUpgrade(categoryName, categoryId, parentCategory, categroyIdentity, lastModifiedResource);
                }
            }
            else
            {
                string categoryGuidId = categoryReader.GetCategoryId(categoryName);
                // Replaces the identity with one carrying the id found by name, with no parent
                // check.
                categroyIdentity = new CategoryIdentity();
                categroyIdentity.Id = categoryGuidId;
                categroyIdentity.Name = categoryName;
            }
            return categroyIdentity;
        }

        private CategoryIdentity CreateNewCategoryforUpgrade(string categoryName, string categoryId, CategoryIdentity parentCategory, CategoryIdentity categroyIdentity, ResourceIdentity lastModifiedResource)
        {
            CategoryWriter categoryWriter = new CategoryWriter();
            Category category = new Category();
            category.Identity = new CategoryIdentity();
            // An empty categoryId gets a fresh GUID; otherwise the legacy folder id is kept, so
            // folder and category ids stay equal.
            if (string.IsNullOrEmpty(categoryId))
            {
                category.Identity.Id = BinaryConverter.GenerateGuid();
            }
            else
            {
                category.Identity.Id = categoryId;
            }
            category.Identity.Name = categoryName;
            category.ParentCategory = parentCategory;
            category.ResourceAccessList = new ResourceAccessCollection();
            // The access entry sets only the resource id; its access and permission types keep
            // their default values.
            ResourceIdentity everyOneResource = new ResourceIdentity();
            everyOneResource.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ResourceAccess everyoneResourceAccess = new ResourceAccess();
            everyoneResourceAccess.ResourceIdentity = everyOneResource;
            category.ResourceAccessList.Add(everyoneResourceAccess);
            // lastModifiedResource is dereferenced here, so it must not be null.
            category.LastModifiedUser = lastModifiedResource.Id;
            category.LastModifiedUserName = lastModifiedResource.Name;
            // The writer's returned identity replaces the incoming categroyIdentity parameter,
            // which is otherwise unused.
            categroyIdentity = categoryWriter.AddCategory(category, false);
            return categroyIdentity;
        }

        private void GetNavigaionMenus(bool exportNavigation, ExportedFormInfo exportedFormInfo)
        {
            if (exportNavigation)
            {
                // Fetches the menus whose ids were collected in the shared
                // navigationMenuIdsCollection field.
                formInfo.NavigationMenus = serverRepository.GetNavigationMenuToExport(navigationMenuIdsCollection);
                // IncludeNavigation is true only when at least one menu was returned.
                formInfo.IncludeNavigation = formInfo.NavigationMenus.Count > 0;
                if (formInfo.NavigationMenus.Count > 0)
                {
                    foreach (NavigationMenu menu in formInfo.NavigationMenus)
                    {
                        // Top-level tree nodes are not passed to GetNodeImage themselves; only
                        // their child nodes and all deeper descendants have their images
                        // collected.
                        foreach (treenode node in menu.NavigationData.treenode)
                        {
                            foreach (treenode item in node.nodes)
                            {
                                GetNodeImage(item, exportedFormInfo);
                            }
                        }
                    }
                }
            }
        }

        private void GetNodeImage(treenode item, ExportedFormInfo exportedFormInfo)
        {
            if (!string.IsNullOrEmpty(item.image))
            {
                // Images loaded from the store are listed as assets, and other images as paths.
                // AddUniqueString keeps each image string once per list, even when several nodes
                // share it.
                if (item.LoadImageFromStore)
                {
                    exportedFormInfo.ImageAssetsCollection.AddUniqueString(item.image);
                }
                else
                {
                    exportedFormInfo.ImagePathCollection.AddUniqueString(item.image);
                }
            }
            // Recurses depth-first, so images at every level below the starting node are
            // collected.
            foreach (treenode childItem in item.nodes)
            {
                GetNodeImage(childItem, exportedFormInfo);
            }
        }
    }
}
