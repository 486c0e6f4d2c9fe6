using System.ComponentModel;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// RadioButtonList represents the RadioButtonList Control
    ///</summary>
    [DataContract]
    public class RadioButtonListControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of RadioButtonListControl
        /// </summary>
        public RadioButtonListControl()
            : base()
        {

            // Initialize creates nothing, so Items, Label and Font stay null until a caller or the
            // payload sets them.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of RadioButtonListControl
        /// </summary>
        public RadioButtonListControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.RadioButtonList)
        {

        }

        /// <summary>
        /// Gets or Sets the Items
        /// </summary>
        [DataMember]
        public RadioButtonControlCollection Items
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the NoOfColumns
        /// </summary>
        [DataMember]
        public int NoOfColumns
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the LabelControl
        /// </summary>
        [DataMember]
        public LabelControl Label
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ShowLabel
        /// </summary>
        [DataMember]
        public bool ShowLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the LabelPosition
        /// </summary>
        [DataMember]
        public LabelPosition LabelPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ErrorMessage
        /// </summary>
        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Direction
        /// </summary>
        [DataMember]
        public RadioButtonListDirection Direction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Font
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates the default value that should be displayed in the RadioButtonList
        /// </summary>
        [DataMember]
        public string DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the FieldType
        /// </summary>
        [DataMember]
        public short FieldType
        {
            get;
            set;
        }

        /// <summary>
        /// Adds a RadioButtonSelectionChanged event with an empty action list after the base
        /// events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent selectionChangedEvent = new FormEvent();
            selectionChangedEvent.Actions = new FormActionSummaryCollection();
            selectionChangedEvent.EventType = FormEventType.RadioButtonSelectionChanged;
            this.FormControlEvents.Add(selectionChangedEvent);
        }

        /// <summary>
        /// Returns only the Label path prefixed with the control name. For a control named "Choice"
        /// the result is "Choice.Label".
        /// </summary>
        public override StringCollection GetProperties()
        {
            StringCollection properties = new StringCollection();

            string property = string.Empty;
            property = this.Name + ".Label";
            properties.Add(property);

            return properties;
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// The serializer does not call constructors, so defaults must also be applied here.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
