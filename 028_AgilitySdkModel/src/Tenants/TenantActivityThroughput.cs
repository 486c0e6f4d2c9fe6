using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Defines the return type for the TenantActivityThroughput method.
    /// </summary>
    [DataContract(Name = "TenantActivityThroughput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActivityThroughput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantActivityThroughput>
    {
        /// <summary>
        /// Throughout Data Values.
        /// </summary>
        [DataMember(Name = "Values", Order = 0, IsRequired = false)]
        public ActivityDataValuesCollection Values { get; set; }

        /// <summary>
        /// Extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model to Core Model.
        /// </summary>
        /// <returns>The Core Model.</returns>
        public global::DalsaTix.Core.Model.Tenants.TenantActivityThroughput ConvertToCoreModel()
        {
            // When Values is null, the core Values stays unset, so the server sees no series
            // rather than an empty one.
            global::DalsaTix.Core.Model.Tenants.TenantActivityThroughput coreModel =
                new global::DalsaTix.Core.Model.Tenants.TenantActivityThroughput();

            if (this.Values != null)
            { 
                // The converted items are copied into a new core collection, in the order the SDK
                // collection's conversion returns them.
                coreModel.Values = new DalsaTix.Core.Model.Tenants.ActivityDataValuesCollection();

                foreach (DalsaTix.Core.Model.Tenants.ActivityDataValues item in this.Values.ConvertToCoreModel())
                {
                    coreModel.Values.Add(item);
                }
            }

            return coreModel;
        }

        /// <summary>
        /// Converts the Core Model to the SDK Model.
        /// </summary>
        /// <param name="coreModelObject">The Core Model.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.Tenants.TenantActivityThroughput coreModelObject)
        {
            // Guards against a null core object. When the core Values is null, this instance's
            // existing Values is kept as it is.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            if (coreModelObject.Values != null)
            {
                // The SDK collection is recreated and then filled by its own conversion. It is
                // never merged with earlier contents.
                this.Values = new ActivityDataValuesCollection();
                this.Values.ConvertFromCoreModel(coreModelObject.Values);
            }
        }
    }
}
