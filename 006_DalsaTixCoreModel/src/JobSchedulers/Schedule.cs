/*
 * Represents a stored schedule as a data contract. It has the members of an updated schedule plus
 * a business process name, a last-modified date and a locking resource. Initialize fills
 * InitParameters and ScheduleSettings with new instances, and both the constructor and the
 * deserializing hook call it. PopulateScheduleFromJobSchedule then overwrites every property from
 * a JobSchedule. Along the way it converts the job schedule's identity into a ScheduleIdentity, so
 * a Schedule can be built from a JobSchedule by constructing it and then calling that method.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class Schedule
    {
        #region Constructors

        public Schedule()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public ScheduleIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string BusinessProcessId { get; set; }

        [DataMember]
        public string BusinessProcessName { get; set; }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public long TimeSpanInMins { get; set; }

        [DataMember]
        public short NoOfOccurs { get; set; }

        [DataMember]
        public short NoOfJobsToCreate { get; set; }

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
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public ScheduleSettings ScheduleSettings { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Every one of the twenty-one properties is assigned, so nothing set earlier survives the
        /// call, including the collections created by Initialize. If the source's InitParameters or
        /// ScheduleSettings is null, the result holds null there too.
        /// </summary>
        public void PopulateScheduleFromJobSchedule(JobSchedule jobSchedule)
        {
            // Both values are handed to ArgumentValidator before any property is written, and the
            // identity is checked because it is dereferenced by the conversion just below.
            ArgumentValidator.ValidateForNotNull("JobSchedule", jobSchedule);
            ArgumentValidator.ValidateForNotNull("JobScheduleIdentity", jobSchedule.Identity);

            // A new ScheduleIdentity is built rather than assigning jobSchedule.Identity, because
            // the two identity types differ and the conversion is done by ScheduleIdentity itself.
            ScheduleIdentity scheduleIdentity = new ScheduleIdentity();

            scheduleIdentity.PopulateScheduleIdentityFromJobScheduleIdentity(jobSchedule.Identity);
            this.Identity = scheduleIdentity;
            this.Category = jobSchedule.Category;
            this.BusinessProcessId = jobSchedule.BusinessProcessId;
            this.BusinessProcessName = jobSchedule.BusinessProcessName;
            this.TimeSpanInMins = jobSchedule.TimeSpanInMins;
            this.NoOfOccurs = jobSchedule.NoOfOccurs;
            this.NoOfJobsToCreate = jobSchedule.NoOfJobsToCreate;
            this.UseStartByDate = jobSchedule.UseStartByDate;
            this.StartByDate = jobSchedule.StartByDate;
            this.UseEndByDate = jobSchedule.UseEndByDate;
            this.EndByDate = jobSchedule.EndByDate;
            // These reference-typed members are assigned directly from the source; no new instance
            // is created here, unlike in Initialize.
            this.InitParameters = jobSchedule.InitParameters;
            this.Monthly = jobSchedule.Monthly;
            this.UseWeekdays = jobSchedule.UseWeekdays;
            this.DaysOfWeek = jobSchedule.DaysOfWeek;
            this.OneActiveAtTime = jobSchedule.OneActiveAtTime;
            this.ScheduleActive = jobSchedule.ScheduleActive;
            this.UseBusinessCalendar = jobSchedule.UseBusinessCalendar;
            this.LastModifiedDate = jobSchedule.LastModifiedDate;
            this.LockedBy = jobSchedule.LockedBy;
            this.ScheduleSettings = jobSchedule.ScheduleSettings;

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Provides non-null InitParameters and ScheduleSettings for a schedule that is constructed
        /// or deserialized without them. PopulateScheduleFromJobSchedule replaces both.
        /// </summary>
        private void Initialize()
        {
            InitParameters = new VariableCollection();

            ScheduleSettings = new ScheduleSettings();
        }

        /// <summary>
        /// This runs before deserialized members are applied, because the serializer skips the
        /// constructor.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
