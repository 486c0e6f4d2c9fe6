namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CheckBoxControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CheckBoxControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CheckBoxControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public CheckBoxControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.CheckBox;
        }

        public CheckBoxControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.CheckBox)
        {
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the is checked.
        /// </summary>
        [DataMember(Name = "IsChecked", Order = 2, IsRequired = false)]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 4, IsRequired = false)]
        public Int16 TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the read only.
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 5, IsRequired = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the show label.
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 7, IsRequired = false)]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        [DataMember(Name = "Label", IsRequired = false)]
        public LabelControl Label { get; set; }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DataMember(Name = "LabelPosition", Order = 8, IsRequired = false)]
        public Int16 LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the is valid.
        /// </summary>
        [DataMember(Name = "IsValid", Order = 9, IsRequired = false)]
        public bool IsValid { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CheckBoxControl();
            base.ConvertToCoreModel(coreModelObject);
            coreModelObject.Text = this.Text;
            coreModelObject.IsChecked = this.IsChecked;
            coreModelObject.ErrorMessage = this.ErrorMessage;
            coreModelObject.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            coreModelObject.ReadOnly = this.ReadOnly;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.ShowLabel = this.ShowLabel;
            coreModelObject.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.LabelPosition;
            coreModelObject.IsValid = this.IsValid;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.CheckBoxControl)coreFormControl;
            this.Text = coreModelObject.Text;
            this.IsChecked = coreModelObject.IsChecked;
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.TextAlignment = (Int16)coreModelObject.TextAlignment;
            this.ReadOnly = coreModelObject.ReadOnly;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.ShowLabel = coreModelObject.ShowLabel;
            this.LabelPosition = (Int16)coreModelObject.LabelPosition;
            this.IsValid = coreModelObject.IsValid;
        }
    }
}
