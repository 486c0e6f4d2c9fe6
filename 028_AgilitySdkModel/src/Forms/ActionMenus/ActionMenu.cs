namespace Agility.Sdk.Model.Forms.ActionMenus
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Provides data specific to sdk action menu.
    /// </summary>
    [DataContract(Name = "ActionMenu", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ActionMenu : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ActionMenus.ActionMenu>
    {
        /// <summary>
        /// A field used to store extended data not defined in the data contract
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The ActionMenu identifier
        /// </summary>
        private ActionMenuIdentity actionMenuIdentity;

        /// <summary>
        /// Whether the action menu should hide when an Item is tapped.
        /// </summary>
        private bool hideOnTap;

        /// <summary>
        /// The height of the menu items.
        /// </summary>
        private double menuItemHeight;

        /// <summary>
        /// The ActionMenuItems
        /// </summary>
        private ActionMenuItemCollection actionMenuItems;

        /// <summary>
        /// Initializes a new instance of the ActionMenu class.
        /// </summary>
        public ActionMenu()
        {
            // ConvertToCoreModel converts ActionMenuItems without a null check, so the collection
            // starts non-null.
            this.ActionMenuItems = new ActionMenuItemCollection();
        }

        /// <summary>
        /// Declare the PropertyChanged event for use with INotifyPropertyChanged interface
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the implementation of the IExtensibleDataObject for this data contract
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Keeps members this contract does not declare so they survive a round trip. Setting
            // it raises no notification.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Gets or sets the ActionMenu identifier
        /// </summary>
        [DataMember(Name = "ActionMenuIdentity", Order = 0)]
        public ActionMenuIdentity ActionMenuIdentity
        {
            get
            {
                return this.actionMenuIdentity;
            }

            set
            {
                this.actionMenuIdentity = value;
                this.OnPropertyChanged("ActionMenuIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the flag to indicate if action menu should hide when an Item is tapped.
        /// </summary>
        [DataMember(Name = "HideOnTap", Order = 1)]
        public bool HideOnTap
        {
            get
            {
                return this.hideOnTap;
            }

            set
            {
                this.hideOnTap = value;
                this.OnPropertyChanged("HideOnTap");
            }
        }

        /// <summary>
        /// Gets or sets the MenuItemHeight property.
        /// </summary>
        [DataMember(Name = "MenuItemHeight", Order = 3)]
        public double MenuItemHeight
        {
            // MenuItemHeight is serialized after ActionMenuItems because its Order is 3 against 2.
            // Order, not position in the file, sets the wire order.
            get
            {
                return this.menuItemHeight;
            }

            set
            {
                // Notifies on every assignment, even with the same value.
                this.menuItemHeight = value;
                this.OnPropertyChanged("MenuItemHeight");
            }
        }
        
        /// <summary>
        /// Gets or sets the ActionMenuItems
        /// </summary>
        [DataMember(Name = "ActionMenuItems", Order = 2)]
        public ActionMenuItemCollection ActionMenuItems
        {
            get
            {
                return this.actionMenuItems;
            }

            set
            {
                this.actionMenuItems = value;
                this.OnPropertyChanged("ActionMenuItems");
            }
        }

        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>An instance of the Core model</returns>
        public DalsaTix.Core.Model.Forms.ActionMenus.ActionMenu ConvertToCoreModel()
        {
            var actionMenu = new DalsaTix.Core.Model.Forms.ActionMenus.ActionMenu();

            // ActionMenuIdentity is required here because it is dereferenced without a check.
            actionMenu.ActionMenuIdentity = this.ActionMenuIdentity.ConvertToCoreModel();
            actionMenu.HideOnTap = this.HideOnTap;
            actionMenu.MenuItemHeight = this.MenuItemHeight;
            // A fresh core collection is handed to ConvertCollectionToCoreModel as its target, so
            // the result holds only this menu's items.
            actionMenu.ActionMenuItems = new DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItemCollection();
            this.ActionMenuItems.ConvertCollectionToCoreModel(actionMenu.ActionMenuItems);

            return actionMenu;
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">An instance of the Core model</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ActionMenus.ActionMenu coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Unlike the build form classes, a new identity always replaces the old one, so
            // listeners on the previous instance see no further changes. PropertyChanged fires
            // before Id and Name are filled in.
            this.ActionMenuIdentity = new ActionMenuIdentity();
            this.ActionMenuIdentity.ConvertFromCoreModel(coreModelObject.ActionMenuIdentity);
            this.HideOnTap = coreModelObject.HideOnTap;
            this.MenuItemHeight = coreModelObject.MenuItemHeight;

            // Items are replaced, not merged. The ActionMenuItems notification fires while the new
            // collection is still empty.
            this.ActionMenuItems = new ActionMenuItemCollection();
            this.ActionMenuItems.ConvertFromCoreModel(coreModelObject.ActionMenuItems);
        }

        /// <summary>
        /// Send notification that a value has changed for given property
        /// </summary>
        /// <param name="propertyName">Name of the property to notify on has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first so an unsubscribe on another thread, between the check
            // and the call, cannot leave a null to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
