namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.FileUploadControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FileUploadControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FileUploadControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FileUploadControl>
    {
        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        [DataMember(Name = "Destination", Order = 1, IsRequired = false)]
        public string Destination { get; set; }

        /// <summary>
        /// Gets or sets the overwrite.
        /// </summary>
        [DataMember(Name = "Overwrite", Order = 2, IsRequired = false)]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Gets or sets the file location.
        /// </summary>
        [DataMember(Name = "FileLocation", Order = 3, IsRequired = false)]
        public string FileLocation { get; set; }

        /// <summary>
        /// Gets or sets the file size.
        /// </summary>
        [DataMember(Name = "FileSize", Order = 4, IsRequired = false)]
        public int FileSize { get; set; }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [DataMember(Name = "BorderColor", Order = 5, IsRequired = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        [DataMember(Name = "BorderWidth", Order = 6, IsRequired = false)]
        public short BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        [DataMember(Name = "BorderStyle", Order = 7, IsRequired = false)]
        public Int16 BorderStyle { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 9, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the client id mode.
        /// </summary>
        [DataMember(Name = "ClientIdMode", Order = 10, IsRequired = false)]
        public Int16 ClientIdMode { get; set; }

        /// <summary>
        /// Gets or sets the enable theming.
        /// </summary>
        [DataMember(Name = "EnableTheming", Order = 11, IsRequired = false)]
        public bool EnableTheming { get; set; }

        /// <summary>
        /// Gets or sets the enable view state.
        /// </summary>
        [DataMember(Name = "EnableViewState", Order = 12, IsRequired = false)]
        public bool EnableViewState { get; set; }

        /// <summary>
        /// Gets or sets the view state mode.
        /// </summary>
        [DataMember(Name = "ViewStateMode", Order = 13, IsRequired = false)]
        public Int16 ViewStateMode { get; set; }

        /// <summary>
        /// Gets or sets the show label.
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 14, IsRequired = false)]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DataMember(Name = "LabelPosition", Order = 15, IsRequired = false)]
        public Int16 LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the show button.
        /// </summary>
        [DataMember(Name = "ShowButton", Order = 16, IsRequired = false)]
        public bool ShowButton { get; set; }

        /// <summary>
        /// Gets or sets the button position.
        /// </summary>
        [DataMember(Name = "ButtonPosition", Order = 17, IsRequired = false)]
        public Int16 ButtonPosition { get; set; }

        /// <summary>
        /// Gets or sets the store in repository.
        /// </summary>
        [DataMember(Name = "StoreInRepository", Order = 18, IsRequired = false)]
        public bool StoreInRepository { get; set; }

        /// <summary>
        /// Gets or sets the folder location.
        /// </summary>
        [DataMember(Name = "FolderLocation", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem FolderLocation { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the multi select.
        /// </summary>
        [DataMember(Name = "MultiSelect", Order = 21, IsRequired = false)]
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Gets or sets the auto save.
        /// </summary>
        [DataMember(Name = "AutoSave", Order = 22, IsRequired = false)]
        public bool AutoSave { get; set; }

        /// <summary>
        /// Gets or sets the button only.
        /// </summary>
        [DataMember(Name = "ButtonOnly", Order = 23, IsRequired = false)]
        public bool ButtonOnly { get; set; }

        /// <summary>
        /// Gets or sets the file extensions mode.
        /// </summary>
        [DataMember(Name = "FileExtensionsMode", Order = 24, IsRequired = false)]
        public Int16 FileExtensionsMode { get; set; }

        /// <summary>
        /// Gets or sets the allow drag and drop.
        /// </summary>
        [DataMember(Name = "AllowDragAndDrop", Order = 25, IsRequired = false)]
        public bool AllowDragAndDrop { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 27, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 28, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 29, IsRequired = false)]
        public Int16 ControlType { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 30, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 31, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 32, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 33, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 34, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        [DataMember(Name = "TabIndex", Order = 35, IsRequired = false)]
        public short TabIndex { get; set; }

        /// <summary>
        /// Gets or sets the style source.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 36, IsRequired = false)]
        public Int16 StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the is auto generated.
        /// </summary>
        [DataMember(Name = "IsAutoGenerated", Order = 37, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 38, IsRequired = false)]
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 39, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 40, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember(Name = "ToolTip", Order = 41, IsRequired = false)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 42, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember(Name = "SecurityToken", Order = 43, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the expand to fit.
        /// </summary>
        [DataMember(Name = "ExpandToFit", Order = 44, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        /// <summary>
        /// Gets or sets the min width.
        /// </summary>
        [DataMember(Name = "MinWidth", Order = 45, IsRequired = false)]
        public double MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the control layout.
        /// </summary>
        [DataMember(Name = "ControlLayout", Order = 46, IsRequired = false)]
        public double ControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control events.
        /// </summary>
        [DataMember(Name = "FormControlEvents", Order = 47, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.FileUploadControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.FileUploadControl();
            coreModelObject.Destination = this.Destination;
            coreModelObject.Overwrite = this.Overwrite;
            coreModelObject.FileLocation = this.FileLocation;
            coreModelObject.FileSize = this.FileSize;
            coreModelObject.BorderColor = this.BorderColor;
            coreModelObject.BorderWidth = this.BorderWidth;
            coreModelObject.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.Visible = this.Visible;
            coreModelObject.ClientIdMode = (DalsaTix.Core.Model.Enumerations.ClientIdMode)this.ClientIdMode;
            coreModelObject.EnableTheming = this.EnableTheming;
            coreModelObject.EnableViewState = this.EnableViewState;
            coreModelObject.ViewStateMode = (DalsaTix.Core.Model.Enumerations.ViewStateMode)this.ViewStateMode;
            coreModelObject.ShowLabel = this.ShowLabel;
            coreModelObject.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.LabelPosition;
            coreModelObject.ShowButton = this.ShowButton;
            coreModelObject.ButtonPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)this.ButtonPosition;
            coreModelObject.StoreInRepository = this.StoreInRepository;
            if (this.FolderLocation != null)
            {
                coreModelObject.FolderLocation = this.FolderLocation.ConvertToCoreModel();
            }
            if (this.DocumentId != null)
            {
                coreModelObject.DocumentId = this.DocumentId.ConvertToCoreModel();
            }
            coreModelObject.MultiSelect = this.MultiSelect;
            coreModelObject.AutoSave = this.AutoSave;
            coreModelObject.ButtonOnly = this.ButtonOnly;
            coreModelObject.FileExtensionsMode = (DalsaTix.Core.Model.Enumerations.FileExtensionsMode)this.FileExtensionsMode;
            coreModelObject.AllowDragAndDrop = this.AllowDragAndDrop;
            if (this.SessionId != null)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FileUploadControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Destination = coreModelObject.Destination;
            this.Overwrite = coreModelObject.Overwrite;
            this.FileLocation = coreModelObject.FileLocation;
            this.FileSize = coreModelObject.FileSize;
            this.BorderColor = coreModelObject.BorderColor;
            this.BorderWidth = coreModelObject.BorderWidth;
            this.BorderStyle = (Int16)coreModelObject.BorderStyle;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.Visible = coreModelObject.Visible;
            this.ClientIdMode = (Int16)coreModelObject.ClientIdMode;
            this.EnableTheming = coreModelObject.EnableTheming;
            this.EnableViewState = coreModelObject.EnableViewState;
            this.ViewStateMode = (Int16)coreModelObject.ViewStateMode;
            this.ShowLabel = coreModelObject.ShowLabel;
            this.LabelPosition = (Int16)coreModelObject.LabelPosition;
            this.ShowButton = coreModelObject.ShowButton;
            this.ButtonPosition = (Int16)coreModelObject.ButtonPosition;
            this.StoreInRepository = coreModelObject.StoreInRepository;
            if (coreModelObject.FolderLocation != null)
            {
                this.FolderLocation = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.FolderLocation.ConvertFromCoreModel(coreModelObject.FolderLocation);
            }
            if (coreModelObject.DocumentId != null)
            {
                this.DocumentId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.DocumentId.ConvertFromCoreModel(coreModelObject.DocumentId);
            }
            this.MultiSelect = coreModelObject.MultiSelect;
            this.AutoSave = coreModelObject.AutoSave;
            this.ButtonOnly = coreModelObject.ButtonOnly;
            this.FileExtensionsMode = (Int16)coreModelObject.FileExtensionsMode;
            this.AllowDragAndDrop = coreModelObject.AllowDragAndDrop;
            if (coreModelObject.SessionId != null)
            {
                this.SessionId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModelObject.SessionId);
            }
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
