using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Represents a table capture control with field information
    /// </summary>
    [DataContract]
    public class TableCaptureControl : FormControl
    {
        public TableCaptureControl()
        {
            // Only the parameterless constructor runs Initialize; the form-bound constructor
            // leaves ColumnWidthMode at its type default, which is also 0.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TableCaptureControl class
        /// </summary>
        /// <param name="formIdentity">The identity of the parent form</param>
        public TableCaptureControl(FormIdentity formIdentity) : base(formIdentity, FormControlType.CaptureTable)
        {
        }

        #region properties

        /// <summary>
        /// Gets or sets the field name
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the text
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets whether the tool bar is shown
        /// </summary>
        [DataMember]
        public bool ShowToolBar { get; set; }

        /// <summary>
        /// Gets or sets whether columns will auto fit to the parent
        /// </summary>
        [DataMember]
        public bool AutoFitColumns { get; set; }

        /// <summary>
        /// Gets or sets the display name
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the columns collection
        /// </summary>
        [DataMember]
        public TableCaptureControlColumnCollection Columns { get; set; }

        /// <summary>
        /// Gets or sets the font information for the control
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the text alignment for the control
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets/Sets whether or not OCR highlighting should be persistent
        /// </summary>
        [DataMember]
        public bool PersistentOCRHighlight { get; set; }

        /// <summary>
        /// Gets/Sets whether or not rows will align with OCR zone information
        /// </summary>
        [DataMember]
        public bool AlignRowOcrZones { get; set; }

        /// <summary>
        /// Gets/Sets the column width mode of the table
        /// </summary>
        [DataMember]
        public Int16 ColumnWidthMode { get; set; }
        #endregion

        /// <summary>
        /// Create the events for the TableCaptureControl
        /// </summary>
        public override void CreateEvents()
        {
            // The base control events come first, then the table-specific events in the order of
            // the Add calls below.
            base.CreateEvents();
            // Each event begins with an empty action collection for the designer to fill in.
            FormEvent onTableCellConfirmedFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableCellConfirmed
            };

            FormEvent onTableCellForcedValidFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableCellForcedValid
            };

            FormEvent onTableForcedValidFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableForcedValid
            };

            FormEvent onTableRowAddedFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableRowAdded
            };

            FormEvent onTableRowInsertedFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableRowInserted
            };

            FormEvent onTableRowDeletedFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableRowDeleted
            };

            FormEvent onTableInterpolateTableFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnInterpolateTable
            };

            FormEvent onTableCellComboBoxDropDown = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTableCellComboBoxDropDown
            };

            FormEvent onTablePopulatedRowInserted = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTablePopulatedRowInserted
            };

            // Row selection and deselection are registered last, after both populated-row insert
            // events, even though they are declared in a different order.
            FormEvent rowSelected = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.RowSelected
            };

            FormEvent onTablePopulatedRowsInserted = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTablePopulatedRowsInserted
            };
            FormEvent rowDeselected = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.RowDeselected
            };
            // Registration order follows these Add calls, not the order in which the events are
            // declared above.
            this.FormControlEvents.Add(onTableCellConfirmedFormEvent);
            this.FormControlEvents.Add(onTableCellForcedValidFormEvent);
            this.FormControlEvents.Add(onTableForcedValidFormEvent);
            this.FormControlEvents.Add(onTableRowAddedFormEvent);
            this.FormControlEvents.Add(onTableRowInsertedFormEvent);
            this.FormControlEvents.Add(onTableRowDeletedFormEvent);
            this.FormControlEvents.Add(onTableInterpolateTableFormEvent);
            this.FormControlEvents.Add(onTableCellComboBoxDropDown);
            this.FormControlEvents.Add(onTablePopulatedRowInserted);
            this.FormControlEvents.Add(onTablePopulatedRowsInserted);
            this.FormControlEvents.Add(rowSelected);
            this.FormControlEvents.Add(rowDeselected);
        }

        private void Initialize()
        {
            // ColumnWidthMode is held as a raw Int16; 0 is the default mode written by both
            // construction and deserialization.
            this.ColumnWidthMode = 0;
        }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        /// <param name="context">Serialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this hook sets ColumnWidthMode before
            // the stored members are read. If the stream omits it, the value stays 0.
            Initialize();
        }
    }


    /// <summary>
    /// Represents a collection of TableCaptureControlColumn
    /// </summary>
    [CollectionDataContract]
    public class TableCaptureControlColumnCollection : BaseCollection<TableCaptureControlColumn>
    {
    }    
}
