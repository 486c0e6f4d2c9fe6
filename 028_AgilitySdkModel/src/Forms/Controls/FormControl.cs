/*
 * Defines the abstract SDK base of a form control: its place on a form, its layout and styling,
 * and the events it raises, all carried as a data contract. The long KnownType list lets the
 * serializer accept any of the listed derived controls wherever a FormControl is declared. A
 * derived control's ConvertToCoreModel makes its own core control and passes it to the protected
 * overload, which copies the base members into it. ConvertFromCoreModel reads the same members
 * back, and MapProperties carries layout over from a control being replaced. Initialize sets the
 * defaults, and it runs both from the constructor and before deserialization.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of the base of every control placed on a form: its identity on the form, its
    /// type, layout and the events it raises. Each control converts itself to its core control
    /// and fills the members held here through the base conversions.
    /// </summary>
    [KnownType(typeof(Agility.Sdk.Model.Dashboards.DashboardJobListPortal))]
    [KnownType(typeof(Agility.Sdk.Model.Dashboards.DashboardWorkQueuePortal))]
    [KnownType(typeof(ActivityActionButtonControl))]
    [KnownType(typeof(ButtonControl))]
    [KnownType(typeof(CalendarControl))]
    [KnownType(typeof(CanvasControl))]
    [KnownType(typeof(CaptureControls.CaptureFormControl))]
    [KnownType(typeof(CaptureControls.CheckBoxCaptureControl))]
    [KnownType(typeof(CaptureControls.ComboBoxCaptureControl))]
    [KnownType(typeof(CaptureControls.CreateNewActivityScanCaptureControl))]
    [KnownType(typeof(CaptureControls.CreateNewJobScanCaptureControl))]
    [KnownType(typeof(CaptureControls.DocumentReviewCaptureControl))]
    [KnownType(typeof(CaptureControls.DordalixComboBoxControl))]
    [KnownType(typeof(CaptureControls.DordalixTextFieldControl))]
    [KnownType(typeof(CaptureControls.GroupCaptureControl))]
    [KnownType(typeof(CaptureControls.MiniViewerCaptureControl))]
    [KnownType(typeof(CaptureControls.TableCaptureControl))]
    [KnownType(typeof(CaptureControls.ValidationCaptureControl))]
    [KnownType(typeof(CaptureControls.VerificationCaptureControl))]
    [KnownType(typeof(CaseHealthControl))]
    [KnownType(typeof(CCMControl))]
    [KnownType(typeof(ChartControl))]
    [KnownType(typeof(CheckBoxControl))]
    [KnownType(typeof(ChecklistControl))]
    [KnownType(typeof(CreateNewAssociatedJobControl))]
    [KnownType(typeof(CustomActionButton))]
    [KnownType(typeof(DashboardControl))]
    [KnownType(typeof(DocumentContainerControl))]
    [KnownType(typeof(DocumentSetControl))]
    [KnownType(typeof(DocumentViewerControl))]
    [KnownType(typeof(DropDownListControl))]
    [KnownType(typeof(EmbeddedPageControl))]
    [KnownType(typeof(EntityInstanceControl))]
    [KnownType(typeof(FileUploadControl))]
    [KnownType(typeof(GenerativeAIChatControl))]
    [KnownType(typeof(HorizontalRuleControl))]
    [KnownType(typeof(HtmlControl))]
    [KnownType(typeof(HyperlinkControl))]
    [KnownType(typeof(ImageControl))]
    [KnownType(typeof(JobActionButtonControl))]
    [KnownType(typeof(JobListControl))]
    [KnownType(typeof(LabelControl))]
    [KnownType(typeof(LanguageSelectorControl))]
    [KnownType(typeof(MobileCaptureControl))]
    [KnownType(typeof(MobileCaptureControls.MobileCaptureBarcodeControl))]
    [KnownType(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureBarcodeControl))]
    [KnownType(typeof(MobileControls.MobileCaptureControls.TouchMobileCaptureControl))]
    [KnownType(typeof(MobileControls.TouchButtonControl))]
    [KnownType(typeof(MobileControls.TouchCalendarControl))]
    [KnownType(typeof(MobileControls.TouchCheckBoxControl))]
    [KnownType(typeof(MobileControls.TouchDropDownListControl))]
    [KnownType(typeof(MobileControls.TouchEmbeddedPageControl))]
    [KnownType(typeof(MobileControls.TouchFileUploadControl))]
    [KnownType(typeof(MobileControls.TouchHorizontalRuleControl))]
    [KnownType(typeof(MobileControls.TouchHtmlControl))]
    [KnownType(typeof(MobileControls.TouchHyperlinkControl))]
    [KnownType(typeof(MobileControls.TouchImageControl))]
    [KnownType(typeof(MobileControls.TouchLabelControl))]
    [KnownType(typeof(MobileControls.TouchPerceptiveViewerControl))]
    [KnownType(typeof(MobileControls.TouchRadioButtonListControl))]
    [KnownType(typeof(MobileControls.TouchTabControl))]
    [KnownType(typeof(MobileControls.TouchTableControl))]
    [KnownType(typeof(MobileControls.TouchTextBoxControl))]
    [KnownType(typeof(PerceptiveViewerControl))]
    [KnownType(typeof(ProcessViewerControl))]
    [KnownType(typeof(RadioButtonListControl))]
    [KnownType(typeof(ReportViewerControl))]
    [KnownType(typeof(SummaryControl))]
    [KnownType(typeof(TabControl))]
    [KnownType(typeof(TableControl))]
    [KnownType(typeof(TextBoxControl))]
    [KnownType(typeof(ThumbnailViewerControl))]
    [KnownType(typeof(ToolBarButton))]
    [KnownType(typeof(ToolBarControl))]
    [KnownType(typeof(ToolBarControlItem))]
    [KnownType(typeof(ToolBarMenuItem))]
    [KnownType(typeof(WordCloudControl))]
    [KnownType(typeof(WorkloadControl))]
    [KnownType(typeof(WorkQueueControl))]
    [DataContract(Name = "FormControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public abstract class FormControl : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormControl"/> class.
        /// </summary>
        protected FormControl()
        {
            // The defaults are Visible and Enabled set to true and an empty FormControlEvents
            // collection, so a control that nobody configures is shown, is usable and has a
            // collection to add events to.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormControl"/> class on a form.
        /// </summary>
        /// <param name="formIdentity">The identity of the form the control is on.</param>
        /// <param name="controlType">The control type, a value of the core FormControlType.</param>
        protected FormControl(FormIdentity formIdentity, short controlType)
            : this()
        {
            // The constructor chains to this() first, so the defaults are already in place when
            // the form identity and type are stored.
            this.FormIdentity = formIdentity;
            this.ControlType = controlType;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property of the control changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        // Serialization follows the Order values, not the order of declaration. Associations is
        // declared here with Order 23, yet it is written after FormControlEvents at 22, and Order
        // 8 is not used.
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        // This holds a core FormControlType value as a plain short. It is cast to short when read
        // from the core control and cast back to the enumeration when written to it.
        [DataMember(Name = "ControlType", Order = 3, IsRequired = false)]
        public short ControlType { get; set; }

        [DataMember(Name = "FormIdentity", Order = 4, IsRequired = false)]
        public FormIdentity FormIdentity { get; set; }

        [DataMember(Name = "Width", Order = 5, IsRequired = false)]
        public double Width { get; set; }

        [DataMember(Name = "Height", Order = 6, IsRequired = false)]
        public double Height { get; set; }

        [DataMember(Name = "PercentageWidth", Order = 7, IsRequired = false)]
        public double PercentageWidth { get; set; }

        // Visible has no DataMember, so it never goes on the wire. A deserialized control
        // therefore always has Visible set to true by Initialize, whatever the sender had.
        public bool Visible { get; set; }

        [DataMember(Name = "Enabled", Order = 9, IsRequired = false)]
        public bool Enabled { get; set; }

        [DataMember(Name = "TabIndex", Order = 10, IsRequired = false)]
        public short TabIndex { get; set; }

        [DataMember(Name = "StyleSource", Order = 11, IsRequired = false)]
        public short StyleSource { get; set; }

        [DataMember(Name = "IsAutoGenerated", Order = 12, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        [DataMember(Name = "Style", Order = 13, IsRequired = false)]
        public string Style { get; set; }

        [DataMember(Name = "Margin", Order = 14, IsRequired = false)]
        public Margin Margin { get; set; }

        [DataMember(Name = "DisplayIndex", Order = 15, IsRequired = false)]
        public int DisplayIndex { get; set; }

        [DataMember(Name = "ToolTip", Order = 16, IsRequired = false)]
        public string ToolTip { get; set; }

        [DataMember(Name = "State", Order = 17, IsRequired = false)]
        public string State { get; set; }

        [DataMember(Name = "SecurityToken", Order = 18, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the associations of the control.
        /// </summary>
        [DataMember(Name = "Associations", Order = 23, IsRequired = false)]
        public string Associations { get; set; }

        [DataMember(Name = "ExpandToFit", Order = 19, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        [DataMember(Name = "MinWidth", Order = 20, IsRequired = false)]
        public double MinWidth { get; set; }

        [DataMember(Name = "ControlLayout", Order = 21, IsRequired = false)]
        public double ControlLayout { get; set; }

        // This starts as an empty collection from Initialize rather than null, so CreateEvents
        // overrides can add to it straight away.
        [DataMember(Name = "FormControlEvents", Order = 22, IsRequired = false)]
        public FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the control to its core control.
        /// </summary>
        public abstract DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel();

        /// <summary>
        /// Fills the members held by the base from the core control.
        /// </summary>
        /// <param name="coreModelObject">The core control.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // The argument is checked before any member is read from it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ControlType = (short)coreModelObject.ControlType;
            // When the core control has no form identity, the current value is left in place, for
            // example the one given to the constructor. It is not cleared.
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }

            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.Visible = coreModelObject.Visible;
            this.Enabled = coreModelObject.Enabled;
            this.TabIndex = (short)coreModelObject.TabIndex;
            this.StyleSource = (short)coreModelObject.StyleSource;
            this.IsAutoGenerated = coreModelObject.IsAutoGenerated;
            this.Style = coreModelObject.Style;
            // As with FormIdentity, a null core Margin keeps the current Margin instead of setting
            // it to null.
            if (coreModelObject.Margin != null)
            {
                this.Margin = new Margin();
                this.Margin.ConvertFromCoreModel(coreModelObject.Margin);
            }

            this.DisplayIndex = coreModelObject.DisplayIndex;
            this.ToolTip = coreModelObject.ToolTip;
            this.State = coreModelObject.State;
            this.SecurityToken = coreModelObject.SecurityToken;
            this.Associations = coreModelObject.Associations;
            this.ExpandToFit = coreModelObject.ExpandToFit;
            this.MinWidth = coreModelObject.MinWidth;
            this.ControlLayout = coreModelObject.ControlLayout;
            // With no core events, the collection made by Initialize stays in place, so
            // FormControlEvents keeps a value after this conversion if it had one before.
            if (coreModelObject.FormControlEvents != null)
            {
                this.FormControlEvents = new FormEventCollection();
                this.FormControlEvents.ConvertFromCoreModel(coreModelObject.FormControlEvents);
            }
        }

        /// <summary>
        /// Creates the events the control raises. The base adds none; each control adds its own
        /// to FormControlEvents.
        /// </summary>
        public virtual void CreateEvents()
        {
        }

        /// <summary>
        /// Takes over the members held by the base from the control this one replaces on the form.
        /// </summary>
        /// <param name="previousControl">The control replaced.</param>
        public virtual void MapProperties(FormControl previousControl)
        {
            // Only the layout and presentation members are taken over. ControlType,
            // IsAutoGenerated, State, SecurityToken, Associations and FormControlEvents keep this
            // control's own values, so the replacement keeps its own type and events.
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);
            this.Id = previousControl.Id;
            this.Name = previousControl.Name;
            // FormIdentity and Margin are assigned by reference here, unlike in the core
            // conversions, which build new objects.
            this.FormIdentity = previousControl.FormIdentity;
            this.Width = previousControl.Width;
            this.Height = previousControl.Height;
            this.PercentageWidth = previousControl.PercentageWidth;
            this.Visible = previousControl.Visible;
            this.Enabled = previousControl.Enabled;
            this.TabIndex = previousControl.TabIndex;
            this.StyleSource = previousControl.StyleSource;
            this.Style = previousControl.Style;
            this.Margin = previousControl.Margin;
            this.DisplayIndex = previousControl.DisplayIndex;
            this.ToolTip = previousControl.ToolTip;
            this.ExpandToFit = previousControl.ExpandToFit;
            this.MinWidth = previousControl.MinWidth;
            this.ControlLayout = previousControl.ControlLayout;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Fills the members held by the base into the core control a control has made of itself.
        /// </summary>
        /// <param name="coreControl">The core control.</param>
        /// <returns>The core control given.</returns>
        protected DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreControl)
        {
            // Derived controls call this after making their own core control. The core type and
            // its members specific to the control are theirs to set, while this method fills in
            // everything held by the base.
            ArgumentValidator.ValidateForNotNull("coreControl", coreControl);
            coreControl.Id = this.Id;
            coreControl.Name = this.Name;
            // This is the reverse of the cast at 226. A short that matches no FormControlType
            // member still passes the cast unchanged.
            coreControl.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.ControlType;
            // A null FormIdentity leaves whatever the core control already had, and so does a null
            // Margin further down.
            if (this.FormIdentity != null)
            {
                coreControl.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }

            coreControl.Width = this.Width;
            coreControl.Height = this.Height;
            coreControl.PercentageWidth = this.PercentageWidth;
            coreControl.Visible = this.Visible;
            coreControl.Enabled = this.Enabled;
            coreControl.TabIndex = this.TabIndex;
            coreControl.StyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)this.StyleSource;
            coreControl.IsAutoGenerated = this.IsAutoGenerated;
            coreControl.Style = this.Style;
            if (this.Margin != null)
            {
                coreControl.Margin = this.Margin.ConvertToCoreModel();
            }

            coreControl.DisplayIndex = this.DisplayIndex;
            coreControl.ToolTip = this.ToolTip;
            coreControl.State = this.State;
            coreControl.SecurityToken = this.SecurityToken;
            coreControl.Associations = this.Associations;
            coreControl.ExpandToFit = this.ExpandToFit;
            coreControl.MinWidth = this.MinWidth;
            coreControl.ControlLayout = this.ControlLayout;
            // A fresh core collection is made, and then the SDK events convert themselves into it.
            // A null FormControlEvents leaves the core control's events unset by this method.
            if (this.FormControlEvents != null)
            {
                coreControl.FormControlEvents = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                this.FormControlEvents.ConvertCollectionToCoreModel(coreControl.FormControlEvents);
            }

            // The same instance is returned, so a derived override can end with return base-style
            // ConvertToCoreModel(new CoreControl()) in one expression.
            return coreControl;
        }

        /// <summary>
        /// Raises PropertyChanged for the property named.
        /// </summary>
        /// <param name="propertyName">The property changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first. If the last handler unsubscribes between
            // the null check and the call, the call still uses the non-null copy.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private Methods

        // Shared by the constructor and OnDeserializing, so both paths start from the same
        // defaults.
        private void Initialize()
        {
            this.Visible = true;
            this.Enabled = true;
            this.FormControlEvents = new FormEventCollection();
        }

        // DataContractSerializer does not run constructors, so without this hook a deserialized
        // control would have Visible and Enabled false and a null FormControlEvents. Members
        // present in the stream then overwrite these defaults, and absent ones keep them.
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
