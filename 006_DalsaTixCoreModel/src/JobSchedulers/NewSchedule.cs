/*
 * Describes a schedule to be created, carrying timing, recurrence, date-window, parameter and
 * settings values as a data contract with no identity of its own. Initialize creates an empty
 * InitParameters collection and a fresh ScheduleSettings, which in turn builds its own
 * DeploymentScheduleSettings. Both the constructor and the deserializing hook call it, so those
 * two members are populated whenever the payload leaves them out.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class NewSchedule
    {
        #region Constructors

        public NewSchedule()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string ScheduleName { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string BusinessProcessId { get; set; }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public long TimeSpanInMins { get; set; }

        [DataMember]
        public short NoOfOccurs { get; set; }

        [DataMember]
        public short NoOfJobsToCreate { get; set; }

        /// <summary>
        /// StartByDate is a non-nullable DateTime that reads DateTime.MinValue when unset, so this
        /// separate flag travels with it; EndByDate and UseEndByDate follow the same pattern.
        /// </summary>
        [DataMember]
        public bool UseStartByDate { get; set; }

        [DataMember]
        public DateTime StartByDate { get; set; }

        [DataMember]
        public bool UseEndByDate { get; set; }

        [DataMember]
        public DateTime EndByDate { get; set; }

        [DataMember]
        public VariableCollection InitParameters { get; set; }

        [DataMember]
        public short Monthly { get; set; }

        [DataMember]
        public bool UseWeekdays { get; set; }

        [DataMember]
        public short DaysOfWeek { get; set; }

        [DataMember]
        public bool OneActiveAtTime { get; set; }

        [DataMember]
        public bool ScheduleActive { get; set; }

        [DataMember]
        public bool UseBusinessCalendar { get; set; }

        [DataMember]
        public ScheduleSettings ScheduleSettings { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only the two reference members are created here; every other member stays at its type
        /// default, such as zero for the short counts and false for the flags.
        /// </summary>
        private void Initialize()
        {
            InitParameters = new VariableCollection();

            ScheduleSettings = new ScheduleSettings();
        }

        /// <summary>
        /// The serializer does not call the constructor, so this repeats Initialize before members
        /// are read.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
