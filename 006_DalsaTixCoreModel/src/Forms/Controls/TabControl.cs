using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;


namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A TabControl.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(TouchTabControl))]
    [KnownType(typeof(TouchTabControl))]
    public class TabControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of TabControl
        /// </summary>
        public TabControl()
            : base()
        {
            // Tabs starts empty, so tabs can be added without a null check.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of TabControl
        /// </summary>
        public TabControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Tab)
        {
            // This constructor sets Tabs directly instead of calling Initialize; any default added
            // to Initialize must also be added here.
            this.Tabs = new TabControlItemCollection();
        }

        /// <summary>
        /// Gets or sets the NoOfTabs.
        /// </summary>
        [DataMember]
        public int NoOfTabs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Font.
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Tabs.
        /// </summary>
        [DataMember]
        public TabControlItemCollection Tabs
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Tabs Header/Footer Orientation.
        /// </summary>
        [DataMember]
        public string TabOrientation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Visible.
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the tab header and contents by default, if not Hover/Selected.
        /// </summary>
        [DataMember]
        public StyleInfo DefaultStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the tab header and contents when it is Selected.
        /// </summary>
        [DataMember]
        public StyleInfo SelectedStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the tab contents if Selected/Hover.
        /// </summary>
        [DataMember]
        public StyleInfo TabContentStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the tab header or footer if Selected/Hover.
        /// </summary>
        [DataMember]
        public StyleInfo TabHeaderOrFooterStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the tab header or contents on Hover.
        /// </summary>
        [DataMember]
        public StyleInfo HoverStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Adds no events of its own; a TabLoaded event comes from each TabControlItem.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }

        /// <summary>
        /// Protected so that derived tab controls can apply the same default.
        /// </summary>
        protected void Initialize()
        {
            this.Tabs = new TabControlItemCollection();
        }


        /// <summary>
        /// Without this hook, a payload with no Tabs member would leave Tabs null, because the
        /// serializer does not run constructors.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
