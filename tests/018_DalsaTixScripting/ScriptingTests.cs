/*
 * Runs the scripting executors on types compiled into the test assembly. These are a compiled
 * script class found by name, a CLR component method found by type and method name, and the
 * decision-table and document-set helpers applied to dynamic arrays. InvoiceScript and Calculator
 * are the targets the first two tests load by assembly location or name and full type name.
 */
using System;
using DalsaTix.Common;
using DalsaTix.Scripting.DotNetAssembly;
using DalsaTix.Scripting.ScriptAssembly;
using DalsaTix.Scripting.Utilities;
using Xunit;

namespace Tests.Scripting
{
    public class ScriptingTests
    {
        [Fact]
        public void CompiledScriptReadsInputsAndWritesOutputs()
        {
            // Each parameter array holds names in row 0, type names in row 1 and values in row 2;
            // outputs start null.
            var parameters = new ScriptMethodParameters
            {
                ClassName = typeof(InvoiceScript).FullName,
                StartMethod = "Run",
                ScriptMethodVariables = new ScriptMethodVariables
                {
                    AssemblyNameAndLocation = typeof(InvoiceScript).Assembly.Location,
                    InputParameterArray = new object[,] { { "Net", "Rate" }, { "Decimal", "Decimal" }, { 100m, 0.2m } },
                    OutputParameterArray = new object[,] { { "Gross" }, { "Decimal" }, { null } },
                },
            };

            new ScriptExecutor().ExecuteCompiledScript(parameters, true);

            // 100 × (1 + 0.2) gives the expected 120; the test reads the key gross even though the
            // script writes Gross.
            Assert.Equal(120m, parameters.ScriptMethodVariables.ScriptParameters.OutputVariables["gross"]);
        }

        [Fact]
        public void ClrComponentMethodIsInvokedWithMappedInputs()
        {
            var parameters = new AssemblyMethodParameters
            {
                ClrCompId = typeof(Calculator).Assembly.FullName,
                ClrTypeId = typeof(Calculator).FullName,
                ClrMethodId = "Multiply",
                DuplicateMethodNo = 1,
                ClrCompInputs = new object[,] { { "a", "b", "result" }, { "Int32", "Int32", "Int32" }, { 6, 7, null } },
                ProcessedVariables = new AssemblyMethodVariables(),
            };

            var output = (object[,])new DotNetAssemblyExecutor().InternalExecuteClrComponent(parameters, AppDomain.CurrentDomain.BaseDirectory).OutputVariables;

            // The output array keeps the inputs' layout, with the name in row 0 and the value in
            // row 2; 6 × 7 = 42.
            Assert.Equal("result", output[0, 0]);
            Assert.Equal(42, output[2, 0]);
        }

        [Fact]
        public void DecisionTableHitsAreCollected()
        {
            dynamic hits = new object[] { 2.0, 4.0, null, 9.0 };

            // The null hit is skipped: 2 + 4 + 9 = 15, and the average over the three non-null
            // hits is 15 / 3 = 5.
            Assert.Equal(new object[] { 15.0 }, (object[])DecisionTableHelper.ApplyCollectOperator(hits, (short)CollectPolicyOperator.Sum));
            Assert.Equal(new object[] { 5.0 }, (object[])DecisionTableHelper.ApplyCollectOperator(hits, (short)CollectPolicyOperator.Average));
            // The non-null hits come back as text, in their order.
            Assert.Equal(new[] { "2", "4", "9" }, DecisionTableHelper.GetValuesAt(hits, 0));
        }

        [Fact]
        public void DocumentSetRulesCompareEveryDocument()
        {
            dynamic amounts = new[] { 5.0, 7.0, 7.0, 9.0 };

            // Of 5, 7, 7 and 9, only 9 exceeds 8, and none equals 6.
            Assert.True(DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule(amounts, 8.0, ">"));
            Assert.False(DocumentSetRuleFunctionsExecutor.ExecuteDocumentSetRule(amounts, 6.0, "="));
            // Two amounts, 5 and 9, differ from 7, so a required count of 2 holds and a count of 3
            // does not.
            Assert.True(DocumentSetRuleFunctionsExecutor.Unique(amounts, "!=", 7.0, 2));
            Assert.False(DocumentSetRuleFunctionsExecutor.Unique(amounts, "!=", 7.0, 3));
        }
    }

    public class InvoiceScript
    {
        [StartMethod]
        public void Run(ScriptParameters parameters)
        {
            // The inputs arrive as objects and must be unboxed as decimal.
            parameters.OutputVariables["Gross"] = (decimal)parameters.InputVariables["Net"] * (1 + (decimal)parameters.InputVariables["Rate"]);
        }
    }

    public class Calculator
    {
        public int Multiply(int a, int b)
        {
            return a * b;
        }
    }
}
