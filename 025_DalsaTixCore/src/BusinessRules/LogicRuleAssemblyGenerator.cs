/*
 * Generates C# source for a business rule's entry method by writing statements through the
 * inherited CodeGenerator. Generate runs its steps in a fixed order: BeginNamespaces creates the
 * generator when none exists and writes the using lines and the namespace, then the class and the
 * ExecuteBasicRule method are started. After that, the rule's inputs, outputs and variables are
 * each emitted as statements that build ParameterDetails or VariableDetails objects and add them
 * to collections inside that method. Generated local names are numbered separately for each kind,
 * such as inputParam0, output0 and variable0.
 */
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Synchronous;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using System.Globalization;

namespace DalsaTix.Core.BusinessRules
{
	public class LogicRuleAssemblyGenerator : SyncProcessAssemblyGenerator
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public LogicRuleAssemblyGenerator()
		{

		}
		#endregion

		#region Public Variable

		/// <summary>
		/// Used as the generated class name and as the entry method name in the signature that
		/// Generate writes.
		/// </summary>
		public const string BusinessRulesAssemblyClassName = "BusinessRulesAssembly";
		public const string StartMethod = "ExecuteBasicRule";
		#endregion

		#region Public Methods
		/// <summary>
		/// Generates the assembly for the Business Rule
		/// </summary>
		/// <param name="businessRule">Business rule</param>
		public void Generate(BusinessRule businessRule)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("businessRule", businessRule);

			// BeginNamespaces must run first because it creates CodeGenerator when it is null. The
			// later calls use CodeGenerator directly.
			BeginNamespaces();

			BeginClass(BusinessRulesAssemblyClassName);

			// The signature is written as literal text. It names the parameter ruleRuntimeInputs,
			// and the statements emitted by DeclareRuleInputs refer to that name.
			CodeGenerator.StartMethod("public BusinessRuleOutputCollection " + StartMethod + "(RuleRuntimeInput ruleRuntimeInputs)");

