/*
 * Converts a message box action between the SDK data-contract form and the core model form, in
 * both directions. The DataMember attributes fix each member's serialized name and its place in
 * order 1 to 25, and ExtensionData carries members this contract does not know through a serialize
 * and deserialize cycle. ConvertToCoreModel builds and returns a new core object without changing
 * this one, while ConvertFromCoreModel writes into this existing instance. Nested objects and
 * collections are converted by their own conversion methods, and only when they are non-null.
 * Enumerations cross the boundary as Int16 numbers, and neither method reads or writes
 * ExtensionData.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.MessageBoxAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MessageBoxAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageBoxAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.MessageBoxAction>
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [DataMember(Name = "Title", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem Title { get; set; }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        [DataMember(Name = "MessageText", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem MessageText { get; set; }

        /// <summary>
        /// Gets or sets the message type.
        /// </summary>
        [DataMember(Name = "MessageType", Order = 3, IsRequired = false)]
        public Int16 MessageType { get; set; }

        /// <summary>
        /// Gets or sets the ok button actions.
        /// </summary>
        [DataMember(Name = "OkButtonActions", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection OkButtonActions { get; set; }

        /// <summary>
        /// Gets or sets the cancel button actions.
        /// </summary>
        [DataMember(Name = "CancelButtonActions", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection CancelButtonActions { get; set; }

        /// <summary>
        /// Gets or sets the yes button actions.
        /// </summary>
        [DataMember(Name = "YesButtonActions", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection YesButtonActions { get; set; }

        /// <summary>
        /// Gets or sets the no button actions.
        /// </summary>
        [DataMember(Name = "NoButtonActions", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection NoButtonActions { get; set; }

        /// <summary>
        /// Gets or sets the is multiline message.
        /// </summary>
        [DataMember(Name = "IsMultilineMessage", Order = 8, IsRequired = false)]
        public bool IsMultilineMessage { get; set; }

        /// <summary>
        /// Gets or sets the show progress indicator.
        /// </summary>
        [DataMember(Name = "ShowProgressIndicator", Order = 9, IsRequired = false)]
        public bool ShowProgressIndicator { get; set; }

        /// <summary>
        /// Gets or sets the toast action button1.
        /// </summary>
        [DataMember(Name = "ToastActionButton1", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.ToastMessageSettings ToastActionButton1 { get; set; }

        /// <summary>
        /// Gets or sets the toast action button2.
        /// </summary>
        [DataMember(Name = "ToastActionButton2", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.ToastMessageSettings ToastActionButton2 { get; set; }

        /// <summary>
        /// Gets or sets the prompt default value.
        /// </summary>
        [DataMember(Name = "PromptDefaultValue", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem PromptDefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the prompt input.
        /// </summary>
        [DataMember(Name = "PromptInput", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem PromptInput { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormActionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 15, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        [DataMember(Name = "Method", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.DotNet.Method Method { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        [DataMember(Name = "Languages", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.EventLanguageCollection Languages { get; set; }

        /// <summary>
        /// Gets or sets the controls.
        /// </summary>
        [DataMember(Name = "Controls", Order = 18, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.ControlIdentityCollection Controls { get; set; }

        /// <summary>
        /// Gets or sets the firing condition.
        /// </summary>
        [DataMember(Name = "FiringCondition", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.Forms.ConditionCollection FiringCondition { get; set; }

        /// <summary>
        /// Gets or sets the entity definition id.
        /// </summary>
        [DataMember(Name = "EntityDefinitionId", Order = 20, IsRequired = false)]
        public string EntityDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the single action batch.
        /// </summary>
        [DataMember(Name = "SingleActionBatch", Order = 21, IsRequired = false)]
        public bool SingleActionBatch { get; set; }

        /// <summary>
        /// Gets or sets the is read only.
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 22, IsRequired = false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the is capture.
        /// </summary>
        [DataMember(Name = "IsCapture", Order = 23, IsRequired = false)]
        public bool IsCapture { get; set; }

        /// <summary>
        /// Gets or sets the return outputs without processing.
        /// </summary>
        [DataMember(Name = "ReturnOutputsWithoutProcessing", Order = 24, IsRequired = false)]
        public bool ReturnOutputsWithoutProcessing { get; set; }

        /// <summary>
        /// Gets or sets the exclude from variables deployed form.
        /// </summary>
        [DataMember(Name = "ExcludeFromVariablesDeployedForm", Order = 25, IsRequired = false)]
        public bool ExcludeFromVariablesDeployedForm { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.MessageBoxAction ConvertToCoreModel()
        {
            // The core object is created fresh on each call, so the caller owns it outright.
            // Members skipped below keep whatever the core type's constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.MessageBoxAction();
            // When Title is null, nothing is assigned, so the core Title is not forced to null; it
            // keeps its constructed default. When Title is set, the MappedItem's own
            // ConvertToCoreModel supplies the core value.
            if (this.Title != null)
            {
                coreModelObject.Title = this.Title.ConvertToCoreModel();
            }
            if (this.MessageText != null)
            {
                coreModelObject.MessageText = this.MessageText.ConvertToCoreModel();
            }
            // An explicit cast from Int16 to an enum does not check that the number names a
            // defined member. For example, 2 becomes whichever MessageBoxType has value 2, or an
            // unnamed value if none does.
            coreModelObject.MessageType = (DalsaTix.Core.Model.Enumerations.MessageBoxType)this.MessageType;
            // Collections are handled in two steps: an empty core collection is assigned first,
            // and then that same property is passed in to be filled. A null SDK list leaves the
            // core property unassigned, while an empty SDK list yields an empty core list, so the
            // two cases stay distinct.
            if (this.OkButtonActions != null)
            {
                coreModelObject.OkButtonActions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.OkButtonActions.ConvertCollectionToCoreModel(coreModelObject.OkButtonActions);
            }
            // Cancel, Yes and No follow the same pattern. Each gets its own new core collection,
            // so no two core button lists share an instance.
            if (this.CancelButtonActions != null)
            {
                coreModelObject.CancelButtonActions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.CancelButtonActions.ConvertCollectionToCoreModel(coreModelObject.CancelButtonActions);
            }
            if (this.YesButtonActions != null)
            {
                coreModelObject.YesButtonActions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.YesButtonActions.ConvertCollectionToCoreModel(coreModelObject.YesButtonActions);
            }
            if (this.NoButtonActions != null)
            {
                coreModelObject.NoButtonActions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                this.NoButtonActions.ConvertCollectionToCoreModel(coreModelObject.NoButtonActions);
            }
            // Booleans copy straight across. A member missing from incoming serialized data
            // arrives here as false, because IsRequired is false.
            coreModelObject.IsMultilineMessage = this.IsMultilineMessage;
            coreModelObject.ShowProgressIndicator = this.ShowProgressIndicator;
            // Each toast button is converted on its own by
            // ToastMessageSettings.ConvertToCoreModel. A null button is simply skipped.
            if (this.ToastActionButton1 != null)
            {
                coreModelObject.ToastActionButton1 = this.ToastActionButton1.ConvertToCoreModel();
            }
            if (this.ToastActionButton2 != null)
            {
                coreModelObject.ToastActionButton2 = this.ToastActionButton2.ConvertToCoreModel();
            }
            // The prompt default and the prompt input are separate MappedItem values, each
            // converted independently and null-guarded like Title.
            if (this.PromptDefaultValue != null)
            {
                coreModelObject.PromptDefaultValue = this.PromptDefaultValue.ConvertToCoreModel();
            }
            if (this.PromptInput != null)
            {
                coreModelObject.PromptInput = this.PromptInput.ConvertToCoreModel();
            }
            // From Identity onward, the members and their null handling match the group at orders
            // 14 to 25 of the data contract.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            // Strings are immutable, so sharing the reference is enough. A null Description stays
            // null on the core side.
            coreModelObject.Description = this.Description;
            if (this.Method != null)
            {
                coreModelObject.Method = this.Method.ConvertToCoreModel();
            }
            // As with the button lists, the empty core EventLanguageCollection must be in place
            // before ConvertCollectionToCoreModel is called, because the call receives the
            // property's value as its target.
            if (this.Languages != null)
            {
                coreModelObject.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                this.Languages.ConvertCollectionToCoreModel(coreModelObject.Languages);
            }
            if (this.Controls != null)
            {
                coreModelObject.Controls = new DalsaTix.Core.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertCollectionToCoreModel(coreModelObject.Controls);
            }
            // FiringCondition is a ConditionCollection from the Forms namespace, not Events. It is
            // created and filled the same way as the other collections.
            if (this.FiringCondition != null)
            {
                coreModelObject.FiringCondition = new DalsaTix.Core.Model.Forms.ConditionCollection();
                this.FiringCondition.ConvertCollectionToCoreModel(coreModelObject.FiringCondition);
            }
            // The remaining scalar members copy without any conversion.
            coreModelObject.EntityDefinitionId = this.EntityDefinitionId;
            coreModelObject.SingleActionBatch = this.SingleActionBatch;
            coreModelObject.IsReadOnly = this.IsReadOnly;
            coreModelObject.IsCapture = this.IsCapture;
            coreModelObject.ReturnOutputsWithoutProcessing = this.ReturnOutputsWithoutProcessing;
            coreModelObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            // Every member of this object has been carried over except ExtensionData, which has no
            // counterpart on the core type.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.MessageBoxAction coreModelObject)
        {
            // The source is checked with the shared validator before anything is read, since every
            // line below dereferences coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This fills the existing instance. When the core Title is null, this.Title is left
            // untouched rather than cleared. For example, if an object already holding a Title is
            // filled from a core object whose Title is null, it keeps the old Title. Call this on
            // a new instance to get an exact mirror.
            if (coreModelObject.Title != null)
            {
                this.Title = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.Title.ConvertFromCoreModel(coreModelObject.Title);
            }
            if (coreModelObject.MessageText != null)
            {
                this.MessageText = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.MessageText.ConvertFromCoreModel(coreModelObject.MessageText);
            }
            // The reverse cast takes the enum's underlying number. For example, a MessageBoxType
            // of value 2 becomes MessageType 2. A value that came in unnamed through
            // ConvertToCoreModel travels back unchanged.
            this.MessageType = (Int16)coreModelObject.MessageType;
            // In this direction, a new SDK collection is created and then fills itself through its
            // own ConvertFromCoreModel, instead of being passed as a target.
            if (coreModelObject.OkButtonActions != null)
            {
                this.OkButtonActions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.OkButtonActions.ConvertFromCoreModel(coreModelObject.OkButtonActions);
            }
            // Each button list gets a separate new SDK collection, so Ok, Cancel, Yes and No never
            // alias one another.
            if (coreModelObject.CancelButtonActions != null)
            {
                this.CancelButtonActions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.CancelButtonActions.ConvertFromCoreModel(coreModelObject.CancelButtonActions);
            }
            if (coreModelObject.YesButtonActions != null)
            {
                this.YesButtonActions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.YesButtonActions.ConvertFromCoreModel(coreModelObject.YesButtonActions);
            }
            if (coreModelObject.NoButtonActions != null)
            {
                this.NoButtonActions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection();
                this.NoButtonActions.ConvertFromCoreModel(coreModelObject.NoButtonActions);
            }
            // These two flags copy across directly, in the same position as on the way in.
            this.IsMultilineMessage = coreModelObject.IsMultilineMessage;
            this.ShowProgressIndicator = coreModelObject.ShowProgressIndicator;
            // A new ToastMessageSettings is built and filled only when the core button exists.
            // Otherwise any earlier value on this instance remains.
            if (coreModelObject.ToastActionButton1 != null)
            {
                this.ToastActionButton1 = new Agility.Sdk.Model.Forms.Events.ToastMessageSettings();
                this.ToastActionButton1.ConvertFromCoreModel(coreModelObject.ToastActionButton1);
            }
            if (coreModelObject.ToastActionButton2 != null)
            {
                this.ToastActionButton2 = new Agility.Sdk.Model.Forms.Events.ToastMessageSettings();
                this.ToastActionButton2.ConvertFromCoreModel(coreModelObject.ToastActionButton2);
            }
            // The prompt items are rebuilt as new MappedItem instances rather than shared with the
            // core object.
            if (coreModelObject.PromptDefaultValue != null)
            {
                this.PromptDefaultValue = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.PromptDefaultValue.ConvertFromCoreModel(coreModelObject.PromptDefaultValue);
            }
            if (coreModelObject.PromptInput != null)
            {
                this.PromptInput = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.PromptInput.ConvertFromCoreModel(coreModelObject.PromptInput);
            }
            // The identity, method and collections below repeat the null-guard-then-build pattern
            // used above.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.FormActionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            // A null core Description overwrites any earlier value here with null. Unlike the
            // guarded members, strings are always assigned.
            this.Description = coreModelObject.Description;
            if (coreModelObject.Method != null)
            {
                this.Method = new Agility.Sdk.Model.DotNet.Method();
                this.Method.ConvertFromCoreModel(coreModelObject.Method);
            }
            // Languages is rebuilt as a new EventLanguageCollection filled from the core
            // collection. An empty core collection gives an empty one here.
            if (coreModelObject.Languages != null)
            {
                this.Languages = new Agility.Sdk.Model.Forms.Events.EventLanguageCollection();
                this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
            }
            if (coreModelObject.Controls != null)
            {
                this.Controls = new Agility.Sdk.Model.Forms.Events.ControlIdentityCollection();
                this.Controls.ConvertFromCoreModel(coreModelObject.Controls);
            }
            // A null core FiringCondition leaves any existing condition list on this instance in
            // place.
            if (coreModelObject.FiringCondition != null)
            {
                this.FiringCondition = new Agility.Sdk.Model.Forms.ConditionCollection();
                this.FiringCondition.ConvertFromCoreModel(coreModelObject.FiringCondition);
            }
            // These scalars are always overwritten, whatever this instance held before, which is
            // why only the nullable nested members can keep stale values.
            this.EntityDefinitionId = coreModelObject.EntityDefinitionId;
            this.SingleActionBatch = coreModelObject.SingleActionBatch;
            this.IsReadOnly = coreModelObject.IsReadOnly;
            this.IsCapture = coreModelObject.IsCapture;
            this.ReturnOutputsWithoutProcessing = coreModelObject.ReturnOutputsWithoutProcessing;
            // ExtensionData is not touched, so data kept from an earlier deserialization of this
            // instance survives the fill.
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
        }
    }
}
