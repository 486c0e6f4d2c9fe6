/*
 * Holds a serializable job schedule: identity, category, business process, recurrence counts,
 * optional start and end dates, weekday and monthly settings, activity flags and audit fields.
 * Instances are filled from either an UpdatedSchedule or a NewSchedule, which copy the same
 * scheduling fields but build Identity differently. Initialize supplies empty InitParameters and
 * ScheduleSettings both in the constructor and before deserialization, since the data contract
 * serializer does not run constructors.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.JobSchedulers
{    
    [DataContract]
    public class JobSchedule
    {
        public JobSchedule()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Both Populate methods replace this with a new instance.
        /// </summary>
        [DataMember]
        public JobScheduleIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string BusinessProcessId { get; set; }

        [DataMember]
        public string BusinessProcessName { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]   
        public long TimeSpanInMins { get; set; }
        
        [DataMember]
        public short NoOfOccurs { get; set; }

        [DataMember]
        public short NoOfOccursProcessed { get; set; }
        
        [DataMember]
        public short NoOfJobsToCreate { get; set; }

        [DataMember]
        public DateTime NextDueDate { get; set; }

        [DataMember]
        public bool UseStartByDate { get; set; }

        [DataMember]
        public DateTime StartByDate { get; set; }

        [DataMember]
        public bool UseEndByDate { get; set; }

        [DataMember]
        public DateTime EndByDate { get; set; }

        [DataMember]
        public DateTime SetTime { get; set; }
        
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
        public string LastModifiedUser { get; set; }

        [DataMember]
        public ScheduleSettings ScheduleSettings { get; set; }

        /// <summary>
        /// Requires the update and its Identity to be non-null, replaces Identity with a new object
        /// filled from the update's identity, then copies the scheduling fields.
        /// BusinessProcessName, NoOfOccursProcessed, NextDueDate, SetTime, LastModifiedDate,
        /// LockedBy and LastModifiedUser are not touched, so they keep whatever this instance
        /// already held.
        /// </summary>
        public void PopulateJobScheduleFromUpdatedSchedule(UpdatedSchedule updatedSchedule)
        {
            ArgumentValidator.ValidateForNotNull("UpdatedScedule", updatedSchedule);
            ArgumentValidator.ValidateForNotNull("UpdatedSceduleIdentity", updatedSchedule.Identity);
            
            // Identity is always a fresh object here, so any identity previously on this instance
            // is discarded rather than modified.
            this.Identity = new JobScheduleIdentity();
            this.Identity.PopulateJobScheduleIdentityFromScheduleIdentity(updatedSchedule.Identity);

            this.Category = updatedSchedule.Category;
            this.BusinessProcessId = updatedSchedule.BusinessProcessId;
            this.TimeSpanInMins = updatedSchedule.TimeSpanInMins;
            this.NoOfOccurs = updatedSchedule.NoOfOccurs;
            this.NoOfJobsToCreate = updatedSchedule.NoOfJobsToCreate;
            this.UseStartByDate = updatedSchedule.UseStartByDate;
            this.StartByDate = updatedSchedule.StartByDate;
            this.UseEndByDate = updatedSchedule.UseEndByDate;
            this.EndByDate = updatedSchedule.EndByDate;
            // This overwrites the empty collection created by Initialize; if the source holds
            // null, InitParameters becomes null too. ScheduleSettings below behaves the same way.
            this.InitParameters = updatedSchedule.InitParameters;
            this.Monthly = updatedSchedule.Monthly;
            this.UseWeekdays = updatedSchedule.UseWeekdays;
            this.DaysOfWeek = updatedSchedule.DaysOfWeek;
            this.OneActiveAtTime = updatedSchedule.OneActiveAtTime;
            this.ScheduleActive = updatedSchedule.ScheduleActive;
            this.UseBusinessCalendar = updatedSchedule.UseBusinessCalendar;
            this.ScheduleSettings = updatedSchedule.ScheduleSettings;
        }

        /// <summary>
        /// Only newSchedule itself is checked; its Identity is built from ScheduleName and
        /// ScheduleType alone, leaving any other identity members at their defaults. The same seven
        /// fields skipped by the update path are left unchanged here as well.
        /// </summary>
        public void PopulateJobScheduleFromNewSchedule(NewSchedule newSchedule)
        {
            ArgumentValidator.ValidateForNotNull("NewSchedule", newSchedule);

            this.Identity = new JobScheduleIdentity();
            this.Identity.Name = newSchedule.ScheduleName;
            this.Identity.ScheduleType = newSchedule.ScheduleType;

            this.Category = newSchedule.Category;
            this.BusinessProcessId = newSchedule.BusinessProcessId;
            this.TimeSpanInMins = newSchedule.TimeSpanInMins;
            this.NoOfOccurs = newSchedule.NoOfOccurs;
            this.NoOfJobsToCreate = newSchedule.NoOfJobsToCreate;
            this.UseStartByDate = newSchedule.UseStartByDate;
            this.StartByDate = newSchedule.StartByDate;
            this.UseEndByDate = newSchedule.UseEndByDate;
            this.EndByDate = newSchedule.EndByDate;
            this.InitParameters = newSchedule.InitParameters;
            this.Monthly = newSchedule.Monthly;
            this.UseWeekdays = newSchedule.UseWeekdays;
            this.DaysOfWeek = newSchedule.DaysOfWeek;
            this.OneActiveAtTime = newSchedule.OneActiveAtTime;
            this.ScheduleActive = newSchedule.ScheduleActive;
            this.UseBusinessCalendar = newSchedule.UseBusinessCalendar;
            this.ScheduleSettings = newSchedule.ScheduleSettings;
        }

        /// <summary>
        /// Gives the two object-valued members non-null starting values so callers can use them
        /// right after construction.
        /// </summary>
        private void Initialize()
        {
            this.InitParameters = new VariableCollection();
            this.ScheduleSettings = new ScheduleSettings();
        }

        /// <summary>
        /// OnDeserializing runs before any member is read, so members missing from the incoming
        /// payload keep the empty defaults from Initialize instead of staying null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
