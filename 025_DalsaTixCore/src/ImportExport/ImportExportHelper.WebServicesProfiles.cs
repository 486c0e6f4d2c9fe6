/*
 * Imports packaged web service references and capture profiles into the server. SaveWebServices
 * passes each web service to a ServerWriter as a new reference. In an SPA package import, if the
 * add fails with an already-exists code and overwrite is set, it updates the existing reference
 * instead, and it records other per-item failures in the returned validation data rather than
 * stopping. SaveCaptureProfiles reads the server settings once, merges five kinds of imported
 * profiles into their CaptureProfiles lists by Id and then by Name, and writes the settings back
 * with one UpdateServerSettings call at the end. Both methods add to the caller's RollbackLog only
 * when the server allows solution rollback and a log was passed: new entries are logged by
 * identity, and replaced capture profiles by their previous server object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Transactions;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;

using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Server;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// ImportExportHelper provides methods for entities to import/export from/into server.
    /// </summary>
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Saves the web service references.
        /// </summary>
        /// <param name="webServices">The web services.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="isSpaPackageImport">Specifies that package being imported is issued by kSpaCreator</param>
        /// <param name="overwrite"> Overwrites the existing web services.</param>
        /// <param name="rollbackLog">The rollback log.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass rollbacklog as ref parameter.")]
        public ProcessImportItemValidationData SaveWebServices(WebServiceCollection webServices, ResourceIdentity resource, bool isSpaPackageImport, bool overwrite, ref RollbackLog rollbackLog)
        {
            // Collects error details for services that fail during an SPA package import; it is
            // returned unchanged when webServices is null or nothing fails.
            ProcessImportItemValidationData HelperImportItemValidationData = new ProcessImportItemValidationData();
            if (webServices != null)
            {
                // Services are processed one at a time in collection order. In an SPA package
                // import a recorded failure moves the loop on to the next service, while the
                // rethrow paths below end the whole loop.
                foreach (WebService webService in webServices)
                {
                    // Two catch clauses: UserException gets the code-specific handling below, and
                    // any other exception goes to the general handler. An exception thrown or
                    // rethrown inside the first catch is not caught by the second; it leaves the
                    // method.
                    try
                    {
                        // The service is always tried as a new reference first; the overwrite path
                        // is reached only through a UserException raised by this call.
                        new ServerWriter().AddWebService(webService, resource, isSpaPackageImport);

                        // The global rollback setting is read again on every iteration, and
                        // logging is skipped entirely when the caller passed a null log.
                        if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                        {
                            rollbackLog.InitializeNewItems();
                            // A newly added service is logged by its identity only, unlike the
                            // overwrite path, which logs the object returned by the update.
                            rollbackLog.NewItems.AddUniqueWebService(webService.WebServiceIdentity);
                        }
                    }
                    catch (UserException userException)
                    {
                        SpaPackageItemImportError<WebServiceIdentity> item = new SpaPackageItemImportError<WebServiceIdentity>();
                        item.Identity = new WebServiceIdentity();

                        // Outside an SPA package import this whole block is skipped, so the
                        // UserException is absorbed and the loop continues with the next service
                        // without recording anything.
                        if (isSpaPackageImport)
                        {
                            // Both the generic and the web-service-specific already-exists codes
                            // get the same handling. When overwrite is false, neither an update
                            // nor an error entry happens, so the server copy stays as it is and
                            // the result does not mention this service.
                            if (userException.ErrorCode == ErrorCode.EntityAlreadyExists || userException.ErrorCode == ErrorCode.WebServiceAlreadyExists)
                            {
                                if (overwrite)
                                {
                                    // OverwriteExisting and LastModifiedResource are set on the
                                    // incoming object before it is passed to
                                    // UpdateWebServiceReference, so the update carries the
                                    // importing resource as last modifier.
                                    webService.OverwriteExisting = true;
                                    webService.LastModifiedResource = resource;
                                    // If this update throws, the exception escapes the method from
                                    // inside the catch block, because the sibling catch for
                                    // System.Exception does not cover exceptions raised in a
                                    // handler.
                                    WebService existingWebService = new ServerWriter().UpdateWebServiceReference(webService, isSpaPackageImport);

                                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        // For overwrites the log receives the WebService object
                                        // returned by the update, not just an identity.
                                        rollbackLog.ModifiedItems.AddUniqueWebService(existingWebService);
                                    }
                                }
                            }
                            // In case of service/method doesn't exist in server.
                            else if (userException.ErrorCode == ErrorCode.RollbackWebServiceDoesnotExist)
                            {
                                // A RollbackWebServiceDoesnotExist error is recorded as an item
                                // error and the loop continues, so one missing service or method
                                // does not stop the rest of the package.
                                ImportErrorDetails helperImportErrorDetails = new ImportErrorDetails();
                                // The Id is formatted with the invariant culture so the recorded
                                // text does not depend on the server's regional settings.
                                helperImportErrorDetails.Id = webService.WebServiceIdentity.Id.ToString(CultureInfo.InvariantCulture);
                                helperImportErrorDetails.Name = webService.WebServiceIdentity.Name;
                                helperImportErrorDetails.Error = userException.Message;
                                // The entry goes into the shared result; nothing is written to the
                                // rollback log for this service.
                                HelperImportItemValidationData.ImportErrorDetailsCollection.Add(helperImportErrorDetails);
                            }
                            else
                            {
                                // Any other UserException code during an SPA package import is
                                // rethrown and ends the method; error details gathered for earlier
                                // services are lost with it, since the result is never returned.
                                throw;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions other than UserException in an SPA package import are always
                        // recorded with their message, and the loop continues.
                        if (isSpaPackageImport)
                        {
                            ImportErrorDetails helperImportErrorDetails = new ImportErrorDetails();
                            helperImportErrorDetails.Id = webService.WebServiceIdentity.Id.ToString(CultureInfo.InvariantCulture);
                            helperImportErrorDetails.Name = webService.WebServiceIdentity.Name;
                            helperImportErrorDetails.Error = ex.Message;
                            HelperImportItemValidationData.ImportErrorDetailsCollection.Add(helperImportErrorDetails);
                        }
                        else
                        {
                            // For other imports the exception is rethrown with its original stack,
                            // and services after this one are not attempted.
                            throw;
                        }
                    }
                }
            }
            // Holds only error details; added, overwritten and skipped services leave no entry
            // here.
            return HelperImportItemValidationData;
        }

        /// <summary>
        /// Saves the Capture profiles to the database
        /// </summary>
        /// <param name="importedCaptureProfiles"></param>
        /// <param name="resource"></param>
        /// <param name="isOverwriteImportData"></param>
        /// <param name="version"></param>
        /// <param name="rollbackLog"> </param>
        /// <param name="isSpaPackage">Specifies that package being imported is issued by kSpaCreator</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass rollback log as ref parameter.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public List<CaptureImportResult> SaveCaptureProfiles(CaptureProfiles importedCaptureProfiles, ResourceIdentity resource, bool isOverwriteImportData, ProductVersionInfo version, ref RollbackLog rollbackLog, bool isSpaPackage = false)
        {
            // Reports profiles that were not imported: Id matches skipped because overwrite was
            // off (OverwriteSkipped), and Name clashes in an SPA package (Error). Profiles that
            // are added or replaced are not listed.
            List<CaptureImportResult> duplicateCaptureProfiles = new List<CaptureImportResult>();
            // Read once, so every profile in this call follows the same rollback setting.
            bool AllowSolutionRollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;

            // A null argument returns an empty list without touching the server.
            if (importedCaptureProfiles != null)
            {

                // The server settings are read and written only if at least one of the five
                // profile lists has entries; otherwise the method returns an empty list and writes
                // nothing.
                if ((importedCaptureProfiles.ScanVrsProfiles != null && importedCaptureProfiles.ScanVrsProfiles.Count > 0) ||
                    (importedCaptureProfiles.SeparationProfiles != null && importedCaptureProfiles.SeparationProfiles.Count > 0) ||
                    (importedCaptureProfiles.PdfGenerationProfiles != null && importedCaptureProfiles.PdfGenerationProfiles.Count > 0) ||
                    (importedCaptureProfiles.DocConversionProfiles != null && importedCaptureProfiles.DocConversionProfiles.Count > 0) || 
					(importedCaptureProfiles.BarcodePatchcodeProfiles != null && importedCaptureProfiles.BarcodePatchcodeProfiles.Count > 0) )
                {
                    // One reader and one writer serve the whole merge: every change below is made
                    // on the settings object read here and is persisted only by the single call at
                    // the end.
                    ServerReader serverReader = new ServerReader();
                    ServerWriter serverWriter = new ServerWriter();

                    // All five sections edit this one object and nothing is written until the end,
                    // so an exception thrown by any section means this call never writes the
                    // settings. Rollback log entries added before the throw stay in the caller's
                    // log.
                    ServerSettings serverSettings = serverReader.GetServerSettings();
                    if (resource != null)
                    {
                        // The importing resource is stamped as last modifier only when one was
                        // given; with a null resource the previous LastModifiedBy value is kept.
                        serverSettings.LastModifiedBy = resource.Id;
                    }
                    ServerSettingsServerEntity existingServerEntity = serverSettings.ServerEntity;
                    // These lists belong to the settings object read above. All lookups and edits
                    // below act on them directly, so a profile added earlier in this call is
                    // visible to later lookups.
                    CaptureProfiles captureProfiles = existingServerEntity.CaptureProfiles;

                    #region ScanVrsProfile
                    // Each section follows the same three-way rule, checked in order: a matching
                    // Id means overwrite or skip, otherwise a matching Name means a clash,
                    // otherwise the profile is new. Example: with a server profile Id 5 named "A",
                    // an import of Id 5 takes the Id branch, Id 9 named "A" takes the Name branch,
                    // and Id 9 named "B" is added.
                    if (importedCaptureProfiles.ScanVrsProfiles != null && importedCaptureProfiles.ScanVrsProfiles.Count > 0)
                    {
                        foreach (ScanVrsProfile scanProfile in importedCaptureProfiles.ScanVrsProfiles)
                        {
                            // The imported list itself is not de-duplicated. A second imported
                            // profile with the same Id finds the first one just added, and is then
                            // replaced or reported as skipped.
                            ScanVrsProfile existingScanProfile = captureProfiles.ScanVrsProfiles.FirstOrDefault(profile => profile.Identity.Id == scanProfile.Identity.Id);
                            if (existingScanProfile != null)
                            {
                                // With overwrite off, a profile whose Id already exists keeps the
                                // server copy and is reported as OverwriteSkipped.
                                if (isOverwriteImportData)
                                {
                                    // The server copy is removed before the imported one is added,
                                    // so only one profile with this Id remains.
                                    captureProfiles.ScanVrsProfiles.Remove(existingScanProfile);
                                    // File import is switched on and the importable types are
                                    // rebuilt from every ImportableFileTypes enum name, discarding
                                    // whatever list the import carried. Only scan profiles get
                                    // this adjustment.
                                    scanProfile.EnableFileImport = true;
                                    scanProfile.ImportableFileTypes = new StringCollection();
                                    foreach (ImportableFileTypes imporatbleFile in Enum.GetValues(typeof(ImportableFileTypes)))
                                    {
                                        scanProfile.ImportableFileTypes.Add(imporatbleFile.ToString());
                                    }
                                    captureProfiles.ScanVrsProfiles.Add(scanProfile);

                                    if (AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        // The removed server object is logged, not the imported
                                        // one, so the log keeps the profile's state from before
                                        // the overwrite.
                                        rollbackLog.ModifiedItems.AddUniqueScanVrsProfiles(existingScanProfile);
                                    }
                                }
                                else
                                {
                                    // The message uses the SPA package skip code even when the
                                    // import is not an SPA package.
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = scanProfile.Identity.Id,
                                        Name = scanProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.ScanVrsProfile,
                                        ResultType = ImportResultType.OverwriteSkipped,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                }
                            }
                            else if (!captureProfiles.ScanVrsProfiles.Any(p => p.Identity.Name == scanProfile.Identity.Name))
                            {
                                // The same adjustment as in the overwrite branch, so a new scan
                                // profile also has file import enabled for all enum types.
                                scanProfile.EnableFileImport = true;
                                scanProfile.ImportableFileTypes = new StringCollection();
                                foreach (ImportableFileTypes imporatbleFile in Enum.GetValues(typeof(ImportableFileTypes)))
                                {
                                    scanProfile.ImportableFileTypes.Add(imporatbleFile.ToString());
                                }
                                captureProfiles.ScanVrsProfiles.Add(scanProfile);

                                if (AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    // New profiles are logged by identity only, since there is no
                                    // previous server state.
                                    rollbackLog.NewItems.AddUniqueScanVrsProfiles(scanProfile.Identity);
                                }
                            }
                            else
                            {
                                // This is a Name clash with a different Id. In an SPA package it
                                // is always reported and skipped, and the overwrite flag is never
                                // consulted.
                                if (isSpaPackage)
                                {
                                    // The entry has ResultType Error but the same skip message as
                                    // the OverwriteSkipped entries, so callers must use ResultType
                                    // to tell the two cases apart.
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = scanProfile.Identity.Id,
                                        Name = scanProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.ScanVrsProfile,
                                        ResultType = ImportResultType.Error,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                    // Skips the overwrite check below, so an SPA package never
                                    // throws for a Name clash.
                                    continue;
                                }
                                // Outside an SPA package, a Name clash throws when overwrite is
                                // requested, which aborts the whole call before the settings are
                                // written. With overwrite off, the profile is skipped and not
                                // listed in the result.
                                if (isOverwriteImportData)
                                {
                                    // The exception leaves the method, so later profiles and all
                                    // later sections are not processed.
                                    throw ExceptionHandler.CreateUserException(ErrorCode.ScanVrsProfileAlreadyExist);
                                }
                            }
                        }
                    }
                    #endregion ScanVrsProfile

                    #region SeparationProfile
                    // The same Id-then-Name merge as for scan profiles, without the file-import
                    // adjustment.
                    if (importedCaptureProfiles.SeparationProfiles != null && importedCaptureProfiles.SeparationProfiles.Count > 0)
                    {
                        foreach (SeparationProfile separationProfile in importedCaptureProfiles.SeparationProfiles)
                        {
                            SeparationProfile existingSeparationProfile = captureProfiles.SeparationProfiles.FirstOrDefault(profile => profile.Identity.Id == separationProfile.Identity.Id);
                            if (existingSeparationProfile != null)
                            {
                                if (isOverwriteImportData)
                                {
                                    captureProfiles.SeparationProfiles.Remove(existingSeparationProfile);
                                    captureProfiles.SeparationProfiles.Add(separationProfile);

                                    if (AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        // As with scan profiles, the replaced server object goes
                                        // into ModifiedItems.
                                        rollbackLog.ModifiedItems.AddUniqueSeparationProfiles(existingSeparationProfile);
                                    }
                                }
                                else
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = separationProfile.Identity.Id,
                                        Name = separationProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.SeparationProfile,
                                        ResultType = ImportResultType.OverwriteSkipped,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                }
                            }
                            else if (!captureProfiles.SeparationProfiles.Any(p => p.Identity.Name == separationProfile.Identity.Name))
                            {
                                captureProfiles.SeparationProfiles.Add(separationProfile);

                                if (AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniqueSeparationProfiles(separationProfile.Identity);
                                }
                            }
                            else
                            {
                                if (isSpaPackage)
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = separationProfile.Identity.Id,
                                        Name = separationProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.SeparationProfile,
                                        ResultType = ImportResultType.Error,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                    // Ends this profile's handling so the overwrite check does not
                                    // run for SPA packages.
                                    continue;
                                }
                                if (isOverwriteImportData)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.SeparationProfileAlreadyExists);
                                }
                            }
                        }
                    }

                    #endregion SeparationProfile

                    #region BarcodePatchcodeProfile

                    // Barcode and patchcode profiles follow the same Id-then-Name rule and produce
                    // the same result entries, using the AddUniqueBarcodePatchcodeProfileProfiles
                    // calls for both new and modified items.
                    if (importedCaptureProfiles.BarcodePatchcodeProfiles != null && importedCaptureProfiles.BarcodePatchcodeProfiles.Count > 0)
                    {
                        foreach (BarcodePatchcodeProfile barcodePatchcodeProfile in importedCaptureProfiles.BarcodePatchcodeProfiles)
                        {
                            BarcodePatchcodeProfile existingBarcodePatchcodeProfile = captureProfiles.BarcodePatchcodeProfiles.FirstOrDefault(profile => profile.Identity.Id == barcodePatchcodeProfile.Identity.Id);
                            if (existingBarcodePatchcodeProfile != null)
                            {
                                if (isOverwriteImportData)
                                {
                                    captureProfiles.BarcodePatchcodeProfiles.Remove(existingBarcodePatchcodeProfile);
                                    captureProfiles.BarcodePatchcodeProfiles.Add(barcodePatchcodeProfile);

                                    if (AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        rollbackLog.ModifiedItems.AddUniqueBarcodePatchcodeProfileProfiles(existingBarcodePatchcodeProfile);
                                    }
                                }
                                else
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = barcodePatchcodeProfile.Identity.Id,
                                        Name = barcodePatchcodeProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.BarcodePatchcodeProfile,
                                        ResultType = ImportResultType.OverwriteSkipped,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                }
                            }
                            else if (!captureProfiles.BarcodePatchcodeProfiles.Any(p => p.Identity.Name == barcodePatchcodeProfile.Identity.Name))
                            {
                                captureProfiles.BarcodePatchcodeProfiles.Add(barcodePatchcodeProfile);

                                if (AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniqueBarcodePatchcodeProfileProfiles(barcodePatchcodeProfile.Identity);
                                }
                            }
                            else
                            {
                                if (isSpaPackage)
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = barcodePatchcodeProfile.Identity.Id,
                                        Name = barcodePatchcodeProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.BarcodePatchcodeProfile,
                                        ResultType = ImportResultType.Error,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                    continue;
                                }
                                if (isOverwriteImportData)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.BarcodePatchcodeProfileAlreadyExist);
                                }
                            }
                        }
                    }

                    #endregion BarcodePatchcodeProfile

                    #region PdfGenerationProfiles
                    // PDF generation profiles follow the same rule, but each one is first passed
                    // through UpdateOldPdfGenerationProfile.
                    if (importedCaptureProfiles.PdfGenerationProfiles != null && importedCaptureProfiles.PdfGenerationProfiles.Count > 0)
                    {
                        foreach (PdfGenerationProfile pdfGenerationProfile in importedCaptureProfiles.PdfGenerationProfiles)
                        {
                            // Called before the lookup and before any branch, so every imported
                            // PDF profile goes through it, even one that ends up skipped or
                            // reported. The Id and Name comparisons below use the profile as it is
                            // after this call.
                            UpdateOldPdfGenerationProfile(pdfGenerationProfile);

                            PdfGenerationProfile existingPdfGenerationProfile = captureProfiles.PdfGenerationProfiles.FirstOrDefault(profile => profile.Identity.Id == pdfGenerationProfile.Identity.Id);
                            if (existingPdfGenerationProfile != null)
                            {
                                if (isOverwriteImportData)
                                {
                                    captureProfiles.PdfGenerationProfiles.Remove(existingPdfGenerationProfile);
                                    captureProfiles.PdfGenerationProfiles.Add(pdfGenerationProfile);

                                    if (AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        rollbackLog.ModifiedItems.AddUniquePdfGenerationProfiles(existingPdfGenerationProfile);
                                    }
                                }
                                else
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = pdfGenerationProfile.Identity.Id,
                                        Name = pdfGenerationProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.PdfGenerationProfile,
                                        ResultType = ImportResultType.OverwriteSkipped,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                }
                            }
                            else if (!captureProfiles.PdfGenerationProfiles.Any(p => p.Identity.Name == pdfGenerationProfile.Identity.Name))
                            {
                                captureProfiles.PdfGenerationProfiles.Add(pdfGenerationProfile);

                                if (AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniquePdfGenerationProfiles(pdfGenerationProfile.Identity);
                                }

                            }
                            else
                            {
                                if (isSpaPackage)
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = pdfGenerationProfile.Identity.Id,
                                        Name = pdfGenerationProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.PdfGenerationProfile,
                                        ResultType = ImportResultType.Error,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                    continue;
                                }
                                if (isOverwriteImportData)
                                {
                                    // By the time this is thrown, the scan, separation and barcode
                                    // sections have already edited the settings object; this
                                    // method never writes those edits because the final write is
                                    // not reached.
                                    throw ExceptionHandler.CreateUserException(ErrorCode.PdfGenerationProfileAlreadyExists);
                                }
                            }
                        }
                    }
                    #endregion PdfGenerationProfiles

                    #region DocConversionProfiles
                    // Document conversion profiles are the last of the five sections, so a clash
                    // thrown in any earlier section stops them from being examined.
                    if (importedCaptureProfiles.DocConversionProfiles != null && importedCaptureProfiles.DocConversionProfiles.Count > 0)
                    {
                        if (version != null && version.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
                        {
                            // The list on the imported object is replaced before the loop, so both
                            // the loop and the caller's object see the converted profiles.
                            importedCaptureProfiles.DocConversionProfiles = UpdateDocumentConversionProfileWithConversionFiles(importedCaptureProfiles.DocConversionProfiles);
                        }
                        foreach (DocumentConversionProfile docConversionProfile in importedCaptureProfiles.DocConversionProfiles)
                        {
                            // From here the same Id-then-Name rule applies, with
                            // DocConversionProfileAlreadyExists thrown for a Name clash under
                            // overwrite outside SPA packages.
                            DocumentConversionProfile existingDocumentConversionProfiles = captureProfiles.DocConversionProfiles.FirstOrDefault(profile => profile.Identity.Id == docConversionProfile.Identity.Id);
                            if (existingDocumentConversionProfiles != null)
                            {
                                if (isOverwriteImportData)
                                {
                                    captureProfiles.DocConversionProfiles.Remove(existingDocumentConversionProfiles);
                                    captureProfiles.DocConversionProfiles.Add(docConversionProfile);

                                    if (AllowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeModifiedItems();
                                        rollbackLog.ModifiedItems.AddUniqueDocumentConversionProfiles(existingDocumentConversionProfiles);
                                    }
                                }
                                else
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = docConversionProfile.Identity.Id,
                                        Name = docConversionProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.DocumentConversionProfile,
                                        ResultType = ImportResultType.OverwriteSkipped,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                }
                            }
                            else if (!captureProfiles.DocConversionProfiles.Any(p => p.Identity.Name == docConversionProfile.Identity.Name))
                            {
                                captureProfiles.DocConversionProfiles.Add(docConversionProfile);

                                if (AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniqueDocumentConversionProfiles(docConversionProfile.Identity);
                                }
                            }
                            else
                            {
                                if (isSpaPackage)
                                {
                                    duplicateCaptureProfiles.Add(new CaptureImportResult()
                                    {
                                        Id = docConversionProfile.Identity.Id,
                                        Name = docConversionProfile.Identity.Name,
                                        ObjectType = CaptureObjectType.DocumentConversionProfile,
                                        ResultType = ImportResultType.Error,
                                        Message = ErrorStrings.GetErrorString(ErrorCode.SpaPackageItemAlreadyExistsSkipped)
                                    });
                                    continue;
                                }
                                if (isOverwriteImportData)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.DocConversionProfileAlreadyExists);
                                }
                            }
                        }
                    }
                    #endregion DocConversionProfiles
                    // The single write of all merged changes. It runs whenever any of the five
                    // lists was non-empty, even if every profile was skipped and nothing changed.
                    serverWriter.UpdateServerSettings(serverSettings, resource, true);
                }
            }
            // The list is empty when the input was null or empty, or when no profile was reported
            // skipped or clashing. Non-SPA Name clashes with overwrite off never appear in it.
            return duplicateCaptureProfiles;
        }
    }
}
