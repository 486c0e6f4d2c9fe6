using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a DropdownList control.
    /// </summary>
    [DataContract]
    public class DropDownListControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DropDownListControl class.
        /// </summary>
        public DropDownListControl() : base()
        {
            // Only this constructor and deserialization set the StartsWithMatch default; the
            // FormIdentity constructor leaves the enum at its zero value.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the DropDownListControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public DropDownListControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.DropDownList)
        {

        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets Item Collection.
        /// </summary>
        [DataMember]
        public List<object> Items { get; set; }
        /// <summary>
        /// Gets or sets Static DataCollection.
        /// </summary>
        [DataMember]
        public StaticDataItemCollection StaticData { get; set; }
        /// <summary>
        /// Gets or sets Default Selection.
        /// </summary>
        [DataMember]
        public StaticDataItem DefaultSelection { get; set; }
        /// <summary>
        /// Gets or sets Error Message.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Gets or Sets Label.
        /// </summary>
        [DataMember]
        public LabelControl Label { get; set; }
        /// <summary>
        /// Gets or sets Label Position.
        /// </summary>
        [DataMember]
        public LabelPosition LabelPosition { get; set; }
        /// <summary>
        /// Gets or sets whether to show Label.
        /// </summary>
        [DataMember]
        public bool ShowLabel { get; set; }
        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Gets or sets LookupDataSource information.
        /// </summary>
        [DataMember]
        public ChoiceDataSourceEntity Lookup { get; set; }
        /// <summary>
        /// Gets or sets Display type.
        /// </summary>
        [DataMember]
        public Display Display { get; set; }
        /// <summary>
        /// Gets or sets ValueColumnWidth.
        /// </summary>
        [DataMember]
        public short ValueColumnWidth { get; set; }
        /// <summary>
        /// Gets or sets TextColumnWidth.
        /// </summary>
        [DataMember]
        public short TextColumnWidth { get; set; }
        /// <summary>
        /// Gets or sets whether to make control ReadOnly.
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Gets or sets whether to SelectOnFocus.
        /// </summary>
        [DataMember]
        public bool SelectOnFocus { get; set; }
        /// <summary>
        /// Gets or sets HintText.
        /// </summary>
        [DataMember]
        public string HintText { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the DropDownList is valid.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsValid { get; set; }
        /// <summary>
        /// Gets or sets a value indicating selection display.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Display SelectionDisplay { get; set; }
        /// <summary>
        /// Gets or sets the auto-complete match type.
        /// </summary>
        [DataMember]
        public DropdownAutoCompleteMatchType DropdownAutoCompleteMatchType { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Appends a SelectionChanged event with an empty action list after the base events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.SelectionChanged
            };

            this.FormControlEvents.Add(formEvent);
        }

        /// <summary>
        /// Exposes five lookup names, for example a control named City gives City.Text,
        /// City.IsValid, City.ErrorMessage, City.Label and City.Value. Value is listed here
        /// although the class has no Value member, so lookups resolve it elsewhere.
        /// </summary>
        public override StringCollection GetProperties()
        {
            StringCollection props = new StringCollection();
            string prop = string.Empty;

            prop = this.Name + ".Text";
            props.Add(prop);

            prop = this.Name + ".IsValid";
            props.Add(prop);

            prop = this.Name + ".ErrorMessage";
            props.Add(prop);

            prop = this.Name + ".Label";
            props.Add(prop);

            prop = this.Name + ".Value";
            props.Add(prop);

            return props;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to Initialize data.
        /// </summary>
        private void Initialize()
        {
            // Sets the match type before deserialized members are applied, so a payload without
            // this member keeps StartsWithMatch instead of the enum default.
            this.DropdownAutoCompleteMatchType = DropdownAutoCompleteMatchType.StartsWithMatch;
        }

        /// <summary>
        /// Method to Initialize variables during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without this hook a deserialized list would get the enum's zero value, because
            // constructors are skipped by DataContractSerializer.
            this.Initialize();
        }
        #endregion
    }
}
