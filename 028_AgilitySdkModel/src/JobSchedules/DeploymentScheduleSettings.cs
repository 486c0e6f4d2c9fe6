/*
 * Data-contract SDK form of deployment schedule settings, converted to and from the core
 * JobSchedulers model. The two models hold import options in different places. The SDK nests them
 * under DeploymentSettings.ImportOptions, with separate FormImportOptions and ProcessImportOptions
 * objects. The core model keeps them as one flat DeploymentImportOptions beside the deployment.
 * ConvertToCoreModel flattens the nested options, and ConvertFromCoreModel rebuilds the nesting
 * after DesignerDeployment has converted the deployment itself.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.SpaPackages;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.JobSchedules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// The contract Name and Namespace form the serialized identity, so changing them stops
    /// existing payloads from matching this type.
    /// </summary>
    [DataContract(Name = "DeploymentScheduleSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DeploymentScheduleSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.JobSchedulers.DeploymentScheduleSettings>
    {
        /// <summary>
        /// Order 0 to 3 fixes the element order on the wire. Because IsRequired is false, a missing
        /// element leaves its property at null, false or 0.
        /// </summary>
        [DataMember(Name = "DeploymentSettings", Order = 0, IsRequired = false)]
        public DesignerDeployment DeploymentSettings { get; set; }

        [DataMember(Name = "RollbackOnFailure", Order = 1, IsRequired = false)]
        public bool RollbackOnFailure { get; set; }

        [DataMember(Name = "NotifyOnSuccess", Order = 2, IsRequired = false)]
        public bool NotifyOnSuccess { get; set; }

        /// <summary>
        /// Whole minutes are copied unchanged in both directions. No range check is done here, so
        /// zero or negative values pass through.
        /// </summary>
        [DataMember(Name = "TimeoutPeriodInMinutes", Order = 3, IsRequired = false)]
        public long TimeoutPeriodInMinutes { get; set; }

        /// <summary>
        /// DataContractSerializer stores elements it does not recognize here so they survive a
        /// round trip. This data is never mapped to the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Always returns a new core object. The three scalar settings are copied even when
        /// DeploymentSettings is null. In that case the core deployment and import options keep
        /// whatever the core constructor gives them.
        /// </summary>
        public DalsaTix.Core.Model.JobSchedulers.DeploymentScheduleSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.JobSchedulers.DeploymentScheduleSettings coreObj = new DalsaTix.Core.Model.JobSchedulers.DeploymentScheduleSettings();

            if (DeploymentSettings != null)
            {
                // DesignerDeployment converts the deployment itself. The import options are
                // flattened here because the core model holds them on the schedule settings, not
                // inside the deployment.
                coreObj.DeploymentSettings = DeploymentSettings.ConvertToCoreModel();

                if(DeploymentSettings.ImportOptions != null)
                {
                    // Example: if ImportOptions is set but FormImportOptions is null, the four
                    // form flags keep the values of a freshly constructed core object. The six
                    // flags copied below are still taken from ImportOptions.
                    coreObj.DeploymentImportOptions = new DalsaTix.Core.Model.SpaPackages.DeploymentImportOptions();

                    if (DeploymentSettings.ImportOptions.FormImportOptions != null)
                    {
                        coreObj.DeploymentImportOptions.ImportSecurityRoles = DeploymentSettings.ImportOptions.FormImportOptions.ImportSecurityRoles;
                        coreObj.DeploymentImportOptions.ImportSecurityTokens = DeploymentSettings.ImportOptions.FormImportOptions.ImportSecurityTokens;
                        coreObj.DeploymentImportOptions.ImportRoleMembers = DeploymentSettings.ImportOptions.FormImportOptions.ImportRoleMembers;
                        coreObj.DeploymentImportOptions.OverwriteExistingGlobalVariables = DeploymentSettings.ImportOptions.FormImportOptions.OverwriteExistingGlobalVariables;
                    }

                    if (DeploymentSettings.ImportOptions.ProcessImportOptions != null)
                    {
                        coreObj.DeploymentImportOptions.IncludeExportConnectorMappings = DeploymentSettings.ImportOptions.ProcessImportOptions.IncludeExportConnectorMappings;
                        coreObj.DeploymentImportOptions.OverwriteExistingRoles = DeploymentSettings.ImportOptions.ProcessImportOptions.OverwriteExistingRoles;
                    }

                    // These six flags sit directly on ImportOptions, so they are copied whenever
                    // ImportOptions exists.
                    coreObj.DeploymentImportOptions.OverwriteExistingDeviceProfiles = DeploymentSettings.ImportOptions.OverwriteExistingDeviceProfiles;
                    coreObj.DeploymentImportOptions.OverwriteExistingDevices = DeploymentSettings.ImportOptions.OverwriteExistingDevices;
                    coreObj.DeploymentImportOptions.OverwriteExistingDeviceSettings = DeploymentSettings.ImportOptions.OverwriteExistingDeviceSettings;
                    coreObj.DeploymentImportOptions.OverwriteWebServiceReferences = DeploymentSettings.ImportOptions.OverwriteWebServiceReferences;
                    coreObj.DeploymentImportOptions.OverwriteNonVersionedItems = DeploymentSettings.ImportOptions.OverwriteNonVersionedItems;
                    coreObj.DeploymentImportOptions.OverwriteExistingServerVariables = DeploymentSettings.ImportOptions.OverwriteExistingServerVariables;
                }
            }

            coreObj.RollbackOnFailure = RollbackOnFailure;
            coreObj.NotifyOnSuccess = NotifyOnSuccess;
            coreObj.TimeoutPeriodInMinutes = TimeoutPeriodInMinutes;

            return coreObj;
        }

        /// <summary>
        /// This method only overwrites properties. If the core DeploymentSettings is null, any
        /// DeploymentSettings already on this object is kept rather than cleared.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.DeploymentScheduleSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            if (coreModelObject.DeploymentSettings != null)
            {
                // A fresh instance is used so that values from an earlier DeploymentSettings
                // cannot leak into the result.
                DeploymentSettings = new DesignerDeployment();
                DeploymentSettings.ConvertFromCoreModel(coreModelObject.DeploymentSettings);
            }

            RollbackOnFailure = coreModelObject.RollbackOnFailure;
            NotifyOnSuccess = coreModelObject.NotifyOnSuccess;
            TimeoutPeriodInMinutes = coreModelObject.TimeoutPeriodInMinutes;

            // This method never creates ImportOptions. It relies on
            // DesignerDeployment.ConvertFromCoreModel having set one, and if that did not happen,
            // the core import flags are dropped.
            if (coreModelObject.DeploymentImportOptions != null && DeploymentSettings?.ImportOptions != null)
            {
                // Form and process option objects are always created here, unlike
                // ConvertToCoreModel, which skips null ones. A round trip can therefore turn a
                // null FormImportOptions into one holding the core values.
                DeploymentSettings.ImportOptions.FormImportOptions = new Forms.FormImportOptions();
                DeploymentSettings.ImportOptions.FormImportOptions.ImportSecurityRoles = coreModelObject.DeploymentImportOptions.ImportSecurityRoles;
                DeploymentSettings.ImportOptions.FormImportOptions.ImportSecurityTokens = coreModelObject.DeploymentImportOptions.ImportSecurityTokens;
                DeploymentSettings.ImportOptions.FormImportOptions.ImportRoleMembers = coreModelObject.DeploymentImportOptions.ImportRoleMembers;
                DeploymentSettings.ImportOptions.FormImportOptions.OverwriteExistingGlobalVariables = coreModelObject.DeploymentImportOptions.OverwriteExistingGlobalVariables;

                DeploymentSettings.ImportOptions.ProcessImportOptions = new Processes.ProcessImportOptions();
                DeploymentSettings.ImportOptions.ProcessImportOptions.IncludeExportConnectorMappings = coreModelObject.DeploymentImportOptions.IncludeExportConnectorMappings;
                DeploymentSettings.ImportOptions.ProcessImportOptions.OverwriteExistingRoles = coreModelObject.DeploymentImportOptions.OverwriteExistingRoles;

                // These are the six flags that ConvertToCoreModel copies straight from
                // ImportOptions, here written back in the same pairing.
                DeploymentSettings.ImportOptions.OverwriteExistingDeviceProfiles = coreModelObject.DeploymentImportOptions.OverwriteExistingDeviceProfiles;
                DeploymentSettings.ImportOptions.OverwriteExistingDevices = coreModelObject.DeploymentImportOptions.OverwriteExistingDevices;
                DeploymentSettings.ImportOptions.OverwriteExistingDeviceSettings = coreModelObject.DeploymentImportOptions.OverwriteExistingDeviceSettings;
                DeploymentSettings.ImportOptions.OverwriteWebServiceReferences = coreModelObject.DeploymentImportOptions.OverwriteWebServiceReferences;
                DeploymentSettings.ImportOptions.OverwriteNonVersionedItems = coreModelObject.DeploymentImportOptions.OverwriteNonVersionedItems;
                DeploymentSettings.ImportOptions.OverwriteExistingServerVariables = coreModelObject.DeploymentImportOptions.OverwriteExistingServerVariables;
            }
        }
    }
}
