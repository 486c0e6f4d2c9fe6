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
        public ServerSettings GetServerSettings(string sessionId, bool validateSession, bool populateCaptureSettings, bool validateProfileCheck = false)
        {
            try
            {
                if (validateSession)
                    SessionValidator.Validate(ref sessionId);
                // The reader always fills the capture profiles of the settings.
                return new ServerReader().GetServerSettings();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ServerSettings2 GetServerSettings2(string sessionId, bool validateSession, bool populateCaptureSettings)
        {
            try
            {
                if (validateSession)
                    SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetServerSettings2();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void UpdateServerSettings(string sessionId, ServerSettings serverSettings, bool validateProfileCheck = false)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateServerSettings(serverSettings, resourceIdentity, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity, bool maskPassword = true)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ImportConnection importConnection = new ServerReader().GetImportConnection(identity);
                if (maskPassword && importConnection != null)
                    importConnection.ApplyPasswordMask();
                return importConnection;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ImportConnectionCollection GetImportConnections2(string sessionId, bool maskPassword = true)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ImportConnectionCollection importConnections = new ServerReader().GetImportConnections2();
                if (maskPassword && importConnections != null)
                {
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

        public SessionVariable GetSessionVariableById(string sessionId, String variableId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Variables.VariableReader().GetSessionVariableById(new SessionVariableIdentity { Id = variableId });
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new ServerWriter().UpdateBusinessRuleData(ruleIdentity, updatedVariables);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void UpdateUseSecurityKeyForResourcePasswords(string sessionId, bool useSecurityKeyForResourcePasswords)
        {
            try
            {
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

        public void UpdateMachineStatus(string sessionId, bool isActive)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new ServerWriter().SetMachineStatus(isActive, ServiceHelper.GetServiceType, Environment.MachineName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public AuditEntryCollection GetAuditEntries(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate, short category, short level)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                AuditEntriesFilter filter = new AuditEntriesFilter
                {
                    AuditTypes = auditTypes,
                    FromDateTime = fromDate,
                    ToDateTime = toDate,
                    Category = (AuditEntryCategory)category,
                    Level = (AuditEntryLevel)level
                };
                return new DalsaTix.Core.Audit.AuditReader().GetAuditEntries(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void DeleteJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity, bool forceDelete = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteJobScheduler(jobScheduleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ActivateProductLicense2(string activationCode, string serverName)
        {
            try
            {
                new DalsaTix.Core.Licensing.ProductLicenseHelper().ActivateProductLicense(activationCode, serverName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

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

        public void AddSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                new ServerWriter().AddSeparationProfile(separationProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void UpdateSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                CheckResourcePermissionForCaptureProfile(resourceIdentity);
                new ServerWriter().UpdateSeparationProfile(separationProfile, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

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

        public PackageInformation GetPackageInformation(string sessionId, byte[] packageData)
        {
            return GetPackageInformation2(sessionId, packageData, false);
        }

        public PackageInformation GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                using (MemoryStream packageStream = new MemoryStream(packageData))
                {
                    return GetPackageInformation3(packageStream, isLegacy);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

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

        public ConditionValidationResultCollection ValidateRules(string sessionId, RuleCollection rules)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ConditionValidationResultCollection results = new ConditionValidationResultCollection();
                foreach (Rule rule in rules)
                {
                    results.Add(InternalValidateRule(rule));
                }

                return results;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public VariableSummaryCollection GetServerVariables(string sessionId, ServerVariablesFilter serverVariablesFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ServerIdentity serverIdentity = serverVariablesFilter.ServerIdentity ?? new ServerIdentity { Id = DalsaTix.Core.Model.GlobalSettings.ServerId };
                VariableSummaryCollection variableSummaries = new VariableSummaryCollection();
                foreach (Variable variable in new ServerReader().GetServerVariables(serverIdentity, serverVariablesFilter))
                {
                    variableSummaries.Add(variable.ConvertVariableToVariableSummary(variable));
                }

                return variableSummaries;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DalsaTix.Core.Model.StringCollection EncryptStrings(string sessionId, DalsaTix.Core.Model.StringCollection unencryptedData)
        {
            return new SecurityService().EncryptStrings(sessionId, unencryptedData);
        }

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
