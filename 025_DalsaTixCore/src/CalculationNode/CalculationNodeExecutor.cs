/*
 * Runs a calculation node's script and returns its results as model variables. Input variables
 * become expression-node variables, and a process assembly is compiled when none is found; for
 * tests, an in-memory one is built from the first script. The generated calculation method is then
 * invoked, and its outputs are converted back into model variables. A multitenant deployment with
 * safe scripting and an on-disk assembly runs through a SafeAssemblyExecutor; every other case
 * goes through AssemblyHelper together with any compile results. TestCalculationNode wraps a rule
 * text and input values in a temporary node, runs it in memory and returns the first output value.
 */
using System;

using DalsaTix.Core.Model.Calculations;
using CommonValidator = Agility.Common.Validation.ArgumentValidator;
using AssemblyController = DalsaTix.Common.Assemblies;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Model.ProcessAssembly;
using AgilityVariables = DalsaTix.Core.Model.Variables;
using DalsaTix.Scripting.ExpressionNode;
using DalsaTix.Scripting.Utilities;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Scripting.DotNetAssembly;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using System.Globalization;

namespace DalsaTix.Core.CalculationNode
{
    public class CalculationNodeExecutor : DalsaTix.Core.ProcessAssembly.ProcessAssemblyExecutor
    {
        #region Execute

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "info", Justification = "ok")]
        public AgilityVariables.VariableCollection ExecuteCalculationNode(DalsaTix.Core.Model.Calculations.CalculationNode calculationNode, bool inMemoryAssembly)
        {
            CommonValidator.ValidateForNotNull("calculationNode", calculationNode);

            AssemblyController.CompilationResults oCompileResults = null;
            AssemblyController.AssemblyExecutor oAssemblyExecutor = new AssemblyController.AssemblyExecutor();
            DalsaTix.Core.Model.Rules.TestRules oTestRules = new TestRules();
            // Stays empty for in-memory runs, which rely on the compile results rather than a
            // file.
            var assemblyFullPath = string.Empty;

            #region ProcessAssemblyGenerator Stuff

            if (!inMemoryAssembly)
            {
                // The file name is built from the process folder, process id, version and
                // "Conditions.dll", so each process version maps to its own assembly path.
                assemblyFullPath = AssemblyController.AssemblyNameGenerator.GetProcessAssemblyName(ProcessAssemblyGenerator.ProcessAssemblyFolderPath, calculationNode.ProcessActivityIdentity.ProcessId.ToString(), calculationNode.ProcessActivityIdentity.Version, "Conditions.dll");
                oAssemblyExecutor.AssemblyFullPath = assemblyFullPath;
            }
            AssemblyInputVariableCollection oAssemblyInputVariables = new AssemblyInputVariableCollection();
            // This collection is kept for the whole call: it supplies the input values here and,
            // later, the types used to convert the outputs back.
            oAssemblyInputVariables.SetupFromJobVariables(calculationNode.InputVariables);

            #endregion

            ExpressionNodeVariableCollection oNodeInputVariables = new ExpressionNodeVariableCollection();

            foreach (AssemblyInputVariable oVariable in oAssemblyInputVariables)
            {
                object oVariableValue;

                oVariableValue = oAssemblyInputVariables.GetVariableValue(oVariable.VarId);

                // Each value is converted to its declared variable type, and the matching .NET
                // type is passed with it so the generated method receives typed inputs.
                oVariableValue = VariableConverter.ConvertVariableValue(oVariableValue, oVariable.VarType, calculationNode.ProcessActivityIdentity.ProcessName, oVariable.VarId);

                Type oType = VariableConverter.GetSystemDataType(oVariable.VarType);

                oNodeInputVariables.Add(new ExpressionNodeVariable(oVariable.VarId, oVariableValue, oType));
            }

            //only compile again if assembly is not there or is an inline compile
            if ((!ApplicationSettings.IsMultitenantDeployment && !oAssemblyExecutor.Load(false))
                || (ApplicationSettings.IsMultitenantDeployment && !System.IO.File.Exists(assemblyFullPath)))
            {

                // Reached when single-tenant loading fails, or when the multitenant file is
                // missing. For in-memory runs assemblyFullPath is empty, so in multitenant mode
                // File.Exists returns false and compilation always happens.
                Model.Processes.ProcessIdentity process = new Model.Processes.ProcessIdentity
                {
                    Id = calculationNode.ProcessActivityIdentity.ProcessId,
                    Name = calculationNode.ProcessActivityIdentity.ProcessName,
                    Version = calculationNode.ProcessActivityIdentity.Version
                };
                
                if (inMemoryAssembly)
                {
                    // Only the first script is used; the rule built from it is handed to the
                    // generator, otherwise oTestRules stays an empty TestRules.
                    oTestRules = oTestRules.BuildRule(calculationNode.CalculationScriptCollection[0].Script, calculationNode.InputVariables);
                }

                //need to compile first
                oCompileResults = new ProcessAssemblyGenerator
                {
                    TestRules = oTestRules
                }.Generate(process);
            }

            ExpressionNodeVariableCollection oOutputVariables = null;

            // Remains null if the executed method returns no collection, so callers get null
            // rather than an empty collection.
            AgilityVariables.VariableCollection outputVariables = null;

            // Node id, index 0, the Calculation editor type and the method tag must match what the
            // generator produced, or the method will not be found.
            var methodName = ProcessAssemblyGenerator.GetMethodName(calculationNode.ProcessActivityIdentity.NodeId, 0, RuleEditorType.Calculation, calculationNode.MethodTag);
            var classFullName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Calculation);
            if (ApplicationSettings.IsMultitenantDeployment && ApplicationSettings.SafeScripting && !inMemoryAssembly)
            {
                //NOTE: we will always use the name of the expected assembly name not the compressed name provided to us to execute. we will not allow that which could be compromised
                var assemblyPath = assemblyFullPath;
                // The path computed above is used directly, never a name supplied from elsewhere.
                var assembly = assemblyPath;

                using (var sae = new SafeAssemblyExecutor())
                {
                    var amParms = new AssemblyMethodParameters(true, classFullName, methodName, assembly, oNodeInputVariables);
                    // The casts assume an AssemblyOutput whose outputs are an
                    // ExpressionNodeVariableCollection; any other type throws
                    // InvalidCastException.
                    var result = (AssemblyOutput)sae.Execute(amParms, false, string.Empty, string.Empty);
                    oOutputVariables = (ExpressionNodeVariableCollection)result.OutputVariables;
                }
            }
            else
            {
                // oCompileResults is null when no compilation was needed in this call.
                oOutputVariables = AssemblyHelper.ExecuteMethod(assemblyFullPath, classFullName, methodName, oNodeInputVariables, oCompileResults, inMemoryAssembly);
            }

            if (oOutputVariables != null)
            {
                outputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();

                foreach (ExpressionNodeVariable varOutput in oOutputVariables)
                {
                    AgilityVariables.Variable oVariable = new DalsaTix.Core.Model.Variables.Variable();
                    oVariable.Identity.Id = varOutput.VarId;

                    // Each output is converted using the type of the input variable with the same
                    // id, so outputs take on the types of their matching inputs.
                    oVariable.Value = VariableConverter.ConvertVariableValue(varOutput.VariableValue, oAssemblyInputVariables.GetVariableType(varOutput.VarId), calculationNode.ProcessActivityIdentity.ProcessName, varOutput.VarId);
                    outputVariables.Add(oVariable);
                }
            }

            return outputVariables;
        }

        public DalsaTix.Core.Model.Variables.VariableValue TestCalculationNode(Model.Variables.VariableValueCollection inputVariables, string ruleText)
        {
            CommonValidator.ValidateForNotNull("inputVariables", inputVariables);
            VariableValue res = new VariableValue();
            DalsaTix.Core.Model.Calculations.CalculationNode node = new DalsaTix.Core.Model.Calculations.CalculationNode();
            foreach (var value in inputVariables)
            {
                Variable oVariable = new Variable();
                oVariable.Identity = new AgilityVariables.VariableIdentity();
                oVariable.Identity.Id = value.VarId;

                // DateTime and TimeZone values arrive as JSON date strings and are parsed through
                // their invariant-culture text; null values skip parsing.
                if (value.Value != null && (value.VariableType == VariableType.DateTime || value.VariableType == VariableType.TimeZone))
                {
                    oVariable.Value = DateHelper.ConvertJsonDateStringToDateTime(Convert.ToString(value.Value, CultureInfo.InvariantCulture));                    
                }
                else
                {
                    oVariable.Value = value.Value;
                }
                oVariable.VariableType = value.VariableType;

                node.InputVariables.Add(oVariable);
            }
            // A fresh identity carries default process id, name and version into the generator.
            node.ProcessActivityIdentity = new Model.Activities.ProcessActivityIdentity();
            node.ProcessActivityIdentity.AutomaticallyPopulate = false;
            node.CalculationScriptCollection = new CalculationScriptCollection();
            var calc = new CalculationScript();
            calc.Script = ruleText;
            // The target variable is left empty.
            calc.TargetVariable = new Variable();
            node.CalculationScriptCollection.Add(calc);
            // Passing true selects in-memory compilation, so no assembly path is built or checked
            // on disk.
            var outputVariables = this.ExecuteCalculationNode(node, true);
            if (outputVariables != null && outputVariables.Count > 0)
            {
                // Only the first output is returned; with none, the caller gets an empty
                // VariableValue.
                res.Value = outputVariables[0].Value;
            }
            return res;
        }

        #endregion
    }
}
