namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FieldFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilter>
    {
        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        [DataMember(Name = "Filter", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.FieldFilterInfoCollection Filter { get; set; }

        /// <summary>
        /// Gets or sets the filter operator.
        /// </summary>
        [DataMember(Name = "FilterOperator", Order = 2, IsRequired = false)]
        public Int16 FilterOperator { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilter();
            if (this.Filter != null)
            {
                coreModelObject.Filter = new DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilterInfoCollection();
                this.Filter.ConvertCollectionToCoreModel(coreModelObject.Filter);
            }
            coreModelObject.FilterOperator = (DalsaTix.Core.Model.Enumerations.LogicalOperatorType)this.FilterOperator;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Filter != null)
            {
                this.Filter = new Agility.Sdk.Model.WorkQueueDefinitions.FieldFilterInfoCollection();
                this.Filter.ConvertFromCoreModel(coreModelObject.Filter);
            }
            this.FilterOperator = (Int16)coreModelObject.FilterOperator;
        }
    }
}
