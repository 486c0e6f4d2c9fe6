namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.ActivitySortOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ActivitySortOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitySortOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.ActivitySortOptions>
    {
        /// <summary>
        /// Gets or sets the activity field.
        /// </summary>
        [DataMember(Name = "ActivityField", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivityField ActivityField { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        [DataMember(Name = "SortOrder", Order = 2, IsRequired = false)]
        public Int16 SortOrder { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.ActivitySortOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.ActivitySortOptions();
            if (this.ActivityField != null)
            {
                coreModelObject.ActivityField = this.ActivityField.ConvertToCoreModel();
            }
            coreModelObject.SortOrder = (DalsaTix.Core.Model.Enumerations.SortOrder)this.SortOrder;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.ActivitySortOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ActivityField != null)
            {
                this.ActivityField = new Agility.Sdk.Model.Activities.ActivityField();
                this.ActivityField.ConvertFromCoreModel(coreModelObject.ActivityField);
            }
            this.SortOrder = (Int16)coreModelObject.SortOrder;
        }
    }
}
