/*
 * Lists the items chosen for a package export, kept on the export helper, as summaries in the
 * package import/export data, each with its identity, its last-modified date and, where available,
 * who last changed it. Every method passes the stream back as given and only changes the data
 * object, and in the image pass the helper too. Each method skips an item whose summary is already
 * listed, so repeated calls add no duplicates. Forms are read back in one batch to stamp their
 * summaries. The image pass first turns local image paths into image assets on the helper, then
 * lists every image asset.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;

using DalsaTix.Core.AIProxy;

using DalsaTix.Common.Utilities;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.References;

using DalsaTix.Core.Resource;
using Galtarix.CEBPM.DataLayer.Extensions;

using System.Security.Policy;
using System.CodeDom.Compiler;

using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageExport
    {
        #region Dotnet References Package
        /// <summary>
        /// Adds a summary for each .NET reference on the helper that is not yet in the package
        /// data. A null argument or an empty reference list leaves the data unchanged.
        /// </summary>
        public Stream ExportDotNetReferencesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.DotNetReferences.Count > 0)
            {
                foreach (var dotNetReference in spaPackageExportHelper.DotNetReferences)
                {
                    // References are matched on ReferenceId as it stands, with no ".xml" suffix
                    // added, unlike alerts, targets, events and work allocation rules below.
                    if (spaPackageImportExportData.DotNetReferences.Find(x => x.Identity.ReferenceId == dotNetReference.ReferenceInfo.ReferenceId) == null) // Add DotNet Reference if previously not exist.
                    {
                        ImportExportPackageSummary<DotNetReferenceIdentity> dotNetReferenceSummary = new ImportExportPackageSummary<DotNetReferenceIdentity>();
                        dotNetReferenceSummary.Identity = dotNetReference.ReferenceInfo;
                        dotNetReferenceSummary.LastModified = dotNetReference.LastModifiedDate;
                        // Only the user Id is carried here. No name lookup is made for references.
                        dotNetReferenceSummary.LastModifiedBy = new ResourceIdentity() { Id = dotNetReference.LastModifiedUser };
                        spaPackageImportExportData.DotNetReferences.Add(dotNetReferenceSummary);
                    }
                }
            }

            return memoryStream;
        }
        #endregion

        #region Form Package

        /// <summary>
        /// Lists each exported form once, then reads all listed forms in a single call to fill in
        /// who last changed them and when.
        /// </summary>
        public Stream ExportFormPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Forms.Count > 0)
            {
                FormReader formReader = new FormReader();
                StringCollection formCollection = new StringCollection();
                foreach (ExportedForm exportedForm in spaPackageExportHelper.Forms)
                {
                    // The Id list is kept unique, so a form exported more than once is requested
                    // from the reader only once.
                    formCollection.AddUniqueString(exportedForm.FormIdentity.Id);
                    // A form already in the package data is not added again, but its existing
                    // summary is still stamped below.
                    if (spaPackageImportExportData.Forms.Find(x => x.Identity.Id == exportedForm.FormIdentity.Id) == null) // Add Forms if previously not exist.
                    {
                        ImportExportPackageSummary<FormIdentity> formIdentitySummary = new ImportExportPackageSummary<FormIdentity>();
                        formIdentitySummary.Identity = exportedForm.FormIdentity;
                        spaPackageImportExportData.Forms.Add(formIdentitySummary);
                    }
                }

                // Nothing is stamped if the reader returns null or no forms. The summaries then
                // keep whatever dates they had.
                FormCollection formsResults = formReader.GetFormsByIdentities(formCollection);
                if (formsResults != null && formsResults.Count > 0)
                {
                    // Walks every form summary in the package data, including ones added before
                    // this call, not just those from this helper.
                    foreach (ImportExportPackageSummary<FormIdentity> formIdentitySummary in spaPackageImportExportData.Forms)
                    {
                        var form = formsResults.FirstOrDefault(x => x.FormIdentity.Id == formIdentitySummary.Identity.Id);
                        // A summary whose form the reader did not return is left as it is.
                        if (form == null)
                        {
                            continue;
                        }

                        formIdentitySummary.LastModified = form.LastModifiedDateTime;
                        // AutomaticallyPopulate is false, so the Id and display name copied here
                        // are what the summary carries.
                        formIdentitySummary.LastModifiedBy = new ResourceIdentity()
                        {
                            Id = form.LastModifiedByUser,
                            AutomaticallyPopulate = false,
                            Name = form.LastModifiedByUserName
                        };
                    }
                }
            }

            return memoryStream;
        }

        #endregion

        #region Alert Package

        /// <summary>
        /// Lists each exported alert definition with its last-modified date and the name of the
        /// resource that last changed it.
        /// </summary>
        public Stream ExportAlertPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ResourceReader resourceReader = new ResourceReader();
            // Here a null package data object is checked inside the loop, per alert, rather than
            // before it as in the other methods. With null data the loop runs and adds nothing.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Alerts.Count > 0)
            {
                foreach (ExportTargetsAndEvents alert in spaPackageExportHelper.Alerts)
                {
                    // The listed Id plus ".xml" is compared with the incoming Id. An existing
                    // summary with Id "A1" therefore counts as the same alert as an incoming Id
                    // "A1.xml".
                    if (spaPackageImportExportData != null && spaPackageImportExportData.Alerts.Find(x => (x.Identity.Id + ".xml") == alert.AlertDefinitionData.Identity.Id) == null) // Add Alert if previously not exist.
                    {
                        ImportExportPackageSummary<AlertDefinitionIdentity> alertSummary = new ImportExportPackageSummary<AlertDefinitionIdentity>();
                        alertSummary.Identity = alert.AlertDefinitionData.Identity;
                        alertSummary.LastModified = alert.AlertDefinitionData.LastModifiedDate;
                        var resourceIdentity = new ResourceIdentity { Id = alert.AlertDefinitionData.LastModifiedById };
                        // The name is resolved through the resource reader from the Id alone. The
                        // reader is made once per call and reused for every alert.
                        resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);
                        alertSummary.LastModifiedBy = resourceIdentity;
                        spaPackageImportExportData.Alerts.Add(alertSummary);
                    }
                }
            }

            return memoryStream;
        }

        #endregion

        #region Target Package

        /// <summary>
        /// Same pattern as alerts, for target definitions. Null arguments or an empty target list
        /// leave the data unchanged.
        /// </summary>
        public Stream ExportTargetPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ResourceReader resourceReader = new ResourceReader();
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Targets.Count > 0)
            {
                foreach (var target in spaPackageExportHelper.Targets)
                {
                    // Uses the same Id plus ".xml" comparison as alerts.
                    if (spaPackageImportExportData.Targets.Find(x => (x.Identity.Id + ".xml") == target.TargetDefinition.Identity.Id) == null) // Add Target if previously not exist.
                    {
                        ImportExportPackageSummary<TargetDefinitionIdentity> targetSummary = new ImportExportPackageSummary<TargetDefinitionIdentity>();
                        targetSummary.Identity = target.TargetDefinition.Identity;
                        targetSummary.LastModified = target.TargetDefinition.LastModifiedDate;
                        var resourceIdentity = new ResourceIdentity { Id = target.TargetDefinition.LastModifiedById };
                        resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);
                        targetSummary.LastModifiedBy = resourceIdentity;
                        spaPackageImportExportData.Targets.Add(targetSummary);
                    }
                }
            }

            return memoryStream;
        }

        #endregion

        #region Event Package
        /// <summary>
        /// Same pattern for event definitions, using their own LastModifiedBy identity.
        /// </summary>
        public Stream ExportEventPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ResourceReader resourceReader = new ResourceReader();
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Events.Count > 0)
            {
                foreach (var exportedEvent in spaPackageExportHelper.Events)
                {
                    if (spaPackageImportExportData.Events.Find(x => (x.Identity.Id + ".xml") == exportedEvent.EventDefinition.Identity.Id) == null) // Add Event if previously not exist.
                    {
                        ImportExportPackageSummary<EventDefinitionIdentity> eventSummary = new ImportExportPackageSummary<EventDefinitionIdentity>();
                        eventSummary.Identity = exportedEvent.EventDefinition.Identity;
                        eventSummary.LastModified = exportedEvent.EventDefinition.LastModifiedDate;
                        // Here the summary takes the identity from the event definition, instead
                        // of building a new one as alerts and targets do. The name is then looked
                        // up and set on that identity.
                        eventSummary.LastModifiedBy = exportedEvent.EventDefinition.LastModifiedBy;
                        eventSummary.LastModifiedBy.Name = resourceReader.GetResourceName(eventSummary.LastModifiedBy);
                        spaPackageImportExportData.Events.Add(eventSummary);
                    }
                }
            }

            return memoryStream;
        }
        #endregion

        #region Work Alloction Rule Package
        /// <summary>
        /// Lists work allocation rules. Unlike alerts and targets, the modifier's name comes
        /// straight from the rule, so no resource lookup is made.
        /// </summary>
        public Stream ExportWorkAllocationRulePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.WorkAllocationRules.Count > 0)
            {
                foreach (var workAllocationRule in spaPackageExportHelper.WorkAllocationRules)
                {
                    // Uses the same Id plus ".xml" comparison as alerts.
                    if (spaPackageImportExportData.WorkAllocationRules.Find(x => (x.Identity.Id + ".xml") == workAllocationRule.Identity.Id) == null) // Add Work Allocation Rule if previously not exist.
                    {
                        ImportExportPackageSummary<WorkAllocationRuleIdentity> workAllocationRuleSummary = new ImportExportPackageSummary<WorkAllocationRuleIdentity>();
                        workAllocationRuleSummary.Identity = workAllocationRule.Identity;
                        workAllocationRuleSummary.LastModified = workAllocationRule.LastModifiedDate;
                        workAllocationRuleSummary.LastModifiedBy = new ResourceIdentity() { Id = workAllocationRule.LastModifiedResourceId, Name = workAllocationRule.LastModifiedResourceName };
                        spaPackageImportExportData.WorkAllocationRules.Add(workAllocationRuleSummary);
                    }
                }
            }

            return memoryStream;
        }

        #endregion


        #region Image Package
        /// <summary>
        /// Runs in two passes. The first builds image assets on the helper from relative image
        /// paths. The second lists every image asset on the helper in the package data.
        /// </summary>
        public Stream ExportImagesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.ImagePathCollection.Count > 0)
            {
                // When the base folder is blank, the path pass is skipped, but images already on
                // the helper are still listed below.
                string baseImagesFolderpath = GetBaseImagesFolderpath();
                if (!string.IsNullOrWhiteSpace(baseImagesFolderpath))
                {
                    foreach (var imagePath in spaPackageExportHelper.ImagePathCollection)
                    {
                        // Paths containing "://" are treated as addresses rather than local files
                        // and are not read.
                        if (!imagePath.Contains("://"))
                        {
                            // The two parts are joined with no separator added. A base of
                            // "C:\img\" and a path of "icons/a.png" gives "C:\img\icons/a.png".
                            var imageFullPath = baseImagesFolderpath + imagePath;
                            // The file name is the text after the last '/', so "icons/a.png" gives
                            // "a.png". A path without '/' is used whole.
                            var fileNameArr = imagePath.Split('/');
                            string fileName = fileNameArr[fileNameArr.Length - 1];

                            // Duplicates are found by file name only. Two paths ending in the same
                            // file name, such as "x/a.png" and "y/a.png", produce one asset, taken
                            // from whichever path comes first.
                            if (spaPackageExportHelper.Images.Find(x => x.Identity.Name == fileName) == null)
                            {
                                // A file that does not exist is skipped without any error.
                                if (File.Exists(imageFullPath))
                                {
                                    byte[] byteArray = File.ReadAllBytes(imageFullPath);
                                    var imageAsset = new Asset();
                                    imageAsset.Identity = new AssetIdentity();
                                    // Each new asset gets a freshly generated Id, so the Id check
                                    // in the second pass only finds assets already listed under
                                    // that same Id.
                                    imageAsset.Identity.Id = BinaryConverter.GenerateGuid();
                                    imageAsset.Identity.Name = fileName;
                                    imageAsset.Identity.AssetType = AssetType.Image;
                                    imageAsset.AssetData = byteArray;
                                    // Every asset built from a path gets this same fixed category
                                    // Id.
                                    imageAsset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                    // Uses local time, which becomes the LastModified date of the
                                    // summary below.
                                    imageAsset.LastModifiedDate = DateTime.Now;
                                    spaPackageExportHelper.Images.AddUniqueAsset(imageAsset);
                                }
                            }
                        }
                    }

                
                }
            }
            // This pass also covers images that were on the helper before this call, not only
            // those built above.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Images.Count > 0)
            {
                foreach (var imageAsset in spaPackageExportHelper.Images)
                {
                    // Images are matched by asset Id. A null data object is checked per image, so
                    // the loop runs and adds nothing.
                    if (spaPackageImportExportData != null && spaPackageImportExportData.Assets.Find(x => x.Identity.Id == imageAsset.Identity.Id) == null) // Add Image if previously not exist.
                    {
                        ImportExportPackageSummary<AssetIdentity> imageSummary = new ImportExportPackageSummary<AssetIdentity>();
                        imageSummary.Identity = imageAsset.Identity;
                        imageSummary.LastModified = imageAsset.LastModifiedDate;
                        spaPackageImportExportData.Assets.Add(imageSummary);
                    }
                }
            }

            return memoryStream;
        }
        #endregion
    }
}
