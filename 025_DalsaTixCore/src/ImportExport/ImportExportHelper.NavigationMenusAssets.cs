/*
 * Imports navigation menus and packaged binary assets into the server repository, and adjusts
 * imported forms for older product versions. ImportNavigationMenus matches each incoming menu to
 * existing menus, first by Id and then by Name. It updates or adds the menu through the server
 * repository and records the prior or new item in the rollback log when solution rollback is
 * allowed. The four asset importers share one shape: read a path-to-bytes dictionary from the
 * package, parse the optional info XML entry, build an Asset for every other entry (only chosen
 * entries for SPA packages) and pass the batch to SaveAsserts. The form helpers validate their
 * arguments and recurse into the mobile and tablet forms.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using DalsaTix.Scripting;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Transactions;

namespace DalsaTix.Core.ImportExport
{
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Looks up an existing identity by exact, case-sensitive Name. Returns true when one is
        /// found whose Id is empty or equal to resourceId. Returns false when existingIds is null,
        /// no name matches, or the found Id differs. For example, an existing entry named "Orders"
        /// with Id "A" gives true for resourceId "A" and false for "B". Any match also has
        /// AutomaticallyPopulate cleared on the shared identity, whatever the result.
        /// </summary>
        public bool IsExistingResourceIdDifferent(ResourceIdentityCollection existingIds, string resourceId, string resourceName)
        {
            bool isResourceIdDifferent = false;

            if (existingIds != null)
            {
                var resourceIdentity = existingIds.Find(Identity =>
                {
                    return Identity.Name == resourceName;
                });

                if (resourceIdentity != null)
                {
                    resourceIdentity.AutomaticallyPopulate = false; // We are setting this to false to ensure same resource is not created twice
                    if (!string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        if (resourceIdentity.Id == resourceId)
                        {
                            isResourceIdDifferent = true;
                        }
                        else
                        {
                            isResourceIdDifferent = false;
                        }
                    }
                    else
                    {
                        isResourceIdDifferent = true;
                    }
                }
            }

            return isResourceIdDifferent;
        }

        /// <summary>
        /// Processes the incoming menus one at a time and returns the per-menu errors collected
        /// during an SPA import. When importNavigationMenu is false, or the collection is null or
        /// empty, nothing is touched and an empty result is returned. Each menu goes through at
        /// most one of three paths: an update of a menu with the same Id, an update (or add)
        /// against a menu with the same Name, or a plain add.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public ProcessImportItemValidationData ImportNavigationMenus(bool importNavigationMenu, NavigationMenuCollection navigationMenus, ResourceIdentity resource, FormIdentityCollection formIdentityCollection, bool overwrite, bool isSpaPackageImport, SpaPackageImportResult spaPackageImportResult)
        {
            var processImportItemValidationData = new ProcessImportItemValidationData();
            if (importNavigationMenu)
            {
                IServerRepository repository = RepositoryFactory.CreateServerRepository();
                // The existing list is read once, before the loop, so menus added earlier in this
                // loop are not seen by later Id or Name lookups.
                NavigationMenuIdentityCollection existingNavigationMenuItems = repository.GetNavigationMenusForImport();
                // With no import result there is no log, so no rollback entries are written even
                // when the server setting allows rollback.
                RollbackLog rollbackLog = spaPackageImportResult?.RollbackLog;
                bool rollbackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
                bool isNavigationToAdd = false;

                if (navigationMenus != null && navigationMenus.Count > 0)
                {
                    foreach (NavigationMenu menu in navigationMenus)
                    {
                        try
                        {
                            UpdateNavigationImagesLoadFromStore(menu);
                            menu.LastModifiedUser = resource;
                            // Reset for every menu, so the outcome of one menu never carries over
                            // to the next.
                            isNavigationToAdd = true; // First Assume
                            var idOrName = existingNavigationMenuItems.Where(navItem => navItem.Id == menu.Identity.Id).FirstOrDefault();
                            if (idOrName != null)
                            {
                                isNavigationToAdd = false;
                                // An Id match in an SPA import without overwrite skips the menu
                                // entirely: it is neither updated nor added, because
                                // isNavigationToAdd is already false.
                                if (overwrite || !isSpaPackageImport)
                                {
                                    // The old menu is read before UpdateNavigationMenu runs, so
                                    // the rollback entry keeps the state the menu had before this
                                    // import.
                                    var existingOldNavigationMenu = repository.GetNavigationMenu(idOrName, false);
                                    var oldNavigation = existingOldNavigationMenu;
                                    var newNavigation = menu;
                                    // An empty string is passed here, where the name-match path
                                    // below passes the Id to update with.
                                    repository.UpdateNavigationMenu(menu, string.Empty, formIdentityCollection, true);

                                    // Rollback older data
                                    if (rollbackEnabled && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        rollbackLog.ModifiedItems.AddUniqueNavigationMenu(oldNavigation);
                                    }
                                }
                            }

                            if (isNavigationToAdd)
                            {
                                // Runs only when no Id matched. The Name comparison is ordinal and
                                // case-sensitive.
                                idOrName = existingNavigationMenuItems.Where(navItem => navItem.Name == menu.Identity.Name).FirstOrDefault();

                                // Try finding in Name and incomming data is not having Id, means new Id will be generated against incomming record
                                if (idOrName != null)
                                {
                                    isNavigationToAdd = false;
                                    var oldNavigation = repository.GetNavigationMenu(idOrName, false);
                                    bool overwriteMenu = overwrite;
                                    // If the same-named menu is in another category, the incoming
                                    // menu is added as a new one. Setting overwriteMenu to false
                                    // afterwards stops the update below for SPA imports. The
                                    // false value applies to this menu only.
                                    if (!string.Equals(oldNavigation.Category.Id, menu.Category.Id, StringComparison.OrdinalIgnoreCase))
                                    {
                                        repository.AddNavigationMenu(menu, formIdentityCollection, true);
                                        overwriteMenu = false;
                                    }

                                    // For a non-SPA import this condition is true regardless of
                                    // overwriteMenu, so the update also runs after the
                                    // category-mismatch add above.
                                    if (overwriteMenu || !isSpaPackageImport)
                                    {
                                        var oldNavigationMenu = oldNavigation;
                                        string idToUpdateWith = menu.Identity.Id;
                                        var navigation = oldNavigation;
                                        // When the incoming menu has no Id, a new GUID is
                                        // generated. It is written to menu.Identity before that
                                        // identity is swapped for idOrName below.
                                        if (String.IsNullOrEmpty(menu.Identity.Id))
                                        {
                                            string newMenuId = BinaryConverter.GenerateGuid();
                                            menu.Identity.Id = newMenuId;
                                            idToUpdateWith = newMenuId;
                                        }

                                        // navigation and menu are the same object, so menu's
                                        // identity becomes the existing one, and the Id to apply
                                        // travels separately in idToUpdateWith. Example: existing
                                        // {Id "X", Name "Main"} and incoming {Id empty, Name
                                        // "Main"}. A new GUID G is written to menu.Identity.Id,
                                        // then menu.Identity is replaced by X's identity, and
                                        // UpdateNavigationMenu receives G.
                                        navigation = menu;
                                        navigation.Identity = idOrName;

                                        repository.UpdateNavigationMenu(navigation, idToUpdateWith, formIdentityCollection, true);

                                        // Rollback older data
                                        if (rollbackEnabled && rollbackLog != null)
                                        {
                                            rollbackLog.InitializeModifiedItems();
                                            rollbackLog.ModifiedItems.AddUniqueNavigationMenu(oldNavigationMenu);
                                        }

                                        // Forms that refer to the old identity are repointed to
                                        // idToUpdateWith after the menu update.
                                        UpdteNavigationIdForExistingForms(idOrName, idToUpdateWith, resource);
                                    }
                                }
                            }

                            if (isNavigationToAdd)
                            {
                                // New menus are logged by identity in NewItems, while updated
                                // menus are logged in ModifiedItems with their full prior content.
                                repository.AddNavigationMenu(menu, formIdentityCollection, true);
                                if (rollbackEnabled && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniqueNavigationMenu(menu.Identity);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Errors are handled per menu. An SPA import records the failure and
                            // continues with the next menu. Any other import rethrows, which stops
                            // the remaining menus and leaves earlier menus saved. If the identity
                            // was already swapped, the recorded Id and Name are those of the
                            // existing menu.
                            if (isSpaPackageImport)
                            {
                                ImportErrorDetails error = new ImportErrorDetails();
                                error.Id = menu.Identity.Id;
                                error.Name = menu.Identity.Name;
                                error.Error = ex.Message;
                                processImportItemValidationData.ImportErrorDetailsCollection.Add(error);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Builds FormImage assets from the package's image entries and saves them through
        /// SaveAsserts. Returns an empty collection when the package has no image entries.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportImagesFromPackageStream(Stream packageData, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false, bool isOverwrite = true, RollbackLog rollbackLog = null)
        {
            AssetCollection imageAssets = new AssetCollection();
            ServerReader serverReader = new ServerReader();

            Dictionary<string, byte[]> images = serverReader.GetFormImagesFromPackage(packageData);

            if (images != null && images.Count > 0)
            {
                const string prefixText = "/Images/";
                ImagesInfo imagesInfo = null;
                AssetCollection tempAssets = new AssetCollection();
                // FirstOrDefault on a dictionary yields a default pair with a null Value when no
                // entry matches, so absence is tested on Value. The info entry name is compared
                // case-insensitively.
                var imagesInfoXml = images.FirstOrDefault(x => string.Compare(x.Key, prefixText + "ImagesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);
                if (imagesInfoXml.Value != null)
                {
                    // The metadata XML is decoded as UTF-8, so non-ASCII characters in it are
                    // kept.
                    imagesInfo = (ImagesInfo)XmlConverter.ConvertFromXml(Encoding.UTF8.GetString(imagesInfoXml.Value), typeof(ImagesInfo));
                }

                foreach (var data in images)
                {
                    if (string.Compare(data.Key, prefixText + "ImagesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // A non-SPA import takes every entry. An SPA import takes only entries
                        // whose key ends with a chosen asset name, with that name's spaces written
                        // as "$&!"; a null selection takes none. Example: the chosen name "My
                        // Logo.png" becomes "My$&!Logo.png" and matches the key
                        // "/Images/My$&!Logo.png".
                        if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name.Replace(" ", "$&!"), StringComparison.OrdinalIgnoreCase)) != null))
                        {
                            // The Name included may have leading / or /Images/ (as is typical with an SPA package with a bundled asset.
                            // But it could be a new format as well (such that Name is not prefixed with /Images/
                            var asset = new Asset();
                            // The "/Images/" prefix is removed wherever it appears and "$&!" is
                            // turned back into spaces, so "/Images/My$&!Logo.png" becomes "My
                            // Logo.png". Keys without the prefix keep their leading part
                            // unchanged.
                            asset.Identity.Name = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");
                            asset.Identity.AssetType = AssetType.FormImage;
                            asset.AssetData = data.Value;
                            // Fixed default category, kept only when the info XML does not list
                            // this image.
                            asset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";

                            if (imagesInfo != null)
                            {
                                // A case-insensitive name match in the info XML replaces the whole
                                // Identity and Category. The Identity's asset type then comes from
                                // the info entry.
                                var image = imagesInfo.ImageAssetsFromStore.Find(x => string.Compare(x.Identity.Name, asset.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                                if (image != null)
                                {
                                    asset.Identity = image.Identity;
                                    asset.Category = image.Category;
                                }
                            }

                            tempAssets.Add(asset);
                        }
                    }
                }

                // This importer passes the caller's rollback log to SaveAsserts. The other
                // importers pass a local null log.
                imageAssets = SaveAsserts(tempAssets, isOverwrite, ref rollbackLog);
            }

            return imageAssets;
        }

        /// <summary>
        /// Builds document-template assets from the package and saves them through SaveAsserts. The
        /// info XML, when present, supplies identity, description and category for the templates it
        /// lists.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportDocumentTemplatesFromStream(Stream packageData, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false, bool isOverwrite = true)
        {
            AssetCollection templateAssets = new AssetCollection();
            ServerReader serverReader = new ServerReader();

            Dictionary<string, byte[]> templates = serverReader.GetDocumentTemplatesFromPackage(packageData);
            TemplateInfo templatesInfo = null;

            const string prefixText = "/DocumentTemplates/";
            // A null templates dictionary gives an empty entry here, so no info XML is read.
            var templatesInfoXml = (templates ?? new Dictionary<string, byte[]>()).FirstOrDefault(x => string.Compare(x.Key, prefixText + "DocumentTemplatesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);
            if (templatesInfoXml.Value != null)
            {
                // Decoded as ASCII, so any byte above 0x7F becomes '?' before XML parsing.
                templatesInfo = (TemplateInfo)XmlConverter.ConvertFromXml(Encoding.ASCII.GetString(templatesInfoXml.Value), typeof(TemplateInfo));
            }

            if (templates != null && templates.Count > 0)
            {
                AssetCollection tempAssets = new AssetCollection();
                foreach (var data in templates)
                {
                    if (string.Compare(data.Key, prefixText + "DocumentTemplatesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Unlike the image importer, the chosen name is compared as given, without
                        // turning spaces into "$&!".
                        if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name, StringComparison.OrdinalIgnoreCase)) != null))
                        {
                            var asset = new Asset();
                            asset.Identity.Name = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");
                            asset.Identity.AssetType = AssetType.FormFormat; // set default, will override below in case of repeat imports
                            // This overwrites the FormFormat value set on the line above. When
                            // the info file does not list the template, the else branch sets the
                            // type back to FormFormat.
                            asset.Identity.AssetType = AssetType.DotNetAssembly;

                            var item = templatesInfo != null ? templatesInfo.DocumentTemplates.Find(x => string.Compare(x.Identity.Name, asset.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0) : null;
                            // A listed template takes its Identity, and with it the asset type,
                            // from the info XML. An unlisted template is typed FormFormat and gets
                            // the fixed default category.
                            if (item != null)
                            {
                                asset.Identity = item.Identity;
                                asset.Description = item.Description;
                                asset.Category = item.Category;
                            }
                            else
                            {
                                asset.Identity.AssetType = AssetType.FormFormat;
                                asset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                            }

                            asset.AssetData = data.Value;
                            tempAssets.Add(asset);
                        }
                    }
                }

                // A fresh null log is passed, so template saves are not tied to any caller's
                // rollback log.
                RollbackLog rollbackLog = null;
                templateAssets = SaveAsserts(tempAssets, isOverwrite, ref rollbackLog);
            }

            return templateAssets;
        }

        /// <summary>
        /// Builds .NET assembly assets from the package and saves them through SaveAsserts, using
        /// overwriteReferences as the overwrite flag. Returns an empty collection when the package
        /// has no assembly entries.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportDotNetReferencesFromStream(Stream packageData, bool overwriteReferences, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false)
        {
            AssetCollection dotNetReferences = new AssetCollection();
            ServerReader serverReader = new ServerReader();

            Dictionary<string, byte[]> references = serverReader.GetFormDotNetReferencesFromPackage(packageData);

            if (references != null && references.Count > 0)
            {
                const string prefixText = "/DotNetAssemblies/";
                DotNetAssemblyInfo dotNetInfo = null;
                AssetCollection tempAssets = new AssetCollection();
                var idInfo = references.FirstOrDefault(x => string.Compare(x.Key, prefixText + "DotNetAssembliesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);
                if (idInfo.Value != null)
                {
                    dotNetInfo = (DotNetAssemblyInfo)XmlConverter.ConvertFromXml(Encoding.ASCII.GetString(idInfo.Value), typeof(DotNetAssemblyInfo));
                }

                foreach (var data in references)
                {
                    if (string.Compare(data.Key, prefixText + "DotNetAssembliesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name, StringComparison.OrdinalIgnoreCase)) != null))
                        {
                            var asset = new Asset();
                            // The asset Id is derived from the entry key: the prefix is removed,
                            // "$&!" becomes a space and every ".dll" is removed. For example,
                            // "/DotNetAssemblies/Abc.dll" gives "Abc".
                            string assetId = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");
                            if (!string.IsNullOrEmpty(assetId) && assetId.Contains(".dll"))
                            {
                                assetId = assetId.Replace(".dll", string.Empty);
                            }

                            asset.Identity.AssetType = AssetType.DotNetAssembly;
                            // Matches on Id rather than Name, ignoring case. The Identity set
                            // earlier is then replaced by the info entry's Identity, so the type
                            // assigned just above is overwritten.
                            var assembly = dotNetInfo.Assemblies.Find(x => string.Compare(x.Identity.Id, assetId, StringComparison.OrdinalIgnoreCase) == 0);
                            asset.Identity = assembly.Identity;
                            asset.Description = assembly.Description;
                            asset.AssetData = data.Value;
                            asset.Category = assembly.Category;
                            tempAssets.Add(asset);
                        }
                    }
                }

                // A fresh null log is passed, so assembly saves are not tied to any caller's
                // rollback log.
                RollbackLog rollbackLog = null;
                dotNetReferences = SaveAsserts(tempAssets, overwriteReferences, ref rollbackLog);
            }

            return dotNetReferences;
        }

        /// <summary>
        /// Builds Miscellaneous assets from the package's miscellaneous-file entries and saves them
        /// through SaveAsserts. The info XML is read into the same ImagesInfo type the image
        /// importer uses.
        /// </summary>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportMiscFilesFromStream(Stream packageData, bool overwriteMiscFiles, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false)
        {
            AssetCollection miscFilesAssets = new AssetCollection();
            ServerReader serverReader = new ServerReader();

            Dictionary<string, byte[]> images = serverReader.GetMiscellaneousFilesFromPackage(packageData);

            if (images != null && images.Count > 0)
            {
                const string prefixText = "/MiscellaneousFiles/";
                ImagesInfo imagesInfo = null;
                AssetCollection tempAssets = new AssetCollection();
                var imagesInfoXml = images.FirstOrDefault(x => string.Compare(x.Key, prefixText + "MiscellaneousFilesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);
                if (imagesInfoXml.Value != null)
                {
                    // Decoded as ASCII, so any byte above 0x7F becomes '?' before XML parsing.
                    imagesInfo = (ImagesInfo)XmlConverter.ConvertFromXml(Encoding.ASCII.GetString(imagesInfoXml.Value), typeof(ImagesInfo));
                }

                foreach (var data in images)
                {
                    if (string.Compare(data.Key, prefixText + "MiscellaneousFilesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // As with templates, the chosen names are compared without converting
                        // spaces to "$&!".
                        if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name, StringComparison.OrdinalIgnoreCase)) != null))
                        {
                            // The asset built here is added to tempAssets for SaveAsserts below.
                            var asset = new Asset();
                            asset.Identity.Name = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");
                            asset.Identity.AssetType = AssetType.Miscellaneous;
                            asset.AssetData = data.Value;
                            // Unlike images, no default category is set, so an entry not listed in
                            // the info XML keeps the new Asset's own category.
                            if (imagesInfo != null)
                            {
                                var image = imagesInfo.ImageAssetsFromStore.Find(x => string.Compare(x.Identity.Name, asset.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                                if (image != null)
                                {
                                    asset.Identity = image.Identity;
                                    asset.Category = image.Category;
                                }
                            }

                            tempAssets.Add(asset);
                        }
                    }
                }

                // A fresh null log is passed, so these saves are not tied to any caller's rollback
                // log.
                RollbackLog rollbackLog = null;
                miscFilesAssets = SaveAsserts(tempAssets, overwriteMiscFiles, ref rollbackLog);
            }

            return miscFilesAssets;
        }


        /// <summary>
        /// Method sets the ShowCompleteActivity property for form elements
        /// </summary>
        public void AddShowCompleteActivityDetails(ProductVersionInfo productVersionInfo, Form form, FormBuilder formBuilder)
        {
            // Every argument must be non-null, because each one is validated before use.
            ArgumentValidator.ValidateForNotNull("productVersionInfo", productVersionInfo);
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("formBuilder", formBuilder);

            // Only build 0 with revision below 6 qualifies. For example, Build 0 with Revision 5
            // adds the property, while Revision 6 or Build 1 leaves the form unchanged.
            if (productVersionInfo.Build == 0
                && productVersionInfo.Revision < 6)
            {
                formBuilder.AddShowCompleteActivityProperty(form);
            }
        }

        /// <summary>
        /// Method sets control layout to relative if not set
        /// for forms in which controllayout is not set.        
        /// </summary>
        public bool SetControlLayoutForLowerVersions(Form form)
        {
            // The form is validated on every call, including the recursive calls for the mobile
            // and tablet forms.
            ArgumentValidator.ValidateForNotNull("form", form);
            bool layoutChanged = false;

            // Only Flex-layout forms are changed. Each control and each cell gets Relative, cast
            // to double for controls and to short for cells.
            if (form.FormLayout.Equals(FormLayout.Flex))
            {
                FormControlCollection formControls =  form.GetAllControlsOfForm();
                CellCollection cellControls = form.GetAllCellControlsInForm();

                foreach (FormControl control in formControls)
                {
                    control.ControlLayout = (double)ControlLayout.Relative;
                }

                foreach (Cell cell in cellControls)
                {
                    cell.CellLayout = (short)ControlLayout.Relative;
                }

                layoutChanged = true;
            }

            if (form.MobileForm != null)
            {
                // The |= keeps a true result, so the method reports a change if any of the form,
                // mobile form or tablet form was changed.
                layoutChanged |= SetControlLayoutForLowerVersions(form.MobileForm);
            }

            if (form.TabletForm != null)
            {
                layoutChanged |= SetControlLayoutForLowerVersions(form.TabletForm);
            }

            return layoutChanged;
        }

        /// <summary>
        /// Method regenerates control ids being imported to support forms from 7.8.1
        /// to be imported in 8.1. Including mobile forms and tablet forms.
        /// </summary>
        /// <returns>Method returns true if control ids were renamed otherwise returns false</returns>
        public bool RegenerateControlIds(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // Separate flags for the main, mobile and tablet forms are combined in the return
            // value.
            bool isFormRegenerated = false;
            bool isMobileFormRegenerated = false;
            bool isTabletFormRegenerated = false;

            FormControlCollection formControls = form.GetAllControlsOfForm();

            CellCollection cellControls = form.GetAllCellControlsInForm();

            foreach (FormControl control in formControls)
            {
                // Capture controls keep their existing ids, and all other controls are given new
                // ids against this form.
                if (!IsCaptureControl(control))
                {
                    control.RegenerateControlId(form);
                    isFormRegenerated = true;
                }
            }           

            foreach (Cell cell in cellControls)
            {
                // Each cell Id is replaced through the form's mapping. The form counts as
                // regenerated whenever it has at least one cell.
                cell.Id = form.GenerateNewIdAndUpdateStringMapping(cell.Id);
                isFormRegenerated = true;
            }

            // Toolbar buttons are regenerated only when the navigation view and its toolbars
            // exist. Buttons do not set isFormRegenerated, so a form whose only changes are
            // buttons returns false.
            if (form.NavigationView != null && form.NavigationView.ToolBars != null)
            {
                foreach (TouchToolBar toolBar in form.NavigationView.ToolBars)
                {
                    foreach (TouchButtonControl button in toolBar.Buttons)
                    {
                        ((FormControl)button).RegenerateControlId(form);
                    }
                }
            }

            if (form.MobileForm != null)
            {
                isMobileFormRegenerated = RegenerateControlIds(form.MobileForm);
            }

            if (form.TabletForm != null)
            {
                isTabletFormRegenerated = RegenerateControlIds(form.TabletForm);
            }

            // True if the main, mobile or tablet form had any control or cell id regenerated.
            return isFormRegenerated || isMobileFormRegenerated || isTabletFormRegenerated;
        }
    }
}
