/*
 * Every constructor goes through the parameterless one, so Initialize always runs first. Because
 * OnDeserializing runs it too, Visible and Enabled start true and FormControlEvents starts as an
 * empty collection in both paths. Derived controls fill FormControlEvents by overriding
 * CreateEvents. ManageNewEvents calls that override on a scratch collection and merges the result
 * into the stored events by event type. GetProperties and GetSessionVariablesUsedInFormControl
 * report nothing in the base, and RegenerateControlId replaces only the Id. Visible is the only
 * settable property here that DataContractSerializer does not carry.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// The base of every control placed on a form: its identity on the form, its type, layout and
    /// the events it raises. Serialized with DataContractSerializer, which skips constructors, so
    /// the defaults are also set when deserializing; the derived controls are named for it and for
    /// the XmlSerializer of the form XML.
    /// </summary>
    [KnownType(typeof(Dashboards.DashboardJobListPortal)), XmlInclude(typeof(Dashboards.DashboardJobListPortal))]
    [KnownType(typeof(Dashboards.DashboardWorkQueuePortal)), XmlInclude(typeof(Dashboards.DashboardWorkQueuePortal))]
    [KnownType(typeof(ActivityActionButtonControl)), XmlInclude(typeof(ActivityActionButtonControl))]
    [KnownType(typeof(ButtonControl)), XmlInclude(typeof(ButtonControl))]
    [KnownType(typeof(CalendarControl)), XmlInclude(typeof(CalendarControl))]
    [KnownType(typeof(CanvasControl)), XmlInclude(typeof(CanvasControl))]
    [KnownType(typeof(CaptureControls.CaptureFormControl)), XmlInclude(typeof(CaptureControls.CaptureFormControl))]
    [KnownType(typeof(CaptureControls.CheckBoxCaptureControl)), XmlInclude(typeof(CaptureControls.CheckBoxCaptureControl))]
    [KnownType(typeof(CaptureControls.ComboBoxCaptureControl)), XmlInclude(typeof(CaptureControls.ComboBoxCaptureControl))]
    [KnownType(typeof(CaptureControls.CreateNewActivityScanCaptureControl)), XmlInclude(typeof(CaptureControls.CreateNewActivityScanCaptureControl))]
    [KnownType(typeof(CaptureControls.CreateNewJobScanCaptureControl)), XmlInclude(typeof(CaptureControls.CreateNewJobScanCaptureControl))]
    [KnownType(typeof(CaptureControls.DocumentReviewCaptureControl)), XmlInclude(typeof(CaptureControls.DocumentReviewCaptureControl))]
    [KnownType(typeof(CaptureControls.DordalixComboBoxControl)), XmlInclude(typeof(CaptureControls.DordalixComboBoxControl))]
    [KnownType(typeof(CaptureControls.DordalixTextFieldControl)), XmlInclude(typeof(CaptureControls.DordalixTextFieldControl))]
    [KnownType(typeof(CaptureControls.GroupCaptureControl)), XmlInclude(typeof(CaptureControls.GroupCaptureControl))]
    [KnownType(typeof(CaptureControls.MiniViewerCaptureControl)), XmlInclude(typeof(CaptureControls.MiniViewerCaptureControl))]
    [KnownType(typeof(CaptureControls.TableCaptureControl)), XmlInclude(typeof(CaptureControls.TableCaptureControl))]
    [KnownType(typeof(CaptureControls.TextFieldCaptureControl)), XmlInclude(typeof(CaptureControls.TextFieldCaptureControl))]
    [KnownType(typeof(CaptureControls.ValidationCaptureControl)), XmlInclude(typeof(CaptureControls.ValidationCaptureControl))]
    [KnownType(typeof(CaptureControls.VerificationCaptureControl)), XmlInclude(typeof(CaptureControls.VerificationCaptureControl))]
    [KnownType(typeof(CaseHealthControl)), XmlInclude(typeof(CaseHealthControl))]
    [KnownType(typeof(CCMControl)), XmlInclude(typeof(CCMControl))]
    [KnownType(typeof(ChartControl)), XmlInclude(typeof(ChartControl))]
    [KnownType(typeof(CheckBoxControl)), XmlInclude(typeof(CheckBoxControl))]
    [KnownType(typeof(ChecklistControl)), XmlInclude(typeof(ChecklistControl))]
    [KnownType(typeof(CustomActionButton)), XmlInclude(typeof(CustomActionButton))]
    [KnownType(typeof(CustomControl)), XmlInclude(typeof(CustomControl))]
    [KnownType(typeof(DashboardControl)), XmlInclude(typeof(DashboardControl))]
    [KnownType(typeof(DocumentContainerControl)), XmlInclude(typeof(DocumentContainerControl))]
    [KnownType(typeof(DocumentSetControl)), XmlInclude(typeof(DocumentSetControl))]
    [KnownType(typeof(DocumentViewerControl)), XmlInclude(typeof(DocumentViewerControl))]
    [KnownType(typeof(DropDownListControl)), XmlInclude(typeof(DropDownListControl))]
    [KnownType(typeof(EmbeddedPageControl)), XmlInclude(typeof(EmbeddedPageControl))]
    [KnownType(typeof(EntityInstanceControl)), XmlInclude(typeof(EntityInstanceControl))]
    [KnownType(typeof(FileUploadControl)), XmlInclude(typeof(FileUploadControl))]
    [KnownType(typeof(GenerativeAIChatControl)), XmlInclude(typeof(GenerativeAIChatControl))]
    [KnownType(typeof(GridControl)), XmlInclude(typeof(GridControl))]
    [KnownType(typeof(HorizontalRuleControl)), XmlInclude(typeof(HorizontalRuleControl))]
    [KnownType(typeof(HtmlControl)), XmlInclude(typeof(HtmlControl))]
    [KnownType(typeof(HyperlinkControl)), XmlInclude(typeof(HyperlinkControl))]
    [KnownType(typeof(ImageControl)), XmlInclude(typeof(ImageControl))]
    [KnownType(typeof(JobActionButtonControl)), XmlInclude(typeof(JobActionButtonControl))]
    [KnownType(typeof(JobListControl)), XmlInclude(typeof(JobListControl))]
    [KnownType(typeof(LabelControl)), XmlInclude(typeof(LabelControl))]
    [KnownType(typeof(LanguageSelectorControl)), XmlInclude(typeof(LanguageSelectorControl))]
    [KnownType(typeof(MobileCaptureControl)), XmlInclude(typeof(MobileCaptureControl))]
    [KnownType(typeof(MobileCaptureControls.MobileCaptureBarcodeControl)), XmlInclude(typeof(MobileCaptureControls.MobileCaptureBarcodeControl))]
    [KnownType(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureBarcodeControl)), XmlInclude(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureBarcodeControl))]
    [KnownType(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureControl)), XmlInclude(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureControl))]
    [KnownType(typeof(MobileControls.TouchButtonControl)), XmlInclude(typeof(MobileControls.TouchButtonControl))]
    [KnownType(typeof(MobileControls.TouchCalendarControl)), XmlInclude(typeof(MobileControls.TouchCalendarControl))]
    [KnownType(typeof(MobileControls.TouchCanvasControl)), XmlInclude(typeof(MobileControls.TouchCanvasControl))]
    [KnownType(typeof(MobileControls.TouchChartControl)), XmlInclude(typeof(MobileControls.TouchChartControl))]
    [KnownType(typeof(MobileControls.TouchDropDownListControl)), XmlInclude(typeof(MobileControls.TouchDropDownListControl))]
    [KnownType(typeof(MobileControls.TouchEmbeddedPageControl)), XmlInclude(typeof(MobileControls.TouchEmbeddedPageControl))]
    [KnownType(typeof(MobileControls.TouchFileUploadControl)), XmlInclude(typeof(MobileControls.TouchFileUploadControl))]
    [KnownType(typeof(MobileControls.TouchHorizontalRuleControl)), XmlInclude(typeof(MobileControls.TouchHorizontalRuleControl))]
    [KnownType(typeof(MobileControls.TouchHtmlControl)), XmlInclude(typeof(MobileControls.TouchHtmlControl))]
    [KnownType(typeof(MobileControls.TouchHyperlinkControl)), XmlInclude(typeof(MobileControls.TouchHyperlinkControl))]
    [KnownType(typeof(MobileControls.TouchLabelControl)), XmlInclude(typeof(MobileControls.TouchLabelControl))]
    [KnownType(typeof(MobileControls.TouchListControl)), XmlInclude(typeof(MobileControls.TouchListControl))]
    [KnownType(typeof(MobileControls.TouchPanelControl)), XmlInclude(typeof(MobileControls.TouchPanelControl))]
    [KnownType(typeof(MobileControls.TouchPerceptiveViewerControl)), XmlInclude(typeof(MobileControls.TouchPerceptiveViewerControl))]
    [KnownType(typeof(MobileControls.TouchRadioButtonListControl)), XmlInclude(typeof(MobileControls.TouchRadioButtonListControl))]
    [KnownType(typeof(MobileControls.TouchTableControl)), XmlInclude(typeof(MobileControls.TouchTableControl))]
    [KnownType(typeof(MobileControls.TouchTileControl)), XmlInclude(typeof(MobileControls.TouchTileControl))]
    [KnownType(typeof(PanelControl)), XmlInclude(typeof(PanelControl))]
    [KnownType(typeof(PerceptiveViewerControl)), XmlInclude(typeof(PerceptiveViewerControl))]
    [KnownType(typeof(ProcessViewerControl)), XmlInclude(typeof(ProcessViewerControl))]
    [KnownType(typeof(RadioButtonListControl)), XmlInclude(typeof(RadioButtonListControl))]
    [KnownType(typeof(ReportViewerControl)), XmlInclude(typeof(ReportViewerControl))]
    [KnownType(typeof(ResourceTreeControl)), XmlInclude(typeof(ResourceTreeControl))]
    [KnownType(typeof(SummaryControl)), XmlInclude(typeof(SummaryControl))]
    [KnownType(typeof(TabControl)), XmlInclude(typeof(TabControl))]
    [KnownType(typeof(TabControlItem)), XmlInclude(typeof(TabControlItem))]
    [KnownType(typeof(TableControl)), XmlInclude(typeof(TableControl))]
    [KnownType(typeof(TextBoxControl)), XmlInclude(typeof(TextBoxControl))]
    [KnownType(typeof(ThumbnailViewerControl)), XmlInclude(typeof(ThumbnailViewerControl))]
    [KnownType(typeof(TileControl)), XmlInclude(typeof(TileControl))]
    [KnownType(typeof(ToolBarControl)), XmlInclude(typeof(ToolBarControl))]
    [KnownType(typeof(ToolBarControlItem)), XmlInclude(typeof(ToolBarControlItem))]
    [KnownType(typeof(WordCloudControl)), XmlInclude(typeof(WordCloudControl))]
    [KnownType(typeof(WorkloadControl)), XmlInclude(typeof(WorkloadControl))]
    [KnownType(typeof(WorkQueueControl)), XmlInclude(typeof(WorkQueueControl))]
    [DataContract]
    public abstract class FormControl
    {
        #region Constructors

        // Derived controls that call this constructor get the defaults from Initialize and no
        // FormIdentity.
        protected FormControl()
        {
            this.Initialize();
        }

        // Chaining to this() runs Initialize first, and FormIdentity is set only afterwards, so
        // the defaults never overwrite it.
        protected FormControl(FormIdentity formIdentity)
            : this()
        {
            // A null identity is stored as given; nothing here checks it.
            this.FormIdentity = formIdentity;
        }

        // The calls run in this order: Initialize sets the defaults, the chained constructor sets
        // FormIdentity, then ControlType is set. A call with a form identity and
        // FormControlType.CaptureCheckBox therefore ends with Visible true, Enabled true, an empty
        // event list, that identity and that type.
        protected FormControl(FormIdentity formIdentity, FormControlType controlType)
            : this(formIdentity)
        {
            this.ControlType = controlType;
        }

        #endregion

        #region Properties

        // RegenerateControlId overwrites this; nothing in this class checks that ids are unique on
        // a form.
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        // The three-argument constructor sets this, or the derived constructors do. It is a data
        // member, so deserialization restores the stored value.
        [DataMember]
        public FormControlType ControlType { get; set; }

        [DataMember]
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets whether the designer must keep the control: a capture field control stays in its column.
        /// </summary>
        [DataMember]
        public bool CannotDelete { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double PercentageWidth { get; set; }

        // There is no DataMember here, so DataContractSerializer neither writes nor reads this
        // property. After such a read it is always true, because OnDeserializing runs Initialize.
        public bool Visible { get; set; }

        // Initialize defaults this to true, and a serialized value read afterwards replaces that
        // default.
        [DataMember]
        public bool Enabled { get; set; }

        // This is not set anywhere in this class, so it stays 0 unless it is assigned or read from
        // the stream.
        [DataMember]
        public int TabIndex { get; set; }

        [DataMember]
        public StyleSource StyleSource { get; set; }

        [DataMember]
        public bool IsAutoGenerated { get; set; }

        [DataMember]
        public string Style { get; set; }

        [DataMember]
        public Margin Margin { get; set; }

        [DataMember]
        public int DisplayIndex { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string SecurityToken { get; set; }

        /// <summary>
        /// The associations of the control (capture controls carry the fields they are bound to).
        /// </summary>
        [DataMember]
        public string Associations { get; set; }

        [DataMember]
        public bool ExpandToFit { get; set; }

        [DataMember]
        public double MinWidth { get; set; }

        [DataMember]
        public double ControlLayout { get; set; }

        // Construction and deserialization both start this as an empty collection, but the setter
        // still accepts null. ManageNewEvents treats null as empty.
        [DataMember]
        public FormEventCollection FormControlEvents { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the events the control raises. The base adds none; each control adds its own
        /// to FormControlEvents.
        /// </summary>
        public virtual void CreateEvents()
        {
        }

        /// <summary>
        /// Adds to a stored control the events its type now creates and it lacks (one per event
        /// type), with empty action lists; the events it has keep their actions.
        /// </summary>
        public void ManageNewEvents()
        {
            // The stored events are kept aside, and a null collection is treated as an empty one.
            FormEventCollection existingEvents = this.FormControlEvents ?? new FormEventCollection();
            // A fresh collection is swapped in, so whatever CreateEvents adds to FormControlEvents
            // lands apart from the stored events.
            this.FormControlEvents = new FormEventCollection();
            this.CreateEvents();
            // The created events are captured before the stored collection is put back. If
            // CreateEvents throws, the property is left holding the fresh partial collection.
            FormEventCollection createdEvents = this.FormControlEvents;
            // The stored collection object itself becomes FormControlEvents again, so missing
            // events are added to it in place.
            this.FormControlEvents = existingEvents;
            // Example: the stored events hold Click with two actions, and CreateEvents yields
            // Click and Change, each with empty action lists. Click is skipped, so it keeps its
            // two actions, and Change is appended.
            foreach (FormEvent createdEvent in createdEvents)
            {
                // The match is by EventType only. An event added earlier in this loop counts too,
                // so two created events of the same new type add just the first.
                if (!existingEvents.Exists(x => x.EventType == createdEvent.EventType))
                {
                    existingEvents.Add(createdEvent);
                }
            }
        }

        /// <summary>
        /// Adds the session variables this control uses. The base uses none.
        /// </summary>
        public virtual void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
        }

        /// <summary>
        /// Returns the names of the control's properties that can be read at run time.
        /// </summary>
        public virtual StringCollection GetProperties()
        {
            // A new collection is returned on each call, so a caller may add to it without
            // touching any other control.
            return new StringCollection();
        }

        /// <summary>
        /// The property a lambda such as () => this.Label reads, so its name need not be written out.
        /// </summary>
        protected static System.Reflection.MemberInfo GetProperty<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            // Example: () => this.Label gives the Label property. For () => this.Label.Length the
            // member is Length, the last member accessed. A body that is not a member access, such
            // as a method call, makes the cast throw InvalidCastException.
            return ((System.Linq.Expressions.MemberExpression)property.Body).Member;
        }

        /// <summary>
        /// Gives the control a new id, as when it is copied within or between forms.
        /// </summary>
        public virtual void RegenerateControlId(Form form)
        {
            // The base ignores the form argument and assigns only a new id from
            // BinaryConverter.GenerateGuid.
            this.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
        }

        #endregion

        #region Private Methods

        // These defaults are shared by construction and deserialization, so both paths start from
        // the same state.
        private void Initialize()
        {
            this.Visible = true;
            this.Enabled = true;
            // A new empty collection is used, so CreateEvents and ManageNewEvents never start from
            // null.
            this.FormControlEvents = new FormEventCollection();
        }

        // OnDeserializing runs before any member is read, so serialized values such as Enabled and
        // FormControlEvents replace these defaults. If the stream has no FormControlEvents, the
        // collection stays empty rather than null.
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