			DeclareRuleInputs(businessRule);
			DeclareRuleOutputs(businessRule);
			DeclareRuleVariables(businessRule);
			ProcessOutcomes(businessRule);
		}


		protected internal override void BeginNamespaces()
		{
			// The generator is created only when absent, so an existing one is reused along with
			// whatever it already holds.
			if (CodeGenerator == null)
			{
				CodeGenerator = new CSharpCodeGenerator();
			}

			CodeGenerator.AddUsingStatement("System");
			CodeGenerator.AddUsingStatement("System.Reflection");
			CodeGenerator.AddUsingStatement("System.Reflection.Emit");
			CodeGenerator.AddUsingStatement("System.Collections.Generic");
			CodeGenerator.AddUsingStatement("System.IO");
			CodeGenerator.AddUsingStatement("System.Text");
			CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.ProcessAssembly");
			CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.BusinessRules");
			CodeGenerator.AddUsingStatement("Microsoft.CSharp");
			CodeGenerator.AddUsingStatement("Microsoft.CSharp.RuntimeBinder");
			CodeGenerator.AddNewLine();
			CodeGenerator.StartNamespace("Agility.ProcessAssembly");
		}

		#endregion

		#region Private Methods

		private void DeclareRuleInputs(BusinessRule businessRule)
		{
			CodeGenerator.AddCommentStatement("// Declare the inputs", IndentLevel.Three);

			// The collection is declared before the loop, so every generated item statement below
			// can add to it.
			CodeGenerator.AddCodeStatement("ParameterDetailsCollection inputParametersWithValues = new ParameterDetailsCollection();", IndentLevel.Three);

			int counter = 0;

			foreach (ParameterDetails parameterDetail in businessRule.Rule.Inputs)
			{
				// Example: a rule with two inputs gives inputParam0 and inputParam1, each added to
				// inputParametersWithValues in input order. A rule with no inputs leaves only the
				// empty collection declaration.
				string inputVariableName = "inputParam" + counter.ToString(CultureInfo.InvariantCulture);

				CodeGenerator.AddCodeStatement("ParameterDetails " + inputVariableName.ToString() + " = new ParameterDetails();", IndentLevel.Three);

				// The name is pasted in as is, not quoted, so it must already be valid C#
				// expression text, such as a quoted literal.
				CodeGenerator.AddCodeStatement(inputVariableName.ToString() + ".Name = " + parameterDetail.Name.ToString() + ";", IndentLevel.Three);

				CodeGenerator.AddCodeStatement(inputVariableName.ToString() + ".ParameterDetailsType = " + parameterDetail.ParameterDetailsType.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.Three);

				// No value is fixed at generation time. The generated code looks the value up by
				// name from ruleRuntimeInputs when the rule runs.
				CodeGenerator.AddCodeStatement(inputVariableName.ToString() + ".DefaultValue = ruleRuntimeInputs.GetValueForRuleInput(" + inputVariableName.ToString() + ".Name);", IndentLevel.Three);

				CodeGenerator.AddCodeStatement("inputParametersWithValues.Add(" + inputVariableName.ToString() + ");", IndentLevel.Three);

				counter++;
			}
		}
		private void DeclareRuleOutputs(BusinessRule businessRule)
		{
			CodeGenerator.AddCommentStatement("// Declare the outputs", IndentLevel.Three);

			CodeGenerator.AddCodeStatement("ParameterDetailsCollection outputsWithValues = new ParameterDetailsCollection();", IndentLevel.Three);

			int counter = 0;

			foreach (ParameterDetails parameterDetail in businessRule.Rule.Outputs)
			{
				// The counter restarts at zero in each declare method. The different prefixes keep
				// output, input and variable names apart.
				const string OUTPUT_NAME_ROOT = "output";

				string outputVariableName = OUTPUT_NAME_ROOT + counter.ToString(CultureInfo.InvariantCulture);

				CodeGenerator.AddCodeStatement("ParameterDetails " + outputVariableName.ToString() + " = new ParameterDetails();", IndentLevel.Three);

				CodeGenerator.AddCodeStatement(outputVariableName.ToString() + ".Name = " + parameterDetail.Name.ToString() + ";", IndentLevel.Three);

				CodeGenerator.AddCodeStatement(outputVariableName.ToString() + ".ParameterDetailsType = " + parameterDetail.ParameterDetailsType.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.Three);

				// The parameter type is cast to VariableType so the default-value statement can be
				// written for that type. Outputs take their design-time default, unlike inputs,
				// which read a runtime value.
				VariableType variableType = (VariableType)parameterDetail.ParameterDetailsType;

				// The statement text comes from GetVariableValueDeclarationString, given the
				// generated name, the type, the stored default and the member suffix to assign.
				CodeGenerator.AddCodeStatement(GetVariableValueDeclarationString(outputVariableName, variableType, parameterDetail.DefaultValue, ".DefaultValue"), IndentLevel.Three);

				CodeGenerator.AddCodeStatement("outputsWithValues.Add(" + outputVariableName.ToString() + ");", IndentLevel.Three);

				counter++;
			}
		}

		private void DeclareRuleVariables(BusinessRule businessRule)
		{
			CodeGenerator.AddCommentStatement("// Declare the rule variables", IndentLevel.Three);

			CodeGenerator.AddCodeStatement("VariableDetailsCollection variablesWithValues = new VariableDetailsCollection();", IndentLevel.Three);

			int counter = 0;

			foreach (VariableDetails variable in businessRule.Rule.Variables)
			{
				const string VARIABLE_NAME_ROOT = "variable";

				// Example: the third variable of a rule is emitted as variable2 and added to
				// variablesWithValues.
				string variableName = VARIABLE_NAME_ROOT + counter.ToString(CultureInfo.InvariantCulture);

				CodeGenerator.AddCodeStatement("VariableDetails " + variableName.ToString() + " = new VariableDetails();", IndentLevel.Three);

				// The same pasted-as-is rule as for input names applies to variable names.
				CodeGenerator.AddCodeStatement(variableName.ToString() + ".Name = " + variable.Name.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.Three);

				CodeGenerator.AddCodeStatement(variableName.ToString() + ".ParameterDetailsType = " + variable.VariableDetailsType.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.Three);

				// Variables follow the same cast and default-value path as outputs, using
				// VariableDetailsType and the variable's own default.
				VariableType variableType = (VariableType)variable.VariableDetailsType;

				CodeGenerator.AddCodeStatement(GetVariableValueDeclarationString(variableName, variableType, variable.DefaultValue, ".DefaultValue"), IndentLevel.Three);

				CodeGenerator.AddCodeStatement("variablesWithValues.Add(" + variableName.ToString() + ");", IndentLevel.Three);

				counter++;
			}
		}

		private void ProcessOutcomes(BusinessRule businessRule)
		{
			string debug = businessRule.Rule.ToString();
		}
		#endregion
	}
}
