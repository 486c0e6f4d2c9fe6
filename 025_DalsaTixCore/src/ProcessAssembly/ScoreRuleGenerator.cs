/*
 * Generates C# source text for a score rule and writes it through the shared CodeGenerator.
 * GeneratePredictiveModelCodeStatement is the entry point. It emits a public int method that
 * returns the formatted rule expression, then a GetWeightageForVariable method, then a date
 * helper. GetWeightageForVariable maps a variable id and an untyped runtime value to an integer
 * weight through one emitted if block per configured weight. The private helpers append to the
 * same generator in sequence, so the order of their calls decides the layout of the emitted code.
 */
namespace DalsaTix.Core.ProcessAssembly
{
    using System;
    using System.Globalization;

    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Common.Rules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Variables;

    public partial class ScoreRuleGenerator : ProcessAssemblyGenerator
    {
        /// <summary>
        /// Does nothing when ruleMetaData is null. Otherwise it writes the rule method first, then
        /// GetWeightageForVariable and GetDateValueFromVariableValue; each call of this method
        /// emits those two helpers again.
        /// </summary>
        public void GeneratePredictiveModelCodeStatement(
            RuleMetaData ruleMetaData,
            string processName,
            AssemblyInputVariableCollection inputVariables)
        {
            if (ruleMetaData != null)
            {
                var methodKey = this.StartMethod("public int ", ruleMetaData, "( AssemblyInputVariableCollection runtimeInputVariables )", inputVariables);
                this.CodeGenerator.StartIf("runtimeInputVariables != null", IndentLevel.Level3);

                // The formatter receives this call pattern as its converter name, which ties the
                // rule expression to the GetWeightageForVariable method emitted below.
                var ruleFormatter = new RuleFormatter() { VariableConverterMethodName = "GetWeightageForVariable(var{0}, {1})" };
                var formattedScript = ruleFormatter.FormatRuleText(ruleMetaData.Rule.Script, ruleMetaData.CaseSensitive);

                this.CodeGenerator.AddCodeStatement("return " + formattedScript + ";", IndentLevel.Level3);
                    
                this.CodeGenerator.EndIf("not null", IndentLevel.Level3);
                // The generated method reaches this line only when runtimeInputVariables is null,
                // so a missing input collection scores 0.
                this.CodeGenerator.AddCodeStatement("return 0;", IndentLevel.Level3);
                this.EndMethod(methodKey);

                this.GeneratePredictiveModelAssemblyWeightMethodNameCode(ruleMetaData, processName);
                this.GenerateGetDateValueFromVariableValueCode();
            }
        }

        /// <summary>
        /// Emits the block that converts the untyped variableValue into the typed local named
        /// variableName; a null value skips conversion and leaves the local at its default.
        /// </summary>
        private void GeneratePredictiveModelFindVariableCode(ProcessVariableWeight processVariableWeight, string variableName, string processName)
        {
            this.CodeGenerator.StartIf("variableValue != null", IndentLevel.Level5);
            this.CodeGenerator.AddCodeStatement("try {", IndentLevel.Level6);
            this.CodeGenerator.AddNewLine();
            // Dates go through the emitted helper, which keeps only year, month and day, so
            // comparisons against a date-only literal ignore any time part.
            if (processVariableWeight.VariableType == (int)VariableType.Date)
            {
                this.CodeGenerator.AddCodeStatement(variableName + " = GetDateValueFromVariableValue(variableValue);", IndentLevel.Level6);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement(variableName + " =  " + VariableConverter.GetConvertCode((VariableType)processVariableWeight.VariableType) + "(variableValue);", IndentLevel.Level6);
            }

            // A FormatException from the conversion is replaced by an Exception naming the
            // variable, its declared type and the process map, with the bad runtime value spliced
            // into the message.
            this.CodeGenerator.AddCodeStatement("} catch (FormatException) {", IndentLevel.Level5);
            this.CodeGenerator.AddNewLine();
            // The blank checks test literals fixed at generation time, so whether the descriptive
            // exception or the plain rethrow applies is decided per generated variable.
            this.CodeGenerator.StartIf("!string.IsNullOrWhiteSpace(\"" + EscapeStringLiteral(processName) + "\") && !string.IsNullOrWhiteSpace(\"" + EscapeStringLiteral(processVariableWeight.DisplayName) + "\")", IndentLevel.Level6);
            this.CodeGenerator.AddCodeStatement("throw new Exception(\"Variable '" + EscapeStringLiteral(processVariableWeight.DisplayName) + "' is declared as " + VariableConverter.GetDataTypeNameAndValue((VariableType)processVariableWeight.VariableType).TypeName + " in the process map '" + EscapeStringLiteral(processName) + "', it cannot have value as '\" + variableValue + \"'\");", IndentLevel.Level5);
            this.CodeGenerator.EndIf("Close of exception", IndentLevel.Level5);
            this.CodeGenerator.AddCodeStatement("throw;", IndentLevel.Level5);
            this.CodeGenerator.AddCodeStatement("}", IndentLevel.Level5);
            this.CodeGenerator.EndIf("Check id variableValue is Null", IndentLevel.Level5);
        }

