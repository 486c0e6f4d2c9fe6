/*
 * Carries a milestone across the SDK data contract and maps it to and from the core Milestone.
 * ConvertToCoreModel builds a new core object, and ConvertFromCoreModel fills the current SDK
 * object. Both work member by member and hand each nested identity, duration, summary, state and
 * trigger collection to that member's own conversion. Nested members are converted only when
 * non-null, while the two booleans are always copied. ExtensionData takes no part in either
 * conversion, so it stays on the SDK side.
 */
namespace Agility.Sdk.Model.Milestones
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.Milestone"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Milestone", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Milestone : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Milestones.Milestone>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the target duration.
        /// </summary>
        [DataMember(Name = "TargetDuration", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration TargetDuration { get; set; }

        /// <summary>
        /// Gets or sets the target duration variable.
        /// </summary>
        [DataMember(Name = "TargetDurationVariable", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity TargetDurationVariable { get; set; }

        /// <summary>
        /// Gets or sets the relative.
        /// </summary>
        [DataMember(Name = "Relative", Order = 4, IsRequired = false)]
        public bool Relative { get; set; }

        /// <summary>
        /// Gets or sets the relative to milestone.
        /// </summary>
        [DataMember(Name = "RelativeToMilestone", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneSummary RelativeToMilestone { get; set; }

        /// <summary>
        /// Gets or sets the relative duration.
        /// </summary>
        [DataMember(Name = "RelativeDuration", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration RelativeDuration { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.States.StateSummary State { get; set; }

        /// <summary>
        /// Gets or sets the triggers.
        /// </summary>
        [DataMember(Name = "Triggers", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Triggers.TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Gets or sets the update target date on relative completion.
        /// </summary>
        [DataMember(Name = "UpdateTargetDateOnRelativeCompletion", Order = 9, IsRequired = false)]
        public bool UpdateTargetDateOnRelativeCompletion { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Milestones.Milestone ConvertToCoreModel()
        {
            // A new core object is built on every call, so a member whose SDK value is null keeps
            // whatever the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Milestones.Milestone();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            // TargetDuration and TargetDurationVariable are converted independently. Both can be
            // set at once, since nothing here chooses one over the other.
            if (this.TargetDuration != null)
            {
                coreModelObject.TargetDuration = this.TargetDuration.ConvertToCoreModel();
            }
            if (this.TargetDurationVariable != null)
            {
                coreModelObject.TargetDurationVariable = this.TargetDurationVariable.ConvertToCoreModel();
            }
            // Relative and UpdateTargetDateOnRelativeCompletion are plain bools and are copied
            // without a check, so false is carried just like true.
            coreModelObject.Relative = this.Relative;
            if (this.RelativeToMilestone != null)
            {
                coreModelObject.RelativeToMilestone = this.RelativeToMilestone.ConvertToCoreModel();
            }
            if (this.RelativeDuration != null)
            {
                coreModelObject.RelativeDuration = this.RelativeDuration.ConvertToCoreModel();
            }
            if (this.State != null)
            {
                coreModelObject.State = this.State.ConvertToCoreModel();
            }
            // A null SDK Triggers leaves the core member unset rather than an empty collection.
            if (this.Triggers != null)
            {
                // The core collection has to exist before ConvertCollectionToCoreModel runs,
                // because it is passed in as the target rather than returned.
                coreModelObject.Triggers = new DalsaTix.Core.Model.Triggers.TriggerCollection();
                this.Triggers.ConvertCollectionToCoreModel(coreModelObject.Triggers);
            }
            coreModelObject.UpdateTargetDateOnRelativeCompletion = this.UpdateTargetDateOnRelativeCompletion;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Milestones.Milestone coreModelObject)
        {
            // Throws through ArgumentValidator on a null argument before any member is written, so
            // a failed call leaves this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each nested member is replaced by a new SDK object built from the core value. When
            // the core value is null, the branch is skipped and the value already here is kept.
            // For example, a reused instance holding a State from an earlier call still holds it
            // after converting a core milestone whose State is null.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Milestones.MilestoneIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.TargetDuration != null)
            {
                this.TargetDuration = new Agility.Sdk.Model.Targets.Duration();
                this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);
            }
            if (coreModelObject.TargetDurationVariable != null)
            {
                this.TargetDurationVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.TargetDurationVariable.ConvertFromCoreModel(coreModelObject.TargetDurationVariable);
            }
            // Copied unconditionally, like UpdateTargetDateOnRelativeCompletion at the end, so
            // these two always match the core object after the call.
            this.Relative = coreModelObject.Relative;
            if (coreModelObject.RelativeToMilestone != null)
            {
                this.RelativeToMilestone = new Agility.Sdk.Model.Milestones.MilestoneSummary();
                this.RelativeToMilestone.ConvertFromCoreModel(coreModelObject.RelativeToMilestone);
            }
            if (coreModelObject.RelativeDuration != null)
            {
                this.RelativeDuration = new Agility.Sdk.Model.Targets.Duration();
                this.RelativeDuration.ConvertFromCoreModel(coreModelObject.RelativeDuration);
            }
            if (coreModelObject.State != null)
            {
                this.State = new Agility.Sdk.Model.States.StateSummary();
                this.State.ConvertFromCoreModel(coreModelObject.State);
            }
            // This side uses the collection's own ConvertFromCoreModel on a new SDK
            // TriggerCollection. Any earlier list object on this milestone is therefore replaced,
            // not added to.
            if (coreModelObject.Triggers != null)
            {
                this.Triggers = new Agility.Sdk.Model.Triggers.TriggerCollection();
                this.Triggers.ConvertFromCoreModel(coreModelObject.Triggers);
            }
            this.UpdateTargetDateOnRelativeCompletion = coreModelObject.UpdateTargetDateOnRelativeCompletion;
        }
    }
}
