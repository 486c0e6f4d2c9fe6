/*
 * Summarizes one system task for a tenant and converts it to and from the core tenant model: task
 * name, due date, tenant code, deployment and environment names, and a machine name. Every field
 * is a string or a DateTime. Both directions are therefore flat one-to-one copies, with no nested
 * conversion and no null handling beyond the check on the core argument.
 */
using System;
using System.Runtime.Serialization;

using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantSystemTaskOverview", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantSystemTaskOverview : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantSystemTaskOverview>
    {
        [DataMember(Name = "TaskName", Order = 0, IsRequired = false)]
        public string TaskName { get; set; }

        [DataMember(Name = "DueDate", Order = 1, IsRequired = false)]
        public DateTime DueDate { get; set; }

        [DataMember(Name = "TenantCode", Order = 2, IsRequired = false)]
        public string TenantCode { get; set; }

        [DataMember(Name = "DeploymentName", Order = 3, IsRequired = false)]
        public string DeploymentName { get; set; }

        [DataMember(Name = "EnvironmentName", Order = 4, IsRequired = false)]
        public string EnvironmentName { get; set; }

        [DataMember(Name = "MachineName", Order = 5, IsRequired = false)]
        public string MachineName { get; set; }



        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantSystemTaskOverview> Members

        public CoreTenant.TenantSystemTaskOverview ConvertToCoreModel()
        {
            // Builds the core object in a single initializer; values pass through unchanged, nulls
            // included, and DueDate keeps its DateTime Kind.
            return new CoreTenant.TenantSystemTaskOverview { TaskName = TaskName, 
                                                             DueDate = DueDate, 
                                                             MachineName = MachineName,
                                                             TenantCode = TenantCode,
                                                             DeploymentName = DeploymentName,
                                                             EnvironmentName = EnvironmentName 
            };
        }

        public void ConvertFromCoreModel(CoreTenant.TenantSystemTaskOverview coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Neither direction copies a field it does not name, so a new property has to be added
            // to both this method and the initializer above.
            TaskName = coreModelObject.TaskName;
            DueDate = coreModelObject.DueDate;
            MachineName = coreModelObject.MachineName;
            TenantCode = coreModelObject.TenantCode;
            DeploymentName = coreModelObject.DeploymentName;
            EnvironmentName = coreModelObject.EnvironmentName;
        }

        #endregion
    }
}
