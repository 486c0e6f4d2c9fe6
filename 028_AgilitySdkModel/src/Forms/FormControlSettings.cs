namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormControlSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormControlSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormControlSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormControlSettings>
    {
        /// <summary>
        /// Gets or sets the cell alignment.
        /// </summary>
        [DataMember(Name = "CellAlignment", Order = 1, IsRequired = false)]
        public Int16 CellAlignment { get; set; }

        /// <summary>
        /// Gets or sets the label alignment.
        /// </summary>
        [DataMember(Name = "LabelAlignment", Order = 2, IsRequired = false)]
        public Int16 LabelAlignment { get; set; }

        /// <summary>
        /// Gets or sets the cell padding.
        /// </summary>
        [DataMember(Name = "CellPadding", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin CellPadding { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormControlSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormControlSettings();
            coreModelObject.CellAlignment = (DalsaTix.Core.Model.Enumerations.CellAlign)this.CellAlignment;
            coreModelObject.LabelAlignment = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.LabelAlignment;
            if (this.CellPadding != null)
            {
                coreModelObject.CellPadding = this.CellPadding.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormControlSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CellAlignment = (Int16)coreModelObject.CellAlignment;
            this.LabelAlignment = (Int16)coreModelObject.LabelAlignment;
            if (coreModelObject.CellPadding != null)
            {
                this.CellPadding = new Agility.Sdk.Model.Forms.Margin();
                this.CellPadding.ConvertFromCoreModel(coreModelObject.CellPadding);
            }
        }
    }
}
