/*
 * Carries the state that a synchronous job run needs and passes along: the job, its input
 * variables, root job id, embedded-process counts, capture object, embedded processes and the
 * mappings from sub-jobs to started sub-jobs. The two-argument constructor gives the collections
 * empty instances. The parameterless one leaves them null, so readers must allow for that.
 * FindStartedSubJob resolves, from one activity-history entry, which started sub-job a node refers
 * to, and it consumes matching mappings as it goes. UpdateData copies the running counts and
 * shared collections from another instance, and IncrementEmbeddedProcessCount bumps the maximum
 * count.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using System.Collections.Concurrent;

#pragma warning disable 1591

namespace DalsaTix.Core.Model.Synchronous
{
    [DataContract]
    public class SynchronousJobInitData
    {
        /// <summary>
        /// Only this constructor creates the embedded-process collection and the sub-job mapping
        /// list, and it starts the maximum embedded count at zero.
        /// </summary>
        public SynchronousJobInitData(string rootJobId, Int16 jobEmbeddedProcessCount)
        {
            this.RootJobId = rootJobId;
            this.JobEmbeddedProcessCount = jobEmbeddedProcessCount;
            this.EmbeddedProcessCollection = new EmbeddedProcessCollection();
            this.SubJobMappings = new List<SubJobMapping>();
            this.MaxEmbeddedProcessCount = 0;
            this.CloudOCRMode = CloudOCRMode.None;
        }

        /// <summary>
        /// Collections stay null here, and FindStartedSubJob's null check on SubJobMappings covers
        /// that case.
        /// </summary>
        public SynchronousJobInitData()
        {
            this.ChildProcess = false;
            this.CloudOCRMode = CloudOCRMode.None;
        }

        [DataMember]
        public DateTime? SyncProcessingTimeoutTime { get; set; }

        [DataMember]
        public Job SyncJob { get; set; }

        [DataMember]
        public VariableCollection InputVariables { get; set; }

        [DataMember]
        public ResourceIdentity ResourceId { get; set; }

        [DataMember]
        public SyncType SyncType { get; set; }

        [DataMember]
        public bool ArchiveJob { get; set; }

        [DataMember]
        public bool ChildProcess { get; set; }

        [DataMember]
        public string RootJobId { get; set; }

        [DataMember]
        public Int16 JobEmbeddedProcessCount { get; set; }

        [DataMember]
        public CaptureObject InMemoryCaptureObject { get; set; }

        [DataMember]
        public EmbeddedProcessCollection EmbeddedProcessCollection { get; set; }

        [DataMember]
        public List<SubJobMapping> SubJobMappings { get; set; }

        [DataMember]
        public Int16 MaxEmbeddedProcessCount { get; set; }

        [DataMember]
        public Int16 ParentEmbeddedProcessCount { get; set; }

        [DataMember]
        public BusinessRuleLoggingData BusinessRuleLoggingData { get; set; }

        [DataMember]
        public bool IsWarmUpJob { get; set; }

        [DataMember]
        public CloudOCRMode CloudOCRMode { get; set; }

        [DataMember]
        public bool IsNodeExecInTestDebug { get; set; }

        /// <summary>
        /// Always returns a new mapping, empty when nothing matches, and never null. A non-null
        /// history must have a non-null NodeIdentity. For a CreateSubJobActivity node, it takes the
        /// first unprocessed mapping whose SubJobId equals the history's SubJobId and marks it
        /// processed. A repeat call therefore moves on to the next unprocessed match. Example:
        /// mappings [{S, processed}, {S, started T}], history JobId J and SubJobId S. The first
        /// mapping is skipped, the second is marked processed, and the result is StartedSubJobId T
        /// with SubJobId S. For other node types, only SubJobId is copied, and only when it differs
        /// from the history's JobId.
        /// </summary>
        public SubJobMapping FindStartedSubJob(JobActivityHistory history)
        {
            var subJobMap = new SubJobMapping();

            if (history != null)
            {
                if (history.NodeIdentity.NodeType == NodeType.CreateSubJobActivity)
                {
                    if (SubJobMappings != null && SubJobMappings.Count > 0 && !string.IsNullOrEmpty(history.SubJobId))
                    {
                        foreach (var sm in SubJobMappings)
                        {
                            if (sm.SubJobId == history.SubJobId && !sm.Processed)
                            {
                                // This flag is written on the shared mapping object in
                                // SubJobMappings, not on the returned copy, so the consumption
                                // persists for later calls.
                                sm.Processed = true;
                                subJobMap.StartedSubJobId = sm.StartedSubJobId;

                                // SubJobId is left unset when the sub-job id equals the history's
                                // own job id.
                                if (history.JobId != sm.SubJobId)
                                {
                                    subJobMap.SubJobId = sm.SubJobId;
                                }

                                break;
                            }
                        }
                    }
                }
                else if (history.JobId != history.SubJobId)
                {
                    subJobMap.SubJobId = history.SubJobId;
                }
            }

            return subJobMap;
        }

        /// <summary>
        /// Ignores a null argument. Assigns references, so afterwards both instances share the same
        /// capture object, embedded-process collection and mapping list. Processed flags set
        /// through one are therefore seen through the other. RootJobId, SyncJob, InputVariables and
        /// the other settings are not copied.
        /// </summary>
        public void UpdateData(SynchronousJobInitData initData)
        {
            if (initData != null)
            {
                this.JobEmbeddedProcessCount = initData.JobEmbeddedProcessCount;
                this.InMemoryCaptureObject = initData.InMemoryCaptureObject;
                this.EmbeddedProcessCollection = initData.EmbeddedProcessCollection;
                this.SubJobMappings = initData.SubJobMappings;
                this.MaxEmbeddedProcessCount = initData.MaxEmbeddedProcessCount;
                this.ParentEmbeddedProcessCount = initData.ParentEmbeddedProcessCount;
            }
        }

        /// <summary>
        /// Int16 arithmetic here wraps from 32767 to -32768 in the default unchecked context. The
        /// read-modify-write is not atomic.
        /// </summary>
        public void IncrementEmbeddedProcessCount()
        {
            this.MaxEmbeddedProcessCount++;
        }
    }
}
