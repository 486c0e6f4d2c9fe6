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
    public class FileUploadControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public FileUploadControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.FileUpload;
        }

        public FileUploadControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.FileUpload)
        {
        }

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
        /// Gets or sets the label.
        /// </summary>
        [DataMember(Name = "Label", IsRequired = false)]
        public LabelControl Label { get; set; }

        /// <summary>
        /// Gets or sets the button.
        /// </summary>
        [DataMember(Name = "Button", IsRequired = false)]
        public ButtonControl Button { get; set; }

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
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.FileUploadControl();
            base.ConvertToCoreModel(coreModelObject);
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
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.FileUploadControl)coreFormControl;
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
        }
    }
}
