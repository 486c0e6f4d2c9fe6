/*
 * Builds the C# source of one class per process version and compiles it into a DLL, so that a run
 * of the process's nodes happens in a single call. GenerateCode loads the nodes and rules and
 * emits the class fields and ExecuteProcess, which sets up variables, picks a loop limit and
 * repeatedly hands the current node id to a CallNode switch. After that it emits one Activity_<id>
 * method per node, two shared history helpers and the switch itself, then compiles the text. Each
 * generated node method returns the id of the next node, and 0 ends the loop; exceptions are
 * caught in ExecuteProcess and returned inside the results instead of being thrown. The
 * generator's own fields (process identity, variable collections, rules) are filled at the start
 * of GenerateCode and read by the per-node emitters, so those emitters only work after that point.
 */
namespace DalsaTix.Core.Synchronous
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core;
    using DalsaTix.Core.BusinessRules;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Synchronous;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Variables;

    using DalsaTix.Scripting.ExpressionNode;

    using Enums = DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.ProcessAssembly;
    


    /// <summary>
    /// This class generates the map assembly code ConvertNodeToMethod and saves the class file in the output Folder. It also
    /// compiles the code and generates the map assembly.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public class SyncProcessAssemblyGenerator : ProcessAssemblyGenerator
    {
        /// <summary>
        /// The start method name
        /// </summary>
        public const string StartMethodName = "ExecuteProcess";

        /// <summary>
        /// The destination method
        /// </summary>
        public const string DestinationMethod = "Activity_";


        /// <summary>
        /// SynchronousMap AssemblyName
        /// </summary>
        public const string SynchronousMapAssemblyClassName = "SynchronousMapAssembly";

        /// <summary>
        /// SynchronousAssemblyFullClassName
        /// </summary>
        public const string SynchronousMapAssemblyFullClassName = "Agility.ProcessAssembly." + SynchronousMapAssemblyClassName;

        /// <summary>
        /// SynchronousAssemblyNameSuffix
        /// </summary>
        public const string SynchronousAssemblyNameSuffix = "Synchronous.dll";
        
        /// <summary>
        /// The activity execute namespace
        /// </summary>
        public const string ActivityExecuteNamespace = "DalsaTix.Core.Activities";

        /// <summary>
        /// Design time type of a restful service activity
        /// </summary>
        private const int RestfulServiceDesignTimeType = 104;

        /// <summary>
        /// Identity of the process
        /// </summary>
        private ProcessIdentity processIdentity;

        /// <summary>
        /// All process variables
        /// </summary>
        private VariableCollection allProcessVariables;

        /// <summary>
        /// All server variables
        /// </summary>
        private VariableCollection allServerVariables;

        /// <summary>
        /// DataObject VariableField Mappings
        /// </summary>
        private DataObjectVariableFieldMappingCollection allDataObjectVariableMappings;

        /// <summary>
        /// list of event handler rules
        /// </summary>
        private Dictionary<DalsaTix.Core.Model.Enumerations.RuleEditorType, RuleMetaDataCollection> rulesDictionary;

        /// <summary>
        /// Generate code for the process.
        /// </summary>
        /// <param name="processId">identify the process</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public void GenerateCode(ProcessIdentity processId)
        {
            // Rejects a null identity before any state is set; everything below reads its Id,
            // Version and Name without further checks.
            ArgumentValidator.ValidateForNotNull("processId", processId);

            // The identity is kept on the instance because later emitters read it:
            // GetVariableValueDeclarationString passes its Name to VariableConverter, and
            // GenerateCodeToSetOutputVariables writes the Name into generated validation calls. It
            // therefore has to be set before InitializeAndDeclareVariables runs below.
            this.processIdentity = processId;
            // BeginNamespaces creates the CSharpCodeGenerator when there is none yet, so it must
            // come before every other CodeGenerator call in this method; it also writes the using
            // list and opens the namespace the class is placed in.
            this.BeginNamespaces();
            // Nodes are loaded once, at generation time; the same collection drives the start node
            // lookup, the per-node methods and the CallNode switch, so the three always agree on
            // which node ids exist.
            NodeCollection nodes = new NodeCollection(new Process(processId));
            nodes.LoadAllProcessNodes();
            // Rules are grouped by editor type and must be loaded before ConvertNodeToMethod runs,
            // because the decision and branching emitters index rulesDictionary directly.
            this.rulesDictionary = this.GetRules(this.processIdentity);
            this.BeginClass(SynchronousMapAssemblyClassName);

            // The generated fields below are shared by every generated method: node methods read
            // and write synchronousJobResults, synchronousJobInitData, ruleJobData and the history
            // flags, so one instance of the compiled class carries one run from ExecuteProcess to
            // the results it returns.
            this.CodeGenerator.AddCodeStatement("private SynchronousJobResults synchronousJobResults = new SynchronousJobResults();", IndentLevel.TwoTabs);
            // performanceCounter is replaced and started at the top of each node method and
            // stopped in GetJobActivityHistoryDetailsForNode, which turns its Duration into
            // TimeSpentInSeconds for that node's history.
            this.CodeGenerator.AddCodeStatement("private PerformanceCounter performanceCounter = null;", IndentLevel.TwoTabs);
            this.CodeGenerator.AddCodeStatement("private SynchronousJobInitData synchronousJobInitData = null;", IndentLevel.TwoTabs);
            // This generated field is filled by the server-variable declarations that
            // InitializeAndDeclareVariables emits, and is read later when output variables are
            // validated and when node inputs fall back to server variables; it is separate from
            // the generator's own allServerVariables field.
            this.CodeGenerator.AddCodeStatement("private VariableCollection allServerVariables = new VariableCollection();", IndentLevel.TwoTabs);
            this.CodeGenerator.AddCodeStatement("private bool getBusinessData = false;", IndentLevel.TwoTabs);
            // changedVariables is set from ActivityVariables only under asynchronous rule logging,
            // handed to CompleteSyncActivityInput, and cleared when a sub job's history was
            // already saved.
            this.CodeGenerator.AddCodeStatement("private VariableCollection changedVariables = new VariableCollection();", IndentLevel.TwoTabs);
            // initializeSubJob is set only when a sub job is created early for asynchronous rule
            // logging; InternalGenerareHistoryCode checks it to skip one normal history save and
            // then clears it.
            this.CodeGenerator.AddCodeStatement("private InitializeSubJob initializeSubJob  = null;", IndentLevel.TwoTabs);
            this.CodeGenerator.AddCodeStatement("private string ruleJobId =string.Empty;", IndentLevel.TwoTabs);
            this.CodeGenerator.AddCodeStatement("private BusinessRuleLoggingData ruleJobData = null;", IndentLevel.TwoTabs);
            // activityAvailable is raised before a business rule activity runs under asynchronous
            // logging, passed into CompleteSyncActivityInput, and reset to false after each
            // activity's history step.
            this.CodeGenerator.AddCodeStatement("private bool activityAvailable = false;", IndentLevel.TwoTabs);
            // These two collections are passed to synchronousJobResults.UpdateVariables whenever a
            // node's outputs are written back.
            this.CodeGenerator.AddCodeStatement("private XmlExpressionVariableCollection xmlExpressionVariables = new XmlExpressionVariableCollection();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("private JsonExpressionVariableCollection jsonExpressionVariables = new JsonExpressionVariableCollection();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("private VariableCollection mappedOutputVars = new VariableCollection();", IndentLevel.ThreeTabs);
            // currentActivity is dynamic because each node method stores a different activity type
            // in it; the loop hands it to the timeout check after every node. Using dynamic needs
            // Microsoft.CSharp.dll, which CompileAssembly puts in the reference list.
            this.CodeGenerator.AddCodeStatement("private dynamic currentActivity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            // The entry point's name is written here as literal text while EndMethod below is
            // given StartMethodName, so the constant and this signature must change together.
            this.CodeGenerator.StartMethod("public SynchronousJobResults ExecuteProcess(SynchronousJobInitData theInitData)");

            // currentNodeId is declared before the try so that the loop and its first value share
            // one local; it always holds the id of the node the loop will call next.
            this.CodeGenerator.AddCodeStatement("short currentNodeId = 0;", IndentLevel.ThreeTabs);

            // Variable setup and the whole node loop run inside this try, so an exception from any
            // node method ends the run in the catch emitted below rather than leaving
            // ExecuteProcess.
            this.CodeGenerator.TryBlock(IndentLevel.ThreeTabs);

            this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData = theInitData;", IndentLevel.TwoTabs);
            // ruleJobId is non-empty only when the caller supplies rule logging data whose status
            // is not None; GetJobActivityHistoryDetailsForNode then writes it into history instead
            // of RootJobId.
            this.CodeGenerator.AddCodeStatement("this.ruleJobId =(this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus != RuleLoggingStatus.None) ? this.synchronousJobInitData.BusinessRuleLoggingData.BusinessRuleJobId:string.Empty;", IndentLevel.TwoTabs);
            // ruleJobData is never left null at run time: without logging data a fresh
            // BusinessRuleLoggingData is used, so the generated calls that receive it need no null
            // checks.
            this.CodeGenerator.AddCodeStatement("this.ruleJobData =(this.synchronousJobInitData.BusinessRuleLoggingData !=null) ? this.synchronousJobInitData.BusinessRuleLoggingData.SetBusinessRuleLoggingData():new BusinessRuleLoggingData();", IndentLevel.TwoTabs);

            // Business data is read from the server now, at generation time, and only its presence
            // is written into the source as a literal; adding or removing business data later has
            // no effect on an assembly that is already compiled.
            ServerReader serverReader = new ServerReader();
            BusinessRuleIdentity identity = new BusinessRuleIdentity() { Id = processIdentity.Id, Version = processIdentity.Version };
            var businessDataOriginal = serverReader.GetBusinessData(identity, false); 
            // Example: a null result or one with Count 0 gives false; one or more entries give
            // true.
            bool getBusinessData = businessDataOriginal != null && businessDataOriginal.Count > 0;
            // The flag is later passed to InitializeVariables when the job's inputs are applied.
            this.CodeGenerator.AddCodeStatement("this.getBusinessData = " + (getBusinessData ? "true" : "false") + ";", IndentLevel.TwoTabs);

            // Loads the process and server variables into the generator's fields and emits their
            // declarations and run-time initialization; AddVariables and
            // ProcessDocumentAndFolderFields below receive those fields, so they only see data
            // after this call.
            this.InitializeAndDeclareVariables(processIdentity);

            this.AddVariables(this.allProcessVariables);
            this.AddVariables(this.allServerVariables);
            this.ProcessDocumentAndFolderFields(this.allProcessVariables);


            // The first node of the collection is taken as the start node and its first
            // destination as the first node to run; an empty collection or a start node without
            // destinations makes these lookups throw during generation.
            Node startNode = nodes[0] as Node; 
            Node firstNode = nodes.GetNodeUsingId(startNode.Destinations[0].Identity.Id);

            ProcessReader processReader = new ProcessReader();
            // Settings are read here for the loop limit; InitializeAndDeclareVariables reads them
            // separately for the data object mappings.
            BusinessProcessSettings processSettings = processReader.GetProcessSettings(this.processIdentity);


            // The process limit is fixed into the source as a literal, while the server limit is
            // read from GlobalSettings each time the assembly runs, so only the server value can
            // change without regenerating.
            this.CodeGenerator.AddCodeStatement("short processMaximumLoopCount = " + processSettings.MaximumLoopCount.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("short serverMaximumLoopCount = GlobalSettings.ServerSettings.ServerEntity.MaximumLoopCount;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("short maximumLoopCount = 0;", IndentLevel.ThreeTabs);

            // Emits an if/else-if choosing the limit: the process value when positive, else the
            // server value when positive, else 0. Example: process 0 and server 50 give 50;
            // process 10 and server 50 give 10; both 0 leave 0, which the loop check treats as no
            // limit.
            this.CodeGenerator.StartIf("processMaximumLoopCount > 0", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("maximumLoopCount = processMaximumLoopCount;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("processMaximumLoopCount > 0", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartElseIf("serverMaximumLoopCount  > 0", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("maximumLoopCount = serverMaximumLoopCount;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.ThreeTabs);

            // The loop starts at the first real node; the start node has no generated method of
            // its own.
            this.CodeGenerator.AddCodeStatement("currentNodeId = " + firstNode.Identity.Id.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            // ProcessNodes emits the while loop that keeps calling CallNode until a node method
            // returns an id of 0 or less.
            this.ProcessNodes();
            // Closes the try with catch (Exception ex); the catch body emitted below never
            // rethrows, so ExecuteProcess always returns the results object.
            this.CodeGenerator.EndTryBlock("Exception ex", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            // Only when no error was recorded earlier, the last executed history entry is marked
            // Suspended with the node name "Job Suspended" unless it already is; LastExecutedItem
            // must return an entry here, as its Status is read without a null check.
            this.CodeGenerator.StartIf("this.synchronousJobResults.Error == null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("JobHistory jobHistory = this.synchronousJobResults.HistoryCollection.LastExecutedItem();", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("jobHistory.Status != JobHistoryStatus.Suspended", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobHistory.Status = JobHistoryStatus.Suspended;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobHistory.NodeName = \"Job Suspended\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.ThreeTabs);
            // Outside the inner ifs, so the caught exception is stored in Error in every case.
            this.CodeGenerator.AddCodeStatement("this.synchronousJobResults.Error = ex;", IndentLevel.FourTabs);
            this.CodeGenerator.EndCatchBlock("do not throw exception", IndentLevel.ThreeTabs);
            // A failed run is reported to the caller only through synchronousJobResults.Error.
            this.CodeGenerator.AddCodeStatement("return this.synchronousJobResults;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndMethod(StartMethodName);

            // One private method per node follows ExecuteProcess; ConvertNodeToMethod emits
            // nothing for the start node, which the loop never calls.
            foreach (Node node in nodes)
            {
                this.ConvertNodeToMethod(node);
            }

            // These helpers are called from the node methods and from the loop, so they must be
            // emitted into the same class before EndClass closes it.
            this.GenerateCodeToGetJobActivityHistoryDetailsForNode();
            this.GenerateCodeToHandleArchivingCostingAndTiming();
            this.GenerateCodeForCallNode(nodes);
            this.EndClass(SynchronousMapAssemblyClassName);
            this.EndNamespaces();
            // Compilation takes the text accumulated in CodeGenerator, so it has to follow
            // EndNamespaces, which closes the source.
            this.CompileAssembly(processIdentity);
        }

        /// <summary>
        /// This method check if the SynchronousAssembly for the proces is available. If not available gets generated and compiled
        /// </summary>
        /// <param name="syncProcessIdentity">ProcessIdentity</param>
        public void GenerateSynchronousAssembly(ProcessIdentity syncProcessIdentity)
        {
            // Builds the path from ProcessAssemblyFolderPath, the process id, the version and
            // SynchronousAssemblyNameSuffix, the same inputs CompileAssembly uses for its output,
            // so an assembly compiled by an earlier call is found here.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", syncProcessIdentity);
            AssemblyExecutor executor = new AssemblyExecutor(AssemblyNameGenerator.GetProcessAssemblyName(SyncProcessAssemblyGenerator.ProcessAssemblyFolderPath, syncProcessIdentity.Id.ToString(CultureInfo.InvariantCulture), syncProcessIdentity.Version,SynchronousAssemblyNameSuffix));
            // Load(false) reports whether the assembly could be loaded; an assembly that already
            // exists for this id and version is reused as it is, so nothing is regenerated for
            // that version.
            bool assemblyExists = executor.Load(false);
            if (!assemblyExists)
            {
                // A new generator is used so its fields and code buffer start empty and nothing
                // from this instance is mixed into the generated source.
                SyncProcessAssemblyGenerator processAssemblyGenerator = new SyncProcessAssemblyGenerator();
                processAssemblyGenerator.GenerateCode(syncProcessIdentity);
            }
        }

        /// <summary>
        /// Compiles the generated class file and produce the map assembly in the assembly output folder.
        /// </summary>
        /// <param name="processId">identify the process</param>
        protected internal void CompileAssembly(ProcessIdentity processId)
        {
            // Rejects a null identity before the output folder or references are touched.
            ArgumentValidator.ValidateForNotNull("processIdentity", processId);

            string processAssemblyDirectory = SyncProcessAssemblyGenerator.ProcessAssemblyFolderPath;
            // The folder is created on first use so the compiler has somewhere to write the
            // assembly.
            if (!Directory.Exists(processAssemblyDirectory))
            {
                Directory.CreateDirectory(processAssemblyDirectory);
            }

            // The generated source names types from these assemblies directly, so each path has to
            // resolve for the compile to succeed.
            string coreModelRerencePath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll");
            string coreReferencePath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.dll");
            string commonReferencePath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Common.dll");
            string scriptingReferencePath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Scripting.dll");
            string integrationCommonReferencePath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Integration.Common.dll");

            // Microsoft.CSharp.dll and System.Core.dll are needed because the generated class uses
            // dynamic for activity and currentActivity; the rest are the resolved project
            // assemblies.
            string[] references = new string[] 
            { 
                "Microsoft.CSharp.dll",
                "System.Core.dll",
                coreModelRerencePath, 
                coreReferencePath,
                commonReferencePath,
                scriptingReferencePath,
                integrationCommonReferencePath
            };

            // Uses the same folder, id, version and suffix as GenerateSynchronousAssembly, so the
            // loader there finds what is written here.
            string assemblyName = AssemblyNameGenerator.GetProcessAssemblyName(processAssemblyDirectory, processId.Id.ToString(CultureInfo.InvariantCulture), processId.Version, SynchronousAssemblyNameSuffix);
            // The whole generated source text is compiled in one call, with retries handled by
            // CompileWithRetries.
            this.CompileWithRetries(this.CodeGenerator.Code, assemblyName, references);
        }

        /// <summary>
        /// Begins the namespaces.
        /// </summary>
        protected internal override void BeginNamespaces()
        {
            // The code generator is created lazily, so one that was already set is kept; every
            // later step assumes CodeGenerator is not null.
            if (this.CodeGenerator == null)
            {
                this.CodeGenerator = new CSharpCodeGenerator();
            }

            //Adding namespace reference for synchronous execution with only required have namespace.
            this.CodeGenerator.AddUsingStatement("System");
            // These usings let generated statements name types such as Variable,
            // JobActivityHistory and ActivityExecutor without namespaces; removing one makes the
            // generated source fail to compile wherever such a type appears.
            this.CodeGenerator.AddUsingStatement("System.Collections.Generic");
            this.CodeGenerator.AddUsingStatement("System.Globalization");
            this.CodeGenerator.AddUsingStatement("System.IO");
            this.CodeGenerator.AddUsingStatement("System.Reflection");
            this.CodeGenerator.AddUsingStatement("System.Reflection.Emit");
            this.CodeGenerator.AddUsingStatement("System.Text");
            this.CodeGenerator.AddUsingStatement("Microsoft.CSharp");
            this.CodeGenerator.AddUsingStatement("Microsoft.CSharp.RuntimeBinder");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Common.Utilities");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Jobs");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Activities");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Activities.CaptureActivities");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Enumerations");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Nodes");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Processes");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Resources");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Synchronous");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Targets");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Variables");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.ProcessAssembly");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.References.DotNet");
            // The activity executors' namespace comes from ActivityExecuteNamespace, so a change
            // to that constant changes the generated using as well.
            this.CodeGenerator.AddUsingStatement(ActivityExecuteNamespace);
            this.CodeGenerator.AddUsingStatement("DalsaTix.Common");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Jobs");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Variables");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Server");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Processes");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Scripting.ExpressionNode");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Common.ErrorHandling");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.BusinessRules");
            this.CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Constants");
            this.CodeGenerator.AddNewLine();
            // This namespace together with SynchronousMapAssemblyClassName forms
            // SynchronousMapAssemblyFullClassName, so the literal here and that constant have to
            // change together.
            this.CodeGenerator.StartNamespace("Agility.ProcessAssembly");
        }

        /// <summary>
        /// Gets the variable declaration string.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <param name="valueTagName">Name of the value tag.</param>
        /// <returns>
        /// Returns the variable declaration code.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "the method is used in derived class which pass different tag only for value")]
        protected internal string GetVariableValueDeclarationString(string variableName, DalsaTix.Core.Model.Enumerations.VariableType variableType, object variableValue, string valueTagName = ".Value")
        {
            // Returns one C# assignment as text, e.g. "variable0.Value  = 12.5m;" for a decimal
            // 12.5. valueTagName must not be empty because it is the member that receives the
            // value; it defaults to ".Value", including the leading dot.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("valueTagName", valueTagName);

            string variableDeclaration = string.Empty;

            // A null type or a null value short-circuits to assigning null, before any conversion
            // is tried.
            if (variableType == Enums.VariableType.Null || variableValue == null)
            {
                variableDeclaration = variableName + valueTagName.ToString() + " = null;";
                return variableDeclaration;
            }

            // Every non-null value is first turned into its text form, with the process name and
            // variable name passed along; this reads processIdentity, so GenerateCode must have
            // set it before this method is called.
            string variableValueString = VariableConverter.ConvertVariableValue(variableValue, Enums.VariableType.String, this.processIdentity.Name, variableName) as string;
            // Complex values whose text is not empty are written as XML built from their members;
            // an empty text gives a null assignment, the same as a null value.
            if (variableType == Enums.VariableType.ComplexVariable)
            {
                if (!string.IsNullOrEmpty(variableValueString))
                {
                    ComplexVariable complexVariable = new ComplexVariable() { ComplexValue = (ComplexVariableValue)variableValue };
                    variableValueString = complexVariable.GenerateXMLFromComplexVariableMembers(complexVariable.ComplexValue);
                }
                else
                {
                    variableDeclaration = variableName + valueTagName.ToString() + " = null;";
                    return variableDeclaration;
                }
            }

            switch (variableType)
            {
                case Enums.VariableType.Date:
                    // Date values that are date expressions are evaluated now and the result text
                    // is appended straight after the variable name; other dates are parsed at run
                    // time with the invariant culture and always assigned to ".Value", whatever
                    // valueTagName is.
                    if (VariableConverter.IsDateExpression(variableValueString.ToString()))
                    {
                        variableDeclaration = variableName + DateHelper.EvaluateDateExpression(variableValueString, true)?.ToString();
                    }
                    else
                    {
                        variableDeclaration = variableName + ".Value = DateTime.Parse(\"" + variableValueString + "\", CultureInfo.InvariantCulture)";
                    }
                    break;
                case Enums.VariableType.DateNoTimeZone:
                    // DateNoTimeZone differs from Date in two ways: an empty text becomes null,
                    // and the plain-date case assigns to valueTagName.
                    if (string.IsNullOrEmpty(variableValueString))
                    {
                        variableDeclaration = variableName + valueTagName.ToString() + " = null";
                    }
                    else if (VariableConverter.IsDateExpression(variableValueString.ToString()))
                    {
                        variableDeclaration = variableName + DateHelper.EvaluateDateExpression(variableValueString, true)?.ToString();
                    }
                    else
                    {
                        variableDeclaration = variableName + valueTagName.ToString() + "  =  DateTime.Parse(\"" + variableValueString + "\", CultureInfo.InvariantCulture)";
                    }

                    break;
                // All text-like types become C# verbatim strings, where a quote is escaped by
                // doubling it. Example: He said "hi" becomes @"He said ""hi""", while backslashes
                // and line breaks stay as they are.
                case Enums.VariableType.String:
                case Enums.VariableType.ComplexVariable:
                case Enums.VariableType.JsonString:
                case Enums.VariableType.Xml:
                case Enums.VariableType.XMLIndex:
                case Enums.VariableType.JsonObject:
                case Enums.VariableType.JsonReference:
                case Enums.VariableType.JsonArray:
                case Enums.VariableType.HtmlString:
                case Enums.VariableType.Text:
                case Enums.VariableType.JsonSchemaString:
                case Enums.VariableType.ListSimpleText:
                    string variableValueStrings = variableValueString.Replace("\"", "\"\"");
                    variableDeclaration = variableName + valueTagName.ToString() + "  =  @\"" + variableValueStrings + "\"";
                    break;
                case Enums.VariableType.Boolean:
                    // Converted booleans such as "True" are lowercased so they form the C# literal
                    // true.
                    variableDeclaration = variableName + valueTagName.ToString() + "  = " + variableValueString.ToLower(CultureInfo.CurrentCulture);
                    break;
                // Suffixes give the literal the matching C# type: m for decimal and money, F for
                // float, D for double. Example: a Float of 3.5 becomes "3.5F".
                case Enums.VariableType.Decimal:
                case Enums.VariableType.Money:
                    variableDeclaration = variableName + valueTagName.ToString() + "  = " + variableValueString + "m";
                    break;
                case Enums.VariableType.Float:
                    variableDeclaration = variableName + valueTagName.ToString() + "  = " + variableValueString + "F";
                    break;
                case Enums.VariableType.Double:
                    variableDeclaration = variableName + valueTagName.ToString() + "  = " + variableValueString + "D";
                    break;

                default:
                    // Any other type is written as the raw converted text, so that text must
                    // already be a valid C# expression.
                    variableDeclaration = variableName + valueTagName.ToString() + "  = " + variableValueString;
                    break;
            }

            // The closing semicolon is added once here for every switch branch; the early returns
            // above add their own.
            variableDeclaration += ";";

            return variableDeclaration;
        }

        /// <summary>
        /// GenerateCode to process the nodes.
        /// </summary>
        private void ProcessNodes()
        {
            // nodeExecutionCount counts how often each node id has run. Example with a limit of 3:
            // before a node's first three runs its stored count is 0, 1 and 2; on the fourth visit
            // the stored 3 reaches the limit and the run throws MaximumLoopCountReached, so a node
            // runs at most the limit's number of times.
            this.CodeGenerator.AddCodeStatement("Dictionary<short, short> nodeExecutionCount = new Dictionary<short, short>();", IndentLevel.ThreeTabs);
            // The loop runs while the id is positive; an end node method returns 0, which ends it.
            this.CodeGenerator.StartLoop(LoopType.While, "currentNodeId > 0", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("short currentLoopCount = 0;", IndentLevel.FourTabs);
            // currentLoopCount is declared just before so the dictionary lookup can fill it.
            this.AddAndGetCurrentLoopCountForCurrentNodeIdFromNodeExecutionDictionary();
            this.ThrowErrorForMaximumLoopCountLimit();
            // The id is kept before the call because CallNode overwrites currentNodeId with the
            // next node, while the count belongs to the node that just ran.
            this.CodeGenerator.AddCodeStatement("short previousNodeId = currentNodeId;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("currentNodeId = this.CallNode(currentNodeId);", IndentLevel.FourTabs);
            // After every node the timeout check gets the current activity; a missing timeout time
            // is replaced by a default DateTime.
            this.CodeGenerator.AddCodeStatement("DalsaTix.Core.Synchronous.SyncProcessingHelper.IsTimedOut(this.synchronousJobInitData.SyncProcessingTimeoutTime??new DateTime() ,this.currentActivity);", IndentLevel.FiveTabs);
            this.CodeGenerator.AddCodeStatement("currentLoopCount++;", IndentLevel.FourTabs);
            // The incremented count is stored under the node that ran, so the next visit to that
            // node reads it.
            this.CodeGenerator.AddCodeStatement("nodeExecutionCount[previousNodeId] = currentLoopCount;", IndentLevel.FourTabs);
            this.CodeGenerator.EndLoop("currentNodeId > 0", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Adds the current node identifier to node execution dictionary.
        /// </summary>
        private void AddAndGetCurrentLoopCountForCurrentNodeIdFromNodeExecutionDictionary()
        {
            // Reads the node's stored count into currentLoopCount, or registers the node with the
            // 0 the loop just assigned; the key was already checked, so TryGetValue always finds
            // it.
            this.CodeGenerator.StartIf("nodeExecutionCount.ContainsKey(currentNodeId)", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("nodeExecutionCount.TryGetValue(currentNodeId, out currentLoopCount);", IndentLevel.FiveTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.FourTabs);
            this.CodeGenerator.StartElse(IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("nodeExecutionCount.Add(currentNodeId, currentLoopCount);", IndentLevel.FiveTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.FourTabs);
        }

        /// <summary>
        /// Throws the error for maximum loop count limit.
        /// </summary>
        private void ThrowErrorForMaximumLoopCountLimit()
        {
            // A limit of 0 turns the check off; otherwise reaching the limit throws a user
            // exception, which the catch in ExecuteProcess stores in the results.
            this.CodeGenerator.StartIf("maximumLoopCount > 0 && currentLoopCount >= maximumLoopCount", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.MaximumLoopCountReached, null);", IndentLevel.FiveTabs);
            this.CodeGenerator.EndIf(String.Empty, IndentLevel.FourTabs);
        }

        /// <summary>
        /// Generates the code for destination node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <returns>
        /// Destination node id.
        /// </returns>
        private short GenerateCodeForCurrentNodesDestination(Node currentNode)
        {
            // Returns the id the caller writes as the method's final return. No destinations give
            // 0; one gives that destination's id; several are allowed only with XOR branching
            // rules, and then this still returns 0 because GenerateCodeForBranchingRules already
            // emitted the returns.
            short nodeId = 0;
            if (currentNode.Destinations.Count == 1)
            {
                nodeId = currentNode.Destinations[0].Identity.Id;
            }
            else if (currentNode.Destinations.Count > 1)
            {
                // Without branching rules, or with a non-XOR setting, a node with several
                // destinations cannot be generated and the whole generation fails with
                // ActivityHasMoreThanOneDestination.
                if (currentNode.BranchingRules == null || !currentNode.BranchingRules.BranchingRuleXor)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActivityHasMoreThanOneDestination, null);
                }
                else
                {
                    // The branching code is written into the node method being emitted, at the
                    // point where the caller expects the destination.
                    this.GenerateCodeForBranchingRules(currentNode);
                }
            }

            return nodeId;
        }

        /// <summary>
        /// Generates the code for branching rules.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        private void GenerateCodeForBranchingRules(Node currentNode)
        {
            // When the process has no branching rules at all nothing is emitted here, and since
            // the caller gets 0 it emits no return either.
            if (!this.rulesDictionary.ContainsKey(RuleEditorType.BranchingRule))
            {
                return;
            }

            // Keeps only the rules of this node; each of its destinations is expected to have one.
            List<RuleMetaData> relatedbranchingRules = this.rulesDictionary[RuleEditorType.BranchingRule].FindAll(x => x.NodeId == currentNode.Identity.Id);

            if (relatedbranchingRules == null)
            {
                return;
            }

            // The generated branching code starts here, inside the node method's try.
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCommentStatement("// Handle branching rules, first find out output node id", IndentLevel.ThreeTabs);

            // first load all node summaries from the repository fresh
            // this takes into account new added or deleted nodes              
            currentNode.LoadDestinationsWithTheirNames();
            // The rule inputs are taken from the job variables as they are after the node ran, so
            // rules see the values this node's outputs just wrote.
            this.CodeGenerator.AddCodeStatement(" AssemblyInputVariableCollection runtimeInputVariables = new AssemblyInputVariableCollection();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("runtimeInputVariables.SetupFromJobVariables(this.synchronousJobResults.NewVariables.ConvertToVariables());", IndentLevel.ThreeTabs);

            // i counts destinations and declaredVariables holds the VarIds already emitted, so an
            // input used by several rules is declared only once in the one generated method.
            int i = 0;
            List<string> declaredVariables = new List<string>();

            foreach (NodeSummary destinationSummary in currentNode.Destinations)
            {
                // Each destination needs a rule of this node; if Find returns null, reading its
                // Rule throws during generation.
                RuleMetaData relatedbranchingRule = relatedbranchingRules.Find(x => x.DestinationId == destinationSummary.Identity.Id);
                AssemblyInputVariableCollection inputVariables = this.GetRuntimeVariables(relatedbranchingRule.Rule.RuleInputs);
                AssemblyInputVariableCollection uniqueVariables = new AssemblyInputVariableCollection();
                // Only inputs whose VarId has not been seen go into uniqueVariables. Example:
                // rules using A,B and then B,C declare A and B for the first destination and only
                // C for the second.
                inputVariables.ForEach(x =>
                {
                    if (!declaredVariables.Contains(x.VarId))
                    {
                        declaredVariables.Add(x.VarId);
                        uniqueVariables.Add(x);
                    }
                });
                this.GenerateInputVariablesSourceCode(uniqueVariables, this.CodeGenerator, true);

                // The rule script becomes a C# condition over all of the rule's inputs, whether
                // declared now or for an earlier destination.
                string expressionStatement = this.FormatRuleText(relatedbranchingRule.Rule.Script, inputVariables, true);

                // Both branches emit the same independent if; conditions are tested in destination
                // order and the first true one returns its destination id.
                if (i == 0)
                {
                    this.CodeGenerator.StartIf(expressionStatement, IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddCodeStatement("return " + relatedbranchingRule.DestinationId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.FourTabs);
                    this.CodeGenerator.EndIf(expressionStatement, IndentLevel.ThreeTabs);
                }
                else
                {
                    this.CodeGenerator.StartIf(expressionStatement, IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddCodeStatement("return " + relatedbranchingRule.DestinationId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.FourTabs);
                    this.CodeGenerator.EndIf(expressionStatement, IndentLevel.ThreeTabs);
                }

                i++;
            }

            // After the last condition the try opened by GenerateStartMethod is closed by
            // CatchDotNetException, and the default node is returned when no rule matched.
            // Example: destinations 7 and 9 with default 9 give if (rule7) return 7; if (rule9)
            // return 9; and after the catch return 9.
            this.CodeGenerator.AddNewLine();
            this.CatchDotNetException(currentNode);
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCommentStatement("// Call the default node equivalent method", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("return " + currentNode.BranchingRules.DefaultNode.Id.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.FourTabs);
        }

        /// <summary>
        /// Initializes the and declare variables.
        /// </summary>
        /// <param name="processId">The process id.</param>
        private void InitializeAndDeclareVariables(ProcessIdentity processId)
        {
            // Process variables are read first; the same summary object is then changed in place
            // to describe the server scope, so the order of the two reads matters.
            VariableReader variableReader = new VariableReader();
            ProcessSummary summary = new ProcessSummary(processId);
            this.allProcessVariables = variableReader.GetProcessVariables(summary, DataFormat.Xml, true, false, true, true, true);
            ProcessReader processReader = new ProcessReader();
            BusinessProcessSettings processSettings = processReader.GetProcessSettings(processId);
            // The data object mappings come from the process settings; they are emitted below and
            // passed to InitializeVariables at run time.
            this.allDataObjectVariableMappings = processSettings.DataObjectVariableFieldMappingCollection;
            // Points the summary at the server: server id, version 0, empty name, Server scope,
            // then reads the server variables.
            summary.Identity.Id = GlobalSettings.ServerId;
            summary.Identity.Version = 0;
            summary.Identity.Name = String.Empty;
            summary.Scope = VariableScope.Server;
            this.allServerVariables = variableReader.GetProcessVariables(summary, DataFormat.Xml, true, false, true, false, false);

            // allVariables is a local of ExecuteProcess; DeclareVariables adds every process
            // variable to it.
            this.CodeGenerator.AddCodeStatement("VariableCollection allVariables = new VariableCollection();", IndentLevel.ThreeTabs);
            // Process variables get their design-time values written into the source and take the
            // job id as owner at run time; server variables get no values here and are read when
            // the assembly runs. The prefixes keep generated names apart, e.g. variable0 and
            // serverVariable0.
            this.DeclareVariables(processId, this.allProcessVariables, true, "this.synchronousJobInitData.SyncJob.JobIdentity.Id", "variable", "allVariables");
            this.DeclareVariables(processId, this.allServerVariables, false, "GlobalSettings.ServerId", "serverVariable", "allServerVariables");
            this.CodeGenerator.AddCodeStatement("DataObjectVariableFieldMappingCollection allDataObjectVariables = new DataObjectVariableFieldMappingCollection();", IndentLevel.ThreeTabs);
            // Each mapping becomes mappingVariable0, mappingVariable1 and so on, added to
            // allDataObjectVariables.
            this.DeclareDataObjectVariablesFieldMappings(this.allDataObjectVariableMappings, "mappingVariable", "allDataObjectVariables");

            this.CodeGenerator.AddCommentStatement("// Initialize system variables", IndentLevel.ThreeTabs);
            // System variables are initialized into allVariables first, with empty resource
            // collections, before any caller input is applied.
            this.CodeGenerator.AddCodeStatement("SystemVariableProcessor systemVariables = new SystemVariableProcessor();", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement(" systemVariables.InitializeSystemVariables(this.synchronousJobInitData.SyncJob, allVariables, new ActivityResourceCollection(), new ActivityResourceCollection());", IndentLevel.FourTabs);
            this.CodeGenerator.AddNewLine();

            this.CodeGenerator.AddCodeStatement("JobVariableProcessor variableProcessor = new JobVariableProcessor();", IndentLevel.ThreeTabs);
            // Input values from the caller are applied only for a top-level job; a child process
            // skips this and keeps the values declared above.
            this.CodeGenerator.StartIf("!this.synchronousJobInitData.ChildProcess", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("variableProcessor.InitializeVariables(allVariables, this.synchronousJobInitData.InputVariables, this.synchronousJobInitData.SyncJob.ProcessIdentity, true, this.getBusinessData, allDataObjectVariables);", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("!this.synchronousJobInitData.ChildProcess", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCommentStatement("// Evaluate Derived expressions", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ProcessIdentity processIdentity = new ProcessIdentity();", IndentLevel.ThreeTabs);

            // The process id and version are written as literals from generation time, so derived
            // expressions are evaluated for the process this assembly was built for.
            this.CodeGenerator.AddCodeStatement("processIdentity.Id =  @\"" + processId.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("processIdentity.Version =  " + processId.Version.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);

            this.CodeGenerator.AddCodeStatement("variableProcessor.EvaluateDerivedExpressions(allVariables, this.synchronousJobInitData.SyncJob, processIdentity);", IndentLevel.ThreeTabs);
            // The initialized variables are copied into the results and into the job, so node
            // methods that read synchronousJobResults.NewVariables start from them.
            this.CodeGenerator.AddCodeStatement("this.synchronousJobResults.NewVariables.PopulateJobVariables(allVariables);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.SyncJob.JobVariables.UpdateFromVariableCollection(allVariables);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCommentStatement("// All jobs executed via assembly are synchronous", IndentLevel.ThreeTabs);
            // The job is marked synchronous before any node runs.
            this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.SyncJob.Synchronous = true;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
        }

        /// <summary>
        /// Declares the data object variables field mappings.
        /// </summary>
        /// <param name="dataObjectVariableFieldMappings">The data object variable field mappings.</param>
        /// <param name="outputVariableName">Name of the output variable.</param>
        /// <param name="outputVariableCollectionName">Name of the output variable collection.</param>
        private void DeclareDataObjectVariablesFieldMappings(DataObjectVariableFieldMappingCollection dataObjectVariableFieldMappings, string outputVariableName, string outputVariableCollectionName)
        {
            // A null collection emits nothing; otherwise each mapping becomes a local named
            // outputVariableName plus its position, with both ids written as regular string
            // literals, and is added to the named collection.
            if (dataObjectVariableFieldMappings != null)
            {
                int count = 0;
                foreach (DataObjectVariableFieldMapping dataObjectVariableFieldMapping in dataObjectVariableFieldMappings)
                {
                    string variableName = outputVariableName + count.ToString(CultureInfo.InvariantCulture);
                    string code = "DataObjectVariableFieldMapping " + variableName + " = new DataObjectVariableFieldMapping();";
                    this.CodeGenerator.AddCodeStatement(code, IndentLevel.ThreeTabs);

                    code = variableName + ".DataObjectVariableFieldId = \"" + dataObjectVariableFieldMapping.DataObjectVariableFieldId + "\";";
                    this.CodeGenerator.AddCodeStatement(code, IndentLevel.ThreeTabs);

                    code = variableName + ".MappedVariableId = \"" + dataObjectVariableFieldMapping.MappedVariableId + "\";";
                    this.CodeGenerator.AddCodeStatement(code, IndentLevel.ThreeTabs);

                    code = outputVariableCollectionName + ".Add(" + variableName + ");";
                    this.CodeGenerator.AddCodeStatement(code, IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddNewLine();
                    count++;
                }
            }
        }

        /// <summary>
        /// Generates the code for the end node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForEndNode(Node node)
        {
            // End nodes get no try block, since GenerateStartMethod skips it for EndPoint, so an
            // exception here goes straight to the catch in ExecuteProcess.
            EndNode endNode = node as EndNode;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);

            this.CodeGenerator.AddCodeStatement("activity = new EndNode();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Identity = new NodeIdentity();", IndentLevel.ThreeTabs);
            // The name goes into a regular string literal, so it is escaped with StringHelper
            // first.
            this.CodeGenerator.AddCodeStatement("activity.Identity.Name = \"" + StringHelper.EscapeSpecialCharacters(endNode.Identity.Name) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Identity.Id = " + endNode.Identity.Id.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.NodeType = DalsaTix.Core.Model.Enumerations.NodeType.EndPoint;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(endNode);
            this.CodeGenerator.AddCodeStatement("bool isActivityNode = false;", IndentLevel.ThreeTabs);
            // Because the node is an EndNode, the history helper marks this entry JobComplete; the
            // archiving call then uses its default of 0 as the next node.
            this.CodeGenerator.AddCodeStatement("JobActivityHistory jobActivityHistory = this.GetJobActivityHistoryDetailsForNode(activity, out isActivityNode);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement(" this.HandleArchivingCostingAndTiming(jobActivityHistory);", IndentLevel.ThreeTabs);
            // Returning 0 ends the while loop in ExecuteProcess.
            this.CodeGenerator.AddCodeStatement("return 0;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndMethod(methodName);
        }

        /// <summary>
        /// Converts the node to method.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        private void ConvertNodeToMethod(Node currentNode)
        {
            // Chooses the emitter for one node; every emitter writes a method named
            // DestinationMethod plus the node id, because CallNode calls exactly that name. Start
            // nodes get no method, and types not listed go to GenerateCodeForDefaultActivityType.
            switch (currentNode.NodeType)
            {
                case NodeType.Decision:
                    this.GenerateCodeForDecisionNode(currentNode); 
                    break;

                case NodeType.EndPoint:
                    this.GenerateCodeForEndNode(currentNode);
                    break;

                case NodeType.DotNet:
                    this.GenerateCodeForDotnetNode(currentNode);
                    break;

                case NodeType.Script:
                    this.GenerateCodeForVBScriptNode(currentNode);
                    break;

                case NodeType.WebService:
                    this.GenerateCodeForWebServiceNode(currentNode);
                    break;

                case NodeType.DataAccess:
                    this.GenerateCodeForDataAccessNode(currentNode);
                    break;

                case NodeType.ResourceInfoActivity:
                    this.GenerateCodeForResourceInfoNode(currentNode);
                    break;

                case NodeType.JobVariableInfoActivity:
                    this.GenerateCodeForJobVariableNode(currentNode);
                    break;

                case NodeType.JobOwnerInfoActivity:
                    this.GenerateCodeForJobOwnerNode(currentNode);
                    break;

                case NodeType.SleepActivity:
                    this.GenerateCodeForSleepNode(currentNode);
                    break;

                case NodeType.DotNetScriptCS:
                    {
                        // Both .NET script node types share one emitter, told which language model
                        // to cast the node to.
                        this.GenerateCodeForDotNetScriptNode(currentNode, ScriptActivityLanguageType.CSharp);
                    }

                    break;

                case NodeType.DotNetScriptVB:
                    {
                        this.GenerateCodeForDotNetScriptNode(currentNode, ScriptActivityLanguageType.VBNet);
                    }

                    break;

                case NodeType.XML:
                    this.GenerateCodeForXmlNode(currentNode);
                    break;

                case NodeType.CreateNewJob:
                    this.GenerateCodeForCNJNode(currentNode);
                    break;

                case NodeType.CreateSubJob:
                    this.GenerateCodeForSubJobNode(currentNode);
                    break;

                case NodeType.EmbeddedProcess:
                    this.GenerateCodeForEmbeddedProcess(currentNode);
                    break;

                case NodeType.ExtractionCaptureActivity:
                case NodeType.SeparationClassificationCaptureActivity:
                case NodeType.PDFGenerationCaptureActivity:
                case NodeType.ImageProcessingActivity:
                case NodeType.ImageQualityAnalysisActivity:
                case NodeType.DocumentConversionActivity:
                case NodeType.OCRActivity:
                case NodeType.BarcodePatchcodeDetectionActivity:
                case NodeType.CompositeActivity:
                    // All capture-type nodes share one emitter, which switches on the node type
                    // again to pick the activity class.
                    this.GenerateCodeForCaptureNodes(currentNode);
                    break;
                case NodeType.Start:
                    break;
                default:
                    this.GenerateCodeForDefaultActivityType(currentNode);
                    break;
            }
        }

        /// <summary>
        /// Generates the code for VB script node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForVBScriptNode(Node node)
        {
            // The script text, ProgId and preload flag are read from the repository at generation
            // time and copied onto the node's model, from which the literals below are written.
            ProcessReader processReader = new ProcessReader();
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = node.Process.Identity.Id;
            processIdentity.Version = node.Process.Identity.Version;
            ScriptActivity activity = node as ScriptActivity;
            string progId = String.Empty;
            string scriptText = String.Empty;
            bool reloadRunDataEx = true;
            processReader.GetScriptSettingsForActivity(processIdentity, node.Identity.Id, out progId, out reloadRunDataEx, out scriptText);
            activity.Script = scriptText;
            activity.PreloadRunDataExchangeFunction = reloadRunDataEx;
            activity.ScriptingLanguage = new DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity();
            activity.ScriptingLanguage.ProgId = progId;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new ScriptActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);

            //Some characters are being change when converting xml object into xml string, and then again converting in object.
            //This is causing error, so for vb script node we are adding temporary characters and before execution we are replacing same with original character.
            string scriptString = activity.Script.ToString();
            // The script is written into a regular C# string literal, which cannot contain raw
            // line breaks; ReplaceSpecialCharacters swaps them for a placeholder and escapes
            // backslashes and quotes. Example: a script a, CRLF, b is written as a, placeholder,
            // b.
            scriptString = this.ReplaceSpecialCharacters(scriptString);
            this.CodeGenerator.AddCodeStatement("string scriptToRun = \"" + scriptString.ToString(CultureInfo.InvariantCulture) + "\" ;", IndentLevel.ThreeTabs);
            // The generated code turns every placeholder back into Environment.NewLine, so
            // whatever break style the script had, it runs with the run-time platform's.
            this.CodeGenerator.AddCodeStatement("scriptToRun = scriptToRun.Replace(\"ED8DE806-C610-49E7-A488-D06C8AFED1A3\", System.Environment.NewLine);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("string progId = \"" + activity.ScriptingLanguage.ProgId + "\" ;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // ExecuteScript fills outputParameters, which GenerateCodeToSetOutputVariables then
            // validates and writes back to the job.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteScript(progId, scriptToRun, false, \"\", inputParameters, outputParameters);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for dotnet node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForDotnetNode(Node node)
        {
            // Activity settings are taken from the loaded node and fixed into the source; the REST
            // parameters are rewritten first because ParamsMappingXML is copied into the source
            // below.
            DotNetActivity activity = node as DotNetActivity;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);

            // due to mulitple execution activity types
            this.UpdateRestServiceParamXML(activity); 

            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new DotNetActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.AssemblyId =  @\"" + activity.AssemblyId.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.AssemblyLoadType =  " + activity.AssemblyLoadType.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.AssemblyName =  @\"" + activity.AssemblyName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ClassName =  @\"" + activity.ClassName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.MethodName =  @\"" + activity.MethodName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.DuplicateMethodNo =  " + activity.DuplicateMethodNo.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.NumberOfParameters =  " + activity.NumberOfParameters.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            // Written as a verbatim literal with doubled quotes, so the XML arrives at run time
            // unchanged.
            string paramValue = activity.ParamsMappingXML.Replace("\"", "\"\"");
            this.CodeGenerator.AddCodeStatement("activity.ParamsMappingXML =  @\"" + paramValue.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            // Cleared before the rule history step, which raises it only for business rule
            // activities under asynchronous logging.
            this.CodeGenerator.AddCodeStatement("this.activityAvailable = false;", IndentLevel.ThreeTabs);
            this.GenerateCodeToAddRuleHistoryBeforeExecution(activity);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // Without logging data from the caller, a fresh ruleJobData is used so
            // AddAdditionalInputParameters gets an object.
            this.CodeGenerator.StartIf("this.synchronousJobInitData.BusinessRuleLoggingData ==null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.ruleJobData = new BusinessRuleLoggingData();", IndentLevel.TwoTabs);
            this.CodeGenerator.EndIf("this.synchronousJobInitData.BusinessRuleLoggingData ==null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("actexec.AddAdditionalInputParameters(this.synchronousJobInitData.SyncJob.JobIdentity.Id, activity.Identity.Id,  this.synchronousJobInitData.SyncJob.EmbeddedProcessCount, activity.ParamsMappingXML, true,  (short)Enums.GetDesignTimeNodeType(activity), inputParameters, this.ruleJobData, this.synchronousJobInitData.SyncJob.CategoryId, null);", IndentLevel.ThreeTabs);
            // The sync timeout time is added as an extra Date input under
            // VariableConstants.SyncProcessingTimeoutTime so the called .NET code receives it.
            this.CodeGenerator.AddCodeStatement("inputParameters.Add(new Variable{Value = this.synchronousJobInitData.SyncProcessingTimeoutTime,VariableType = VariableType.Date,  Identity = new VariableIdentity{ Id = VariableConstants.SyncProcessingTimeoutTime, }});", IndentLevel.ThreeTabs);
            // An activity with an AssemblyDotNetVersion runs through DotNetCoreExecutor, otherwise
            // through ActivityExecutor; the choice is made at generation time, and both paths fill
            // outputParameters.
            if (activity.AssemblyDotNetVersion.HasValue)
            {
                this.CodeGenerator.AddCodeStatement("DotNetCoreExecutor dotNetCoreExecutor = new DotNetCoreExecutor();", IndentLevel.ThreeTabs);

                this.CodeGenerator.AddCodeStatement("dotNetCoreExecutor.ExecuteDotNet(inputParameters, activity, this.synchronousJobInitData.IsNodeExecInTestDebug, true, outputParameters);", IndentLevel.ThreeTabs);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement("actexec.ExecuteDotNet(inputParameters, activity, outputParameters, this.synchronousJobInitData.IsNodeExecInTestDebug, true);", IndentLevel.ThreeTabs);
            }

            // For business rule activities the logging status computed by the activity is copied
            // back afterwards.
            this.GenerateCodeToSetLoggingStatusAfterExecution();

            this.CodeGenerator.AddNewLine();
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        private void UpdateRestServiceParamXML(DotNetActivity activity)
        {
            // Only activities whose DesignTimeType equals RestfulServiceDesignTimeType and whose
            // method is ExecuteRestfulWebService2 are changed; all others keep their
            // ParamsMappingXML.
            if (activity.DesignTimeType == RestfulServiceDesignTimeType
                && activity.MethodName == "ExecuteRestfulWebService2")
            {
                // restful service call via .net code to Restful.dll method ExecuteRestfulWebService2	

                parameters restfulParams = null;
                // The XML is deserialized into the parameters type; with DtdProcessing.Prohibit a
                // document that contains a DTD makes the reader throw, and generation fails.
                XmlSerializer ser = new XmlSerializer(typeof(parameters));
                using (var reader = new StringReader(activity.ParamsMappingXML))
                {
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                        restfulParams = (parameters)ser.Deserialize(xmlReader);
                    }
                }

                // want to trigger the Restful service dll to handle JWT certificate password, so need to encrypt here
                DalsaTix.Core.Model.Integration.Restful.RestfulServiceHelper.EncryptRestfulActivityCertificatePassword(restfulParams, GlobalSettings.SecurityKey);

                // After the password step with GlobalSettings.SecurityKey the parameters are
                // serialized back, and this rewritten XML is what GenerateCodeForDotnetNode writes
                // into the source.
                activity.ParamsMappingXML = DalsaTix.Core.Model.Integration.Restful.RestfulServiceHelper.ConvertParametersToXml(restfulParams);
            }
        }

        /// <summary>
        /// Generates the code for web service node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForWebServiceNode(Node node)
        {
            // The web service summary fields become literals; ParamsMappingXML is written as a
            // verbatim string with doubled quotes.
            WebServiceActivity activity = node as WebServiceActivity;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new WebServiceActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary = new WebServiceActivitySummary();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.WebServiceId =  @\"" + activity.WebServiceActivitySummary.WebServiceId.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.WebServiceName =  @\"" + activity.WebServiceActivitySummary.WebServiceName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.WebServiceCatId =  @\"" + activity.WebServiceActivitySummary.WebServiceCatId.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.ClassName =  @\"" + activity.WebServiceActivitySummary.ClassName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.MethodName =  @\"" + activity.WebServiceActivitySummary.MethodName.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.DuplicateMethodNo =  " + activity.WebServiceActivitySummary.DuplicateMethodNo.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.NoOfParams =  " + activity.WebServiceActivitySummary.NoOfParams.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            string parmValue = activity.WebServiceActivitySummary.ParamsMappingXML.Replace("\"", "\"\"");
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.ParamsMappingXML =  @\"" + parmValue.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            // The target duration is converted into seconds at generation time and set as the
            // expected duration before the call.
            this.CodeGenerator.AddCodeStatement("int expectedDurationInSeconds = " + Duration.ConvertIntoSeconds(activity.TargetDuration).ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.WebServiceActivitySummary.ExpectedDurationInSeconds = expectedDurationInSeconds;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // ExecuteWebService fills outputParameters for the output step that follows.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteWebService(inputParameters, activity.WebServiceActivitySummary, outputParameters);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for data access node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForDataAccessNode(Node node)
        {
            // The query is written as a verbatim literal with doubled quotes, so SQL text with
            // quotes survives.
            DataAccessActivity activity = node as DataAccessActivity;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new DataAccessActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            string queryStatement = activity.QueryStatement.Replace("\"", "\"\"");
            this.CodeGenerator.AddCodeStatement("activity.QueryStatement =  @\"" + queryStatement.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ActionType =  " + activity.ActionType.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeForInputOutputVariables(node);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // The executor gets the resolved inputs and fills outputParameters.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteDataAccessActivity(inputParameters, activity, outputParameters);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for resource info node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForResourceInfoNode(Node node)
        {
            // The resource identifier variable is written only when set; GenerateCodeForVariable
            // accepts a Variable, VariableSummary or VariableIdentity.
            ResourceInfoActivity activity = node as ResourceInfoActivity;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);

            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new ResourceInfoActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);

            this.GenerateCodeForProcessDetails(node);
            if (activity.ResourceIdentifier != null)
            {
                string propertyTag = "activity.ResourceIdentifier";
                this.GenerateCodeForVariable(activity.ResourceIdentifier, propertyTag);
            }

            // The mappings replace the activity's collection so only the designed mappings are
            // present.
            this.GenerateCodeForResourceMapping(activity);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeForInputOutputVariables(node);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);

            // The executor also receives the job id.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteResourceInfoActivity(inputParameters, activity, outputParameters, this.synchronousJobInitData.SyncJob.JobIdentity.Id);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for job variable node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForJobVariableNode(Node node)
        {
            // JobVariableProcess is assigned after GenerateCodeForProcessDetails so it takes the
            // process identity written there.
            JobVariableInfoActivity activity = node as JobVariableInfoActivity;
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);

            this.CodeGenerator.AddCodeStatement("activity = new JobVariableInfoActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Process = new ProcessSummary();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Process.Identity = new ProcessIdentity();", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.CodeGenerator.AddCodeStatement("activity.JobVariableProcess = activity.Process.Identity;", IndentLevel.ThreeTabs);

            this.CodeGenerator.AddNewLine();
            if (activity.JobIdVariable != null)
            {
                string propertyTag = "activity.JobIdVariable";
                this.GenerateCodeForVariable(activity.JobIdVariable, propertyTag);
            }

            // The output mappings are written before the input and output variables.
            this.GenerateCodeForJobVariableMapping(activity);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeForInputOutputVariables(node);

            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // The executor receives the job id and the system session id.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteJobVariableInfoActivity(inputParameters, activity, outputParameters, this.synchronousJobInitData.SyncJob.JobIdentity.Id, GlobalSettings.SystemSessionId);", IndentLevel.ThreeTabs);

            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for job owner node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">Job owner activities are not supported in synchronous jobs.</exception>
        private void GenerateCodeForJobOwnerNode(Node node)
        {
            // A job owner activity makes generation fail for the whole process, so a process that
            // contains one cannot be compiled into a synchronous assembly.
            throw ExceptionHandler.CreateUserException(ErrorCode.CJOSynchronousJobNotSupported, null);
        }

        /// <summary>
        /// Generates the code for sleep node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForSleepNode(Node node)
        {
            // The sleep duration is converted to seconds at generation time and written as a long
            // literal.
            SleepActivity activity = node as SleepActivity;
            int duration = Duration.ConvertIntoSeconds(activity.SleepDuration);
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);

            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCodeStatement("activity = new SleepActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("long sleepPeriodInSeconds = (long)" + duration.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteSleepActivity(sleepPeriodInSeconds);", IndentLevel.ThreeTabs);
            // Process details are set after the sleep, just before history is recorded; no
            // variables are read or written, so this method has no output step.
            this.GenerateCodeForProcessDetails(node);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for default activity.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForDefaultActivityType(Node node)
        {
            // A DesignActivity gets a generic method that only records history and moves on; any
            // other node gets only the destination part.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            DesignActivity designActivity = node as DesignActivity;
            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddNewLine();

            if (designActivity != null)
            {
                this.CodeGenerator.AddCodeStatement("activity = new DesignActivity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.NodeType =  DalsaTix.Core.Model.Enumerations.NodeType." + node.NodeType.ToString() + ";", IndentLevel.ThreeTabs);
                this.GenerateCodeForProcessDetails(node);
                this.GenerateEndMethod(methodName, designActivity);
            }
            else
            {
                // For other nodes the body is just the try opened by GenerateStartMethod and the
                // destination return.
                this.GennerateCodeForDestinationNode(methodName, node);
            }
        }

        /// <summary>
        /// Generates the code for dot net script node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="languageType">Type of the language.</param>
        private void GenerateCodeForDotNetScriptNode(Node node, ScriptActivityLanguageType languageType)
        {
            // Only CSharp and VBNet are handled; the cast model is used for the script literals,
            // for history and for the destination.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            ActivityNode activity = null;
            switch (languageType)
            {
                case ScriptActivityLanguageType.CSharp:
                    CSharpScriptActivity cs = node as CSharpScriptActivity;
                    this.CodeGenerator.AddCodeStatement("activity = new CSharpScriptActivity();", IndentLevel.ThreeTabs);
                    // The script's quotes are doubled for the verbatim literal; StartMethod and
                    // ClassNamespace are written as they are.
                    this.GenerateCodeForDotNetScriptParameters(cs.StartMethod, cs.Script, cs.ClassNamespace);
                    activity = cs;
                    break;
                case ScriptActivityLanguageType.VBNet:
                    VBDotNetScriptActivity vb = node as VBDotNetScriptActivity;
                    this.CodeGenerator.AddCodeStatement("activity = new VBDotNetScriptActivity();", IndentLevel.ThreeTabs);
                    this.GenerateCodeForDotNetScriptParameters(vb.StartMethod, vb.Script, vb.ClassNamespace);
                    activity = vb;
                    break;
            }

            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // ExecuteNetScript fills outputParameters for the output step.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteNetScript(inputParameters, activity, outputParameters);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for decision node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForDecisionNode(Node node)
        {

            // Decision methods get no try block, so a failing rule goes to the catch in
            // ExecuteProcess.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            this.CodeGenerator.AddCodeStatement("activity = new DecisionNode();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.NodeType = DalsaTix.Core.Model.Enumerations.NodeType.Decision;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            // For a decision this emits inputParameters holding all current job variables plus the
            // lookups of its configured variables.
            this.GenerateCodeForInputOutputVariables(node);
            DecisionNode decisionNode = node as DecisionNode;
            // The rule is looked up in the DecisionRule list; if the process has no decision rules
            // the indexer throws, and if none belongs to this node Find returns null and reading
            // Rule throws, both during generation.
            RuleMetaData ruleMetaData = this.rulesDictionary[DalsaTix.Core.Model.Enumerations.RuleEditorType.DecisionRule].Find(x => x.NodeId == node.Identity.Id);
            Rule rule = ruleMetaData.Rule;
            AssemblyInputVariableCollection inputVariables = this.GetRuntimeVariables(rule.RuleInputs);
            this.CodeGenerator.AddCodeStatement(" AssemblyInputVariableCollection runtimeInputVariables = new AssemblyInputVariableCollection();", IndentLevel.ThreeTabs);
            // runtimeInputVariables is built from inputParameters, so the rule reads the values
            // current when the decision runs.
            this.CodeGenerator.AddCodeStatement("runtimeInputVariables.SetupFromJobVariables(inputParameters);", IndentLevel.ThreeTabs);
            // The declarations use the node's CaseSensitive setting, while the expression text
            // uses the rule metadata's CaseSensitive setting.
            this.GenerateInputVariablesSourceCode(inputVariables, this.CodeGenerator, decisionNode.CaseSensitive);
            string expressionStatement = this.FormatRuleText(rule.Script, inputVariables, ruleMetaData.CaseSensitive);
            // The condition picks TruePath or FalsePath; both branches record history and return
            // their id, so the method never reaches its end without a return.
            this.CodeGenerator.StartIf(expressionStatement, IndentLevel.ThreeTabs);
            this.GenerateCodeToArchiveDecisionNode(decisionNode.TruePath.Id);
            this.CodeGenerator.EndIf(expressionStatement, IndentLevel.ThreeTabs);
            this.CodeGenerator.StartElse(IndentLevel.ThreeTabs);
            this.GenerateCodeToArchiveDecisionNode(decisionNode.FalsePath.Id);
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.EndElse(IndentLevel.ThreeTabs);
            this.CodeGenerator.EndMethod(methodName);
        }

        /// <summary>
        /// Generates the code to archive decision node.
        /// </summary>
        /// <param name="nextNodeId">The next node identifier.</param>
        private void GenerateCodeToArchiveDecisionNode(short nextNodeId)
        {
            // Emitted once in each branch, each copy in its own block so the locals do not clash;
            // the next node id goes to HandleArchivingCostingAndTiming as nodeIdAfterDecision and
            // is then returned.
            this.CodeGenerator.AddCodeStatement("bool isActivityNode = false;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("short nodeIdAfterdecision= " + nextNodeId.ToString() + ";", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("JobActivityHistory jobActivityHistory = this.GetJobActivityHistoryDetailsForNode(activity, out isActivityNode);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.HandleArchivingCostingAndTiming(jobActivityHistory, nodeIdAfterdecision);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("return " + nextNodeId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.FourTabs);
        }

        /// <summary>
        /// Generates the code for embedded process.
        /// </summary>
        /// <param name="node">The node.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "boolean values are in lower case in C#")]
        private void GenerateCodeForEmbeddedProcess(Node node)
        {
            // Embedded process methods do not use GenerateStartMethod, so they have no try and
            // declare activity as EmbeddedProcessNode rather than dynamic.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.CodeGenerator.StartMethod("private short " + methodName + "()");

            EmbeddedProcessNode activity = node as EmbeddedProcessNode;
            this.CodeGenerator.AddCodeStatement("this.performanceCounter = new PerformanceCounter();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.performanceCounter.Start();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ProcessReader processReader = new ProcessReader();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("EmbeddedProcessNode activity = new EmbeddedProcessNode();", IndentLevel.ThreeTabs);
            // The process id is written as a regular literal, the name as a verbatim literal with
            // doubled quotes.
            this.CodeGenerator.AddCodeStatement("activity.ProcessIdentity.Id =  \"" + activity.ProcessIdentity.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ProcessIdentity.Name =  @\"" + activity.ProcessIdentity.Name.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);

            // A dynamic embedded process can be given by an id variable or a name variable; when
            // both are set only the id variable is written, and either one sets IsDynamicProcess.
            if (activity.EmbeddedProcessIdVariable != null && !string.IsNullOrEmpty(activity.EmbeddedProcessIdVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessIdVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessIdVariable.Id =  \"" + activity.EmbeddedProcessIdVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessIdVariable.Name =  @\"" + activity.EmbeddedProcessIdVariable.Name.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessIdVariable.DisplayName =  @\"" + activity.EmbeddedProcessIdVariable.DisplayName.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessIdVariable.OwnerId =  @\"" + activity.EmbeddedProcessIdVariable.OwnerId.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.IsDynamicProcess = true;", IndentLevel.ThreeTabs);
            }
            else if (activity.EmbeddedProcessNameVariable != null && !string.IsNullOrEmpty(activity.EmbeddedProcessNameVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessNameVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessNameVariable.Id =  \"" + activity.EmbeddedProcessNameVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessNameVariable.Name =  @\"" + activity.EmbeddedProcessNameVariable.Name.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessNameVariable.DisplayName =  @\"" + activity.EmbeddedProcessNameVariable.DisplayName.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessNameVariable.OwnerId =  @\"" + activity.EmbeddedProcessNameVariable.OwnerId.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.IsDynamicProcess = true;", IndentLevel.ThreeTabs);
            }

            // bool.ToString gives "True" or "False"; lowercasing turns them into the C# literals
            // true and false.
            this.CodeGenerator.AddCodeStatement("activity.StraightThrough = " + activity.StraightThrough.ToString().ToLowerInvariant() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Transactional = " + activity.Transactional.ToString().ToLowerInvariant() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Archive = " + activity.Archive.ToString().ToLowerInvariant() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ThreadPoolId = " + activity.ThreadPoolId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // UpdateEpc(false) saves the parent count in a local and advances the embedded process
            // count before the run; UpdateEpc(true) after it restores the parent value. The pair
            // must stay in this order inside one method, because the second uses the local the
            // first declares.
            this.UpdateEpc(false);
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteEmbeddedSyncProcess(this.synchronousJobInitData.SyncJob, inputParameters, activity, this.synchronousJobInitData, this.synchronousJobResults);", IndentLevel.ThreeTabs);
            this.UpdateEpc(true);
            // Destinations are resolved here, after the run statements, so any branching code
            // follows the embedded execution.
            short nodeId = this.GenerateCodeForCurrentNodesDestination(node);

            // The embedded run reports failure through synchronousJobResults.Error; rethrowing it
            // ends this run in the catch of ExecuteProcess.
            this.CodeGenerator.StartIf("this.synchronousJobResults.Error != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("throw this.synchronousJobResults.Error;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf(string.Empty, IndentLevel.ThreeTabs);

            // A return is written only when a single destination exists.
            if (nodeId > 0)
            {
                this.CodeGenerator.AddCodeStatement("return " + nodeId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.EndMethod(methodName);
        }

        /// <summary>
        /// Generates the code for CNJ node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForCNJNode(Node node)
        {
            // Values from the designed activity become literals; SelectedVariable is always
            // created, and its id is written only when one was chosen.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);
            CreateNewJobActivity activity = node as CreateNewJobActivity;
            this.CodeGenerator.AddCodeStatement("activity = new CreateNewJobActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.CreateJobType =  CreateJobType." + activity.CreateJobType.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.SelectedVariable = new VariableIdentity();", IndentLevel.ThreeTabs);

            if (activity.SelectedVariable != null && !string.IsNullOrEmpty(activity.SelectedVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.SelectedVariable.Id =  \"" + activity.SelectedVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddCodeStatement("activity.ReferenceType =  " + activity.ReferenceType.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.CreateJobProcess.Id =  \"" + activity.CreateJobProcess.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.CreateJobProcess.Version =  " + activity.CreateJobProcess.Version.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);

            // As for embedded processes, an id variable takes precedence over a name variable.
            if (activity.CreateJobProcessIdVariable != null && !string.IsNullOrEmpty(activity.CreateJobProcessIdVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessIdVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessIdVariable.Id =  \"" + activity.CreateJobProcessIdVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            }
            else if (activity.CreateJobProcessNameVariable != null && !string.IsNullOrEmpty(activity.CreateJobProcessNameVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessNameVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessNameVariable.Id =  \"" + activity.CreateJobProcessNameVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            }

            if (activity.CreateJobProcessIdVariable != null && !string.IsNullOrEmpty(activity.CreateJobProcessIdVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessIdVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessIdVariable.Id =  \"" + activity.CreateJobProcessIdVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            }
            else if (activity.CreateJobProcessNameVariable != null && !string.IsNullOrEmpty(activity.CreateJobProcessNameVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessNameVariable = new VariableIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("activity.CreateJobProcessNameVariable.Id =  \"" + activity.CreateJobProcessNameVariable.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            }

            // currentActivity is set before the job is created so the timeout check sees this
            // activity.
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.ResourceId=  new ResourceIdentity { Id = \"7DF43CCDF24611D2804B00104B71BD10\"};", IndentLevel.ThreeTabs);  // CNJ is created by System.
            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCommentStatement("// Set the var mappings now", IndentLevel.ThreeTabs);

            // Input mappings become varMapping0, varMapping1 and so on, outputs varMappingOutput0
            // and so on; the different prefixes keep the local names unique within the method.
            int count = 0;
            foreach (VariableMapping varMapping in activity.InputMappedVariables)
            {
                this.CodeGenerator.AddCodeStatement("VariableMapping varMapping" + count.ToString(CultureInfo.InvariantCulture) + " = new VariableMapping();", IndentLevel.ThreeTabs);
                this.GenerateCodeToPopulateVarMapping(varMapping, "varMapping" + count.ToString(CultureInfo.InvariantCulture));
                this.CodeGenerator.AddNewLine();
                this.CodeGenerator.AddCodeStatement("activity.InputMappedVariables.Add(varMapping" + count.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddNewLine();
                count++;
            }

            this.CodeGenerator.AddNewLine();
            this.CodeGenerator.AddCommentStatement("// Set the var output mappings now", IndentLevel.ThreeTabs);

            count = 0;
            foreach (VariableMapping varMapping in activity.OutputMappedVariables)
            {
                this.CodeGenerator.AddCodeStatement("VariableMapping varMappingOutput" + count.ToString(CultureInfo.InvariantCulture) + " = new VariableMapping();", IndentLevel.ThreeTabs);
                this.GenerateCodeToPopulateVarMapping(varMapping, "varMappingOutput" + count.ToString(CultureInfo.InvariantCulture));
                this.CodeGenerator.AddNewLine();
                this.CodeGenerator.AddCodeStatement("activity.OutputMappedVariables.Add(varMappingOutput" + count.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddNewLine();
                count++;
            }

            // Whether the new job's process is synchronous is read at run time from that process's
            // settings; it stays false when no settings are found.
            this.CodeGenerator.AddCodeStatement("bool cnjMapIsSync = false;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ProcessReader processReader = new ProcessReader();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ProcessIdentity cnjProcess = new ProcessIdentity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("cnjProcess.Id = \"" + activity.CreateJobProcess.Id.ToString() + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("ProcessData processData = processReader.GetMapSTAndTXSettings(cnjProcess, false);", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("processData != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("cnjMapIsSync = processData.Synchronous;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("processData != null", IndentLevel.ThreeTabs);
            this.GenerateCodeForInputOutputVariables(node);

            // Job variables are overwritten from the updated results before the new job is
            // created, so the job starts from the latest values.
            this.GenerateCodeToOverwriteJobVariables();

            // Synchronize CNJ process with sub-job on Call from System.
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // ExecuteCNJ also receives the sync flag and the timeout time read above.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteCNJ(this.synchronousJobInitData.SyncJob, inputParameters, activity, outputParameters, cnjMapIsSync, DataFormat.Xml,null,this.synchronousJobInitData.SyncProcessingTimeoutTime);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Populate VariableMapping From VM
        /// </summary>
        /// <param name="varMapping">Variable mapping</param>
        /// <param name="varMappingId">varMapping Id</param>
        private void GenerateCodeToPopulateVarMapping(VariableMapping varMapping, string varMappingId)
        {
            // The source variable is always written; the target is written when it has an id, and
            // otherwise the inline value is written as a verbatim literal with doubled quotes.
            this.CodeGenerator.AddCodeStatement(varMappingId + ".SourceVariable.Identity.Id = \"" + varMapping.SourceVariable.Identity.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement(varMappingId + ".SourceVariable.Identity.Version = " + varMapping.SourceVariable.Identity.Version.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement(varMappingId + ".SourceVariable.VariableBaseType = VariableBaseType." + varMapping.SourceVariable.VariableBaseType.ToString() + ";", IndentLevel.ThreeTabs);
            if (varMapping.TargetVariable != null && varMapping.TargetVariable.Identity != null && !string.IsNullOrEmpty(varMapping.TargetVariable.Identity.Id))
            {
                this.CodeGenerator.AddCodeStatement(varMappingId + ".TargetVariable.Identity.Id = \"" + varMapping.TargetVariable.Identity.Id.ToString() + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(varMappingId + ".TargetVariable.Identity.Version = " + varMapping.TargetVariable.Identity.Version.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(varMappingId + ".TargetVariable.VariableBaseType = VariableBaseType." + varMapping.TargetVariable.VariableBaseType.ToString() + ";", IndentLevel.ThreeTabs);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement(varMappingId + ".InlineValue = @\"" + varMapping.InlineValue.ToString().Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code for XML node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForXmlNode(Node node)
        {
            // Activity settings become literals; ValueText goes into a verbatim literal with
            // doubled quotes.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);

            XmlActivity activity = node as XmlActivity;
            this.CodeGenerator.AddCodeStatement("activity = new XmlActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ActionType =  " + activity.ActionType.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ValueType =  " + activity.ValueType.ToString() + ";", IndentLevel.ThreeTabs);
            // Convert.ToString turns a null ValueName into an empty literal rather than failing.
            this.CodeGenerator.AddCodeStatement("activity.ValueName =  @\"" + Convert.ToString(activity.ValueName, CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            string valueText = activity.ValueText.Replace("\"", "\"\"");
            this.CodeGenerator.AddCodeStatement("activity.ValueText =  @\"" + Convert.ToString(valueText, CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);

            // ProgId is written only when set, so the generated object otherwise keeps its
            // default.
            if (!string.IsNullOrEmpty(activity.ProgId))
            {
                this.CodeGenerator.AddCodeStatement("activity.ProgId =  @\"" + Convert.ToString(activity.ProgId, CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddCodeStatement("activity.NumberOfParameters =  " + activity.NumberOfParameters.ToString() + ";", IndentLevel.ThreeTabs);
            string propertyTag = "activity.ExpressionVariable";
            // Both variables go through GenerateCodeForVariable, which writes nothing for a null
            // or id-less value.
            this.GenerateCodeForVariable(activity.ExpressionVariable, propertyTag);
            propertyTag = "activity.ValueVariable";
            this.GenerateCodeForVariable(activity.ValueVariable, propertyTag);
            if (activity.ExplicitExpression != null)
            {
                propertyTag = "activity.ExplicitExpression";
                this.GenerateCodeForXmlExpression(activity.ExplicitExpression, propertyTag);
            }

            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // The executor receives the job id, the case id of the associated case job and the sub
            // job id.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteXmlActivity(inputParameters, activity, this.synchronousJobInitData.SyncJob.JobIdentity.Id, this.synchronousJobInitData.SyncJob.AssociatedCaseJob.CaseId, this.synchronousJobInitData.SyncJob.JobIdentity.SubJobId, outputParameters);", IndentLevel.ThreeTabs);
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// Generates the code for sub job node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForSubJobNode(Node node)
        {
            // The node is reloaded from the repository before anything is read from it, and the
            // job creation settings come from GetSyncNodeMapSettingsIfRequired.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);

            CreateSubJobActivity activity = node as CreateSubJobActivity;
            activity.LoadFromRepository();
            this.CodeGenerator.AddCodeStatement("activity = new CreateSubJobActivity();", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            CreateNewJobActivity cnjActivity = this.GetSyncNodeMapSettingsIfRequired(node);
            ProcessIdentity createJobProcess = cnjActivity.CreateJobProcess;
            this.CodeGenerator.AddCodeStatement("ProcessIdentity processIdentity = new ProcessIdentity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("processIdentity.Id =  @\"" + createJobProcess.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            // The version is written as the literal -1.
            this.CodeGenerator.AddCodeStatement("processIdentity.Version =  " + (-1).ToString() + ";", IndentLevel.ThreeTabs);

            // With an id variable, the generated code reads its value from the job and uses it as
            // the process id when it is not empty; with a name variable it instead replaces
            // processIdentity with one holding only that name and version -1. The braces are
            // written as plain statements.
            if (cnjActivity.CreateJobProcessIdVariable != null && !string.IsNullOrEmpty(cnjActivity.CreateJobProcessIdVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("JobVariableProcessor csjJobVariableProcessor = new JobVariableProcessor();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("string csjProcessId = csjJobVariableProcessor.GetDynamicProcessValue(this.synchronousJobInitData.SyncJob, @\"" + cnjActivity.CreateJobProcessIdVariable.Id + "\");", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("if (!string.IsNullOrEmpty(csjProcessId)) {", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("processIdentity.Id =  csjProcessId;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("}", IndentLevel.ThreeTabs);
            }
            else if (cnjActivity.CreateJobProcessNameVariable != null && !string.IsNullOrEmpty(cnjActivity.CreateJobProcessNameVariable.Id))
            {
                this.CodeGenerator.AddCodeStatement("JobVariableProcessor csjJobVariableProcessor = new JobVariableProcessor();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("string csjProcessName = csjJobVariableProcessor.GetDynamicProcessValue(this.synchronousJobInitData.SyncJob, @\"" + cnjActivity.CreateJobProcessNameVariable.Id + "\");", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("if (!string.IsNullOrEmpty(csjProcessName)) {", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("processIdentity = new ProcessIdentity();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("processIdentity.Name =  csjProcessName;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("processIdentity.Version =  " + (-1).ToString() + ";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("}", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            // Same save-and-restore bracket of the embedded process count as for embedded
            // processes.
            this.UpdateEpc(false);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // Only under asynchronous rule logging is the sub job created first and its history
            // saved at once; otherwise initializeSubJob stays null and ExecuteSyncSubJob receives
            // null.
            this.CodeGenerator.StartIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.initializeSubJob = actexec.CreateSyncSubJob(this.synchronousJobInitData, this.synchronousJobResults, activity, processIdentity, this.ruleJobData);", IndentLevel.FourTabs);
            this.GenerateCodeToSaveHistory(activity, false);
            this.CodeGenerator.EndIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteSyncSubJob(this.synchronousJobInitData, this.synchronousJobResults, activity, processIdentity, this.initializeSubJob);", IndentLevel.ThreeTabs);
            this.UpdateEpc(true);
            // Failures of the sub job are rethrown from the results so this run ends in the catch
            // of ExecuteProcess.
            this.CodeGenerator.StartIf("this.synchronousJobResults.Error != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("throw this.synchronousJobResults.Error;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf(string.Empty, IndentLevel.ThreeTabs);
            // In the asynchronous case initializeSubJob is set here, so the end-of-method history
            // step clears it instead of saving a second entry.
            this.GenerateEndMethod(methodName, activity);
        }

        /// <summary>
        /// GenerS the code for XML expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="propertyTag">The property tag.</param>
        private void GenerateCodeForXmlExpression(XmlExpression expression, string propertyTag)
        {
            // Text members are written only when not empty, so the generated expression keeps its
            // defaults for the rest.
            this.CodeGenerator.AddCodeStatement(propertyTag + " = new XmlExpression();", IndentLevel.ThreeTabs);

            if (!string.IsNullOrEmpty(expression.SourcePath))
            {
                this.CodeGenerator.AddCodeStatement(propertyTag + ".SourcePath = @\"" + expression.SourcePath.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            }

            if (!string.IsNullOrEmpty(expression.ExpressionText))
            {
                string expressionText = expression.ExpressionText.ToString(CultureInfo.InvariantCulture);
                // Quotes are doubled for the verbatim literal.
                expressionText = expressionText.Replace("\"", "\"\""); // possible SQL statement
                this.CodeGenerator.AddCodeStatement(propertyTag + ".ExpressionText = @\"" + expressionText + "\";", IndentLevel.ThreeTabs);
            }

            if (!string.IsNullOrEmpty(expression.ExpressionId))
            {
                this.CodeGenerator.AddCodeStatement(propertyTag + ".ExpressionId = @\"" + expression.ExpressionId.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddCodeStatement(propertyTag + ".ExpressionType = " + expression.ExpressionType.ToString() + ";", IndentLevel.ThreeTabs);
            // UseSchema is lowercased to form a C# boolean literal.
            this.CodeGenerator.AddCodeStatement(propertyTag + ".UseSchema = " + expression.UseSchema.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.CurrentUICulture) + ";", IndentLevel.ThreeTabs);

            if (!string.IsNullOrEmpty(expression.NamespaceBindings))
            {
                this.CodeGenerator.AddCodeStatement(propertyTag + ".NamespaceBindings = @\"" + expression.NamespaceBindings.ToString(CultureInfo.InvariantCulture).Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
            }

            if (!string.IsNullOrEmpty(expression.SchemaText))
            {
                string schemaText = expression.SchemaText.Replace("\"", "\"\""); // possible SQL statement
                this.CodeGenerator.AddCodeStatement(propertyTag + ".SchemaText = @\"" + schemaText.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            }

            // Nested variables are written with a longer property path, e.g.
            // activity.ExplicitExpression.SourceVariable.
            if (expression.SourceVariable != null)
            {
                string propertyTag1 = propertyTag + ".SourceVariable";
                this.GenerateCodeForVariable(expression.SourceVariable, propertyTag1);
            }

            if (expression.SchemaVariable != null)
            {
                string propertyTag1 = propertyTag + ".SchemaVariable";
                this.GenerateCodeForVariable(expression.SchemaVariable, propertyTag1);
            }
        }

        /// <summary>
        /// Generateds the code for json expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="propertyTag">The property tag.</param>
        private void GenerateCodeForJsonExpression(JsonExpression expression, string propertyTag)
        {
            // Same pattern as the XML expression, limited to expression text and source variable.
            this.CodeGenerator.AddCodeStatement(propertyTag + " = new JsonExpression();", IndentLevel.ThreeTabs);

            if (!string.IsNullOrEmpty(expression.ExpressionText))
            {
                string expressionText = expression.ExpressionText.ToString(CultureInfo.InvariantCulture);
                expressionText = expressionText.Replace("\"", "\"\""); // possible SQL statement
                this.CodeGenerator.AddCodeStatement(propertyTag + ".ExpressionText = @\"" + expressionText + "\";", IndentLevel.ThreeTabs);
            }

            if (expression.SourceVariable != null)
            {
                string propertyTag1 = propertyTag + ".SourceVariable";
                this.GenerateCodeForVariable(expression.SourceVariable, propertyTag1);
            }
        }

        /// <summary>
        /// Generates the code for resource mapping.
        /// </summary>
        /// <param name="activity">The activity.</param>
        private void GenerateCodeForResourceMapping(ResourceInfoActivity activity)
        {
            // count++ is postfix, so names run resourceInfoMapping0, resourceInfoMapping1 and so
            // on; a short counter limits how many mappings can be named.
            short count = 0;
            this.CodeGenerator.AddCodeStatement("activity.IdentifierType =  " + activity.IdentifierType.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ResourceInfoMappings = new ResourceInfoMappingCollection();", IndentLevel.ThreeTabs);
            foreach (ResourceInfoMapping varMapping in activity.ResourceInfoMappings)
            {
                string resouceMapping = "resourceInfoMapping" + count++;
                this.CodeGenerator.AddCodeStatement("ResourceInfoMapping " + resouceMapping + " = new ResourceInfoMapping();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(resouceMapping + ".ResourceAttribute = " + varMapping.ResourceAttribute.ToString() + ";", IndentLevel.ThreeTabs);
                // The target variable is written only when it has an id; ResourceAttribute is
                // written as raw text.
                if (varMapping.TargetVariable != null && !string.IsNullOrEmpty(varMapping.TargetVariable.Identity.Id))
                {
                    this.GenerateCodeForVariable(varMapping.TargetVariable, resouceMapping + ".TargetVariable");
                }

                this.CodeGenerator.AddCodeStatement("activity.ResourceInfoMappings.Add(" + resouceMapping + ");", IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code for variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="propertyTag">The property tag.</param>
        private void GenerateCodeForVariable(object variable, string propertyTag)
        {
            // Handles three kinds of object by runtime type: Variable by cast, VariableSummary and
            // VariableIdentity by type name. Null, an empty id or any other type produce no code,
            // leaving the property at its default.
            if (variable != null)
            {
                Variable variableX = variable as Variable;
                if (variableX != null && !string.IsNullOrEmpty(variableX.Identity.Id))
                {
                    this.CodeGenerator.AddCodeStatement(propertyTag + " = new Variable();", IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddCodeStatement(propertyTag + ".Identity.Id = @\"" + variableX.Identity.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
                    // The value statement uses propertyTag as the variable name, so the value is
                    // assigned to propertyTag plus ".Value".
                    this.CodeGenerator.AddCodeStatement(this.GetVariableValueDeclarationString(propertyTag, variableX.VariableType, variableX.Value), IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddCodeStatement(propertyTag + ".VariableType = VariableType." + variableX.VariableType.ToString() + ";", IndentLevel.ThreeTabs);
                    this.CodeGenerator.AddCodeStatement(propertyTag + ".BaseVariableType = VariableType." + variableX.BaseVariableType.ToString() + ";", IndentLevel.ThreeTabs);
                }
                else
                {
                    // The check compares the runtime type's Name, so only a type named exactly
                    // VariableSummary takes this path; a Variable with an empty id also arrives
                    // here and matches neither name.
                    if (variable.GetType().Name == "VariableSummary")
                    {
                        VariableSummary variableX1 = (VariableSummary)variable;
                        if (variableX1 != null && !string.IsNullOrEmpty(variableX1.Identity.Id))
                        {
                            this.CodeGenerator.AddCodeStatement(propertyTag + " = new VariableSummary();", IndentLevel.ThreeTabs);
                            this.CodeGenerator.AddCodeStatement(propertyTag + ".Identity.Id = @\"" + variableX1.Identity.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
                            this.CodeGenerator.AddCodeStatement(this.GetVariableValueDeclarationString(propertyTag, variableX1.VariableType, variableX1.Value), IndentLevel.ThreeTabs);
                            this.CodeGenerator.AddCodeStatement(propertyTag + ".VariableType = VariableType." + variableX1.VariableType.ToString() + ";", IndentLevel.ThreeTabs);
                            this.CodeGenerator.AddCodeStatement(propertyTag + ".BaseVariableType = VariableType." + variableX1.BaseVariableType.ToString() + ";", IndentLevel.ThreeTabs);
                        }
                    }
                    else if (variable.GetType().Name == "VariableIdentity")
                    {
                        // For an identity only the id is copied.
                        VariableIdentity varMapping = (VariableIdentity)variable;
                        if (varMapping != null && !string.IsNullOrEmpty(varMapping.Id))
                        {
                            this.CodeGenerator.AddCodeStatement(propertyTag + " = new VariableIdentity();", IndentLevel.ThreeTabs);
                            this.CodeGenerator.AddCodeStatement(propertyTag + ".Id = @\"" + varMapping.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates the code for Job Variable mapping.
        /// </summary>
        /// <param name="activity">The activity.</param>
        private void GenerateCodeForJobVariableMapping(JobVariableInfoActivity activity)
        {
            // Each mapping becomes variableMapping0, variableMapping1 and so on; source and target
            // are written only when they have an id.
            short count = 0;
            this.CodeGenerator.AddCodeStatement("activity.OutputMappingVariables = new VariableMappingCollection();", IndentLevel.ThreeTabs);
            foreach (VariableMapping varMapping in activity.OutputMappingVariables)
            {
                string mappingVar = "variableMapping" + count++;

                this.CodeGenerator.AddCodeStatement("VariableMapping " + mappingVar + " = new VariableMapping();", IndentLevel.ThreeTabs);
                if (varMapping.SourceVariable != null && !string.IsNullOrEmpty(varMapping.SourceVariable.Identity.Id))
                {
                    this.GenerateCodeForVariable(varMapping.SourceVariable, mappingVar + ".SourceVariable");
                }

                if (varMapping.TargetVariable != null && !string.IsNullOrEmpty(varMapping.TargetVariable.Identity.Id))
                {
                    this.GenerateCodeForVariable(varMapping.TargetVariable, mappingVar + ".TargetVariable");
                }

                this.CodeGenerator.AddCodeStatement("activity.OutputMappingVariables.Add(" + mappingVar + ");", IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code for dot net script parameters.
        /// </summary>
        /// <param name="startMethod">The start method.</param>
        /// <param name="script">The script.</param>
        /// <param name="classNamespace">The class namespace.</param>
        private void GenerateCodeForDotNetScriptParameters(string startMethod, string script, string classNamespace)
        {
            // StartMethod and ClassNamespace go into verbatim literals as they are; only the
            // script gets its quotes doubled.
            this.CodeGenerator.AddCodeStatement("activity.StartMethod = @\"" + startMethod.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.ClassNamespace = @\"" + classNamespace.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            string scriptValue = script.Replace("\"", "\"\""); // for scripts expecially with SQL calls
            this.CodeGenerator.AddCodeStatement("activity.Script = @\"" + scriptValue.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
        }

        /// <summary>
        /// Generates the code for process details.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForProcessDetails(Node node)
        {
            // Every node method sets the process and node identity on activity; Process and its
            // Identity are created fresh so the assignments work whatever the constructor left.
            this.CodeGenerator.AddCodeStatement("activity.Process = new ProcessSummary();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Process.Identity = new ProcessIdentity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Process.Identity.Id =  @\"" + node.Process.Identity.Id.ToString(CultureInfo.InvariantCulture) + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Process.Identity.Version =  " + node.Process.Identity.Version.ToString() + ";", IndentLevel.ThreeTabs);
            // A null process name gives an empty literal through the null-conditional call; quotes
            // are doubled for the verbatim literal.
            this.CodeGenerator.AddCodeStatement("activity.Process.Identity.Name =  @\"" + node.Process.Identity.Name?.Replace("\"", "\"\"") + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.Identity.Id =  " + node.Identity.Id.ToString() + ";", IndentLevel.ThreeTabs);
            // The node name goes into a regular literal, so it is escaped with StringHelper.
            string name = StringHelper.EscapeSpecialCharacters(node.Identity.Name.ToString());
            this.CodeGenerator.AddCodeStatement("activity.Identity.Name =  \"" + name + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessCount =  " + node.EmbeddedProcessCount.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
        }

        /// <summary>
        /// Generates the code to set output variables.
        /// </summary>
        /// <param name="nodeId">The node identifier.</param>
        private void GenerateCodeToSetOutputVariables(short nodeId)
        {
            this.CodeGenerator.AddNewLine();
            // When the matched job variables differ in count from the node's outputs, all job
            // variables are used instead. Example: two outputs with only one matching job variable
            // give counts 1 and 2, so actualOutputVariables is replaced.
            this.CodeGenerator.StartIf("actualOutputVariables != null && outputParameters != null && actualOutputVariables.Count != outputParameters.Count", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("actualOutputVariables = this.synchronousJobResults.NewVariables.ConvertToVariables();", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("actualOutputVariables != null && outputParameters != null && actualOutputVariables.Count != outputParameters.Count", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("actualOutputVariables != null", IndentLevel.ThreeTabs);
            // Mapped output variables are added to the list without duplicates before validation.
            this.CodeGenerator.AddCodeStatement("actualOutputVariables.AddUniqueVariables(this.mappedOutputVars);", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("actualOutputVariables != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(outputParameters, actualOutputVariables);", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("VariableValidator variableValidator = new VariableValidator();", IndentLevel.ThreeTabs);
            // The outputs are checked against the job variables, with the process name fixed into
            // the call for messages.
            this.CodeGenerator.AddCodeStatement("variableValidator.ValidateVariables(this.synchronousJobInitData.SyncJob.JobIdentity.Id, false, outputParameters, actualOutputVariables, @\"" + this.processIdentity.Name + "\");", IndentLevel.ThreeTabs);
            // UpdateVariables writes outputs into the results and returns those it could not find
            // among the job variables.
            this.CodeGenerator.AddCodeStatement("VariableCollection notFoundVariables = this.synchronousJobResults.UpdateVariables(outputParameters, this.xmlExpressionVariables, this.jsonExpressionVariables);", IndentLevel.ThreeTabs);
            // Variables not found in the job are checked against the server variables; when that
            // fails, a not-found error is built with the process name and this node's id.
            this.CodeGenerator.AddCodeStatement("bool validVariables = variableValidator.ValidateVariables(this.synchronousJobInitData.SyncJob.JobIdentity.Id, true, notFoundVariables, this.allServerVariables, @\"" + this.processIdentity.Name + "\");", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("!validVariables", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.allServerVariables.CreateVariableNotFoundException(notFoundVariables, this.synchronousJobInitData.SyncJob.JobIdentity.Id, @\"" + this.processIdentity.Name + "\"," + nodeId.ToString() + ");", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("validVariables", IndentLevel.ThreeTabs);
            // inputParameters is reused to carry the actual outputs to UpdateJobVariables together
            // with the not-found variables.
            this.CodeGenerator.AddCodeStatement("inputParameters.AddRange(actualOutputVariables);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("VariableWriter variableWriter = new VariableWriter();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("variableWriter.UpdateJobVariables(this.synchronousJobInitData.SyncJob, notFoundVariables, null, inputParameters);", IndentLevel.ThreeTabs);
            this.GenerateCodeToUpdateOutputVariablesInDatabase();
        }

        /// <summary>
        /// Generates the end method.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="node">The node.</param>
        private void GenerateEndMethod(string methodName, ActivityNode node)
        {
            // History is written before the destination part, so it is saved only when the body
            // finished; a failure is recorded by the catch that the destination part emits.
            this.InternalGenerareHistoryCode(node, false);
            this.GennerateCodeForDestinationNode(methodName, node);
        }

        /// <summary>
        /// Generates the code to save history.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="isError">if set to <c>true</c> [is error].</param>
        private void GenerateCodeToSaveHistory(ActivityNode node, bool isError)
        {
            // Costing, timing and history details are emitted first; an error entry is then marked
            // Suspended with the name "Job Suspended".
            this.GenerateCodeToGetHistory(node);

            if (isError)
            {
                this.CodeGenerator.AddCodeStatement("jobActivityHistory.NodeIdentity.Name=\"Job Suspended\";", IndentLevel.FiveTabs);
                this.CodeGenerator.AddCodeStatement("jobActivityHistory.JobHistoryStatus=JobHistoryStatus.Suspended;", IndentLevel.FiveTabs);
            }

            // The history is archived with 0 as the next node id.
            this.CodeGenerator.AddCodeStatement(" this.HandleArchivingCostingAndTiming(jobActivityHistory, 0);", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generates the code to get history.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeToGetHistory(ActivityNode node)
        {
            // Costing and timing are assigned to activity first, so the history copies them for
            // activity nodes.
            this.GenerateCodeForCostingAndTiming(node);
            this.CodeGenerator.AddCodeStatement("bool isActivityNode = false;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("JobActivityHistory jobActivityHistory = this.GetJobActivityHistoryDetailsForNode(activity, out isActivityNode);", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("isActivityNode", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.ExpectedCost = activity.ExpectedCost;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.FixedCost = activity.FixedCost;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.ExpectedDurationInSeconds = Duration.ConvertIntoSeconds(activity.TargetDuration);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.LagDurationInSeconds = Duration.ConvertIntoSeconds(activity.LagDuration);", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("isActivityNode", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Gennerate Code For Destination Node. If the activity has destination then call the next activity else stop the code.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="node">node parameter</param>
        private void GennerateCodeForDestinationNode(string methodName, Node node)
        {
            // A positive destination closes the try with a catch and finally and returns that id;
            // otherwise only the method is closed, as the returns were already emitted or none
            // exist.
            short nodeId = this.GenerateCodeForCurrentNodesDestination(node);
            if (nodeId > 0)
            {
                this.CodeGenerator.AddNewLine();
                this.CatchDotNetException(node);
                this.WriteFinallyBlock();
                this.CodeGenerator.AddCodeStatement("return " + nodeId.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.EndMethod(methodName);
        }

        /// <summary>
        /// Writes the finally block.
        /// </summary>
        private void WriteFinallyBlock()
        {
            // The two TenantWorkerSettings values are put back to false and true after the node
            // body, whether it finished or threw.
            this.CodeGenerator.StartFinallyBlock(IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("DalsaTix.Common.TenantWorkerSettings.TreatDataObjectListAsComplex = false;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("DalsaTix.Common.TenantWorkerSettings.AddHeaderToDataObjectListField = true;", IndentLevel.FourTabs);
            this.CodeGenerator.EndFinallyBlock(IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generates the start method.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="nodeType">Type of the node.</param>
        private void GenerateStartMethod(string methodName, Enums.NodeType nodeType)
        {
            // Every node method starts the performance counter and declares activity as dynamic;
            // EmbeddedProcess, Decision and EndPoint get no try, so exceptions there go straight
            // to ExecuteProcess.
            this.CodeGenerator.StartMethod("private short " + methodName + "()");
            this.CodeGenerator.AddCodeStatement("this.performanceCounter = new PerformanceCounter();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.performanceCounter.Start();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("dynamic activity = null;", IndentLevel.ThreeTabs);

            if (nodeType != Enums.NodeType.EmbeddedProcess && nodeType != Enums.NodeType.Decision && nodeType != Enums.NodeType.EndPoint)
            {
                this.CodeGenerator.TryBlock(IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code to GetJobActivityHistoryDetailsForNode.
        /// </summary>
        private void GenerateCodeToGetJobActivityHistoryDetailsForNode()
        {
            // The generated helper builds one history entry for a node; stopping the counter here
            // ends the timing that the node method started.
            this.CodeGenerator.StartMethod("private JobActivityHistory GetJobActivityHistoryDetailsForNode(Node baseNode, out bool isActivityNode)");
            this.CodeGenerator.AddCodeStatement("JobActivityHistory jobActivityHistory = new JobActivityHistory();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("isActivityNode = false;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("this.performanceCounter.Stop();", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.ProcessIdentity = baseNode.Process.Identity;", IndentLevel.FourTabs);

            // An empty process name on the node is replaced by the job's process name.
            this.CodeGenerator.StartIf("!string.IsNullOrEmpty(baseNode.Process.Identity.Name)", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.ProcessIdentity.Name  =  baseNode.Process.Identity.Name;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("!string.IsNullOrEmpty(baseNode.Process.Identity.Name)", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartElse(IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.ProcessIdentity.Name  =  this.synchronousJobInitData.SyncJob.ProcessName;", IndentLevel.FourTabs);
            this.CodeGenerator.EndElseIf("!string.IsNullOrEmpty(baseNode.Process.Identity.Name)", IndentLevel.ThreeTabs);

            this.CodeGenerator.AddCodeStatement("jobActivityHistory.NodeIdentity = baseNode.Identity;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.NodeIdentity.NodeType = baseNode.NodeType;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.EmbeddedProcessCount = this.synchronousJobInitData.SyncJob.EmbeddedProcessCount;", IndentLevel.FourTabs);
            // The job id is RootJobId, replaced by ruleJobId when rule logging supplied one.
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.JobId  =  this.synchronousJobInitData.RootJobId;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.TimeSpentInSeconds = (int)this.performanceCounter.Duration;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.SubJobId  =  this.synchronousJobInitData.SyncJob.JobIdentity.Id;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.EmbeddedProcessCollection = this.synchronousJobInitData.EmbeddedProcessCollection;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.AutomaticType = DalsaTix.Core.Model.Enumerations.AutomaticType.On;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("ActivityNode node = baseNode as ActivityNode;", IndentLevel.ThreeTabs);
            // For activity nodes isActivityNode is set, so callers copy cost and duration, and the
            // node type becomes the design-time type.
            this.CodeGenerator.StartIf("node != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("isActivityNode = true;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.NodeIdentity.NodeType = Enums.GetDesignTimeNodeType(node);", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("node != null", IndentLevel.ThreeTabs);

            this.CodeGenerator.StartIf("!string.IsNullOrEmpty(this.ruleJobId) ", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.JobId  = this.ruleJobId;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("!string.IsNullOrEmpty(this.ruleJobId) ", IndentLevel.FourTabs);

            this.CodeGenerator.AddCodeStatement("EndNode endNode = baseNode as EndNode;", IndentLevel.ThreeTabs);
            // End nodes get JobComplete; every other node gets Performed.
            this.CodeGenerator.StartIf("endNode != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.NodeIdentity.NodeType = DalsaTix.Core.Model.Enumerations.NodeType.EndPoint;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.JobHistoryStatus = JobHistoryStatus.JobComplete;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("endNode != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartElse(IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.JobHistoryStatus = JobHistoryStatus.Performed;", IndentLevel.FourTabs);
            this.CodeGenerator.EndElseIf("endNode != null", IndentLevel.ThreeTabs);

            this.CodeGenerator.AddCodeStatement("return jobActivityHistory;", IndentLevel.FiveTabs);
            this.CodeGenerator.EndMethod("GetJobActivityHistoryDetailsForNode");
        }

        /// <summary>
        /// Generates the code to HandleArchivingCostingAndTiming.
        /// </summary>
        private void GenerateCodeToHandleArchivingCostingAndTiming()
        {
            // The generated helper bundles the history, the started sub job mapping, the history
            // collection, the next node after a decision, the rule data, changed variables, any
            // early sub job and the job's actual cost into one input for ActivityProcessor.
            this.CodeGenerator.StartMethod("private void HandleArchivingCostingAndTiming(JobActivityHistory jobActivityHistory, short nodeIdAfterDecision = 0)");
            this.CodeGenerator.AddCodeStatement("ActivityProcessor activityProcessor = new ActivityProcessor();", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("SubJobMapping subJobMapping = this.synchronousJobInitData.FindStartedSubJob(jobActivityHistory);", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("CompleteSyncActivityInput completeSyncActivityInput = new CompleteSyncActivityInput(jobActivityHistory, subJobMapping, this.synchronousJobResults.HistoryCollection, nodeIdAfterDecision, this.ruleJobData, this.changedVariables, this.initializeSubJob != null ? this.initializeSubJob.SubJob : null, this.synchronousJobInitData.SyncJob.ActualCost){ActivityAvailable = this.activityAvailable};", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activityProcessor.HandleArchivingCostingAndTiming(completeSyncActivityInput);", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndMethod("HandleArchivingCostingAndTiming");
        }

        /// <summary>
        /// Gets the code for costing and timing.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForCostingAndTiming(ActivityNode node)
        {
            // Costs are written as raw text; durations are converted into seconds now and back at
            // run time, and a null duration gives 0 seconds.
            this.CodeGenerator.AddCodeStatement("activity.ExpectedCost = " + node.ExpectedCost.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("activity.FixedCost = " + node.FixedCost.ToString() + ";", IndentLevel.ThreeTabs);
            if (node.TargetDuration != null)
            {
                this.CodeGenerator.AddCodeStatement("activity.TargetDuration = Duration.ConvertFromSeconds(" + Duration.ConvertIntoSeconds(node.TargetDuration).ToString() + ");", IndentLevel.ThreeTabs);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement("activity.TargetDuration = Duration.ConvertFromSeconds(" + (0).ToString() + ");", IndentLevel.ThreeTabs);
            }

            if (node.LagDuration != null)
            {
                this.CodeGenerator.AddCodeStatement("activity.LagDuration = Duration.ConvertFromSeconds(" + Duration.ConvertIntoSeconds(node.LagDuration).ToString() + ");", IndentLevel.ThreeTabs);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement("activity.LagDuration = Duration.ConvertFromSeconds(" + (0).ToString() + ");", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddCodeStatement("activity.EmbeddedProcessCount = " + node.EmbeddedProcessCount.ToString() + ";", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Gets the create new job settings of a sub job node.
        /// </summary>
        /// <param name="node">node to check</param>
        private CreateNewJobActivity GetSyncNodeMapSettingsIfRequired(Node node)
        {
            // Only CreateSubJob nodes read job creation settings from the repository; every other
            // type returns a new empty CreateNewJobActivity.
            CreateNewJobActivity result = new CreateNewJobActivity();
            switch (node.NodeType)
            {
                case NodeType.EmbeddedProcess:
                case NodeType.CreateSubJob:
                    ProcessReader processReader = new ProcessReader();
                    if (node.NodeType == NodeType.CreateSubJob)
                    {
                        result = processReader.GetCreateNewJobInfo(node.Process.Identity, node.Identity.Id, false, false, null);
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Sets up Job Variables After Map Execution.
        /// </summary>
        private void GenerateCodeToOverwriteJobVariables()
        {
            // Runs only when the results already hold updated variables and the job has at least
            // one variable; the collection passed by ref is written back into UpdatedVariables.
            this.CodeGenerator.StartIf("(this.synchronousJobResults.UpdatedVariables != null) && (this.synchronousJobInitData.SyncJob.JobVariables != null) && (this.synchronousJobInitData.SyncJob.JobVariables.Count > 0) ", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("JobVariableCollection copyVariables = this.synchronousJobResults.UpdatedVariables;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobVariableProcessor.OverwriteJobVariables(this.synchronousJobInitData.SyncJob, ref copyVariables, this.synchronousJobInitData.ResourceId);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.synchronousJobResults.UpdatedVariables = copyVariables;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("processData != null", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generate the CallNode Code
        /// </summary>
        /// <param name="nodes">Collection of nodes in the process</param>
        private void GenerateCodeForCallNode(NodeCollection nodes)
        {
            // The generated switch calls the method of the given node and returns the id it
            // produced; an id with no case is returned unchanged.
            this.CodeGenerator.StartMethod("private short CallNode(short currentNodeId)");
            this.CodeGenerator.StartSwitch("currentNodeId", IndentLevel.ThreeTabs);

            foreach (Node node in nodes)
            {
                // we must not have a case for end node because when end node is found we exit
                // the while loop
                if (node.Identity.Id > 0)
                {
                    // Only nodes with a positive id get a case; the method name is built with the
                    // literal Activity_, which must match DestinationMethod used by the emitters.
                    string statement = "currentNodeId = Activity_" + node.Identity.Id.ToString(CultureInfo.InvariantCulture) + "();";
                    this.CodeGenerator.StartCase(node.Identity.Id.ToString(CultureInfo.InvariantCulture), false, IndentLevel.FourTabs);
                    this.CodeGenerator.AddCodeStatement(statement, IndentLevel.FiveTabs);
                    this.CodeGenerator.EndCase(node.Identity.Id.ToString(CultureInfo.InvariantCulture), true, IndentLevel.FourTabs);
                }
            }

            this.CodeGenerator.EndSwitch("currentNodeId", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("return currentNodeId;", IndentLevel.FiveTabs);
            this.CodeGenerator.EndMethod("CallNode");
        }

        /// <summary>
        /// Replaces line breaks with a placeholder and escapes backslashes and quotes of the script.
        /// </summary>
        /// <param name="code">code string</param>
        private string ReplaceSpecialCharacters(string code)
        {
            //Adding additional check for new line character, as additional Mac OS support.
            code = code.Replace("\r\n", "ED8DE806-C610-49E7-A488-D06C8AFED1A3");
            // CRLF is replaced first so one break becomes one placeholder rather than two; lone CR
            // and LF follow. Example: a, CRLF, b and a, LF, b both become a, placeholder, b.
            code = code.Replace("\r", "ED8DE806-C610-49E7-A488-D06C8AFED1A3");
            code = code.Replace("\n", "ED8DE806-C610-49E7-A488-D06C8AFED1A3");
            // Backslashes are doubled before quotes are escaped; the other order would double the
            // backslashes added for quotes. Example: a"b\ becomes a\"b\\.
            code = code.Replace("\\", "\\\\");
            code = code.Replace("\"", "\\\"");
            return code;
        }

        /// <summary>
        /// Synchronous procesehistories counted in the same job, so update the Epc according.
        /// </summary>
        /// <param name="resetParentJobEpc">EPC should reset</param>
        private void UpdateEpc(bool resetParentJobEpc)
        {
            // The false case saves the parent count in a generated local, advances the embedded
            // process count and writes the new maximum into the job; the true case puts the saved
            // parent value back into the job.
            if (!resetParentJobEpc)
            {
                this.CodeGenerator.AddCodeStatement("short parentEmbeddedProcessCount = this.synchronousJobInitData.SyncJob.EmbeddedProcessCount;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.ParentEmbeddedProcessCount = parentEmbeddedProcessCount;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.IncrementEmbeddedProcessCount();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.JobEmbeddedProcessCount = this.synchronousJobInitData.MaxEmbeddedProcessCount;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.SyncJob.EmbeddedProcessCount = this.synchronousJobInitData.JobEmbeddedProcessCount;", IndentLevel.ThreeTabs);
            }
            else
            {
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.SyncJob.EmbeddedProcessCount = parentEmbeddedProcessCount;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.ParentEmbeddedProcessCount = parentEmbeddedProcessCount;", IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code for capture nodes.
        /// </summary>
        /// <param name="node">The capture node.</param>
        private void GenerateCodeForCaptureNodes(Node node)
        {
            // Capture nodes share one method shape; the switch only picks the model to cast to and
            // the activity class to create.
            string methodName = DestinationMethod + node.Identity.Id.ToString(CultureInfo.InvariantCulture);
            this.GenerateStartMethod(methodName, node.NodeType);

            // capture activity implementation 
            ActivityNode captureActivity = null;
            switch (node.NodeType)
            {
                case NodeType.ExtractionCaptureActivity:
                    {
                        captureActivity = node as ExtractionCaptureActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new ExtractionCaptureActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.CompositeActivity:
                    {
                        captureActivity = node as CompositeActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new CompositeActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.SeparationClassificationCaptureActivity:
                    {
                        captureActivity = node as SeparationClassificationCaptureActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new SeparationClassificationCaptureActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.PDFGenerationCaptureActivity:
                    {
                        captureActivity = node as PDFGenerationCaptureActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new PDFGenerationCaptureActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.ImageProcessingActivity:
                    {
                        captureActivity = node as ImageProcessingActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new ImageProcessingActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.ImageQualityAnalysisActivity:
                    {
                        captureActivity = node as ImageQualityAnalysisActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new ImageQualityAnalysisActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.DocumentConversionActivity:
                    {
                        captureActivity = node as DocumentConversionActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new DocumentConversionActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.BarcodePatchcodeDetectionActivity:
                    {
                        captureActivity = node as BarcodePatchcodeDetectionActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new BarcodePatchcodeDetectionActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
                case NodeType.OCRActivity:
                    {
                        captureActivity = node as OCRActivity;
                        this.CodeGenerator.AddCodeStatement("activity = new OCRActivity();", IndentLevel.ThreeTabs);
                    }

                    break;
            }

            // After the activity exists, the standard details, variables and job activity are
            // emitted for it.
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.GenerateCodeForProcessDetails(node);
            this.GenerateCodeForInputOutputVariables(node);
            this.GenerateCodeForJobActivity(node, true);
            this.CodeGenerator.AddCodeStatement("ActivityExecutor actexec = new ActivityExecutor();", IndentLevel.ThreeTabs);
            // The capture executor receives the job activity built by GenerateCodeForJobActivity,
            // not the activity object.
            this.CodeGenerator.AddCodeStatement("actexec.ExecuteCaptureActivity(jobActivity);", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddNewLine();
            this.GenerateCodeToSetOutputVariables(node.Identity.Id);
            this.GenerateEndMethod(methodName, captureActivity);
        }

        /// <summary>
        /// Generate code for job activity.
        /// </summary>
        /// <param name="node">node must not be null</param>
        /// <param name="capture">flag to decide wether capture activity soemthing needs to be done.</param>
        private void GenerateCodeForJobActivity(Node node, bool capture)
        {
            // The generated JobActivity carries job, category, warm-up and cloud OCR data from the
            // init data, and this node's name, process and id.
            this.CodeGenerator.AddCodeStatement("JobActivity jobActivity = new JobActivity();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.currentActivity = activity;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.IsWarmUpJob =  this.synchronousJobInitData.IsWarmUpJob;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.CloudOCRMode =  this.synchronousJobInitData.CloudOCRMode;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.JobId =  this.synchronousJobInitData.SyncJob.JobIdentity.Id;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.CategoryId =  this.synchronousJobInitData.SyncJob.CategoryId;", IndentLevel.ThreeTabs);
            string name = StringHelper.EscapeSpecialCharacters(node.Identity.Name.ToString());
            this.CodeGenerator.AddCodeStatement("jobActivity.ActivityName = \"" + name + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.Process.Id = \"" + node.Process.Identity.Id + "\";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.Process.Version = " + node.Process.Identity.Version.ToString(CultureInfo.InvariantCulture) + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.NodeId = " + node.Identity.Id.ToString() + ";", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("jobActivity.EmbeddedProcessCount = this.synchronousJobInitData.SyncJob.EmbeddedProcessCount;", IndentLevel.ThreeTabs);
            if (capture)
            {
                // Activity details and settings XML are read from the repository at run time, and
                // inputs and outputs are resolved with their actual types.
                this.CodeGenerator.AddCodeStatement("ProcessReader processReader = new ProcessReader();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("string formSections = string.Empty;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("ProcessActivity processActivity = processReader.GetActivityDetails(activity.Process.Identity," + node.Identity.Id.ToString(CultureInfo.InvariantCulture) + ", out formSections);", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("jobActivity.ActivityType = Enums.GetActivityTypeFromNodeType((short)processActivity.NodeType);", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(" VariableCollection jobActivityInputVariables = inputParameters.AddVariablesWithActualType(this.synchronousJobResults.NewVariables);", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(" VariableCollection jobActivityOutputVariables = outputParameters.AddVariablesWithActualType(this.synchronousJobResults.NewVariables);", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("jobActivity.InputOutputVariables.InputVariables = jobActivityInputVariables;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("jobActivity.InputOutputVariables.OutputVariables = jobActivityOutputVariables;", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("jobActivity.SettingsXml = processActivity.SettingsXml;", IndentLevel.ThreeTabs);

                // Runtime settings are written when there is settings XML, and always for
                // extraction activities.
                this.CodeGenerator.StartIf("!string.IsNullOrEmpty(jobActivity.SettingsXml) || processActivity.NodeType == NodeType.ExtractionCaptureActivity", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("ActivityWriter activityWriter = new ActivityWriter();", IndentLevel.FourTabs);
                this.CodeGenerator.AddCodeStatement("activityWriter.SetRuntimeSettingXml(processActivity.NodeType, jobActivity, jobActivity.InputOutputVariables, new ServerReader(), null);", IndentLevel.FourTabs);
                this.CodeGenerator.EndIf("!string.IsNullOrEmpty(jobActivity.SettingsXml) || processActivity.NodeType == NodeType.ExtractionCaptureActivity", IndentLevel.ThreeTabs);
            }

            // The live activity type is derived from the activity type, which is set only in the
            // capture branch above.
            this.CodeGenerator.AddCodeStatement("jobActivity.LiveActivityType = Enums.GetLiveActivityTypeFromActivityType(jobActivity.ActivityType, true, false, false, false, false, false, false, false);", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generates the code to Add the rule History before execution. This needs to be done only for .net script activity as it is a business rule activity, This is required when there
        /// is sub jobs created by the script node and when the sub tree is running async.
        /// </summary>
        /// <param name="activity">The activity.</param>
        private void GenerateCodeToAddRuleHistoryBeforeExecution(DotNetActivity activity)
        {
            // Add only for Business Rule Activity.
            this.CodeGenerator.StartIf("Enums.GetDesignTimeNodeType(activity) ==  NodeType.BusinessRuleActivity", IndentLevel.ThreeTabs);
            // Raises activityAvailable, builds the history and links it to the started sub job and
            // rule data; these steps run only for business rule activities under asynchronous
            // logging.
            this.CodeGenerator.StartIf("this.ruleJobData !=null && this.ruleJobData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("this.activityAvailable = true;", IndentLevel.ThreeTabs);
            this.GenerateCodeToGetHistory(activity);
            this.CodeGenerator.AddCodeStatement("SubJobMapping subJobMappingForCurrentRule = this.synchronousJobInitData.FindStartedSubJob(jobActivityHistory);", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("jobActivityHistory.SubJobId = subJobMappingForCurrentRule.SubJobId;", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("this.ruleJobData.ParentBusinessRuleSummary = new LiveActivitySummary(jobActivityHistory);", IndentLevel.FiveTabs);
            this.CodeGenerator.AddCodeStatement("this.ruleJobData.SaveActivity = true;", IndentLevel.FiveTabs);
            this.CodeGenerator.EndIf("this.ruleJobData.BusinessRuleLoggingData !=null && this.ruleJobData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("Enums.GetDesignTimeNodeType(activity) ==  NodeType.BusinessRuleActivity", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generates the code to set the logging status based on the execution by the .net activity. For sync the status will be as computed within the activity.
        /// It will be set to match the execution status, This is required incase some thing goes wrong in between when execution when sub tree is async, we need to be be sending the
        /// proper status back to the parent to handle it.
        /// </summary>
        private void GenerateCodeToSetLoggingStatusAfterExecution()
        {
            // Set the output collection logging status in other case from sub job collecting exception output does not have the complete rule data including the logging status.
            this.CodeGenerator.StartIf("Enums.GetDesignTimeNodeType(activity) ==  NodeType.BusinessRuleActivity", IndentLevel.ThreeTabs);
            // The rule data returned by the activity replaces ruleJobData and its status is copied
            // back to the caller's logging data; without caller logging data a fresh object is
            // used.
            this.CodeGenerator.AddCodeStatement("this.ruleJobData = actexec.ProcessBusinessRuleOutputParameters(outputParameters);", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("this.ruleJobData != null && this.synchronousJobInitData.BusinessRuleLoggingData != null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus=this.ruleJobData.LoggingStatus;", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("this.ruleJobData != null && this.synchronousJobInitData.BusinessRuleLoggingData !=null", IndentLevel.ThreeTabs);
            this.CodeGenerator.StartIf("this.synchronousJobInitData.BusinessRuleLoggingData == null", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.ruleJobData = new BusinessRuleLoggingData();", IndentLevel.TwoTabs);
            this.CodeGenerator.EndIf("this.synchronousJobInitData.BusinessRuleLoggingData == null", IndentLevel.ThreeTabs);
            this.CodeGenerator.EndIf("Enums.GetDesignTimeNodeType(activity) ==  NodeType.BusinessRuleActivity", IndentLevel.ThreeTabs);
        }
     

        /// <summary>
        /// Generates the code to update output variables in database.
        /// </summary>
        private void GenerateCodeToUpdateOutputVariablesInDatabase()
        {
            // Under asynchronous rule logging the node's activity variables are kept in
            // changedVariables for the archiving step.
            this.CodeGenerator.StartIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.changedVariables = this.synchronousJobResults.ActivityVariables;", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Catch Dot Net Exception.
        /// </summary>
        /// <param name="node">node for which the error is thrown</param>
        private void CatchDotNetException(Node node)
        {
            // Closes the method's try with catch (Exception ex) and puts the node type
            // description, name and id into locals for error reporting.
            string description = EnumDescriptor.GetDescription(node.NodeType);
            string nodeName = StringHelper.EscapeSpecialCharacters(node.Identity.Name.ToString(CultureInfo.InvariantCulture));

            string nodeId = node.Identity.Id.ToString(CultureInfo.CurrentCulture);
            this.CodeGenerator.EndTryBlock("Exception ex", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("string nodeType = \"" + description + "\";", IndentLevel.FiveTabs);
            this.CodeGenerator.AddCodeStatement("string activityName = \"" + nodeName + "\";", IndentLevel.FiveTabs);
            this.CodeGenerator.AddCodeStatement("string activityId = \"" + nodeId + "\";", IndentLevel.FiveTabs);
            this.CodeGenerator.AddCodeStatement("string jobId = this.synchronousJobInitData.SyncJob.JobIdentity.Id;", IndentLevel.FiveTabs);

            // Activity nodes record a Suspended history entry before the exception is rethrown.
            if (node is ActivityNode)
            {
                this.InternalGenerareHistoryCode(node as ActivityNode, true);
            }

            // Under asynchronous logging the exception is rethrown with rule data; in cloud OCR
            // mode it is wrapped with its message; otherwise it is rethrown as is.
            this.CodeGenerator.StartIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging ", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("throw DalsaTix.Core.BusinessRules.BusinessRuleLoggingProcessor.CreateExceptionWithRuleData(ex, jobId, activityId, nodeType, activityName);", IndentLevel.FiveTabs);
            this.CodeGenerator.EndIf("this.synchronousJobInitData.BusinessRuleLoggingData !=null && this.synchronousJobInitData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging ", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("string customMessage = ex.Message +  System.Environment.NewLine;", IndentLevel.FiveTabs);
            this.CodeGenerator.StartIf("DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode", IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateException(ex, customMessage);", IndentLevel.FourTabs);
            this.CodeGenerator.EndIf("DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode", IndentLevel.FourTabs);
            this.CodeGenerator.StartElse(IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("throw ex;", IndentLevel.FourTabs);
            this.CodeGenerator.EndElse(IndentLevel.FourTabs);
            this.CodeGenerator.EndCatchBlock("Exception ex", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Generate Code for Internal Record History for Activity.
        /// </summary>
        /// <param name="node">node to record history</param>
        /// <param name="isError">If the History is recorded for error then need to set the job suspended status</param>
        private void InternalGenerareHistoryCode(ActivityNode node, bool isError)
        {
            // Saves the history unless an early sub job exists; in that case the history was
            // already saved, so the sub job and changed variables are cleared instead.
            // activityAvailable is reset after either path.
            this.CodeGenerator.StartIf("this.initializeSubJob ==null", IndentLevel.FourTabs);
            this.GenerateCodeToSaveHistory(node, isError);
            this.CodeGenerator.EndIf("this.initializeSubJob ==null", IndentLevel.FourTabs);
            this.CodeGenerator.StartElse(IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("this.initializeSubJob = null;", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("this.changedVariables = null;", IndentLevel.FourTabs);
            this.CodeGenerator.EndElse(IndentLevel.FourTabs);
            this.CodeGenerator.AddCodeStatement("this.activityAvailable = false;", IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Declares the variables.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="declareValues">if set to <c>true</c> the values read at generation time are declared, else they are read at run time.</param>
        /// <param name="ownerIdExpression">The owner id expression.</param>
        /// <param name="outputVariableName">Name of the output variable.</param>
        /// <param name="outputVariableCollectionName">Name of the output variable collection.</param>
        private void DeclareVariables(ProcessIdentity processId, VariableCollection variables, bool declareValues, string ownerIdExpression, string outputVariableName, string outputVariableCollectionName)
        {
            // Each variable becomes a local named outputVariableName plus its position, with id,
            // escaped name, owner expression, types and, when declareValues is true, its value,
            // and is added to the named collection.
            int count = 0;
            foreach (Variable variable in variables)
            {
                string variableName = outputVariableName + count.ToString(CultureInfo.InvariantCulture);
                this.CodeGenerator.AddCodeStatement("Variable " + variableName + " = new Variable();", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(variableName + ".Identity.Id = @\"" + variable.Identity.Id + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(variableName + ".Identity.Name = \"" + StringHelper.EscapeSpecialCharacters(variable.Identity.Name) + "\";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(variableName + ".Identity.OwnerId = " + ownerIdExpression + ";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(variableName + ".VariableType = VariableType." + variable.VariableType.ToString() + ";", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement(variableName + ".BaseVariableType = VariableType." + variable.BaseVariableType.ToString() + ";", IndentLevel.ThreeTabs);
                if (declareValues)
                {
                    this.CodeGenerator.AddCodeStatement(this.GetVariableValueDeclarationString(variableName, variable.VariableType, variable.Value), IndentLevel.ThreeTabs);
                }

                this.CodeGenerator.AddCodeStatement(outputVariableCollectionName + ".Add(" + variableName + ");", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddNewLine();
                count++;
            }

            // Values not declared here are read when the process runs, so they are current.
            if (!declareValues && count > 0)
            {
                this.CodeGenerator.AddCodeStatement("new VariableReader().GetServerVariablesValues(" + outputVariableCollectionName + ");", IndentLevel.ThreeTabs);
            }
        }

        /// <summary>
        /// Generates the code for the input and output variables of the node.
        /// </summary>
        /// <param name="node">The node.</param>
        private void GenerateCodeForInputOutputVariables(Node node)
        {
            // A node's input and output variables are read from the repository at generation time;
            // only their ids and types are fixed into the source.
            VariableCollection inputVariables = new VariableCollection();
            VariableCollection outputVariables = new VariableCollection();
            new ProcessReader().GetInputAndOutputVariablesForActivity(node.Process.Identity, node.Identity.Id, inputVariables, outputVariables);

            // The inputs and outputs are taken from the job variables as they are when the node runs.
            this.CodeGenerator.AddCodeStatement("VariableCollection currentVariables = this.synchronousJobResults.NewVariables.ConvertToVariables();", IndentLevel.ThreeTabs);
            // The three collections are declared in every node method that takes variables, so
            // later steps can rely on them.
            this.CodeGenerator.AddCodeStatement("VariableCollection inputParameters = new VariableCollection();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("VariableCollection outputParameters = new VariableCollection();", IndentLevel.ThreeTabs);
            this.CodeGenerator.AddCodeStatement("VariableCollection actualOutputVariables = new VariableCollection();", IndentLevel.ThreeTabs);
            // Decisions get all current job variables as inputs before the node's own variables
            // are added.
            if (node.NodeType == NodeType.Decision)
            {
                // A decision has no activity variables: its rule's inputs are read among the job's variables, as branching rules read theirs.
                this.CodeGenerator.AddCodeStatement("inputParameters.AddRange(currentVariables);", IndentLevel.ThreeTabs);
            }

            int count = 0;
            // 017 stores the variables of a node other than a script under the Output direction (ActivityCommonRepository.DeleteActivity.cs): they are its inputs too.
            foreach (Variable variable in System.Linq.Enumerable.Concat(inputVariables, outputVariables))
            {
                // Inputs without a job variable are looked up among the server variables, else they are system variables (as JobVariableProcessor fills a calculation's inputs).
                string inputName = "inputVariable" + (count++).ToString(CultureInfo.InvariantCulture);
                // Example: inputs A and outputs B give inputVariable0 for A and inputVariable1 for
                // B, both added to inputParameters.
                this.CodeGenerator.AddCodeStatement("Variable " + inputName + " = currentVariables.FindVariable(@\"" + variable.Identity.Id + "\") ?? this.allServerVariables.FindVariable(@\"" + variable.Identity.Id + "\") ?? new Variable { Identity = new VariableIdentity { Id = @\"" + variable.Identity.Id + "\" } };", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("inputParameters.Add(" + inputName + ");", IndentLevel.ThreeTabs);
            }

            // System variables in the inputs are processed with the job's embedded process count.
            this.CodeGenerator.AddCodeStatement("new SystemVariableProcessor().ProcessAnySystemVariables(this.synchronousJobInitData.SyncJob.EmbeddedProcessCount, inputParameters);", IndentLevel.ThreeTabs);

            foreach (Variable variable in outputVariables)
            {
                // Each output gets a typed placeholder in outputParameters, and
                // actualOutputVariables receives the job variables whose id matches, ignoring
                // case.
                this.CodeGenerator.AddCodeStatement("outputParameters.Add(new Variable { VariableType = VariableType." + variable.VariableType.ToString() + ", Identity = new VariableIdentity { Id = @\"" + variable.Identity.Id + "\" } });", IndentLevel.ThreeTabs);
                this.CodeGenerator.AddCodeStatement("actualOutputVariables.AddRange(currentVariables.FindAll(x => string.Equals(x.Identity.Id, @\"" + variable.Identity.Id + "\", StringComparison.OrdinalIgnoreCase)));", IndentLevel.ThreeTabs);
            }

            this.CodeGenerator.AddNewLine();
        }
    }
}