        /// <summary>
        /// Writes the runtime null check straight to the generator but only appends the comparison
        /// text to code, leaving the caller to wrap that text in an if. Example: Decimal, operator
        /// &gt;=, value 10.5 and variable weightVariable0 append " weightVariable0 &gt;= 10.5m".
        /// </summary>
        private void GeneratePredictiveModelScoreCode(ProcessVariableWeight processVariableWeight, string weightOperator, string value, string variableName, ref string code)
        {
            this.CodeGenerator.AddCodeStatement("if (variableValue == null) { Exception e = new Exception(\"Variable " + EscapeStringLiteral(processVariableWeight.DisplayName) + " was not found.\");throw e; }", IndentLevel.Level5);
            var stringValue = string.Empty;
            switch ((VariableType)processVariableWeight.VariableType)
            {
                case VariableType.Date:
                    code += " " + variableName + " " + weightOperator + " DateTime.Parse(\"" + EscapeStringLiteral(value) + "\")";
                    break;

                case VariableType.String:
                    // An empty comparison value becomes a comparison with null rather than with an
                    // empty string literal.
                    if (string.IsNullOrEmpty(value))
                    {
                        code += " " + variableName + " " + weightOperator + " null";
                    }
                    else
                    {
                        // Backslashes are doubled before quotes are escaped; in the reverse order,
                        // the backslash added for each quote would itself be doubled.
                        stringValue = value.Replace("\\", "\\\\");
                        stringValue = stringValue.Replace("\"", "\\\"");
                        // Both sides are lowered, which makes the match case-insensitive: value AB
                        // with operator == gives weightVariable0.ToLower() == "ab".
                        code += " " + variableName + ".ToLower() " + weightOperator + " \"" + stringValue.ToLower(CultureInfo.CurrentCulture) + "\"";
                    }

                    break;

                case VariableType.EncryptedText:
                case VariableType.Guid:
                case VariableType.Null:
                    stringValue = value.Replace("\\", "\\\\");
                    stringValue = stringValue.Replace("\"", "\\\"");
                    code += " " + variableName + ".ToLower() " + weightOperator + " \"" + stringValue.ToLower(CultureInfo.CurrentCulture) + "\"";
                    break;

                case VariableType.Boolean:
                    // The value is pasted as a C# keyword, so True becomes true.
                    code += " " + variableName + " " + weightOperator + " " + value.ToLower(CultureInfo.CurrentCulture);
                    break;

                case VariableType.Decimal:
                case VariableType.Money:
                    // The m suffix makes the literal a decimal; without it, a value such as 10.5
                    // would be read as a double literal.
                    code += " " + variableName + " " + weightOperator + " " + value + "m";
                    break;

                case VariableType.Float:
                    code += " " + variableName + " " + weightOperator + " " + value + "F";
                    break;

                default:
                    // Any other type uses the value text unchanged as the literal.
                    code += " " + variableName + " " + weightOperator + " " + value;
                    break;
            }
        }

        /// <summary>
        /// Only upper-limited weights get a second clause. For example, Value &gt;= 10 with Value1
        /// &lt; 20 gives " v &gt;= 10 &amp;&amp;  v &lt; 20", and the score helper emits its null
        /// check a second time.
        /// </summary>
        private void GeneratePredictiveModelRangeCode(ProcessVariableWeight processVariableWeight, string variableName, ref string code)
        {
            if (processVariableWeight.HasUpperLimit)
            {
                code += " && ";
                this.GeneratePredictiveModelScoreCode(processVariableWeight, processVariableWeight.Operator1, processVariableWeight.Value1, variableName, ref code);
            }
        }

