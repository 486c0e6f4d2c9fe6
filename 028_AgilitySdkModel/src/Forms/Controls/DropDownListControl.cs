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
    public class DropDownListControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.DropDownListControl>
    {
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
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 18, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 19, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 20, IsRequired = false)]
        public Int16 ControlType { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 21, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 22, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 23, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 24, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 25, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 26, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        [DataMember(Name = "TabIndex", Order = 27, IsRequired = false)]
        public short TabIndex { get; set; }

        /// <summary>
        /// Gets or sets the style source.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 28, IsRequired = false)]
        public Int16 StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the is auto generated.
        /// </summary>
        [DataMember(Name = "IsAutoGenerated", Order = 29, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 30, IsRequired = false)]
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 31, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 32, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember(Name = "ToolTip", Order = 33, IsRequired = false)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 34, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember(Name = "SecurityToken", Order = 35, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the expand to fit.
        /// </summary>
        [DataMember(Name = "ExpandToFit", Order = 36, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        /// <summary>
        /// Gets or sets the min width.
        /// </summary>
        [DataMember(Name = "MinWidth", Order = 37, IsRequired = false)]
        public double MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the control layout.
        /// </summary>
        [DataMember(Name = "ControlLayout", Order = 38, IsRequired = false)]
        public double ControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control events.
        /// </summary>
        [DataMember(Name = "FormControlEvents", Order = 39, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.DropDownListControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.DropDownListControl();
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
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.ControlType;
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            coreModelObject.Width = this.Width;
            coreModelObject.Height = this.Height;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.Visible = this.Visible;
            coreModelObject.Enabled = this.Enabled;
            coreModelObject.TabIndex = this.TabIndex;
            coreModelObject.StyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)this.StyleSource;
            coreModelObject.IsAutoGenerated = this.IsAutoGenerated;
            coreModelObject.Style = this.Style;
            if (this.Margin != null)
            {
                coreModelObject.Margin = this.Margin.ConvertToCoreModel();
            }
            coreModelObject.DisplayIndex = this.DisplayIndex;
            coreModelObject.ToolTip = this.ToolTip;
            coreModelObject.State = this.State;
            coreModelObject.SecurityToken = this.SecurityToken;
            coreModelObject.ExpandToFit = this.ExpandToFit;
            coreModelObject.MinWidth = this.MinWidth;
            coreModelObject.ControlLayout = this.ControlLayout;
            if (this.FormControlEvents != null)
            {
                coreModelObject.FormControlEvents = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                this.FormControlEvents.ConvertCollectionToCoreModel(coreModelObject.FormControlEvents);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.DropDownListControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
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
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ControlType = (Int16)coreModelObject.ControlType;
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.Visible = coreModelObject.Visible;
            this.Enabled = coreModelObject.Enabled;
            this.TabIndex = coreModelObject.TabIndex;
            this.StyleSource = (Int16)coreModelObject.StyleSource;
            this.IsAutoGenerated = coreModelObject.IsAutoGenerated;
            this.Style = coreModelObject.Style;
            if (coreModelObject.Margin != null)
            {
                this.Margin = new Agility.Sdk.Model.Forms.Margin();
                this.Margin.ConvertFromCoreModel(coreModelObject.Margin);
            }
            this.DisplayIndex = coreModelObject.DisplayIndex;
            this.ToolTip = coreModelObject.ToolTip;
            this.State = coreModelObject.State;
            this.SecurityToken = coreModelObject.SecurityToken;
            this.ExpandToFit = coreModelObject.ExpandToFit;
            this.MinWidth = coreModelObject.MinWidth;
            this.ControlLayout = coreModelObject.ControlLayout;
            if (coreModelObject.FormControlEvents != null)
            {
                this.FormControlEvents = new Agility.Sdk.Model.Forms.Events.FormEventCollection();
                this.FormControlEvents.ConvertFromCoreModel(coreModelObject.FormControlEvents);
            }
        }
    }
}
