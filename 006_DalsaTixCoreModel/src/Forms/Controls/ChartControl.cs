/*
 * Holds a chart's serializable settings for a form: its query, grouping fields, font, legend,
 * labels, padding and refresh interval. Both constructors and the deserialization hook run the
 * same default setup, so a new or deserialized chart always has a font object and a time-series
 * type before any stored values are applied. InitialPropertyValuesBasedOnChartType fills in
 * legend, label and padding defaults once, keyed on whether InsetPadding is still null.
 * CreateEvents adds a click event after the base events.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;
using System.Drawing;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class ChartControl : FormControl
    {
        #region Constructor

        public ChartControl()
        {
            Initialize();
        }

        /// <summary>
        /// Passes ChartControl as the control type to the base; the parameterless constructor
        /// leaves ControlType to the base default.
        /// </summary>
        public ChartControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.ChartControl)
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Visible
        /// </summary>
        [DataMember()]
        public Boolean Visible { get; set; }

        [DataMember()]
        public Boolean EnablePieDonut { get; set; }

        [DataMember()]
        public Boolean Enable3D { get; set; }
        
        [DataMember()]
        public Double MaxColumns { get; set; }

        /// <summary>
        /// Gets or sets the TitleText
        /// </summary>
        [DataMember()]
        public String TitleText { get; set; }

        /// <summary>
        /// Gets or sets the Chart Type
        /// </summary>
        [DataMember()]
        public ChartType ChartType { get; set; }

        [DataMember()]
        public LegendPosition LegendPosition { get; set; }

        /// <summary>
        /// Gets or Sets the refresh interval
        /// </summary>
        [DataMember()]
        public Int32 RefreshInterval { get; set; }

        [DataMember()]
        public QueryInfo Query { get; set; }

        [DataMember()]
        public ActivityStandardField WorkQueueQueryGroupedBy { get; set; }
        [DataMember()]
        public JobStandardField JobQueryGroupedBy { get; set; }
        [DataMember()]
        public ActivityStandardField SystemQueryGroupedBy { get; set; }

        [DataMember()]
        public MappedItem SessionId { get; set; }

        [DataMember()]
        public String WorkTypeGroupingField { get; set; }

        [DataMember()]
        public FontInfo Font { get; set; }

        [DataMember()]
        public TextAlignment TextAlignment { get; set; }

        [DataMember()]
        public Margin InsetPadding { get; set; }

        [DataMember()]
        public Int16 InnerPadding { get; set; }

        [DataMember()]
        public Boolean ShowLegend { get; set; }

        [DataMember()]
        public Boolean ShowLabel { get; set; }

        [DataMember()]
        public Int16 LabelLength { get; set; }

        [DataMember()]
        public Boolean AddShadow { get; set; }

        [DataMember()]
        public TimeSeriesType TimeSeriesType { get; set; }

        [DataMember()]
        public Boolean Animate { get; set; }

        [DataMember()]
        public Int32 LegendLabelWidth { get; set; }
        
        [DataMember()]
        public Boolean LegendTextWrap { get; set; }
        
        [DataMember()]
        public Boolean UseLegendLabelWidth { get; set; }
        #endregion

        #region Overrides
        /// <summary>
        /// Base events are added first, then one Clicked event with an empty action collection that
        /// actions can later be added to.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            FormEvent btnClick = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.Clicked
            };
            this.FormControlEvents.Add(btnClick);
        }
        
        /// <summary>
        /// Sets initial layout property values based on the type of chart when no inset padding has been set yet.
        /// </summary>
        public void InitialPropertyValuesBasedOnChartType()
        {
            // A null InsetPadding marks "not yet laid out"; every branch below sets it, so a
            // second call changes nothing and keeps any user edits.
            if (this.InsetPadding == null)
            {
                this.ShowLegend = true;
                this.ShowLabel = true;
                this.LabelLength = 20;
                if (this.ChartType == DalsaTix.Core.Model.Enumerations.ChartType.Pie)
                {
                    // Pie charts need inner padding; 3D pies get more, and touch charts less than
                    // standard ones (30 versus 45).
                    if (!this.Enable3D)
                        this.InnerPadding = 22;
                    else
                        this.InnerPadding = (this.ControlType == FormControlType.TouchChartControl) ? (short)30 : (short)45;

                    // With no legend or a bottom legend, no wide side margin is reserved for the
                    // legend.
                    if (this.LegendPosition == LegendPosition.None || this.LegendPosition == LegendPosition.Bottom)
                    {
                        if (!this.Enable3D)
                            this.InsetPadding = new Margin(0, 0, 10, 0);
                        else
                            this.InsetPadding = new Margin(20, 30, 20, 30);
                    }
                    else
                    {
                        if (!this.Enable3D)
                        {
                            // The third Margin argument reserves legend space; for example, a flat
                            // pie with a legend that is neither None nor Bottom on a standard
                            // control gives InnerPadding 22 and Margin(0, 10, 150, 10).
                            var rightDimen = (this.ControlType == FormControlType.TouchChartControl) ? 140 : 150;
                            this.InsetPadding = new Margin(0, 10, rightDimen, 10);
                        }
                        else
                        {
                            var rightDimen = (this.ControlType == FormControlType.TouchChartControl) ? 120 : 200;
                            this.InsetPadding = new Margin(10, 10, rightDimen, 10);
                        }
                    }
                }
                else
                {
                    // Every non-pie chart type gets the same padding of 30 in all four Margin
                    // arguments, whatever its legend or 3D setting.
                    this.InsetPadding = new Margin(30, 30, 30, 30);
                }
            }
        }
        #endregion

        /// <summary>
        /// Shared by both constructors and deserialization, so Font is never null and
        /// TimeSeriesType starts as DayOfWeek unless a stored value replaces it.
        /// </summary>
        private void Initialize()
        {
            Font = new FontInfo();
            this.TimeSeriesType = DalsaTix.Core.Model.Enumerations.TimeSeriesType.DayOfWeek;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so the defaults are set here before
        /// the stored members are read and may overwrite them.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
