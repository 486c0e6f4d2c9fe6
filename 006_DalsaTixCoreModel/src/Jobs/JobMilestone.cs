/*
 * Holds one milestone of a job as a data contract: the job id, the milestone name and display
 * name, target and actual dates, a scope value and settings for timing relative to another
 * milestone. The constructors fill the identifying fields from a job identity or job id plus a
 * milestone identity or summary, and validate every argument before assigning anything. Only the
 * summary-based constructors copy Scope. Scope is kept in a backing field that Initialize resets
 * to 0, and the same reset runs before deserialization because the data contract serializer does
 * not call constructors.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Stores details related to a milestone on a job.
    /// </summary>
    [DataContract]
    public class JobMilestone
    {
        /// <summary>
        /// Backing field for Scope; it starts at 0 from the parameterless constructor, from
        /// deserialization, and from the identity-only constructor, which never assigns it.
        /// </summary>
        private short scope;

        /// <summary>
        /// Constructs a JobMilestone.
        /// </summary>
        public JobMilestone()
        {
            // Puts the object into the same starting state that OnDeserializing gives it.
            Initialize();
        }

        /// <summary>
        /// Constructs a JobMilestone with a specified job identity and milestone identity.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="milestoneIdentity">The job milestone identity.</param>
        public JobMilestone(JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity)
        {
            // Validation runs before any assignment, so a null argument fails before the object is
            // partly filled.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

            JobId = jobIdentity.Id;
            // Scope is not set here, so a milestone built this way keeps scope 0.
            Name = milestoneIdentity.Name;
        }

        /// <inheritdoc />
        public JobMilestone(JobIdentity jobIdentity, MilestoneSummary milestoneSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneSummary);

            JobId = jobIdentity.Id;
            Name = milestoneSummary.Identity.Name;
            // Copies the summary's scope, so milestones built from a summary carry its value
            // instead of 0.
            Scope = milestoneSummary.Scope;
        }

        /// <inheritdoc />
        public JobMilestone(string jobId, MilestoneSummary milestoneSummary)
        {
            // Unlike the identity-based constructors, this overload also rejects an empty job id
            // string, not just null.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneSummary);

            JobId = jobId;
            Name = milestoneSummary.Identity.Name;
            Scope = milestoneSummary.Scope;
        }

        /// <inheritdoc />
        [DataMember]
        public string JobId
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public string DisplayName
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public DateTime? TargetFinishTime
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public DateTime? ActualDate
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public DateTime LastUpdatedDateTime
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <inheritdoc />
        [DataMember]
        public short Scope
        {
            get
            {
                return scope;
            }

            set
            {
                scope = value;
            }
        }

        /// <inheritdoc />
        [DataMember]
        public int RelativeTime
        {
            get; set;
        }

        /// <inheritdoc />
        [DataMember]
        public string RelativeToMilestone
        {
            get; set;
        }

        ///<inheritdoc />
        [DataMember]
        public bool UpdateTargetDateOnRelativeCompletion
        {
            get; set;
        }

        /// <summary>
        /// Shared reset used by the constructor and by deserialization, so both paths start with
        /// scope 0.
        /// </summary>
        private void Initialize()
        {
            scope = 0;
        }

        /// <inheritdoc />
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips constructors, so this resets scope to 0 before any serialized
            // members are applied; if Scope is absent from the data, it stays 0.
            Initialize();
        }
    }
}
