using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Table control.
    /// </summary>
    [DataContract]
    public class TableControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TableControl class.
        /// </summary>
        public TableControl()
            : base()
        {
            // ShowDeleteButton defaults to true only on this path and during deserialization; the
            // FormIdentity constructor leaves it false.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TableControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public TableControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Table)
        {

        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        [DataMember]
        public int NoOfRows { get; set; }
        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        [DataMember]
        public int NoOfColumns { get; set; }
        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Gets or sets Column Collection.
        /// </summary>
        [DataMember]
        public TableControlColumnCollection Columns { get; set; }
        /// <summary>
        /// Gets or sets Header Font Information.
        /// </summary>
        [DataMember]
        public FontInfo HeaderFont { get; set; }
        /// <summary>
        /// Gets or sets Header Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment HeaderAlignment { get; set; }
        /// <summary>
        /// Gets or sets AutoFit.
        /// </summary>
        [DataMember]
        public bool AutoFit { get; set; }
        /// <summary>
        /// Gets or sets SelectionBar.
        /// </summary>
        [DataMember]
        public bool SelectionBar { get; set; }
        /// <summary>
        /// Gets or sets MultipleSelect.
        /// </summary>
        [DataMember]
        public bool MultipleSelect { get; set; }
        /// <summary>
        /// Gets or sets Add.
        /// </summary>
        [DataMember]
        public bool Add { get; set; }
        /// <summary>
        /// Gets or sets Modify.
        /// </summary>
        [DataMember]
        public bool Modify { get; set; }
        /// <summary>
        /// Gets or sets Delete.
        /// </summary>
        [DataMember]
        public bool Delete { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether delete button should be visible or not.
        /// </summary>
        [DataMember]
        public bool ShowDeleteButton { get; set; }
        /// <summary>
        /// Gets or sets PagingStyle.
        /// </summary>
        [DataMember]
        public short PagingStyle { get; set; }
        /// <summary>
        /// Gets or sets ReadOnly Style.
        /// </summary>
        [DataMember]
        public short ReadOnly { get; set; }
        /// <summary>
        /// Gets or sets SortingAlgorithm.
        /// </summary>
        [DataMember]
        public short SortingAlgorithm { get; set; }
        /// <summary>
        /// Gets or sets Visible.
        /// </summary>
        [DataMember]
        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets Header Style Information.
        /// </summary>
        [DataMember]
        public StyleInfo HeaderStyle { get; set; }
        /// <summary>
        /// Gets or sets Frame Style Information.
        /// </summary>
        [DataMember]
        public StyleInfo FrameStyle { get; set; }
        /// <summary>
        /// Gets or sets AlternateRowFormat Font Information.
        /// </summary>
        [DataMember]
        public FontInfo AlternateRowFont { get; set; }
        /// <summary>
        /// Gets or sets AlternateRowFormat Style Information.
        /// </summary>
        [DataMember]
        public StyleInfo AlternateRowStyle { get; set; }
        /// <summary>
        /// Gets or sets SelectedRowFormat Font Information.
        /// </summary>
        [DataMember]
        public FontInfo SelectedRowFont { get; set; }
        /// <summary>
        /// Gets or sets SelectedRowFormat Style Information.
        /// </summary>
        [DataMember]
        public StyleInfo SelectedRowStyle { get; set; }
        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }
        /// <summary>
        /// Gets or sets Background color.
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets BackgroundColorStyleSource.
        /// </summary>
        [DataMember]
        public StyleSource BackgroundColorStyleSource { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds two events in a fixed order, RowSelected then RowDeselected, each with an empty
        /// action list, after the base events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.RowSelected
            };

            this.FormControlEvents.Add(formEvent);

            FormEvent formEvent1 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.RowDeselected
            };

            this.FormControlEvents.Add(formEvent1);
        }

        /// <summary>
        /// Rejects a null form before regenerating, then gives every column a new id from the form
        /// so copied tables do not share column ids. Columns must not be null here, as there is no
        /// check.
        /// </summary>
        public override void RegenerateControlId(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // The control's own id is renewed first, then each column's.
            base.RegenerateControlId(form);

            foreach (TableControlColumn column in this.Columns)
            {
                // The old id is passed in so the form can record how it maps to the new one.
                column.Identity.Id = form.GenerateNewIdAndUpdateStringMapping(column.Identity.Id);
            }
        }

        /// <summary>
        /// One name per column in column order, for example a table Orders with columns Qty and
        /// Price yields Orders.Qty and Orders.Price. Duplicate titles give duplicate names, and
        /// null Columns throws.
        /// </summary>
        public override StringCollection GetProperties()
        {
            StringCollection props = new StringCollection();
            string prop = string.Empty;

            foreach (TableControlColumn col in this.Columns)
            {
                prop = this.Name + "." + col.Title;
                props.Add(prop);
            }
            return props;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to Initialize data.
        /// </summary>
        private void Initialize()
        {
            // Without this, deserialized tables missing the member would hide the delete button
            // because bool defaults to false.
            this.ShowDeleteButton = true;
        }

        /// <summary>
        /// Method to Initialize variables during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Constructors are skipped by DataContractSerializer, so defaults must be set in this
            // hook.
            this.Initialize();
        }
        #endregion
    }
}
