using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Contains a summary of workspace activities and a roll-up of all aspects, i.e., all [human] activities, jobs, credits, and debits
    /// </summary>
    [DataContract]
    public class WorkSummary
    {
        public WorkSummary()
        {
        }

        /// <summary>
        /// The XML doc comments below follow the attribute, so the compiler does not attach them to
        /// the properties.
        /// </summary>
        [DataMember]
        /// <summary>
        /// The amount of time that activities have been available for processing
        /// </summary>
        public TimePeriod WorkingTime { get; set; }

        /// <summary>
        /// Worked example: activities running 09:00–10:00 and 13:00–13:30 give a debit of 1.5
        /// hours.
        /// </summary>
        [DataMember]
        /// <summary>
        /// The total work completed by all Users 
        /// Summation of difference b/w Actual End date and Actual Start date for completed activites
        /// </summary>
        public TimePeriod Debits { get; set; }

        /// <summary>
        /// Credits and Debits are separate values; nothing here keeps them in sync with
        /// WorkingTime.
        /// </summary>
        [DataMember]
        /// <summary>
        /// The total work remaining by all Users
        /// Summation of difference b/w Estimated End date and today for completed activites
        /// </summary>
        public TimePeriod Credits { get; set; }

        /// <summary>
        /// The individual counts are kept separate from the combined ones. A consumer should not
        /// add them together without knowing whether combined includes individual.
        /// </summary>
        [DataMember]
        /// <summary>
        /// The total number of individually routed pending tasks
        /// </summary>
        public int IndividualActivitiesPending { get; set; }

        [DataMember]
        /// <summary>
        /// The total number of combined pending tasks
        /// </summary>
        public int CombinedActivitiesPending { get; set; }

        [DataMember]
        /// <summary>
        /// Total number of individually routed exceptions, i.e., tasks which have run beyond their estimated end dates
        /// </summary>
        public int IndividualActivitiesOverdue { get; set; }

        [DataMember]
        /// <summary>
        /// Total number of combined exceptions, i.e., tasks which have run beyond their estimated end dates
        /// </summary>
        public int CombinedActivitiesOverdue { get; set; }

        [DataMember]
        /// <summary>
        /// The amount of individually routed remaining work
        /// </summary>
        public TimePeriod IndividualWorkload { get; set; }

        [DataMember]
        /// <summary>
        /// The amount of combined remaining work
        /// </summary>
        public TimePeriod CombinedWorkload { get; set; }

        [DataMember]
        /// <summary>
        /// The number of jobs which are in active states
        /// </summary>
        public int JobsPending { get; set; }

        [DataMember]
        /// <summary>
        /// The number of jobs which have run beyond their estimated end dates
        /// </summary>
        public int JobsOverdue { get; set; }

        [DataMember]
        /// <summary>
        /// The number of jobs created during the specified filtered period
        /// </summary>
        public int JobsCreated { get; set; }

        [DataMember]
        /// <summary>
        /// The number of activities which completed during the specified filtered period
        /// </summary>
        public int ActivitiesCompleted { get; set; }

        /// <summary>
        /// This holds an average, not a total, unlike Debits and Credits.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Average time spent on an activity (including grouping)
        /// </summary>
        public TimePeriod TimeSpentOnActivities { get; set; }

        [DataMember]
        /// <summary>
        /// Total alerts pending
        /// </summary>
        public int AlertsPending { get; set; }

        /// <summary>
        /// This has no defaults; unset counts read as 0 and unset TimePeriod members read as null.
        /// </summary>
        [DataMember]
        public int UnreadNotes { get; set; }
    }
}
