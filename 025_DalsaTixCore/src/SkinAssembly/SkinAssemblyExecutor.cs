/*
 * Picks a skin id for a job by running a compiled rule assembly. The Skin.dll for the rule
 * assembly id is loaded; if loading fails, SkinAssemblyGenerator builds it and it is loaded again.
 * Its method is then invoked with the job's variables wrapped in an
 * AssemblyInputVariableCollection.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Common.Assemblies;

namespace DalsaTix.Core.SkinAssembly
{
    public class SkinAssemblyExecutor
    {
        public string DetermineSkinForJob(string ruleAssemblyId, ProcessIdentity processIdentity, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The full class name for the ContentManagement rule type is what Execute receives as
            // fullAssemblyName and hands to ExecuteMethod as the type to call into.
            string methodName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.ContentManagement);
            return Execute(ruleAssemblyId, processIdentity, inputVariables, methodName);
        }

        private string Execute(string ruleAssemblyId, ProcessIdentity processIdentity, VariableCollection inputVariables, string fullAssemblyName)
        {
            AssemblyExecutor executor = new AssemblyExecutor(AssemblyNameGenerator.GetSkinAssemblyName(
            SkinAssemblyGenerator.SkinAssemblyFolderName, ruleAssemblyId, "Skin.dll"));

            // When the first load fails, the generator compiles a Skin.dll at the path built from
            // the same folder, id and file name, and the executor then loads again with true.
            if (executor.Load(false) == false)
            {
                SkinAssemblyGenerator generator = new SkinAssemblyGenerator();
                generator.Generate(ruleAssemblyId, processIdentity);

                executor.Load(true);
            }

            AssemblyInputVariableCollection assemblyInputVariables = new AssemblyInputVariableCollection();
            assemblyInputVariables.SetupFromJobVariables(inputVariables);

            string methodName = ProcessAssemblyGenerator.GetMethodName(0, 0, RuleEditorType.ContentManagement, string.Empty);

            object result = executor.ExecuteMethod(fullAssemblyName, methodName, new object[] { assemblyInputVariables });
            if (result != null)
            {
                // A null result becomes an empty string, which matches what the generated method
                // returns when no rule selects a skin.
                return (string)result;
            }

            return string.Empty;
        }
    }
}
