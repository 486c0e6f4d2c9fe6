/*
 * Generates C# source for a class whose single method chooses a skin id by evaluating
 * ContentManagement rules, then compiles it into a Skin.dll named from the rule assembly id.
 * Generate drives the inherited CodeGenerator buffer in a fixed order: namespaces, class, process
 * variables, the method, then the closing class and namespaces. Only then does it call
 * CompileAssembly, which reads the finished code. The folder from SkinAssemblyFolderName is also
 * used by SkinAssemblyExecutor, so the file compiled here is the one it loads.
 */
using System;
using System.Globalization;
using System.IO;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.SkinAssembly
{
    public class SkinAssemblyGenerator : ProcessAssemblyGenerator
    {
        public static string SkinAssemblyFolderName
        {
            get { return FileAccessor.GetOutputFolder + "Generated Assemblies\\Skin Assemblies"; }
        }

        public void Generate(string ruleAssemblyId, ProcessIdentity processIdentity)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            AssemblyNamespace = "Agility.SkinAssembly";

            BeginNamespaces();

            BeginClass(ProcessAssemblyGenerator.GetClassName(RuleEditorType.ContentManagement));

            PopulateProcessVariables(processIdentity);

            RuleMetaDataCollection rules = GetRulesOfType(processIdentity, RuleEditorType.ContentManagement);
            // With no rules, no method is emitted and the class is compiled without it.
            if (rules.Count > 0)
            {
                //
                // Get the variables for the rules
                //
                RuleInputCollection inputs = new RuleInputCollection();

                foreach (RuleMetaData omdRule in rules)
                {
                    foreach (RuleInput ruleInput in omdRule.Rule.RuleInputs)
                    {
                        // Inputs are de-duplicated by Id across all rules, and the first RuleInput
                        // seen for an Id is kept.
                        if (inputs.Exists(delegate(RuleInput x) { return x.Id == ruleInput.Id; }) == false)
                        {
                            inputs.Add(ruleInput);
                        }
                    }
                }

                // The same runtime variable set is passed to StartMethod and to FormatRuleText for
                // every rule, so all rule scripts are formatted against one collection.
                AssemblyInputVariableCollection assemblyVariables = GetRuntimeVariables(inputs);

                //
                // Start method
                //
                string methodPtr = StartMethod("public string ", new RuleMetaData() { RuleType = RuleEditorType.ContentManagement }, "( AssemblyInputVariableCollection runtimeInputVariables )", assemblyVariables);

                //
                // Add "variableValue = null" to test variables
                //
                CodeGenerator.AddCodeStatement("object variableValue = null;", IndentLevel.TwelveTabs);
                CodeGenerator.AddNewLine();

                // This emitted flag links consecutive rules that share a SkinId: once one of them
                // evaluates false, the remaining rules of that run are skipped.
                CodeGenerator.AddCodeStatement("bool ruleForCurrentSkinFailed = false;", IndentLevel.TwelveTabs);

                //
                // Generate rule code
                //
                string currentSkinId = string.Empty;
                foreach (RuleMetaData skinIdRule in rules)
                {
                    string ifStatementText = string.Empty;
                    // When SkinId changes, a reset of the flag is emitted so the next run starts
                    // fresh; the first run needs none because the flag starts false. Example: for
                    // rules A(false), A(true), B(true), the first A sets the flag, the second A is
                    // skipped, the reset runs, and the B rule returns "B".
                    if (currentSkinId != skinIdRule.SkinId)
                    {
                        if (String.IsNullOrEmpty(currentSkinId) == false)
                        {
                            CodeGenerator.AddCodeStatement("ruleForCurrentSkinFailed = false;", IndentLevel.TwelveTabs);
                        }
                        currentSkinId = skinIdRule.SkinId;
                    }

                    // Each rule gets its own active flag named by SkinId and SkinVersion, which
                    // defaults to true and is cleared by the emitted date check.
                    CodeGenerator.AddCodeStatement("bool IsSkinActive_" + skinIdRule.SkinId + "_" + skinIdRule.SkinVersion.ToString() + " = true;", IndentLevel.SixteenTabs);
                    GenerateCodeForActiveFromActiveTo(skinIdRule);

                    string ruleStatement = FormatRuleText(skinIdRule.Rule.Script, assemblyVariables, skinIdRule.CaseSensitive);

                    // An inactive skin skips the rule without setting the failure flag, so later
                    // rules with the same SkinId are still tried.
                    ifStatementText = "(!ruleForCurrentSkinFailed && IsSkinActive_" + skinIdRule.SkinId + "_" + skinIdRule.SkinVersion.ToString() + ")";

                    CodeGenerator.StartIf(ifStatementText, IndentLevel.SixteenTabs);

                    CodeGenerator.StartIf(ruleStatement, IndentLevel.SixteenTabs);

                    CodeGenerator.AddNewLine();

                    // The first rule whose condition holds returns its SkinId as a string literal,
                    // which ends the generated method.
                    CodeGenerator.AddCodeStatement("return \"" + skinIdRule.SkinId + "\";", IndentLevel.TwentyTabs);

                    CodeGenerator.EndIf(string.Empty, IndentLevel.SixteenTabs);

                    CodeGenerator.StartElse(IndentLevel.SixteenTabs);

                    CodeGenerator.AddCodeStatement("ruleForCurrentSkinFailed = true;", IndentLevel.SixteenTabs);

                    CodeGenerator.EndIf(string.Empty, IndentLevel.SixteenTabs);

                    CodeGenerator.EndIf(string.Empty, IndentLevel.SixteenTabs);
                }

                // This is reached only when no rule returned, and it gives the empty string that
                // the executor also uses for a null result.
                CodeGenerator.AddCodeStatement("return \"\";", IndentLevel.TwelveTabs);

                EndMethod(methodPtr);

            }

            EndClass(ProcessAssemblyGenerator.GetClassName(RuleEditorType.ContentManagement));

            EndNamespaces();

            CompileAssembly(ruleAssemblyId);
        }

        private void CompileAssembly(string ruleAssemblyId)
        {

            string fullFolderName = SkinAssemblyFolderName;

            // The output folder is created on demand before compiling into it.
            if (Directory.Exists(fullFolderName) == false)
            {
                Directory.CreateDirectory(fullFolderName);
            }

            string fullFileName = AssemblyNameGenerator.GetSkinAssemblyName(fullFolderName, ruleAssemblyId, "Skin.dll");
            string[] references = GetReferences();

            CompileWithRetries(this.CodeGenerator.Code, fullFileName, references);
        }

        /// <summary>
        /// Emits a run-time check that clears the rule's active flag when the time of the call
        /// falls outside the skin's ActiveFrom/ActiveTo window. Nothing is emitted when neither
        /// bound is set.
        /// </summary>
        private void GenerateCodeForActiveFromActiveTo(RuleMetaData skin)
        {
            //
            // Add rule for current skin. 
            //
            if ((skin.SkinActiveFrom != null && skin.SkinActiveFrom != null) || (skin.SkinActiveTo != null && skin.SkinActiveTo != null))
            {
                CodeGenerator.AddCodeStatement("DateTime CurrDate_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = DateTime.Now;", IndentLevel.SixteenTabs);
                if (skin.SkinActiveFrom != null && skin.SkinActiveTo != null)
                {
                    // Bounds are embedded as invariant-culture text and parsed back with the
                    // invariant culture, so the generated code does not depend on the machine's
                    // culture. The invariant general format keeps whole seconds only.
                    CodeGenerator.AddCodeStatement("DateTime SkinActiveFrom_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = " + @"DateTime.Parse(""" + skin.SkinActiveFrom.Value.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + @""", CultureInfo.InvariantCulture);", IndentLevel.SixteenTabs);
                    CodeGenerator.AddCodeStatement("DateTime SkinActiveTo_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = " + @"DateTime.Parse(""" + skin.SkinActiveTo.Value.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + @""", CultureInfo.InvariantCulture);", IndentLevel.SixteenTabs);
                    // With both bounds, the window is inclusive at each end: the flag is cleared
                    // only when now is before From or after To.
                    CodeGenerator.StartIf("!((CurrDate_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ".CompareTo(SkinActiveFrom_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ") >= 0) && (CurrDate_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ".CompareTo(SkinActiveTo_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ") <= 0))", IndentLevel.SixteenTabs);
                }
                else if (skin.SkinActiveFrom != null)
                {
                    CodeGenerator.AddCodeStatement("DateTime SkinActiveFrom_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = " + @"DateTime.Parse(""" + skin.SkinActiveFrom.Value.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + @""", CultureInfo.InvariantCulture);", IndentLevel.SixteenTabs);
                    // With only From set, the skin is inactive strictly before it.
                    CodeGenerator.StartIf("CurrDate_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ".CompareTo(SkinActiveFrom_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ") < 0", IndentLevel.SixteenTabs);
                }
                else if (skin.SkinActiveTo != null)
                {
                    CodeGenerator.AddCodeStatement("DateTime SkinActiveTo_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = " + @"DateTime.Parse(""" + skin.SkinActiveTo.Value.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + @""", CultureInfo.InvariantCulture);", IndentLevel.SixteenTabs);
                    // With only To set, the skin is inactive strictly after it.
                    CodeGenerator.StartIf("CurrDate_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ".CompareTo(SkinActiveTo_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + ") > 0", IndentLevel.SixteenTabs);
                }

                CodeGenerator.AddCodeStatement("IsSkinActive_" + skin.SkinId + "_" + skin.SkinVersion.ToString() + " = false;", IndentLevel.SixteenTabs);
                // Closes whichever if was opened by the branch above.
                CodeGenerator.EndIf("Is Skin Active", IndentLevel.SixteenTabs);
            }
        }
    }
}
