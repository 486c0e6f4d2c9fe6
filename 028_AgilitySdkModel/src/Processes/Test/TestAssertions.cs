using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// An assertion object that has an attached variable to it
    /// </summary>
    [DataContract(Name = "VariableScriptAssertion", Namespace = "http://www.services.example/agility/services/sdk")]
    public class VariableScriptAssertion : ScriptAssertion, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAssertion>
    {
        /// <summary>
        /// Deserialization by DataContractSerializer does not run this constructor, so this default
        /// only applies to instances built in code. It gives ConvertToCoreModel a Variable to
        /// convert when none was set.
        /// </summary>
        public VariableScriptAssertion()
        {
            Variable = new Variables.VariableValue3();
        }

        /// <summary>
        /// Order restarts within this derived contract. Base ScriptAssertion members are written
        /// first, so Variable follows them on the wire.
        /// </summary>
        [DataMember(IsRequired = false, Order = 0, Name = "Variable")]
        public Variables.VariableValue3 Variable { get; set; }


        /// <summary>
        /// Converts the assertion into a Core object
        /// </summary>
        /// <returns>A Core model assertion</returns>
        public override DalsaTix.Core.Model.Processes.Test.ScriptAssertion ConvertToCoreModel()
        {
            // Builds the core VariableScriptAssertion so the core side keeps the derived type. The
            // base fields are copied here one by one rather than through the base overload.
            return new DalsaTix.Core.Model.Processes.Test.VariableScriptAssertion
            {
                ScriptAssertionIdentity = ScriptAssertionIdentity.ConvertToCoreModel(),
                Description = Description,
                AssertionType = (DalsaTix.Core.Model.Enumerations.TestAssertionType)AssertionType,
                Variable = Variable.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Converts the core model object to a Assertion type object
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAssertion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object is expected to be a core VariableScriptAssertion. Its base fields
            // are read from it directly rather than through base.ConvertFromCoreModel.
            var scriptAssertion = coreModelObject as DalsaTix.Core.Model.Processes.Test.VariableScriptAssertion;
            if (scriptAssertion.ScriptAssertionIdentity != null)
            {
                ScriptAssertionIdentity = new ScriptIdentity();
                ScriptAssertionIdentity.ConvertFromCoreModel(scriptAssertion.ScriptAssertionIdentity);
            }
            Description = scriptAssertion.Description;
            // AssertionType travels as a short, and the enum cast keeps the underlying number
            // unchanged in both directions.
            AssertionType = (short)scriptAssertion.AssertionType;
            // Variable is replaced only when the core object carries one; otherwise the current
            // value is kept.
            if (scriptAssertion.Variable != null)
            {
                Variable = new Variables.VariableValue3();
                Variable.ConvertFromCoreModel(scriptAssertion.Variable);
            }
        }
    }

    /// <summary>
    /// Collection contract for assertions. Each item converts through its own ConvertToCoreModel or
    /// ConvertFromCoreModel via BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "ScriptAssertionCollection", Namespace = "http://www.services.example/agility/services/sdk")]
    public class ScriptAssertionCollection : BaseCollection<ScriptAssertion, DalsaTix.Core.Model.Processes.Test.ScriptAssertion>
    {
    }

    /// <summary>
    /// A ScriptAction that represents an assertion action.
    /// </summary>
    [DataContract(Name = "ScriptAssertionAction", Namespace = "http://www.services.example/agility/services/sdk")]
    public class ScriptAssertionAction : ScriptAction, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAction>
    {
        /// <summary>
        /// Gets or sets a collection of ScriptAssertion objects
        /// </summary>
        [DataMember(Name = "Assertions", Order = 0, IsRequired = false)]
        public ScriptAssertionCollection Assertions { get; set; }

        /// <summary>
        /// Converts the object to a ScriptAssertionObject
        /// </summary>
        /// <returns>The corresponding ScriptAssertionObject</returns>
        public override DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel()
        {
            var scriptActionResult = new DalsaTix.Core.Model.Processes.Test.ScriptAssertionAction();
            scriptActionResult.ActionType = (DalsaTix.Core.Model.Enumerations.TestActionType)ActionType;
            scriptActionResult.Description = Description;
            // When ParentProcesses is null, the core object's ParentProcesses is left at its
            // default.
            if (ParentProcesses != null)
            {
                scriptActionResult.ParentProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                ParentProcesses.ConvertCollectionToCoreModel(scriptActionResult.ParentProcesses);
            }
            // This conversion never passes a node identity to the core model for an assertion
            // action.
            scriptActionResult.ScriptNodeIdentity = null;
            // A fresh core collection is filled from Assertions in the same item order.
            scriptActionResult.Assertions = new DalsaTix.Core.Model.Processes.Test.ScriptAssertionCollection();
            Assertions.ConvertCollectionToCoreModel(scriptActionResult.Assertions);
            return scriptActionResult;
        }

        /// <summary>
        /// Converts the core model object to a ScriptAssertionAction type object
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object is expected to be a core ScriptAssertionAction.
            var scriptActionResult = coreModelObject as DalsaTix.Core.Model.Processes.Test.ScriptAssertionAction;
            ActionType = (short)scriptActionResult.ActionType;
            Description = scriptActionResult.Description;
            if (scriptActionResult.ParentProcesses != null)
            {
                ParentProcesses = new ProcessIdentityCollection();
                ParentProcesses.ConvertFromCoreModel(scriptActionResult.ParentProcesses);
            }
            // Assertions is replaced only when the core object has a collection; otherwise the
            // current value is kept.
            if (scriptActionResult.Assertions != null)
            {
                Assertions = new ScriptAssertionCollection();
                Assertions.ConvertFromCoreModel(scriptActionResult.Assertions);
            }

        }
    }

    /// <summary>
    /// The KnownType entries let the serializer accept these derived assertions wherever
    /// ScriptAssertion is declared. A new derived assertion type must be listed here, or messages
    /// that carry it cannot be serialized or read.
    /// </summary>
    [DataContract(Name = "ScriptAssertion", Namespace = "http://www.services.example/agility/services/sdk")]
    [KnownType(typeof(VariableScriptAssertion))]
    [KnownType(typeof(StateScriptAssertion))]
    [KnownType(typeof(EventScriptAssertion))]
    [KnownType(typeof(ActivityScriptAssertion))]
    public class ScriptAssertion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAssertion>
    {
        /// <summary>
        /// A unique assertion identity. 
        /// </summary>
        /// <value>
        /// A Identity type object.
        /// </value>
        [DataMember(IsRequired = false, Order = 0, Name = "ScriptAssertionIdentity")]
        public ScriptIdentity ScriptAssertionIdentity { get; set; }

        /// <summary>
        /// A text description of the test assertion. 
        /// </summary>
        [DataMember(IsRequired = false, Order = 1, Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// An value that represents the type of assertion, which corresponds to a built-in or custom script assertion.
        /// </summary>
        /// <value>
        /// A short value that represents the assertion type, which are constants defined in DalsaTix.Core.Model.Enumerations.TestAssertionType.
        /// </value>
        [DataMember(IsRequired = false, Order = 2, Name = "AssertionType")]
        public short AssertionType { get; set; }

        /// <summary>
        /// Holds members the contract does not declare, so they are written back out unchanged on a
        /// round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the object to a Core model ScriptAssertion
        /// </summary>
        /// <returns>A Core model object of type DalsaTix.Core.Model.Processes.Test.ScriptAssertion.</returns>
        public virtual DalsaTix.Core.Model.Processes.Test.ScriptAssertion ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Processes.Test.ScriptAssertion
            {
                ScriptAssertionIdentity = ScriptAssertionIdentity.ConvertToCoreModel(),
                Description = Description,
                AssertionType = (DalsaTix.Core.Model.Enumerations.TestAssertionType)AssertionType
            };
        }

        /// <summary>
        /// Converts the object to a Core model ScriptAssertion
        /// </summary>
        /// <param name="coreModelScriptAssertion">The Core ScriptAssertion object to convert to.</param>
        /// <returns>A Core model object of type DalsaTix.Core.Model.Processes.Test.ScriptAssertion.</returns>
        public virtual DalsaTix.Core.Model.Processes.Test.ScriptAssertion ConvertToCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAssertion coreModelScriptAssertion)
        {
            // This overload fills a core object supplied by the caller, so a derived core type can
            // receive the base fields. It returns that same instance.
            ArgumentValidator.ValidateForNotNull("coreModelScriptAssertion", coreModelScriptAssertion);

            coreModelScriptAssertion.ScriptAssertionIdentity = ScriptAssertionIdentity.ConvertToCoreModel();
            coreModelScriptAssertion.Description = Description;
            coreModelScriptAssertion.AssertionType = (DalsaTix.Core.Model.Enumerations.TestAssertionType)AssertionType;

            return coreModelScriptAssertion;
        }

        /// <summary>
        /// Converts the core model object to a ScriptAssertion type object
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAssertion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The identity is created only when the core object has one; otherwise the current
            // ScriptAssertionIdentity is kept.
            if (coreModelObject.ScriptAssertionIdentity != null)
            {
                ScriptAssertionIdentity = new ScriptIdentity();
                ScriptAssertionIdentity.ConvertFromCoreModel(coreModelObject.ScriptAssertionIdentity);
            }
            this.Description = coreModelObject.Description;
            // The enum is narrowed to short to match the wire type of AssertionType.
            this.AssertionType = (short)coreModelObject.AssertionType;
        }
    }
}
