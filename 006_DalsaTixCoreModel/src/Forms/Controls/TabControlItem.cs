using System.Collections.ObjectModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Server;



namespace DalsaTix.Core.Model.Forms.Controls
{

    ///<summary>
    /// A single tab of a TabControl.
    ///</summary>
    [DataContract]
    [XmlInclude(typeof(TouchTabControlItem))]
    [KnownType(typeof(TouchTabControlItem))]
    public class TabControlItem : FormControl
    {
        /// <summary>
        /// Initializes a new instance of TabControlItem
        /// </summary>
        public TabControlItem()
            : base()
        {
            // Columns and Actions start as empty collections, so callers can add to them without a
            // null check.
            Initialize();
        }
        /// <summary>
        /// Initializes a new instance of TabControlItem
        /// </summary>
        public TabControlItem(string text)
        {
            // Text is set before Initialize; Initialize touches only Columns and Actions, so the
            // order does not matter.
            this.Text = text;
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Tab Controls or Tab Collection.
        /// </summary>
        [DataMember]
        public FormColumnCollection Columns
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Actions to be performed on TabLoaded event.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection Actions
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
        /// Adds a TabLoaded event with an empty action list after the base events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent tabLoadedEvent = new FormEvent();
            tabLoadedEvent.Actions = new FormActionSummaryCollection();
            tabLoadedEvent.EventType = FormEventType.TabLoaded;
            this.FormControlEvents.Add(tabLoadedEvent);
        }

        /// <summary>
        /// Protected so that derived tab items can apply the same defaults.
        /// </summary>
        protected void Initialize()
        {
            this.Columns = new FormColumnCollection();
            this.Actions = new FormActionSummaryCollection();
        }

        /// <summary>
        /// Without this hook, a payload that leaves out Columns or Actions would give null
        /// collections, because the serializer does not run constructors.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
