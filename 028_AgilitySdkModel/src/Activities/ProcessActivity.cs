/*
 * Carries the settings of a process activity across the SDK service as a data contract and maps
 * them to and from the core model ProcessActivity. Plain values and strings are copied as they
 * are. Numeric codes are cast between Int16 or int and the core enumerations. Nested objects and
 * collections go through their own conversion methods. In both directions a nested member that is
 * null on the source is skipped, so the target keeps whatever it already held. ConvertToCoreModel
 * returns a new core object on each call, while ConvertFromCoreModel writes onto the instance it
 * is called on.
 */
namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ProcessActivity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ProcessActivity>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the node type.
        /// </summary>
        [DataMember(Name = "NodeType", Order = 2, IsRequired = false)]
        public Int16 NodeType { get; set; }

        /// <summary>
        /// Gets or sets the use previous user.
        /// </summary>
        [DataMember(Name = "UsePreviousUser", Order = 3, IsRequired = false)]
        public bool UsePreviousUser { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 4, IsRequired = false)]
        public short SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the security level.
        /// </summary>
        [DataMember(Name = "SecurityLevel", Order = 5, IsRequired = false)]
        public short SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the target duration.
        /// </summary>
        [DataMember(Name = "TargetDuration", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration TargetDuration { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 7, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the automatic.
        /// </summary>
        [DataMember(Name = "Automatic", Order = 8, IsRequired = false)]
        public bool Automatic { get; set; }

        /// <summary>
        /// Gets or sets the lag duration.
        /// </summary>
        [DataMember(Name = "LagDuration", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration LagDuration { get; set; }

        /// <summary>
        /// Gets or sets the fixed cost.
        /// </summary>
        [DataMember(Name = "FixedCost", Order = 10, IsRequired = false)]
        public double FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 11, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 12, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 13, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the runtime setting.
        /// </summary>
        [DataMember(Name = "RuntimeSetting", Order = 14, IsRequired = false)]
        public int RuntimeSetting { get; set; }

        /// <summary>
        /// Gets or sets the negative duration.
        /// </summary>
        [DataMember(Name = "NegativeDuration", Order = 15, IsRequired = false)]
        public bool NegativeDuration { get; set; }

        /// <summary>
        /// Gets or sets the target time varied.
        /// </summary>
        [DataMember(Name = "TargetTimeVaried", Order = 16, IsRequired = false)]
        public string TargetTimeVaried { get; set; }

        /// <summary>
        /// Gets or sets the rag.
        /// </summary>
        [DataMember(Name = "Rag", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Processes.RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the has due date triggers.
        /// </summary>
        [DataMember(Name = "HasDueDateTriggers", Order = 18, IsRequired = false)]
        public bool HasDueDateTriggers { get; set; }

        /// <summary>
        /// Gets or sets the use due date varied.
        /// </summary>
        [DataMember(Name = "UseDueDateVaried", Order = 19, IsRequired = false)]
        public bool UseDueDateVaried { get; set; }

        /// <summary>
        /// Gets or sets the precondition text.
        /// </summary>
        [DataMember(Name = "PreconditionText", Order = 20, IsRequired = false)]
        public string PreconditionText { get; set; }

        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        [DataMember(Name = "Form", Order = 21, IsRequired = false)]
        public string Form { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember(Name = "Resources", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ActivityResources Resources { get; set; }

        /// <summary>
        /// Gets or sets the thread pool.
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 23, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ThreadPoolIdentity ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets the notification.
        /// </summary>
        [DataMember(Name = "Notification", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivityNotification Notification { get; set; }

        /// <summary>
        /// Gets or sets the precondition inputs.
        /// </summary>
        [DataMember(Name = "PreconditionInputs", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.ActivityPreconditionCollection PreconditionInputs { get; set; }

        /// <summary>
        /// Gets or sets the due date triggers.
        /// </summary>
        [DataMember(Name = "DueDateTriggers", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Triggers.TriggerCollection DueDateTriggers { get; set; }

        /// <summary>
        /// Gets or sets the business events.
        /// </summary>
        [DataMember(Name = "BusinessEvents", Order = 27, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.BusinessEventCollection BusinessEvents { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 28, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 29, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 30, IsRequired = false)]
        public System.DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the use same as previous.
        /// </summary>
        [DataMember(Name = "UseSameAsPrevious", Order = 31, IsRequired = false)]
        public bool UseSameAsPrevious { get; set; }

        /// <summary>
        /// Gets or sets the append associated file.
        /// </summary>
        [DataMember(Name = "AppendAssociatedFile", Order = 32, IsRequired = false)]
        public bool AppendAssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the use same as previous type.
        /// </summary>
        [DataMember(Name = "UseSameAsPreviousType", Order = 33, IsRequired = false)]
        public bool UseSameAsPreviousType { get; set; }

        /// <summary>
        /// Gets or sets the purpose.
        /// </summary>
        [DataMember(Name = "Purpose", Order = 34, IsRequired = false)]
        public string Purpose { get; set; }

        /// <summary>
        /// Gets or sets the task id.
        /// </summary>
        [DataMember(Name = "TaskId", Order = 35, IsRequired = false)]
        public short TaskId { get; set; }

        /// <summary>
        /// Gets or sets the awaiting event.
        /// </summary>
        [DataMember(Name = "AwaitingEvent", Order = 36, IsRequired = false)]
        public bool AwaitingEvent { get; set; }

        /// <summary>
        /// Gets or sets the script.
        /// </summary>
        [DataMember(Name = "Script", Order = 37, IsRequired = false)]
        public string Script { get; set; }

        /// <summary>
        /// Gets or sets the scripting language.
        /// </summary>
        [DataMember(Name = "ScriptingLanguage", Order = 38, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.ScriptingLanguageIdentity ScriptingLanguage { get; set; }

        /// <summary>
        /// Gets or sets the preload run data exchange function.
        /// </summary>
        [DataMember(Name = "PreloadRunDataExchangeFunction", Order = 39, IsRequired = false)]
        public bool PreloadRunDataExchangeFunction { get; set; }

        /// <summary>
        /// Gets or sets the settings xml.
        /// </summary>
        [DataMember(Name = "SettingsXml", Order = 40, IsRequired = false)]
        public string SettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the pending delay duration.
        /// </summary>
        [DataMember(Name = "PendingDelayDuration", Order = 42, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration PendingDelayDuration { get; set; }

        /// <summary>
        /// Implements IExtensibleDataObject: on deserialization DataContractSerializer stores
        /// elements this contract does not know here, and on serialization it writes them back out.
        /// A payload from a wider contract therefore keeps its extra members when it passes through
        /// this type. This member is not mapped to the core model, so those extra members are lost
        /// once the object is converted.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.ProcessActivity ConvertToCoreModel()
        {
            // A fresh core object is filled member by member. Any member this method does not
            // assign keeps the value the core constructor gives it, and that includes every nested
            // member whose SDK source is null.
            var coreModelObject = new DalsaTix.Core.Model.Activities.ProcessActivity();
            // Each nested SDK object is converted only when it is present. A null Identity is not
            // passed on as an explicit null; the core Identity just stays at its starting value.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            // The Int16 code is cast straight to the core enumeration with no range check. For
            // example, a NodeType of 7 becomes (NodeType)7 whether or not the enumeration names
            // that value, so a bad code gets through this step unchanged.
            coreModelObject.NodeType = (DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType;
            coreModelObject.UsePreviousUser = this.UsePreviousUser;
            // SkillLevel and SecurityLevel are short on both sides and copied as they are, with no
            // scaling or bounds.
            coreModelObject.SkillLevel = this.SkillLevel;
            coreModelObject.SecurityLevel = this.SecurityLevel;
            // TargetDuration, LagDuration and PendingDelayDuration are all SDK Duration objects.
            // Each one is converted on its own through its own null check, so any one of them can
            // be absent while the others are set.
            if (this.TargetDuration != null)
            {
                coreModelObject.TargetDuration = this.TargetDuration.ConvertToCoreModel();
            }
            coreModelObject.Priority = this.Priority;
            coreModelObject.Automatic = this.Automatic;
            if (this.LagDuration != null)
            {
                coreModelObject.LagDuration = this.LagDuration.ConvertToCoreModel();
            }
            // Both costs are doubles copied exactly. No rounding or currency handling is done
            // here.
            coreModelObject.FixedCost = this.FixedCost;
            coreModelObject.ExpectedCost = this.ExpectedCost;
            coreModelObject.AssociatedFile = this.AssociatedFile;
            coreModelObject.Description = this.Description;
            // RuntimeSetting is carried as an int on the SDK side and cast to the core
            // ActivityRuntimeSetting enumeration. As with NodeType, the numeric value passes
            // through unchecked.
            coreModelObject.RuntimeSetting = (DalsaTix.Core.Model.Enumerations.ActivityRuntimeSetting)this.RuntimeSetting;
            coreModelObject.NegativeDuration = this.NegativeDuration;
            coreModelObject.TargetTimeVaried = this.TargetTimeVaried;
            // Rag is the only nested member taken from the Processes namespace together with
            // ThreadPool. It follows the same rule as the other nested members: it is converted
            // when present and left at the core default when null.
            if (this.Rag != null)
            {
                coreModelObject.Rag = this.Rag.ConvertToCoreModel();
            }
            coreModelObject.HasDueDateTriggers = this.HasDueDateTriggers;
            coreModelObject.UseDueDateVaried = this.UseDueDateVaried;
            coreModelObject.PreconditionText = this.PreconditionText;
            coreModelObject.Form = this.Form;
            // Resources, ThreadPool and Notification are single nested objects, so each one is
            // converted with its own ConvertToCoreModel and the result is assigned directly.
            if (this.Resources != null)
            {
                coreModelObject.Resources = this.Resources.ConvertToCoreModel();
            }
            if (this.ThreadPool != null)
            {
                coreModelObject.ThreadPool = this.ThreadPool.ConvertToCoreModel();
            }
            if (this.Notification != null)
            {
                coreModelObject.Notification = this.Notification.ConvertToCoreModel();
            }
            // Collections follow a different pattern from single objects. The empty core
            // collection is created first, and then the SDK collection copies its items into that
            // target. The target has to exist before ConvertCollectionToCoreModel is called,
            // because the call fills the collection it is given. An empty SDK collection gives an
            // empty, non-null core collection, while a null SDK collection leaves the core member
            // at its default.
            if (this.PreconditionInputs != null)
            {
                coreModelObject.PreconditionInputs = new DalsaTix.Core.Model.Nodes.ActivityPreconditionCollection();
                this.PreconditionInputs.ConvertCollectionToCoreModel(coreModelObject.PreconditionInputs);
            }
            // DueDateTriggers is converted whether or not HasDueDateTriggers is true. The flag and
            // the collection are copied independently, with no check that they agree.
            if (this.DueDateTriggers != null)
            {
                coreModelObject.DueDateTriggers = new DalsaTix.Core.Model.Triggers.TriggerCollection();
                this.DueDateTriggers.ConvertCollectionToCoreModel(coreModelObject.DueDateTriggers);
            }
            if (this.BusinessEvents != null)
            {
                coreModelObject.BusinessEvents = new DalsaTix.Core.Model.BusinessEvents.BusinessEventCollection();
                this.BusinessEvents.ConvertCollectionToCoreModel(coreModelObject.BusinessEvents);
            }
            // InputVariables and OutputVariables use the same VariableCollection type on both
            // sides. Each gets its own new core collection, so the two never share one instance.
            if (this.InputVariables != null)
            {
                coreModelObject.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }
            if (this.OutputVariables != null)
            {
                coreModelObject.OutputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }
            // CreationDate is a non-nullable DateTime. An SDK object that never had it set sends
            // DateTime.MinValue, and the value is copied without any time-zone adjustment.
            coreModelObject.CreationDate = this.CreationDate;
            coreModelObject.UseSameAsPrevious = this.UseSameAsPrevious;
            coreModelObject.AppendAssociatedFile = this.AppendAssociatedFile;
            coreModelObject.UseSameAsPreviousType = this.UseSameAsPreviousType;
            coreModelObject.Purpose = this.Purpose;
            // TaskId is a short that is copied as a number. No lookup of the task it refers to
            // happens here.
            coreModelObject.TaskId = this.TaskId;
            coreModelObject.AwaitingEvent = this.AwaitingEvent;
            coreModelObject.Script = this.Script;
            // ScriptingLanguage is a nested identity object, whereas Script is a plain string. A
            // script can therefore be copied even when its language is null and left at the core
            // default.
            if (this.ScriptingLanguage != null)
            {
                coreModelObject.ScriptingLanguage = this.ScriptingLanguage.ConvertToCoreModel();
            }
            coreModelObject.PreloadRunDataExchangeFunction = this.PreloadRunDataExchangeFunction;
            coreModelObject.SettingsXml = this.SettingsXml;
            coreModelObject.HelpText = this.HelpText;
            // PendingDelayDuration is the last nested member to be converted. It follows the same
            // null rule as TargetDuration and LagDuration.
            if (this.PendingDelayDuration != null)
            {
                coreModelObject.PendingDelayDuration = this.PendingDelayDuration.ConvertToCoreModel();
            }
            // The caller owns the returned object. Later changes to this SDK instance do not
            // update it, because every member was copied or converted at the moment of the call.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ProcessActivity coreModelObject)
        {
            // The argument check runs before anything else, so no member of this object is written
            // until the source has been checked.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null nested member on the core side is skipped instead of clearing this object's
            // member. If this instance was filled before, its earlier Identity stays in place.
            // Callers that reuse an instance should expect values to carry over from the previous
            // fill.
            if (coreModelObject.Identity != null)
            {
                // A new SDK object is created for every present nested member rather than
                // refilling the existing one. Any earlier nested instance is replaced, not changed
                // in place.
                this.Identity = new Agility.Sdk.Model.Nodes.NodeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            // The core enumeration is cast back to its numeric code, so a core NodeType of value 7
            // becomes an Int16 of 7. Together with the cast in ConvertToCoreModel, this keeps the
            // number unchanged across a round trip.
            this.NodeType = (Int16)coreModelObject.NodeType;
            this.UsePreviousUser = coreModelObject.UsePreviousUser;
            this.SkillLevel = coreModelObject.SkillLevel;
            this.SecurityLevel = coreModelObject.SecurityLevel;
            // Each Duration gets its own new SDK instance here. TargetDuration, LagDuration and
            // PendingDelayDuration never share an object after conversion, even if they did on the
            // core side.
            if (coreModelObject.TargetDuration != null)
            {
                this.TargetDuration = new Agility.Sdk.Model.Targets.Duration();
                this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);
            }
            this.Priority = coreModelObject.Priority;
            this.Automatic = coreModelObject.Automatic;
            if (coreModelObject.LagDuration != null)
            {
                this.LagDuration = new Agility.Sdk.Model.Targets.Duration();
                this.LagDuration.ConvertFromCoreModel(coreModelObject.LagDuration);
            }
            this.FixedCost = coreModelObject.FixedCost;
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.Description = coreModelObject.Description;
            // The core ActivityRuntimeSetting is cast to int, which matches the int that
            // ConvertToCoreModel casts back. The numeric value is preserved in both directions.
            this.RuntimeSetting = (int)coreModelObject.RuntimeSetting;
            this.NegativeDuration = coreModelObject.NegativeDuration;
            this.TargetTimeVaried = coreModelObject.TargetTimeVaried;
            // Rag is rebuilt through a new RagStatus that fills itself from the core value. The
            // member is replaced only when the core side has one.
            if (coreModelObject.Rag != null)
            {
                this.Rag = new Agility.Sdk.Model.Processes.RagStatus();
                this.Rag.ConvertFromCoreModel(coreModelObject.Rag);
            }
            this.HasDueDateTriggers = coreModelObject.HasDueDateTriggers;
            this.UseDueDateVaried = coreModelObject.UseDueDateVaried;
            this.PreconditionText = coreModelObject.PreconditionText;
            this.Form = coreModelObject.Form;
            // Resources, ThreadPool and Notification each become new SDK objects filled by their
            // own ConvertFromCoreModel. Null core members leave the matching members of this
            // object untouched.
            if (coreModelObject.Resources != null)
            {
                this.Resources = new Agility.Sdk.Model.Resources.ActivityResources();
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }
            if (coreModelObject.ThreadPool != null)
            {
                this.ThreadPool = new Agility.Sdk.Model.Processes.ThreadPoolIdentity();
                this.ThreadPool.ConvertFromCoreModel(coreModelObject.ThreadPool);
            }
            if (coreModelObject.Notification != null)
            {
                this.Notification = new Agility.Sdk.Model.Activities.ActivityNotification();
                this.Notification.ConvertFromCoreModel(coreModelObject.Notification);
            }
            // Collections coming from the core side work differently from the other direction. A
            // new SDK collection is created and filled by its own ConvertFromCoreModel, rather
            // than being passed to a method on the source. An empty core collection produces an
            // empty SDK collection, not null.
            if (coreModelObject.PreconditionInputs != null)
            {
                this.PreconditionInputs = new Agility.Sdk.Model.Nodes.ActivityPreconditionCollection();
                this.PreconditionInputs.ConvertFromCoreModel(coreModelObject.PreconditionInputs);
            }
            // As in the other direction, DueDateTriggers is filled without looking at
            // HasDueDateTriggers, so the two can disagree if the core object already had them out
            // of step.
            if (coreModelObject.DueDateTriggers != null)
            {
                this.DueDateTriggers = new Agility.Sdk.Model.Triggers.TriggerCollection();
                this.DueDateTriggers.ConvertFromCoreModel(coreModelObject.DueDateTriggers);
            }
            if (coreModelObject.BusinessEvents != null)
            {
                this.BusinessEvents = new Agility.Sdk.Model.BusinessEvents.BusinessEventCollection();
                this.BusinessEvents.ConvertFromCoreModel(coreModelObject.BusinessEvents);
            }
            // InputVariables and OutputVariables each get a separate new VariableCollection. A
            // change made to one after conversion does not show up in the other.
            if (coreModelObject.InputVariables != null)
            {
                this.InputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }
            if (coreModelObject.OutputVariables != null)
            {
                this.OutputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }
            // CreationDate is copied as the same DateTime value, with its Kind kept and no
            // conversion between local time and UTC.
            this.CreationDate = coreModelObject.CreationDate;
            this.UseSameAsPrevious = coreModelObject.UseSameAsPrevious;
            this.AppendAssociatedFile = coreModelObject.AppendAssociatedFile;
            this.UseSameAsPreviousType = coreModelObject.UseSameAsPreviousType;
            this.Purpose = coreModelObject.Purpose;
            this.TaskId = coreModelObject.TaskId;
            this.AwaitingEvent = coreModelObject.AwaitingEvent;
            this.Script = coreModelObject.Script;
            // ScriptingLanguage is the only nested identity converted after the collections. Like
            // the others, it is created new only when the core object supplies one.
            if (coreModelObject.ScriptingLanguage != null)
            {
                this.ScriptingLanguage = new Agility.Sdk.Model.Nodes.ScriptingLanguageIdentity();
                this.ScriptingLanguage.ConvertFromCoreModel(coreModelObject.ScriptingLanguage);
            }
            this.PreloadRunDataExchangeFunction = coreModelObject.PreloadRunDataExchangeFunction;
            this.SettingsXml = coreModelObject.SettingsXml;
            // HelpText is copied in both conversion directions, just like the members around it.
            this.HelpText = coreModelObject.HelpText;
            // PendingDelayDuration is handled last. After it, every member that the core object
            // provided has been written. Members the core object left null keep the values this
            // instance held before the call.
            if (coreModelObject.PendingDelayDuration != null)
            {
                this.PendingDelayDuration = new Agility.Sdk.Model.Targets.Duration();
                this.PendingDelayDuration.ConvertFromCoreModel(coreModelObject.PendingDelayDuration);
            }
        }
    }
}
