/*
 * Models one simulated resource: its identity, productivity, current status code, the times that
 * status started and is due to complete, and running totals of minutes spent in each status.
 * DetermineStatusCompletedTime stretches or shrinks a task duration by productivity and turns it
 * into a finish time, using either plain clock arithmetic or a business calendar's working time.
 * UpdateStatus is called at each status change. It charges the minutes since StatusStartedTime to
 * the total of the status being left, logs the change, and then records the new status and its
 * start and completion times. Only status codes 0, 1, 2 and 4 have a total and a name. The
 * parameterless constructor and deserialization both set the same defaults through Initialize.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// SimResource Class
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types",
                     Justification = "only need CompareTo")]
    public class SimResource : IComparable<SimResource> 
    {
        /// <summary>
        /// Schedules belonging to this resource; SimResourceCollection moves the resource into
        /// status 4 when one of them starts exactly at the current simulation time.
        /// </summary>
        private SimResourceScheduleCollection simResourceScheduleCollection;
        private ResourceIdentity identity;
        private string userId;
        /// <summary>
        /// Percentage of nominal speed, defaulting to 100; DetermineStatusCompletedTime divides
        /// task durations by Productivity/100, so lower values lengthen tasks and higher values
        /// shorten them.
        /// </summary>
        private short productivity;
        private DateTime statusCompletedTime;
        private DateTime statusStartedTime;
        /// <summary>
        /// Status code: 0 Creation, 1 Busy, 2 InActive, 4 Scheduled, as named by
        /// ConvertStatusToString; other values are stored but get no time total and an empty name.
        /// </summary>
        private short status;
        /// <summary>
        /// The four TimeSpent fields are totals in whole minutes; UpdateStatus adds to the one
        /// matching the status being left, and SimResourceCollection.CalculateResourceResults reads
        /// them.
        /// </summary>
        private long timeSpentInactive;
        private long timeSpentScheduled;
        private long timeSpentCreation;
        private long timeSpentBusy;
        private string processId;
        private double processVersion;
        private string jobId;
        private short epc;
        private short activityNodeId;
        private short simResourceType;

        /// <summary>
        /// Constructor
        /// </summary>
        public SimResource()
        { 
            // The same Initialize runs from OnDeserializing, so new and deserialized instances
            // start from identical defaults.
            this.Initialize();
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="simResource"></param>
        public SimResource(SimResource simResource) : this()
        {
            // The chained this() call runs Initialize first, so Identity already holds a fresh
            // ResourceIdentity before its members are written below.
            ArgumentValidator.ValidateForNotNull("simResource", simResource);
            this.ActivityNodeId = simResource.ActivityNodeId;
            this.ProcessId = simResource.ProcessId;
            this.ProcessVersion = simResource.ProcessVersion;
            this.Productivity = simResource.Productivity;
            // Identity members are copied one by one into this instance's own ResourceIdentity, so
            // the copy does not share the source's identity object.
            this.Identity.Id = simResource.Identity.Id;
            this.Identity.Name = simResource.Identity.Name;
            this.Identity.ResourceType = simResource.Identity.ResourceType;
            // This is a reference assignment: both resources then hold the same schedule
            // collection object, so adding, removing or clearing schedules through one is seen by
            // the other.
            this.SimResourceScheduleCollection = simResource.SimResourceScheduleCollection;
            this.SimResourceType = simResource.SimResourceType;
            this.Status = simResource.Status;
            this.StatusCompletedTime = simResource.StatusCompletedTime;
            this.StatusStartedTime = simResource.StatusStartedTime;
            this.TimeSpentBusy = simResource.TimeSpentBusy;
            this.TimeSpentCreation = simResource.TimeSpentCreation;
            this.TimeSpentInactive = simResource.TimeSpentInactive;
            this.TimeSpentScheduled = simResource.TimeSpentScheduled;
            this.UserId = simResource.UserId;
        }

        // Called when [de]serializing
        private void Initialize()
        {
            // Creates the owned objects and default values that the properties and UpdateStatus
            // rely on; StatusStartedTime is not set, so on a new instance it stays at
            // DateTime.MinValue until a caller sets it.
            this.Identity = new ResourceIdentity();
            this.SimResourceScheduleCollection = new SimResourceScheduleCollection();
            // Starting in status 2 means the first UpdateStatus call charges the elapsed minutes
            // to TimeSpentInactive.
            this.Status = 2; // InActive
            this.productivity = 100;
            // Defaults to the wall clock, not to any simulation time; callers working in
            // simulation time overwrite it through UpdateStatus.
            this.StatusCompletedTime = DateTime.Now;
            this.TimeSpentInactive = 0;
            this.TimeSpentScheduled = 0;
            this.TimeSpentCreation = 0;
            this.TimeSpentBusy = 0;
            // New resources count as workers unless a copy, Assign or deserialized data sets
            // another type.
            this.Identity.ResourceType = ResourceType.Worker; // default Worker
            this.EPC = 0;
            this.SimResourceType = 0;
            this.SimResourceScheduleCollection = new SimResourceScheduleCollection();
        }

        /// <summary>
        /// SimResource
        /// </summary>
        [DataMember]
        public SimResourceScheduleCollection SimResourceScheduleCollection
        {
            get { return this.simResourceScheduleCollection; }
            set { this.simResourceScheduleCollection = value; }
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
        /// User Id
        /// </summary>
        [DataMember]
        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        /// <summary>
        /// Productivity
        /// </summary>
        [DataMember]
        public short Productivity
        {
            get { return this.productivity; }
            set { this.productivity = value; }
        }

        /// <summary>
        /// StatusCompletedTime
        /// </summary>
        [DataMember]
        public DateTime StatusCompletedTime
        {
            get { return this.statusCompletedTime; }
            set { this.statusCompletedTime = value; }
        }

        /// <summary>
        /// StatusStartedTime
        /// </summary>
        [DataMember]
        public DateTime StatusStartedTime
        {
            get { return this.statusStartedTime; }
            set { this.statusStartedTime = value; }
        }

        /// <summary>
        /// Status
        /// </summary>
        [DataMember]
        public short Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        #region BaseMetrics
        /// <summary>
        /// TimeSpentInactive
        /// </summary>
        [DataMember]
        public long TimeSpentInactive
        {
            get { return this.timeSpentInactive; }
            set { this.timeSpentInactive = value; }
        }

        /// <summary>
        /// TimeSpentScheduled
        /// </summary>
        [DataMember]
        public long TimeSpentScheduled
        {
            get { return this.timeSpentScheduled; }
            set { this.timeSpentScheduled = value; }
        }

        /// <summary>
        /// TimeSpentCreation
        /// </summary>
        [DataMember]
        public long TimeSpentCreation
        {
            get { return this.timeSpentCreation; }
            set { this.timeSpentCreation = value; }
        }

        /// <summary>
        /// TimeSpentBusy
        /// </summary>
        [DataMember]
        public long TimeSpentBusy
        {
            get { return this.timeSpentBusy; }
            set { this.timeSpentBusy = value; }
        }

        /// <summary>
        /// ProcessId
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            get { return this.processId; }
            set { this.processId = value; }
        }

        /// <summary>
        /// ProcessVersion
        /// </summary>
        [DataMember]
        public double ProcessVersion
        {
            get { return this.processVersion; }
            set { this.processVersion = value; }
        }

        /// <summary>
        /// JobId
        /// </summary>
        [DataMember]
        public string JobId
        {
            get { return this.jobId; }
            set { this.jobId = value; }
        }

        /// <summary>
        /// EPC
        /// </summary>
        [DataMember]
        public short EPC
        {
            get { return this.epc; }
            set { this.epc = value; }
        }

        /// <summary>
        /// ActivityNodeId
        /// </summary>
        [DataMember]
        public short ActivityNodeId
        {
            get { return this.activityNodeId; }
            set { this.activityNodeId = value; }
        }

        /// <summary>
        /// SimResourceType
        /// </summary>
        [DataMember]
        public short SimResourceType
        {
            get { return this.simResourceType; }
            set { this.simResourceType = value; }
        }
        #endregion

        /// <summary>
        /// Assign
        /// </summary>
        /// <param name="simResource">instance of SimResource</param>
        /// <returns></returns>
        public SimResource Assign(SimResource simResource)
        {
            // Overwrites this instance from the source and returns this for chaining; as in the
            // copy constructor, Identity members are copied into the existing identity object
            // while the schedule collection object is shared.
            ArgumentValidator.ValidateForNotNull("simResource", simResource);
            this.Productivity = simResource.Productivity;
            this.Identity.Id = simResource.Identity.Id;
            this.SimResourceScheduleCollection = simResource.SimResourceScheduleCollection;
            this.Identity.Name = simResource.Identity.Name;
            this.UserId = simResource.UserId;
            this.StatusCompletedTime = simResource.StatusCompletedTime;
            this.StatusStartedTime = simResource.StatusStartedTime;
            this.TimeSpentBusy = simResource.TimeSpentBusy;
            this.TimeSpentCreation = simResource.TimeSpentCreation;
            this.TimeSpentInactive = simResource.TimeSpentInactive;
            this.TimeSpentScheduled = simResource.TimeSpentScheduled;
            this.Identity.ResourceType = simResource.Identity.ResourceType;
            this.SimResourceType = simResource.SimResourceType;
            return this;
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="simResource">instance of SimResource</param>
        /// <returns>bool indicating if the two objects are equal</returns>
        public bool Equal(SimResource simResource)
        {
            // Two resources are equal when both Identity.Id and Productivity match; name, status
            // and times are ignored. For example, the same Id with productivity 100 and 80 is not
            // equal. SimResourceCollection.RemoveItem uses this to pick what to remove.
            ArgumentValidator.ValidateForNotNull("simResource", simResource);
            bool isEqual = false;
            if ((this.Identity.Id == simResource.Identity.Id) &&
                (this.Productivity == simResource.Productivity))
            {
                isEqual = true;
            }
            return isEqual;
        }

        /// <summary>
        /// SimResource IComparable implementation
        /// </summary>
        /// <param name="other">SimResource</param>
        /// <returns>integer indicating greater than, equal, or less than status</returns>
        public int CompareTo(SimResource other)
        {
            // Orders by Identity.Name, ignoring case by ordinal comparison, so "alpha" and "ALPHA"
            // compare as 0; string.Compare places a null name before any non-null one.
            // SimResourceCollection.SortByResourceName sorts with this.
            ArgumentValidator.ValidateForNotNull("other", other);
            return string.Compare(this.Identity.Name, other.Identity.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determine The status Completed Time
        /// </summary>
        /// <param name="durationInMins"></param>
        /// <param name="currentTime"></param>
        /// <param name="useBusinessCalendar"></param>
        /// <param name="businessCalendar"></param>
        /// <returns></returns>
        public DateTime DetermineStatusCompletedTime(long durationInMins, DateTime currentTime, bool useBusinessCalendar,
                                                     BusinessCalendar businessCalendar)
        {
            // businessCalendar must be non-null even when useBusinessCalendar is false, because
            // the check runs first in every case.
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            DateTime statusCompletedTime = DateTime.Now;
            long calculatedDurationInMins = durationInMins;
            // Productivity is turned into a ratio, so 100 gives 1.0 and 80 gives 0.8; dividing by
            // 100d keeps the division in floating point.
            double prodRatio = (double) (this.Productivity/100d);
            // A productivity of 0 would divide by zero, so in that case the duration is used
            // unchanged.
            if (prodRatio != 0)
            {
                double calculatedDuration = calculatedDurationInMins/prodRatio;
                // Adding 0.5 before truncating rounds to the nearest minute: 60 minutes at
                // productivity 80 gives 75, and 100 minutes at productivity 30 gives 333.33, which
                // becomes 333.
                calculatedDurationInMins = (long) (calculatedDuration + 0.5);
            }
            // The minute count is cast to int and split into day, hour and minute parts for the
            // calendar call; for example, 1500 minutes gives Days 1, Hours 1, Minutes 0. Seconds
            // is always 0 because only whole minutes go in.
            TimeSpan durationTimeSpan = new TimeSpan(0, (int) calculatedDurationInMins, 0);
            if (useBusinessCalendar)
            {
                // With the calendar, the duration is counted in working time from currentTime, so
                // the result can fall later than plain addition would give.
                DateTime futureTime =
                    businessCalendar.GetFutureDateUsingWorkingTime(currentTime, durationTimeSpan.Days,
                                                                   durationTimeSpan.Hours, durationTimeSpan.Minutes,
                                                                   durationTimeSpan.Seconds);
                statusCompletedTime = futureTime;
            }
            else
            {
                // Without the calendar, the finish is plain elapsed time, for example 10:00 plus
                // 75 minutes gives 11:15.
                statusCompletedTime = currentTime + durationTimeSpan;
            }
            return statusCompletedTime;
        }

        /// <summary>
        /// Update Status
        /// </summary>
        /// <param name="status">Status - Creation/Busy</param>
        /// <param name="currentTime">Current Simulation time</param>
        /// <param name="statusCompletedTime">the time the status will be completed</param>
        /// <param name="useBusinessCalendar">useBusinessCalendar</param>
        /// <param name="businessCalendar">businessCalendar</param>
        #region suppres 1303 message
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
                          MessageId =
                              "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
                          Justification = "ok")]
        #endregion
        public void UpdateStatus(short status, DateTime currentTime, DateTime statusCompletedTime,
                                 bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            // businessCalendar must be non-null whatever useBusinessCalendar says.
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);

            TimeSpan statusDurationInMins = new TimeSpan();
            if (useBusinessCalendar)
            {
                long days = 0, hours = 0, minutes = 0, seconds = 0;
                // Working time between the start of the current status and now comes back through
                // the ref parts and is rebuilt into a TimeSpan, so non-working hours are not
                // charged to any total.
                businessCalendar.GetWorkingTimeBetweenDates(StatusStartedTime, currentTime, ref days, ref hours,
                                                                  ref minutes, ref seconds);
                statusDurationInMins = new TimeSpan((int) days, (int) hours, (int) minutes, (int) seconds);
            }  
            else
            {
                // Without the calendar the charge is plain elapsed time since StatusStartedTime.
                statusDurationInMins = currentTime - this.StatusStartedTime;
            }
            // Truncates toward zero, so 45 minutes 30 seconds becomes 45 and the leftover 30
            // seconds is not carried into the next status.
            long totalMinutes = (long)statusDurationInMins.TotalMinutes;
            // this.Status still holds the status being left at this point, so the minutes go to
            // that status's total. For example, busy since 10:00 and updated at 10:45:30 adds 45
            // to TimeSpentBusy; an unknown code adds nothing.
            if (this.Status == 2)
            {
                this.TimeSpentInactive += totalMinutes;
            }
            else if (this.Status == 4)
            {
                this.TimeSpentScheduled += totalMinutes;
            }
            else if (this.Status == 0)
            {
                this.TimeSpentCreation += totalMinutes;
            }
            else if (this.Status == 1)
            {
                this.TimeSpentBusy += totalMinutes;
            }
            string logMessage = "Resource {0} status updated from {1} to {2}, Status Completed Time: {3}";
            // The message is built before Status is overwritten so that it names the old and new
            // status; ToLongTimeString formats with the current culture even though string.Format
            // uses the invariant one.
            logMessage = string.Format(CultureInfo.InvariantCulture, logMessage, this.Identity.Id,
                                       this.ConvertStatusToString(this.Status),
                                       this.ConvertStatusToString(status),
                                       statusCompletedTime.ToLongTimeString());
            Logger.LogMessage(logMessage, LogCategory.Information);
            // Recording currentTime as the new start makes the next UpdateStatus measure from this
            // change, which is why the order matters: charging must happen before these
            // assignments.
            this.Status = status;
            this.StatusStartedTime = currentTime;
            this.StatusCompletedTime = statusCompletedTime;
        }

        /// <summary>
        /// ConvertStatusToString
        /// </summary>
        /// <param name="status">status</param>
        /// <returns>String value of status</returns>
        public string ConvertStatusToString(short status)
        {
            // Codes other than 0, 1, 2 and 4 return the empty string, which is what then appears
            // in UpdateStatus log lines.
            string statusString = string.Empty;
            if (status == 2)
            {
                statusString = "InActive";
            }
            else if (status == 4)
            {
                statusString = "Scheduled";
            }
            else if (status == 0)
            {
                statusString = "Creation";
            }
            else if (status == 1)
            {
                statusString = "Busy";
            }
            return statusString;
        }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        /// <param name="context">streamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors, so this sets defaults and
            // creates Identity and the schedule collection before data members are read; members
            // missing from the data keep these defaults.
            this.Initialize();
        }
    }
}
