namespace Agility.Sdk.Model.BusinessCalendars
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Identifies a time category; the SDK form of <see cref="DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity"/>.
    /// </summary>
    [DataContract(Name = "TimeCategoryIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeCategoryIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public int Id { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity { Id = this.Id };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
        }
    }
}
