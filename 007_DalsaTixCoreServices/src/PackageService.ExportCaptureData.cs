/*
 * Exports capture configuration for a package and merges it into the shared
 * SpaPackageExportHelper, then checks that the result covers what was requested. A
 * CaptureConfigurationReader exports the requested classification groups and folder types, and the
 * returned classification groups, capture projects, folder types and document groups are added to
 * the helper's collections through AddUniqueRange and AddUniqueData. Extraction groups come from
 * spaPackageExport, both for the requested ones and for those inside the helper's folder types.
 * Validation afterwards depends on the export mode: a package export must contain every document
 * group its classification groups reference, while a source control export throws for requested
 * items that are checked in and not listed in the caller's not-checked-out collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Security;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Upgrade;
using DalsaTix.Integration.Common;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Export and Import Data from DB and back
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Required")]
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// The helper argument is shared state: its collections are appended to here and read back
        /// in the document group check below, so earlier contents also count as present.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope = "member", Target = "DalsaTix.Core.Services.PackageService.#GetCaptureData(System.Collections.ObjectModel.Collection`1<DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>, System.Collections.ObjectModel.Collection`1<DalsaTix.Core.Model.Capture.FolderTypeIdentity>, System.Collections.ObjectModel.Collection`1<DalsaTix.Core.Model.Capture.DocumentGroupIdentity>, System.Collections.ObjectModel.Collection`1<DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant>, DalsaTix.Core.Model.SpaPackages.SpaPackageExportHelper, System.IO.Stream, System.Boolean, DalsaTix.Core.Model.SourceControl.SourceControlItemSummaryCollection, System.Boolean, DalsaTix.Core.Model.SpaPackages.SpaPackageExport)", Justification = "Method is required to handle all types of artifacts and refactoring is not feasible at this time.")]
        private CaptureDataExport GetCaptureData(ClassificationGroupIdentityCollection classificationGroups, FolderTypeIdentityCollection folders, DocumentGroupIdentityCollection extractionGroups, DocumentTypeVariantCollection documentTypeVariantCollection, SpaPackageExportHelper spaPackageExportHelper, Stream zippedstream, bool isSourceControlExport, SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut, bool excludeCaptureTrainingSets, SpaPackageExport spaPackageExport)
        {
            // Stays null if the export throws a UserException, and the not-found checks further
            // down rely on that.
            CaptureDataExport captureDataExport = null;
            var config = new CaptureConfigurationReader();
            // A UserException from any step in this block is swallowed. The helper may then hold
            // only part of the data, and the checks after the block turn a missing result into a
            // not-found error for the first requested item.
            try
            {
                if (isSourceControlExport)
                {
                    // The export for source control goes to a local MemoryStream, so nothing is
                    // written to the caller's zipped stream. This stream is not used again.
                    Stream stream = new MemoryStream();
                    captureDataExport = config.Export(classificationGroups, null, folders, stream, false, excludeTrainingSets: excludeCaptureTrainingSets);
                }
                else
                {
                    captureDataExport = config.Export(classificationGroups, null, folders, zippedstream, false, excludeTrainingSets: excludeCaptureTrainingSets);
                }

                // Explicitly requested extraction groups are gathered whatever the capture export
                // returned.
                if (extractionGroups != null && extractionGroups.Count > 0)
                {
                    spaPackageExport.GetExtractionGroups(extractionGroups, spaPackageExportHelper);
                }

                if (captureDataExport.ClassificationGroups.Count > 0)
                {
                    // Capture projects are added only when at least one classification group was
                    // exported.
                    spaPackageExportHelper.ClassificationGroups.AddUniqueRange(captureDataExport.ClassificationGroups);
                    if (captureDataExport.CaptureProjects != null && captureDataExport.CaptureProjects.Count > 0)
                    {
                        spaPackageExportHelper.CaptureProjectDataCollection.AddUniqueData(captureDataExport.CaptureProjects);
                    }
                }

                if (captureDataExport.FolderTypes.Count > 0)
                {
                    spaPackageExportHelper.FolderTypes.AddUniqueRange(captureDataExport.FolderTypes);
                    // The query runs over all of the helper's folder types, not just the ones from
                    // this export, so their document groups are present for the reference check
                    // below.
                    spaPackageExportHelper.ExtractionGroups.AddUniqueRange(spaPackageExport.GetDocumentGroupInFolderTypes(spaPackageExportHelper.FolderTypes, null));
                }

                if (captureDataExport.DocumentGroups.Count > 0)
                {
                    spaPackageExportHelper.ExtractionGroups.AddUniqueRange(captureDataExport.DocumentGroups);
                }

                // Variants are passed through from the caller without any lookup.
                if (documentTypeVariantCollection != null && documentTypeVariantCollection.Count > 0)
                {
                    spaPackageExportHelper.DocumentTypeVariantCollection.AddUniqueRange(documentTypeVariantCollection);
                }
            }
            catch (Common.ErrorHandling.UserException)
            {
            }

            // Reference completeness is checked only for package exports. A source control export
            // skips it.
            if (captureDataExport != null && !isSourceControlExport)
            {
                // Each missing reference adds one line, and a single exception lists them all.
                // Example: a classification group that references document group Id 5 Version 2
                // adds a line when the helper holds only Id 5 Version 1.
                if (captureDataExport.ClassificationGroups.Count > 0 && spaPackageExportHelper.ExtractionGroups.Count > 0)
                {
                    string message = string.Empty;
                    foreach (ClassificationGroup classificationGroup in captureDataExport.ClassificationGroups)
                    {
                        foreach (DocumentGroupIdentity dgIdentity in classificationGroup.DocumentGroups)
                        {
                            // The match needs both Id and Version.
                            if (spaPackageExportHelper.ExtractionGroups.Find(x => x.Identity.Id == dgIdentity.Id && x.Identity.Version == dgIdentity.Version) == null)
                            {
                                message += string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CAPTURE_ARTIFACT_NOTFOUND_INPACKAGE), "ExtractionGroup", dgIdentity.Name, "ClassificationGroup", classificationGroup.Identity.Name);
                                message += Environment.NewLine;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(message))
                    {
                        throw ExceptionHandler.CreateUserException(message);
                    }
                }
            }

            // With requested classification groups and no export result, the error names the
            // first of them.
            if (captureDataExport == null && classificationGroups.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.CAPTURE_NOT_FOUND),
                        "ClassificationGroup",
                        classificationGroups[0].Name));
            }
            else
            {
                // Reached also when captureDataExport is null but no classification groups were
                // requested, in which case the loop does not run.
                foreach (ClassificationGroupIdentity classificationGroupIdentity in classificationGroups)
                {
                    // Unlike the document group check, this lookup matches on Id only.
                    ClassificationGroup classificationGroup = captureDataExport.ClassificationGroups.Find(x => x.Identity.Id == classificationGroupIdentity.Id);
                    if (classificationGroup == null)
                    {
                        throw ExceptionHandler.CreateUserException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                ErrorStrings.GetErrorString(ErrorCode.CAPTURE_NOT_FOUND),
                                "ClassificationGroup",
                                classificationGroupIdentity.Name));
                    }
                    else
                    {
                        if (isSourceControlExport)
                        {
                            // Throws when the group's status is CheckedIn, unless its Id appears
                            // in sourceControlItemsNotCheckedOut. When that collection is null,
                            // every checked-in group throws. A group in any other status passes.
                            if ((sourceControlItemsNotCheckedOut == null || !sourceControlItemsNotCheckedOut.Exists(item => item.SourceControlItemIdentity.Id == classificationGroup.Identity.Id)) && classificationGroup.Status == CaptureItemStatus.CheckedIn)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ARTIFACT_NOT_CHECKED_OUT, null, classificationGroup.Identity.Name);
                            }
                        }
                    }
                }
            }

            // Same not-found rule as for classification groups, applied to folder types.
            if (captureDataExport == null && folders.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.CAPTURE_NOT_FOUND),
                        "FolderType",
                        folders[0].Name));
            }
            else
            {
                // Same handling as for classification groups, except that a folder type missing
                // from the top level may still be found as a child.
                foreach (FolderTypeIdentity folderTypeIdentity in folders)
                {
                    FolderType folder = captureDataExport.FolderTypes.Find(x => x.Identity.Id == folderTypeIdentity.Id);
                    if (folder == null)
                    {
                        // Only the ChildFolderTypes directly under each exported top-level folder
                        // type are searched. A deeper descendant is reported as not found.
                        if (!captureDataExport.FolderTypes.Any(parentFolder => parentFolder.ChildFolderTypes.Find(x => x.Identity.Id == folderTypeIdentity.Id) != null))
                        {
                            throw ExceptionHandler.CreateUserException(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.CAPTURE_NOT_FOUND),
                                    "FolderType",
                                    folderTypeIdentity.Name));
                        }
                    }
                    else
                    {
                        if (isSourceControlExport)
                        {
                            // Same checked-in rule as for classification groups, keyed on the
                            // folder type's Id.
                            if ((sourceControlItemsNotCheckedOut == null || !sourceControlItemsNotCheckedOut.Exists(item => item.SourceControlItemIdentity.Id == folder.Identity.Id)) && folder.Status == CaptureItemStatus.CheckedIn)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ARTIFACT_NOT_CHECKED_OUT, null, folder.Identity.Name);
                            }
                        }
                    }
                }
            }

            // May be null when the export failed and neither classification groups nor folder
            // types were requested.
            return captureDataExport;
        }
    }
}
