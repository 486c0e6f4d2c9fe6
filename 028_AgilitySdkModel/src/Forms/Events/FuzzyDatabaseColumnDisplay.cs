namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FuzzyDatabaseColumnDisplay", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FuzzyDatabaseColumnDisplay : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 3, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the fixed width.
        /// </summary>
        [DataMember(Name = "FixedWidth", Order = 4, IsRequired = false)]
        public double FixedWidth { get; set; }

        /// <summary>
        /// Gets or sets the width mode.
        /// </summary>
        [DataMember(Name = "WidthMode", Order = 5, IsRequired = false)]
        public short WidthMode { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        [DataMember(Name = "Position", Order = 6, IsRequired = false)]
        public short Position { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay();
            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.FixedWidth = this.FixedWidth;
            coreModelObject.WidthMode = this.WidthMode;
            coreModelObject.Position = this.Position;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.FixedWidth = coreModelObject.FixedWidth;
            this.WidthMode = coreModelObject.WidthMode;
            this.Position = coreModelObject.Position;
        }
    }
}
