namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CustomActionMenuItemIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomActionMenuItemIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemIdentity>
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CustomActionMenuItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomActionMenuItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem>
    {
        /// <summary>
        /// Gets or sets the Identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public CustomActionMenuItemIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember(Name = "Text", Order = 2, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the Icon.
        /// </summary>
        [DataMember(Name = "Icon", Order = 3, IsRequired = false)]
        public MappedItem Icon { get; set; }

        /// <summary>
        /// Gets or sets the LoadImageFromStore.
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", Order = 4, IsRequired = false)]
        public bool LoadImageFromStore { get; set; }

        /// <summary>
        /// Gets or sets the CausesValidation.
        /// </summary>
        [DataMember(Name = "CausesValidation", Order = 5, IsRequired = false)]
        public bool CausesValidation { get; set; }

        /// <summary>
        /// Gets or sets the ConfirmationMessage.
        /// </summary>
        [DataMember(Name = "ConfirmationMessage", Order = 6, IsRequired = false)]
        public MappedItem ConfirmationMessage { get; set; }

        /// <summary>
        /// Gets or sets the Actions.
        /// </summary>
        [DataMember(Name = "Actions", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection Actions { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Text = this.Text;
            if (this.Icon != null)
            {
                coreModelObject.Icon = this.Icon.ConvertToCoreModel();
            }
            coreModelObject.LoadImageFromStore = this.LoadImageFromStore;
            coreModelObject.CausesValidation = this.CausesValidation;
            if (this.ConfirmationMessage != null)
            {
                coreModelObject.ConfirmationMessage = this.ConfirmationMessage.ConvertToCoreModel();
            }
            if (this.Actions != null)
            {
                coreModelObject.Actions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.Actions.ConvertCollectionToCoreModel(coreModelObject.Actions);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new CustomActionMenuItemIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Text = coreModelObject.Text;
            if (coreModelObject.Icon != null)
            {
                this.Icon = new MappedItem();
                this.Icon.ConvertFromCoreModel(coreModelObject.Icon);
            }
            this.LoadImageFromStore = coreModelObject.LoadImageFromStore;
            this.CausesValidation = coreModelObject.CausesValidation;
            if (coreModelObject.ConfirmationMessage != null)
            {
                this.ConfirmationMessage = new MappedItem();
                this.ConfirmationMessage.ConvertFromCoreModel(coreModelObject.ConfirmationMessage);
            }
            if (coreModelObject.Actions != null)
            {
                this.Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.Actions.ConvertFromCoreModel(coreModelObject.Actions);
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="CustomActionMenuItem"/>.
    /// </summary>
    [CollectionDataContract(Name = "CustomActionMenuItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomActionMenuItemCollection : BaseCollection<CustomActionMenuItem, DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem>
    {
    }

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CustomActionButton"/>: a button that runs form actions, or opens a menu of them.
    /// </summary>
    [DataContract(Name = "CustomActionButton", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomActionButton : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomActionButton"/> class.
        /// </summary>
        public CustomActionButton()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.CustomActionButton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomActionButton"/> class on the form given.
        /// </summary>
        /// <param name="formIdentity">The form the button is on.</param>
        public CustomActionButton(FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.CustomActionButton)
        {
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the Icon.
        /// </summary>
        [DataMember(Name = "Icon", Order = 2, IsRequired = false)]
        public MappedItem Icon { get; set; }

        /// <summary>
        /// Gets or sets the LoadImageFromStore.
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", Order = 3, IsRequired = false)]
        public bool LoadImageFromStore { get; set; }

        /// <summary>
        /// Gets or sets the MenuItems.
        /// </summary>
        [DataMember(Name = "MenuItems", Order = 4, IsRequired = false)]
        public CustomActionMenuItemCollection MenuItems { get; set; }

        /// <summary>
        /// Gets or sets the TextAlignment.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 5, IsRequired = false)]
        public short TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the Font.
        /// </summary>
        [DataMember(Name = "Font", Order = 6, IsRequired = false)]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the UsedOnTableColumn.
        /// </summary>
        [DataMember(Name = "UsedOnTableColumn", Order = 7, IsRequired = false)]
        public bool UsedOnTableColumn { get; set; }

        /// <summary>
        /// Gets or sets the ShowImage.
        /// </summary>
        [DataMember(Name = "ShowImage", Order = 8, IsRequired = false)]
        public bool ShowImage { get; set; }

        /// <summary>
        /// Gets or sets the DefaultStyle.
        /// </summary>
        [DataMember(Name = "DefaultStyle", Order = 9, IsRequired = false)]
        public StyleInfo DefaultStyle { get; set; }

        /// <summary>
        /// Gets or sets the HoverStyle.
        /// </summary>
        [DataMember(Name = "HoverStyle", Order = 10, IsRequired = false)]
        public StyleInfo HoverStyle { get; set; }

        /// <summary>
        /// Gets or sets the IsPrimaryButton.
        /// </summary>
        [DataMember(Name = "IsPrimaryButton", Order = 11, IsRequired = false)]
        public bool IsPrimaryButton { get; set; }

        /// <summary>
        /// Converts this object to the core model: the base fills the shared control members.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CustomActionButton();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.Text = this.Text;
            if (this.Icon != null)
            {
                coreModelObject.Icon = this.Icon.ConvertToCoreModel();
            }
            coreModelObject.LoadImageFromStore = this.LoadImageFromStore;
            if (this.MenuItems != null)
            {
                coreModelObject.MenuItems = new DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItemCollection();
                this.MenuItems.ConvertCollectionToCoreModel(coreModelObject.MenuItems);
            }
            coreModelObject.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.UsedOnTableColumn = this.UsedOnTableColumn;
            coreModelObject.ShowImage = this.ShowImage;
            if (this.DefaultStyle != null)
            {
                coreModelObject.DefaultStyle = this.DefaultStyle.ConvertToCoreModel();
            }
            if (this.HoverStyle != null)
            {
                coreModelObject.HoverStyle = this.HoverStyle.ConvertToCoreModel();
            }
            coreModelObject.IsPrimaryButton = this.IsPrimaryButton;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreControl);
            base.ConvertFromCoreModel(coreControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.CustomActionButton)coreControl;
            this.Text = coreModelObject.Text;
            if (coreModelObject.Icon != null)
            {
                this.Icon = new MappedItem();
                this.Icon.ConvertFromCoreModel(coreModelObject.Icon);
            }
            this.LoadImageFromStore = coreModelObject.LoadImageFromStore;
            if (coreModelObject.MenuItems != null)
            {
                this.MenuItems = new CustomActionMenuItemCollection();
                this.MenuItems.ConvertFromCoreModel(coreModelObject.MenuItems);
            }
            this.TextAlignment = (short)coreModelObject.TextAlignment;
            if (coreModelObject.Font != null)
            {
                this.Font = new FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.UsedOnTableColumn = coreModelObject.UsedOnTableColumn;
            this.ShowImage = coreModelObject.ShowImage;
            if (coreModelObject.DefaultStyle != null)
            {
                this.DefaultStyle = new StyleInfo();
                this.DefaultStyle.ConvertFromCoreModel(coreModelObject.DefaultStyle);
            }
            if (coreModelObject.HoverStyle != null)
            {
                this.HoverStyle = new StyleInfo();
                this.HoverStyle.ConvertFromCoreModel(coreModelObject.HoverStyle);
            }
            this.IsPrimaryButton = coreModelObject.IsPrimaryButton;
        }
    }
}
