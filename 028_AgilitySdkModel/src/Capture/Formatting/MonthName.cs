namespace Agility.Sdk.Model.Capture.Formatting
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Formatting.MonthName"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MonthName", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MonthName : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.MonthName>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the month id.
        /// </summary>
        [DataMember(Name = "MonthId", Order = 2, IsRequired = false)]
        public short MonthId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Formatting.MonthName ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Formatting.MonthName();
            coreModelObject.Name = this.Name;
            coreModelObject.MonthId = this.MonthId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.MonthName coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.MonthId = coreModelObject.MonthId;
        }
    }
}
