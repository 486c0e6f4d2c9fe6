/*
 * Holds the settings of a chart on a form as a serializable data contract and maps them to and
 * from the core model's chart control. Each backed property raises a change notification through
 * OnPropertyChanged only when the assigned value differs, except InsetPadding, which notifies on
 * every assignment; the six auto-properties near the end raise none. ConvertToCoreModel builds a
 * new core chart from FormIdentity, lets the base copy the members shared by form controls, then
 * copies each chart setting, casting short codes to core enumerations. ConvertFromCoreModel does
 * the reverse into this instance. CreateEvents appends a chart double-click event after the base's
 * own event setup.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model.Queries;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using CoreModelEnums = DalsaTix.Core.Model.Enumerations;
using CoreModelForms = DalsaTix.Core.Model.Forms;
using Agility.Sdk.Model.Forms.Events;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// The contract name and namespace, together with each member's Name and Order, fix the
    /// serialized shape, so renaming or reordering a DataMember changes what existing clients send
    /// and receive.
    /// </summary>
    [DataContract(Name = "ChartControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChartControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Gives Font and InsetPadding non-null starting instances, because both conversion methods
        /// call into them without checking for null.
        /// </summary>
        public ChartControl()
        {
            this.Font = new FontInfo();
            this.InsetPadding = new Margin(0.0);
        }

        /// <summary>
        /// Passes the form identity and the control type code 80 to the base, then sets the same
        /// Font and InsetPadding defaults as the parameterless constructor.
        /// </summary>
        public ChartControl(FormIdentity formIdentity)
            : base(formIdentity, 80)
        {
            this.Font = new FontInfo();
            this.InsetPadding = new Margin(0.0);
        }

        private bool visible;
        /// <summary>
        /// Whether the chart control should be hidden or shown on the form
        /// </summary>
        [DataMember(Name = "Visible", Order = 1, IsRequired = false)]
        public bool Visible
        {
            get 
            {
                return visible; 
            }
            set 
            {
                // Notifies only on a real change, so assigning the current value again raises no
                // PropertyChanged event; the other backed setters in this class use the same
                // check, apart from InsetPadding.
                if (this.visible != value)
                {
                    visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        private string titleText;
        /// <summary>
        /// The text to show as the title of the chart
        /// </summary>
        [DataMember(Name = "TitleText", Order = 2, IsRequired = false)]
        public string TitleText
        {
            get 
            {
                return titleText; 
            }
            set 
            {
                // String inequality compares by value, so an equal string from another source
                // raises no notification, while null and an empty string count as different
                // values.
                if (this.titleText != value)
                {
                    titleText = value;
                    this.OnPropertyChanged("TitleText");
                }
            }
        }

        private short chartType;
        /// <summary>
        /// Gets or sets the chart type for the control
        /// </summary>
        [DataMember(Name = "ChartType", Order = 3, IsRequired = false)]
        public short ChartType
        {
            get
            {
                return this.chartType;
            }
            set
            {
                // Stored as a short and cast to the core ChartType enumeration during conversion;
                // the cast does not check that the number names a defined member, so any value
                // passes through unchanged in both directions.
                if (chartType != value)
                {
                    chartType = value;
                    OnPropertyChanged("ChartType");
                }
            }
        }

        private int refreshInterval;
        /// <summary>
        /// The interval to refresh the control.
        /// </summary>
        [DataMember(Name = "RefreshInterval", Order = 4, IsRequired = false)]
        public int RefreshInterval
        {
            get
            {
                return refreshInterval;
            }
            set
            {
                if (this.refreshInterval != value)
                {
                    refreshInterval = value;
                    this.OnPropertyChanged("RefreshInterval");
                }
            }
        }

        private QueryInfo query;
        /// <summary>
        /// Query (type and criteria) used to populate the chart control based on the result set.
        /// </summary>
        [DataMember(Name = "Query", Order = 5, IsRequired = false)]
        public QueryInfo Query
        {
            get
            {
                return this.query;
            }
            set
            {
                // Compares references, not contents: assigning a new QueryInfo with identical
                // criteria still raises a notification, and mutating the current instance raises
                // none because it never reaches this setter.
                if (!object.ReferenceEquals(this.query, value))
                {
                    this.query = value;
                    this.OnPropertyChanged("Query");
                }
            }
        }

        private short workQueueQueryGroupedBy;
        /// <summary>
        /// An enumeration that represents the field to group the result by for a WorkQueueQuery
        /// </summary>
        [DataMember(Name = "WorkQueueQueryGroupedBy", Order = 6, IsRequired = false)]
        public short WorkQueueQueryGroupedBy
        {
            get
            {
                return this.workQueueQueryGroupedBy;
            }
            set
            {
                // All three GroupedBy codes are stored and converted regardless of which kind of
                // query Query holds; nothing in this class clears the ones that do not apply.
                if (workQueueQueryGroupedBy != value)
                {
                    workQueueQueryGroupedBy = value;
                    OnPropertyChanged("WorkQueueQueryGroupedBy");
                }
            }
        }

        private short jobQueryGroupedBy;
        /// <summary>
        /// An enumeration that represents the field to group the result by for a JobQuery
        /// </summary>
        [DataMember(Name = "JobQueryGroupedBy", Order = 7, IsRequired = false)]
        public short JobQueryGroupedBy
        {
            get
            {
                return this.jobQueryGroupedBy;
            }
            set
            {
                if (jobQueryGroupedBy != value)
                {
                    jobQueryGroupedBy = value;
                    OnPropertyChanged("JobQueryGroupedBy");
                }
            }
        }

        private short systemQueryGroupedBy;
        /// <summary>
        /// An enumeration that represents the field to group the result by for a SystemQuery
        /// </summary>
        [DataMember(Name = "SystemQueryGroupedBy", Order = 8, IsRequired = false)]
        public short SystemQueryGroupedBy
        {
            get
            {
                return this.systemQueryGroupedBy;
            }
            set
            {
                if (systemQueryGroupedBy != value)
                {
                    systemQueryGroupedBy = value;
                    OnPropertyChanged("SystemQueryGroupedBy");
                }
            }
        }

        private MappedItem sessionId;
        /// <summary>
        /// Gets or sets the process data field to use for the session ID
        /// </summary>
        [DataMember(Name = "SessionId", Order = 9, IsRequired = false)]
        public MappedItem SessionId
        {
            get
            {
                return this.sessionId;
            }
            set
            {
                // Uses the same reference comparison as Query; null is accepted and
                // ConvertToCoreModel writes it through as null.
                if (!object.ReferenceEquals(this.sessionId, value))
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }

        private string workTypeGroupingField;
        /// <summary>
        /// The field to use for the grouping for WorkTypeGroupTotals query
        /// </summary>
        [DataMember(Name = "WorkTypeGroupingField", Order = 10, IsRequired = false)]
        public string WorkTypeGroupingField
        {
            get { return workTypeGroupingField; }
            set
            {
                if(this.workTypeGroupingField!=value)
                {
                    workTypeGroupingField = value;
                    OnPropertyChanged("WorkTypeGroupingField");
                }
            }
        }
                        
        private FontInfo font;
        /// <summary>
        /// The font settings.
        /// </summary>
        [DataMember(Name = "Font", Order = 11, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                // Null is accepted here, but ConvertToCoreModel and ConvertFromCoreModel both call
                // into Font without a null check, so Font must be non-null before either runs.
                if (!object.ReferenceEquals(font, value))
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        private short textAlignment;
        /// <summary>
        /// The alignment of the text within the chart control.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 12, IsRequired = false)]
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

        private bool enable3d;
        /// <summary>
        /// Enables the 3D view of the chart.
        /// </summary>
        [DataMember(Name = "Enable3D", Order = 13, IsRequired = false)]
        public bool Enable3D
        {
            get
            {
                return enable3d;
            }
            set
            {
                if (this.enable3d != value)
                {
                    enable3d = value;
                    OnPropertyChanged("Enable3D");
                }
            }
        }

        private bool enablePieDonut;
        /// <summary>
        /// Enables the pie or donut chart option
        /// </summary>
        [DataMember(Name = "EnablePieDonut", Order = 14, IsRequired = false)]
        public bool EnablePieDonut
        {
            get
            {
                return enablePieDonut;
            }

            set
            {
                if (enablePieDonut != value)
                {
                    this.enablePieDonut = value;
                    OnPropertyChanged("EnablePieDonut");
                }
            }
        }

        /// <summary>
        /// The serialized member name is spelled LegendPostion, while the property and its
        /// notification use LegendPosition; the contract name is what is written and read, so
        /// changing it stops existing payloads from mapping to this property.
        /// </summary>
        private short legendPosition;
        /// <summary>
        /// Specifies the position of the legend
        /// </summary>
        [DataMember(Name = "LegendPostion", Order = 15, IsRequired = false)]
        public short LegendPosition
        {
            get
            {
                return legendPosition;
            }
            set
            {
                if (legendPosition != value)
                {
                    legendPosition = value;
                    OnPropertyChanged("LegendPosition");
                }
            }
        }

        private double maxColumns;
        /// <summary>
        /// Specifies the maximum number of columns
        /// </summary>
        [DataMember(Name = "MaxColumns", Order = 16, IsRequired = false)]
        public double MaxColumns
        {
            get 
            {
                return maxColumns; 
            }
            set 
            {
                // Compared as doubles: NaN never equals itself, so every assignment of NaN counts
                // as a change and raises a notification.
                if (maxColumns != value)
                {
                    maxColumns = value;
                    this.OnPropertyChanged("MaxColumns");
                }
            }
        }

        private Margin insetPadding;
        /// <summary>
        /// Specifies the insetPadding of the chart or graph
        /// </summary>
        [DataMember(Name = "InsetPadding", Order = 17, IsRequired = false)]
        public Margin InsetPadding
        {
            get
            {
                return this.insetPadding;
            }

            set
            {
                // Assigns and notifies on every call, even when the same instance is assigned
                // again. A null value is stored, but ConvertToCoreModel calls InsetPadding without
                // a null check.
                this.insetPadding = value;
                OnPropertyChanged("InsetPadding");
            }
        }

        private short innerPadding;
        /// <summary>
        /// Specifies the innerPadding of the chart or graph
        /// </summary>
        [DataMember(Name = "InnerPadding", Order = 18, IsRequired = false)]
        public short InnerPadding
        {
            get
            {
                return this.innerPadding;
            }

            set
            {
                if (innerPadding != value)
                {
                    this.innerPadding = value;
                    this.OnPropertyChanged("InnerPadding");
                }
            }
        }

        private bool showLegend;
        /// <summary>
        /// True if legend should be shown
        /// </summary>
        [DataMember(Name = "ShowLegend", Order = 19, IsRequired = false)]
        public bool ShowLegend 
        {
            get
            {
                return showLegend;
            }
            set
            {
                if (showLegend != value)
                {
                    showLegend = value;
                    OnPropertyChanged("ShowLegend");
                }
            }
        
        }

        private bool showLabel;
        /// <summary>
        /// True if Label should be shown
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 20, IsRequired = false)]
        public bool ShowLabel
        {
            get
            {
                return this.showLabel;
            }
            set
            {
                if (this.showLabel != value)
                {
                    this.showLabel = value;
                    OnPropertyChanged("ShowLabel");
                }
            }
        }

        private short labelLength;
        /// <summary>
        /// Sets the length of the longest label in the chart
        /// </summary>
        [DataMember(Name = "LabelLength", Order = 21, IsRequired = false)]
        public short LabelLength
        {
            get
            {
                return this.labelLength;
            }
            set
            {
                if (this.labelLength != value)
                {
                    this.labelLength = value;
                    OnPropertyChanged("LabelLength");
                }
            }
        }

        /// <summary>
        /// Adds a shadow to chart data under the data line
        /// </summary>
        [DataMember(Name = "AddShadow", Order = 22, IsRequired = false)]
        public bool AddShadow { get; set; }

        /// <summary>
        /// Sets the type of time series used in time series charts
        /// </summary>
        [DataMember(Name = "TimeSeriesType", Order = 23, IsRequired = false)]
        public short TimeSeriesType { get; set; }

        /// <summary>
        /// Animate the chart
        /// </summary>
        [DataMember(Name = "Animate", Order = 24, IsRequired = false)]
        public bool Animate { get; set; }

        /// <summary>
        /// Used to set the legend label width
        /// </summary>
        [DataMember(Name = "LegendLabelWidth", Order = 25, IsRequired = false)]
        public int LegendLabelWidth { get; set; }

        /// <summary>
        /// Whether the legend text should wrap
        /// </summary>
        [DataMember(Name = "LegendTextWrap", Order = 26, IsRequired = false)]
        public bool LegendTextWrap { get; set; }

        /// <summary>
        /// Whether the legend label width should be used
        /// </summary>
        [DataMember(Name = "UseLegendLabelWidth", Order = 27, IsRequired = false)]
        public bool UseLegendLabelWidth { get; set; }

        /// <summary>
        /// Creates the core chart from FormIdentity converted to the core form, so FormIdentity
        /// must be set before this is called.
        /// </summary>
        override public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.ChartControl formControl = new CoreModelForms.Controls.ChartControl(this.FormIdentity.ConvertToCoreModel());
            // The base overload copies the members shared by all form controls and returns a
            // FormControl; the explicit cast requires that returned object to be a core
            // ChartControl.
            formControl = (DalsaTix.Core.Model.Forms.Controls.ChartControl)this.ConvertToCoreModel(formControl);
            formControl.TitleText = this.TitleText;
            formControl.RefreshInterval = this.RefreshInterval;
            formControl.Visible = this.Visible;

            // Short codes become core enumerations by plain cast; for example, a ChartType of 2
            // becomes (ChartType)2 whether or not that member is defined.
            formControl.ChartType = (ChartType)this.ChartType;
            formControl.Font = this.Font.ConvertToCoreModel();

            // A null Query leaves the core Query at whatever the core constructor set, whereas a
            // null SessionId below is written explicitly as null.
            if (this.Query != null)
            {
                formControl.Query = Query.ConvertToCoreModel();
            }

            // WorkQueueQueryGroupedBy and SystemQueryGroupedBy both map to ActivityStandardField,
            // while JobQueryGroupedBy maps to JobStandardField; each short is cast without a range
            // check.
            formControl.WorkQueueQueryGroupedBy = (ActivityStandardField)this.WorkQueueQueryGroupedBy;
            formControl.JobQueryGroupedBy = (JobStandardField)this.JobQueryGroupedBy;
            formControl.SystemQueryGroupedBy = (ActivityStandardField)this.SystemQueryGroupedBy;

            formControl.SessionId = this.SessionId != null ? this.SessionId.ConvertToCoreModel() : null;
            
            formControl.TextAlignment = (CoreModelEnums.TextAlignment)this.TextAlignment;
            formControl.Enable3D = Enable3D;
            formControl.LegendPosition = (CoreModelEnums.LegendPosition)LegendPosition;

            formControl.EnablePieDonut = EnablePieDonut;
            formControl.WorkTypeGroupingField = WorkTypeGroupingField;
            formControl.MaxColumns = MaxColumns;

            formControl.InsetPadding = InsetPadding.ConvertToCoreModel();
            formControl.InnerPadding = InnerPadding;
            formControl.ShowLegend = ShowLegend;
            formControl.ShowLabel = ShowLabel;
            // Reads the backing field directly, which holds the same value the LabelLength getter
            // returns.
            formControl.LabelLength = labelLength;

            formControl.AddShadow = AddShadow;
            formControl.Animate = Animate;
            formControl.LegendLabelWidth = LegendLabelWidth;
            formControl.LegendTextWrap = LegendTextWrap;
            formControl.UseLegendLabelWidth = UseLegendLabelWidth;
            formControl.TimeSeriesType = (DalsaTix.Core.Model.Enumerations.TimeSeriesType)this.TimeSeriesType;
            return formControl;
        }

        /// <summary>
        /// The argument must be a core ChartControl. For any other FormControl the as-cast yields
        /// null, and the first member access on coreModel then throws a NullReferenceException
        /// after the base members have already been copied.
        /// </summary>
        override public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.ChartControl coreModel = coreModelObject as DalsaTix.Core.Model.Forms.Controls.ChartControl;
            // Base members are copied first. Each later assignment goes through a property setter,
            // so a PropertyChanged event is raised for every backed value that differs from the
            // current one.
            base.ConvertFromCoreModel(coreModelObject);
            // Font is filled in place rather than replaced, so the existing FontInfo instance and
            // any references to it are kept, and this line raises no Font notification.
            this.Font.ConvertFromCoreModel(coreModel.Font);
            this.TitleText = coreModel.TitleText;
            this.RefreshInterval = coreModel.RefreshInterval;
            this.Visible = coreModel.Visible;

            this.ChartType = (short)coreModel.ChartType;
            // A null core Query leaves the current Query unchanged rather than clearing it.
            // Otherwise a fresh QueryInfo replaces it, and the change of reference always raises a
            // Query notification.
            if (coreModel.Query != null)
            {
                this.Query = new QueryInfo();
                this.Query.ConvertFromCoreModel(coreModel.Query);
            }
            
            // Follows the same rule as Query: a null core SessionId keeps the present value, and a
            // non-null one replaces it with a new MappedItem.
            if (coreModel.SessionId != null)
            {
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModel.SessionId);
            }

            this.WorkQueueQueryGroupedBy = (short)coreModel.WorkQueueQueryGroupedBy;
            this.JobQueryGroupedBy = (short)coreModel.JobQueryGroupedBy;
            this.SystemQueryGroupedBy = (short)coreModel.SystemQueryGroupedBy;

            this.WorkTypeGroupingField = coreModel.WorkTypeGroupingField;

            this.TextAlignment = (short)coreModel.TextAlignment;
            this.Enable3D = coreModel.Enable3D;
            this.LegendPosition = (short)coreModel.LegendPosition;

            this.MaxColumns = (double)coreModel.MaxColumns;

            this.EnablePieDonut = coreModel.EnablePieDonut;

            // Padding is converted into the existing InsetPadding instance only when the core
            // value is non-null; a null core padding keeps the current margin and raises no
            // InsetPadding notification.
            if (coreModel.InsetPadding != null)
                this.InsetPadding.ConvertFromCoreModel(coreModel.InsetPadding);
            InnerPadding = coreModel.InnerPadding;            
            this.ShowLegend = coreModel.ShowLegend;
            this.ShowLabel = coreModel.ShowLabel;
            this.LabelLength = coreModel.LabelLength;

            // These six are auto-properties without change notification, so assigning them here
            // raises no PropertyChanged events.
            this.AddShadow = coreModel.AddShadow;
            this.Animate = coreModel.Animate;
            this.LegendLabelWidth = coreModel.LegendLabelWidth;
            this.LegendTextWrap = coreModel.LegendTextWrap;
            this.UseLegendLabelWidth = coreModel.UseLegendLabelWidth;
            this.TimeSeriesType = (short)coreModel.TimeSeriesType;
        }

        /// <summary>
        ///  Create the events for this form control
        /// </summary>
        public override void CreateEvents()
        {
            // Base event creation runs first, and the chart then appends its own double-click
            // event to FormControlEvents.
            base.CreateEvents();
            Agility.Sdk.Model.Forms.Events.FormEvent doubleClickEvent = new Agility.Sdk.Model.Forms.Events.FormEvent();
            // The event starts with an empty action collection, so it carries no actions until
            // some are added to it.
            doubleClickEvent.Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
            // The event type is stored as the short code of the core OnChartDoubleClicked value.
            doubleClickEvent.EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnChartDoubleClicked;

            FormControlEvents.Add(doubleClickEvent);
        }
    }
}
