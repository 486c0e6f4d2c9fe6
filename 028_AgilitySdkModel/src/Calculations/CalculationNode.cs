/*
 * Describes a calculation node, made up of the step or sub-task identity, copies of its input
 * variables and the scripts to run, and converts it to and from the core CalculationNode.
 * ConvertToCoreModel always creates new core collections, so null SDK collections turn into empty
 * ones. It also converts complex, XML and JSON variable values through their own
 * ConvertToCoreModel. ConvertFromCoreModel replaces the SDK collections only when the core side
 * supplies them, and it copies input values without converting them.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.CaptureDesign;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Calculations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Calculations
{
    /// <summary>
    /// Calculation node for either a step or sub-task.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "needed")]
    [DataContract(Name = "CalculationNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CalculationNode : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Calculations.CalculationNode>
    {
        /// <summary>
        /// Initializes a new instance of the CalculationNode class
        /// </summary>
        public CalculationNode()
        {
            // All three members start non-null. The conversion methods still check each one for
            // null, so a null assigned later is tolerated.
            this.ProcessActivityIdentity = new ProcessActivityIdentity();
            this.InputVariables = new InputVariableCollection();
            this.CalculationScriptCollection = new CalculationScriptCollection();
        }

        /// <summary>
        /// Gets or sets the name for the processstep or subtask, the id of the process, and the major/minor version.
        /// </summary>
        [DataMember]
        public ProcessActivityIdentity ProcessActivityIdentity { get; set; }

        /// <summary>
        /// Gets or sets the input variables for the step.  THESE ARE COPIES of the variables to which they originally refer
        /// </summary>
        [DataMember]
        public InputVariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the calculation script collection for the CalculationNode
        /// </summary>
        [DataMember]
        public CalculationScriptCollection CalculationScriptCollection { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.Calculation to a DalsaTix.Core.Model.Calculation
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.Calculation</returns>
        public DalsaTix.Core.Model.Calculations.CalculationNode ConvertToCoreModel()
        {
            var coreModelCalc = new DalsaTix.Core.Model.Calculations.CalculationNode();

            // When the identity is null, nothing is assigned to the core object's
            // ProcessActivityIdentity here.
            if (this.ProcessActivityIdentity != null)
            {
                coreModelCalc.ProcessActivityIdentity = this.ProcessActivityIdentity.ConvertToCoreModel();
            }

            // This is assigned before the null check, so the result always has a collection. An
            // SDK node with null or empty InputVariables gives an empty one.
            coreModelCalc.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
            if (this.InputVariables != null)
            {
                foreach (InputVariable inputVariable in this.InputVariables)
                {
                    // Only the Id and the Value are carried over into each new core variable.
                    var v = new DalsaTix.Core.Model.Variables.Variable();

                    v.Identity.Id = inputVariable.Id;
                    
                    // The type tests run in this order and the first match wins. A value of any
                    // other type goes to the else branch and is assigned as is.
                    if (inputVariable.Value is ComplexVariableValue)
                    {
                        var complexValue = new DalsaTix.Core.Model.Variables.ComplexVariableValue();
                        complexValue = ((ComplexVariableValue)inputVariable.Value).ConvertToCoreModel();
                        v.Value = complexValue;
                    }
                    else if (inputVariable.Value is XmlExpressionVariable)
                    {
                        var xmlbody = new DalsaTix.Core.Model.Variables.XmlExpressionVariable();
                        xmlbody = (object)((Sdk.Model.Variables.XmlExpressionVariable)(inputVariable.Value)).ConvertToCoreModel() as DalsaTix.Core.Model.Variables.XmlExpressionVariable;
                        v.Value = xmlbody;
                    }
                    else if (inputVariable.Value is JsonExpressionVariableValue)
                    {
                        var jsonbody = new DalsaTix.Core.Model.Variables.JsonExpressionVariableValue();
                        jsonbody = ((JsonExpressionVariableValue)inputVariable.Value).ConvertToCoreModel();
                        v.Value = jsonbody; 
                    }
                    else
                    {
                        // Use the common logic.
                        v.Value = inputVariable.Value;
                    }

                    coreModelCalc.InputVariables.Add(v);
                }
            }

            // This follows the same pattern as InputVariables: a fresh core collection is always
            // assigned, and scripts are added only when the SDK collection exists.
            coreModelCalc.CalculationScriptCollection = new DalsaTix.Core.Model.Calculations.CalculationScriptCollection();
            if (this.CalculationScriptCollection != null)
            {
                this.CalculationScriptCollection.ConvertCollectionToCoreModel(coreModelCalc.CalculationScriptCollection);
            }

            return coreModelCalc;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Calculations.CalculationNode coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ProcessActivityIdentity != null)
            {
                // An existing identity is reused and updated in place. A new one is made only when
                // this node had none.
                if (this.ProcessActivityIdentity == null)
                {
                    this.ProcessActivityIdentity = new ProcessActivityIdentity();
                }

                this.ProcessActivityIdentity.ConvertFromCoreModel(coreModelObject.ProcessActivityIdentity);
            }

            // When the core node has no input variables, the current SDK collection is kept
            // untouched. Otherwise it is replaced, which drops any earlier entries.
            if (coreModelObject.InputVariables != null)
            {
                this.InputVariables = new InputVariableCollection();

                foreach (DalsaTix.Core.Model.Variables.Variable inputVariable in coreModelObject.InputVariables)
                {
                    // Values are copied as they are, without the type-specific conversion used in
                    // ConvertToCoreModel. A core complex, XML or JSON value object therefore ends
                    // up in the SDK variable unchanged.
                    InputVariable v = new InputVariable
                    {
                        Id = inputVariable.Identity.Id,
                        Value = inputVariable.Value,
                    };

                    this.InputVariables.Add(v);
                }
            }

            if (coreModelObject.CalculationScriptCollection != null)
            {
                // Scripts are rebuilt by hand rather than through each CalculationScript's
                // ConvertFromCoreModel. Only Description, Script and UseBusinessCalendar are
                // copied, and TargetVariable keeps the new OutputVariable that the
                // CalculationScript constructor creates.
                this.CalculationScriptCollection = new CalculationScriptCollection();
                
                foreach (DalsaTix.Core.Model.Calculations.CalculationScript calculationScript in coreModelObject.CalculationScriptCollection)
                {
                    var cs = new CalculationScript();
                    cs.Description = calculationScript.Description;
                    cs.Script = calculationScript.Script;
                    cs.UseBusinessCalendar = calculationScript.UseBusinessCalendar;

                    this.CalculationScriptCollection.Add(cs);
                }
            }
        }

        #endregion Interface Implementation
    }
}
