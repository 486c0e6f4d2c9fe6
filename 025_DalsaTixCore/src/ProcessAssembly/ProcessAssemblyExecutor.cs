/*
 * Runs the rule methods of a process's generated "Conditions.dll" for decisions, branching rules,
 * preconditions, conditions and scores. Each public entry point checks its arguments, picks the
 * generated class name for its rule kind and passes it to ExecuteMethod. ExecuteMethod loads the
 * process assembly, generating it first if the load fails, then calls the method with the job
 * variables wrapped for the assembly. The boolean entry points go through Execute, which turns the
 * result into a bool and rethrows a UserException with the node name and the variables added;
 * EvaluateScore turns the result into an int.
 */
#pragma warning disable SA1401 // Fields must be private
namespace DalsaTix.Core.ProcessAssembly
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Creates a process assembly and runs the decision method in it.
    /// </summary>
    public class ProcessAssemblyExecutor
    {
        /// <summary>
        /// Gets AssemblyFolder.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2234", Justification = "Have string to initialize URI")]
        public static string AssemblyFolder
        {
            // The location is taken from the CodeBase of this executing assembly, which is a URI
            // rather than a plain file path.
            get
            {
                var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                // The URI path is unescaped so that escaped characters such as %20 become spaces
                // again before the directory part is taken.
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }

        /// <summary>
        /// Gets or sets JobType.
        /// </summary>
        public JobType JobType { get; set; }

        /// <summary>Execute decision method in the DecisionAssembly.</summary>
        /// <param name="inputVariables">Variables to be processed.</param>
        /// <param name="jobDecisionIdentity">Identity of the decision node.</param>
        /// <param name="processIdentity">JobName of variable collection.</param>
        /// <returns>Result of decision.</returns>
        public bool ExecuteDecision(VariableCollection inputVariables, AssemblyJobIdentity jobDecisionIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("jobDecisionIdentity", jobDecisionIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The rule kind decides only the class name; the method within that class is chosen
            // later from the node id.
            string fullClassName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Decision);
            // Decisions have no destination node, so 0 is passed as the destination id.
            return this.Execute(inputVariables, jobDecisionIdentity, processIdentity, fullClassName, 0);
        }

        /// <summary>Execute decision method in the DecisionAssembly.</summary>
        /// <param name="inputVariables">Variables.</param>
        /// <param name="jobNodeIdentity">Identity of the decision node.</param>
        /// <param name="processIdentity">JobName of variable collection.</param>
        /// <param name="branchingRuleDestinationNodeId">Destination node id of the branching rule.</param>
        /// <returns>Return value is true, if execute branch, else false.</returns>
        public bool ExecuteBranchingRule(VariableCollection inputVariables, AssemblyJobIdentity jobNodeIdentity, ProcessIdentity processIdentity, short branchingRuleDestinationNodeId)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The destination node id becomes part of the method name, so each outgoing branch of
            // a node has its own rule method.
            string fullClassName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.BranchingRule);
            return this.Execute(inputVariables, jobNodeIdentity, processIdentity, fullClassName, branchingRuleDestinationNodeId);
        }

        /// <summary>
        /// Execute precondition method in PreconditionsAssembly.
        /// </summary>
        /// <param name="inputVariables">Job variables.</param>
        /// <param name="jobNodeIdentity">Identifies job node.</param>
        /// <param name="processIdentity">JobName of variable collection.</param>
        /// <returns>Result of execution.</returns>
        public bool ExecutePrecondition(VariableCollection inputVariables, AssemblyJobIdentity jobNodeIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            string fullClassName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Precondition);
            return this.Execute(inputVariables, jobNodeIdentity, processIdentity, fullClassName, 0);
        }

        /// <summary>Execute decision method in the DecisionAssembly.</summary>
        /// <param name="inputVariables">Variables.</param>
        /// <param name="jobIdentity">Identity of the node.</param>
        /// <param name="processIdentity">JobName of variable collection.</param>
        /// <returns>Return value is true, if execute branch, else false.</returns>
        public bool ExecuteCondition(VariableCollection inputVariables, AssemblyJobIdentity jobIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("jobDecisionIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Conditions are looked up in the class generated for the Skin rule kind.
            string fullClassName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Skin);
            return this.Execute(inputVariables, jobIdentity, processIdentity, fullClassName, 0);
        }

        /// <summary>
        /// Execute EvaluateScore method in ScoresAssembly.
        /// </summary>
        /// <param name="inputVariables">Job variables.</param>
        /// <param name="processIdentity">Unique identifier of process to which score rule belongs to.</param>
        /// <returns>Result of execution(score).</returns>
        public int EvaluateScore(VariableCollection inputVariables, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            string fullClassName = ProcessAssemblyGenerator.GetFullClassName(RuleEditorType.Scores);

            int returnValue = 0;
            // Score rules do not belong to a node, so a default job identity is used and its node
            // id goes into the method name.
            AssemblyJobIdentity jobIdentity = new AssemblyJobIdentity();
            // EvaluateScore calls ExecuteMethod directly, so a UserException reaches the caller
            // unchanged, without the node name and variables that Execute adds.
            object executeResult = this.ExecuteMethod(inputVariables, jobIdentity, processIdentity, fullClassName, 0);
            if (executeResult != null)
            {
                // A null result leaves the score at 0. Any other result must convert to Int32; for
                // example, a long 7 becomes 7.
                returnValue = Convert.ToInt32(executeResult, CultureInfo.InvariantCulture);
            }

            return returnValue;
        }

        /// <summary>
        /// The string parameter holds the class name from GetFullClassName, and that is what
        /// ExecuteMethod is given.
        /// </summary>
        private bool Execute(VariableCollection inputVariables, AssemblyJobIdentity jobConditionIdentity, ProcessIdentity processIdentity, string fullAssemblyName, short branchingRuleDestinationNodeId)
        {
            // A null result from the rule method is treated as false.
            bool bRet = false;
            try
            {
                object executeResult = this.ExecuteMethod(inputVariables, jobConditionIdentity, processIdentity, fullAssemblyName, branchingRuleDestinationNodeId);
                if (executeResult != null)
                {
                    // Convert.ToBoolean also accepts strings such as "True" and nonzero numbers;
                    // other values throw.
                    bRet = Convert.ToBoolean(executeResult, CultureInfo.InvariantCulture);
                }
            }
            catch (UserException userException)
            {
                // Only UserException is caught here. Any other exception, including a failed
                // conversion, passes through unchanged.
                throw new UserException(this.ConstructCustomExceptionMessage(userException.Message, inputVariables, jobConditionIdentity.NodeName));
            }

            return bRet;
        }

        private object ExecuteMethod(VariableCollection inputVariables, AssemblyJobIdentity jobConditionIdentity, ProcessIdentity processIdentity, string fullAssemblyName, short destinationId)
        {
            // The assembly path is built from the process id and version, so each process version
            // has its own "Conditions.dll".
            var assemblyExec = new AssemblyExecutor(AssemblyNameGenerator.GetProcessAssemblyName(ProcessAssemblyGenerator.ProcessAssemblyFolderPath, processIdentity.Id.ToString(), processIdentity.Version, "Conditions.dll"));
            // When the load fails, the assembly for this process identity is generated and loading
            // is tried once more before the method is called.
            if (!assemblyExec.Load(false))
            {
                var assemblyGenerator = new ProcessAssemblyGenerator();
                assemblyGenerator.Generate(processIdentity);
                assemblyExec.Load(false);
            }

            var inputVariableCollection = new AssemblyInputVariableCollection();
            // The job variables are copied into the input type the generated methods take, and the
            // executor's JobType is attached to it. Set JobType before calling any Execute method.
            inputVariableCollection.SetupFromJobVariables(inputVariables);
            inputVariableCollection.JobType = this.JobType;

            // Decision is passed as the editor type for every rule kind, so the method name varies
            // only with the node id and destination id.
            string methodName = ProcessAssemblyGenerator.GetMethodName(jobConditionIdentity.NodeId, destinationId, RuleEditorType.Decision, string.Empty);

            // The generated method takes one argument, the input collection; its return value is
            // handed back as an object.
            var result = assemblyExec.ExecuteMethod(fullAssemblyName, methodName, new object[] { inputVariableCollection });
            return result;
        }

        private string ConstructCustomExceptionMessage(string errorMessage, VariableCollection inputVariables, string nodeName)
        {
            // A null collection is replaced by an empty one so that the display string can still
            // be built.
            if (inputVariables == null)
            {
                inputVariables = new VariableCollection();
            }

            // The message is filled in from the DecisionRuntimeError template, in this order: node
            // name, original message, line break, then the variables as display text.
            var messageParams = new object[] { nodeName, errorMessage, Environment.NewLine, VariableConverter.GetVariablesAsDisplayString(inputVariables, 0, false) };
            return ErrorStrings.GetErrorString(ErrorCode.DecisionRuntimeError, messageParams);
        }
    }
}
