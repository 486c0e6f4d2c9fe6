/*
 * Describes a table capture form control for serialization as a data contract, and converts it to
 * and from the core model's TableCaptureControl. Most property setters store the value and call
 * OnPropertyChanged only when it actually changes, while the DataMember attributes fix the
 * serialized names and order. ConvertToCoreModel builds a core control from the converted
 * FormIdentity, lets the base overload fill it, and then copies the shared and table-specific
 * settings, converting margin, font and columns. ConvertFromCoreModel runs the base conversion and
 * then reads the table-specific settings back. CreateEvents registers twelve table control event
 * types, each with an empty action list.
 */
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using Agility.Common.Validation;


namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// The contract name and namespace, not the CLR names, identify this type when serialized, so
    /// the class can be renamed without changing its serialized form.
    /// </summary>
    [DataContract(Name = "TableCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableCaptureControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        private string fieldName;
        private string text;
        private bool showToolBar;
        private bool autoFitColumns;
        private string displayName;
        private TableCaptureControlColumnCollection columns;
        private FontInfo font;
        /// <summary>
        /// Stored as a short. ConvertToCoreModel casts it to the core TextAlignment enum and
        /// ConvertFromCoreModel casts it back, so any short value, whether the enum defines it or
        /// not, passes through unchanged.
        /// </summary>
        private short textAlignment;
        private bool persistentOCRHighlight;
        private bool alignRowOcrZones;

        /// <summary>
        /// Creates an empty column collection and a default font without passing a form identity or
        /// control type to the base. Both conversion methods call into Columns and Font, so these
        /// must be non-null.
        /// </summary>
        public TableCaptureControl()
        {
            this.Columns = new TableCaptureControlColumnCollection();
            this.Font = new FontInfo();
        }

        /// <summary>
        /// Tags the control with the core CaptureTable control type, cast to short for the base
        /// constructor, and sets up Columns and Font as the parameterless constructor does.
        /// </summary>
        public TableCaptureControl(FormIdentity formIdentity) : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.CaptureTable)
        {
            this.Columns = new TableCaptureControlColumnCollection();
            this.Font = new FontInfo();
        }

        [DataMember(Name = "FieldName", Order = 1, IsRequired = false)]
        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                // The string operator compares by value, so assigning an equal string raises no
                // notification, while a change from null to text or back counts as a change.
                if (fieldName != value)
                {
                    fieldName = value;
                    OnPropertyChanged("FieldName");
                }
            }
        }

        [DataMember(Name = "Text", Order = 2, IsRequired = false)]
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

        [DataMember(Name = "ShowToolBar", Order = 3, IsRequired = false)]
        public bool ShowToolBar
        {
            get
            {
                return showToolBar;
            }
            set
            {
                if (showToolBar != value)
                {
                    showToolBar = value;
                    OnPropertyChanged("ShowToolBar");
                }
            }
        }

        [DataMember(Name = "AutoFitColumns", Order = 4, IsRequired = false)]
        public bool AutoFitColumns
        {
            get
            {
                return autoFitColumns;
            }
            set
            {
                if (autoFitColumns != value)
                {
                    autoFitColumns = value;
                    OnPropertyChanged("AutoFitColumns");
                }
            }
        }

        [DataMember(Name = "DisplayName", Order = 5, IsRequired = false)]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        [DataMember(Name = "Columns", Order = 6, IsRequired = false)]
        public TableCaptureControlColumnCollection Columns
        {
            get
            {
                return columns;
            }
            set
            {
                // Casting both sides to object forces a reference comparison, so only a different
                // instance notifies, even when it holds identical columns. Null is accepted here,
                // but both conversion methods then throw NullReferenceException because they call
                // into Columns.
                if ((object)columns != (object)value)
                {
                    columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }

        /// <summary>
        /// Shares Order 6 with Columns. DataContractSerializer breaks ties in Order alphabetically,
        /// so Columns is written before Font.
        /// </summary>
        [DataMember(Name = "Font", Order = 6, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                // Same reference comparison as Columns. A null Font is accepted here but makes
                // ConvertToCoreModel throw when it converts the font.
                if ((object)font != (object)value)
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        [DataMember(Name = "TextAlignment", Order = 7, IsRequired = false)]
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

        [DataMember(Name = "PersistentOCRHighlight", Order = 8, IsRequired = false)]
        public bool PersistentOCRHighlight
        {
            get
            {
                return persistentOCRHighlight;
            }
            set
            {
                if (persistentOCRHighlight != value)
                {
                    persistentOCRHighlight = value;
                    OnPropertyChanged("PersistentOCRHighlight");
                }
            }
        }

        /// <summary>
        /// Shares Order 8 with PersistentOCRHighlight. By the alphabetical tie-break,
        /// AlignRowOcrZones is serialized first.
        /// </summary>
        [DataMember(Name = "AlignRowOcrZones", Order = 8, IsRequired = false)]
        public bool AlignRowOcrZones
        {
            get
            {
                return alignRowOcrZones;
            }
            set
            {
                if (alignRowOcrZones != value)
                {
                    alignRowOcrZones = value;
                    OnPropertyChanged("AlignRowOcrZones");
                }
            }
        }

        /// <summary>
        /// An auto-property, so assigning it raises no OnPropertyChanged notification, unlike the
        /// other settings.
        /// </summary>
        [DataMember(Name = "ColumnWidthMode", Order = 9, IsRequired = false)]
        public short ColumnWidthMode { get; set; }


        public override void CreateEvents()
        {
            base.CreateEvents();

            // Each event starts with an empty action collection and differs only by its core
            // FormEventType value. The twelve values cover click, double-click, right-click and
            // right double-click, focus gain and loss, four mouse events, key press and pre-fill.
            FormEvent FormButton_Click = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_Click };
            FormEvent FormButton_DblClick = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_DblClick };
            FormEvent FormButton_RightClick = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_RightClick };
            FormEvent FormButton_RightDblClick = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_RightDblClick };
            FormEvent FormButton_GotFocus = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_GotFocus };
            FormEvent FormButton_LostFocus = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_LostFocus };
            FormEvent FormButton_MouseHover = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_MouseHover };
            FormEvent FormButton_MouseDown = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_MouseDown };
            FormEvent FormButton_MouseEnter = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_MouseEnter };
            FormEvent FormButton_MouseLeave = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_MouseLeave };
            FormEvent FormButton_KeyPress = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_KeyPress };
            FormEvent FormButton_PreFill = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableCaptureControl_PreFill };

            // Every event created above is added once, with KeyPress added ahead of MouseLeave.
            FormControlEvents.Add(FormButton_Click);
            FormControlEvents.Add(FormButton_DblClick);
            FormControlEvents.Add(FormButton_RightClick);
            FormControlEvents.Add(FormButton_RightDblClick);
            FormControlEvents.Add(FormButton_GotFocus);
            FormControlEvents.Add(FormButton_LostFocus);
            FormControlEvents.Add(FormButton_MouseHover);
            FormControlEvents.Add(FormButton_MouseDown);
            FormControlEvents.Add(FormButton_MouseEnter);
            FormControlEvents.Add(FormButton_KeyPress);
            FormControlEvents.Add(FormButton_MouseLeave);
            FormControlEvents.Add(FormButton_PreFill);
        }

        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The new core control is handed to the base ConvertToCoreModel overload and the
            // result is cast back. The overload must return a core TableCaptureControl, or the
            // cast throws InvalidCastException.
            DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControl tableCaptureControl = new DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControl(FormIdentity.ConvertToCoreModel());
            tableCaptureControl = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControl)ConvertToCoreModel(tableCaptureControl);

            // The common FormControl settings are copied explicitly after the base conversion, so
            // these values override anything the overload set. Margin is converted, while State,
            // Style, SecurityToken and Associations are assigned directly.
            tableCaptureControl.Id = this.Id;
            tableCaptureControl.Name = this.Name;
            tableCaptureControl.Margin = this.Margin.ConvertToCoreModel();
            tableCaptureControl.Width = this.Width;
            tableCaptureControl.Height = this.Height;
            tableCaptureControl.Enabled = this.Enabled;
            tableCaptureControl.TabIndex = this.TabIndex;
            tableCaptureControl.DisplayIndex = this.DisplayIndex;
            tableCaptureControl.ToolTip = this.ToolTip;
            tableCaptureControl.State = this.State;
            tableCaptureControl.Style = this.Style;
            tableCaptureControl.SecurityToken = this.SecurityToken;
            tableCaptureControl.Associations = this.Associations;
            tableCaptureControl.FieldName = this.FieldName;
            tableCaptureControl.DisplayName = this.DisplayName;
            tableCaptureControl.Text = this.Text;
            tableCaptureControl.AutoFitColumns = this.AutoFitColumns;
            tableCaptureControl.ShowToolBar = this.ShowToolBar;
            // A plain cast from short to the core enum. For example, a stored 2 becomes the member
            // whose underlying value is 2, and an undefined value stays as an unnamed enum value.
            tableCaptureControl.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            tableCaptureControl.Font = this.Font.ConvertToCoreModel();
            tableCaptureControl.PersistentOCRHighlight = this.PersistentOCRHighlight;
            tableCaptureControl.AlignRowOcrZones = this.AlignRowOcrZones;
            tableCaptureControl.ColumnWidthMode = this.ColumnWidthMode;

            // The SDK column collection converts to a core BaseCollection rather than the concrete
            // core collection type. Its items are therefore copied one by one into a new
            // TableCaptureControlColumnCollection, and an empty source gives an empty collection.
            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn> tableCaptureControlColumnCollection =
                this.Columns.ConvertToCoreModel();

            tableCaptureControl.Columns = new DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumnCollection();

            foreach (DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn _tableCaptureControlColumn in tableCaptureControlColumnCollection)
            {
                tableCaptureControl.Columns.Add(_tableCaptureControlColumn);
            }

            return tableCaptureControl;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Rejects a null argument before the base conversion or any property read happens.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast yields null when the argument is another kind of core control. The base
            // conversion below still runs, and then the first table property read throws
            // NullReferenceException.
            DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControl tableCaptureControlCoreModel =
                coreModelObject as DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControl;

            base.ConvertFromCoreModel(coreModelObject);
            this.FieldName = tableCaptureControlCoreModel.FieldName;
            this.DisplayName = tableCaptureControlCoreModel.DisplayName;
            this.Text = tableCaptureControlCoreModel.Text;
            this.AutoFitColumns = tableCaptureControlCoreModel.AutoFitColumns;
            this.ShowToolBar = tableCaptureControlCoreModel.ShowToolBar;
            // Columns are filled through the existing collection's own ConvertFromCoreModel
            // instead of being replaced. The Columns reference stays the same, and no Columns
            // notification is raised.
            this.Columns.ConvertFromCoreModel(tableCaptureControlCoreModel.Columns);
            this.TextAlignment = (short)tableCaptureControlCoreModel.TextAlignment;
            this.PersistentOCRHighlight = tableCaptureControlCoreModel.PersistentOCRHighlight;
            this.AlignRowOcrZones = tableCaptureControlCoreModel.AlignRowOcrZones;
            this.ColumnWidthMode = tableCaptureControlCoreModel.ColumnWidthMode;

            // A null core font leaves the current Font as it is rather than clearing it. Otherwise
            // the existing FontInfo is filled in place, so no Font notification is raised.
            if (tableCaptureControlCoreModel.Font != null)
            {
                this.Font.ConvertFromCoreModel(tableCaptureControlCoreModel.Font);
            }
        }
    }
}
