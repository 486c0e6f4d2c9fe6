/*
 * Holds the SDK-side settings of a table form control as a serializable data contract that raises
 * property-change notifications, and converts it to and from the core-model table control. The
 * settings cover row and column counts, column definitions, fonts, styles, and editing and
 * selection flags. Both constructors fill every font and style slot and the column collection, and
 * the conversion to the core model calls straight into those nested objects, so they are expected
 * to be non-null. Converting back updates the nested objects in place rather than replacing them.
 * CreateEvents adds the table's mouse-down and mouse-up events after the ones the base class
 * creates.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// The explicit contract name and namespace fix the serialized identity, so renaming or moving
    /// the class does not change what is exchanged on the wire.
    /// </summary>
    [DataContract(Name = "TableControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Backing fields for the public properties; each setter writes its field and then raises
        /// the change notification under the property's name.
        /// </summary>
        private int noOfRows;
        private int noOfColumns;
        private FontInfo font;
        private TableControlColumnCollection columns;
        private FontInfo headerFont;
        /// <summary>
        /// The short fields hold numeric codes: HeaderAlignment and TextAlignment are cast to the
        /// core TextAlignment enum on conversion, while PagingStyle, ReadOnly and SortingAlgorithm
        /// are copied across as plain numbers.
        /// </summary>
        private short headerAlignment;
        private bool autoFit;
        private bool selectionBar;
        private bool multipleSelect;
        private bool add;
        private bool modify;
        private bool delete;
        private bool showDeleteButton;
        private short textAlignment;
        private short pagingStyle;
        private short readOnly;
        private short sortingAlgorithm;
        private StyleInfo headerStyle;
        private StyleInfo frameStyle;
        private FontInfo alternateRowFont;
        private StyleInfo alternateRowStyle;
        private FontInfo selectedRowFont;
        private StyleInfo selectedRowStyle;

        /// <summary>
        /// initialize an instance of TableControl
        /// </summary>
        public TableControl()
        {
            // Every nested font and style object is created here because ConvertToCoreModel calls
            // ConvertToCoreModel on each of them with no null check, and ConvertFromCoreModel
            // fills them in place.
            Font = new FontInfo();
            HeaderFont = new FontInfo();
            SelectedRowFont = new FontInfo();
            AlternateRowFont = new FontInfo();
            HeaderStyle = new StyleInfo();
            FrameStyle = new StyleInfo();
            AlternateRowStyle = new StyleInfo();
            SelectedRowStyle = new StyleInfo();

            // Columns starts empty rather than null; ConvertToCoreModel skips the column copy only
            // when this is null.
            Columns = new TableControlColumnCollection();
        }

        /// <summary>
        /// initialize an instance of TableControl with the form id
        /// </summary>
        public TableControl(FormIdentity formIdentity)
            : base(formIdentity, 6)
        {
            // Same nested objects as the parameterless constructor, so both construction paths
            // meet the conversion's non-null expectation.
            Font = new FontInfo();
            HeaderFont = new FontInfo();
            SelectedRowFont = new FontInfo();
            AlternateRowFont = new FontInfo();
            HeaderStyle = new StyleInfo();
            FrameStyle = new StyleInfo();
            AlternateRowStyle = new StyleInfo();
            SelectedRowStyle = new StyleInfo();

            Columns = new TableControlColumnCollection();
        }

        #region Public Properties

        /// <summary>
        /// Number of rows
        /// </summary>
        [DataMember(Name = "NoOfRows", Order = 3, IsRequired = false)]
        public int NoOfRows
        {
            get
            {
                return noOfRows;
            }
            set
            {
                // Notifies only when the count actually changes, so assigning the current value
                // raises nothing.
                if (noOfRows != value)
                {
                    noOfRows = value;
                    OnPropertyChanged("NoOfRows");
                }
            }
        }

        /// <summary>
        /// Number of columns
        /// </summary>
        [DataMember(Name = "NoOfColumns", Order = 4, IsRequired = false)]
        public int NoOfColumns
        {
            get
            {
                return noOfColumns;
            }
            set
            {
                // As with NoOfRows, an equal value is ignored and no notification fires.
                if (noOfColumns != value)
                {
                    noOfColumns = value;
                    OnPropertyChanged("NoOfColumns");
                }
            }
        }

        /// <summary>
        /// Table columns
        /// </summary>
        [DataMember(Name = "Columns", Order = 3, IsRequired = false)]
        public TableControlColumnCollection Columns
        {
            get
            {
                return columns;
            }
            set
            {
                // Compared by reference, so assigning a different collection holding the same
                // columns still notifies, while adding to or removing from the current collection
                // raises nothing here.
                if (!ReferenceEquals(columns, value))
                {
                    columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }

        /// <summary>
        /// Table Cell Font Info
        /// </summary>
        [DataMember(Name = "Font", Order = 5, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                // Reference check only: changes made inside the existing FontInfo, as
                // ConvertFromCoreModel does, raise no Font notification.
                if (!ReferenceEquals(font, value))
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Header Font Info
        /// </summary>
        [DataMember(Name = "HeaderFont", Order = 6, IsRequired = false)]
        public FontInfo HeaderFont
        {
            get
            {
                return headerFont;
            }
            set
            {
                if (!ReferenceEquals(headerFont, value))
                {
                    headerFont = value;
                    OnPropertyChanged("HeaderFont");
                }
            }
        }

        /// <summary>
        /// Header Text Alignment
        /// </summary>
        [DataMember(Name = "HeaderAlignment", Order = 7, IsRequired = false)]
        public short HeaderAlignment
        {
            get
            {
                return headerAlignment;
            }
            set
            {
                // Value comparison on the short code; an unchanged alignment raises nothing.
                if (headerAlignment != value)
                {
                    headerAlignment = value;
                    OnPropertyChanged("HeaderAlignment");
                }
            }
        }

        /// <summary>
        /// Content Auto Fit
        /// </summary>
        [DataMember(Name = "AutoFit", Order = 8, IsRequired = false)]
        public bool AutoFit
        {
            get
            {
                return autoFit;
            }
            set
            {
                // Unlike the count, font and alignment setters, this and the later flag and style
                // setters notify on every assignment, even when the value is unchanged.
                autoFit = value;
                OnPropertyChanged("AutoFit");
            }
        }

        /// <summary>
        /// Show Selection Bar
        /// </summary>
        [DataMember(Name = "SelectionBar", Order = 9, IsRequired = false)]
        public bool SelectionBar
        {
            get
            {
                return selectionBar;
            }
            set
            {
                selectionBar = value;
                OnPropertyChanged("SelectionBar");
            }
        }

        /// <summary>
        /// Allow Multiple Section
        /// </summary>
        [DataMember(Name = "MultipleSelect", Order = 10, IsRequired = false)]
        public bool MultipleSelect
        {
            get
            {
                return multipleSelect;
            }
            // The notification is raised under the property name.
            // Bindings listening for "MultipleSelect" see this change.
            set
            {
                multipleSelect = value;
                OnPropertyChanged("MultipleSelect");
            }
        }

        /// <summary>
        /// Allow Additions
        /// </summary>
        [DataMember(Name = "Add", Order = 11, IsRequired = false)]
        public bool Add
        {
            get
            {
                return add;
            }
            set
            {
                // Add, Modify and Delete are independent flags; none of these setters enforces any
                // combination of them.
                add = value;
                OnPropertyChanged("Add");
            }
        }

        /// <summary>
        /// Enable Row Editing
        /// </summary>
        [DataMember(Name = "Modify", Order = 12, IsRequired = false)]
        public bool Modify
        {
            get
            {
                return modify;
            }
            set
            {
                modify = value;
                OnPropertyChanged("Modify");
            }
        }

        /// <summary>
        /// Allow Row Deletion
        /// </summary>
        [DataMember(Name = "Delete", Order = 13, IsRequired = false)]
        public bool Delete
        {
            get
            {
                return delete;
            }
            set
            {
                delete = value;
                OnPropertyChanged("Delete");
            }
        }

        /// <summary>
        /// Paging style
        /// </summary>               
        [DataMember(Name = "PagingStyle", Order = 14, IsRequired = false)]
        public short PagingStyle
        {
            get
            {
                return pagingStyle;
            }
            set
            {
                // PagingStyle stays a raw short; ConvertToCoreModel copies it to the core control
                // without a cast.
                pagingStyle = value;
                OnPropertyChanged("PagingStyle");
            }
        }

        /// <summary>
        /// Allow Editing
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 15, IsRequired = false)]
        public short ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // ReadOnly here is a short, not a bool, and crosses to the core model and back as
                // the same number.
                readOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }

        /// <summary>
        /// Sorting algorithm
        /// </summary>
        [DataMember(Name = "SortingAlgorithm", Order = 16, IsRequired = false)]
        public short SortingAlgorithm
        {
            get
            {
                return sortingAlgorithm;
            }
            set
            {
                sortingAlgorithm = value;
                OnPropertyChanged("SortingAlgorithm");
            }
        }

        /// <summary>
        /// Header Style
        /// </summary>
        [DataMember(Name = "HeaderStyle", Order = 17, IsRequired = false)]
        public StyleInfo HeaderStyle
        {
            get
            {
                return headerStyle;
            }
            set
            {
                // No reference check, and null is accepted, but ConvertToCoreModel dereferences
                // HeaderStyle, so it must be non-null by the time the control is converted.
                headerStyle = value;
                OnPropertyChanged("HeaderStyle");
            }
        }

        /// <summary>
        /// Frame Style
        /// </summary>
        [DataMember(Name = "FrameStyle", Order = 18, IsRequired = false)]
        public StyleInfo FrameStyle
        {
            get
            {
                return frameStyle;
            }
            set
            {
                frameStyle = value;
                OnPropertyChanged("FrameStyle");
            }
        }

        /// <summary>
        /// Alternate Row Font
        /// </summary>
        [DataMember(Name = "AlternateRowFont", Order = 19, IsRequired = false)]
        public FontInfo AlternateRowFont
        {
            get
            {
                return alternateRowFont;
            }
            set
            {
                // Same rule as the styles: a null font here makes ConvertToCoreModel throw when it
                // reaches AlternateRowFont.
                alternateRowFont = value;
                OnPropertyChanged("AlternateRowFont");
            }
        }

        /// <summary>
        /// Alternate Row Style
        /// </summary>
        [DataMember(Name = "AlternateRowStyle", Order = 20, IsRequired = false)]
        public StyleInfo AlternateRowStyle
        {
            get
            {
                return alternateRowStyle;
            }
            set
            {
                alternateRowStyle = value;
                OnPropertyChanged("AlternateRowStyle");
            }
        }


        /// <summary>
        /// Selected Row Font
        /// </summary>
        [DataMember(Name = "SelectedRowFont", Order = 21, IsRequired = false)]
        public FontInfo SelectedRowFont
        {
            get
            {
                return selectedRowFont;
            }
            set
            {
                selectedRowFont = value;
                OnPropertyChanged("SelectedRowFont");
            }
        }

        /// <summary>
        /// Selected Row Style 
        /// </summary>
        [DataMember(Name = "SelectedRowStyle", Order = 24, IsRequired = false)]
        public StyleInfo SelectedRowStyle
        {
            get
            {
                return selectedRowStyle;
            }
            set
            {
                selectedRowStyle = value;
                OnPropertyChanged("SelectedRowStyle");
            }
        }

        [DataMember(Name = "ShowDeleteButton", Order = 25, IsRequired = false)]
        public bool ShowDeleteButton
        {
            get
            {
                return showDeleteButton;
            }
            set
            {
                showDeleteButton = value;
                OnPropertyChanged("ShowDeleteButton");
            }
        }

        /// <summary>
        /// Cell Text Alignment
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 26, IsRequired = false)]
        public short TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                // Equality-checked like HeaderAlignment, so only a changed code notifies.
                if (textAlignment != value)
                {
                    textAlignment = value;
                    OnPropertyChanged("TextAlignment");
                }
            }
        }
        #endregion

        /// <summary>
        /// Control's background color
        /// </summary>
        [DataMember(Name = "BackgroundColor", Order = 27, IsRequired = false)]

        public string BackgroundColor
        {
            // BackgroundColor and BackgroundColorStyleSource are auto-properties and raise no
            // change notification, unlike the other properties of this class.
            get; set;
        }
        /// <summary>
        /// Background color source
        /// </summary>
        [DataMember(Name = "BackgroundColorStyleSource", Order = 28, IsRequired = false)]
        public short BackgroundColorStyleSource
        {
            // Stored as a short, cast to the core StyleSource enum on the way out and back to
            // short on the way in; the cast does not check that the number is a defined member.
            get; set;
        }

        #region Convert to CoreModel

        /// <summary>
        /// Convert an SDK Model Form Control object to Core Model form control
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Builds a fresh core table control for the converted form identity and lets the
            // overload fill it.
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.TableControl(FormIdentity.ConvertToCoreModel());

            return ConvertToCoreModel(coreModelObject);
        }


        /// <summary>
        /// Convert an SDK Model Form Control object to Core Model form control
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.FormControl
            ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.TableControl coreModelObject)
        {
            // Base FormControl properties are copied first; the cast requires the base conversion
            // to hand back a core TableControl, otherwise it throws InvalidCastException.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.TableControl)(base.ConvertToCoreModel(coreModelObject));

            coreModelObject.NoOfRows = NoOfRows;
            coreModelObject.NoOfColumns = NoOfColumns;
            // Each nested font and style goes through its own ConvertToCoreModel because the core
            // properties take core-model types; all of them must be non-null here.
            coreModelObject.Font = Font.ConvertToCoreModel();
            coreModelObject.HeaderFont = HeaderFont.ConvertToCoreModel();
            // The enum cast keeps the number, e.g. HeaderAlignment 2 becomes TextAlignment value 2
            // whether or not a member is defined for it.
            coreModelObject.HeaderAlignment = (TextAlignment)HeaderAlignment;
            coreModelObject.AutoFit = AutoFit;
            coreModelObject.SelectionBar = SelectionBar;
            coreModelObject.MultipleSelect = MultipleSelect;
            coreModelObject.Add = Add;
            coreModelObject.Modify = Modify;
            coreModelObject.Delete = Delete;
            coreModelObject.ShowDeleteButton = ShowDeleteButton;
            coreModelObject.PagingStyle = PagingStyle;
            // ReadOnly, PagingStyle and SortingAlgorithm need no cast, so SDK and core use the
            // same numeric codes.
            coreModelObject.ReadOnly = ReadOnly;
            coreModelObject.SortingAlgorithm = SortingAlgorithm;
            coreModelObject.HeaderStyle = HeaderStyle.ConvertToCoreModel();
            coreModelObject.FrameStyle = FrameStyle.ConvertToCoreModel();
            coreModelObject.AlternateRowFont = AlternateRowFont.ConvertToCoreModel();
            coreModelObject.AlternateRowStyle = AlternateRowStyle.ConvertToCoreModel();
            coreModelObject.SelectedRowFont = SelectedRowFont.ConvertToCoreModel();
            coreModelObject.SelectedRowStyle = SelectedRowStyle.ConvertToCoreModel();
            coreModelObject.TextAlignment = (TextAlignment)TextAlignment;
            coreModelObject.BackgroundColor = BackgroundColor;
            coreModelObject.BackgroundColorStyleSource = (StyleSource)BackgroundColorStyleSource;
            // When Columns is null the core object's columns are left untouched.
            if (Columns != null)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Controls.TableControlColumn> collection = Columns.ConvertToCoreModel();
                // A core object supplied by a caller may already carry a collection; a new one is
                // created only when it is missing.
                if (coreModelObject.Columns == null)
                {
                    coreModelObject.Columns = new DalsaTix.Core.Model.Forms.Controls.TableControlColumnCollection();
                }
                // Converted columns are appended, so columns already on the core object stay in
                // front, e.g. 2 existing plus 3 SDK columns gives 5.
                foreach (var column in collection)
                {
                    coreModelObject.Columns.Add(column);
                }
            }

            return coreModelObject;
        }

        #endregion

        #region ConvertFromCoreModel

        /// <summary>
        /// Convert a Core Model Form Control object to SDK Model form control
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // A null argument is rejected by the validator before any property of this object
            // changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The as-cast yields null for any other core control type; the reads below would then
            // throw a NullReferenceException after the base properties were already copied,
            // leaving this object partly updated.
            DalsaTix.Core.Model.Forms.Controls.TableControl tableControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.TableControl;

            // Shared FormControl properties are read before the table-specific ones.
            base.ConvertFromCoreModel(coreModelObject);
            NoOfRows = tableControl.NoOfRows;
            NoOfColumns = tableControl.NoOfColumns;
            // Nested objects are filled in place, keeping the instances the constructor created,
            // so no Font or style notification is raised.
            Font.ConvertFromCoreModel(tableControl.Font);
            if (tableControl.HeaderFont != null)
            {
                // Use null check as this property added late.
                HeaderFont.ConvertFromCoreModel(tableControl.HeaderFont);
            }
            // These casts reverse the ones in ConvertToCoreModel, so a value round-trips
            // unchanged, e.g. 2 becomes TextAlignment 2 and then 2 again.
            HeaderAlignment = (short)tableControl.HeaderAlignment;
            AutoFit = tableControl.AutoFit;
            SelectionBar = tableControl.SelectionBar;
            MultipleSelect = tableControl.MultipleSelect;
            Add = tableControl.Add;
            Modify = tableControl.Modify;
            Delete = tableControl.Delete;
            ShowDeleteButton = tableControl.ShowDeleteButton;
            PagingStyle = tableControl.PagingStyle;
            ReadOnly = tableControl.ReadOnly;
            SortingAlgorithm = tableControl.SortingAlgorithm;
            TextAlignment = (short)tableControl.TextAlignment;
            BackgroundColor = tableControl.BackgroundColor;
            BackgroundColorStyleSource = (short)tableControl.BackgroundColorStyleSource;
            // A null core style or font leaves the SDK object's current values as they are instead
            // of clearing them.
            if (tableControl.FrameStyle != null)
                FrameStyle.ConvertFromCoreModel(tableControl.FrameStyle);
            if (tableControl.HeaderStyle != null)
                HeaderStyle.ConvertFromCoreModel(tableControl.HeaderStyle);
            if (tableControl.AlternateRowFont != null)
                AlternateRowFont.ConvertFromCoreModel(tableControl.AlternateRowFont);
            if (tableControl.AlternateRowStyle != null)
                AlternateRowStyle.ConvertFromCoreModel(tableControl.AlternateRowStyle);
            if (tableControl.SelectedRowFont != null)
                SelectedRowFont.ConvertFromCoreModel(tableControl.SelectedRowFont);
            if (tableControl.SelectedRowStyle != null)
                SelectedRowStyle.ConvertFromCoreModel(tableControl.SelectedRowStyle);
            // Columns is null only after an explicit null assignment; a new collection is created
            // so the core columns always have a target.
            if (Columns == null)
                Columns = new Sdk.Model.Forms.Controls.TableControlColumnCollection();

            Columns.ConvertFromCoreModel(tableControl.Columns);
        }
        #endregion
        public override void CreateEvents()
        {
            // Base events are created first, then the two table mouse events are appended, each
            // with an empty action collection.
            base.CreateEvents();
            var customEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableControlMouseDown
            };
            this.FormControlEvents.Add(customEvent);
            var customEvent1 = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TableControlMouseUp
            };
            this.FormControlEvents.Add(customEvent1);
        }
    }
}
