/*
 * Groups a collection of work type filters with a short FilterOperator and converts the group to
 * and from the core filter configuration. The serializer skips constructors, so Filter is created
 * in both the constructor and an OnDeserializing hook. Both conversion methods can then use it
 * without a null check. Outward conversion copies each converted filter into the new core object's
 * collection. Inward conversion merges the core filters only when the core collection exists.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkTypeFilterConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkTypeFilterConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkTypeFilterConfiguration>
    {
        #region Constructors
        public WorkTypeFilterConfiguration()
        {
            Filter = new WorkTypeFilterCollection();
        }

        /// <summary>
        /// Runs before members are read; a Filter element in the payload replaces this empty
        /// collection, and an absent one leaves it empty rather than null.
        /// </summary>
        [OnDeserializing]
        private void InitializeFilter(StreamingContext context)
        {
            Filter = new WorkTypeFilterCollection();
        }
        #endregion
        
        #region Properties

        [DataMember(Name = "Filter", Order = 1, IsRequired = false)]
        public WorkTypeFilterCollection Filter { get; set; }

        [DataMember(Name = "FilterOperator", Order = 2, IsRequired = false)]
        public short FilterOperator { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkTypeFilterConfiguration ConvertToCoreModel()
        {
            var workTypeFilterConfiguration = new DalsaTix.Core.Model.WorkAllocation.WorkTypeFilterConfiguration();
            
            // An empty Filter adds nothing, leaving the core collection as constructed.
            foreach (var _Filter in Filter.ConvertToCoreModel())
            {
                workTypeFilterConfiguration.Filter.Add(_Filter);
            }
            workTypeFilterConfiguration.FilterOperator = FilterOperator;
            return workTypeFilterConfiguration;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkTypeFilterConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            if (coreModelObject.Filter != null)
            {
                this.Filter.ConvertFromCoreModel(
                    coreModelObject.Filter);
            }
            this.FilterOperator = coreModelObject.FilterOperator;
        }
        #endregion
    }
}
