namespace Agility.Sdk.Model.Rest.Jobs
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Jobs.CustomDateTime"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CustomDateTime", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomDateTime : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.CustomDateTime>
    {
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        [DataMember(Name = "Date", Order = 1, IsRequired = false)]
        public System.DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the hours.
        /// </summary>
        [DataMember(Name = "Hours", Order = 2, IsRequired = false)]
        public short Hours { get; set; }

        /// <summary>
        /// Gets or sets the minutes.
        /// </summary>
        [DataMember(Name = "Minutes", Order = 3, IsRequired = false)]
        public short Minutes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.CustomDateTime ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Jobs.CustomDateTime();
            coreModelObject.Date = this.Date;
            coreModelObject.Hours = this.Hours;
            coreModelObject.Minutes = this.Minutes;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.CustomDateTime coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Date = coreModelObject.Date;
            this.Hours = coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
        }
    }
}
