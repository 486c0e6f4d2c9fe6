namespace DalsaTix.Core.Model.Monitor
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.BusinessCalendars;

    /// <summary>
    /// Monitor runtime settings
    /// </summary>
    [DataContract]
    public class MonitorRuntimeSettings
    {
        /// <summary>
        /// Initializes a new instance of the MonitorRuntimeSettings class.
        /// </summary>
        public MonitorRuntimeSettings()
        {
            // BatchSize is a short, so the default of 10000 fits, but any value above 32767 cannot
            // be stored. This is the only default set; the times, counts and WaitTime start at
            // their type defaults of zero.
            BatchSize = 10000;
        }

        /// <summary>
        /// Gets or sets the current monitor time
        /// </summary>
        [DataMember]
        public DateTime CurrentMonitorTime { get; set; }

        /// <summary>
        /// Gets or sets the previous monitor time
        /// </summary>
        [DataMember]
        public DateTime PreviousMonitorTime { get; set; }

        /// <summary>
        /// Gets or sets the simulation id.
        /// </summary>
        [DataMember]
        public string SimulationId { get; set; }

        /// <summary>
        /// Gets or sets whether use business calendar for simulation.
        /// </summary>
        [DataMember]
        public bool UseBusinessCalendarForSimulation { get; set; }

        /// <summary>
        /// Gets or sets the simulation start time.
        /// </summary>
        [DataMember]
        public DateTime SimulationStartTime { get; set; }

        /// <summary>
        /// Gets or sets the monitor time in seconds
        /// </summary>
        [DataMember]
        public int MonitorTimeInSecs { get; set; }

        /// <summary>
        /// Gets or sets the resource idle time in seconds
        /// </summary>
        [DataMember]
        public int ResourceIdleTimeInSecs { get; set; }

        /// <summary>
        /// Gets or sets the raise priority time in hours.
        /// </summary>
        [DataMember]
        public int RaisePriorityTimeInHours { get; set; }

        /// <summary>
        /// Gets or sets the Business Calendar in use
        /// </summary>
        [DataMember]
        public BusinessCalendar BusinessCalendar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use the Business Calendar
        /// </summary>
        [DataMember]
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        /// Gets or sets the TimeSpan to wait between processing loops.
        /// </summary>
        [DataMember]
        public TimeSpan WaitTime { get; set; }

        /// <summary>
        /// Gets or sets the job selection batch size. This determines the number of jobs
        /// to be returned by the job selection sql.
        /// </summary>
        [DataMember]
        public short BatchSize { get; set; }
    }
}
