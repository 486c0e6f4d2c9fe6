namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.JobSortOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobSortOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobSortOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.JobSortOptions>
    {
        /// <summary>
        /// Gets or sets the job field.
        /// </summary>
        [DataMember(Name = "JobField", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobField JobField { get; set; }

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
        public DalsaTix.Core.Model.Queries.JobSortOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.JobSortOptions();
            if (this.JobField != null)
            {
                coreModelObject.JobField = this.JobField.ConvertToCoreModel();
            }
            coreModelObject.SortOrder = (DalsaTix.Core.Model.Enumerations.SortOrder)this.SortOrder;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.JobSortOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.JobField != null)
            {
                this.JobField = new Agility.Sdk.Model.Jobs.JobField();
                this.JobField.ConvertFromCoreModel(coreModelObject.JobField);
            }
            this.SortOrder = (Int16)coreModelObject.SortOrder;
        }
    }
}
