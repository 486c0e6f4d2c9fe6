using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// Defines the work load for a simulistaion
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    public class SimProcessMapWorkload : IComparable<SimProcessMapWorkload>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SimProcessMapWorkload()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor that copies an existing simProcessMapWorkload
        /// </summary>
        /// <param name="simProcessMapWorkload">the simProcessMapWorkload instance to copy.</param>
        public SimProcessMapWorkload(SimProcessMapWorkload simProcessMapWorkload)
        {
            ArgumentValidator.ValidateForNotNull("simProcessMapWorkload", simProcessMapWorkload);

            this.ActualEndTime = simProcessMapWorkload.ActualEndTime;
            this.ActualStartTime = simProcessMapWorkload.ActualStartTime;
            this.Historical = simProcessMapWorkload.Historical;
            this.JobCreationTimeInMins = simProcessMapWorkload.JobCreationTimeInMins;
            this.NextDueTime = simProcessMapWorkload.NextDueTime;
            this.NoOfJobsCreatedSoFar = simProcessMapWorkload.NoOfJobsCreatedSoFar;
            this.NoOfJobsExpectedToCreate = simProcessMapWorkload.NoOfJobsExpectedToCreate;
            this.NoOfJobsToCreate = simProcessMapWorkload.NoOfJobsToCreate;
            this.NoOfOccurrences = simProcessMapWorkload.NoOfOccurrences;
            this.NoOfOccurrencesSoFar = simProcessMapWorkload.NoOfOccurrencesSoFar;
            // ProcessIdentity is assigned by reference, so the copy and the source share one
            // instance, and a change to its Version is seen through both.
            this.ProcessIdentity = simProcessMapWorkload.ProcessIdentity;
            this.SetFlag = simProcessMapWorkload.SetFlag;
            this.StartTime = simProcessMapWorkload.StartTime;
            this.SpanInMins = simProcessMapWorkload.SpanInMins;
            this.TimeToEndInMins = simProcessMapWorkload.TimeToEndInMins;
            this.TimeToStartInMins = simProcessMapWorkload.TimeToStartInMins;
            this.UseAbsoluteTime = simProcessMapWorkload.UseAbsoluteTime;
        }

        /// <summary>
        /// Constructor that takes the workload settings
        /// </summary>
        /// <param name="historical">Is the setting historical</param>
        /// <param name="useAbsoluteTime">Is the time absolute</param>
        /// <param name="startTime">the start time</param>
        /// <param name="timeToStartInMins">the offset start time in mins</param>
        /// <param name="timeToEndInMins">the offset due time in mins</param>
        /// <param name="noOfJobsToCreate">the number of jobs to create</param>
        /// <param name="noOfOccurrences"> the number of occurances</param>
        /// <param name="spanInMins">the time span in mins</param>
        public SimProcessMapWorkload(
            bool historical,
            bool useAbsoluteTime,
            DateTime startTime,
            int timeToStartInMins,
            int timeToEndInMins,
            int noOfJobsToCreate,
            int noOfOccurrences,
            int spanInMins)
        {
            // ActualStartTime, ActualEndTime and NextDueTime are not set here. They stay at
            // default(DateTime) until CalculateActualDateRange is called.
            this.Historical = historical;
            this.NoOfJobsToCreate = noOfJobsToCreate;
            this.NoOfOccurrences = noOfOccurrences;
            this.StartTime = startTime;
            this.SpanInMins = spanInMins;
            this.TimeToEndInMins = timeToEndInMins;
            this.TimeToStartInMins = timeToStartInMins;
            this.UseAbsoluteTime = useAbsoluteTime;
            this.NoOfOccurrencesSoFar = 0;
            this.ProcessIdentity = new ProcessIdentity();
            this.ProcessIdentity.Version = 0.0;
            this.JobCreationTimeInMins = 0;
            this.NoOfJobsCreatedSoFar = 0;
            this.NoOfJobsExpectedToCreate = 0;
            this.SetFlag = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the process identity
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// gets or sets the number of occurrences triggered so far
        /// </summary>
        [DataMember]
        public int NoOfOccurrencesSoFar { get; set; }

        /// <summary>
        /// Gets or sets the job creation time
        /// </summary>
        [DataMember]
        public int JobCreationTimeInMins { get; set; }

        /// <summary>
        /// Gets or sets the number of jobs created doing this occurrence
        /// </summary>
        [DataMember]
        public int NoOfJobsCreatedSoFar { get; set; }

        /// <summary>
        /// Gets or sets the number of jobs expected to be created by the last occurrence
        /// </summary>
        [DataMember]
        public int NoOfJobsExpectedToCreate { get; set; }

        /// <summary>
        /// If True than use the defined start time
        /// If False than use mins to start
        /// </summary>
        [DataMember]
        public bool UseAbsoluteTime { get; set; }

        /// <summary>
        /// If true this is historical
        /// </summary>
        [DataMember]
        public bool Historical { get; set; }

        /// <summary>
        /// The number of mins to add to the current time to find when to start
        /// </summary>
        [DataMember]
        public int TimeToStartInMins { get; set; }

        /// <summary>
        /// The number of mins to add to the start time to find when to stop
        /// </summary>
        [DataMember]
        public int TimeToEndInMins { get; set; }

        /// <summary>
        /// The number of new jobs to create each occurrence
        /// </summary>
        [DataMember]
        public int NoOfJobsToCreate { get; set; }

        /// <summary>
        /// The number of occurrences to create
        /// </summary>
        [DataMember]
        public int NoOfOccurrences { get; set; }

        /// <summary>
        /// True if can create a badge
        /// False if already have a badge
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Need to allow build to succeed")]
        public bool SetFlag { get; set; }

        /// <summary>
        /// The time span in mins between each occurrence
        /// </summary>
        [DataMember]
        public int SpanInMins { get; set; }

        /// <summary>
        /// The start time of this sim map profile
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The actual start time of this sim map profile
        /// </summary>
        [DataMember]
        public DateTime ActualStartTime { get; set; }

        /// <summary>
        /// The next due time
        /// </summary>
        [DataMember]
        public DateTime NextDueTime { get; set; }

        /// <summary>
        /// The actual end time of this sim map profile - used if start and end is absolute
        /// </summary>
        [DataMember]
        public DateTime ActualEndTime { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the object
        /// </summary>
        /// <param name="historical">Is the setting historical</param>
        /// <param name="useAbsoluteTime">Is the time absolute</param>
        /// <param name="startTime">the start time</param>
        /// <param name="timeToStartInMins">the offset start time in mins</param>
        /// <param name="timeToEndInMins">the offset due time in mins</param>
        /// <param name="noOfJobsToCreate">the number of jobs to create</param>
        /// <param name="noOfOccurrences"> the number of occurances</param>
        /// <param name="spanInMins">the time span in mins</param>
        public void Update(
            bool historical,
            bool useAbsoluteTime,
            DateTime startTime,
            int timeToStartInMins,
            int timeToEndInMins,
            int noOfJobsToCreate,
            int noOfOccurrences,
            int spanInMins)
        {
            // Only the settings change. The counters, NextDueTime, ActualStartTime and
            // ActualEndTime keep their old values, so CalculateActualDateRange must run again
            // before new timing takes effect.
            this.Historical = historical;
            this.UseAbsoluteTime = useAbsoluteTime;
            this.StartTime = startTime;
            this.TimeToStartInMins = timeToStartInMins;
            this.TimeToEndInMins = timeToEndInMins;
            this.NoOfJobsToCreate = noOfJobsToCreate;
            this.NoOfOccurrences = noOfOccurrences;
            this.SpanInMins = spanInMins;
        }

        /// <summary>
        /// Assign a simProcessMapWorkload to this instance
        /// </summary>
        /// <param name="simProcessMapWorkload">A SimProcessMapWorkload instance.</param>
        /// <returns>The latest instance.</returns>
        public SimProcessMapWorkload Assign(SimProcessMapWorkload simProcessMapWorkload)
        {
            ArgumentValidator.ValidateForNotNull("simProcessMapWorkload", simProcessMapWorkload);

            // Copies the same members as the copy constructor, so keep both lists in step when a
            // property is added.
            this.ActualEndTime = simProcessMapWorkload.ActualEndTime;
            this.ActualStartTime = simProcessMapWorkload.ActualStartTime;
            this.Historical = simProcessMapWorkload.Historical;
            this.JobCreationTimeInMins = simProcessMapWorkload.JobCreationTimeInMins;
            this.NextDueTime = simProcessMapWorkload.NextDueTime;
            this.NoOfJobsCreatedSoFar = simProcessMapWorkload.NoOfJobsCreatedSoFar;
            this.NoOfJobsExpectedToCreate = simProcessMapWorkload.NoOfJobsExpectedToCreate;
            this.NoOfJobsToCreate = simProcessMapWorkload.NoOfJobsToCreate;
            this.NoOfOccurrences = simProcessMapWorkload.NoOfOccurrences;
            this.NoOfOccurrencesSoFar = simProcessMapWorkload.NoOfOccurrencesSoFar;
            // Shares the source's ProcessIdentity instance rather than copying it.
            this.ProcessIdentity = simProcessMapWorkload.ProcessIdentity;
            this.SetFlag = simProcessMapWorkload.SetFlag;
            this.StartTime = simProcessMapWorkload.StartTime;
            this.SpanInMins = simProcessMapWorkload.SpanInMins;
            this.TimeToEndInMins = simProcessMapWorkload.TimeToEndInMins;
            this.TimeToStartInMins = simProcessMapWorkload.TimeToStartInMins;
            this.UseAbsoluteTime = simProcessMapWorkload.UseAbsoluteTime;

            return this;
        }

        /// <summary>
        /// Test to see if equal
        /// </summary>
        /// <param name="simProcessMapWorkload">A SimProcessMapWorkload instance.</param>
        /// <returns>True if equal</returns>
        public bool Equal(SimProcessMapWorkload simProcessMapWorkload)
        {
            ArgumentValidator.ValidateForNotNull("simProcessMapWorkload", simProcessMapWorkload);

            bool status = false;

            // Compares settings only. ProcessIdentity, the counters and the computed times are
            // ignored, so workloads of different processes with identical settings are equal.
            // StartTime must match to the tick here, unlike GetNoOfMatchingWorkloads, which
            // ignores fractions of a second.
            if ((UseAbsoluteTime == simProcessMapWorkload.UseAbsoluteTime) &&
                (SetFlag == simProcessMapWorkload.SetFlag) &&
                (Historical == simProcessMapWorkload.Historical) &&
                (StartTime == simProcessMapWorkload.StartTime) &&
                (TimeToStartInMins == simProcessMapWorkload.TimeToStartInMins) &&
                (TimeToEndInMins == simProcessMapWorkload.TimeToEndInMins) &&
                (NoOfJobsToCreate == simProcessMapWorkload.NoOfJobsToCreate) &&
                (NoOfOccurrences == simProcessMapWorkload.NoOfOccurrences) &&
                (SpanInMins == simProcessMapWorkload.SpanInMins))
            {
                status = true;
            }

            return status;
        }

        /// <summary>
        /// This updates the next time the workload should be run
        /// </summary>
        /// <param name="currentTime">the current time</param>
        /// <param name="useBusinessCalendar">if true use business calendar</param>
        /// <param name="businessCalendar">A business calendar instance.</param>
        public void IncrementOccurrences(DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);

            bool newOccurrence = true;

            // Counted before the checks below, so with NoOfOccurrences 3 the third call is the one
            // that stops further occurrences.
            this.NoOfOccurrencesSoFar++;

            // check to see if any more occurrences required
            if (TimeToEndInMins > 0)
            {
                // To stop the seconds impacting the check the next occurrences
                DateTime current = new DateTime(
                    currentTime.Year,
                    currentTime.Month,
                    currentTime.Day,
                    currentTime.Hour,
                    currentTime.Minute,
                    currentTime.Second);
                DateTime stop = new DateTime(
                    ActualEndTime.Year,
                    ActualEndTime.Month,
                    ActualEndTime.Day,
                    ActualEndTime.Hour,
                    ActualEndTime.Minute,
                    ActualEndTime.Second);
                // When TimeToEndInMins > 0 the end time alone decides and NoOfOccurrences is
                // ignored. ActualEndTime comes from CalculateActualDateRange; if that never ran it
                // is default(DateTime), and the first call ends the workload.
                if (current >= stop)
                {
                    newOccurrence = false;
                }
            }
            else
            {
                if (this.NoOfOccurrencesSoFar == NoOfOccurrences)
                {
                    newOccurrence = false;
                }
            }

            // if needing to add more occurrences then add the span time
            if (newOccurrence && SpanInMins > 0)
            {
                // Clearing the job count lets IsDue return true again once NextDueTime passes.
                // When no new occurrence is due, or SpanInMins is 0, neither the count nor
                // NextDueTime changes, so once the batch is complete IsDue stays false and no
                // further batch starts.
                this.NoOfJobsCreatedSoFar = 0;
                // TimeSpan normalises the minutes, e.g. SpanInMins 1500 gives Days 1, Hours 1,
                // Minutes 0, which is why the components are passed separately; Seconds is always
                // 0.
                TimeSpan span = new TimeSpan(0, SpanInMins, 0);
                if (useBusinessCalendar)
                {
                    // The next time is measured from the previous NextDueTime, not from
                    // currentTime, so a late check does not shift the schedule.
                    DateTime calendarDateTime = businessCalendar.GetFutureDateUsingWorkingTime(
                        NextDueTime,
                        span.Days,
                        span.Hours,
                        span.Minutes,
                        span.Seconds);
                    NextDueTime = calendarDateTime;
                }
                else
                {
                    NextDueTime = NextDueTime + span;
                }
            }
        }

        /// <summary>
        /// calculate the Actual date range
        /// </summary>
        /// <param name="currentTime">the current time</param>
        /// <param name="useBusinessCalendar">if true use business calendar</param>
        /// <param name="businessCalendar">A business calendar instance.</param>
        public void CalculateActualDateRange(
            DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);

            // In absolute mode currentTime is not used, and the start is StartTime as given, with
            // no calendar adjustment.
            if (UseAbsoluteTime)
            {
                NextDueTime = this.StartTime;

                // calculated the Stop time if required
                if (TimeToEndInMins > 0)
                {
                    // Reached only when TimeToEndInMins > 0. Otherwise ActualEndTime keeps its
                    // previous value and IncrementOccurrences counts occurrences instead.
                    TimeSpan stop = new TimeSpan(0, this.TimeToEndInMins, 0);

                    if (useBusinessCalendar)
                    {
                        DateTime stopCalendarDateTime = businessCalendar.GetFutureDateUsingWorkingTime(
                            NextDueTime, stop.Days, stop.Hours, stop.Minutes, stop.Seconds);
                        ActualEndTime = stopCalendarDateTime;
                    }
                    else
                    {
                        ActualEndTime = NextDueTime + stop;
                    }
                }
            }
            else
            {
                // In relative mode the start is TimeToStartInMins after currentTime. For example,
                // 90 gives Hours 1, Minutes 30, added in working time when the calendar is used.
                TimeSpan delay = new TimeSpan(0, TimeToStartInMins, 0);

                // calculate start time
                if (useBusinessCalendar)
                {
                    DateTime calendarDateTime = businessCalendar.GetFutureDateUsingWorkingTime(
                        currentTime, delay.Days, delay.Hours, delay.Minutes, delay.Seconds);
                    NextDueTime = calendarDateTime;
                }
                else
                {
                    NextDueTime = currentTime + delay;
                }

                // calculated the Stop time if required
                if (TimeToEndInMins > 0)
                {
                    // The end is measured from the computed start, not from currentTime. Without
                    // the calendar, a start of 09:00 with TimeToEndInMins 120 ends at 11:00.
                    TimeSpan stop = new TimeSpan(0, TimeToEndInMins, 0);

                    if (useBusinessCalendar)
                    {
                        DateTime stopCalendarDateTime = businessCalendar.GetFutureDateUsingWorkingTime(
                            NextDueTime, stop.Days, stop.Hours, stop.Minutes, stop.Seconds);
                        ActualEndTime = stopCalendarDateTime;
                    }
                    else
                    {
                        ActualEndTime = NextDueTime + stop;
                    }
                }
            }

            // ActualStartTime keeps the first due time, so Reset can rewind to it and CompareTo
            // can order by it.
            ActualStartTime = NextDueTime;
        }

        /// <summary>
        /// Gets a value indicating whether is a workflow due or not
        /// </summary>
        /// <param name="currentTime">The time to check against.</param>
        /// <returns>True if a work load is due.</returns>
        public bool IsDue(DateTime currentTime)
        {
            bool isDue = false;

            // A batch stays open until NoOfJobsCreatedSoFar equals NoOfJobsToCreate, and this
            // method does not advance the count. With NoOfJobsToCreate 0 and the count at 0,
            // nothing is ever due.
            if (NoOfJobsCreatedSoFar != NoOfJobsToCreate)
            {
                if (currentTime >= NextDueTime)
                {
                    isDue = true;
                }
            }

            return isDue;
        }

        /// <summary>
        /// Reset the occurrences to the start
        /// </summary>
        public void Reset()
        {
            // Rewinds to the stored start without recomputing from the current time.
            // ActualEndTime, NoOfJobsExpectedToCreate and JobCreationTimeInMins are kept, so an
            // end time already passed still ends the workload on the next IncrementOccurrences.
            this.NextDueTime = ActualStartTime;
            this.NoOfOccurrencesSoFar = 0;
            NoOfJobsCreatedSoFar = 0;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="other"> simProcessMapWorkload</param>
        /// <returns>On return the comparison</returns>
        public int CompareTo(SimProcessMapWorkload other)
        {
            ArgumentValidator.ValidateForNotNull("other", other);

            // Orders by ActualStartTime only. Equal start times return 0, so their relative order
            // is left to the sort.
            if (ActualStartTime < other.ActualStartTime)
            {
                return -1;
            }

            if (ActualStartTime > other.ActualStartTime)
            {
                return 1;
            }

            return 0;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize all properties
        /// </summary>
        private void Initialize()
        {
            // A fresh ProcessIdentity, so it is never null after initialisation. The DateTime
            // members are not reset here.
            ProcessIdentity = new ProcessIdentity();
            ProcessIdentity.Version = 0.0;
            NoOfOccurrencesSoFar = 0;
            JobCreationTimeInMins = 0;
            NoOfJobsCreatedSoFar = 0;
            NoOfJobsExpectedToCreate = 0;
            UseAbsoluteTime = false;
            Historical = false;
            TimeToStartInMins = 0;
            TimeToEndInMins = 0;
            NoOfJobsToCreate = 0;
            NoOfOccurrences = 0;
            SpanInMins = 0;
            SetFlag = false;
        }

        /// <summary>
        /// Call back on deserializing
        /// </summary>
        /// <param name="context">A StreamingContext instance.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this sets the defaults before
            // stream values are applied, and members missing from the stream keep them.
            Initialize();
        }
        #endregion
    }
}
