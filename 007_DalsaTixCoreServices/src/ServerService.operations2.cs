/*
 * Server operations exposed by ServerService, split over two partial class blocks. Almost every
 * public method has the same shape. It checks arguments, validates the session (some methods also
 * demand a System read or write permission, or a Server Designer permission), and hands the work
 * to a ServerReader, ServerWriter or helper created for that one call. It then rethrows anything
 * that escapes as the object returned by ExceptionHandler.ProcessExceptionAsFault. No instance
 * state is kept between calls. Shared data lives in the static GlobalSettings and
 * ApplicationSettings, which some methods read and GetCloudExtractInfo also writes. Argument
 * checks placed before a try block are not passed through that conversion.
 */
using System;
using System.IO;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Common.Audit;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The server operations of the contract whose reader or writer method takes other arguments
    /// than the contract (a filter built from the parameters, the session's resource, one call
    /// per item).
    /// </summary>
    public partial class ServerService
    {
        /// <summary>
        /// Returns the server settings read by a fresh ServerReader. The session is checked only
        /// when validateSession is true, and the other two flags change nothing in what this method
        /// does.
        /// </summary>
        public ServerSettings GetServerSettings(string sessionId, bool validateSession, bool populateCaptureSettings, bool validateProfileCheck = false)
        {
            try
            {
                // With validateSession false the session id is never examined, so the reader runs
                // whatever value was passed.
                if (validateSession)
                    SessionValidator.Validate(ref sessionId);
                // The reader always fills the capture profiles of the settings.
                return new ServerReader().GetServerSettings();
            }
            catch (System.Exception ex)
            {
                // ProcessExceptionAsFault builds the exception that is thrown here, so callers
                // receive the handler's converted form and never the raw exception from the
                // validator or the reader.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same flow as GetServerSettings but returns the ServerSettings2 shape. Session validation
        /// again depends only on validateSession, and populateCaptureSettings does not change the
        /// call made.
        /// </summary>
        public ServerSettings2 GetServerSettings2(string sessionId, bool validateSession, bool populateCaptureSettings)
        {
            try
            {
                if (validateSession)
                    SessionValidator.Validate(ref sessionId);
                // A new reader is created per call, so nothing read here is cached on the service
                // instance.
                return new ServerReader().GetServerSettings2();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves server-wide settings; the session must hold System write permission, checked
        /// before any change is made to the passed object.
        /// </summary>
        public void UpdateServerSettings(string sessionId, ServerSettings serverSettings, bool validateProfileCheck = false)
        {
            try
            {
                // Validate takes sessionId by ref, so the value it leaves there is the one used
                // afterwards, and the returned identity is the session's resource used for
                // stamping and for the writer.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The caller's settings object is changed in place: LastModifiedBy is overwritten
                // with the session's resource id whatever the client sent.
                serverSettings.LastModifiedBy = resourceIdentity.Id;
                // The writer receives both the stamped settings and the same identity; if
                // validation threw, this line is never reached and nothing is written.
                new ServerWriter().UpdateServerSettings(serverSettings, resourceIdentity, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads one import connection for any valid session; by default the password is masked
        /// before the object leaves the service.
        /// </summary>
        public ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity, bool maskPassword = true)
        {
            try
            {
                // Plain validation with no ACL arguments, so any live session may read
                // connections.
                SessionValidator.Validate(ref sessionId);
                ImportConnection importConnection = new ServerReader().GetImportConnection(identity);
                // The null check covers an identity the reader does not find: null is returned to
                // the caller as is rather than failing inside ApplyPasswordMask.
                if (maskPassword && importConnection != null)
                    importConnection.ApplyPasswordMask();
                // With maskPassword false the connection goes back exactly as the reader produced
                // it.
                return importConnection;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Collection form of GetImportConnection with the same masking default; a null collection
        /// is returned untouched.
        /// </summary>
        public ImportConnectionCollection GetImportConnections2(string sessionId, bool maskPassword = true)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ImportConnectionCollection importConnections = new ServerReader().GetImportConnections2();
                if (maskPassword && importConnections != null)
                {
                    // Every connection in the collection is masked in place before the collection
                    // is returned, so a partial mask only happens if ApplyPasswordMask throws
                    // midway.
                    foreach (ImportConnection importConnection in importConnections)
                        importConnection.ApplyPasswordMask();
                }

                return importConnections;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Looks up a session variable by id for any valid session; only Id is set on the identity
        /// passed to the reader.
        /// </summary>
        public SessionVariable GetSessionVariableById(string sessionId, String variableId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // variableId is not checked here; a null or empty id reaches the reader unchanged.
                return new DalsaTix.Core.Variables.VariableReader().GetSessionVariableById(new SessionVariableIdentity { Id = variableId });
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Writes business data variables for a rule after a plain session check with no ACL
        /// arguments.
        /// </summary>
        public void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The rule identity and the variable collection are passed straight through; what
                // counts as an update is decided by the writer.
                new ServerWriter().UpdateBusinessRuleData(ruleIdentity, updatedVariables);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Switches whether resource passwords use the stored security key; needs System write
        /// permission.
        /// </summary>
        public void UpdateUseSecurityKeyForResourcePasswords(string sessionId, bool useSecurityKeyForResourcePasswords)
        {
            try
            {
                // The key passed to the writer is read from the server in the same call, so the
                // writer always gets the currently stored key and never one from the client.
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The security key itself stays; only the flag that says whether resource
                // passwords are encrypted with it changes.
                new ServerWriter().UpdateUseSecurityKeyForResourcePasswords(useSecurityKeyForResourcePasswords, true, new ServerReader().GetSecurityKey(), true);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Records whether this machine is active for the running service type; any valid session
        /// may do it.
        /// </summary>
        public void UpdateMachineStatus(string sessionId, bool isActive)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The machine is identified by Environment.MachineName and
                // ServiceHelper.GetServiceType, so the call always marks the host that runs this
                // service, never another machine.
                new ServerWriter().SetMachineStatus(isActive, ServiceHelper.GetServiceType, Environment.MachineName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads audit entries between two dates for the given types; category and level arrive as
        /// short and are turned into enum values for the filter.
        /// </summary>
        public AuditEntryCollection GetAuditEntries(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate, short category, short level)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The casts on category and level do no range check: a value such as 7 becomes
                // (AuditEntryCategory)7 even when no member has that value, and the reader
                // receives it as is.
                AuditEntriesFilter filter = new AuditEntriesFilter
                {
                    AuditTypes = auditTypes,
                    FromDateTime = fromDate,
                    ToDateTime = toDate,
                    Category = (AuditEntryCategory)category,
                    Level = (AuditEntryLevel)level
                };
                // Filtering by dates, types, category and level is left entirely to the audit
                // reader.
                return new DalsaTix.Core.Audit.AuditReader().GetAuditEntries(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a job schedule after a System write check; forceDelete does not alter the writer
        /// call.
        /// </summary>
        public void DeleteJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity, bool forceDelete = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // DeleteSchedule further down uses the same writer call after converting its own
                // identity type.
                new ServerWriter().DeleteJobScheduler(jobScheduleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Activates a product license from an activation code and a server name; there is no
        /// session argument, so no session check happens here.
        /// </summary>
        public void ActivateProductLicense2(string activationCode, string serverName)
        {
            try
            {
                // Any exception from the licensing helper is converted by the catch below like
                // every other operation.
                new DalsaTix.Core.Licensing.ProductLicenseHelper().ActivateProductLicense(activationCode, serverName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Automatic activation from serial number, product code and machine id; like
        /// ActivateProductLicense2 it runs without a session.
        /// </summary>
        public void ActivateProductLicenseAutomatically2(string serialNumber, string productCode, string machineId, string serverName)
        {
            try
            {
                new DalsaTix.Core.Licensing.ProductLicenseHelper().ActivateProductLicenseAutomatically(serialNumber, productCode, machineId, serverName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves the license server list after a System write check.
        /// </summary>
        public void UpdateProductLicenseServers(string sessionId, LicenseServers licenseServers)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Licensing.ProductLicenseHelper().SaveLicenseServers(licenseServers);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same save as UpdateProductLicenseServers but with no session argument, so no permission
        /// is checked before the helper writes.
        /// </summary>
        public void UpdateProductLicenseServers2(LicenseServers licenseServers)
        {
            try
            {
                new DalsaTix.Core.Licensing.ProductLicenseHelper().SaveLicenseServers(licenseServers);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Separation profile identities for any valid session.
        /// </summary>
        public SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSeparationProfiles();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Full separation profile objects rather than identities.
        /// </summary>
        public SeparationProfileCollection GetSeparationProfileCollection(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSeparationProfileCollection();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Summaries of separation profiles; ignoreMaintenanceAccess is not passed to the reader.
        /// </summary>
        public SeparationProfileSummaryCollection GetSeparationProfileSummaries(string sessionId, bool ignoreMaintenanceAccess)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSeparationProfileSummaries();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Scan profile identities for any valid session.
        /// </summary>
        public ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetScanVrsProfiles();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// PDF generation profile identities for any valid session.
        /// </summary>
        public PdfGenerationProfileIdentityCollection GetPdfGenerationProfileIdentities(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetPdfGenerationProfileIdentities();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Document conversion profile identities for any valid session.
        /// </summary>
        public DocConversionProfileIdentityCollection GetDocConversionProfiles(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDocConversionProfiles();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a separation profile. The session is validated without ACL arguments, and
        /// CheckResourcePermissionForCaptureProfile then decides whether this resource may change
        /// capture profiles.
        /// </summary>
        public void AddSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // The permission check must run before the writer: if it throws, nothing is added.
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                // The writer also gets the session's resource identity along with the profile.
                new ServerWriter().AddSeparationProfile(separationProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update counterpart of AddSeparationProfile with the same two-step check.
        /// </summary>
        public void UpdateSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Same ordering rule: the capture-profile permission check precedes the write.
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                new ServerWriter().UpdateSeparationProfile(separationProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a barcode and patchcode profile under the same capture-profile permission check.
        /// </summary>
        public void AddBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                new ServerWriter().AddBarcodePatchcodeProfile(barcodePatchcodeProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update counterpart of AddBarcodePatchcodeProfile with the same checks.
        /// </summary>
        public void UpdateBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                new ServerWriter().UpdateBarcodePatchcodeProfile(barcodePatchcodeProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Worker groups linked to the given server, read by the resource reader for any valid
        /// session.
        /// </summary>
        public ResourceDetailsCollection GetWorkerGroupsForServer(string sessionId, ServerIdentity serverIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Resource.ResourceReader().GetWorkerGroupsForServer(serverIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads package information from raw bytes, treating the package as non-legacy; validation
        /// and error conversion happen in GetPackageInformation2.
        /// </summary>
        public PackageInformation GetPackageInformation(string sessionId, byte[] packageData)
        {
            return GetPackageInformation2(sessionId, packageData, false);
        }

        /// <summary>
        /// Wraps the package bytes in a MemoryStream and hands it to GetPackageInformation3.
        /// </summary>
        public PackageInformation GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // A null packageData makes the MemoryStream constructor throw
                // ArgumentNullException, which the catch converts like any other error.
                using (MemoryStream packageStream = new MemoryStream(packageData))
                {
                    // The stream is disposed when the using block ends, so GetPackageInformation3
                    // has to finish reading it before it returns.
                    return GetPackageInformation3(packageStream, isLegacy);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Checks one rule for any valid session by delegating to InternalValidateRule, which the
        /// batch form and ValidateConditionText also use.
        /// </summary>
        public ConditionValidationResult ValidateRule(string sessionId, Rule rule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return InternalValidateRule(rule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Validates a list of rules and returns one result per rule.
        /// </summary>
        public ConditionValidationResultCollection ValidateRules(string sessionId, RuleCollection rules)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Results are added in the order the rules are enumerated, so result i belongs to
                // rule i; an empty rule collection gives an empty result collection.
                ConditionValidationResultCollection results = new ConditionValidationResultCollection();
                foreach (Rule rule in rules)
                {
                    // If InternalValidateRule throws for one rule, the whole call fails and none
                    // of the results gathered so far are returned.
                    results.Add(InternalValidateRule(rule));
                }

                return results;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Lists server variables as summaries, with the filter limited to the calling session's
        /// resource.
        /// </summary>
        public VariableSummaryCollection GetServerVariables(string sessionId, ServerVariablesFilter serverVariablesFilter)
        {
            try
            {
                // Whatever ResourceIdentity the client put in the filter is replaced with the
                // validated session's identity before the reader sees it.
                serverVariablesFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);
                // Without a ServerIdentity in the filter, the server this service runs on
                // (GlobalSettings.ServerId) is used.
                ServerIdentity serverIdentity = serverVariablesFilter.ServerIdentity ?? new ServerIdentity { Id = DalsaTix.Core.Model.GlobalSettings.ServerId };
                VariableSummaryCollection variableSummaries = new VariableSummaryCollection();
                foreach (Variable variable in new ServerReader().GetServerVariables(serverIdentity, serverVariablesFilter))
                {
                    // Each variable converts itself to a summary; the summary list keeps the
                    // reader's order.
                    variableSummaries.Add(variable.ConvertVariableToVariableSummary(variable));
                }

                return variableSummaries;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes straight to SecurityService.EncryptStrings, which does its own session handling;
        /// there is no try or conversion in this method.
        /// </summary>
        public DalsaTix.Core.Model.StringCollection EncryptStrings(string sessionId, DalsaTix.Core.Model.StringCollection unencryptedData)
        {
            return new SecurityService().EncryptStrings(sessionId, unencryptedData);
        }

        /// <summary>
        /// Validates the session, then returns the result of the parameterless
        /// GetProductVersionDetails overload.
        /// </summary>
        public ProductVersionDetails GetProductVersionDetails(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return GetProductVersionDetails();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}

namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.CloudExtract;
    using DalsaTix.Core.Model.Document;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.RetentionPolicy;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DocumentFieldCollection = DalsaTix.Core.Model.Integration.DocumentFieldCollection;

    /// <summary>
    /// The server operations of the contract that join the private helpers of the other
    /// ServerService parts (package import, document generation, retention, schedules) to the
    /// readers and writers of the core.
    /// </summary>
    public partial class ServerService
    {
        /// <summary>
        /// Stores an asset through the core asset service and returns the id it assigns. assetName
        /// is checked before the try block, so an empty name raises the validator's exception
        /// unconverted.
        /// </summary>
        public string AddAssetData(string sessionId, string assetName, byte[] assetData, AssetType assetType, CategoryIdentity categoryIdentity = null)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assetName", assetName);
            try
            {
                // The session id, possibly updated by the validator, is the one forwarded to the
                // asset service below.
                SessionValidator.Validate(ref sessionId);
                // The asset is built here from name, type and data; assetData is not checked and
                // may be null or empty.
                Asset asset = new Asset();
                asset.Identity = new AssetIdentity { Name = assetName, AssetType = assetType };
                // With no category given, the asset goes into the default category named by
                // CategoryConstants.DefaultCategoryId.
                asset.Category = categoryIdentity ?? new CategoryIdentity { Id = DalsaTix.Core.Model.Constants.CategoryConstants.DefaultCategoryId };
                asset.AssetData = assetData;
                // The channel factory is created per call and disposed by the using block once the
                // remote call has returned.
                using (CoreServiceChannelFactory<IAssetService> channelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Only the Id of the identity returned by AddAsset reaches the caller.
                    return channelFactory.CreateChannel().AddAsset(sessionId, asset).Id;
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes an asset by id through the asset service; assetId is checked before the try
        /// block.
        /// </summary>
        public void DeleteAssetData(string sessionId, string assetId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assetId", assetId);
            try
            {
                SessionValidator.Validate(ref sessionId);
                using (CoreServiceChannelFactory<IAssetService> channelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Only Id is set on the identity, so the asset service has to find the asset
                    // by id alone.
                    channelFactory.CreateChannel().DeleteAsset(sessionId, new AssetIdentity { Id = assetId });
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns an asset's bytes found by name and type, in two calls to the asset service.
        /// </summary>
        public byte[] GetAssetDataByNameAndType(string sessionId, string assetName, AssetType assetType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assetName", assetName);
            try
            {
                SessionValidator.Validate(ref sessionId);
                using (CoreServiceChannelFactory<IAssetService> channelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    IAssetService assetService = channelFactory.CreateChannel();
                    // The first call turns name and type into a full identity; the second fetches
                    // the asset with that identity.
                    AssetIdentity assetIdentity = assetService.GetAssetIdentity(sessionId, new AssetIdentity { Name = assetName, AssetType = assetType });
                    // A null identity skips the second call, so an unknown name and an asset that
                    // cannot be fetched both end at the same check below.
                    Asset asset = assetIdentity == null ? null : assetService.GetAsset(sessionId, assetIdentity);
                    if (asset == null)
                    {
                        // The user exception is thrown inside the try, so it too passes through
                        // ProcessExceptionAsFault before reaching the caller.
                        throw ExceptionHandler.CreateUserException(ErrorCode.AssetNotFound, null);
                    }

                    return asset.AssetData;
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a schedule from the contract's NewSchedule shape; needs System write permission
        /// and returns the new schedule's identity in the contract shape.
        /// </summary>
        public ScheduleIdentity AddSchedule(string sessionId, NewSchedule newSchedule)
        {
            ArgumentValidator.ValidateForNotNull("newSchedule", newSchedule);
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                JobSchedule jobSchedule = new JobSchedule();
                // The contract object is copied into a JobSchedule first, because every later
                // check and the writer work on JobSchedule.
                jobSchedule.PopulateJobScheduleFromNewSchedule(newSchedule);
                // Only deployment schedules go through ValidateScheduleSettings; other schedule
                // types skip straight to the general check.
                if (jobSchedule.Identity.ScheduleType == ScheduleType.DeploymentSchedule)
                {
                    ValidateScheduleSettings(jobSchedule);
                }

                // The general check receives false here and true in UpdateSchedule, the only
                // difference between the two validation paths.
                JobScheduleProcessor.ValidateJobSchedule(jobSchedule, resource, false);
                // The editing user is stamped only after both checks pass, and is always the
                // session's resource id.
                jobSchedule.LastModifiedUser = resource.Id;
                JobScheduleIdentity added = new ServerWriter().AddSchedule(jobSchedule);
                ScheduleIdentity scheduleIdentity = new ScheduleIdentity();
                // The writer's JobScheduleIdentity is converted back so the caller gets the same
                // identity type it uses in DeleteSchedule and GetScheduleDetails.
                scheduleIdentity.PopulateScheduleIdentityFromJobScheduleIdentity(added);
                return scheduleIdentity;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update counterpart of AddSchedule: same conversion, same checks, then ModifySchedule,
        /// with nothing returned.
        /// </summary>
        public void UpdateSchedule(string sessionId, UpdatedSchedule updatedSchedule)
        {
            ArgumentValidator.ValidateForNotNull("updatedSchedule", updatedSchedule);
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                JobSchedule jobSchedule = new JobSchedule();
                jobSchedule.PopulateJobScheduleFromUpdatedSchedule(updatedSchedule);
                if (jobSchedule.Identity.ScheduleType == ScheduleType.DeploymentSchedule)
                {
                    ValidateScheduleSettings(jobSchedule);
                }

                // Passing true marks this as a change to an existing schedule for
                // ValidateJobSchedule.
                JobScheduleProcessor.ValidateJobSchedule(jobSchedule, resource, true);
                jobSchedule.LastModifiedUser = resource.Id;
                new ServerWriter().ModifySchedule(jobSchedule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a schedule given in the contract's identity shape after a System write check.
        /// </summary>
        public void DeleteSchedule(string sessionId, ScheduleIdentity scheduleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                JobScheduleIdentity jobScheduleIdentity = new JobScheduleIdentity();
                // The contract identity is converted to a JobScheduleIdentity because the writer
                // only accepts that type.
                jobScheduleIdentity.PopulateJobScheduleIdentityFromScheduleIdentity(scheduleIdentity);
                new ServerWriter().DeleteJobScheduler(jobScheduleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns one schedule's details when it exists, matches the requested category, and the
        /// caller can reach that category.
        /// </summary>
        public Schedule GetScheduleDetails(string sessionId, ScheduleIdentity scheduleIdentity, CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);
            try
            {
                // Plain validation, with no ACL arguments; access is decided later by the category
                // check.
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                JobScheduleIdentity jobScheduleIdentity = new JobScheduleIdentity();
                jobScheduleIdentity.PopulateJobScheduleIdentityFromScheduleIdentity(scheduleIdentity);
                JobSchedule jobSchedule = new ServerReader().GetScheduleDetails(jobScheduleIdentity);
                // A schedule the reader cannot find raises CSScheduleNotExists.
                if (jobSchedule == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleNotExists);
                }

                // A schedule asked for under a category must stand in that category.
                if (categoryIdentity != null && !string.IsNullOrEmpty(categoryIdentity.Id) && jobSchedule.Category != null
                    && !string.Equals(categoryIdentity.Id, jobSchedule.Category.Id, StringComparison.OrdinalIgnoreCase))
                {
                    // The match ignores case, so a requested id of "abc" matches a stored "ABC". A
                    // null or empty requested id, or a schedule with no category, skips this
                    // check. A mismatch is reported the same way as a schedule that does not
                    // exist.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleNotExists);
                }

                // Access is judged on the schedule's stored category, not the one in the request;
                // a denial raises CSPermissionDeniedOnUpdateJobSchedule.
                if (!new DalsaTix.Core.Categories.CategoryReader().HasAccess(resource, jobSchedule.Category))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSPermissionDeniedOnUpdateJobSchedule);
                }

                Schedule schedule = new Schedule();
                // The schedule is converted to the contract shape only after every check has
                // passed.
                schedule.PopulateScheduleFromJobSchedule(jobSchedule);
                return schedule;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Runs a deployment schedule at once by deploying its package to each server listed in its
        /// settings; needs System write permission.
        /// </summary>
        public void ExecuteDeploymentSchedule(string sessionId, JobSchedule jobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("jobSchedule", jobSchedule);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The settings are checked before anything is deployed, so a schedule that fails
                // the check deploys to no server.
                ValidateScheduleSettings(jobSchedule);
                // The property chain is dereferenced without null checks; any null link throws,
                // and the catch converts the error.
                var deploymentSettings = jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings;
                var packageService = new PackageService();
                // The package goes to each server of the schedule in turn; a failure on one server
                // stops the run and is reported as the fault.
                foreach (DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity server in deploymentSettings.DeploymentServers)
                {
                    // One Deployment per server, all carrying the same package identity; only the
                    // target server changes between iterations.
                    var deployment = new DalsaTix.Core.Model.SpaPackages.Deployment
                    {
                        PackageIdentity = deploymentSettings.PackageIdentity,
                        DeploymentServerIdentity = server,
                    };
                    // PackageService receives the session id as left by the validator.
                    packageService.DeployPackage(sessionId, deployment);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a web service reference after a System write check. The writer receives the
        /// resource argument passed in, not the validated session's identity.
        /// </summary>
        public void AddWebReference(string sessionId, WebService webService, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // Without a settings entity, WebServiceSettings is written as the caller sent it,
                // and no certificate encryption runs.
                if (webService.WebServiceSettingsEntity != null)
                {
                    // Certificate settings are encrypted before serialization, so the XML built on
                    // the next line contains the encrypted values; swapping the two lines would
                    // serialize them unencrypted.
                    EncryptCertificateSettings(webService, false);
                    // The entity is serialized into the WebServiceSettings text property, and that
                    // text is what the writer stores.
                    webService.WebServiceSettings = XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity);
                }

                new ServerWriter().AddWebServiceReference(webService, resource, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Builds a document from a template into a file path and returns either rendered HTML or
        /// the saved file's path. There is no try here, so errors come from InternalCreateDocument
        /// in whatever form it raises them.
        /// </summary>
        public string CreateDocument(string sessionId, string templatePath, string outFilePath, string outFileName, bool overwrite, DocumentFieldCollection docFields, short documentType)
        {
            // The two false arguments mean no repository save and no loading from a store; the
            // location is always a file path.
            CreateDocumentResult result = InternalCreateDocument(sessionId, templatePath, outFilePath, outFileName, overwrite, docFields, documentType, false, false, DocumentLocation.FilePath);
            // A PDF request answers with the rendered HTML; a Word document with the path it was
            // saved to.
            if (documentType == (short)DalsaTix.Core.Model.Enumerations.DocumentType.Pdf)
            {
                return result.HtmlOutput;
            }

            // The returned path is built here, not read back from the result. outFilePath "out"
            // with outFileName "report.doc" gives Path.Combine("out", "report.docx"). A null
            // outFilePath gives just "report.docx".
            return Path.Combine(outFilePath ?? string.Empty, Path.GetFileNameWithoutExtension(outFileName) + ".docx");
        }

        /// <summary>
        /// Document creation driven by a CreateDocumentInfo; the document can also be saved to the
        /// document repository.
        /// </summary>
        public CreateDocumentResult CreateDocument2(string sessionId, CreateDocumentInfo createDocumentInfo)
        {
            ArgumentValidator.ValidateForNotNull("createDocumentInfo", createDocumentInfo);
            // Saving to the repository is decided only by DocumentSaveLocationType; the same flag
            // also goes into InternalCreateDocument.
            bool saveToRepository = createDocumentInfo.DocumentSaveLocationType == DocumentLocation.DocumentRepository;
            // This call sits outside the try block, so only the repository save below is converted
            // by this method's catch.
            CreateDocumentResult result = InternalCreateDocument(
                sessionId, createDocumentInfo.TemplatePath, createDocumentInfo.TargetFilePath, createDocumentInfo.TargetFileName,
                createDocumentInfo.Overwrite, createDocumentInfo.DocumentFields, createDocumentInfo.DocumentFormat,
                saveToRepository, createDocumentInfo.LoadFromStore, createDocumentInfo.DocumentSaveLocationType);
            try
            {
                // The save is skipped when creation produced no Document, and the result is still
                // returned.
                if (saveToRepository && result.Document != null)
                {
                    // SaveDocument receives the original info and the result together, so it can
                    // use both the target settings and the produced document.
                    SaveDocument(sessionId, createDocumentInfo, result);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Runs one retention cleanup pass over many kinds of data; needs System write permission.
        /// </summary>
        public void DeleteItems(string sessionId, RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskData)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The settings come from the in-memory GlobalSettings rather than a fresh read.
                ServerSettingsServerEntity serverEntity = GlobalSettings.ServerSettings.ServerEntity;
                // Servers with no retention settings get a default-constructed object, so every
                // delete step still receives a non-null argument.
                RetentionPolicyServerSettings retentionSettings = serverEntity.RetentionPolicyServerSettings ?? new RetentionPolicyServerSettings();
                // The time is taken once, so every step that measures age uses the same reference
                // moment even if the pass runs long.
                DateTime currentDateTime = DateTime.Now;

                // The failures of the previous run are cleared first, so the list shows this run only.
                DeleteRetentionPolicyFailures();
                // The steps run one after another with no try between them: an exception in any
                // step stops all later steps, and what earlier steps deleted stays deleted.
                DeleteJobs(currentDateTime, retentionPolicyWorkerTaskData);
                DeleteBusinessRules(retentionSettings);
                DeleteBusinessProcesses(retentionSettings);
                DeleteSkins(retentionSettings);
                DeleteResources(currentDateTime, retentionSettings);
                DeleteForms(retentionSettings);
                DeleteAuditLogEntries(currentDateTime, retentionSettings);
                DeleteWorkerTaskHistory();
                // The inactive-machine step takes its interval from InactiveMachineRetentionInDays
                // on the server entity, not from the retention settings.
                UpdateInactiveMachinesBasedOnRetentionInterval(currentDateTime, serverEntity.InactiveMachineRetentionInDays);
                DeletePacks(currentDateTime, retentionSettings);
                DeleteClassificationGroup(retentionSettings);
                DeleteExtractionGroup(retentionSettings);
                DeleteFolderType(retentionSettings);
                DeleteDocumentVariants(retentionSettings);
                DeleteDataModels(retentionSettings);
                DeletePackages(retentionSettings);
                DeleteTestSuites(retentionSettings);
                DeleteQuickApps(retentionSettings);
                // The document step and the empty-folder step are the only ones that take the
                // session id.
                DeleteDocuments(sessionId, retentionSettings, currentDateTime);
                // The empty-folder pass runs last, after the document deletions of the same run
                // have finished.
                DeleteEmptyFolders(sessionId, currentDateTime, retentionSettings);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Hands capture binaries waiting for deletion to background tasks, one task per chunk;
        /// needs System write permission.
        /// </summary>
        public void DeletePendingCaptureBinaries(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The chunk size comes from server settings; zero or a negative value falls back
                // to 500, while 200 stays 200.
                int chunkSize = GlobalSettings.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerChunkSize;
                if (chunkSize <= 0)
                {
                    chunkSize = 500;
                }

                // Each chunk of binaries marked for deletion becomes one background task.
                var chunks = new DalsaTix.Core.Capture.CaptureDocumentProcessor().TakePendingDeleteBinariesForCleanUp(sessionId, 0, chunkSize);
                // A null chunk list means nothing is pending, and no task is added.
                if (chunks != null)
                {
                    foreach (PendingDeleteBinaryChunk chunk in chunks)
                    {
                        // Chunks are queued here, not deleted; the deletion happens when each
                        // worker task runs.
                        AddDeleteCaptureBinaryWorkerTask(chunk);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Runs a business rule with the given inputs for any valid session and returns its
        /// outputs.
        /// </summary>
        public BusinessRuleOutputCollection EvaluateBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus, DataFormat dataFormat, bool allowDigitalAssistantRules = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The executor takes allowDigitalAssistantRules before dataFormat, the reverse of
                // this method's parameter order.
                return new DalsaTix.Core.BusinessRules.BusinessRuleExecutor().EvaluateRule(businessRuleIdentity, ruleInputs, verifyReleasedStatus, allowDigitalAssistantRules, dataFormat);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Builds a JSON payload describing how to call a business rule over REST at serviceUrl;
        /// needs System write permission.
        /// </summary>
        public DalsaTix.Core.Model.Server.JsonPayload GenerateRestSdkJsonPayloadForBusinessRule(String sessionId, String serviceUrl, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new DalsaTix.Core.JsonPayload.JsonPayloadGenerator().GenerateRestJsonPayloadForBusinessRule(serviceUrl, ruleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Exports the chosen work allocation rules as one XML document; needs System read
        /// permission and a non-null identity collection.
        /// </summary>
        public ExportedWorkAllocationRuleCollection ExportWorkAllocationRules(string sessionId, WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentityCollection", workAllocationRuleIdentityCollection);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);
                DalsaTix.Core.Model.StringCollection ids = new DalsaTix.Core.Model.StringCollection();
                // Only the Id of each identity is used; the ids keep the order of the identity
                // collection.
                ids.AddRange(workAllocationRuleIdentityCollection.Select(a => a.Id));
                WorkAllocationRuleEntityCollection rules = new ServerReader().GetWorkAllocationRules(ids);

                // The importer reads the whole rule collection from the XML of the first entry.
                ExportedWorkAllocationRuleCollection exported = new ExportedWorkAllocationRuleCollection();
                // Every rule goes into this single entry, so the result always holds exactly one
                // item, named WorkAllocationRules.xml, whatever the number of rules.
                exported.Add(new ExportedWorkAllocationRule { Xml = XmlConverter.ConvertToXml(rules), FileName = "WorkAllocationRules.xml" });
                return exported;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports work allocation rules from exported XML entries and returns the save errors; an
        /// empty result means no rule reported an error.
        /// </summary>
        public WorkAllocationRuleImportErrorCollection ImportWorkAllocationRules(string sessionId, ExportedWorkAllocationRuleCollection workAllocationRulesToImport, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRulesToImport", workAllocationRulesToImport);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                var errors = new WorkAllocationRuleImportErrorCollection();
                var helper = new DalsaTix.Core.ImportExport.ImportExportHelper();
                // One rollback log starts as null and is passed by ref to every save, so all rules
                // of this import share it.
                DalsaTix.Core.Model.Package.RollbackLog rollbackLog = null;
                foreach (ExportedWorkAllocationRule exported in workAllocationRulesToImport)
                {
                    // An entry whose XML turns into null is skipped without adding an error.
                    var rules = (WorkAllocationRuleEntityCollection)XmlConverter.ConvertFromXml(exported.Xml, typeof(WorkAllocationRuleEntityCollection));
                    if (rules == null)
                    {
                        continue;
                    }

                    foreach (WorkAllocationRuleEntity rule in rules)
                    {
                        // A rule that fails to save comes back as an error object and the loop
                        // continues; only an exception stops the whole import.
                        WorkAllocationRuleImportError error = helper.SaveWorkAllocationRule(rule, overwrite, ref rollbackLog);
                        if (error != null)
                        {
                            errors.Add(error);
                        }
                    }
                }

                return errors;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports localisation strings for a System-write session, always with overwrite set to
        /// true; autoReleaseForms is passed through.
        /// </summary>
        public LocalisationStringsImportErrorCollection ImportLocalisationStrings(string sessionId, ExportedLocalisationStringsCollection localisationstringsToImport, bool autoReleaseForms)
        {
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                DalsaTix.Core.Model.Package.RollbackLog rollbackLog = null;
                // The rollback log starts as null for each call, so nothing is shared between
                // separate imports.
                return new DalsaTix.Core.ImportExport.ImportExportHelper().InternalImportLocalisationStrings(resource, localisationstringsToImport, true, autoReleaseForms, ref rollbackLog);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Legacy import: overwrite comes from the caller and auto-release is always false.
        /// </summary>
        public LocalisationStringsImportErrorCollection ImportLegacyLocalisationStrings(string sessionId, ExportedLocalisationStringsCollection localisationstringsToImport, bool overwrite)
        {
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                DalsaTix.Core.Model.Package.RollbackLog rollbackLog = null;
                // Legacy strings carry no released forms, so none are released here.
                return new DalsaTix.Core.ImportExport.ImportExportHelper().InternalImportLocalisationStrings(resource, localisationstringsToImport, overwrite, false, ref rollbackLog);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads what a package contains without importing it. It needs the Server Designer
        /// permission, and a null byte array is rejected before the try.
        /// </summary>
        public ImportPackageInfo GetImportPackageData(string sessionId, byte[] packageData, PackageImportType packageImportType)
        {
            ArgumentValidator.ValidateForNotNull("packageData", packageData);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Server, PermissionType.Designer);
                // The stream stays open until InternalGetImportPackageData returns, and is
                // disposed afterwards.
                using (Stream packageStream = new MemoryStream(packageData))
                {
                    // The final true is fixed for this entry point.
                    return InternalGetImportPackageData(sessionId, packageStream, packageImportType, true);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports a package described by one parameter object. This method does no session check
        /// of its own; the session id inside the object goes to InternalImportPackage.
        /// </summary>
        public void ImportPackage(ImportPackageParameter importPackageParameters)
        {
            ArgumentValidator.ValidateForNotNull("importPackageParameters", importPackageParameters);
            try
            {
                InternalImportPackage(importPackageParameters.SessionId, importPackageParameters.StreamData, importPackageParameters.PackageImportOptions);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Byte-array import that returns the import result; like ImportPackage it leaves session
        /// handling to InternalImportPackage.
        /// </summary>
        public ImportPackageResult ImportPackage2(string sessionId, byte[] packageData, PackageImportOptions importOptions)
        {
            try
            {
                return InternalImportPackage(sessionId, packageData, importOptions);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same as ImportPackage2 with an explicit import type.
        /// </summary>
        public ImportPackageResult ImportPackage3(string sessionId, byte[] packageData, PackageImportOptions importOptions, PackageImportType packageImportType)
        {
            try
            {
                return InternalImportPackage(sessionId, packageData, importOptions, packageImportType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Builds an export package and returns it as bytes; needs the Server Designer permission.
        /// </summary>
        public byte[] ExportPackage(string sessionId, PackageExportOptions packageExportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageExportOptions", packageExportOptions);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Server, PermissionType.Designer);
                // The validated session id is written into the options object, so the per-part
                // helpers below that read the options see the same session.
                packageExportOptions.SessionId = sessionId;
                // The stream is threaded through every part: each call takes the current stream
                // and returns the one to use next, which may be a different instance.
                Stream data = new MemoryStream();
                // The selected process maps (with what their export options bring along) go in
                // first, then the capture projects their options name.
                if (packageExportOptions.Processes != null && packageExportOptions.Processes.Count > 0)
                {
                    // With no export options given, defaults are used, and since those are freshly
                    // built they name no capture projects.
                    ProcessExportOptions processExportOptions = packageExportOptions.ProcessExportOption ?? new ProcessExportOptions();
                    // ProcessService writes the exported processes into data and returns their
                    // descriptions, which the reader then turns into package content.
                    ExportedProcessCollection processes = new ProcessService().ExportProcesses(sessionId, packageExportOptions.Processes, processExportOptions, data);
                    var serverReader = new ServerReader();
                    data = serverReader.GetProcessPackage(processes, data);
                    if (processExportOptions.Projects != null && processExportOptions.Projects.Count > 0)
                    {
                        // Capture projects are added only when process maps were selected, because
                        // their list lives inside the process export options.
                        data = serverReader.GetCaptureProjectsPackage(processExportOptions.Projects, data);
                    }
                }

                // Each part adds its own entries to the package stream; a part with nothing
                // selected hands the stream back unchanged.
                data = GetAlertPackageData(sessionId, packageExportOptions, data);
                data = GetTargetPackageData(sessionId, packageExportOptions, data);
                data = GetEventPackageData(sessionId, packageExportOptions, data);
                data = GetWorkAllocationRulePackageData(sessionId, packageExportOptions, data);
                data = GetLocalisationStringsPackageData(sessionId, packageExportOptions, data);
                data = GetPageRenditionsPackageData(sessionId, packageExportOptions, data);
                data = GetTestSuitesPackageData(sessionId, packageExportOptions, data);
                data = GetFormPackageData(sessionId, packageExportOptions, data);
                using (MemoryStream result = new MemoryStream())
                {
                    // The position is reset because the parts leave it at the end after writing;
                    // without this, CopyTo would copy nothing.
                    data.Position = 0;
                    data.CopyTo(result);
                    // The last stream in the chain is disposed here once its bytes have been
                    // copied out.
                    data.Dispose();
                    return result.ToArray();
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Tenant code, tenant id and deployment type for the capture repository, for any valid
        /// session.
        /// </summary>
        public CaptureRepositoryConfiguration GetCaptureRepositoryConfiguration(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                var configuration = new CaptureRepositoryConfiguration();
                configuration.TenantCode = GlobalSettings.GetTenantCode();
                configuration.TenantId = GlobalSettings.GetTenantId();
                // The deployment type is the literal text "Multitenant" or "OnPremise", depending
                // on ApplicationSettings.IsMultitenantDeployment.
                configuration.DeploymentType = ApplicationSettings.IsMultitenantDeployment ? "Multitenant" : "OnPremise";
                return configuration;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the cloud extraction client secret and service location, issuing a new secret
        /// when asked or when none is stored.
        /// </summary>
        public CloudExtractInfo GetCloudExtractInfo(string sessionId, bool refreshKey)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ServerSettingsServerEntity serverEntity = GlobalSettings.ServerSettings.ServerEntity;
                // A refresh, or a server without a secret yet, issues a new client secret and
                // stores it in the server settings.
                if (refreshKey || string.IsNullOrEmpty(serverEntity.CloudExtractClientSecret))
                {
                    // Each GUID is 16 bytes, which Base64 turns into 24 characters, so the secret
                    // is 48 characters long.
                    string secret = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                    // The database write comes before the in-memory update, so if the writer
                    // throws, the shared settings keep the old secret.
                    new ServerWriter().UpdateCloudClientSecretKey(secret);
                    // Updating the shared server entity means later calls see the new secret
                    // without reloading settings.
                    serverEntity.CloudExtractClientSecret = secret;
                }

                return new CloudExtractInfo
                {
                    ClientSecret = serverEntity.CloudExtractClientSecret,
                    ExtractServerUrl = ApplicationSettings.CoreCloudExtractServiceLocation,
                };
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the connection strings from GlobalSettings; needs System read permission.
        /// </summary>
        public DatabaseSettings GetDatabaseSettings(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);
                return new DatabaseSettings
                {
                    MainDBConnectionString = GlobalSettings.MainDBConnectionString,
                    ArchiveDBConnectionString = GlobalSettings.ArchiveDBConnectionString,
                    AuditDBConnectionString = GlobalSettings.AuditDBConnectionString,
                    ProcessIntelligenceDBConnectionString = GlobalSettings.ProcessIntelligenceDBConnectionString,
                    ReportingMainDBConnectionString = GlobalSettings.ReportingMainConnectionString,
                    ReportingStagingDBConnectionString = GlobalSettings.ReportingStagingConnectionString,
                };
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Builds the online help address for this product version for any valid session.
        /// </summary>
        public string GetHelpURL(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                string helpURLBase = ApplicationSettings.OnlineHelpURL;
                // A help base that is null, empty or only whitespace gives an empty string, not an
                // error.
                if (string.IsNullOrWhiteSpace(helpURLBase))
                {
                    return string.Empty;
                }

                // The help is published per major.minor product version.
                return helpURLBase + "/" + OnlineHelp.GetProductVersionForURL(GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// SLA indicators from the global settings, localized before being returned.
        /// </summary>
        public SLAStatusCollection GetSLAStatuses(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return DalsaTix.Core.Localization.LocalizationHelper.LocalizeSlaStatusCollection(GlobalSettings.GetSLAIndicators());
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Work queue figures for a resource; the filter must not be null, and the fields are
        /// copied into a JobActivityFilter.
        /// </summary>
        public WorkQueueOverview GetWorkQueueOverview(string sessionId, ResourceIdentity resource, WorkQueueOverviewFilter activityFilter)
        {
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Names change in the copy: GetActivitiesByRagCount becomes
                // ReturnActivitiesByRagCount, GetCombinedWorkload becomes UseCombinedWorkQueue,
                // and GetIndividualWorkload becomes GetIndividualWorkQueue.
                var filter = new JobActivityFilter
                {
                    GetWorkQueueDefinitionWorkloads = activityFilter.GetWorkQueueDefinitionWorkloads,
                    ReturnActivitiesByRagCount = activityFilter.GetActivitiesByRagCount,
                    ResourceId = resource,
                    UseCombinedWorkQueue = activityFilter.GetCombinedWorkload,
                    GetIndividualWorkQueue = activityFilter.GetIndividualWorkload,
                    StartDateTime = activityFilter.StartDate,
                    EndDateTime = activityFilter.EndDate,
                    Category = activityFilter.CategoryIdentity,
                };
                // The resource from the caller, not the session's own identity, selects whose
                // queues are read.
                return new DalsaTix.Core.WorkQueue.WorkQueueReader().GetWorkQueueOverview(resource, filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Resources with skill and security details, filtered only by what the caller supplies.
        /// </summary>
        public ResourceSummaryCollection GetWorkersForServer(string sessionId, ResourceFilter resourceFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Resource.ResourceReader().GetResourcesWithSkillAndSecurity(resourceFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reloads the trace configuration; it takes no session and checks none.
        /// </summary>
        public void InitializeTraceLogging()
        {
            try
            {
                // Re-reads the trace sources, switches and listeners from the configuration.
                System.Diagnostics.Trace.Refresh();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reports ApplicationSettings.IntegrationServerMode to any valid session.
        /// </summary>
        public bool IsIntegrationServer(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return ApplicationSettings.IntegrationServerMode;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Checks reporting growth and starts the configured escalation process when a threshold is
        /// passed; needs System write permission.
        /// </summary>
        public void MonitorReportingEscalation(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                var serverReader = new ServerReader();
                // The monitoring details are written first, even when the escalation settings turn
                // out to be absent.
                new ServerWriter().AddMonitorReportingDetails();
                ReportingEscalationSettings settings = GetReportingEscalationSettings();
                if (settings == null || settings.EscalationProcess == null)
                {
                    // Returning here also skips the last-run update at the end, so the last
                    // monitor run time only moves when escalation is configured.
                    return;
                }

                // Both reader checks return numbers; any value above zero counts as exceeded.
                bool dailyThresholdExceeded = serverReader.IsDailyThresholdExceeded() > 0;
                bool consecutiveIncreasesExceeded = serverReader.IsConsecutiveIncreasesExceeded(settings.MaxSingleIncrease, settings.ConsecutiveIncreases) > 0;
                if (dailyThresholdExceeded || consecutiveIncreasesExceeded)
                {
                    // With no count details, a default MonitorReportingCount supplies the counts
                    // passed to the process.
                    MonitorReportingCount counts = serverReader.GetMonitorReportingCountDetails() ?? new MonitorReportingCount();
                    // When both checks trip, the reason is always DailyThresholdExceeded, because
                    // the daily check is tested first.
                    string reason = dailyThresholdExceeded ? "DailyThresholdExceeded" : "ConsecutiveIncreasesExceeded";
                    LaunchEscalationProcess(settings.EscalationProcess, reason, settings.MaxSingleIncrease, settings.ConsecutiveIncreases,
                        counts.WsaMessagesCount, counts.EventDataDimCount);
                }

                // The run time is recorded whether or not an escalation was launched.
                new ServerWriter().UpdateLastMonitorRuntime(DateTime.Now);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gathers telemetry for a date range and tenant and posts it as JSON. There is no session,
        /// and the reader updates existingTelemetryLicenses through the ref.
        /// </summary>
        public void PostTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode, ref TelemetryLicenseCollection existingTelemetryLicenses)
        {
            try
            {
                string telemetryUrl = ApplicationSettings.TelemetryUrl;
                string apiKey = GlobalSettings.ServerSettings.ServerEntity.TelemetryAPIKey;
                // The data is read before the endpoint and key are checked, so the ref collection
                // changes even when nothing is sent.
                var metrics = new ServerReader().GetTelemetryData(fromDate, toDate, tenantCode,
                    GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion, ref existingTelemetryLicenses);
                // Without a telemetry endpoint or key the metrics are gathered (so the license
                // totals move on) but not sent.
                if (string.IsNullOrWhiteSpace(telemetryUrl) || string.IsNullOrWhiteSpace(apiKey) || metrics == null)
                {
                    return;
                }

                using (var client = new WebClient())
                {
                    // The request is a JSON POST with the key in the x-api-key header, and UTF-8
                    // is used to encode the body string.
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.Headers["x-api-key"] = apiKey;
                    client.Encoding = Encoding.UTF8;
                    // UploadString blocks until the endpoint answers; a non-success reply raises
                    // an exception that the catch handles.
                    client.UploadString(telemetryUrl, "POST", Newtonsoft.Json.JsonConvert.SerializeObject(metrics));
                }
            }
            catch (System.Exception ex)
            {
                // The full original exception is written only to the log.
                Logger.LogMessage("Error posting telemetry data : " + ex.ToString(), LogCategory.Error);
                // The caller always gets a SendTelemetryError user exception, whatever the
                // original error was.
                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SendTelemetryError), true);
            }
        }

        /// <summary>
        /// Adds or updates each server variable in the list; needs System write permission and a
        /// non-null list.
        /// </summary>
        public void SaveServerVariables(string sessionId, VariableSummaryCollection variableSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("variableSummaryCollection", variableSummaryCollection);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                var serverWriter = new ServerWriter();
                var serverReader = new ServerReader();
                // Variables already on the server are updated, the others (which 017 answers VariableNotExists) added.
                foreach (VariableSummary variable in variableSummaryCollection)
                {
                    bool exists;
                    try
                    {
                        // A null result and a VariableNotExists exception both count as absent, so
                        // either leads to an add.
                        exists = serverReader.GetServerVariable(variable.Identity.Id) != null;
                    }
                    catch (UserException e) when (e.ErrorCode == ErrorCode.VariableNotExists)
                    {
                        // Any other exception from the lookup leaves this loop. Variables saved
                        // before it stay saved, and later ones are not processed.
                        exists = false;
                    }

                    if (exists)
                    {
                        // The write method is chosen per variable, so one list can mix updates and
                        // additions.
                        serverWriter.UpdateServerVariable(variable);
                    }
                    else
                    {
                        serverWriter.AddServerVariable(variable);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Evaluates a calculation expression with the given inputs for any valid session and
        /// returns the resulting value.
        /// </summary>
        public VariableValue TestExpression(string sessionId, VariableValueCollection inputVariables, string ruleText)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.CalculationNode.CalculationNodeExecutor().TestCalculationNode(inputVariables, ruleText);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reports whether a calculation node compiles and runs; the node must not be null.
        /// </summary>
        public ConditionValidationResult ValidateCalculationNode(string sessionId, global::DalsaTix.Core.Model.Calculations.CalculationNode calculationNode)
        {
            ArgumentValidator.ValidateForNotNull("calculationNode", calculationNode);
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The node's scripts are compiled in memory and run once with its input
                // variables; an error in either step makes the node invalid.
                calculationNode.ValidateScript = true;
                try
                {
                    new DalsaTix.Core.CalculationNode.CalculationNodeExecutor().ExecuteCalculationNode(calculationNode, true);
                }
                catch (UserException userException)
                {
                    // Only a UserException is read as "invalid", with its message; any other
                    // exception goes to the outer catch and is converted.
                    return new ConditionValidationResult { IsValid = false, ErrorMessage = userException.Message };
                }

                // A valid node carries an empty error message, not null.
                return new ConditionValidationResult { IsValid = true, ErrorMessage = string.Empty };
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Validates a condition text by wrapping it in a decision rule and reusing
        /// InternalValidateRule.
        /// </summary>
        public ConditionValidationResult ValidateConditionText(string sessionId, string conditionText, JobVariableCollection variables)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                Rule rule = new Rule { Script = conditionText, RuleType = RuleEditorType.DecisionRule };
                // Each job variable becomes a rule input with Variable scope and the same id and
                // types; a null collection leaves the rule with no inputs.
                rule.RuleInputs.AddRange((variables ?? new JobVariableCollection()).Select(variable => new RuleInput { Id = variable.Id, Scope = SourceControlType.Variable, VariableType = variable.VariableType, BaseVariableType = variable.BaseVariableType }));
                return InternalValidateRule(rule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Exports entity definitions as a list of XML strings; needs System read permission and a
        /// non-null identity collection.
        /// </summary>
        public ArrayList ExportEntities(string sessionId, SPPEntityDefinitionIdentityCollection entityDefinitionIdentityCollection, AddIn exportImportAddIn, EntityExportImportOptions entityExportOptions)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentityCollection", entityDefinitionIdentityCollection);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);
                var serverReader = new ServerReader();
                // One XML text per entity definition, in the order asked for; ImportEntities takes
                // the same list back.
                ArrayList entityXmlStrings = new ArrayList();
                foreach (SPPEntityDefinitionIdentity identity in entityDefinitionIdentityCollection)
                {
                    // Definitions are read in XML data format, which is also the form
                    // ImportEntities uses when it writes them.
                    SPPEntityDefinition definition = serverReader.GetEntityDefinition(identity, DataFormat.Xml);
                    // 025/017 answer an empty definition (no id) for an unknown one.
                    if (definition == null || string.IsNullOrEmpty(definition.Identity.ID))
                    {
                        // The first unknown definition stops the export, and none of the XML built
                        // so far is returned. The message names the kind "Entity" and the
                        // identity's name.
                        throw ExceptionHandler.CreateUserException(
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "Entity", identity.Name));
                    }

                    entityXmlStrings.Add(XmlConverter.ConvertToXml(definition));
                }

                return entityXmlStrings;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports entity definitions from XML strings and returns error texts, one per entity that
        /// was not imported.
        /// </summary>
        public ArrayList ImportEntities(string sessionId, ArrayList entityXmlStrings, AddIn expImpAddIn, ProcessImportOptions entityImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("entityXmlStrings", entityXmlStrings);
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // Without import options, overwrite is false, so existing definitions are reported
                // rather than replaced.
                bool overwrite = entityImportOptions != null && entityImportOptions.OverwriteExistingEntityDefinitions;
                var serverReader = new ServerReader();
                var serverWriter = new ServerWriter();
                // The result holds one error text per entity that was not imported.
                ArrayList errors = new ArrayList();
                foreach (object entityXml in entityXmlStrings)
                {
                    SPPEntityDefinition definition = null;
                    try
                    {
                        // Each item is turned into text with the invariant culture before
                        // deserializing, so non-string items are converted, not rejected.
                        definition = (SPPEntityDefinition)XmlConverter.ConvertFromXml(Convert.ToString(entityXml, System.Globalization.CultureInfo.InvariantCulture), typeof(SPPEntityDefinition));
                        if (definition == null)
                        {
                            // An item that deserializes to null is skipped and adds no error.
                            continue;
                        }

                        if (serverReader.DoesEntityDefinitionAlreadyExist(definition.Identity))
                        {
                            if (!overwrite)
                            {
                                // An existing entity without overwrite adds the text "Entity
                                // '<name>' already exists." and moves on.
                                errors.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Entity '{0}' already exists.", definition.Identity.Name));
                                continue;
                            }

                            serverWriter.UpdateEntityDefinition(definition, resource, true, DataFormat.Xml, true);
                        }
                        else
                        {
                            serverWriter.AddEntityDefinition(definition, resource, true, overwrite, DataFormat.Xml, false);
                        }
                    }
                    catch (UserException userException)
                    {
                        // Only UserException is caught per item; any other exception ends the
                        // whole import through the outer catch.
                        errors.Add(userException.Message);
                    }
                }

                return errors;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the decoded script of an email rule, optionally folded onto one line; the rule
        /// must not be null.
        /// </summary>
        public string ExtractEmailContentFromRule(String sessionId, Rule rule, bool allowMultiline)
        {
            ArgumentValidator.ValidateForNotNull("rule", rule);
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The email text is the rule's script, stored HTML-encoded; a single-line field
                // (subject, address) gets its line breaks folded into spaces.
                string content = rule.DecodeRuleScript(rule.Script ?? string.Empty);
                if (!allowMultiline)
                {
                    // "\r\n" is replaced first so each Windows line break becomes one space:
                    // "a\r\nb" gives "a b". Replacing the single characters first would give "a
                    // b".
                    content = content.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
                }

                return content;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Collects everything that refers to a business rule: formatters, extraction groups,
        /// folders, forms and form templates.
        /// </summary>
        public BusinessRuleAssociations GetBusinessRuleAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId);
                var processReader = new DalsaTix.Core.Processes.ProcessReader();
                var formReader = new DalsaTix.Core.Forms.FormReader();
                // One FormReference with the rule id and BusinessRule type serves both form
                // lookups.
                var formReference = new DalsaTix.Core.Model.Forms.FormReference { ReferenceId = businessRuleIdentity.Id, ReferenceType = FormReferenceType.BusinessRule };
                return new BusinessRuleAssociations
                {
                    Formatters = processReader.GetFormattersAssociatedWithBusinessRule(businessRuleIdentity),
                    ExtractionGroups = processReader.GetExtractionGroupsAssociatedWithBusinessRule(businessRuleIdentity),
                    Folders = processReader.GetFoldersAssociatedWithBusinessRule(businessRuleIdentity),
                    Forms = formReader.GetFormsUsingFormReference(formReference),
                    FormTemplates = formReader.GetFormTemplatesUsingFormReference(formReference),
                };
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Lists the forms and form templates that reference a session variable; the identity must
        /// not be null.
        /// </summary>
        public SessionVariableAssociationCollection GetSessionVariableAssociations(string sessionId, SessionVariableIdentity sessionVariableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("sessionVariableIdentity", sessionVariableIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId);
                var formReader = new DalsaTix.Core.Forms.FormReader();
                // The reference type is GlobalVariable, and it is used with the session variable's
                // id.
                var formReference = new DalsaTix.Core.Model.Forms.FormReference { ReferenceId = sessionVariableIdentity.Id, ReferenceType = FormReferenceType.GlobalVariable };
                var associations = new SessionVariableAssociationCollection();
                var forms = formReader.GetFormsUsingFormReference(formReference);
                if (forms != null)
                {
                    foreach (var form in forms)
                    {
                        // Forms are listed first, then form templates, each tagged with its
                        // association type; a null lookup result adds nothing.
                        associations.Add(new SessionVariableAssociation { Id = form.Id, Name = form.Name, AssociationType = SessionVariableAssociationType.Form });
                    }
                }

                var formTemplates = formReader.GetFormTemplatesUsingFormReference(formReference);
                if (formTemplates != null)
                {
                    foreach (var formTemplate in formTemplates)
                    {
                        associations.Add(new SessionVariableAssociation { Id = formTemplate.Id, Name = formTemplate.Name, AssociationType = SessionVariableAssociationType.FormTemplate });
                    }
                }

                return associations;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Returns a designer URL from the first integration site of the add-in found by name, or
        /// an empty string when there is no such add-in or site.
        /// </summary>
        public string GetKCMDesignerURL(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The designer session is opened on the first CCM integration site configured on
                // this server; with none there is no designer to open.
                AddIn ccmAddIn = new ServerReader().GetAddInCollection()?.FirstOrDefault(a => string.Equals(a.Name, "CCM", StringComparison.OrdinalIgnoreCase));
                if (ccmAddIn == null)
                {
                    return string.Empty;
                }

                IntegrationSiteCollection sites = new DalsaTix.Core.Integration.IntegrationReader().GetIntegrationSites(new IntegrationAddInIdentity { Id = ccmAddIn.Id, Name = ccmAddIn.Name }, string.Empty);
                if (sites == null || sites.Count == 0)
                {
                    return string.Empty;
                }

                // Only the first site is used even when several exist; its identity, URL, settings
                // and online flag make up the summary.
                var siteSummary = new IntegrationSiteSummary
                {
                    Identity = sites[0].Identity,
                    WebServiceUrl = sites[0].WebServiceUrl,
                    IntegrationSiteSettings = sites[0].IntegrationSiteSettings,
                    Online = sites[0].Online,
                };
                return DalsaTix.Core.Integration.Factories.CCMCommunicatorFactory.CreateCommunicator(siteSummary).GetKCMDesignerURL();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Refreshes the Git working folders of every integration site of an add-in; it takes no
        /// session, and the add-in identity must not be null.
        /// </summary>
        public void RefreshTenantGITFolders(IntegrationAddInIdentity addInIdentity)
        {
            ArgumentValidator.ValidateForNotNull("addInIdentity", addInIdentity);
            try
            {
                IntegrationSiteCollection sites = new DalsaTix.Core.Integration.IntegrationReader().GetIntegrationSites(addInIdentity, string.Empty);
                if (sites == null)
                {
                    return;
                }

                // One Git communicator is created and reused for every site.
                var communicator = DalsaTix.Core.Integration.Factories.SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.Git);
                // Each repository site's working folders are brought up to date with its branch,
                // using the credentials stored for the repository.
                foreach (IntegrationSite site in sites)
                {
                    // Sites without settings, or without a non-empty Repository value, are
                    // skipped.
                    var repository = site.IntegrationSiteSettings?.FirstOrDefault(x => x.Name == "Repository");
                    if (repository == null || string.IsNullOrEmpty(repository.Value))
                    {
                        continue;
                    }

                    // Branch is optional and defaults to an empty string.
                    var branch = site.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Branch");
                    var gitSettings = new GITSettings
                    {
                        RepositoryURL = repository.Value,
                        Branch = branch != null ? branch.Value : string.Empty,
                    };
                    // The resource reader fills the settings object in place before Refresh uses
                    // it.
                    new DalsaTix.Core.Resource.ResourceReader().GetGitSettings(gitSettings);
                    communicator.Refresh(gitSettings);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Lists the placeholders of a Word template, taken from supplied bytes or loaded from
        /// TemplatePath.
        /// </summary>
        public DocumentFieldCollection GetPlaceholdersList(String sessionId, DocumentTemplateInfo documentTemplateInfo)
        {
            ArgumentValidator.ValidateForNotNull("documentTemplateInfo", documentTemplateInfo);
            try
            {
                SessionValidator.Validate(ref sessionId);
                byte[] templateData = documentTemplateInfo.TemplateData;
                // Supplied bytes take precedence; TemplatePath is only checked and read when no
                // bytes are given.
                if (templateData == null)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("TemplatePath", documentTemplateInfo.TemplatePath);
                    // The path is parsed with new Uri, which needs an absolute URI; a relative
                    // path throws UriFormatException, which the catch converts.
                    using (MemoryStream memoryStream = new MSWordDocHelper().GetMemoryStream(new Uri(documentTemplateInfo.TemplatePath)))
                    {
                        templateData = memoryStream.ToArray();
                    }
                }

                return new MSWordDocHelper().GetPlaceholders(templateData);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Placeholder list straight from template bytes, which must not be null.
        /// </summary>
        public DocumentFieldCollection GetPlaceholdersListForStringOfBytes(String sessionId, byte[] templateData)
        {
            ArgumentValidator.ValidateForNotNull("templateData", templateData);
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new MSWordDocHelper().GetPlaceholders(templateData);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
