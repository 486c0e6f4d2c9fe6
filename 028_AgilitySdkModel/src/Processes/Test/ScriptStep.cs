/*
 * Maps a script step between its serialized SDK form and the core model. ConvertToCoreModel builds
 * a new core step by converting each nested member through its own ConvertToCoreModel.
 * ConvertFromCoreModel fills this instance from a core step: it first picks the SDK action
 * subclass that matches the core action's type, then hands the nested conversion to that instance.
 * Identities and action data are converted only when the core side has them, and ExecutionOrder is
 * copied both ways.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes.Test;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Contains information for a script step.
    /// </summary>
    [DataContract(Name = "ScriptStep", Namespace = "http://www.services.example/agility/services/sdk")]
    public class ScriptStep : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptStep>
    {
        /// <summary>
        /// Order fixes the element sequence in the serialized form, and IsRequired = false lets a
        /// member be absent, in which case it stays null.
        /// </summary>
        [DataMember(Name = "ScriptStepIdentity", Order = 0, IsRequired = false)]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }
        [DataMember(Name = "TestCaseIdentity", Order = 1, IsRequired = false)]
        public TestCaseIdentity TestCaseIdentity { get; set; }
        [DataMember(Name = "ActionData", Order = 2, IsRequired = false)]
        public ScriptAction ActionData { get; set; }

        /// <summary>
        /// When this member is absent from the input, the short keeps its default of 0.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ExecutionOrder", Order = 3)]
        public short ExecutionOrder { get; set; }

        /// <summary>
        /// Keeps serialized members this contract does not declare, so the serializer can write
        /// them back out unchanged.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.Test.ScriptStep ConvertToCoreModel()
        {
            // ActionData, ScriptStepIdentity and TestCaseIdentity are each dereferenced here, so
            // all three must be set before this method is called.
            var scriptStepResult = new DalsaTix.Core.Model.Processes.Test.ScriptStep
            {
                ActionData = ActionData.ConvertToCoreModel(),
                ScriptStepIdentity = this.ScriptStepIdentity.ConvertToCoreModel(),
                TestCaseIdentity = this.TestCaseIdentity.ConvertToCoreModel(),
                ExecutionOrder = ExecutionOrder
            };

            return scriptStepResult;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptStep coreModelObject)
        {
            // The argument is validated before any of its members are read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // instantiate the correct action data stype.
            if (coreModelObject.ActionData != null)
            {
                // The concrete SDK type is chosen from ActionType so that the subtype's own fields
                // are read at the ConvertFromCoreModel call below. For example, StateAssertion
                // yields StateScriptAction, ApproveOutput yields the base ScriptAction, and any
                // type not listed falls through to ScriptAssertionAction.
                if (coreModelObject.ActionData.ActionType == DalsaTix.Core.Model.Enumerations.TestActionType.ApproveOutput)
                {
                    ActionData = new ScriptAction();
                }
                else if (coreModelObject.ActionData.ActionType == DalsaTix.Core.Model.Enumerations.TestActionType.EventHandler)
                {
                    ActionData = new EventScriptAction();
                }
                else if (coreModelObject.ActionData.ActionType == DalsaTix.Core.Model.Enumerations.TestActionType.StateAssertion)
                {
                    ActionData = new StateScriptAction();
                }
                else if (coreModelObject.ActionData.ActionType == DalsaTix.Core.Model.Enumerations.TestActionType.VariableValue)
                {
                    ActionData = new VariableValueAction();
                }
                else
                {
                    ActionData = new ScriptAssertionAction();
                }

                // This runs on the instance just created, so an override in the chosen subclass
                // handles the core action.
                ActionData.ConvertFromCoreModel(coreModelObject.ActionData);

            }
            // When the core identity is null, the existing property is left as it is rather than
            // being set to null.
            if (coreModelObject.ScriptStepIdentity != null)
            {
                this.ScriptStepIdentity = new ScriptStepIdentity();
                this.ScriptStepIdentity.ConvertFromCoreModel(coreModelObject.ScriptStepIdentity);
            }
            if (coreModelObject.TestCaseIdentity != null)
            {
                this.TestCaseIdentity = new TestCaseIdentity();
                this.TestCaseIdentity.ConvertFromCoreModel(coreModelObject.TestCaseIdentity);
            }

            // ExecutionOrder is copied unconditionally, including 0.
            this.ExecutionOrder = coreModelObject.ExecutionOrder;
        }
    }
}
