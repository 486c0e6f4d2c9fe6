namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.DropDownListControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DropDownListControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DropDownListControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public DropDownListControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.DropDownList;
        }

        public DropDownListControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.DropDownList)
        {
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        [DataMember(Name = "Items", Order = 1, IsRequired = false)]
        public System.Collections.Generic.List<object> Items { get; set; }

        /// <summary>
        /// Gets or sets the static data.
        /// </summary>
        [DataMember(Name = "StaticData", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.StaticDataItemCollection StaticData { get; set; }

        /// <summary>
        /// Gets or sets the default selection.
        /// </summary>
        [DataMember(Name = "DefaultSelection", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.StaticDataItem DefaultSelection { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 4, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DataMember(Name = "LabelPosition", Order = 5, IsRequired = false)]
        public Int16 LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the show label.
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 6, IsRequired = false)]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        [DataMember(Name = "Label", IsRequired = false)]
        public LabelControl Label { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the lookup.
        /// </summary>
        [DataMember(Name = "Lookup", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupItem Lookup { get; set; }

        /// <summary>
        /// Gets or sets the display.
        /// </summary>
        [DataMember(Name = "Display", Order = 9, IsRequired = false)]
        public Int16 Display { get; set; }

        /// <summary>
        /// Gets or sets the value column width.
        /// </summary>
        [DataMember(Name = "ValueColumnWidth", Order = 10, IsRequired = false)]
        public short ValueColumnWidth { get; set; }

        /// <summary>
        /// Gets or sets the text column width.
        /// </summary>
        [DataMember(Name = "TextColumnWidth", Order = 11, IsRequired = false)]
        public short TextColumnWidth { get; set; }

        /// <summary>
        /// Gets or sets the read only.
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 12, IsRequired = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the select on focus.
        /// </summary>
        [DataMember(Name = "SelectOnFocus", Order = 13, IsRequired = false)]
        public bool SelectOnFocus { get; set; }

        /// <summary>
        /// Gets or sets the hint text.
        /// </summary>
        [DataMember(Name = "HintText", Order = 14, IsRequired = false)]
        public string HintText { get; set; }

        /// <summary>
        /// Gets or sets the is valid.
        /// </summary>
        [DataMember(Name = "IsValid", Order = 15, IsRequired = false)]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the selection display.
        /// </summary>
        [DataMember(Name = "SelectionDisplay", Order = 16, IsRequired = false)]
        public Int16 SelectionDisplay { get; set; }

        /// <summary>
        /// Gets or sets the dropdown auto complete match type.
        /// </summary>
        [DataMember(Name = "DropdownAutoCompleteMatchType", Order = 17, IsRequired = false)]
        public Int16 DropdownAutoCompleteMatchType { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.DropDownListControl();
            base.ConvertToCoreModel(coreModelObject);
            coreModelObject.Items = this.Items;
            if (this.StaticData != null)
            {
                coreModelObject.StaticData = new DalsaTix.Core.Model.Forms.Controls.StaticDataItemCollection();
                this.StaticData.ConvertCollectionToCoreModel(coreModelObject.StaticData);
            }
            if (this.DefaultSelection != null)
            {
                coreModelObject.DefaultSelection = this.DefaultSelection.ConvertToCoreModel();
            }
            coreModelObject.ErrorMessage = this.ErrorMessage;
            coreModelObject.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.LabelPosition;
            coreModelObject.ShowLabel = this.ShowLabel;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            if (this.Lookup != null)
            {
                coreModelObject.Lookup = this.Lookup.ConvertToCoreModel();
            }
            coreModelObject.Display = (DalsaTix.Core.Model.Enumerations.Display)this.Display;
            coreModelObject.ValueColumnWidth = this.ValueColumnWidth;
            coreModelObject.TextColumnWidth = this.TextColumnWidth;
            coreModelObject.ReadOnly = this.ReadOnly;
            coreModelObject.SelectOnFocus = this.SelectOnFocus;
            coreModelObject.HintText = this.HintText;
            coreModelObject.IsValid = this.IsValid;
            coreModelObject.SelectionDisplay = (DalsaTix.Core.Model.Enumerations.Display)this.SelectionDisplay;
            coreModelObject.DropdownAutoCompleteMatchType = (DalsaTix.Core.Model.Enumerations.DropdownAutoCompleteMatchType)this.DropdownAutoCompleteMatchType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.DropDownListControl)coreFormControl;
            this.Items = coreModelObject.Items;
            if (coreModelObject.StaticData != null)
            {
                this.StaticData = new Agility.Sdk.Model.Forms.Controls.StaticDataItemCollection();
                this.StaticData.ConvertFromCoreModel(coreModelObject.StaticData);
            }
            if (coreModelObject.DefaultSelection != null)
            {
                this.DefaultSelection = new Agility.Sdk.Model.Forms.Controls.StaticDataItem();
                this.DefaultSelection.ConvertFromCoreModel(coreModelObject.DefaultSelection);
            }
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.LabelPosition = (Int16)coreModelObject.LabelPosition;
            this.ShowLabel = coreModelObject.ShowLabel;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            if (coreModelObject.Lookup != null)
            {
                this.Lookup = new Agility.Sdk.Model.Lookups.LookupItem();
                this.Lookup.ConvertFromCoreModel(coreModelObject.Lookup);
            }
            this.Display = (Int16)coreModelObject.Display;
            this.ValueColumnWidth = coreModelObject.ValueColumnWidth;
            this.TextColumnWidth = coreModelObject.TextColumnWidth;
            this.ReadOnly = coreModelObject.ReadOnly;
            this.SelectOnFocus = coreModelObject.SelectOnFocus;
            this.HintText = coreModelObject.HintText;
            this.IsValid = coreModelObject.IsValid;
            this.SelectionDisplay = (Int16)coreModelObject.SelectionDisplay;
            this.DropdownAutoCompleteMatchType = (Int16)coreModelObject.DropdownAutoCompleteMatchType;
        }
    }
}
