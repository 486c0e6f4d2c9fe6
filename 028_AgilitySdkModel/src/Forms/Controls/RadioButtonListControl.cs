namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.RadioButtonListControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RadioButtonListControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RadioButtonListControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public RadioButtonListControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.RadioButtonList;
        }

        public RadioButtonListControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.RadioButtonList)
        {
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        [DataMember(Name = "Items", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.RadioButtonControlCollection Items { get; set; }

        /// <summary>
        /// Gets or sets the no of columns.
        /// </summary>
        [DataMember(Name = "NoOfColumns", Order = 2, IsRequired = false)]
        public int NoOfColumns { get; set; }

        /// <summary>
        /// Gets or sets the show label.
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 3, IsRequired = false)]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        [DataMember(Name = "Label", IsRequired = false)]
        public LabelControl Label { get; set; }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DataMember(Name = "LabelPosition", Order = 4, IsRequired = false)]
        public Int16 LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 5, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        [DataMember(Name = "Direction", Order = 6, IsRequired = false)]
        public Int16 Direction { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember(Name = "DefaultValue", Order = 8, IsRequired = false)]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 9, IsRequired = false)]
        public short FieldType { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.RadioButtonListControl();
            base.ConvertToCoreModel(coreModelObject);
            if (this.Items != null)
            {
                coreModelObject.Items = new DalsaTix.Core.Model.Forms.Controls.RadioButtonControlCollection();
                this.Items.ConvertCollectionToCoreModel(coreModelObject.Items);
            }
            coreModelObject.NoOfColumns = this.NoOfColumns;
            coreModelObject.ShowLabel = this.ShowLabel;
            coreModelObject.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.LabelPosition;
            coreModelObject.ErrorMessage = this.ErrorMessage;
            coreModelObject.Direction = (DalsaTix.Core.Model.Enumerations.RadioButtonListDirection)this.Direction;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.DefaultValue = this.DefaultValue;
            coreModelObject.FieldType = this.FieldType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.RadioButtonListControl)coreFormControl;
            if (coreModelObject.Items != null)
            {
                this.Items = new Agility.Sdk.Model.Forms.Controls.RadioButtonControlCollection();
                this.Items.ConvertFromCoreModel(coreModelObject.Items);
            }
            this.NoOfColumns = coreModelObject.NoOfColumns;
            this.ShowLabel = coreModelObject.ShowLabel;
            this.LabelPosition = (Int16)coreModelObject.LabelPosition;
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.Direction = (Int16)coreModelObject.Direction;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.DefaultValue = coreModelObject.DefaultValue;
            this.FieldType = coreModelObject.FieldType;
        }
    }
}
