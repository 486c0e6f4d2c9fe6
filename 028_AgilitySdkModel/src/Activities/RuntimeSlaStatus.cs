namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SLA level a job or activity has reached, its text and its image; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Server.SLAStatus"/>.
    /// </summary>
    [DataContract(Name = "RuntimeSlaStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeSlaStatus : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SLAStatus>
    {
        /// <summary>
        /// Gets or sets the SLA level.
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public short Value { get; set; }

        /// <summary>
        /// Gets or sets the name of the level.
        /// </summary>
        [DataMember(Name = "FormattedAsText", Order = 2, IsRequired = false)]
        public string FormattedAsText { get; set; }

        /// <summary>
        /// Gets or sets the image of the level.
        /// </summary>
        [DataMember(Name = "ImagePath", Order = 3, IsRequired = false)]
        public string ImagePath { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.SLAStatus ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.SLAStatus { Level = this.Value, Name = this.FormattedAsText, ImagePath = this.ImagePath };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SLAStatus coreModelObject)
        {
            if (coreModelObject == null)
                return;
            this.Value = coreModelObject.Level;
            this.FormattedAsText = coreModelObject.Name;
            this.ImagePath = coreModelObject.ImagePath;
        }
    }
}
