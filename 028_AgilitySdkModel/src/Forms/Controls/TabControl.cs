/*
 * Maps a tab layout control between the SDK's serializable form model and the core model. The
 * control carries per-tab items, a font, an orientation, visibility and five StyleInfo blocks,
 * each exposed as a DataContract member that raises PropertyChanged when set. Both constructors
 * create every sub-object up front, because ConvertFromCoreModel fills the existing Font, Tabs and
 * style objects in place rather than assigning new ones. ConvertToCoreModel builds a new core
 * TabControl from the converted FormIdentity and hands it to a protected overload, which lets the
 * base class copy the shared fields before the tab-specific ones are set.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Specifies a tab layout control. 
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TabControl")]
    [XmlInclude(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTabControl))]
    [KnownType(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTabControl))]
    public class TabControl : FormControl, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Declared tab count, stored on its own and copied as-is by both conversions; it is not
        /// computed from the Tabs collection.
        /// </summary>
        int noOfTabs;
        TabControlItemCollection tabs;
        FontInfo font;

        /// <summary>
        /// Held as free text; no value is checked here, and both conversions pass it through
        /// unchanged.
        /// </summary>
        string tabOrientation;
        bool visible;

        #region Supporting Tab Styles
        /// <summary>
        /// Style blocks for a tab's normal, selected and hover states, the tab body, and the header
        /// or footer area; each maps one-to-one to the core property of the same name.
        /// </summary>
        StyleInfo defaultStyle;
        StyleInfo selectedStyle;
        StyleInfo hoverStyle;
        StyleInfo tabcontentStyle;
        StyleInfo tabheaderorfooterStyle;

        /// <summary>
        /// Builds a control with every sub-object in place, so property reads and
        /// ConvertFromCoreModel do not meet a null Font, Tabs or style.
        /// </summary>
        public TabControl()
        {
            this.Font = new FontInfo();
            this.DefaultStyle = new StyleInfo();
            this.HoverStyle = new StyleInfo();
            this.SelectedStyle = new StyleInfo();
            this.Tabs = new TabControlItemCollection();
            this.TabContentStyle = new StyleInfo();
            this.tabheaderorfooterStyle = new StyleInfo();
        }

        /// <summary>
        /// Passes FormControlType.Tab to the base so this control is typed as a tab control.
        /// Sub-objects are created for the same reason as in the parameterless constructor.
        /// </summary>
        public TabControl(FormIdentity formIdentity)
             : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.Tab)
        {
            this.Font = new FontInfo();
            this.DefaultStyle = new StyleInfo();
            this.HoverStyle = new StyleInfo();
            this.SelectedStyle = new StyleInfo();
            this.Tabs = new TabControlItemCollection();
            this.TabHeaderOrFooterStyle = new StyleInfo();
            this.TabContentStyle = new StyleInfo();
        }

        #endregion Supporting Tab Styles

        #region Properties

        /// <summary>
        /// Order values fix the element sequence in the serialized contract, so renumbering them
        /// changes the wire format; IsRequired false lets a payload omit the member and leave the
        /// default.
        /// </summary>
        [DataMember(Name = "NoOfTabs", Order = 3, IsRequired = false)]
        public int NoOfTabs
        {
            get { return noOfTabs; }
            set
            {
                // Only a real change raises PropertyChanged, so assigning the same count again is
                // silent; the Tabs, orientation, visibility and style setters raise on every
                // assignment instead.
                if (this.noOfTabs != value)
                {
                    this.noOfTabs = value;
                    this.OnPropertyChanged("NoOfTabs");
                }
            }
        }

        [DataMember(Name = "Tabs", Order = 4, IsRequired = false)]
        public TabControlItemCollection Tabs
        {
            get { return this.tabs; }
            set
            {
                // Replaces the collection reference, and listeners see a change even when the same
                // instance is assigned again.
                this.tabs = value;
                this.OnPropertyChanged("Tabs");
            }
        }

        [DataMember(Name = "Font", Order = 5, IsRequired = false)]
        public FontInfo Font
        {
            get { return font; }
            set
            {
                // Skips the notification when the same font is assigned again.
                if ((font != value))
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }

        [DataMember(Name = "TabOrientation", Order = 6, IsRequired = false)]
        public string TabOrientation
        {
            get { return this.tabOrientation; }
            set
            {
                this.tabOrientation = value;
                this.OnPropertyChanged("TabOrientation");
            }
        }

        [DataMember(Name = "Visible", Order = 7, IsRequired = false)]
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                this.OnPropertyChanged("Visible");
            }
        }

        [DataMember(Name = "DefaultStyle", Order = 8, IsRequired = false)]
        public StyleInfo DefaultStyle
        {
            get { return this.defaultStyle; }
            set
            {
                this.defaultStyle = value;
                this.OnPropertyChanged("DefaultStyle");
            }
        }

        [DataMember(Name = "SelectedStyle", Order = 9, IsRequired = false)]
        public StyleInfo SelectedStyle
        {
            get { return this.selectedStyle; }
            set
            {
                this.selectedStyle = value;
                this.OnPropertyChanged("SelectedStyle");
            }
        }

        [DataMember(Name = "HoverStyle", Order = 10, IsRequired = false)]
        public StyleInfo HoverStyle
        {
            get { return this.hoverStyle; }
            set
            {
                this.hoverStyle = value;
                this.OnPropertyChanged("HoverStyle");
            }
        }

        [DataMember(Name = "TabContentStyle", Order = 11, IsRequired = false)]
        public StyleInfo TabContentStyle
        {
            get { return this.tabcontentStyle; }
            set
            {
                this.tabcontentStyle = value;
                this.OnPropertyChanged("TabContentStyle");
            }
        }

        [DataMember(Name = "TabHeaderOrFooterStyle", Order = 12, IsRequired = false)]
        public StyleInfo TabHeaderOrFooterStyle
        {
            get
            {
                return this.tabheaderorfooterStyle;
            }
            set
            {
                this.tabheaderorfooterStyle = value;
                this.OnPropertyChanged("TabHeaderOrFooterStyle");
            }
        }
        #endregion Properties

        /// <summary>
        /// Only delegates to the base; click events for individual tabs are added per item through
        /// TabControlItem.CreateEvents.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }

        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core object is constructed with the converted form identity first, then every
            // other field is copied by the protected overload below.
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.TabControl(this.FormIdentity.ConvertToCoreModel());
            this.ConvertToCoreModel(coreModelObject);

            return coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Validates the argument before any of its fields are read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument is narrowed to the core tab type, and all the tab-specific copying
            // below reads from this narrowed reference.
            DalsaTix.Core.Model.Forms.Controls.TabControl tabControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.TabControl;

            // Shared form-control fields are copied first, then the tab fields.
            base.ConvertFromCoreModel(coreModelObject);
            this.NoOfTabs = tabControl.NoOfTabs;
            // Font and Tabs are filled in place with no null check on the core side, while each
            // style below is converted only when the core value is non-null, so a null core style
            // leaves this control's existing style object untouched.
            this.Font.ConvertFromCoreModel(tabControl.Font);
            this.TabOrientation = tabControl.TabOrientation;
            this.Visible = tabControl.Visible;
            this.Tabs.ConvertFromCoreModel(tabControl.Tabs);
            if (tabControl.DefaultStyle != null) this.DefaultStyle.ConvertFromCoreModel(tabControl.DefaultStyle);
            if (tabControl.HoverStyle != null) this.HoverStyle.ConvertFromCoreModel(tabControl.HoverStyle);
            if (tabControl.SelectedStyle != null) this.SelectedStyle.ConvertFromCoreModel(tabControl.SelectedStyle);
            if (tabControl.TabContentStyle != null) this.TabContentStyle.ConvertFromCoreModel(tabControl.TabContentStyle);
            if (tabControl.TabHeaderOrFooterStyle != null) this.TabHeaderOrFooterStyle.ConvertFromCoreModel(tabControl.TabHeaderOrFooterStyle);
        }

        protected void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.TabControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base call copies the shared fields, and its result is cast back to the tab type,
            // so the assignments below land on the object it returns.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.TabControl)base.ConvertToCoreModel(coreModelObject);
            coreModelObject.NoOfTabs = this.NoOfTabs;
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.TabOrientation = this.TabOrientation;
            coreModelObject.Visible = this.Visible;
            // Every style is converted unconditionally, so each SDK style object must be non-null
            // here; the constructors ensure that unless a caller later assigns null.
            coreModelObject.DefaultStyle = this.DefaultStyle.ConvertToCoreModel();
            coreModelObject.HoverStyle = this.HoverStyle.ConvertToCoreModel();
            coreModelObject.SelectedStyle = this.SelectedStyle.ConvertToCoreModel();
            coreModelObject.TabContentStyle = this.TabContentStyle.ConvertToCoreModel();
            coreModelObject.TabHeaderOrFooterStyle = this.TabHeaderOrFooterStyle.ConvertToCoreModel();
            // convert tab collection and add the collection in core model.
            var coreTabCollection = this.Tabs.ConvertToCoreModel();
            // The core object gets a new collection, replacing any it had, and the converted items
            // are added in the same order as Tabs.
            coreModelObject.Tabs = new DalsaTix.Core.Model.Forms.Controls.TabControlItemCollection();
            foreach (var coreTab in coreTabCollection)
            {
                coreModelObject.Tabs.Add(coreTab);
            }
        }
    }

    /// <summary>
    /// Defines a collection of tab control items.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TabControlItemCollection")]
    public class TabControlItemCollection : BaseCollection<TabControlItem, DalsaTix.Core.Model.Forms.Controls.TabControlItem>
    {
    }
}
