using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Targets
{

    [DataContract(Name = "Duration", Namespace = CoreNamespace.CoreDataContractNamespace)]
    public class Duration
    {
        public Duration()
        {
            Initialize();
        }

        /// <summary>
        /// A negative input is stored as its magnitude plus the Negative flag. This constructor
        /// skips Initialize, so ShowSeconds stays false, unlike instances from ConvertFromSeconds.
        /// </summary>
        public Duration(Int32 seconds)
        {
            if (seconds < 0)
            {
                this.Negative = true;
                seconds *= -1;
            }

            TimeSpan span = new TimeSpan(0, 0, seconds);
            // Days is not capped at a week or a month. Int32 seconds reach at most 24855 days,
            // which fits Int16. Example: 93784 seconds gives 1 day, 2 hours, 3 minutes, 4 seconds.
            this.Days = (Int16)span.Days;
            this.Hours = (Int16)span.Hours;
            this.Minutes = (Int16)span.Minutes;
            this.Seconds = (Int16)span.Seconds;
        }

        [DataMember(Name = "Days", Order = 1, EmitDefaultValue = false)]
        public Int16 Days { get; set; }

        [DataMember(Name = "Hours", Order = 2, EmitDefaultValue = false)]
        public Int16 Hours { get; set; }

        [DataMember(Name = "Minutes", Order = 3, EmitDefaultValue = false)]
        public Int16 Minutes { get; set; }

        [DataMember(Name = "Seconds", Order = 4, EmitDefaultValue = false)]
        public Int16 Seconds { get; set; }

        [DataMember(Name = "UseNegative", Order = 5, EmitDefaultValue = false)]
        public bool UseNegative { get; set; }

        [DataMember(Name = "Negative", Order = 6, EmitDefaultValue = false)]
        public bool Negative { get; set; }

        [DataMember(Name = "ShowSeconds", Order = 7, EmitDefaultValue = true)]
        public bool ShowSeconds { get; set; }

        // Dynamic Variable Identity added for Targetted Completion Times 
        [DataMember(Name = "DynamicVariable", Order = 8, EmitDefaultValue = false)]
        public VariableIdentity DynamicVariable { get; set; }

        [DataMember(Name = "Milestone", Order = 9, EmitDefaultValue = false)]
        public DalsaTix.Core.Model.Milestones.MilestoneSummary Milestone { get; set; }

        /// <summary>
        /// Always written, even at its default value.
        /// </summary>
        [DataMember(Name = "DurationType", Order = 10)]
        public DurationType DurationType { get; set; }

        #region Static Methods..

        /// <summary>
        /// This method converts INT value(seconds) to Duration
        /// Where Duration {Days,Hours,Minutes,Seconds,Negative} are used.
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns>Duration</returns>
        public static Duration ConvertFromSeconds(Int32 seconds)
        {
            Duration retDuration = new Duration();
            // Same split as the Int32 constructor, but through the parameterless constructor, so
            // ShowSeconds is true.
            if (seconds < 0)
            {
                retDuration.Negative = true;
                seconds *= -1;
            }

            TimeSpan span = new TimeSpan(0, 0, seconds);
            retDuration.Days = (Int16)span.Days;
            retDuration.Hours = (Int16)span.Hours;
            retDuration.Minutes = (Int16)span.Minutes;
            retDuration.Seconds = (Int16)span.Seconds;
            return retDuration;
        }

        /// <summary>
        /// Converts into the duration's length in seconds, without its sign; callers that want the
        /// sign pass the Negative flag to the two-argument overload.
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        public static Int32 ConvertIntoSeconds(Duration duration)
        {
            ArgumentValidator.ValidateForNotNull("duration", duration);

            // The Negative flag is ignored here, so the result is never negative for non-negative
            // fields.
            bool makeNegativeIfNecessary = false;
            return ConvertIntoSeconds(duration, makeNegativeIfNecessary);
        }

        /// <summary>
        /// When converting into seconds, depending on the flag, the seconds may become negative.
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="makeNegativeIfNecessary"></param>
        /// <returns></returns>
        public static Int32 ConvertIntoSeconds(Duration duration, bool makeNegativeIfNecessary)
        {
            ArgumentValidator.ValidateForNotNull("duration", duration);

            // TimeSpan totals the fields even outside their usual ranges. Example: 25 hours and
            // nothing else gives 90000, the same as 1 day 1 hour.
            TimeSpan span = new TimeSpan((Int32)duration.Days, (Int32)duration.Hours, (Int32)duration.Minutes, (Int32)duration.Seconds);
            Int32 seconds = (Int32)span.TotalSeconds;
            // The sign is applied only when the flag is set and the caller asks for it. Example:
            // Negative with 1 day 2 hours gives -93600.
            if (duration.Negative && makeNegativeIfNecessary)
            {
                seconds = 0 - seconds;
            }
            return seconds;
        }

        /// <summary>
        /// This method compares current duration w.r.t to another duration passed in(durationToCompareWith).
        /// Only difference(s) if any will be captured as the result of comparison.
        /// </summary>
        /// <param name="properties">Compare Object inside of which, its child artefacts will have the details of how the details are different(if any)</param>
        /// <param name="durationToCompareWith">This Duration contains the values which will be compared with this object, Hence the method name CompareWith</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
        public void CompareWith(ref ArtefactCompareResult properties, Duration durationToCompareWith)
        {
            // Days, Hours, Minutes and Seconds are compared. The sign and the other members never
            // produce an entry. Each differing field adds one Changed entry with this value first.
            ArgumentValidator.ValidateForNotNull("durationToCompareWith", durationToCompareWith);
            CompareDays(ref properties, durationToCompareWith);
            CompareHours(ref properties, durationToCompareWith);
            CompareMinutes(ref properties, durationToCompareWith);
            CompareSeconds(ref properties, durationToCompareWith);
        }

        #endregion

        /// <summary>
        /// The text comes from string resources. Anything not flagged Negative, zero included, gets
        /// the plus text.
        /// </summary>
        internal string GetNegativeText()
        {
            if (!this.Negative)
            {
                return Strings.GetString(StringName.Plus);
            }

            return Strings.GetString(StringName.Negative);
        }

        /// <summary>
        /// Initializes the class
        /// </summary>
        private void Initialize()
        {
            // ShowSeconds is always written, so a stored value replaces this default on read.
            this.ShowSeconds = true;
        }

        /// <summary>
        /// Executes before the object is deserialized.
        /// </summary>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // initialise values
            this.Initialize();
        }

        private void CompareDays(ref ArtefactCompareResult properties, Duration durationToCompareWith)
        {
            if (this.Days != durationToCompareWith.Days)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Days), this.Days.ToString(CultureInfo.InvariantCulture), durationToCompareWith.Days.ToString(CultureInfo.InvariantCulture), ArtefactCompareResultStatus.Changed);
            }
        }

        private void CompareHours(ref ArtefactCompareResult properties, Duration durationToCompareWith)
        {
            if (this.Hours != durationToCompareWith.Hours)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Hours), this.Hours.ToString(CultureInfo.InvariantCulture), durationToCompareWith.Hours.ToString(CultureInfo.InvariantCulture), ArtefactCompareResultStatus.Changed);
            }
        }

        private void CompareMinutes(ref ArtefactCompareResult properties, Duration durationToCompareWith)
        {
            if (this.Minutes != durationToCompareWith.Minutes)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Minutes), this.Minutes.ToString(CultureInfo.InvariantCulture), durationToCompareWith.Minutes.ToString(CultureInfo.InvariantCulture), ArtefactCompareResultStatus.Changed);
            }
        }

        private void CompareSeconds(ref ArtefactCompareResult properties, Duration durationToCompareWith)
        {
            if (this.Seconds != durationToCompareWith.Seconds)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Seconds), this.Seconds.ToString(CultureInfo.InvariantCulture), durationToCompareWith.Seconds.ToString(CultureInfo.InvariantCulture), ArtefactCompareResultStatus.Changed);
            }
        }
    }
}
