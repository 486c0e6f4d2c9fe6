/*
 * Builds and reads the package info XML that travels inside package export and import streams, and
 * groups a package's item associations before export. On export, GenerateAndSavePackageInfoXml
 * copies options, summary and association data from a SpaPackage into SpaPackageImportExportData,
 * clears the Name of LastModifiedBy identities held in its list properties, serializes it, stamps
 * a dbversion attribute and writes the XML into the stream through PackageHelper. On import,
 * GetChildPackagesFromImportStream walks nested package references recursively, reading one
 * PackageInfo_{id}.xml per child, and SaveImportedPackage rebuilds a SpaPackage from a summary and
 * saves it through AddOrUpdateSpaPackageData, recording failures in the import result.
 * GetAndUpdatePackageAssociationsOnExport sorts associations by type before
 * GetPackageDataForAssociations resolves them into the package data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.IO;
using System.Xml;
using System.Linq;
using System.Reflection;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tags;
using System.Globalization;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using DalsaTix.Azure.Common;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Integration;
using DalsaTix.Integration.Common.Utilities;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using Galtarix.TaldeRo.Common;
using DalsaTix.Core.Model.Assets;
using Microsoft.CSharp.RuntimeBinder;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Scripting;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    /// <summary>
    /// Performs all the operations for Packages.
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Fills spaPackageImportExportData from spaPackage, serializes it to XML with
        /// databaseVersion attached, and writes the result under fileName and folderName into
        /// streamData. The caller supplies the data object; this method only overwrites its fields,
        /// so any values the copy steps do not touch keep what the caller put there.
        /// </summary>
        private void GenerateAndSavePackageInfoXml(Stream streamData, SpaPackage spaPackage, SpaPackageImportExportData spaPackageImportExportData, string fileName, string folderName, string databaseVersion)
        {
            // With no target data object there is nothing to serialize, so the stream is left
            // untouched.
            if (spaPackageImportExportData == null)
                return;

            // The nine process option flags are copied only when the package carries process
            // export options; otherwise the target keeps its current option values.
            if (spaPackage.Data.ProcessExportOption != null)
            {
                spaPackageImportExportData.ProcessExportOption.GeneralizedExport = spaPackage.Data.ProcessExportOption.GeneralizedExport;
                spaPackageImportExportData.ProcessExportOption.ExportDotNetReferencesWithPath = spaPackage.Data.ProcessExportOption.ExportDotNetReferencesWithPath;
                spaPackageImportExportData.ProcessExportOption.ExportTemplateSkins = spaPackage.Data.ProcessExportOption.ExportTemplateSkins;
                spaPackageImportExportData.ProcessExportOption.ExportExtractionClassificationData = spaPackage.Data.ProcessExportOption.ExportExtractionClassificationData;
                spaPackageImportExportData.ProcessExportOption.ExportResourcesExtensions = spaPackage.Data.ProcessExportOption.ExportResourcesExtensions;
                spaPackageImportExportData.ProcessExportOption.ExportGroupResourceMembers = spaPackage.Data.ProcessExportOption.ExportGroupResourceMembers;
                spaPackageImportExportData.ProcessExportOption.IncludeExportConnectorMappings = spaPackage.Data.ProcessExportOption.IncludeExportConnectorMappings;
                spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeRetentionPolicy = spaPackage.Data.ProcessExportOption.IncludeDocumentTypeRetentionPolicy;
                spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeChunking = spaPackage.Data.ProcessExportOption.IncludeDocumentTypeChunking;
            }

            // The five form export flags follow the same rule: copied only when the package has
            // form export options, left as they are in the target otherwise.
            if (spaPackage.Data.FormExportOptions != null)
            {
                spaPackageImportExportData.FormExportOptions.ExportRoleMembers = spaPackage.Data.FormExportOptions.ExportRoleMembers;
                spaPackageImportExportData.FormExportOptions.ExportSecurityRoles = spaPackage.Data.FormExportOptions.ExportSecurityRoles;
                spaPackageImportExportData.FormExportOptions.ExportSecurityTokens = spaPackage.Data.FormExportOptions.ExportSecurityTokens;
                spaPackageImportExportData.FormExportOptions.ExportWebServices = spaPackage.Data.FormExportOptions.ExportWebServices;
                spaPackageImportExportData.FormExportOptions.ExportGlobalVariables = spaPackage.Data.FormExportOptions.ExportGlobalVariables;
            }

            // Summary fields and the association and inclusion flags are copied as they stand,
            // including the package's own last-modified resource and access tokens, so the XML
            // describes the package as saved.
            spaPackageImportExportData.PackageSummary.SpaPackageIdentity = spaPackage.SpaPackageIdentity;
            spaPackageImportExportData.PackageSummary.LastModifiedDateTime = spaPackage.LastModifiedDateTime;
            spaPackageImportExportData.PackageSummary.LastModifiedResource = spaPackage.LastModifiedResource;
            spaPackageImportExportData.PackageSummary.Description = spaPackage.Description;
            spaPackageImportExportData.PackageSummary.Comments = spaPackage.Comments;
            spaPackageImportExportData.PackageSummary.ResourceAccessTokens = spaPackage.ResourceAccessTokens;
            spaPackageImportExportData.PackageSummary.CategoryIdentity = spaPackage.CategoryIdentity;
            spaPackageImportExportData.PackageSummary.SpaPackageType = spaPackage.SpaPackageType;
            spaPackageImportExportData.ShowProcessAssociations = spaPackage.Data.ShowProcessAssociations;
            spaPackageImportExportData.ShowFormAssociations = spaPackage.Data.ShowFormAssociations;
            spaPackageImportExportData.ShowCategoryAssociations = spaPackage.Data.ShowCategoryAssociations;
            // ProtectAllItems and ProtectedItems are taken from the package's ProtectedItemsData,
            // so that object must be present on spaPackage.Data before this point.
            spaPackageImportExportData.ProtectAllItems = spaPackage.Data.ProtectedItemsData.ProtectAllItems;
            spaPackageImportExportData.ProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems;
            spaPackageImportExportData.IncludeRoleMembers = spaPackage.Data.IncludeRoleMembers;
            spaPackageImportExportData.IncludeDevices = spaPackage.Data.IncludeDevices;
            spaPackageImportExportData.IncludeDeviceProfiles = spaPackage.Data.IncludeDeviceProfiles;
            spaPackageImportExportData.IncludeDeviceSettings = spaPackage.Data.IncludeDeviceSettings;
            // PackageItemAssociations is assigned by reference, so the target shares the package's
            // list rather than holding its own.
            spaPackageImportExportData.PackageItemAssociations = spaPackage.Data.PackageItemAssociations;

            // Reflection pass over every public property of the data type: for each list it finds,
            // every item that has a property named LastModifiedBy gets that identity's Name set to
            // null before serialization, so the XML keeps the identity without its display name.
            foreach (var property in typeof(SpaPackageImportExportData).GetProperties())
            {
                // Only properties whose declared type has generic type arguments are inspected; a
                // generic property whose value is not an IList gives null from the cast below and
                // is skipped.
                if (property.PropertyType.GenericTypeArguments.Count() > 0)
                {
                    var list = property.GetValue(spaPackageImportExportData) as IList;
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            // item.GetType() reads the runtime type, so a LastModifiedBy declared
                            // on a derived item type is also found. The value is assumed to be a
                            // non-null ResourceIdentity.
                            foreach (var itemproperty in item.GetType().GetProperties())
                            {
                                if (itemproperty.Name == "LastModifiedBy")
                                {
                                    (itemproperty.GetValue(item) as ResourceIdentity).Name = null;
                                }
                            }
                        }
                    }
                }
            }

            // The XML is parsed back into a document so an attribute can be added to it without
            // changing the serializer.
            string xml = XmlConverter.ConvertToXml(spaPackageImportExportData);
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // The serialized root is expected to be a SpaPackageImportExportData element; the
            // attribute goes on the first element with that name, so at least one must exist.
            var nodes = doc.GetElementsByTagName("SpaPackageImportExportData");
            var attribute = doc.CreateAttribute("dbversion");
            // databaseVersion is stored as given; a null value produces an attribute with empty
            // content.
            attribute.Value = databaseVersion;
            nodes[0].Attributes.Append(attribute);
            // OuterXml gives the modified document, including the new dbversion attribute, as the
            // text to store.
            xml = doc.OuterXml;
            var packageHelper = new PackageHelper();
            // CreatePackageStreamFromString builds a stream holding the XML as an entry named
            // fileName under folderName, and CopyStream copies that returned stream back into
            // streamData.
            packageHelper.CopyStream(packageHelper.CreatePackageStreamFromString(fileName, xml, streamData, folderName), streamData);
        }

        /// <summary>
        /// Creates a SpaPackage from an imported summary and saves it for the importing resource,
        /// adding an error entry to spaPackageImportResult.Packages when the category check or the
        /// save throws a UserException. Other exception types are not caught here and reach the
        /// caller.
        /// </summary>
        private void SaveImportedPackage(string sessionId, ResourceIdentity resource, SpaPackageImportExportData spaPackageImportExportData, SpaPackageImportResult spaPackageImportResult, PackageDeploymentCollection deployments)
        {
            var spaPackage = new SpaPackage
            {
                SpaPackageIdentity = new SpaPackageIdentity(),
            };

            // The imported identity replaces the one created in the initializer, so the package
            // keeps the Id it had in the exported file.
            spaPackage.SpaPackageIdentity = spaPackageImportExportData.PackageSummary.SpaPackageIdentity;
            spaPackage.Comments = spaPackageImportExportData.PackageSummary.Comments;
            spaPackage.SpaPackageType = spaPackageImportExportData.PackageSummary.SpaPackageType;
            spaPackage.Description = spaPackageImportExportData.PackageSummary.Description;
            // LastModifiedResource is the resource doing the import, not the one recorded in the
            // file.
            spaPackage.LastModifiedResource = resource;
            spaPackage.ResourceAccessTokens = spaPackageImportExportData.PackageSummary.ResourceAccessTokens;

            // A package arriving with a null or empty token list gets a single Allow/View token
            // for the Everyone security group with the fixed Id shown, so it still has at least
            // one access entry after import.
            if (spaPackage.ResourceAccessTokens == null || spaPackage.ResourceAccessTokens.Count() == 0)
            {
                var resourceAccess = new ResourceAccessCollection
                {
                    new ResourceAccess
                    {
                        AccessType = AccessType.Allow,
                        PermissionType = PermissionType.View,
                        ResourceIdentity = new ResourceIdentity()
                        {
                            Id = "7DF43CCDF24611D2804B00104B71BD15",
                            Name = "Everyone",
                            ResourceType = ResourceType.SecurityGroup,
                        },
                    },
                };
                spaPackage.ResourceAccessTokens = resourceAccess;
            }

            var categoryReader = new CategoryReader();

            // The summary must carry a CategoryIdentity; its Id is read without a null check.
            string categoryId = spaPackageImportExportData.PackageSummary.CategoryIdentity.Id;
            // The check and save run only when the category Id is not among the categories in
            // spaPackageImportResult.Categories; when it is listed there, this method neither
            // saves the package nor records an error for it.
            if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
            {
                try
                {
                    // A category that does not exist is turned into a UserException with
                    // InvalidCategoryIdentity so it goes through the same catch as errors raised
                    // by the save.
                    if (!categoryReader.CheckCategoryIdExists(new CategoryIdentity { Id = categoryId }))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCategoryIdentity, null);
                    }

                    // Reached only after the category check passes; a UserException thrown inside
                    // the save is reported below against this package's identity.
                    AddOrUpdateSpaPackageData(sessionId, spaPackage, spaPackageImportExportData, spaPackageImportResult, deployments);
                }
                catch (UserException ex)
                {
                    // Each failure adds one error entry keyed by the package identity to the
                    // result's Packages list, with a single message in its Errors.
                    var spaPackageItemImportError = new SpaPackageItemImportError<SpaPackageIdentity>();
                    spaPackageItemImportError.Identity = spaPackage.SpaPackageIdentity;
                    // The invalid-category code is reported as PackageTemplateDoesNotExist. Any
                    // other UserException from the save is reported with its own message.
                    if (ex.ErrorCode == ErrorCode.InvalidCategoryIdentity)
                    {
                        spaPackageItemImportError.Error = new ImportErrorsInfo();
                        spaPackageItemImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PackageTemplateDoesNotExist)));
                        spaPackageImportResult.Packages.Add(spaPackageItemImportError);
                    }
                    else
                    {
                        spaPackageItemImportError.Error = new ImportErrorsInfo();
                        spaPackageItemImportError.Error.Errors.Add(ex.Message);
                        spaPackageImportResult.Packages.Add(spaPackageItemImportError);
                    }
                }
            }
        }

        /// <summary>
        /// Collects, depth first, the import data of every package reachable through Packages from
        /// packageData, skipping Ids in packagesNotToImport. An Id already in
        /// childPackagesCollection is not read again, which also stops reference cycles: if A lists
        /// B and C and B lists C, C is read once, while reading B, and skipped when A's loop
        /// reaches it.
        /// </summary>
        private void GetChildPackagesFromImportStream(Stream streamData, SpaPackageImportExportData packageData, StringCollection packagesNotToImport, ref BaseCollection<SpaPackageImportExportData> childPackagesCollection)
        {
            foreach (var child in packageData.Packages)
            {
                // The skip test runs against the collection as it grows, so a child added by a
                // deeper call is seen here on later iterations.
                if (packagesNotToImport.FindIndex(i => i == child.Identity.Id) == -1 && childPackagesCollection.FindIndex(x => x.PackageSummary.SpaPackageIdentity.Id == child.Identity.Id) == -1)
                {
                    // Each child's data comes from the entry Packages/PackageInfo_{Id}.xml in the
                    // same stream, for example Packages/PackageInfo_abc.xml for Id abc.
                    var childPackageData = GetPackageImportDataFromStream(streamData, "Packages/" + string.Format(CultureInfo.InvariantCulture, "PackageInfo_{0}.xml", child.Identity.Id));
                    childPackagesCollection.Add(childPackageData);
                    // The recursion runs right after each child is added, so grandchildren appear
                    // in the collection directly after their parent.
                    GetChildPackagesFromImportStream(streamData, childPackageData, packagesNotToImport, ref childPackagesCollection);
                }
            }
        }

        /// <summary>
        /// Groups association Ids by item type: the collection holds at most one SpaPackageItem per
        /// type, created on first use, and each association's Id is appended to it. Example:
        /// associations p1 and p2 of type Process give one Process item with ItemIds [p1, p2].
        /// </summary>
        private void AddOrUpdateSpaPackageItemAssociations(SpaPackageItemCollection spaPackageItemCollection, PackageItemAssociation packageItemAssociation, SpaPackageItemType spaPackageItemType)
        {
            SpaPackageItem spaPackageItem = spaPackageItemCollection.Find(item => item.ItemType == spaPackageItemType);
            bool newcoll = false;
            // No item of this type yet, so a new one is prepared with an empty Id list.
            if (spaPackageItem == null)
            {
                newcoll = true;
                spaPackageItem = new SpaPackageItem();
                spaPackageItem.ItemIds = new StringCollection();
                spaPackageItem.ItemType = spaPackageItemType;
            }
            spaPackageItem.ItemIds.Add(packageItemAssociation.Id);
            // The new item is added to the collection only once its first Id is in place; an
            // existing item is already in the collection and is changed in place.
            if (newcoll)
            {
                spaPackageItemCollection.Add(spaPackageItem);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Moderate class coupling, this is required")]
        private void GetAndUpdatePackageAssociationsOnExport(string sessionId, SpaPackage spaPackage)
        {
            var spaPackageItems = new SpaPackageItemCollection();

            // Process and form associations are always requested here; category associations and
            // role members follow the package's own settings.
            var itemAssociationsOptions = new ItemAssociationsOptions
            {
                ShowProcessAssociations = true,
                ShowFormAssociations = true,
                ShowCategoryAssociations = spaPackage.Data.ShowCategoryAssociations,
                IncludeRoleMembers = spaPackage.Data.IncludeRoleMembers,
            };

            // resetMainItemIds records which path was taken: true when the package already has
            // associations and ClearPackageItemData runs, false when the list is empty and
            // AddAllMainItemsAsAssociatedItems is called instead. The flag is passed on to
            // GetPackageDataForAssociations.
            bool resetMainItemIds = true;
            if (spaPackage.Data.PackageItemAssociations.Count > 0)
            {
                ClearPackageItemData(spaPackage.Data);
            }
            else
            {
                resetMainItemIds = false;
                AddAllMainItemsAsAssociatedItems(spaPackage);
            }

            // The loop walks whatever associations are in the list after the step above.
            // Association types not named in the switch match no case and are ignored.
            foreach (var packageItemAssociation in spaPackage.Data.PackageItemAssociations)
            {
                switch (packageItemAssociation.ItemType)
                {
                    case PackageItemAssociationType.Process:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Process);
                        break;
                    case PackageItemAssociationType.Form:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Form);
                        break;
                    case PackageItemAssociationType.User:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.User);
                        break;
                    case PackageItemAssociationType.Data:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Data);
                        break;
                    case PackageItemAssociationType.BusinessRule:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.BusinessRule);
                        break;
                    case PackageItemAssociationType.Role:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Role);
                        break;
                    case PackageItemAssociationType.Group:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Group);
                        break;
                    case PackageItemAssociationType.Category:
                        // With category associations shown, categories are grouped like other
                        // items; otherwise each category Id is added straight to Categories
                        // through AddUniqueCategory, so repeated Ids add no second entry.
                        if (spaPackage.Data.ShowCategoryAssociations)
                        {
                            AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Category);
                        }
                        else
                        {
                            spaPackage.Data.Categories.AddUniqueCategory(new CategoryIdentity { Id = packageItemAssociation.Id });
                        }

                        break;
                    case PackageItemAssociationType.FormLibrary:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.FormLibrary);
                        break;
                    case PackageItemAssociationType.FormTemplate:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.FormTemplate);
                        break;
                    case PackageItemAssociationType.FormAssembly:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.FormAssembly);
                        break;
                    case PackageItemAssociationType.FormXslTransform:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.FormXslTransform);
                        break;
                    case PackageItemAssociationType.FormLocalizationResource:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.FormLocalizationResource);
                        break;
                    case PackageItemAssociationType.Webservice:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Webservice);
                        break;
                    case PackageItemAssociationType.TemplateSkin:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.TemplateSkin);
                        break;
                    case PackageItemAssociationType.ImageProcessingProfile:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.ImageProcessingProfile);
                        break;
                    case PackageItemAssociationType.MatchingFunctionRule:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.MatchingFunctionRule);
                        break;
                    case PackageItemAssociationType.SmartDocumentType:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.SmartDocumentType);
                        break;
                    case PackageItemAssociationType.ExtractionProfile:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.ExtractionProfile);
                        break;
                    case PackageItemAssociationType.ExtractionGroup:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.ExtractionGroup);
                        break;
                    case PackageItemAssociationType.ClassificationGroup:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.ClassificationGroup);
                        break;
                    case PackageItemAssociationType.Asset:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Asset);
                        break;
                    case PackageItemAssociationType.AuthenticationProviders:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.AuthenticationProviders);
                        break;
                    case PackageItemAssociationType.ExportConnectors:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.ExportConnectors);
                        break;
                    case PackageItemAssociationType.DataManipulators:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.DataManipulators);
                        break;
                    case PackageItemAssociationType.Device:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Device);
                        break;
                    case PackageItemAssociationType.SecurityTokenSet:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.SecurityTokenSet);
                        break;
                    case PackageItemAssociationType.DocumentType:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.DocumentType);
                        break;
                    case PackageItemAssociationType.GlobalVariable:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.GlobalVariable);
                        break;
                    case PackageItemAssociationType.Tag:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.Tag);
                        break;
                    case PackageItemAssociationType.CloudProvider:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.CloudProvider);
                        break;
                    // From here the capture profile, checklist, validator and regular expression
                    // types skip the grouping and are added as identities directly to their lists
                    // on spaPackage.Data, each through an add-unique method, so an Id listed twice
                    // is stored once.
                    case PackageItemAssociationType.PdfGenerationProfile:
                        spaPackage.Data.PdfGenerationProfiles.AddUnique(new PdfGenerationProfileIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.SeparationProfile:
                        spaPackage.Data.SeparationProfiles.AddUnique(new SeparationProfileIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.DocumentConversionProfile:
                        spaPackage.Data.DocumentConversionProfiles.AddUnique(new DocumentConversionProfileIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.BarcodePatchcodeProfile:
                        spaPackage.Data.BarcodePatchcodeProfiles.AddUnique(new BarcodePatchcodeProfileIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.CaptureControlLayout:
                        spaPackage.Data.CaptureControlLayouts.AddUnique(new CaptureControlLayoutIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.ChecklistItem:
                        spaPackage.Data.ChecklistItems.AddUniqueItemIdentity(new ChecklistItemIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.ChecklistTemplate:
                        spaPackage.Data.Checklists.AddUniqueTemplateIdentity(new ChecklistTemplateIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.FieldValidator:
                        spaPackage.Data.FieldValidators.AddUniqueValidator(new ValidatorIdentity { Id = packageItemAssociation.Id });
                        break;
                    case PackageItemAssociationType.RegularExpression:
                        spaPackage.Data.RegularExpressions.AddUnique(new RegularExpressionIdentity { Id = packageItemAssociation.Id });
                        break;
                    // DeviceProfile is grouped like the earlier types even though it comes after
                    // the directly added ones.
                    case PackageItemAssociationType.DeviceProfile:
                        AddOrUpdateSpaPackageItemAssociations(spaPackageItems, packageItemAssociation, SpaPackageItemType.DeviceProfile);
                        break;
                }
            }

            // Resolves the grouped items into spaPackage.Data using the options built above, the
            // literal true, and the reset flag chosen earlier.
            GetPackageDataForAssociations(sessionId, spaPackageItems, itemAssociationsOptions, true, spaPackage.Data, resetMainItemIds);

            // Assets with a null or empty Id are gathered into a separate list first and removed
            // afterwards, because removing items while enumerating Assets itself would change the
            // collection during the loop.
            var assets = spaPackage.Data.Assets.FindAll(item => string.IsNullOrEmpty(item.Id));
            foreach (var uniqueAsset in assets)
            {
                spaPackage.Data.Assets.Remove(uniqueAsset);
            }
        }
    }
}
