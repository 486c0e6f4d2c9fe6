/*
 * Per-skin overrides for business-process settings: expected cost, duration, RAG SLA thresholds,
 * owner and thread pool, each paired with a string flag marking it as modified. Three methods copy
 * the flagged overrides onto a process summary and job, a process data object, or a process
 * summary alone. Each override is applied only when its flag reads as "True" and its value is
 * present. Initialize supplies empty defaults, both on construction and before deserialization, so
 * members missing from the payload are not left null.
 */
namespace DalsaTix.Core.Model.Skins
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Triggers;
    using Newtonsoft.Json;

    [DataContract]
    public class SkinPropertyDataEntity
    {
        public SkinPropertyDataEntity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Each string ending in Modified acts as a flag. A section is applied only when the flag
        /// equals Boolean.TrueString ignoring case, so "true" and "TRUE" pass, while null, "", "1"
        /// and "yes" leave the target untouched.
        /// </summary>
        [DataMember]
        public string DurationEntityModified { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Bp", Justification = "Porting as is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "BpEscalationEntityModified is a technology platform")]
        public string BpEscalationEntityModified { get; set; }

        [DataMember]
        public string ExpectedCostModified { get; set; }

        [DataMember]
        public string RagSettingModified { get; set; }

        [DataMember]
        public string ProcessOwnerModified { get; set; }

        /// <summary>
        /// Nullable, so a flagged cost override with no value is skipped rather than written as
        /// zero.
        /// </summary>
        [DataMember]
        public double? ExpectedCost { get; set; }

        [DataMember]
        public Duration DurationEntity { get; set; }

        [DataMember]
        public TriggerCollection BusinessProcessEscalationEntity { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        public RAGEntity RAG { get; set; }

        [DataMember]
        public ResourceRefEntity ProcessOwner { get; set; }

        [DataMember]
        public string ThreadPoolModified { get; set; }

        [DataMember]
        public short? ThreadPool { get; set; }

        /// <summary>
        /// A real bool, unlike the string flags above; none of the three override methods reads it.
        /// </summary>
        [DataMember]
        public bool ClassificationGroupModified { get; set; }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Overrides the ProcessSummary and Job properties.
        /// </summary>
        /// <param name="processSummary">Process summary</param>
        /// <param name="job">Job</param>
        public void SetOverriddenJobProperties(ProcessSummary processSummary, Job job)
        {
            // Both targets are required up front, because the blocks below write to them without
            // further null checks.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("job", job);

            if (!string.IsNullOrEmpty(this.ExpectedCostModified) && string.Compare(this.ExpectedCostModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ExpectedCost.HasValue)
                {
                    processSummary.ExpectedCost = (double)this.ExpectedCost.Value;
                    // The explicit double-to-decimal conversion throws OverflowException for NaN,
                    // infinity or values beyond the decimal range, so an extreme cost fails here
                    // after processSummary has already been changed.
                    job.ExpectedCost = (decimal)processSummary.ExpectedCost;
                }
            }

            if (!string.IsNullOrEmpty(this.DurationEntityModified) && string.Compare(this.DurationEntityModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.DurationEntity != null)
                {
                    processSummary.ExpectedDuration = this.DurationEntity;
                    // The job keeps duration as a plain second count derived from the Duration
                    // object, while the summary keeps the object itself.
                    job.ExpectedDurationInSeconds = Duration.ConvertIntoSeconds(processSummary.ExpectedDuration);
                }
            }

            // This block must stay after the duration block, because the finish time below is
            // computed from processSummary.ExpectedDuration, which that block may just have
            // replaced.
            if (!string.IsNullOrEmpty(this.RagSettingModified) && string.Compare(this.RagSettingModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.RAG != null)
                {
                    // Assumes processSummary.Rag is non-null; only the four thresholds are copied,
                    // not the whole RAG object.
                    processSummary.Rag.SlaStatus2Threshold = this.RAG.SLAStatus2Threshold;
                    processSummary.Rag.SlaStatus3Threshold = this.RAG.SLAStatus3Threshold;
                    processSummary.Rag.SlaStatus4Threshold = this.RAG.SLAStatus4Threshold;
                    processSummary.Rag.SlaStatus5Threshold = this.RAG.SLAStatus5Threshold;

                    // TimeSpan(days, hours, minutes, seconds) with only seconds set. For example,
                    // a start of 09:00 and a duration of 3600 seconds gives an expected finish of
                    // 10:00; FinishTime gets the same value, and SetSlaDates recomputes SLA dates
                    // from it.
                    TimeSpan offset = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(processSummary.ExpectedDuration));
                    job.ExpFinishTime = job.StartTime + offset;
                    job.FinishTime = job.ExpFinishTime;
                    job.SetSlaDates(job.ExpFinishTime, processSummary);
                }
            }

            // The job's finish and SLA dates are recalculated only when the RAG override applies,
            // not when just the duration changes.
            if (!string.IsNullOrEmpty(this.ProcessOwnerModified) && string.Compare(this.ProcessOwnerModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ProcessOwner != null)
                {
                    processSummary.OwnerId = this.ProcessOwner.ID;
                    // Assumes job.JobOwner already exists; only its Id is replaced, so the job and
                    // summary end with the same owner id.
                    job.JobOwner.Id = processSummary.OwnerId;
                }
            }
        }

        /// <summary>
        /// Overrides the process data properties.
        /// </summary>
        /// <param name="processData">Process data object</param>
        public void GetOverriddenProcessProperties(ProcessData processData)
        {
            // Applies the same cost, duration, RAG and owner rules as SetOverriddenJobProperties
            // to a ProcessData, with no job or SLA dates involved, and adds the thread-pool
            // override.
            ArgumentValidator.ValidateForNotNull("processData", processData);

            if (!string.IsNullOrEmpty(this.ExpectedCostModified) && string.Compare(this.ExpectedCostModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ExpectedCost.HasValue)
                {
                    processData.ExpectedCost = (double)this.ExpectedCost.Value;
                }
            }

            if (!string.IsNullOrEmpty(this.DurationEntityModified) && string.Compare(this.DurationEntityModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.DurationEntity != null)
                {
                    processData.ExpectedDuration = this.DurationEntity;
                }
            }

            if (!string.IsNullOrEmpty(this.RagSettingModified) && string.Compare(this.RagSettingModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.RAG != null)
                {
                    // Requires processData.Rag to be non-null.
                    processData.Rag.SlaStatus2Threshold = this.RAG.SLAStatus2Threshold;
                    processData.Rag.SlaStatus3Threshold = this.RAG.SLAStatus3Threshold;
                    processData.Rag.SlaStatus4Threshold = this.RAG.SLAStatus4Threshold;
                    processData.Rag.SlaStatus5Threshold = this.RAG.SLAStatus5Threshold;
                }
            }

            if (!string.IsNullOrEmpty(this.ProcessOwnerModified) && string.Compare(this.ProcessOwnerModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ProcessOwner != null)
                {
                    // The owner goes onto the nested ProcessSummary, so processData.ProcessSummary
                    // must be non-null when this flag is set.
                    processData.ProcessSummary.OwnerId = this.ProcessOwner.ID;
                }
            }

            if (!string.IsNullOrEmpty(this.ThreadPoolModified) && string.Compare(this.ThreadPoolModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ThreadPool.HasValue)
                {
                    // A new identity object wraps the short id, replacing any thread pool
                    // reference processData had before.
                    processData.ThreadPool = new ThreadPoolIdentity() { Id = this.ThreadPool.Value };
                }
            }
        }

        /// <summary>
        /// Overrides the ProcessSummary properties.
        /// </summary>
        /// <param name="processSummary">Process summary</param>
        public void GetOverriddenProcessProperties(ProcessSummary processSummary)
        {
            // Same four overrides as the job variant, restricted to the summary; no thread pool,
            // job or date changes.
            ArgumentValidator.ValidateForNotNull("processData", processSummary);

            if (!string.IsNullOrEmpty(this.ExpectedCostModified) && string.Compare(this.ExpectedCostModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ExpectedCost.HasValue)
                {
                    processSummary.ExpectedCost = (double)this.ExpectedCost.Value;
                }
            }

            if (!string.IsNullOrEmpty(this.DurationEntityModified) && string.Compare(this.DurationEntityModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.DurationEntity != null)
                {
                    processSummary.ExpectedDuration = this.DurationEntity;
                }
            }

            if (!string.IsNullOrEmpty(this.RagSettingModified) && string.Compare(this.RagSettingModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.RAG != null)
                {
                    processSummary.Rag.SlaStatus2Threshold = this.RAG.SLAStatus2Threshold;
                    processSummary.Rag.SlaStatus3Threshold = this.RAG.SLAStatus3Threshold;
                    processSummary.Rag.SlaStatus4Threshold = this.RAG.SLAStatus4Threshold;
                    processSummary.Rag.SlaStatus5Threshold = this.RAG.SLAStatus5Threshold;
                }
            }

            if (!string.IsNullOrEmpty(this.ProcessOwnerModified) && string.Compare(this.ProcessOwnerModified, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ProcessOwner != null)
                {
                    processSummary.OwnerId = this.ProcessOwner.ID;
                }
            }
        }

        /// <summary>
        /// Every reference member except ExpectedCost starts as an empty object, so a flagged
        /// duration, RAG or owner override passes its null check even when no value was supplied,
        /// and then copies default data onto the target.
        /// </summary>
        private void Initialize()
        {
            this.ExpectedCost = null;
            this.DurationEntity = new Duration();
            this.BusinessProcessEscalationEntity = new TriggerCollection();
            this.RAG = new RAGEntity();
            this.ProcessOwner = new ResourceRefEntity();
            this.ClassificationGroup = new ClassificationGroupIdentity();
        }

        /// <summary>
        /// The serializer skips the constructor; re-running Initialize here gives members absent
        /// from the payload the same defaults as a newly built object.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }        
    }
}
