#pragma warning disable 1591 
#pragma warning disable 1570
#pragma warning disable 1572
#pragma warning disable 1587
namespace DalsaTix.Core.ProcessAssembly
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.AssemblyGeneration;
    using DalsaTix.Core.CalculationNode;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Variables;
    using DalsaTix.Scripting;

    #pragma warning restore 1591

    /// <summary>
    /// Class to Generate c# code for QU rules based on the conditions.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is acceptable")]
    public class ProcessAssemblyGenerator
    {
        /// <summary>Process assembly condition code text.</summary>
        private const string CheckStringConditionText = " is string";

        /// <summary>Ids of the expression nodes whose methods have already been generated.</summary>
        private readonly List<short> processedExpressionNodes = new List<short>();

        /// <summary>Code generator for the process assembly source.</summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Private class")]
        [SuppressMessage("Microsoft.Design", "CA1051", Justification = "Private class")]
        protected internal CSharpCodeGenerator CodeGenerator;

        /// <summary>Process assembly namespace</summary>
        private string assemblyNamespace = "Agility.ProcessAssembly";

        /// <summary>Rule Variables Processor.</summary>
        private RuleVariablesProcessor ruleVariablesProcessor = new RuleVariablesProcessor();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessAssemblyGenerator"/> class.
        /// </summary>
        public ProcessAssemblyGenerator()
        {
            this.TestRules = new TestRules();
        }

        /// <summary>Gets or sets the test rules.</summary>
        /// <value>
        /// The test rules.
        /// </value>
        public TestRules TestRules { get; set; }

        /// <summary>
        /// Gets the process assembly folder path.
        /// </summary>
        public static string ProcessAssemblyFolderPath
        {
            get { return FileAccessor.GetOutputFolder + @"Generated Assemblies\Process Assemblies\"; }
        }

        /// <summary>
        /// Gets the script assembly folder path.
        /// </summary>
        public static string ProcessScriptAssemblyFolderPath
        {
            get { return FileAccessor.GetOutputFolder + @"Generated Assemblies\Script Assemblies\"; }
        }

        /// <summary>Gets or sets assembly namespace</summary>
        protected internal string AssemblyNamespace
        {
            get
            {
                return this.assemblyNamespace;
            }

            set
            {
                this.assemblyNamespace = value;
            }
        }

        /// <summary>Gets method name string according to the node id and its destination id</summary>
        /// <param name="nodeId">Node id for the method name.</param>
        /// <param name="destinationId">Destination node id for the method name.</param>
        /// <param name="ruleEditorType">Rule type for which to set the method name.</param>
        /// <param name="methodTag">Tag for for the method name.</param>
        /// <returns>Method name</returns>
        public static string GetMethodName(short nodeId, short destinationId, RuleEditorType ruleEditorType, string methodTag)
        {
            string methodName = string.Empty;
            string methodDestinationSeperator = "_";

            if (ruleEditorType != RuleEditorType.SkinDetermination)
            {
                // For example, node 3, destination 7 and tag "X" give "Evaluate_3_7X". An empty
                // tag gives "Evaluate_3_7".
                methodName = "Evaluate" + "_" + nodeId.ToString(CultureInfo.InvariantCulture) + methodDestinationSeperator + destinationId.ToString(CultureInfo.InvariantCulture) + methodTag;
            }
            else
            {
                methodName = "DetermineSkinForJob";
            }

            return methodName;
        }

        /// <summary>Gets fully qualified output Class name based on the type of the rule editor.</summary>
        /// <param name="ruleEditorType">RuleEditorType to derive the output class name from.</param>
        /// <returns>Returns the output class name.</returns>
        public static string GetFullClassName(RuleEditorType ruleEditorType)
        {
            string assemblyNamespace = ruleEditorType == RuleEditorType.SkinDetermination ? "Agility.SkinAssembly" : "Agility.ProcessAssembly";

            // For example, Condition gives "Agility.ProcessAssembly.ConditionClass".
            return assemblyNamespace + "." + ruleEditorType + "Class";
        }

        /// <summary>Gets Class name based on the type of the rule editor.</summary>
        /// <param name="ruleEditorType">RuleEditorType to derive the output class name from.</param>
        /// <returns>Returns the output class name.</returns>
        public static string GetClassName(RuleEditorType ruleEditorType)
        {
            string className = ruleEditorType + "Class";

            return className;
        }

        /// <summary>Generates source code and populates field values</summary>
        /// <param name="processIdentity">Process name parameter for source code generation</param>
        /// <param name="ruleEditorType">Rule editor type for generation</param>
        /// <param name="rules">The collection of rules</param>
        public void GenerateCommonCodeForRules(ProcessIdentity processIdentity, RuleEditorType ruleEditorType, RuleMetaDataCollection rules)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("rules", rules);

            // Expression node rules go into "ExpressionClass" rather than "ExpressionNodeClass",
            // so this name differs from what GetClassName and GetFullClassName return for that
            // type.
            string className = ruleEditorType + "Class";

            if (ruleEditorType == RuleEditorType.ExpressionNode)
            {
                className = "ExpressionClass";
            }

            this.BeginClass(className);
            foreach (RuleMetaData ruleMetaData in rules)
            {
                if (ruleMetaData.IsConditionalRule)
                {
                    AssemblyInputVariableCollection inputVariables = this.GetRuntimeVariables(ruleMetaData.Rule.RuleInputs);
                    this.GenerateConditionalRuleCode(ruleMetaData, inputVariables, processIdentity.Name);
                }
                else if ((ruleMetaData.RuleType == RuleEditorType.CalculationNode) ||
                         (ruleMetaData.RuleType == RuleEditorType.ExpressionNode))
                {
                    // processedExpressionNodes is an instance field and is never cleared, so a
                    // node's methods are emitted only once per generator instance. Every rule of
                    // that node is gathered by GetNodeRules on the first visit, and later rules
                    // with the same NodeId are skipped. Reusing an instance for a second Generate
                    // call would also skip nodes already seen.
                    if (!this.processedExpressionNodes.Contains(ruleMetaData.NodeId))
                    {
                        this.processedExpressionNodes.Add(ruleMetaData.NodeId);
                        // Rules of the node without a method tag are merged into a single method,
                        // named after the first of them.
                        RuleMetaDataCollection nonTaggedRuleMetaDataCollection = this.GetNodeRules(rules, ruleMetaData.NodeId, false);

                        if (nonTaggedRuleMetaDataCollection.Count > 0)
                        {
                            this.GenerateExpressionNodeMethod(nonTaggedRuleMetaDataCollection, processIdentity.Name);
                        }

                        // Each tagged rule gets its own method. The tag is appended to the method
                        // name, which keeps these methods distinct from the untagged one for the
                        // same node.
                        List<RuleMetaData> taggedRuleMetaDataCollection = this.GetNodeRules(rules, ruleMetaData.NodeId, true);

                        foreach (RuleMetaData node in taggedRuleMetaDataCollection)
                        {
                            RuleMetaDataCollection bundle = new RuleMetaDataCollection();
                            bundle.Add(node);
                            this.GenerateExpressionNodeMethod(bundle, processIdentity.Name);
                        }
                    }
                }
                else if (ruleMetaData.RuleType == RuleEditorType.Score)
                {
                    ScoreRuleGenerator scoreRuleGenerator = new ScoreRuleGenerator();
                    // The score generator writes into the shared code generator and then hands it
                    // back. This keeps the score methods inside the class that is currently open.
                    scoreRuleGenerator.CodeGenerator = this.CodeGenerator;
                    AssemblyInputVariableCollection inputVariables = this.GetRuntimeVariables(ruleMetaData.Rule.RuleInputs);
                    scoreRuleGenerator.GeneratePredictiveModelCodeStatement(ruleMetaData, processIdentity.Name, inputVariables);
                    this.CodeGenerator = scoreRuleGenerator.CodeGenerator;
                }
            }

            // The helper functions are emitted once per class, after all rule methods, and only
            // for calculation and expression node classes.
            if (ruleEditorType == RuleEditorType.CalculationNode ||
                 ruleEditorType == RuleEditorType.ExpressionNode)
            {
                this.CodeGenerator = CalculationNodeAssemblyGenerator.GenerateCodeForFunctions(this.CodeGenerator);
            }

            this.EndClass(className);
        }

        /// <summary>Gets the refernence assemblies</summary>
        /// <returns>String array of references to add</returns>
        public string[] GetReferences()
        {
            string coreAssemblyLocation = FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll");
            string coreCommonAssemblyLocation = FileAccessor.GetAssemblyReferencePath("DalsaTix.Common.dll");
            string scriptingAssemblyLocation = FileAccessor.GetAssemblyReferencePath("DalsaTix.Scripting.dll");
            string integrationCommonAssemblyLocation = FileAccessor.GetAssemblyReferencePath("DalsaTix.Integration.Common.dll");

            return new[] { "Microsoft.CSharp.dll", "System.Core.dll", "System.Web.dll", coreAssemblyLocation, coreCommonAssemblyLocation, scriptingAssemblyLocation, integrationCommonAssemblyLocation };
        }

        /// <summary>
        /// Populates the Document and Folder data Fields in the Assembly Input Variable Collection.
        /// </summary>
        /// <param name="ruleInputCollection">The collection of rule inputs.</param>
        public void PopulateRuleVariables(RuleInputCollection ruleInputCollection)
        {
            if (ruleInputCollection != null && ruleInputCollection.Count > 0)
            {
                // A null or empty input collection leaves the current variables unchanged rather
                // than clearing them.
                this.ruleVariablesProcessor.AllVariables = ruleInputCollection.ConvertToVariables();
            }
        }

        /// <summary>
        /// Populates the process Variables
        /// </summary>
        /// <param name="processIdentity">The process in which the rule method is used</param>
        public void PopulateProcessVariables(ProcessIdentity processIdentity)
        {
            this.ruleVariablesProcessor.PopulateRuleVariables(processIdentity);
        }

        /// <summary>
        /// Generates assemblies based on the Conditional rules of different process.
        /// </summary>
        /// <param name="processIdentity">A process name and version identity pair</param>
        /// <returns>The compilation results</returns>
        public CompilationResults Generate(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            Dictionary<RuleEditorType, RuleMetaDataCollection> rules = new Dictionary<RuleEditorType, RuleMetaDataCollection>();
            // In test mode, rules come from TestRules instead of being read from the stored
            // process. Only that dictionary can supply rule types that GetRules never requests,
            // such as ExpressionNode.
            if (this.TestRules.InMemoryAssembly == false)
            {
                rules = this.GetRules(processIdentity);
            }
            else
            {
                rules = this.TestRules.Rules;
            }

            // When no rule type has rules, nothing is generated and null is returned, so callers
            // must handle a null result.
            if (rules.Keys.Count > 0)
            {
                this.BeginNamespaces();

                // The processor is given the test rules before the variables are populated, so in
                // test mode the variables reflect the test setup.
                this.ruleVariablesProcessor.TestRules = this.TestRules;
                this.ruleVariablesProcessor.PopulateRuleVariables(processIdentity);

                // Each rule type becomes one class within the single namespace that is opened
                // before this loop and closed after it.
                foreach (RuleEditorType ruleEditorType in rules.Keys)
                {
                    this.GenerateCommonCodeForRules(processIdentity, ruleEditorType, rules[ruleEditorType]);
                }

                this.EndNamespaces();

                return this.CompileAssembly(processIdentity);
            }

            return null;
        }

        /// <summary>To Generate code for conditional rules given the list of conditions and columns.</summary>
        /// <param name="ruleMetaData">Rule data for source code generation.</param>
        /// <param name="inputVariables">Collection of variables that serve as input to be processed.</param>
        /// <param name="processName">Used to prefix the name of the condition or destination function.</param>
        public void GenerateConditionalRuleCode(RuleMetaData ruleMetaData, AssemblyInputVariableCollection inputVariables, string processName)
        {
            ArgumentValidator.ValidateForNotNull("ruleData", ruleMetaData);

            string methodName = this.StartMethod("public bool ", ruleMetaData, "( AssemblyInputVariableCollection runtimeInputVariables )", inputVariables);

            // To check each condition:
            this.GenerateMethodBlockForCondition(inputVariables, processName, ruleMetaData);

            this.EndMethod(methodName);
        }

        /// <summary>
        /// Generate code for the expression node rule type.
        /// </summary>
        /// <param name="rulesMetaData">Collection of rule meta data</param>
        /// <param name="processName">Name of the process</param>
        public void GenerateExpressionNodeMethod(RuleMetaDataCollection rulesMetaData, string processName)
        {
            ArgumentValidator.ValidateForNotNull("ruleData", rulesMetaData);

            AssemblyInputVariableCollection allRuntimeVariables = new AssemblyInputVariableCollection();

            foreach (RuleMetaData rule in rulesMetaData)
            {
                this.GetRuntimeVariables(rule.Rule.RuleInputs).ForEach(RuntimeVariable =>
                {
                    // Variables are kept unique by VarId across all rules of the node, and the
                    // first occurrence wins.
                    if (!allRuntimeVariables.Exists(@var => @var.VarId == RuntimeVariable.VarId))
                    {
                        allRuntimeVariables.Add(RuntimeVariable);
                    }
                });
            }

            CalculationNodeAssemblyGenerator calculationNodeAssemblyGenerator = new CalculationNodeAssemblyGenerator();

            // The method signature is taken from the first rule, so the collection must not be
            // empty, or indexing it throws.
            string methodName = this.StartMethod("public ExpressionNodeVariableCollection ", rulesMetaData[0], "( ExpressionNodeVariableCollection runtimeInputVariables )", allRuntimeVariables);
            this.CodeGenerator.AddCodeStatement("ExpressionNodeVariableCollection outputVariables = new  ExpressionNodeVariableCollection();", IndentLevel.Four);
            this.CodeGenerator = calculationNodeAssemblyGenerator.GenerateCodeForCalculationScript(rulesMetaData, allRuntimeVariables, processName, this.ruleVariablesProcessor.AllVariables, this.CodeGenerator);
            this.EndMethod(methodName);
        }

        /// <summary>
        /// Processes the document fields for both test and actual variables.
        /// </summary>
        /// <param name="processVariables">Collection of process variables.</param>
        protected internal void ProcessDocumentAndFolderFields(VariableCollection processVariables)
        {
            this.ruleVariablesProcessor.ProcessDocumentAndFolderFields(processVariables);
        }

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        protected internal void AddVariables(VariableCollection variableCollection)
        {
            if (variableCollection != null)
            {
                // Variables are added only when they are not already present. A null collection is
                // ignored.
                this.ruleVariablesProcessor.AllVariables.AddUniqueRange(variableCollection);
            }
        }

        /// <summary>Gets runtime variable ids for method call argument and returns runtime input variable collection</summary>
        /// <param name="ruleInputs">Collection of rule inputs</param>
        /// <returns>Assembly input variable collection</returns>
        protected internal AssemblyInputVariableCollection GetRuntimeVariables(RuleInputCollection ruleInputs)
        {
            ArgumentValidator.ValidateForNotNull("ruleInputs", ruleInputs);

            AssemblyInputVariableCollection assemblyInputVariableCollection = new AssemblyInputVariableCollection();

            VariableCollection allTheVariables = new VariableCollection();

            // The processor resolves the inputs into job variables, and those shape the runtime
            // variable collection.
            allTheVariables = this.ruleVariablesProcessor.ProcessRuleInputs(ruleInputs);
            assemblyInputVariableCollection.SetupFromJobVariables(allTheVariables);

            return assemblyInputVariableCollection;
        }

        /// <summary>Compiles the assemblies based on conditions and rule processors for each process.</summary>
        /// <param name="processIdentity">Process name parameter for source code generation</param>
        /// <returns>Compilation assembly</returns>
        protected internal CompilationResults CompileAssembly(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            var outputFolder = string.Empty;
            string outputAssemblyFileName = string.Empty;

            // For in-memory compilation, the output file name stays empty and no folder is
            // created.
            if (this.TestRules.InMemoryAssembly == false)
            {
                outputFolder = ProcessAssemblyFolderPath;

                if (!Directory.Exists(outputFolder))
                {
                    Directory.CreateDirectory(outputFolder);
                }

                // The file name is built from the process id and version, so each process version
                // compiles to its own "Conditions.dll" assembly.
                outputAssemblyFileName = AssemblyNameGenerator.GetProcessAssemblyName(outputFolder, processIdentity.Id.ToString(), processIdentity.Version, "Conditions.dll");
            }

            string[] referenceAssemblies = this.GetReferences();
            CompilationResults compilationResult = this.CompileWithRetries(this.CodeGenerator.Code, outputAssemblyFileName, referenceAssemblies);

            return compilationResult;
        }

        /// <summary>Compiles the assemblies based on conditions and rule processors for each process.</summary>
        /// <param name="sourceCode">Process name parameter for source code generation</param>
        /// <param name="outputAssemblyFileName">Name of the file to store the assembly.</param>
        /// <param name="additionalReferenceAssemblies">References to assemblies required for building the process assembly.</param>
        /// <returns>Compilation assembly</returns>
        protected internal CompilationResults CompileWithRetries(StringBuilder sourceCode, string outputAssemblyFileName, string[] additionalReferenceAssemblies)
        {
            var tempFilePath = string.Empty;

            if (this.TestRules.InMemoryAssembly == false)
            {
                var tempFolder = ProcessAssemblyFolderPath + @"Temp\";

                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                // A GUID without dashes gives every compile its own temporary file, so parallel
                // compilations do not overwrite each other.
                string tempFileName = Guid.NewGuid().ToString("N");

                tempFilePath = tempFolder + tempFileName + ".dll";
            }

            // The in-memory flag is passed through, so test compilations use the empty output name
            // and the empty temp path set above.
            return AssemblyGenerator.Instance.CompileWithRetries(sourceCode, outputAssemblyFileName, true, tempFilePath, additionalReferenceAssemblies, false, null, null, this.TestRules.InMemoryAssembly, false);
        }

        /// <summary>
        /// Creates and formats source code comments to start namespace
        /// </summary>
        protected internal virtual void BeginNamespaces()
        {
            // An existing generator is reused rather than replaced. Code appended by earlier calls
            // on this instance stays in the output.
            if (this.CodeGenerator == null)
            {
                this.CodeGenerator = new CSharpCodeGenerator();
            }

            this.CodeGenerator.AddUsingStatement("System");
            this.CodeGenerator.AddUsingStatement("System.Globalization");
            this.CodeGenerator.AddUsingStatement("System.Reflection");
            this.CodeGenerator.AddUsingStatement("System.Reflection.Emit");
            this.CodeGenerator.AddUsingStatement("System.Collections.Generic");
            this.CodeGenerator.AddUsingStatement("System.IO");
            this.CodeGenerator.AddUsingStatement("System.Text");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.ProcessAssembly");
            this.CodeGenerator.AddUsingStatement("Microsoft.CSharp");
            this.CodeGenerator.AddUsingStatement("Microsoft.CSharp.RuntimeBinder");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Variables");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Scripting.ExpressionNode");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Scripting.Utilities");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Common.ErrorHandling");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Enumerations");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Constants");
            this.CodeGenerator.AddUsingStatement("System.Web");
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.StartNamespace(this.assemblyNamespace);
        }

        /// <summary>
        /// Creates and formats source code comments to start class
        /// </summary>
        /// <param name="assemblyClassName">Class Name to be generated</param>
        protected internal void BeginClass(string assemblyClassName)
        {
            // The classes are marked Serializable and derive from MarshalByRefObject, so instances
            // can be used across an AppDomain boundary.
            this.CodeGenerator.AddAttribute("Serializable");
            string inheritsFrom = "public class " + assemblyClassName + " : MarshalByRefObject";

            this.CodeGenerator.StartClass(inheritsFrom);
        }

        /// <summary>
        /// Creates and formats source code comments to end class
        /// </summary>
        /// <param name="assemblyClassName">Class Name to be generated</param>
        protected internal void EndClass(string assemblyClassName)
        {
            this.CodeGenerator.EndClass(assemblyClassName);
        }

        /// <summary>
        /// To generate code for the required variables.
        /// </summary>
        /// <param name="inputVariables">Collection of variables to be used as input variables.</param>
        /// <param name="generator">Code generator object for function code</param>
        /// <param name="caseSensitiveComparison">Flag to specify if the comparison should be case sensitive.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        protected internal void GenerateInputVariablesSourceCode(AssemblyInputVariableCollection inputVariables, CSharpCodeGenerator generator, bool caseSensitiveComparison)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("generator", generator);

            foreach (AssemblyInputVariable variable in inputVariables)
            {
                this.GenerateInputVariableVariableSourceCode(variable.VarId, caseSensitiveComparison);
            }
        }

        /// <summary>
        /// Creates and formats source code comments to end namespace
        /// </summary>
        protected internal void EndNamespaces()
        {
            this.CodeGenerator.EndNamespace(this.assemblyNamespace);
        }

        /// <summary>
        /// To format the rule text based on the variable type object.
        /// </summary>
        /// <param name="ruleText">Text to be fomatted as per the variable type object.</param>
        /// <param name="inputVariables">Input variables for the condition text</param>
        /// <param name="caseSensitiveComparison">flag to specify case cenitive comparison.</param>
        /// <returns>Formatted rule text.</returns>
        protected internal string FormatRuleText(string ruleText, AssemblyInputVariableCollection inputVariables, bool caseSensitiveComparison)
        {
            RuleFormatter formatter = new RuleFormatter();

            if (inputVariables != null)
            {
                // The query result is never null, so the check on line 526 always passes and
                // VariableFormatter is always assigned, even when no variables are dates.
                var inputDateVariables = from x in inputVariables
                                         where (x.VarType == VariableType.Date) || (x.VarType == VariableType.NullableDate)
                                         select x;

                if (inputDateVariables != null)
                {
                    formatter.VariableFormatter = new Dictionary<string, RuleInputInfo>();

                    foreach (AssemblyInputVariable varDate in inputDateVariables)
                    {
                        RuleInputInfo ruleInput = new RuleInputInfo();

                        // The key is the variable id with a fixed suffix appended. Line 548 adds
                        // the entry under the same concatenation, so the two must stay identical
                        // or the duplicate check stops matching.
                        string key = varDate.VarId + "3A1A040A6EDB4E268AA4A6B1A6F2ADB5";

                        // A nullable date gets the date format and is also marked nullable. A
                        // plain date gets only the date format.
                        if (varDate.VarType == VariableType.NullableDate)
                        {
                            ruleInput.Nullable = true;
                            ruleInput.ApplyDateFormat = true;
                        }
                        else if (varDate.VarType == VariableType.Date)
                        {
                            ruleInput.ApplyDateFormat = true;
                        }

                        if (!formatter.VariableFormatter.ContainsKey(key))
                        {
                            formatter.VariableFormatter.Add(varDate.VarId + "3A1A040A6EDB4E268AA4A6B1A6F2ADB5", ruleInput);
                        }
                    }

                    List<AssemblyInputVariable> docSetVars = inputVariables.FindAll(x => formatter.IsDocumentSetVariable(x.VarId));

                    if (docSetVars.Count > 0)
                    {
                        foreach (AssemblyInputVariable docSetVar in docSetVars)
                        {
                            // Only ids containing at least three underscores get the document set
                            // format. For example, "A_B_C_D" qualifies, while "A_B_C" does not.
                            if (docSetVar.VarId.Count(x => x.Equals('_')) >= 3)
                            {
                                // .COUNT fields are not given a document set format.
                                if (!docSetVar.VarId.EndsWith(".COUNT", StringComparison.OrdinalIgnoreCase))
                                {
                                    RuleInputInfo ruleInput = new RuleInputInfo();
                                    string key = docSetVar.VarId;
                                    ruleInput.ApplyDocumentSetFormat = true;

                                    // Ids that repeat in the input are formatted once, and the
                                    // first entry wins.
                                    if (!formatter.VariableFormatter.ContainsKey(key))
                                    {
                                        formatter.VariableFormatter.Add(docSetVar.VarId, ruleInput);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return formatter.FormatRuleText(ruleText, caseSensitiveComparison);
        }

        /// <summary>To generate method block if, else if and else blocks based on the condition text</summary>
        /// <param name="inputVariables">List of input variables in the condition</param>
        /// <param name="processName">Process Name</param>
        /// <param name="ruleMetaData">Rule meta data</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "processName", Justification = "To be refactored")]
        protected internal void GenerateMethodBlockForCondition(AssemblyInputVariableCollection inputVariables, string processName, RuleMetaData ruleMetaData)
        {
            ArgumentValidator.ValidateForNotNull("ruleMetaData", ruleMetaData);

            // The rule script becomes the if condition, formatted with the date and document set
            // rules built in FormatRuleText.
            string conditionText = this.FormatRuleText(ruleMetaData.Rule.Script, inputVariables, ruleMetaData.CaseSensitive);

            // The generated method returns true when the condition holds and false otherwise.
            this.CodeGenerator.StartIf(conditionText, IndentLevel.Four);
            this.CodeGenerator.AddCodeStatement("return true;", IndentLevel.Five);
            this.CodeGenerator.EndIf(conditionText, IndentLevel.Four);

            this.CodeGenerator.StartElse(IndentLevel.Four);
            this.CodeGenerator.AddCodeStatement("return false;", IndentLevel.Five);
            this.CodeGenerator.EndElse(IndentLevel.Four);
        }

        /// <summary>Gets rule objects of QU Rules</summary>
        /// <param name="processIdentity">The process identity for which rules should be retrieved.</param>
        /// <returns>Dictionary of collections of rules</returns>
        protected Dictionary<RuleEditorType, RuleMetaDataCollection> GetRules(ProcessIdentity processIdentity)
        {
            Dictionary<RuleEditorType, RuleMetaDataCollection> ruleCollectionDictionary = new Dictionary<RuleEditorType, RuleMetaDataCollection>();
            List<RuleEditorType> ruleTypes = new List<RuleEditorType>();
            // Only these types are read from the stored process. ExpressionNode and
            // SkinDetermination rules are never fetched here.
            ruleTypes.Add(RuleEditorType.Condition);
            ruleTypes.Add(RuleEditorType.CommonCodeAndDestination);
            ruleTypes.Add(RuleEditorType.Skin);
            ruleTypes.Add(RuleEditorType.SkinCondition);
            ruleTypes.Add(RuleEditorType.CalculationNode);

            ruleTypes.Add(RuleEditorType.Score);

            RuleInputCollection allTheInputs = new RuleInputCollection();
            // All known variables are handed to the reader as rule inputs, so the processor must
            // be populated before this runs.
            allTheInputs.ConvertFromVariables(this.ruleVariablesProcessor.AllVariables);

            ProcessReader processReader = new ProcessReader();
            foreach (RuleEditorType ruleType in ruleTypes)
            {
                RuleMetaDataCollection ruleCollection = processReader.GetRulesOfType(processIdentity, allTheInputs, ruleType);
                // Types with no rules get no key, so Generate emits no empty classes for them.
                if ((ruleCollection != null) && (ruleCollection.Count > 0))
                {
                    ruleCollectionDictionary.Add(ruleType, ruleCollection);
                }
            }

            return ruleCollectionDictionary;
        }

        /// <summary>Gets rule objects of QU Rules</summary>
        /// <param name="processIdentity">The process identity for which rules should be retrieved.</param>
        /// <param name="ruleType">Rule type parameter for source code generation</param>
        /// <returns>RuleMetaDataCollection</returns>
        protected RuleMetaDataCollection GetRulesOfType(ProcessIdentity processIdentity, RuleEditorType ruleType)
        {
            RuleInputCollection allTheInputs = new RuleInputCollection();
            allTheInputs.ConvertFromVariables(this.ruleVariablesProcessor.AllVariables);

            ProcessReader processReader = new ProcessReader();

            return processReader.GetRulesOfType(processIdentity, allTheInputs, ruleType);
        }

        /// <summary>Starts a method on the CSharpCodeGenerator</summary>
        /// <param name="methodReturnType">Return type for the method</param>
        /// <param name="ruleMetaData">Rule info</param>
        /// <param name="parametersText">Parameters for the method</param>
        /// <param name="inputVariables">Input variables collection.</param>
        /// <returns>Method name</returns>
        protected string StartMethod(string methodReturnType, RuleMetaData ruleMetaData, string parametersText, AssemblyInputVariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("ruleMetaData", ruleMetaData);

            string methodName = string.Empty;

            // Skin determination always uses the fixed name "DetermineSkinForJob" and gets no node
            // name comment. Node and destination ids are ignored for it.
            if (ruleMetaData.RuleType != RuleEditorType.SkinDetermination)
            {
                methodName = ProcessAssemblyGenerator.GetMethodName(ruleMetaData.NodeId, ruleMetaData.DestinationId, ruleMetaData.RuleType, ruleMetaData.MethodTag);
                this.CodeGenerator.CommentBlock("Node Name:", ruleMetaData.NodeName.Trim(), IndentLevel.Four);
                this.CodeGenerator.StartMethod(methodReturnType + methodName + parametersText);
                // The method body opens with a try block, and EndMethod closes it with the
                // matching catch, so StartMethod and EndMethod must always be called as a pair.
                this.CodeGenerator.TryBlock(IndentLevel.Four);
                this.CodeGenerator.AddNewLine();
            }
            else
            {
                methodName = ProcessAssemblyGenerator.GetMethodName(0, 0, ruleMetaData.RuleType, string.Empty);
                this.CodeGenerator.StartMethod(methodReturnType + methodName + parametersText);
                this.CodeGenerator.TryBlock(IndentLevel.Four);
                this.CodeGenerator.AddNewLine();
            }

            // Input variable declarations are emitted at the top of the try block, so the rule
            // code that follows can refer to them.
            this.GenerateInputVariablesSourceCode(inputVariables, this.CodeGenerator, ruleMetaData.CaseSensitive);
            return methodName;
        }

        /// <summary>Ends the method on the CSharpCodeGenerator</summary>
        /// <param name="methodName">Method name to unwire</param>
        protected void EndMethod(string methodName)
        {
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.CatchBlock(IndentLevel.Four);
            this.CodeGenerator.EndMethod(methodName);
        }

        /// <summary>To generate code for the required variable.</summary>
        /// <param name="variableId">Variable id of the variable to generate code for.</param>
        /// <param name="caseSensitiveComparison">Flag to specify case sensitive comparison.</param>
        private void GenerateInputVariableVariableSourceCode(string variableId, bool caseSensitiveComparison)
        {
            RuleFormatter formatter = new RuleFormatter();
            StringBuilder builder = new StringBuilder();
            string formattedVariableId = formatter.FormatVariableId(variableId, false);
            string variableName = formatter.FormatVariableId(variableId, true);

            bool isDocSetVariable = formatter.IsDocumentSetVariable(variableId);

            // Each input becomes a dynamic local, which is first set to null and then filled from
            // runtimeInputVariables by id.
            builder.Append("dynamic " + variableName + " = ");
            builder.Append("null;");
            this.CodeGenerator.AddCodeStatement(builder.ToString(), IndentLevel.Four);

            // Document set variables are looked up by their raw id. All others are looked up by
            // the formatted id.
            if (isDocSetVariable)
            {
                this.CodeGenerator.AddCodeStatement("string var" + formattedVariableId + "= \"" + variableId + "\";", IndentLevel.Four);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement("string var" + formattedVariableId + "= \"" + formattedVariableId + "\";", IndentLevel.Four);
            }

            this.CodeGenerator.AddCodeStatement(variableName + " = runtimeInputVariables.GetVariableValue(var" + formattedVariableId + ");", IndentLevel.Four);

            // When the comparison is not case sensitive, string values are lowercased at runtime.
            // Values that are not strings are left as they are.
            if (caseSensitiveComparison == false)
            {
                string conditionText = variableName + CheckStringConditionText;

                this.CodeGenerator.StartIf(conditionText, IndentLevel.Four);

                string statementText = variableName + " = " + variableName + ".ToLower();";

                this.CodeGenerator.AddCodeStatement(statementText, IndentLevel.Five);

                this.CodeGenerator.EndIf(conditionText, IndentLevel.Four);
            }
        }

        /// <summary>
        /// Gets the collection of all the rules belonging to a particular expression node.
        /// </summary>
        /// <param name="rules">Collection of all the rules.</param>
        /// <param name="nodeId">The node id of the node to get.</param>
        /// <param name="getDocumentSetRules">Determines whether document set rules (rules with a method tag) should be retrieved.</param>
        /// <returns>Collection of rule meta data which is to be considered for a particular expression node.</returns>
        private RuleMetaDataCollection GetNodeRules(RuleMetaDataCollection rules, short nodeId, bool getDocumentSetRules)
        {
            RuleMetaDataCollection nodeRules = new RuleMetaDataCollection();

            foreach (RuleMetaData ruleMetaData in rules.Where(rul => rul.NodeId == nodeId))
            {
                // Each rule of the node lands in exactly one of the two sets, depending on whether
                // it has a method tag.
                if (getDocumentSetRules == false && string.IsNullOrEmpty(ruleMetaData.MethodTag))
                {
                    nodeRules.Add(ruleMetaData);
                }
                else if (getDocumentSetRules && !string.IsNullOrEmpty(ruleMetaData.MethodTag))
                {
                    nodeRules.Add(ruleMetaData);
                }
            }

            return nodeRules;
        }
    }
}
