/*
 * Models a toolbar and its entries as serializable data contracts and maps them to and from the
 * core model's toolbar types. ToolBarControl owns a ToolBarButtonCollection of children.
 * Converting it to the core model creates a core toolbar, lets the base copy shared control
 * members, then converts the children and copies the toolbar's background colour and default item
 * width. ToolBarControlItem carries the text, validation, confirmation, font, image and type
 * settings of one entry and converts them the same way, with base members first. Backed properties
 * raise a change notification only when the assigned value differs.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Controls;
using CoreModelEnums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents a toolbar control that is supported on the desktop and mobile devices.
    /// </summary>
    [KnownType(typeof(TouchToolBarControl))]
    [XmlInclude(typeof(TouchToolBarControl))]
    [DataContract(Name = "ToolBarControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region CTORS

        /// <summary>
        /// Sets ControlType to 87, the same code the identity constructor passes to the base, and
        /// starts with an empty child collection so that ChildItems is non-null during conversion.
        /// </summary>
        public ToolBarControl()
        {
            ControlType = 87;

            childItems = new ToolBarButtonCollection();
        }

        /// <summary>
        /// Passes the identity and control type code 87 to the base and also creates the child
        /// collection, since both conversion methods call into ChildItems without a null check.
        /// </summary>
        public ToolBarControl(FormIdentity formIdentity)
            : base(formIdentity, 87)
        {
            childItems = new ToolBarButtonCollection();
        }

        #endregion CTORS

        #region PROPERTIES

        private ToolBarButtonCollection childItems;
        /// <summary>
        /// Contains the items that belongs to the tool bar control.
        /// </summary>
        [DataMember(Name = "ChildItems", Order = 0, IsRequired = false)]
        public ToolBarButtonCollection ChildItems
        {
            get
            {
                return childItems;
            }
            set
            {
                // Uses reference comparison, so only replacing the whole collection notifies;
                // adding or removing buttons in the current collection does not go through this
                // setter.
                if (!object.ReferenceEquals(childItems, value))
                {
                    childItems = value;
                    OnPropertyChanged("ChildItems");
                }
            }
        }

        private string backgroundColor;
        /// <summary>
        /// The background color of the tool bar.
        /// </summary>
        [DataMember(Name = "BackgroundColor", Order = 1, IsRequired = false)]
        public string BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                if (this.backgroundColor != value)
                {
                    this.backgroundColor = value;
                    OnPropertyChanged("BackgroundColor");
                }
            }
        }

        private double defaultItemWidth;
        /// <summary>
        /// The default width of the menu buttons.
        /// </summary>
        [DataMember(Name = "DefaultItemWidth", Order = 2, IsRequired = false)]
        public double DefaultItemWidth
        {
            get
            {
                return defaultItemWidth;
            }
            set
            {
                if (defaultItemWidth != value)
                {
                    defaultItemWidth = value;
                    OnPropertyChanged("DefaultItemWidth");
                }
            }
        }

        #endregion PROPERTIES

        #region METHODS
        /// <summary>
        /// Creates an empty core toolbar and fills it through the public typed overload, which a
        /// caller can also use to fill a core toolbar it created itself.
        /// </summary>
        override public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.ToolBarControl formControl = new DalsaTix.Core.Model.Forms.Controls.ToolBarControl();
            ConvertToCoreModel(formControl);
            return formControl;
        }

        public void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.ToolBarControl coreModelObject)
        {
            // Base members are copied first, then the children and the toolbar's own settings.
            base.ConvertToCoreModel(coreModelObject);

            // Each converted child is appended to the core ChildItems, so any items the core
            // object already held are kept. Because of the as-cast, a converted item that is not a
            // core ToolBarButton is added as null.
            this.ChildItems.ConvertToCoreModel().ForEach(x => coreModelObject.ChildItems.Add(x as DalsaTix.Core.Model.Forms.Controls.ToolBarButton));
            coreModelObject.BackgroundColor = this.BackgroundColor;
            coreModelObject.DefaultItemWidth = this.DefaultItemWidth;
        }

        /// <summary>
        /// The argument must be a core ToolBarControl. For any other FormControl the as-cast yields
        /// null, and the child conversion then throws a NullReferenceException after the base
        /// members have been copied.
        /// </summary>
        override public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.ToolBarControl coreModel = coreModelObject as DalsaTix.Core.Model.Forms.Controls.ToolBarControl;
            base.ConvertFromCoreModel(coreModelObject);

            // Children are converted into the existing collection instance rather than a new one,
            // so no ChildItems notification is raised.
            this.ChildItems.ConvertFromCoreModel(coreModel.ChildItems);
            this.BackgroundColor = coreModel.BackgroundColor;
            this.DefaultItemWidth = coreModel.DefaultItemWidth;
        }
        #endregion METHODS
    }

    /// <summary>
    /// KnownType and XmlInclude let the data contract serializer and the XML serializer accept
    /// ToolBarButton and ToolBarMenuItem instances wherever a ToolBarControlItem is declared.
    /// </summary>
    [KnownType(typeof(ToolBarButton))]
    [XmlInclude(typeof(ToolBarButton))]
    [KnownType(typeof(ToolBarMenuItem))]
    [XmlInclude(typeof(ToolBarMenuItem))]
    [DataContract(Name = "ToolBarControlItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ToolBarControlItem : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Neither constructor creates a Font or a Confirmation, so both start null; the conversion
        /// methods check for null before using them.
        /// </summary>
        public ToolBarControlItem()
        { }

        /// <summary>
        /// The control type code is chosen by the caller rather than fixed here, so each derived
        /// item type can pass its own.
        /// </summary>
        public ToolBarControlItem(FormIdentity formIdentity, short controlType)
            : base(formIdentity, controlType)
        { }

        private string text;
        /// <summary>
        /// Gets or sets the text of the menu button.
        /// </summary>
        [DataMember(Name = "Text", Order = 0, IsRequired = false)]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        private bool causesValidataion;
        /// <summary>
        /// Gets or sets whether the menu button causes validation to be perfomed.
        /// </summary>
        [DataMember(Name = "CausesValidation", Order = 1, IsRequired = false)]
        public bool CausesValidation
        {
            get
            {
                return causesValidataion;
            }
            set
            {
                if (causesValidataion != value)
                {
                    causesValidataion = value;
                    OnPropertyChanged("CausesValidation");
                }
            }
        }

        private ConfirmationDetails confirmation;
        /// <summary>
        /// Gets or sets the confirmation for the menu button.
        /// </summary>
        [DataMember(Name = "Confirmation", Order = 2, IsRequired = false)]
        public ConfirmationDetails Confirmation
        {
            get
            {
                return confirmation;
            }
            set
            {
                if (!object.ReferenceEquals(confirmation, value))
                {
                    confirmation = value;
                    OnPropertyChanged("Confirmation");
                }
            }
        }

        private short textAlignment;
        /// <summary>
        /// Gets or sets the alignment for the text of the menu button.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 3, IsRequired = false)]
        public short TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                if (textAlignment != value)
                {
                    textAlignment = value;
                    OnPropertyChanged("TextAlignment");
                }
            }
        }
                
        private FontInfo font;
        /// <summary>
        /// Gets or sets the font settings for the menu button.
        /// </summary>
        [DataMember(Name = "Font", Order = 4, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                if (!object.ReferenceEquals(font, value))
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        private string imagePath;
        /// <summary>
        /// Gets or sets the path to the image to be displayed as the button's icon.
        /// If the client needs to get the image from the server store, then this
        /// property can be combined with the <code>LoadImageFromStore</code> property.
        /// </summary>
        [DataMember(Name = "ImagePath", Order = 5, IsRequired = false)]
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                if (imagePath != value)
                {
                    imagePath = value;
                    OnPropertyChanged("ImagePath");
                }
            }
        }

        /// <summary>
        /// The field name differs from the property name. ConvertToCoreModel reads the field
        /// directly, bypassing the getter.
        /// </summary>
        private bool loadFromStore;
        /// <summary>
        /// Gets or sets whether the image for the menu button should be loaded from the store.
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", Order = 6, IsRequired = false)]
        public bool LoadImageFromStore
        {
            get
            {
                return loadFromStore;
            }
            set
            {
                if (loadFromStore != value)
                {
                    loadFromStore = value;
                    OnPropertyChanged("LoadImageFromStore");
                }
            }
        }

        private short itemType;
        /// <summary>
        /// Gets or sets the type of the tool bar control item.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 7, IsRequired = false)]
        public short ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                if (itemType != value)
                {
                    itemType = value;
                    OnPropertyChanged("ItemType");
                }
            }
        }

        /// <summary>
        /// Creates a core item with its parameterless constructor and fills it through the typed
        /// overload.
        /// </summary>
        override public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.ToolBarControlItem formControl = new DalsaTix.Core.Model.Forms.Controls.ToolBarControlItem();
            ConvertToCoreModel(formControl);
            return formControl;
        }

        public void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.ToolBarControlItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Base members are copied first; the item-specific members below then overwrite only
            // their own fields on the core object.
            base.ConvertToCoreModel(coreModelObject);

            coreModelObject.Text = this.Text;
            coreModelObject.CausesValidation = this.CausesValidation;
            // A null Confirmation or Font leaves the core value at whatever the core item's
            // constructor set rather than writing null.
            if (this.Confirmation != null)
            {
                coreModelObject.Confirmation = this.Confirmation.ConvertToCoreModel();
            }
            coreModelObject.ImagePath = this.ImagePath;
            coreModelObject.LoadFromStore = this.loadFromStore;
            coreModelObject.TextAlignment = (CoreModelEnums.TextAlignment)this.TextAlignment;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            // Short codes are cast to core enumerations without a range check; an ItemType of 5,
            // for example, becomes (ToolBarControlItemType)5 whether or not that member exists.
            coreModelObject.ItemType = (CoreModelEnums.ToolBarControlItemType)this.ItemType;
        }

        override public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Base members are copied before the cast result is used. If the argument is not a
            // core ToolBarControlItem, the cast yields null, and reading Text throws a
            // NullReferenceException after the base copy has already happened.
            base.ConvertFromCoreModel(coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.ToolBarControlItem toolBarControlItem = coreModelObject as DalsaTix.Core.Model.Forms.Controls.ToolBarControlItem;
            this.Text = toolBarControlItem.Text;
            this.CausesValidation = toolBarControlItem.CausesValidation;
            // Confirmation and Font are replaced by freshly built instances only when the core
            // value is non-null; a null core value keeps whatever this item already had.
            if (toolBarControlItem.Confirmation != null)
            {
                this.Confirmation = new ConfirmationDetails();
                this.Confirmation.ConvertFromCoreModel(toolBarControlItem.Confirmation);
            }
            this.TextAlignment = (short)toolBarControlItem.TextAlignment;
            if (toolBarControlItem.Font != null)
            {
                // A new FontInfo is created here instead of filling the current one in place, as
                // ChartControl does, so other holders of the previous instance do not see the new
                // settings.
                this.Font = new FontInfo();
                this.Font.ConvertFromCoreModel(toolBarControlItem.Font);
            }
            this.ImagePath = toolBarControlItem.ImagePath;
            // This assigns through the property, so like the other members a LoadImageFromStore
            // change notification is raised.
            this.LoadImageFromStore = toolBarControlItem.LoadFromStore;
            this.ItemType = (short)toolBarControlItem.ItemType;
        }

    }
}
