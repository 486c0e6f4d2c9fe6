/*
 * Describes when a simulation runs and for how long. It starts either at a fixed start time or at
 * the current time, and ends either at a fixed end time or after a number of minutes.
 * CalculateActualDateRange resolves these settings into ActualStartTime and ActualEndTime, adding
 * the duration either on the plain clock or through a BusinessCalendar's working time.
 * DetermineNextSimulationTime steps one minute ahead in the same two ways. Update and Assign
 * change only the settings, and the actual times are recomputed by CalculateActualDateRange.
 */
namespace DalsaTix.Core.Model.Simulation
{
    using Agility.Common.Validation;
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Core.Model.BusinessCalendars;
    
    
    [DataContract()]
    public class SimTimeframe
    {
        private bool _UseStartTime;
        private bool _UseEndTime;
        private System.DateTime _StartTime;
        private System.DateTime _ActualStartTime;
        private System.DateTime _EndTime;
        private System.DateTime _ActualEndTime;
        private int _DurationInMins;
        
        /// <summary>
        /// Both flags start false and the duration starts at 0. Until configured, the range
        /// therefore starts at the current time and, without a business calendar, ends at that same
        /// time.
        /// </summary>
        public SimTimeframe()
        {
            this.UseEndTime = false;
            this.UseStartTime = false;
            this.DurationInMins = 0;
        }
        
        [DataMember()]
        public bool UseStartTime
        {
            get
            {
                return this._UseStartTime;
            }
            set
            {
                this._UseStartTime = value;
            }
        }
        
        [DataMember()]
        public bool UseEndTime
        {
            get
            {
                return this._UseEndTime;
            }
            set
            {
                this._UseEndTime = value;
            }
        }
        
        [DataMember()]
        public System.DateTime StartTime
        {
            get
            {
                return this._StartTime;
            }
            set
            {
                this._StartTime = value;
            }
        }
        
        [DataMember()]
        public System.DateTime ActualStartTime
        {
            get
            {
                return this._ActualStartTime;
            }
            set
            {
                this._ActualStartTime = value;
            }
        }
        
        [DataMember()]
        public System.DateTime EndTime
        {
            get
            {
                return this._EndTime;
            }
            set
            {
                this._EndTime = value;
            }
        }
        
        [DataMember()]
        public System.DateTime ActualEndTime
        {
            get
            {
                return this._ActualEndTime;
            }
            set
            {
                this._ActualEndTime = value;
            }
        }
        
        [DataMember()]
        public int DurationInMins
        {
            get
            {
                return this._DurationInMins;
            }
            set
            {
                this._DurationInMins = value;
            }
        }
        
        /// <summary>
        /// Does not touch UseEndTime. While both UseStartTime and UseEndTime are true, EndTime
        /// stays in force and the new duration is ignored.
        /// </summary>
        public void Update(bool useStartTime, System.DateTime startTime, System.DateTime endTime, int durationInMin)
        {
            this.UseStartTime = useStartTime;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.DurationInMins = durationInMin;
        }
        
        /// <summary>
        /// Copies the five settings but not ActualStartTime or ActualEndTime. The target's resolved
        /// range stays as it was until CalculateActualDateRange runs on it.
        /// </summary>
        public SimTimeframe Assign(SimTimeframe simTimeframe)
        {
            ArgumentValidator.ValidateForNotNull("simTimeframe", simTimeframe);
            this.UseStartTime = simTimeframe.UseStartTime;
            this.UseEndTime = simTimeframe.UseEndTime;
            this.DurationInMins = simTimeframe.DurationInMins;
            this.StartTime = simTimeframe.StartTime;
            this.EndTime = simTimeframe.EndTime;
            return this;
        }
        
        /// <summary>
        /// businessCalendar is validated even when useBusinessCalendar is false, so callers must
        /// pass one either way. UseEndTime is read only when UseStartTime is true; without a fixed
        /// start, the duration always sets the end.
        /// </summary>
        public void CalculateActualDateRange(System.DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            System.TimeSpan durationFromMin;
            if (this.UseStartTime == true)
            {
                this.ActualStartTime = this.StartTime;
                if (this.UseEndTime == false)
                {
                    // The minutes become a TimeSpan so they can be split into the day, hour,
                    // minute and second parts the calendar call takes. For example, 1500 minutes
                    // gives Days 1, Hours 1, Minutes 0 and Seconds 0.
                    durationFromMin = new System.TimeSpan(0, this.DurationInMins, 0);
                    if (useBusinessCalendar == true)
                    {
                        System.DateTime endTime = businessCalendar.GetFutureDateUsingWorkingTime(this.ActualStartTime, durationFromMin.Days, durationFromMin.Hours, durationFromMin.Minutes, durationFromMin.Seconds);
                        this.ActualEndTime = endTime;
                    }
                    else
                    {
                        // Without the calendar, the duration runs on the plain clock: a 09:00
                        // start plus 90 minutes ends at 10:30 regardless of working hours.
                        this.ActualEndTime = (this.ActualStartTime + durationFromMin);
                    }
                }
                else
                {
                    // With both times fixed, EndTime is taken as given and DurationInMins is not
                    // used.
                    this.ActualEndTime = this.EndTime;
                }
            }
            else
            {
                // Without a fixed start, the range begins at the caller's currentTime rather than
                // StartTime, so the same settings resolve differently on each call.
                this.ActualStartTime = currentTime;
                durationFromMin = new System.TimeSpan(0, this.DurationInMins, 0);
                if (useBusinessCalendar == true)
                {
                    System.DateTime endTime = businessCalendar.GetFutureDateUsingWorkingTime(this.ActualStartTime, durationFromMin.Days, durationFromMin.Hours, durationFromMin.Minutes, durationFromMin.Seconds);
                    this.ActualEndTime = endTime;
                }
                else
                {
                    this.ActualEndTime = (this.ActualStartTime + durationFromMin);
                }
            }
        }
        
        public System.DateTime DetermineNextSimulationTime(System.DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            System.DateTime nextSimulationTime = System.DateTime.Now;
            // The step is a fixed one minute: passed to the calendar as 0 days, 0 hours, 1 minute
            // and 0 seconds, or added directly. Without the calendar, a currentTime of 10:59 gives
            // 11:00.
            System.TimeSpan durationFromMin = new System.TimeSpan(0, 1, 0);
            if (useBusinessCalendar == true)
            {
                nextSimulationTime = businessCalendar.GetFutureDateUsingWorkingTime(currentTime, durationFromMin.Days, durationFromMin.Hours, durationFromMin.Minutes, durationFromMin.Seconds);
            }
            else
            {
                nextSimulationTime = (currentTime + durationFromMin);
            }
            return nextSimulationTime;
        }
    }
}
