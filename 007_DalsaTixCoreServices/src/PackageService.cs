/*
 * Exposes SPA package operations as service calls: save, delete, fetch, copy, list, version
 * listing, export, comparison and import. Most methods follow the same path: check the session and
 * ACLs through SessionValidator, use SpaPackageReader or SpaPackageWriter for storage, and rethrow
 * any exception as whatever ExceptionHandler.ProcessExceptionAsFault returns. Several methods
 * build on others. CopyPackage ends in SavePackage, and ImportPackageFromFile ends in
 * ImportPackageFromBytes. Every import entry point parses the bytes with GetPackageDataFromStream
 * and passes both the parsed data and the stream to GetSpaPackageImportResult. Defining
 * CODE_ANALYSIS keeps the SuppressMessage attributes in the compiled metadata, because that
 * attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Users;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    using Exception = System.Exception;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Public Methods

        /// <summary>
        /// Saves a package and returns the identity the writer produces. Along the way it may check
        /// Read permission, writes an Edit audit entry (plus NewPackageVersion for import/export
        /// saves), and records a recent item for Management sessions.
        /// </summary>
        public SpaPackageIdentity SavePackage(string sessionId, SpaPackage packageInfo, bool isImportExport = false)
        {
            // Runs outside the try, so anything the null check raises does not pass through
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("packageInfo", packageInfo);

            try
            {
                var requiredAcls = new AclTypeCollection { AclType.ProcessLibraryAdmin, AclType.WorkflowActivityDeveloper };

                // Validate6 can rewrite sessionId through ref. The ResourceId of the returned
                // session is the single identity used for the permission check, the writer, the
                // audit entries and the recent item.
                var session = SessionValidator.Validate6(ref sessionId, requiredAcls);
                var sessionResourceId = new ResourceIdentity { Id = session.ResourceId };
                SpaPackageIdentity result = null;
                var reader = new SpaPackageReader();

                // A package with an empty Id is new, so there is nothing to check permission on,
                // and import/export saves skip the check too. For example, Id "" skips it, while
                // Id set with isImportExport false requires Read permission.
                if (!string.IsNullOrEmpty(packageInfo.SpaPackageIdentity.Id) && !isImportExport)
                {
                    var permission = reader.GetAccessPermission(packageInfo.SpaPackageIdentity, sessionResourceId.Id, AccessType.Read);

                    if (permission != PermissionType.Allow)
                    {
                        // Any result other than PermissionType.Allow throws, not only an explicit
                        // deny.
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorInfo.ErrorCodeUnauthorizedAccessException, null);
                    }
                }

                SpaPackageWriter spaPackageWriter = new SpaPackageWriter();
                // Audit and recents use the returned identity, not packageInfo's, whose Id may be
                // empty for a new package.
                result = spaPackageWriter.SavePackage(packageInfo, sessionResourceId, isImportExport);
                AuditExecutor.AddPackageAuditLog(AuditEntryType.Edit, result, sessionResourceId);

                if (isImportExport)
                {
                    // Import/export saves get a second audit entry, written after the Edit entry.
                    AuditExecutor.AddPackageAuditLog(AuditEntryType.NewPackageVersion, result, sessionResourceId);
                }

                // Update recents
                if (session.LogOnProtocol == LogOnProtocol.Management)
                {
                    // Only sessions that logged on with the Management protocol record a recent
                    // item. It carries the saved Id and Name, is typed Package, and is stored
                    // under the session resource.
                    var item = new Model.RecentItems.RecentItem();
                    item.Identity = new Model.RecentItems.RecentItemIdentity();
                    item.Identity.Id = result.Id;
                    item.Identity.Name = result.Name;
                    item.RecentItemType = RecentItemType.Package;
                    var writer = new ServerWriter();
                    writer.SaveRecentItem(sessionResourceId, item);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Every exception, including the unauthorized-access user exception above, is
                // passed to ProcessExceptionAsFault, and its return value is thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes a package in four ordered steps: Read permission check, checked-out check,
        /// delete, audit. The Delete audit entry is written only after the writer returns, so a
        /// failed delete leaves no entry.
        /// </summary>
        public void DeletePackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            try
            {
                var requiredAcls = new AclTypeCollection { AclType.ProcessLibraryAdmin, AclType.WorkflowActivityDeveloper };
                // Unlike SavePackage, this uses Validate, and the session's Id is what goes to the
                // permission check, the writer and the audit log.
                var session = SessionValidator.Validate(ref sessionId, requiredAcls);
                var reader = new SpaPackageReader();
                var permission = reader.GetAccessPermission(packageIdentity, session.Id, AccessType.Read);

                if (permission != PermissionType.Allow)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorInfo.ErrorCodeUnauthorizedAccessExceptionWriteDelete, null);
                }

                // Runs before the writer, so anything it raises stops the delete before the
                // package is touched.
                this.checkIfPackageIsCheckedOut(packageIdentity);

                var writer = new SpaPackageWriter();
                writer.DeletePackage(packageIdentity, session, false);

                AuditExecutor.DeletePackageAuditLog(AuditEntryType.Delete, packageIdentity, session);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Delegates entirely to InternalGetPackage with true as its fourth argument. The ref
        /// resourceIdentity it may fill is ignored here; CopyPackage is the caller that reads it.
        /// </summary>
        public SpaPackage GetPackage(string sessionId, SpaPackageIdentity packageIdentity, bool isImportExport = false)
        {


            try
            {

                ResourceIdentity resourceIdentity = null;

                return this.InternalGetPackage(sessionId, packageIdentity, isImportExport, true, ref resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// This function takes the package identity and returns true or false if the package exists.
        /// </summary>        
        public bool DoesPackageExist(string sessionId, SpaPackageIdentity packageIdentity)
        {
            // Decides existence from GetPackageSummary and does not use sessionId. A non-null
            // summary gives true and a null summary gives false. A SystemException with the
            // cannot-find-package code also gives false. Other SystemExceptions are rethrown via
            // ProcessExceptionAsFault, and other exception types are not caught here.
            try
            {
                var spaPackageReader = new SpaPackageReader();
                var packageSummary = spaPackageReader.GetPackageSummary(packageIdentity);
                if (packageSummary != null)
                {
                    return true;
                }
            }
            catch (DalsaTix.Common.ErrorHandling.SystemException sysEx)
            {
                // Both sides are cast to int, so the comparison is on the numeric error code
                // alone.
                if ((int)sysEx.ErrorCode == (int)ErrorInfo.ErrorCodeSpaPackageCannotFindSpecifiedPackage)
                {
                    return false;
                }

                throw ExceptionHandler.ProcessExceptionAsFault(sysEx);
            }
            return false;
        }

        /// <summary>
        /// Makes a new package from an existing one. It loads the source with InternalGetPackage
        /// (fourth argument false), turns the copy into a new package, and saves it through
        /// SavePackage with the same sessionId.
        /// </summary>
        public SpaPackageIdentity CopyPackage(string sessionId, SpaPackageIdentity packageIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            try
            {
                ResourceIdentity resourceIdentity = null;

                // InternalGetPackage fills resourceIdentity through ref, and its Id becomes the
                // copy's LockedBy below.
                var package = this.InternalGetPackage(sessionId, packageIdentity, false, false, ref resourceIdentity);

                // Clearing the Id makes SavePackage treat the copy as new, so it skips the Read
                // check. GetUniquePackageName is called after the Id is cleared but before the
                // Name is replaced. Version 0 marks the copy as unversioned.
                var spaPackageReader = new SpaPackageReader();
                
                package.SpaPackageIdentity.Id = string.Empty;
                package.SpaPackageIdentity.Name = spaPackageReader.GetUniquePackageName(package.SpaPackageIdentity);
                package.SpaPackageIdentity.Version = 0;
                package.LockedBy = new ResourceIdentity { Id = resourceIdentity.Id };

                // prevent Git settings from getting copied over to the new package
                package.Data.GitFolderName = null;

                // SavePackage is called with isImportExport false, so only an Edit audit entry is
                // written. Its exceptions have already gone through ProcessExceptionAsFault and
                // pass through it again in the catch below.
                return this.SavePackage(sessionId, package);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public SpaPackageSummary GetPackageSummary(string sessionId, SpaPackageIdentity packageIdentity)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

            SpaPackageSummary spaPackageSummary = null;

            try
            {
                var requiredAcls = new AclTypeCollection { AclType.ProcessLibraryAdmin, AclType.WorkflowActivityDeveloper };
                // The returned session is not kept; the call only gates access by the two ACLs.
                Core.Users.SessionValidator.Validate(ref sessionId, requiredAcls);

                var spaPackageReader = new SpaPackageReader();
                spaPackageSummary = spaPackageReader.GetPackageSummary(packageIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return spaPackageSummary;
        }

        /// <summary>
        /// Performs two checks before reading. Validate with ProcessLibraryAdmin yields a session
        /// for the category access check on filter.CategoryIdentity. Validate3 then supplies the
        /// ResourceIdentity the reader filters the packages for.
        /// </summary>
        public SpaPackageSummaryCollection GetPackages(string sessionId, PackageFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", filter);

            SpaPackageSummaryCollection packageCollection = null;
            try
            {
                var session = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                var categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(filter.CategoryIdentity, session);

                var sessionData = Core.Users.SessionValidator.Validate3(ref sessionId);
                var spaPackageReader = new SpaPackageReader();
                packageCollection = spaPackageReader.GetPackages(sessionData.ResourceIdentity, filter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return packageCollection;
        }

        public SpaPackageVersionCollection GetSpaPackageVersions(string sessionId, SpaPackageIdentity packageIdentity)
        {
            SpaPackageVersionCollection spaPackageVersionCollection = null;
            try
            {
                // Argument checks sit inside the try here, so their failures are also converted by
                // ProcessExceptionAsFault.
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                // An empty package Id is rejected, so versions can only be listed for a saved
                // package.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", packageIdentity.Id);

                var session = Core.Users.SessionValidator.Validate(ref sessionId);
                var spaPackageReader = new SpaPackageReader();
                // The reader receives the session's Id and the package Id string, not the whole
                // identity.
                spaPackageVersionCollection = spaPackageReader.GetSpaPackageVersions(session.Id, packageIdentity.Id);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return spaPackageVersionCollection;
        }

        /// <summary>
        /// Exports a package as a byte array.
        /// </summary>
        public byte[] ExportPackage(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                var session = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);
                // GetSpaPackageDataStream is typed as Stream, so the cast fails with
                // InvalidCastException if it returns any other stream type. That exception then
                // goes through the catch.
                var memoryStream = (MemoryStream)this.GetSpaPackageDataStream(sessionId, packageIdentity, deploymentIdentity, false, session);

                // MemoryStream.ToArray copies the whole buffer regardless of the stream's current
                // Position.
                return memoryStream.ToArray();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Writes an export to a server-side path instead of returning bytes. It is refused in
        /// multitenant deployments, and that check only happens after the session has been
        /// validated.
        /// </summary>
        public void ExportPackageToFile(string sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity, string fileLocationToSave)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                ArgumentValidator.ValidateForNotNull("fileLocationToSave", fileLocationToSave);

                var session = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // The StackFrame created here describes the current method, so the error
                    // carries this method's own name.
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorInfo.ErrorCodePkgSvceNotAllowedMultiTenant, null, new StackFrame().GetMethod().Name);
                }

                var outStream = this.GetSpaPackageDataStream(sessionId, packageIdentity, deploymentIdentity, false, session);
                // The data stream from GetSpaPackageDataStream is handed to CopyToFileLocation
                // along with the identity and target path.
                CopyToFileLocation(outStream, packageIdentity, fileLocationToSave);
            }
            catch(Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Compares two serialized packages. The right package is optional: when it is null, the
        /// left one is compared through BuildSystemPackageComparisonSummary with arguments true and
        /// false, and RightPackageSummary stays as that builder leaves it.
        /// </summary>
        public SpaPackageComparisonSummary ComparePackages(string sessionId, byte[] leftPackage, byte[] rightPackage)
        {
            ArgumentValidator.ValidateForNotNull("leftPackage", leftPackage);
            var comparisonSummary = new SpaPackageComparisonSummary();

            SpaPackageImportExportData leftImportData = null; 
            SpaPackageImportExportData rightImportData = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);
                // Each byte array is wrapped in a MemoryStream and parsed by
                // GetPackageImportDataFromStream before any comparison runs.
                leftImportData = this.GetPackageImportDataFromStream(new MemoryStream(leftPackage));

                if (rightPackage != null)
                {
                    rightImportData = this.GetPackageImportDataFromStream(new MemoryStream(rightPackage));
                    comparisonSummary = this.BuildPackagecomparisonSummary(leftImportData, rightImportData);
                    comparisonSummary.RightPackageSummary = rightImportData.PackageSummary;
                }
                else
                {
                    comparisonSummary = this.BuildSystemPackageComparisonSummary(leftImportData, true, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            // Runs after the try, so it is reached only when parsing succeeded. It overwrites any
            // LeftPackageSummary the builders set.
            comparisonSummary.LeftPackageSummary = leftImportData.PackageSummary;

            return comparisonSummary;
        }

        /// <summary>
        /// Does the same work as ComparePackages, but takes XML manifests deserialized by
        /// XmlConverter. Saved business rules are stripped from each manifest before comparing. A
        /// null or empty right manifest selects the comparison against the left package alone and
        /// explicitly clears RightPackageSummary.
        /// </summary>
        public SpaPackageComparisonSummary ComparePackagesUsingManifest(string sessionId, string leftPackageManifest, string rightPackageManifest)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("leftPackageManifest", leftPackageManifest);
            var comparisonSummary = new SpaPackageComparisonSummary();

            SpaPackageImportExportData leftImportData = null;
            SpaPackageImportExportData rightImportData = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                // The as cast yields null if ConvertFromXml returns an object of another type.
                leftImportData = XmlConverter.ConvertFromXml(leftPackageManifest, typeof(SpaPackageImportExportData)) as SpaPackageImportExportData;
                RemoveSavedBusinessRules(leftImportData);

                if (!string.IsNullOrEmpty(rightPackageManifest))
                {
                    rightImportData = XmlConverter.ConvertFromXml(rightPackageManifest, typeof(SpaPackageImportExportData)) as SpaPackageImportExportData;
                    RemoveSavedBusinessRules(rightImportData);

                    comparisonSummary = this.BuildPackagecomparisonSummary(leftImportData, rightImportData);
                    comparisonSummary.RightPackageSummary = rightImportData.PackageSummary;
                }
                else 
                {
                    comparisonSummary = this.BuildSystemPackageComparisonSummary(leftImportData, true, false);
                    comparisonSummary.RightPackageSummary = null;
                }
                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            comparisonSummary.LeftPackageSummary = leftImportData.PackageSummary;

            return comparisonSummary;
        }

        /// <summary>
        /// Sends the package bytes to the streaming core service and wraps its
        /// GetImportSpaPackageData answer in a comparison summary. A null byte array leaves
        /// PackageData null instead of failing here.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Needed")]
        public SpaPackageComparisonSummary GetPackageData(string sessionId, byte[] packageData)
        {
            var importOptions = new PackageDataImportOptions();
            Stream input = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                if (packageData != null)
                {
                    input = new MemoryStream(packageData);
                }

                importOptions.PackageData = input;
                importOptions.SessionId = sessionId;
                // The channel factory is disposed on leaving the using, after the result has been
                // built from the channel's call.
                using (var streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    var result = new SpaPackageComparisonSummary(streamingFactory.CreateChannel().GetImportSpaPackageData(importOptions));
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            finally
            {
                // The finally runs after the return value is built, and it also runs on failure.
                // It disposes the options object and the input stream even when the service call
                // throws.
                if (importOptions != null)
                {
                    importOptions.Dispose();
                    importOptions = null;
                }

                if (packageData != null)
                {
                    packageData = null;
                }

                if (input != null)
                {
                    input.Dispose();
                    input = null;
                }
            }
        }

        /// <summary>
        /// Imports with the caller's SpaPackageImportOptions used as given. new MemoryStream(null)
        /// throws ArgumentNullException, so null packageData fails inside the try and is converted
        /// like any other error.
        /// </summary>
        public SpaPackageImportResult ImportPackage(string sessionId, byte[] packageData, SpaPackageImportOptions importOptions)
        {
            try
            {
                var importResult = new SpaPackageImportResult();
                var packageDataForImport = new SpaPackageImportExportData();

                ResourceIdentity sessionResource = SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);
                using (var inputStream = new MemoryStream(packageData))
                {
                    // The same inputStream goes on to GetSpaPackageImportResult after
                    // GetPackageDataFromStream has read from it, together with the parsed data.
                    packageDataForImport = this.GetPackageDataFromStream(inputStream);
                    importResult = this.GetSpaPackageImportResult(sessionId, importOptions, sessionResource, inputStream, packageDataForImport);
                }

                return importResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Converts SpaPackageImportOptions2 into a full SpaPackageImportOptions. It first selects
        /// every item in the parsed package, then applies the caller's options, then imports
        /// through the shared GetSpaPackageImportResult path.
        /// </summary>
        public SpaPackageImportResult ImportPackage2(string sessionId, byte[] packageData, SpaPackageImportOptions2 importOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
                var sessionResource = SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);
                var importResult = new SpaPackageImportResult();
                var packageDataForImport = new SpaPackageImportExportData();
                var tempImportOptions = new SpaPackageImportOptions();

                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                using (var inputStream = new MemoryStream(packageData))
                {
                    packageDataForImport = this.GetPackageDataFromStream(inputStream);

                    // Select all elements for import.
                    SelectAllItemsInImportOptions(packageDataForImport, tempImportOptions);

                    // This block will populate all values in the SpaPackageImportOptions
                    { 
                        // Runs after SelectAllItemsInImportOptions, so whatever it writes into
                        // tempImportOptions takes effect over the select-all result.
                        PopulateSpaPackageImportOptions(importOptions, tempImportOptions);
                    }

                    importResult = this.GetSpaPackageImportResult(sessionId, tempImportOptions, sessionResource, inputStream, packageDataForImport);
                }

                return importResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Follows the same flow as ImportPackage2, but the SpaPackageImportOptions3 instance fills
        /// tempImportOptions itself. It is also given the parsed package's Deployment, so it can
        /// work from deployment data in the package.
        /// </summary>
        public SpaPackageImportResult ImportPackageFromBytes(string sessionId, byte[] packageData, SpaPackageImportOptions3 importOptions)
        {
            // Checked before the try, unlike ImportPackage2, so a null importOptions does not pass
            // through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

            try
            {
                var sessionResource = SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);
                var importResult = new SpaPackageImportResult();
                var packageDataForImport = new SpaPackageImportExportData();
                var tempImportOptions = new SpaPackageImportOptions();

                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                using (var inputStream = new MemoryStream(packageData))
                {
                    packageDataForImport = this.GetPackageDataFromStream(inputStream);
                    SelectAllItemsInImportOptions(packageDataForImport, tempImportOptions);

                    // This block will populate all values in the tempImportOptions
                    { 
                        // tempImportOptions is passed by ref, so the method may replace the
                        // object. Whatever the variable holds afterwards is what gets imported.
                        importOptions.PopulateSpaPackageImportOptions(importOptions, ref tempImportOptions, packageDataForImport.Deployment);
                    }

                    importResult = this.GetSpaPackageImportResult(sessionId, tempImportOptions, sessionResource, inputStream, packageDataForImport);
                }
                    
                return importResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Imports from a server-side file and reshapes the result. It is refused in multitenant
        /// deployments, and the rich SpaPackageImportResult is reduced to success, error info and
        /// rollback log.
        /// </summary>
        public PackageImportResult ImportPackageFromFile(string sessionId, string packageDataPath, SpaPackageImportOptions3 importOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                SessionValidator.Validate(ref sessionId, false, AclType.ProcessLibraryAdmin);

                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorInfo.ErrorCodePkgSvceNotAllowedMultiTenant, null, new StackFrame().GetMethod().Name);
                }

                // File.ReadAllBytes loads the whole file into memory; a missing or unreadable path
                // throws, and the catch below converts it.
                var data = File.ReadAllBytes(packageDataPath);
                // ImportPackageFromBytes validates the session and options again and converts its
                // own exceptions before they reach this catch.
                var spaPackageImportResult = this.ImportPackageFromBytes(sessionId, data, importOptions);
                var packageImportResult = new PackageImportResult();
                bool importSucceeded = false;
                
                // importSucceeded starts false and is set only through the ref argument, so it
                // reports failure unless ProcessImportPackageFromFileErrors sets it to true.
                packageImportResult.ErrorInfo = this.ProcessImportPackageFromFileErrors(spaPackageImportResult, ref importSucceeded);

                packageImportResult.ImportSucceeded = importSucceeded;

                // The rollback log is copied unchanged from the byte-based import result.
                packageImportResult.RollbackLog = spaPackageImportResult.RollbackLog;

                return packageImportResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion Public Methods
    }
}
