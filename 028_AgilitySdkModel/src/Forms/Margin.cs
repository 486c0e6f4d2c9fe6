namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Margin"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Margin", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Margin : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Margin>
    {
        public Margin()
        {
        }

        /// <summary>
        /// Initializes a margin with the same length on every side.
        /// </summary>
        public Margin(double uniformLength)
        {
            this.Left = uniformLength;
            this.Top = uniformLength;
            this.Right = uniformLength;
            this.Bottom = uniformLength;
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember(Name = "Left", Order = 1, IsRequired = false)]
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember(Name = "Top", Order = 2, IsRequired = false)]
        public double Top { get; set; }

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        [DataMember(Name = "Right", Order = 3, IsRequired = false)]
        public double Right { get; set; }

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        [DataMember(Name = "Bottom", Order = 4, IsRequired = false)]
        public double Bottom { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Margin ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Margin();
            coreModelObject.Left = this.Left;
            coreModelObject.Top = this.Top;
            coreModelObject.Right = this.Right;
            coreModelObject.Bottom = this.Bottom;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Margin coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Right = coreModelObject.Right;
            this.Bottom = coreModelObject.Bottom;
        }
    }
}
