namespace Agility.Sdk.Model
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.TimeOfDay"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TimeOfDay", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeOfDay : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.TimeOfDay>
    {
        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        [DataMember(Name = "Hour", Order = 1, IsRequired = false)]
        public int Hour { get; set; }

        /// <summary>
        /// Gets or sets the minute.
        /// </summary>
        [DataMember(Name = "Minute", Order = 2, IsRequired = false)]
        public int Minute { get; set; }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        [DataMember(Name = "Second", Order = 3, IsRequired = false)]
        public int Second { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.TimeOfDay ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.TimeOfDay();
            coreModelObject.Hour = this.Hour;
            coreModelObject.Minute = this.Minute;
            coreModelObject.Second = this.Second;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.TimeOfDay coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Hour = coreModelObject.Hour;
            this.Minute = coreModelObject.Minute;
            this.Second = coreModelObject.Second;
        }
    }
}
