using System;
using System.Runtime.Serialization;
using System.Diagnostics;

using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// This entity contains the information that will be required by Auto Work Allocation Engine
    /// while performing automatic work allocation
    /// </summary>
    [DataContract()]
    public class AutoAllocationResource
    {
        #region Constructors
        /// <summary>
        /// Sets skill and security levels to 0 and creates an empty ResourceIdentity and an empty
        /// ProcessLevelSkills collection.
        /// </summary>
        public AutoAllocationResource()
        {
            Initialize();
        }

        /// <summary>
        /// This constructor does not call Initialize, so ProcessLevelSkills stays null here.
        /// SkillLevelInUse starts at the maximum server skill level.
        /// </summary>
        public AutoAllocationResource(ResourceIdentity resourceIdentity, short maxServerSkillLevel, short minServerSkillLevel, short securityLevel,
            int durationInMinutes, string emailId)
        {
            this.ResourceIdentity = resourceIdentity;
            this.MaxServerSkillLevel = maxServerSkillLevel;
            this.MinServerSkillLevel = minServerSkillLevel;
            this.SecurityLevel = securityLevel;
            // TimeSpan normalizes the minutes, so 90 becomes 1 hour 30 minutes. A negative count
            // gives a negative span.
            this.AvailableDuration = new TimeSpan(0, 0, durationInMinutes, 0);
            this.SkillLevelInUse = maxServerSkillLevel;
            this.EmailId = emailId;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Represents the resource identity (name and description)
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public string EmailId { get; set; }

        /// <summary>
        /// Represents the Process Level Skill for the resource.
        /// </summary>
        [DataMember]
        public ProcessLevelSkillCollection ProcessLevelSkills { get; set; }

        /// <summary>
        /// Maximum Server Skill level which this resource has
        /// </summary>
        [DataMember]
        public short MaxServerSkillLevel { get; set; }

        /// <summary>
        /// Minumum Server Skill Level which this resource has
        /// </summary>
        [DataMember]
        public short MinServerSkillLevel { get; set; }

        /// <summary>
        /// Security Level to which this resource is associated.
        /// </summary>
        [DataMember]
        public short SecurityLevel { get; set; }

        /// <summary>
        /// This represents the Skill Level in-use by this resource. While including the
        /// resource in allocation candidate resource list, this property will be set.
        /// </summary>
        [DataMember]
        public short SkillLevelInUse { get; set; }

        /// <summary>
        /// This represents the available duration of the resource which can be utilized while performing
        /// work allocation for work-items.
        /// </summary>
        [DataMember]
        public TimeSpan AvailableDuration { get; set; }

        /// <summary>
        /// This method subtracts the resource duration from available duration. the resultant
        /// value will represent the available duration for the resource which can be used to perform
        /// work allocation
        /// </summary>
        /// <param name="availableDurationToSubtract">
        /// Timespan containing the quantity of time which will be deducted from available duration
        /// </param>
        /// <returns>None</returns>
        public void SubtractFromAvailableDuration(TimeSpan availableDurationToSubtract)
        {
            // Subtraction throws OverflowException if the result is beyond the TimeSpan range.
            this.AvailableDuration = this.AvailableDuration - availableDurationToSubtract;
            TimeSpan zeroDuration = new TimeSpan(0, 0, 0, 0);
            // Clamps at zero, so 30 minutes minus 45 minutes leaves 0 and never a negative
            // duration.
            if (this.AvailableDuration < zeroDuration)
            {
                this.AvailableDuration = zeroDuration;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// AvailableDuration and EmailId are not set here, so they stay TimeSpan.Zero and null.
        /// </summary>
        private void Initialize()
        {
            this.MaxServerSkillLevel = 0;
            this.MinServerSkillLevel = 0;
            this.SecurityLevel = 0;
            this.SkillLevelInUse = 0;
            this.ResourceIdentity = new ResourceIdentity();
            this.ProcessLevelSkills = new ProcessLevelSkillCollection();
        }
        #endregion

        #region Serialization/Deserialization methods
        /// <summary>
        /// Constructors are skipped on deserialization. This sets the defaults, including the
        /// non-null collections, before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
