/*
 * Writes the contents of an imported package to the server: assets, work allocation rules,
 * localisation strings, images, document templates and skins. Each writer records new or modified
 * items in the RollbackLog only when the global AllowSolutionRollback setting is on and a log was
 * passed; the log is passed by ref so every step of an import adds to the same object. Images and
 * document templates are unpacked from the package bytes into Asset objects and then saved through
 * SaveAsserts with a null log. Most failures are turned into error objects and returned instead of
 * being thrown.
 */
namespace DalsaTix.Core.ImportExport
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Assets;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Server;

    #endregion Using Directives

    /// <summary>
    /// Import export helper class
    /// </summary>
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Save assets
        /// </summary>
        /// <param name="assets">assets collection</param>
        /// <param name="overwrite">whether to overwrite</param>
        /// <param name="rollbackLog">rolback log object</param>
        /// <returns>updated asset collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", 
            MessageId = "2#", Justification = "Required to pass rollbackLog as ref parameter.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", 
            MessageId = "2", Justification = "Need not validate rollbackLog in this method as it can be null.")]
        public AssetCollection SaveAsserts(AssetCollection assets, bool overwrite, ref RollbackLog rollbackLog) {
            // Read once and used twice: it is passed to UpdateAsset and it decides whether the
            // rollback log is written.
            bool allowSolReloadback = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            // Ids are generated on the incoming collection before anything is written. The
            // rollback call below receives both this collection and the one AddAssets returns.
            this.GenerateAssetIds(assets);
            var assetWriter = new AssetWriter();
            AssetCollection newAssets = assetWriter.AddAssets(assets, true);
            // Both conditions must hold. The image and template importers pass a null log, so
            // nothing is recorded for them even when rollback is enabled.
            if (allowSolReloadback && rollbackLog != null) {
                //Add to rollbacklog
                rollbackLog.AddOnlyNewlyAddedAssetToNewItems(assets, newAssets);
            }
            // With overwrite set, every asset in the collection returned by AddAssets is passed to
            // UpdateAsset. Without it, that collection is returned unchanged.
            if (overwrite) {
                foreach (Asset item in newAssets) {
                    // The asset returned by UpdateAsset, not the input item, is what gets recorded
                    // as modified.
                    Asset asset = assetWriter.UpdateAsset(item, true, allowSolReloadback);
                    if (allowSolReloadback && rollbackLog != null) {
                        bool alreadyAvailable = false;
                        // An asset that is already in NewItems is not logged again as modified. A
                        // rollback deletes it, so restoring a modified copy would conflict.
                        if (rollbackLog.NewItems != null) {
                            //Dont add to modified item instead it will be deleted in case of rollback.
                            alreadyAvailable = rollbackLog.NewItems.DoesAssetAlreadyExist(item.Identity);
                        }

                        if (!alreadyAvailable) {
                            //Add to rollbacklog
                            rollbackLog.InitializeModifiedItems();
                            // Only these six asset types are logged as modified. Assets of any
                            // other type are still updated but leave no entry in ModifiedItems.
                            switch (item.Identity.AssetType) {
                                case AssetType.DocumentTemplates:
                                    rollbackLog.ModifiedItems.AddUniqueDocumentTemplates(asset);
                                    break;
                                case AssetType.MiscellaneousFile:
                                    rollbackLog.ModifiedItems.AddUniqueMiscellaneousFile(asset);
                                    break;
                                case AssetType.DotNetdll:
                                    rollbackLog.ModifiedItems.AddUniqueDotNetAssembly(asset);
                                    break;
                                case AssetType.Image:
                                    rollbackLog.ModifiedItems.AddUniqueImage(asset);
                                    break;
                                case AssetType.CustomPage:
                                    rollbackLog.ModifiedItems.AddUniqueCustomPage(asset);
                                    break;
                                case AssetType.CSSFile:
                                    rollbackLog.ModifiedItems.AddUniqueStyleSheet(asset);
                                    break;
                            }
                        }
                    }
                }

                // After an overwrite the caller gets an empty collection, not the assets that were
                // updated.
                newAssets = new AssetCollection();
            }

            return newAssets;
        }

        /// <summary>
        /// Save work allocation rule
        /// </summary>
        /// <param name="workAllocationRuleEntity">Work allocation rule object</param>
        /// <param name="overwrite">whether to overwrite</param>
        /// <param name="rollbackLog">rollbackLog object</param>
        /// <returns>error if any</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", 
            MessageId = "2#", Justification = "It is required to pass rollback log as ref parameter.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public WorkAllocationRuleImportError SaveWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool overwrite, 
            ref RollbackLog rollbackLog) {
            // Stays null when the rule is saved or updated, and also when the entity is null,
            // because then nothing in the try block runs.
            WorkAllocationRuleImportError error = null;
            var serverWriter = new ServerWriter();
            try {
                if (workAllocationRuleEntity != null) {
                    var categoryReader = new CategoryReader();
                    CategoryIdentity categoryIdentity = new CategoryIdentity();
                    categoryIdentity.Id = workAllocationRuleEntity.CategoryID;
                    // A rule whose category cannot be found is moved to the fixed category id
                    // below before it is saved, so the insert never refers to a missing category.
                    var isCategoryExists = categoryReader.GetCategoryDetails(categoryIdentity);
                    if (isCategoryExists == null) {
                        workAllocationRuleEntity.CategoryID = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    var serverReader = new ServerReader();
                    // The existence check uses the rule's identity. When it reports an existing
                    // rule, the user exception thrown below is caught by this method's own catch
                    // block.
                    if (!serverReader.DoesWorkAllocationRuleExist(workAllocationRuleEntity.Identity)) {
                        serverWriter.AddWorkAllocationRule(workAllocationRuleEntity, true);

                        // Only an inserted rule is logged as a new item. A rule updated in the
                        // catch block is logged as modified.
                        if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null) {
                            //Add to rollbacklog
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueWorkAllocationRule(workAllocationRuleEntity.Identity);
                        }
                    } else {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WorkAllocationRuleAlreadyExit, null, workAllocationRuleEntity.Identity.Name);
                    }
                }
            } catch (UserException userException) {
                // A rule whose id already exists fails the insert with DuplicateWorkAllocationRule;
                // with overwrite set it is updated. A name held by another rule gives
                // WorkAllocationRuleAlreadyExit, which takes the error branch.
                if (userException.ErrorCode == ErrorCode.DuplicateWorkAllocationRule && overwrite) {
                    if (overwrite) {
                        // The entity returned by the update is the one stored in ModifiedItems.
                        WorkAllocationRuleEntity currentWorkAllocationRuleEntity = serverWriter.UpdateWorkAllocationRule(workAllocationRuleEntity, false, true);

                        if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null) {
                            //Add to rollbacklog
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueWorkAllocationRule(currentWorkAllocationRuleEntity);
                        }
                    }
                } else if (userException.ErrorCode == ErrorCode.WorkAllocationRuleAlreadyExit) {
                    // The error carries the exception message and the rule's identity, so the
                    // caller can report which rule was rejected.
                    error = new WorkAllocationRuleImportError();
                    error.Error = userException.Message;
                    error.WorkAllocationRuleIdentity = workAllocationRuleEntity.Identity;
                } else {
                    // This rethrow leaves the method: a sibling catch clause does not handle an
                    // exception thrown from a catch block. It covers DuplicateWorkAllocationRule
                    // without overwrite and any other user error code. An exception raised by the
                    // update above also propagates.
                    throw;
                }
            } catch (Exception exception) {
                // Any exception that is not a UserException is turned into an error object. The
                // entity cannot be null here, because the try block only does work for a non-null
                // entity.
                error = new WorkAllocationRuleImportError();
                error.Error = exception.Message;
                error.WorkAllocationRuleIdentity = workAllocationRuleEntity.Identity;
            }
            return error;
        }

        /// <summary>
        /// Import localisation strings
        /// </summary>
        /// <param name="resource">resource</param>
        /// <param name="localisationstringsToImport">localisation strings</param>
        /// <param name="overwrite">whether to overwrite</param>
        /// <param name="autoReleaseForms">autoReleaseForms</param>
        /// <param name="rollbackLog">rollbackLog</param>
        /// <param name="isSpaPackage">whether spa package</param>
        /// <param name="localisationIds">Localisation ids</param>
        /// <returns>execution result</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference",
            MessageId = "4#", Justification = "Required to pass rollbackLog as ref parameter.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "required")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisationstrings", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        public LocalisationStringsImportErrorCollection InternalImportLocalisationStrings(ResourceIdentity resource, ExportedLocalisationStringsCollection localisationstringsToImport, bool overwrite, bool autoReleaseForms, ref RollbackLog rollbackLog, bool isSpaPackage = false, SpaPackageItemImportOptionsCollection<LocalisationIdentity> localisationIds = null) {
            // Returned even when nothing failed, so an empty collection means every processed file
            // was saved.
            LocalisationStringsImportErrorCollection localisationstringsImportErrorCollection =
                new LocalisationStringsImportErrorCollection();
            var serverWriter = new ServerWriter();
            if (localisationstringsToImport != null) {
                foreach (var localisationstrings in localisationstringsToImport) {
                    try {
                        // The file name is read as id_version_language. For example,
                        // "folder/abc_1.5_en.xml" gives id "abc", version 1.5 and language "en". A
                        // name with fewer than three parts throws inside the try and becomes an
                        // error entry.
                        string[] pieces = localisationstrings.FileName.Split('_');

                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        localisationIdentity.Id = pieces[0];

                        // Drops any path before the last slash, so only the final segment is used
                        // as the id.
                        if (pieces[0].Contains("/")) {
                            localisationIdentity.Id = pieces[0].Substring(pieces[0].LastIndexOf('/') + 1);
                        }

                        // In a SPA package, only ids listed in localisationIds are imported; a
                        // null list skips every file. This filter runs before the version is
                        // parsed, so a skipped file with a malformed version raises no error.
                        if (!isSpaPackage || (localisationIds != null && localisationIds.Find(x => x.Identity.Id == localisationIdentity.Id) != null)) {

                            // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever
                            // the server culture. Text that is not a number throws and is reported
                            // as an error.
                            localisationIdentity.Version = Convert.ToDouble(pieces[1], CultureInfo.InvariantCulture);
                            localisationIdentity.Language = pieces[2];

                            // Cuts the language at its first dot, which removes a file extension
                            // such as ".xml".
                            if (pieces[2].Contains(".")) {
                                localisationIdentity.Language = pieces[2].Substring(0, pieces[2].IndexOf('.'));
                            }

                            // OwnerType is set to Server before SetOwnerTypeForLocalisation is
                            // called on the identity.
                            localisationIdentity.OwnerType = OwnerType.Server;

                            XmlData xmlData = new XmlData(localisationstrings.Xml);
                            SetOwnerTypeForLocalisation(localisationIdentity);
                            // If the save throws, the rollback entry below is skipped and the loop
                            // moves on to the next file.
                            serverWriter.SaveLocalisationStringsForImport(resource, localisationIdentity, xmlData.Xml, overwrite, autoReleaseForms);

                            if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null) {
                                //Add to rollbacklog
                                rollbackLog.InitializeNewItems();
                                rollbackLog.NewItems.AddUniqueLocalization(localisationIdentity);
                            }
                        }
                    } catch (Exception ex) {
                        // The error records only the exception message and not which file failed.
                        // Callers can tell how many files failed but not which ones.
                        LocalisationStringsImportError importError = new LocalisationStringsImportError();
                        importError.Error = ex.Message;
                        localisationstringsImportErrorCollection.Add(importError);
                    }
                }
            }
            return localisationstringsImportErrorCollection;
        }

        /// <summary>
        /// Import images from package
        /// </summary>
        /// <param name="packageData">package data</param>
        /// <param name="assets">assets</param>
        /// <param name="isSpaPackage">whether spa package</param>
        /// <param name="isOverwrite">whether overwrite</param>
        /// <returns>error if any</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportImagesFromPackage(byte[] packageData, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false, bool isOverwrite = true) {
            var newAssets = new AssetCollection();
            // The package bytes are wrapped in a memory stream that is disposed once the images
            // have been read and saved.
            using (System.IO.Stream readStream = new System.IO.MemoryStream(packageData)) {
                var serverReader = new ServerReader();
                var imageFiles = serverReader.GetFormImagesFromPackage(readStream);
                if (imageFiles != null && imageFiles.Count > 0) {
                    var prefixText = "/Images/";
                    ImagesInfo imagesInfo = null;
                    AssetCollection imageAssets = new AssetCollection();
                    // When no ImagesInfo.xml entry exists, FirstOrDefault returns a default pair
                    // whose Value is null, so the info file is simply not used. The key is
                    // compared without regard to case.
                    var imageInfoData = imageFiles.FirstOrDefault(x => string.Compare(x.Key, prefixText + "ImagesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);

                    if (imageInfoData.Value != null) {
                        // The info file is decoded as UTF-8, so non-ASCII characters in it
                        // survive the conversion.
                        imagesInfo = (ImagesInfo)XmlConverter.ConvertFromXml(System.Text.Encoding.UTF8.GetString(imageInfoData.Value), typeof(ImagesInfo));
                    }

                    foreach (var data in imageFiles) {
                        if (string.Compare(data.Key, prefixText + "ImagesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0) {
                            // In a SPA package, an image is kept only if its key ends with the
                            // name of one of the requested assets, compared without regard to
                            // case. A null asset list keeps nothing.
                            if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name, StringComparison.OrdinalIgnoreCase)) != null)) {
                                var asset = new Asset();
                                // The name is the key without the folder prefix, with "$&!" turned
                                // back into a space. For example, "/Images/My$&!Logo.png" becomes
                                // "My Logo.png".
                                asset.Identity.Name = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");
                                asset.Identity.AssetType = AssetType.Image;
                                asset.AssetData = data.Value;
                                // Images not listed in the info file get this fixed category id.
                                asset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                if (imagesInfo != null) {
                                    // When the info file lists an image with the same name, its
                                    // stored identity and category replace the ones built above.
                                    // This lets the save target the existing asset.
                                    AssetSummary assetSummary = imagesInfo.ImageAssetsFromStore.Find(x => string.Compare(x.Identity.Name, asset.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                                    if (assetSummary != null) {
                                        asset.Identity = assetSummary.Identity;
                                        asset.Category = assetSummary.Category;
                                    }
                                }

                                imageAssets.Add(asset);
                            }
                        }
                    }

                    // A null log means this import records no rollback entries.
                    RollbackLog rollbackLog = null;
                    // With isOverwrite true, which is the default, SaveAsserts returns an empty
                    // collection. A package with no images also returns an empty collection.
                    newAssets = this.SaveAsserts(imageAssets, isOverwrite, ref rollbackLog);
                }
            }

            return newAssets;
        }

        /// <summary>
        /// Import document templates
        /// </summary>
        /// <param name="packageData">package data</param>
        /// <param name="assets">assets</param>
        /// <param name="isSpaPackage">whether spa package</param>
        /// <param name="isOverwrite">whether overwrite</param>
        /// <returns>error if any</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public AssetCollection ImportDocumentTemplates(byte[] packageData, SpaPackageItemImportOptionsCollection<AssetIdentity> assets = null, bool isSpaPackage = false, bool isOverwrite = true) {
            // Returned empty when the package holds no template files.
            AssetCollection newAssets = new AssetCollection();
            using (System.IO.Stream readStream = new System.IO.MemoryStream(packageData)) {
                var serverReader = new ServerReader();
                var templateFiles = serverReader.GetDocumentTemplatesFromPackage(readStream);
                TemplateInfo templateInfo = null;
                var prefixText = "/DocumentTemplates/";
                // Templates use their own prefix and info file name. The info file is decoded as
                // ASCII, unlike the images info file.
                var templateInfoData = templateFiles.FirstOrDefault(x => string.Compare(x.Key, prefixText + "DocumentTemplatesInfo.xml", StringComparison.OrdinalIgnoreCase) == 0);

                if (templateInfoData.Value != null) {
                    templateInfo = (TemplateInfo)XmlConverter.ConvertFromXml(System.Text.Encoding.ASCII.GetString(templateInfoData.Value), typeof(TemplateInfo));
                }

                // Only this check guards the loop. The info lookup above already ran on the
                // collection.
                if (templateFiles != null && templateFiles.Count > 0) {
                    AssetCollection templates = new AssetCollection();
                    foreach (var data in templateFiles) {
                        if (string.Compare(data.Key, prefixText + "DocumentTemplatesInfo.xml", StringComparison.OrdinalIgnoreCase) != 0) {
                            // This is the same suffix-based SPA filter that the image import uses.
                            if (!isSpaPackage || (assets != null && assets.Find(x => data.Key.EndsWith(x.Identity.Name, StringComparison.OrdinalIgnoreCase)) != null)) {
                                var asset = new Asset();
                                asset.Identity.Name = data.Key.Replace(prefixText, string.Empty).Replace("$&!", " ");

                                asset.Identity.AssetType = AssetType.DocumentTemplates;
                                // The type is overwritten right away. When the info file lists
                                // this template it is replaced by the stored identity; otherwise
                                // it is reset to DocumentTemplates below.
                                asset.Identity.AssetType = AssetType.DotNetdll;
                                // Matching is by name, without regard to case. A match also copies
                                // the stored description, which the image import does not.
                                AssetSummary assetSummary = templateInfo != null ? templateInfo.DocumentTemplates.Find(x => string.Compare(x.Identity.Name, asset.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0) : null;
                                if (assetSummary != null) {
                                    asset.Identity = assetSummary.Identity;
                                    asset.Description = assetSummary.Description;
                                    asset.Category = assetSummary.Category;
                                } else {
                                    asset.Identity.AssetType = AssetType.DocumentTemplates;
                                    // An unlisted template gets the fixed category id and keeps
                                    // the DocumentTemplates type set on the line above.
                                    asset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                }

                                // The file bytes become the asset content whether or not the info
                                // file listed the template.
                                asset.AssetData = data.Value;
                                templates.Add(asset);
                            }
                        }
                    }

                    // No rollback log is passed, so document templates imported here are never
                    // rolled back by this path.
                    RollbackLog rollbackLog = null;
                    newAssets = this.SaveAsserts(templates, isOverwrite, ref rollbackLog);
                }
            }

            return newAssets;
        }

        /// <summary>
        /// Import skins
        /// </summary>
        /// <param name="skins">skins</param>
        /// <param name="importErrorCollection">import error collection</param>
        /// <param name="rollbackLog">rollback log</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", 
            MessageId = "2#", Justification = "Required to pass rollbackLog as ref parameter.")]
        public void ImportSkins(ExportedProcessCollection skins, ProcessImportErrorCollection importErrorCollection, 
            ref RollbackLog rollbackLog) {
            // A null skins collection imports nothing and adds nothing to the error collection.
            if (skins != null) {
                foreach (var skin in skins) {
                    ProcessImportError importError = new ProcessImportError();
                    // All skins share the same ref rollback log, so each import adds its entries
                    // to the caller's log.
                    importError = InternalImportSkin(skin, ref rollbackLog);
                    // Skins are still imported when the error collection is null; their results
                    // are simply not kept.
                    if (null != importErrorCollection) {
                        importErrorCollection.Add(importError);
                    }
                }
            }
        }
    }
}
