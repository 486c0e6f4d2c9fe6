using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>Holds the overridden properties of a node.</summary>
    [DataContract]
    public class SkinNodeEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkinNodeEntity"/> class.
        /// </summary>
        public SkinNodeEntity()
        {
            // Resets the overridable values to "not set". The deserializing callback runs the same
            // reset because the constructor is skipped there.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the node ID.
        /// </summary>
        /// <value>The node ID.</value>
        [DataMember]
        public short NodeID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the node.
        /// </summary>
        /// <value>The type of the node.</value>
        [DataMember]
        public string NodeType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        /// <value>The associated file.</value>
        [DataMember]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the allocate.
        /// </summary>
        /// <value>The allocate.</value>
        [DataMember]
        public bool? Allocate { get; set; }

        /// <summary>
        /// Gets or sets the mobile friendly.
        /// </summary>
        /// <value>The mobile friendly.</value>
        [DataMember]
        public bool? MobileFriendly { get; set; }

        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        /// <value>The expected cost.</value>
        [DataMember]
        public double? ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the fixed cost.
        /// </summary>
        /// <value>The fixed cost.</value>
        [DataMember]
        public double? FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        [DataMember]
        public short? Priority { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        /// <value>The skill level.</value>
        [DataMember]
        public short? SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the security level.
        /// </summary>
        /// <value>The security level.</value>
        [DataMember]
        public short? SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the RAG.
        /// </summary>
        /// <value>The RAG.</value>
        [DataMember]
        public RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the target due date.
        /// </summary>
        /// <value>The target due date.</value>
        [DataMember]
        public Duration TargetDueDate { get; set; }

        /// <summary>
        /// Gets or sets the target duration.
        /// </summary>
        /// <value>The target duration.</value>
        [DataMember]
        public Duration TargetDuration { get; set; }

        /// <summary>
        /// Gets or sets the triggers.
        /// </summary>
        /// <value>The triggers.</value>
        [DataMember]
        public TriggerCollection ActivityTriggers { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        [DataMember]
        public ActivityResources Resources { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        [DataMember]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the process modified.
        /// </summary>
        /// <value>The process modified.</value>
        [DataMember]
        public string ProcessModified { get; set; }

        /// <summary>
        /// Gets or sets the associated file modified.
        /// </summary>
        /// <value>The associated file modified.</value>
        [DataMember]
        public string AssociatedFileModified { get; set; }

        /// <summary>
        /// Gets or sets the allocate modified.
        /// </summary>
        /// <value>The allocate modified.</value>
        [DataMember]
        public string AllocateModified { get; set; }

        /// <summary>
        /// Gets or sets the mobile friendly modified.
        /// </summary>
        /// <value>The mobile friendly modified.</value>
        [DataMember]
        public string MobileFriendlyModified { get; set; }

        /// <summary>
        /// Gets or sets the expected cost modified.
        /// </summary>
        /// <value>The expected cost modified.</value>
        [DataMember]
        public string ExpectedCostModified { get; set; }

        /// <summary>
        /// Gets or sets the fixed cost modified.
        /// </summary>
        /// <value>The fixed cost modified.</value>
        [DataMember]
        public string FixedCostModified { get; set; }

        /// <summary>
        /// Gets or sets the priority modified.
        /// </summary>
        /// <value>The priority modified.</value>
        [DataMember]
        public string PriorityModified { get; set; }

        /// <summary>
        /// Gets or sets the target due date modified.
        /// </summary>
        /// <value>The target due date modified.</value>
        [DataMember]
        public string TargetDueDateModified { get; set; }

        /// <summary>
        /// Gets or sets the target duration modified.
        /// </summary>
        /// <value>The target duration modified.</value>
        [DataMember]
        public string TargetDurationModified { get; set; }

        /// <summary>
        /// Gets or sets the RAG setting modified.
        /// </summary>
        /// <value>The RAG setting modified.</value>
        [DataMember]
        public string RagSettingModified { get; set; }

        /// <summary>
        /// Gets or sets the security level modified.
        /// </summary>
        /// <value>The security level modified.</value>
        [DataMember]
        public string SecurityLevelModified { get; set; }

        /// <summary>
        /// Gets or sets the skill level modified.
        /// </summary>
        /// <value>The skill level modified.</value>
        [DataMember]
        public string SkillLevelModified { get; set; }

        /// <summary>
        /// Gets or sets the resourcing modified.
        /// </summary>
        /// <value>The resourcing modified.</value>
        [DataMember]
        public string ResourcingModified { get; set; }
    
        /// <summary>
        /// Gets or sets the triggers modified.
        /// </summary>
        /// <value>The triggers modified.</value>
        [DataMember]
        public string TriggersModified { get; set; }

        /// <summary>
        /// Gets or sets the description modified.
        /// </summary>
        /// <value>The description modified.</value>
        [DataMember]
        public string DescriptionModified { get; set; }

        /// <summary>
        /// Gets or sets the name modified.
        /// </summary>
        [DataMember]
        public string NameModified { get; set; }

        /// <summary>
        /// Gets or sets the thread pool modified.
        /// </summary>
        /// <value>
        /// The thread pool modified.
        /// </value>
        [DataMember]
        public string ThreadPoolModified { get; set; }

        /// <summary>
        /// Gets or sets the thread pool.
        /// </summary>
        /// <value>
        /// The thread pool.
        /// </value>
        [DataMember]
        public Int16? ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets the overridden inherit classification group from process
        /// </summary>
        /// <value>
        /// The overridden inherit classification group.
        /// </value>
        [DataMember]
        public bool InheritClassificationGroupFromProcessModified { get; set; }

        /// <summary>Gets or sets the classification group.</summary>
        /// <value>The classification group level.</value>
        [DataMember]
        public ClassificationGroupLevel ClassificationGroupLevel { get; set; }
        /// <summary>Gets or sets the classification group.</summary>
        /// <value>The classification group.</value>
        [DataMember]
        public DalsaTix.Core.Model.Capture.ClassificationGroupIdentity ClassificationGroup { get; set; }
        /// <summary>
        /// Gets or sets the duration of the pending delay.
        /// </summary>
        /// <value>
        /// The duration of the pending delay.
        /// </value>

        [DataMember]
        public Duration PendingDelayDuration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [pending delay duration modified].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [pending delay duration modified]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PendingDelayDurationModified { get; set; }

        /// <summary>
        /// Gets or sets the classification group variable id.
        /// </summary>
        /// <value>
        /// The classification group variable id.
        /// </value>
        [DataMember]
        public string ClassificationGroupVarId { get; set; }
   
        /// <summary>
        /// Sets the overridden embedded node properties.
        /// </summary>
        /// <param name="epNode">The embedded process node.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ep", Justification = "Porting as is")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ok")]
        public bool SetOverriddenEmbeddedNodeProperties(EmbeddedProcessNode epNode)
        {
            ArgumentValidator.ValidateForNotNull("epNode", epNode);
            var processOverridden = false;
            if (!string.IsNullOrEmpty(ProcessModified) && string.Compare(ProcessModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The process is replaced with a new summary that carries only the identity. The
                // node's ProcessIdentity is set to the same value so the two stay in step. Process
                // is not null-checked, so a flagged override with a null Process sets both to
                // null.
                epNode.Process = new ProcessSummary();
                epNode.Process.Identity = Process;
                epNode.ProcessIdentity = Process;
                processOverridden = true;
            }

            // This is true only when ProcessModified is "true", whatever value Process holds.
            return processOverridden;
        }

        /// <summary>
        /// Sets the overridden properties.
        /// </summary>
        /// <param name="activityNode">The node.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Multiple If Statements are ok")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1003", Justification
            = "There are no issues with this code")]
        public void SetOverriddenNodeProperties(ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // Each string flag counts only when it equals "true" ignoring case, so "True" and
            // "TRUE" apply the override. Null, empty, "1" or "yes" leave the node unchanged.
            if (!string.IsNullOrEmpty(NameModified) && string.Compare(NameModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // This writes into the node's existing Identity. Unlike the value overrides below,
                // it has no null check, so a flagged null Name is copied as null.
                activityNode.Identity.Name = Name;
            }

            if (!string.IsNullOrEmpty(DescriptionModified) && string.Compare(DescriptionModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Also copied without a null check, so a flagged null Description clears the
                // node's description.
                activityNode.Description = Description;
            }

            if (!string.IsNullOrEmpty(AllocateModified) && string.Compare(AllocateModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A flagged override whose value is null leaves the node as it was. The cost,
                // priority, level, duration and thread pool overrides below follow the same rule.
                if (Allocate != null)
                {
                    activityNode.Allocate = Allocate.Value;
                    if (activityNode.Allocate)
                    {
                        // Bit 1 of RuntimeSettings mirrors Allocate and the other bits are kept.
                        // For example, settings 3 with Allocate false become 2, and settings 2
                        // with Allocate true become 3.
                        activityNode.RuntimeSettings |= 1;
                    }
                    else
                    {
                        activityNode.RuntimeSettings &= ~1;
                    }
                }
            }

            if (!string.IsNullOrEmpty(MobileFriendlyModified) && string.Compare(MobileFriendlyModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (MobileFriendly != null)
                {
                    activityNode.MobileFriendly = MobileFriendly.Value;
                    if (activityNode.MobileFriendly)
                    {
                        // Bit 2 of RuntimeSettings mirrors MobileFriendly and the other bits are
                        // kept. For example, settings 3 with MobileFriendly false become 1.
                        activityNode.RuntimeSettings |= 2;
                    }
                    else
                    {
                        activityNode.RuntimeSettings &= ~2;
                    }
                }
            }

            if (!string.IsNullOrEmpty(ExpectedCostModified) && string.Compare(ExpectedCostModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (ExpectedCost != null)
                {
                    activityNode.ExpectedCost = ExpectedCost.Value;
                }
            }

            if (!string.IsNullOrEmpty(FixedCostModified) && string.Compare(FixedCostModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (FixedCost != null)
                {
                    activityNode.FixedCost = FixedCost.Value;
                }
            }

            if (!string.IsNullOrEmpty(PriorityModified) && string.Compare(PriorityModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (Priority != null)
                {
                    activityNode.Priority = Priority.Value;
                }
            }

            if (!string.IsNullOrEmpty(SkillLevelModified) && string.Compare(SkillLevelModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (SkillLevel != null)
                {
                    activityNode.SkillLevel = SkillLevel.Value;
                }
            }

            if (!string.IsNullOrEmpty(SecurityLevelModified) && string.Compare(SecurityLevelModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (SecurityLevel != null)
                {
                    activityNode.SecurityLevel = SecurityLevel.Value;
                }
            }

            if (!string.IsNullOrEmpty(RagSettingModified) && string.Compare(RagSettingModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Only the status 2 to 5 thresholds are copied, and they go into the node's
                // existing Rag object rather than replacing it. Rag is null after Initialize, so a
                // flagged RAG override with no Rag in the payload does nothing.
                if (Rag != null)
                {
                    activityNode.Rag.SlaStatus2Threshold = Rag.SlaStatus2Threshold;
                    activityNode.Rag.SlaStatus3Threshold = Rag.SlaStatus3Threshold;
                    activityNode.Rag.SlaStatus4Threshold = Rag.SlaStatus4Threshold;
                    activityNode.Rag.SlaStatus5Threshold = Rag.SlaStatus5Threshold;
                }
            }

            if (!string.IsNullOrEmpty(TargetDueDateModified) && string.Compare(TargetDueDateModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (TargetDueDate != null)
                {
                    // The target due date override is stored as the node's LagDuration.
                    activityNode.LagDuration = TargetDueDate;
                }
            }

            // This flag is a bool, unlike the string flags used by the other overrides, so it is
            // applied when true and PendingDelayDuration is present.
            if (PendingDelayDurationModified && PendingDelayDuration != null)
            {
                activityNode.PendingDelayDuration = PendingDelayDuration;
            }

            if (!string.IsNullOrEmpty(TargetDurationModified) && string.Compare(TargetDurationModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (TargetDuration != null)
                {
                    activityNode.TargetDuration = TargetDuration;
                }
            }

            // Overridden resourcing is applied only when the node has no usable resources:
            // Resources is null, UsableResources is null, or the count is zero. If the node
            // already has at least one usable resource, the skin's resources are ignored even when
            // ResourcingModified is "true".
            if (activityNode.Resources == null || activityNode.Resources.UsableResources == null || activityNode.Resources.UsableResources.Count == 0)
            {
                if (this.IsResourcesOverridden())
                {
                    if (this.Resources != null)
                    {
                        // The checks below read the SameAsResource of the resources just assigned,
                        // so this assignment must come before them.
                        activityNode.Resources = this.Resources;
                        if (activityNode.Resources.SameAsResource != null)
                        {
                            // These same-as types all make the node reuse an earlier user.
                            // UsePreviousUser is only ever set to true here, never cleared, so a
                            // true value already on the node survives any other same-as type.
                            if (activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.JobCreator ||
                                activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.JobCreatorSupervisor ||
                                activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.Owner ||
                                activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.PreviousResource ||
                                activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.SpecificTask)
                            {
                                activityNode.UsePreviousUser = true;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(ThreadPoolModified) && string.Compare(ThreadPoolModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (ThreadPool != null)
                {
                    // The node gets a new identity carrying only the Id, which replaces whatever
                    // thread pool identity it had before.
                    activityNode.ThreadPool = new ThreadPoolIdentity() { Id = ThreadPool.Value };
                }
            }

            if (!string.IsNullOrEmpty(AssociatedFileModified) && string.Compare(AssociatedFileModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A null or empty file name never clears the node's associated file, even when the
                // override is flagged.
                if (!string.IsNullOrEmpty(AssociatedFile))
                {
                    activityNode.AssociatedFile = AssociatedFile;
                }
            }

            if (!string.IsNullOrEmpty(TriggersModified) && string.Compare(TriggersModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this.ActivityTriggers != null)
                {
                    activityNode.DueDateTriggers = this.ActivityTriggers;
                }
            }
        }

        private void Initialize()
        {
            Name = null;
            Description = null;
            AssociatedFile = null;
            Allocate = null;
            MobileFriendly = null;
            ExpectedCost = null;
            FixedCost = null;
            Priority = null;
            SkillLevel = null;
            SecurityLevel = null;
            Rag = null;
            TargetDueDate = null;
            TargetDuration = null;
            // Triggers start as an empty collection rather than null. So a skin whose payload has
            // no triggers but has TriggersModified set to "true" still passes the non-null check
            // and replaces the node's due date triggers with an empty collection.
            ActivityTriggers = new TriggerCollection();
            Resources = null;
            Process = null;
            // NodeID, the classification members and all the Modified flags are not reset here.
            // They keep their type defaults: 0, null or false.
            PendingDelayDuration = null;
        }

        /// <summary>
        /// Call back before the object is being deserialized
        /// Set all the default values of the members.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so this callback is what resets
            // members before the payload fills them. Any member missing from the payload keeps the
            // value set here, not a leftover default.
            this.Initialize();
        }


        /// <summary>
        /// Determines whether [is resources overridden].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is resources overridden]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsResourcesOverridden()
        {
            // The same "true", ignore-case rule as the other string flags. It is public so callers
            // can test for resourcing overrides on their own.
            if (!string.IsNullOrEmpty(this.ResourcingModified) && string.Compare(this.ResourcingModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }
    }
}
