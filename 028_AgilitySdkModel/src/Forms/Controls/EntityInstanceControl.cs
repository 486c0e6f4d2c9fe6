namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EntityInstanceControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl>
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the entity definition ID.
        /// </summary>
        [DataMember(Name = "EntityDefinitionID", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Entities.EntityIdentity EntityDefinitionID { get; set; }

        /// <summary>
        /// Gets or sets the entity definition name.
        /// </summary>
        [DataMember(Name = "EntityDefinitionName", Order = 3, IsRequired = false)]
        public string EntityDefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the entity instance id.
        /// </summary>
        [DataMember(Name = "EntityInstanceId", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem EntityInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        [DataMember(Name = "FontFamily", Order = 5, IsRequired = false)]
        public Int16 FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        [DataMember(Name = "FontSize", Order = 6, IsRequired = false)]
        public float FontSize { get; set; }

        /// <summary>
        /// Gets or sets the border.
        /// </summary>
        [DataMember(Name = "Border", Order = 7, IsRequired = false)]
        public Int16 Border { get; set; }

        /// <summary>
        /// Gets or sets the read only instance.
        /// </summary>
        [DataMember(Name = "ReadOnlyInstance", Order = 8, IsRequired = false)]
        public bool ReadOnlyInstance { get; set; }

        /// <summary>
        /// Gets or sets the read only fields.
        /// </summary>
        [DataMember(Name = "ReadOnlyFields", Order = 9, IsRequired = false)]
        public bool ReadOnlyFields { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 10, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the allow add.
        /// </summary>
        [DataMember(Name = "AllowAdd", Order = 11, IsRequired = false)]
        public bool AllowAdd { get; set; }

        /// <summary>
        /// Gets or sets the allow delete.
        /// </summary>
        [DataMember(Name = "AllowDelete", Order = 12, IsRequired = false)]
        public bool AllowDelete { get; set; }

        /// <summary>
        /// Gets or sets the allow update.
        /// </summary>
        [DataMember(Name = "AllowUpdate", Order = 13, IsRequired = false)]
        public bool AllowUpdate { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 14, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 15, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 16, IsRequired = false)]
        public Int16 ControlType { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 18, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 19, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 20, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 21, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        [DataMember(Name = "TabIndex", Order = 22, IsRequired = false)]
        public short TabIndex { get; set; }

        /// <summary>
        /// Gets or sets the style source.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 23, IsRequired = false)]
        public Int16 StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the is auto generated.
        /// </summary>
        [DataMember(Name = "IsAutoGenerated", Order = 24, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 25, IsRequired = false)]
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 27, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember(Name = "ToolTip", Order = 28, IsRequired = false)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 29, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember(Name = "SecurityToken", Order = 30, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the expand to fit.
        /// </summary>
        [DataMember(Name = "ExpandToFit", Order = 31, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        /// <summary>
        /// Gets or sets the min width.
        /// </summary>
        [DataMember(Name = "MinWidth", Order = 32, IsRequired = false)]
        public double MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the control layout.
        /// </summary>
        [DataMember(Name = "ControlLayout", Order = 33, IsRequired = false)]
        public double ControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control events.
        /// </summary>
        [DataMember(Name = "FormControlEvents", Order = 34, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl();
            if (this.SessionId != null)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
            if (this.EntityDefinitionID != null)
            {
                coreModelObject.EntityDefinitionID = this.EntityDefinitionID.ConvertToCoreModel();
            }
            coreModelObject.EntityDefinitionName = this.EntityDefinitionName;
            if (this.EntityInstanceId != null)
            {
                coreModelObject.EntityInstanceId = this.EntityInstanceId.ConvertToCoreModel();
            }
            coreModelObject.FontFamily = (DalsaTix.Core.Model.Enumerations.FontFamily)this.FontFamily;
            coreModelObject.FontSize = this.FontSize;
            coreModelObject.Border = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.Border;
            coreModelObject.ReadOnlyInstance = this.ReadOnlyInstance;
            coreModelObject.ReadOnlyFields = this.ReadOnlyFields;
            coreModelObject.Visible = this.Visible;
            coreModelObject.AllowAdd = this.AllowAdd;
            coreModelObject.AllowDelete = this.AllowDelete;
            coreModelObject.AllowUpdate = this.AllowUpdate;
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SessionId != null)
            {
                this.SessionId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModelObject.SessionId);
            }
            if (coreModelObject.EntityDefinitionID != null)
            {
                this.EntityDefinitionID = new Agility.Sdk.Model.Entities.EntityIdentity();
                this.EntityDefinitionID.ConvertFromCoreModel(coreModelObject.EntityDefinitionID);
            }
            this.EntityDefinitionName = coreModelObject.EntityDefinitionName;
            if (coreModelObject.EntityInstanceId != null)
            {
                this.EntityInstanceId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.EntityInstanceId.ConvertFromCoreModel(coreModelObject.EntityInstanceId);
            }
            this.FontFamily = (Int16)coreModelObject.FontFamily;
            this.FontSize = coreModelObject.FontSize;
            this.Border = (Int16)coreModelObject.Border;
            this.ReadOnlyInstance = coreModelObject.ReadOnlyInstance;
            this.ReadOnlyFields = coreModelObject.ReadOnlyFields;
            this.Visible = coreModelObject.Visible;
            this.AllowAdd = coreModelObject.AllowAdd;
            this.AllowDelete = coreModelObject.AllowDelete;
            this.AllowUpdate = coreModelObject.AllowUpdate;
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
