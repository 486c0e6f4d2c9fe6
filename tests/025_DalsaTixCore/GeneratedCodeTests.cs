/*
 * Covers two run-time compilation paths. DotNetController validates C# script text that uses the
 * DalsaTix.Core StartMethod attribute and reports compiler error numbers for broken code.
 * ProcessAssemblyGenerator builds an in-memory assembly from a condition rule, and
 * AssemblyExecutor loads it and runs the generated method against job variables. Server settings
 * are cached only around the generation step.
 */
using System.Linq;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.Caching;
using DalsaTix.Core;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Code generated at run time is compiled against the parts' own assemblies, which this build
    /// holds in one library.
    /// </summary>
    public class GeneratedCodeTests
    {
        /// <summary>
        /// Wraps the source as a C# script that lists only System.dll. The valid script still
        /// compiles while using DalsaTix.Core, so validation must supply that reference itself.
        /// </summary>
        private static DotNetScriptValidationResult Validate(string source)
        {
            var script = new DotNetScript { ScriptType = DotNetScript.DotNetScriptType.CSharp, ScriptText = source, References = new DotNetReferenceIdentityCollection() };
            script.References.Add(new DotNetReferenceIdentity { ReferencePath = "System.dll" });
            return new DotNetController().ValidateDotNetScript(script);
        }

        [Fact]
        public void AScriptWithAStartMethodValidatesAndABrokenOneGivesItsCompilerErrors()
        {
            var valid = Validate("using DalsaTix.Core; namespace S { public class Run { [StartMethod] public void Go(ScriptParameters p) { } } }");
            // Assigning a string to an int is the only error, which the C# compiler reports as
            // CS0029.
            var broken = Validate("using DalsaTix.Core; namespace S { public class Run { [StartMethod] public void Go(ScriptParameters p) { int x = \"a\"; } } }");

            Assert.Empty(valid.ValidationErrors);
            // ClassName is the namespace-qualified name of the class holding the StartMethod.
            Assert.Equal("S.Run", valid.ClassName);
            Assert.Equal(new[] { "CS0029" }, broken.ValidationErrors.Select(e => e.ErrorNumber).ToArray());
        }

        [Fact]
        public void ARuleAssemblyIsGeneratedAndItsRuleEvaluates()
        {
            var variables = new VariableCollection();
            // A and B between the ¬ marks refer to the rule inputs added below. With A = 2 and B =
            // 3 the condition reads 2 + 3 = 5, which holds.
            var rule = new Rule { Script = "¬A¬ + ¬B¬ = 5", RuleType = RuleEditorType.Condition };
            foreach (var id in new[] { "A", "B" })
            {
                variables.Add(new Variable { Identity = new VariableIdentity { Id = id }, Value = id == "A" ? 2 : 3, VariableType = VariableType.Number });
                rule.RuleInputs.Add(new RuleInput { Id = id, VariableType = VariableType.Number });
            }

            // InMemoryAssembly keeps the compiled assembly in memory, so LoadInMemoryAssembly can
            // take it below without a file.
            var rules = new TestRules { InMemoryAssembly = true, InputVariables = variables };
            // NodeId 1 here has to match the node number passed to GetMethodName when the method
            // is executed.
            rules.Rules.Add(RuleEditorType.Condition, new RuleMetaDataCollection { new RuleMetaData { Rule = rule, RuleType = RuleEditorType.Condition, NodeId = 1 } });
            // The server's own variables come from its store (none here).
            Repositories.Register<IVariableRepository>().On("GetVariables2", args => new VariableCollection());
            ServerSettingsCache.AddItem(new ServerSettings());
            CompilationResults compiled;
            try
            {
                compiled = new ProcessAssemblyGenerator { TestRules = rules }.Generate(new ProcessIdentity { Name = "P" });
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // As the process assembly executor runs a condition node.
            var inputs = new AssemblyInputVariableCollection();
            // The executor's inputs are built from the same A and B values the rule was generated
            // for.
            inputs.SetupFromJobVariables(variables);
            var executor = new AssemblyExecutor();
            executor.LoadInMemoryAssembly(compiled.CompilerResults.CompiledAssembly);
            // The generator's own naming helpers locate the class and method, so the test does not
            // hard-code generated names. True means the condition 2 + 3 = 5 was evaluated.
            Assert.Equal(true, executor.ExecuteMethod(ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Condition), ProcessAssemblyGenerator.GetMethodName(1, 0, RuleEditorType.Decision, string.Empty), inputs));
        }
    }
}
