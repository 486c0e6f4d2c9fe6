/*
 * Describes periods in a resource's schedule and resolves them into concrete start and end times.
 * A SimResourceSchedule is defined either by an absolute StartTime or by a start offset in minutes
 * from the time it is resolved, plus a length in minutes. CalculateActualDateRange turns that
 * definition into ActualStartTime and ActualEndTime, using clock arithmetic or a business
 * calendar. SimResourceScheduleCollection answers questions against those resolved times, such as
 * whether a schedule starts exactly now or which start comes next, so each schedule must be
 * resolved before those queries give meaningful answers. CompareTo orders schedules by
 * ActualStartTime for SortByActualStartTime, and GetNextScheduleStartTime depends on that order to
 * find the earliest upcoming start.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.BusinessCalendars;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// SimResourceSchedule Class
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types",
                     Justification = "only need CompareTo")]
    public class SimResourceSchedule: IComparable<SimResourceSchedule>
    {
        private ResourceIdentity identity;
        /// <summary>
        /// When true, StartTime gives the start and TimeToStartInMins is ignored; when false,
        /// TimeToStartInMins is an offset from the time passed to CalculateActualDateRange.
        /// </summary>
        private bool useAbsoluteTime;
        private int timeToStartInMins;
        /// <summary>
        /// In both modes this is the schedule's length, counted from ActualStartTime, not an offset
        /// to the end.
        /// </summary>
        private int timeToEndInMins;
        private DateTime startTime;
        /// <summary>
        /// ActualStartTime and ActualEndTime are the resolved range that CalculateActualDateRange
        /// writes and the collection queries read.
        /// </summary>
        private DateTime actualStartTime;
        private DateTime actualEndTime;

        /// <summary>
        /// Constructor
        /// </summary>
        public SimResourceSchedule()
        {
            this.Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="simResourceSchedule"></param>
        public SimResourceSchedule(SimResourceSchedule simResourceSchedule)
        {
            // Does not call Initialize; Identity is assigned by reference, so the copy shares the
            // source's identity object.
            ArgumentValidator.ValidateForNotNull("simResourceSchedule", simResourceSchedule);
            this.Identity = simResourceSchedule.Identity;
            this.ActualEndTime = simResourceSchedule.ActualEndTime;
            this.ActualStartTime = simResourceSchedule.ActualStartTime;
            this.StartTime = simResourceSchedule.StartTime;
            this.TimeToEndInMins = simResourceSchedule.TimeToEndInMins;
            this.TimeToStartInMins = simResourceSchedule.TimeToStartInMins;
            this.UseAbsoluteTime = simResourceSchedule.UseAbsoluteTime;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="useAbsoluteTime">useAbsoluteTime</param>
        /// <param name="startTime">startTime</param>
        /// <param name="timeToStartInMins">timeToStartInMins</param>
        /// <param name="timeToEndInMins">timeToEndInMins</param>
        public SimResourceSchedule(bool useAbsoluteTime, DateTime startTime, int timeToStartInMins, int timeToEndInMins)
        {
            // Identity is not set here, so it stays null on instances made by this constructor
            // until it is assigned.
            this.StartTime = startTime;
            this.TimeToEndInMins = timeToEndInMins;
            this.TimeToStartInMins = timeToStartInMins;
            this.UseAbsoluteTime = useAbsoluteTime;
        }

        /// <summary>
        /// Identity
        /// </summary>
        [DataMember]
        public ResourceIdentity Identity
        {
            get { return this.identity; }
            set { this.identity = value; }
        }

        /// <summary>
        /// useAbsoluteTime
        /// </summary>
        [DataMember]
        public bool UseAbsoluteTime
        {
            get { return this.useAbsoluteTime; }
            set { this.useAbsoluteTime = value; }
        }

        /// <summary>
        /// timeToStartInMins
        /// </summary>
        [DataMember]
        public int TimeToStartInMins
        {
            get { return this.timeToStartInMins; }
            set { this.timeToStartInMins = value; }
        }

        /// <summary>
        /// timeToEndInMins
        /// </summary>
        [DataMember]
        public int TimeToEndInMins
        {
            get { return this.timeToEndInMins; }
            set { this.timeToEndInMins = value; }
        }

        /// <summary>
        /// startTime
        /// </summary>
        [DataMember]
        public DateTime StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }

        /// <summary>
        /// actualStartTime
        /// </summary>
        [DataMember]
        public DateTime ActualStartTime
        {
            get { return this.actualStartTime; }
            set { this.actualStartTime = value; }
        }

        /// <summary>
        /// actualEndTime
        /// </summary>
        [DataMember]
        public DateTime ActualEndTime
        {
            get { return this.actualEndTime; }
            set { this.actualEndTime = value; }
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="useAbsoluteTime">useAbsoluteTime</param>
        /// <param name="startTime">startTime</param>
        /// <param name="timeToStartInMins">timeToStartInMins</param>
        /// <param name="timeToEndInMins">timeToEndInMins</param>
        public void Update(bool useAbsoluteTime, System.DateTime startTime, int timeToStartInMins, int timeToEndInMins)
        {
            // Changes only the definition; ActualStartTime and ActualEndTime keep their old values
            // until CalculateActualDateRange runs again.
            this.UseAbsoluteTime = useAbsoluteTime;
            this.StartTime = startTime;
            this.TimeToStartInMins = timeToStartInMins;
            this.TimeToEndInMins = timeToEndInMins;
        }

        /// <summary>
        /// Assign
        /// </summary>
        /// <param name="simResourceSchedule">instance of SimResourceSchedule </param>
        /// <returns></returns>
        public SimResourceSchedule Assign(SimResourceSchedule simResourceSchedule)
        {
            ArgumentValidator.ValidateForNotNull("simResourceSchedule", simResourceSchedule);
            // Copies the definition and resolved times but leaves this instance's Identity as it
            // is.
            this.ActualEndTime = simResourceSchedule.ActualEndTime;
            this.ActualStartTime = simResourceSchedule.ActualStartTime;
            this.StartTime = simResourceSchedule.StartTime;
            this.TimeToEndInMins = simResourceSchedule.TimeToEndInMins;
            this.TimeToStartInMins = simResourceSchedule.TimeToStartInMins;
            this.UseAbsoluteTime = simResourceSchedule.UseAbsoluteTime;            
            return this;
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="simResourceSchedule">instance of SimResourceSchedule</param>
        /// <returns></returns>
        public bool Equal(SimResourceSchedule simResourceSchedule)
        {
            // Compares only the four definition fields, so two schedules resolved at different
            // times, or for different identities, still count as equal;
            // SimResourceScheduleCollection.RemoveItem relies on this.
            ArgumentValidator.ValidateForNotNull("simResourceSchedule", simResourceSchedule);
            bool isEqual = false;
            if ((this.UseAbsoluteTime == simResourceSchedule.UseAbsoluteTime) &&
                (this.StartTime == simResourceSchedule.StartTime) &&
                (this.TimeToStartInMins == simResourceSchedule.TimeToStartInMins) &&
                (this.TimeToEndInMins == simResourceSchedule.TimeToEndInMins)
                )
            {
                isEqual = true;
            }
            return isEqual;
        }

        /// <summary>
        /// Calculate the Actual Date range
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="useBusinessCalendar"></param>
        /// <param name="businessCalendar"></param>
        public void CalculateActualDateRange(System.DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            // businessCalendar must be non-null even when useBusinessCalendar is false.
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            TimeSpan timeSpan;
            // start time is in absolute time
            if (UseAbsoluteTime)
            {
                // In absolute mode the start ignores currentTime entirely.
                ActualStartTime = StartTime;
                // calc end time
                timeSpan = new TimeSpan(0, TimeToEndInMins, 0);
                if (useBusinessCalendar)
                {
                    // The length is split into day, hour and minute parts counted as working time
                    // from the start; for example, 90 minutes gives Hours 1, Minutes 30, and
                    // Seconds is always 0.
                    var scheduleEndTime = businessCalendar.GetFutureDateUsingWorkingTime(ActualStartTime, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    ActualEndTime = scheduleEndTime;
                }
                else
                {
                    ActualEndTime = (ActualStartTime + timeSpan);
                }
            }

                // relative time
            else
            {
                // calc start time
                timeSpan = new TimeSpan(0, TimeToStartInMins, 0);
                // In relative mode the start offset and the length are both whole minutes; for
                // example, currentTime 08:00 with offset 30 and length 90 gives 08:30 to 10:00
                // without the calendar.
                var timeSpan2 = new TimeSpan(0, TimeToEndInMins, 0);
                if (useBusinessCalendar)
                {
                    // With the calendar the start offset is counted in working time from
                    // currentTime.
                    var scheduleStartTime = businessCalendar.GetFutureDateUsingWorkingTime(currentTime, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    this.ActualStartTime = scheduleStartTime;
                }
                else
                {
                    this.ActualStartTime = (currentTime + timeSpan);
                }

                // The end is computed from the ActualStartTime just set, so these two steps must
                // stay in this order.
                if (useBusinessCalendar)
                {
                    var scheduleEndTime = businessCalendar.GetFutureDateUsingWorkingTime(ActualStartTime, timeSpan2.Days, timeSpan2.Hours, timeSpan2.Minutes, timeSpan2.Seconds);
                    ActualEndTime = scheduleEndTime;
                }
                else
                {
                    ActualEndTime = (ActualStartTime + timeSpan2);
                }
            }
        }

        /// <summary>
        /// indicator if current time is equal to the scheduled start time
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <returns>true if the scheduled start time is the same as the current time</returns>
        public bool IsAboutToStart(System.DateTime currentTime)
        {
            bool isAboutToStart = false;
            // Matches only on exact equality, down to the tick; if the simulation time steps past
            // ActualStartTime without landing on it, every call returns false.
            if (currentTime == ActualStartTime)
            {
                isAboutToStart = true;
            }
            return isAboutToStart;
        }

        /// <summary>
        /// SimResourceSchedule implementation foc IComparable
        /// </summary>
        /// <param name="other">SimResourceSchedule</param>
        /// <returns>integer indicating if greater than, equal or less than</returns>
        public int CompareTo(SimResourceSchedule other)
        {
            ArgumentValidator.ValidateForNotNull("other", other);
            // Orders schedules by resolved start only; schedules with equal starts compare as 0
            // whatever their other fields.
            if (this.ActualStartTime < other.ActualStartTime)
            {
                return -1;
            }
            else if (this.ActualStartTime > other.ActualStartTime)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        // Called when [de]serializing
        private void Initialize()
        {
            // Gives each schedule its own ResourceIdentity; called from the parameterless
            // constructor and before deserialization.
            this.Identity = new ResourceIdentity();
        }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        /// <param name="context">streamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors, so Identity is created here
            // before data members are read.
            this.Initialize();
        }        
    }

    /// <summary>
    /// SimResourceScheduleCollection Class
    /// </summary>
    [CollectionDataContract]
    public class SimResourceScheduleCollection : BaseCollection<SimResourceSchedule> 
    {
        /// <summary>
        /// Add schedule to the collection
        /// </summary>
        /// <param name="simResourceSchedule">SimResourceSchedule Item</param>
        public void AddItem(SimResourceSchedule simResourceSchedule)
        {
            // Adds without checking for duplicates.
            this.Add(simResourceSchedule);            
        }

        /// <summary>
        /// RemoveItem
        /// </summary>
        /// <param name="simResourceSchedule">SimResourceSchedule</param>
        /// <returns>true if item was removed; false if not</returns>
        public bool RemoveItem(SimResourceSchedule simResourceSchedule)
        {
            bool simulationDataFound = false;
            // Removes only the first schedule that matches by SimResourceSchedule.Equal, which
            // compares definition fields rather than object identity.
            for (int index = 0; (index < this.Count) && !simulationDataFound; index++)
            {
                if (this[index].Equal(simResourceSchedule))
                {
                    simulationDataFound = true;
                    this.RemoveAt(index);
                    break;
                }
            }
            return simulationDataFound;
        }


        /// <summary>
        /// Assign
        /// </summary>
        /// <param name="simResourceScheduleCollection">instance of simResourceScheduleCollection</param>
        /// <returns></returns>
        public SimResourceScheduleCollection Assign(SimResourceScheduleCollection simResourceScheduleCollection)
        {
            ArgumentValidator.ValidateForNotNull("simResourceScheduleCollection", simResourceScheduleCollection);
            // Clears and re-adds the source's schedule references; the schedules themselves are
            // not copied.
            this.Clear();

            foreach (SimResourceSchedule scheduleObj in simResourceScheduleCollection)
            {
                this.Add(scheduleObj);
            }

            return this;
        }

        /// <summary>
        /// GetNoOfMatchingSchedules
        /// </summary>
        /// <param name="simResourceSchedule">instance of simResourceSchedule</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public long GetNoOfMatchingSchedules(SimResourceSchedule simResourceSchedule)
        {
            // The count includes the argument itself if it is in this collection.
            ArgumentValidator.ValidateForNotNull("simResourceSchedule", simResourceSchedule);
            long noOfMatchingSchedules = 0;
            foreach (SimResourceSchedule scheduleObj in this)
            {
                // The mode comes from the argument's UseAbsoluteTime and applies to every element,
                // whatever each element's own flag says.
                if (simResourceSchedule.UseAbsoluteTime)
                {
                    // Rebuilding both times from their parts down to the second drops the
                    // sub-second part, so 09:15:20.400 and 09:15:20.900 count as a match.
                    var origSimResourceScheduleTime = new DateTime(simResourceSchedule.StartTime.Year,
                                                                   simResourceSchedule.StartTime.Month,
                                                                   simResourceSchedule.StartTime.Day,
                                                                   simResourceSchedule.StartTime.Hour,
                                                                   simResourceSchedule.StartTime.Minute,
                                                                   simResourceSchedule.StartTime.Second);
                    var targetSimResourceScheduleTime = new DateTime(scheduleObj.StartTime.Year,
                                                                     scheduleObj.StartTime.Month,
                                                                     scheduleObj.StartTime.Day,
                                                                     scheduleObj.StartTime.Hour,
                                                                     scheduleObj.StartTime.Minute,
                                                                     scheduleObj.StartTime.Second);
                    if (origSimResourceScheduleTime == targetSimResourceScheduleTime)
                    {
                        noOfMatchingSchedules += 1;
                    }
                }
                else
                {
                    // In relative mode only the start offsets are compared; lengths are ignored.
                    if (simResourceSchedule.TimeToStartInMins == scheduleObj.TimeToStartInMins)
                    {
                        noOfMatchingSchedules += 1;
                    }
                }                
            }
            return noOfMatchingSchedules;
        }

        /// <summary>
        /// CheckIfScheduleAboutToStart
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <param name="simResourceSchedule">instance of simResourceSchedule</param>
        /// <returns>true/false</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public bool CheckIfScheduleAboutToStart(System.DateTime currentTime, ref SimResourceSchedule simResourceSchedule )
        {            
            // The argument must be non-null even though it is only a slot for the result; it is
            // replaced only when true is returned.
            ArgumentValidator.ValidateForNotNull("simResourceSchedule", simResourceSchedule);
            // Returns the first match in collection order, so with two schedules starting at the
            // same moment the earlier-stored one wins.
            foreach (SimResourceSchedule scheduleObj in this )
            {                
                if( scheduleObj.IsAboutToStart(currentTime) )
                {
                    simResourceSchedule = scheduleObj;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetNextScheduleStartTime
        /// </summary>
        /// <param name="currentTime">currentTime</param>
        /// <param name="nextScheduleStartTime">if true nextScheduleStartTime is populated</param>
        /// <returns>bool indicating if next schedule start time was found</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public bool GetNextScheduleStartTime(System.DateTime currentTime, ref System.DateTime nextScheduleStartTime)
        {            
            // Returns the first schedule in collection order whose start is at or after
            // currentTime, including one starting exactly now; this is the earliest such start
            // only after SortByActualStartTime.
            foreach (SimResourceSchedule scheduleObj in this)
            {
                var tempNextScheduleStartTime = scheduleObj.ActualStartTime;
                if (tempNextScheduleStartTime >= currentTime)
                {
                    // When false is returned the caller's nextScheduleStartTime is left unchanged.
                    nextScheduleStartTime = tempNextScheduleStartTime;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SortByActualStartTime
        /// </summary>
        public void SortByActualStartTime()
        {
            // Sorts a copy with SimResourceSchedule.CompareTo, by ActualStartTime, and reloads
            // this collection from it, which gives GetNextScheduleStartTime its ordering.
            var sortedSimResourceScheduleCollection = new SimResourceScheduleCollection();
            sortedSimResourceScheduleCollection.AddRange(this);
            sortedSimResourceScheduleCollection.Sort();
            this.Clear();
            this.Assign(sortedSimResourceScheduleCollection);
        }
    }
    
    /// <summary>
    /// SimStringCollection Class
    /// </summary>
    [CollectionDataContract]
    public class SimStringCollection : BaseCollection<string> { }
}