        /// <summary>
        /// A null VariableWeights emits no blocks, so the generated method returns 0 for every
        /// variable.
        /// </summary>
        private void GeneratePredictiveModelWeightCode(RuleMetaData ruleMetaData, string processName)
        {
            if (ruleMetaData.VariableWeights == null)
            {
                return;
            }

            // Each weight is checked in turn for its variable; the last band whose condition holds
            // gives the weightage.
            int index = 0;
            foreach (ProcessVariableWeight processVariableWeight in ruleMetaData.VariableWeights)
            {
                // The running index gives each block its own local (weightVariable0,
                // weightVariable1 and so on), one per weight even when several weights share a
                // variable.
                string variableName = "weightVariable" + index++;
                ConvertVariableTypeOutput typeOutput = VariableConverter.GetDataTypeNameAndValue((VariableType)processVariableWeight.VariableType);
                this.CodeGenerator.StartIf("VariableId == \"" + EscapeStringLiteral(processVariableWeight.VariableID) + "\"", IndentLevel.Level4);
                this.CodeGenerator.AddCodeStatement(typeOutput.TypeName + " " + variableName + " = " + typeOutput.DefaultValue + ";", IndentLevel.Level5);
                this.GeneratePredictiveModelFindVariableCode(processVariableWeight, variableName, processName);

                string code = string.Empty;
                this.GeneratePredictiveModelScoreCode(processVariableWeight, processVariableWeight.Operator, processVariableWeight.Value, variableName, ref code);
                this.GeneratePredictiveModelRangeCode(processVariableWeight, variableName, ref code);
                this.CodeGenerator.StartIf(code, IndentLevel.Level5);
                // Invariant culture keeps the weight a valid C# numeric literal whatever the
                // machine's number format.
                this.CodeGenerator.AddCodeStatement("Weightage = " + processVariableWeight.Weight.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.Level6);
                this.CodeGenerator.EndIf("Weight condition", IndentLevel.Level5);
                this.CodeGenerator.EndIf("VariableId", IndentLevel.Level4);
            }
        }

        /// <summary>
        /// Emits the helper that the date branch of the conversion code calls.
        /// </summary>
        private void GenerateGetDateValueFromVariableValueCode()
        {
            this.CodeGenerator.StartMethod("private DateTime GetDateValueFromVariableValue(object variableValue)");
            this.CodeGenerator.AddCodeStatement("DateTime dateValue = Convert.ToDateTime(variableValue);", IndentLevel.Level4);
            this.CodeGenerator.AddCodeStatement("dateValue = new DateTime(dateValue.Year, dateValue.Month, dateValue.Day);", IndentLevel.Level4);
            this.CodeGenerator.AddCodeStatement("return dateValue;", IndentLevel.Level4);
            this.CodeGenerator.EndMethod("GetDateValueFromVariableValue");
        }

        private void GeneratePredictiveModelAssemblyWeightMethodNameCode(RuleMetaData ruleMetaData, string processName)
        {
            // The parameter names VariableId and variableValue must match the names used in the
            // emitted comparison and conversion code, which refers to them directly.
            this.CodeGenerator.StartMethod("public int GetWeightageForVariable(string VariableId, object variableValue)");
            this.CodeGenerator.AddNewLine();
            string weightMethodStatment = "int Weightage = 0;";
            this.CodeGenerator.AddCodeStatement(weightMethodStatment, IndentLevel.Level4);
            this.CodeGenerator.AddNewLine();
            this.GeneratePredictiveModelWeightCode(ruleMetaData, processName);
            this.CodeGenerator.AddCodeStatement("return Weightage;", IndentLevel.Level3);
            this.CodeGenerator.EndMethod("GetWeightageForVariable");
        }

        /// <summary>
        /// Escapes text for use inside a regular C# string literal in generated code. Null stays
        /// null, and concatenating null adds nothing to the surrounding string.
        /// </summary>
        private static string EscapeStringLiteral(string text)
        {
            if (text == null)
            {
                return null;
            }

            // Backslash is escaped first so the backslashes added by later replacements are not
            // doubled. CR, LF and the three Unicode line separators are escaped because a regular
            // literal cannot span lines. Example: a"b\ becomes a\"b\\.
            return text.Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n")
                .Replace("\u0085", "\\u0085")
                .Replace("\u2028", "\\u2028")
                .Replace("\u2029", "\\u2029");
        }
    }
}
