using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// This class defines returned information about the activity status details.
    /// </summary>
    [DataContract(Name = "GroupByCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Business rules require this complexity.")]
    public class GroupByCount : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.GroupByCount>
    {
        /// <summary>
        /// Maps to GroupByValue
        /// </summary>
        [DataMember(Name = "GroupByValue", Order = 0, IsRequired = false)]
        public string GroupByValue { get; set; }

        /// <summary>
        /// Maps to Count
        /// </summary>
        [DataMember(Name = "Count", Order = 1, IsRequired = false)]
        public long Count { get; set; }

        /// <summary>
        /// Maps to ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Class to Default Constructor
        /// </summary>
        public GroupByCount() : base() { }

        /// <summary>
        /// Converts the SDK Model to Core Model.
        /// </summary>
        /// <returns>Core Model</returns>
        public global::DalsaTix.Core.Model.Tenants.GroupByCount ConvertToCoreModel()
        {
            // This is a flat copy of the group label and its count. A null GroupByValue and any
            // count, including zero or a negative value, pass through unchanged.
            var coreModel = new global::DalsaTix.Core.Model.Tenants.GroupByCount();
            coreModel.GroupByValue = GroupByValue;
            coreModel.Count = Count;

            return coreModel;
        }

        /// <summary>
        ///  Converts the Core Model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.Tenants.GroupByCount coreModelObject)
        {
            // A null core item throws before any assignment. When this runs through a collection
            // conversion, one null item stops the whole conversion.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // The count is a long on both sides, so no narrowing or overflow can occur in this
            // copy.
            this.GroupByValue = coreModelObject.GroupByValue;
            this.Count = coreModelObject.Count;
        }
    }
}
