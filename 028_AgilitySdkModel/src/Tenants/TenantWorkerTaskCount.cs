/*
 * Pairs a tenant code and task name with an integer count, one entry of a worker task overview. It
 * converts to and from the core tenant model by copying the three fields directly.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantWorkerTaskCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantWorkerTaskCount : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantWorkerTaskCount>
    {
        [DataMember(Name = "TenantCode", Order = 0, IsRequired = false)]
        public string TenantCode { get; set; }

        [DataMember(Name = "TaskName", Order = 1, IsRequired = false)]
        public string TaskName { get; set; }

        [DataMember(Name = "Count", Order = 2, IsRequired = false)]
        public int Count { get; set; }


        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantWorkerTaskCount> Members

        public CoreTenant.TenantWorkerTaskCount ConvertToCoreModel()
        {
            // All three fields are copied in one initializer; Count is an int, so zero passes like
            // any other value, and nulls can occur only in the two strings.
            return new CoreTenant.TenantWorkerTaskCount { TenantCode = TenantCode, TaskName = TaskName, Count = Count };
        }

        public void ConvertFromCoreModel(CoreTenant.TenantWorkerTaskCount coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            TenantCode = coreModelObject.TenantCode;
            TaskName = coreModelObject.TaskName;
            Count = coreModelObject.Count;
        }

        #endregion
    }
}
