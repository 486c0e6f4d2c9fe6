/*
 * Drives the steps of a process test against the job service. CreateTestJob builds a job from the
 * test's initialization data, creating and seeding a linked case job first when a case reference
 * is given, and then evaluates it. ExecuteNode moves that job forward, and the Execute*Assertion
 * methods check its variables, live activities, state or event counts. Each step returns a
 * TestScriptActionOutput: a UserException raised inside it becomes an Error result carrying its
 * message, while other exceptions propagate. Service calls use a channel factory from
 * CoreServicesCommunicator, mostly wrapped in RetryHandler with the database retry count, and the
 * Job returned by CreateTestJob is what the later steps take.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.ProcessTest
{
    /// <summary>
    /// The TestProcessor  
    /// </summary>
    public class TestProcessor
    {
        /// <summary>
        /// The does executed by external service.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="nodeType">The node type.</param>
        /// <returns>The Boolean.</returns>
        public static bool DoesExecutedByExternalService(TestActivityConfiguration configuration, NodeType nodeType)
        {
            // Stays false for a null configuration and for any node type not listed in the switch.
            var status = false;

            if (configuration != null)
            {
                switch (nodeType)
                {
                    // Only these five form and document node types can ever return true; every
                    // other node type falls out of the switch and leaves status false.
                    case NodeType.DocumentCreation:
                    case NodeType.FormNode:
                    case NodeType.FormSet:
                    case NodeType.FormModuleNode:
                    case NodeType.DocumentFormNode:

                        // Returns true only when the execution mode is RunActivity, so a FormSet
                        // set to RunActivity yields true and the same node in any other mode
                        // yields false; TestActivitySettings is read without its own null check.
                        if (configuration == null || configuration.TestActivitySettings.ExecutionMode ==
                            TestActivityExecutionMode.RunActivity)
                        {
                            status = true;
                        }

                        break;
                }
            }

            return status;
        }

        /// <summary>
        /// The create test job.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The Job.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Types are required")]
        public Job CreateTestJob(TestInputs testInputs, ResourceIdentity resourceIdentity, DataFormat dataFormat)
        {
            // Only testInputs itself is validated; TestInitData, ScriptAction and its
            // ScriptNodeIdentity are read directly, and resourceIdentity is passed on unchecked.
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);

            // Initialization variables go into the creation request as input variables, so they
            // exist when the job is created, unlike the server variables written afterwards.
            var processInitialization = new ProcessInitialization();

            // Values are copied as they are, with no call to VariableConverter, unlike the server
            // and case variables below.
            foreach (var variable in testInputs.TestInitData.InitializationVariables)
            {
                var inputVariable = new JobVariable
                {
                    Id = variable.VarId,
                    DisplayName = variable.DisplayName,
                    VariableType = variable.VariableType,
                    Value = variable.Value
                };

                processInitialization.InputVariables.Add(inputVariable);
            }

            // The job identity is taken from the test inputs and is not generated here.
            processInitialization.JobIdentity = testInputs.CurrentJobIdentity;

            // The script node's data owner and version identify the process; CreateJobOnCase uses
            // the same identity to find the linked case.
            var processIdentity = new ProcessIdentity
            {
                Id = testInputs.ScriptAction.ScriptNodeIdentity.DataOwnerId,
                Version = testInputs.ScriptAction.ScriptNodeIdentity.Version
            };

            // The request is built with DataFormat.Native, while the dataFormat argument is only
            // handed to the service calls.
            var input = new CreateJobInput(processIdentity, processInitialization, DataFormat.Native, resourceIdentity)
                {
                    TestDebugMode = TestDebugMode.Normal
                };

            // A JobOwner is copied only when one is given; otherwise the request keeps whatever
            // owner the CreateJobInput constructor set.
            if (testInputs.TestInitData.JobOwner != null)
            {
                input.JobOwner = testInputs.TestInitData.JobOwner;
            }

            // This has to run before the job is created: CreateJobOnCase sets CaseReference and
            // CaseJobIdentity on this same input, including the id of the case job it creates, so
            // the new job is linked to that case.
            if (!string.IsNullOrEmpty(testInputs.TestInitData.CaseRef))
            {
                this.CreateJobOnCase(testInputs, resourceIdentity, dataFormat, processIdentity, input);
            }

            // Assigned inside the retried lambda and captured by the closure; the later steps use
            // it without a null check.
            Job createdJob = null;

            // A new channel factory is made and disposed on every attempt, so each retry uses a
            // fresh channel.
            RetryHandler.ExecuteAction(
                () =>
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            var channelToJob = factory.CreateChannel();
                            // The three boolean flags are positional; the case job in
                            // CreateJobOnCase passes false, true, false where this call passes
                            // true, false, false.
                            createdJob = channelToJob.ValidateAndCreateJob(input, true, false, false, dataFormat);
                        }
                    },
                RetryType.Database,
                ApplicationSettings.DatabaseRetryCount);

            // Server variables are written only after creation because UpdateJobVariables needs
            // the created job.
            var variables = new VariableCollection();

            foreach (var variable in testInputs.TestInitData.ServerVariables)
            {
                // Each raw value is converted for its variable type, with empty strings and all
                // flags false, and the IsSecure marker is kept.
                var variableValue = new Variable
                {
                    Identity = {Id = variable.VarId},
                    Value = VariableConverter.ConvertVariableValue(
                        variable.Value,
                        variable.VariableType,
                        string.Empty,
                        string.Empty,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false),
                    VariableType = variable.VariableType,
                    IsSecure = variable.IsSecure
                };

                variables.Add(variableValue);
            }

            var variableWriter = new VariableWriter();

            // Writes the converted server variables onto the created job before it is evaluated.
            variableWriter.UpdateJobVariables(createdJob, variables, resourceIdentity, null, null);

            // TestCaseIdentity and ResetArtefacts sit inside the lambda, so every retry applies
            // them again before the evaluation call.
            RetryHandler.ExecuteAction(
                () =>
                    {
                        createdJob.TestCaseIdentity = testInputs.TestCaseIdentity;
                        createdJob.ResetArtefacts();

                        // The evaluation input uses the job's own process identity and creator
                        // rather than the local processIdentity.
                        var jobEvaluationInput = new JobEvaluationInput(createdJob, createdJob.ProcessIdentity, null, createdJob.Creator, true, false, 0, null);
                        using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            var channelToJob = factory.CreateChannel();
                            // Evaluation runs under the system session and only after the server
                            // variables are in place, so it sees them; its result is not kept.
                            channelToJob.EvaluateJob(GlobalSettings.SystemSessionId, jobEvaluationInput, true, false);
                        }
                    },
                RetryType.Database,
                ApplicationSettings.DatabaseRetryCount);

            // Returns the object from the creation call with the local changes above; nothing is
            // read back from the evaluation.
            return createdJob;
        }

        /// <summary>
        /// The execute node.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="createdJob">The new job.</param>
        /// <param name="testScriptActionResult">The script action results.</param>
        /// <param name="evaluationResults">The evaluation results.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The evaluation results after executing the node.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public JobEvaluationResults ExecuteNode(TestInputs testInputs, Job createdJob, TestScriptActionResult testScriptActionResult, ref JobEvaluationResults evaluationResults, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);
            ArgumentValidator.ValidateForNotNull("createdJob", createdJob);
            ArgumentValidator.ValidateForNotNull("testScriptActionResult", testScriptActionResult);
            ArgumentValidator.ValidateForNotNull("CurrentJobIdentity", testInputs.CurrentJobIdentity);
            // The current job identity must carry a non-empty id; null or empty fails validation
            // before any work starts.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job id", testInputs.CurrentJobIdentity.Id);

            try
            {
                // The test case identity is set on the job before it is moved forward, as
                // CreateTestJob does before evaluation.
                createdJob.TestCaseIdentity = testInputs.TestCaseIdentity;

                // Writes straight into the ref parameter; if ProgressJob throws a UserException,
                // the caller's earlier results stay in place and are returned.
                evaluationResults = TestDebugUtility.ProgressJob(
                    new JobTestDebugInput { TestInputs = testInputs },
                    createdJob,
                    true,
                    dataFormat);

                //To skip further steps after execute to step encounters any activity at pending state unless breakpoint activity becomes live.
                if (evaluationResults != null && !evaluationResults.IsBreakpointExecuted)
                {
                    // Runs only when no breakpoint was hit, checking that the target step was
                    // reached; if it throws, the catch below records Error instead of Passed even
                    // though the job has already moved.
                    this.ValidateExecuteToStep(testInputs, evaluationResults.LiveActivitiesToBecomePending);
                }

                // Reached only when neither ProgressJob nor the check above threw.
                testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                                                                    {
                                                                        ScriptStepIdentity =
                                                                            testInputs.ScriptStepIdentity,
                                                                        TestResult =
                                                                            new TestResult
                                                                                {
                                                                                    Status =
                                                                                        ProcessTestResultStatus
                                                                                        .Passed
                                                                                }
                                                                    };
            }
            catch (UserException tx)
            {
                // Only UserException is turned into an Error result; any other exception leaves
                // this method with no output set.
                testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                    {
                        ScriptStepIdentity = testInputs.ScriptStepIdentity,
                        TestResult = new TestResult
                        {
                            Status = ProcessTestResultStatus.Error,
                            ErrorText = tx.Message
                        }
                    };
            }
             
            // The return value is always the same object as the ref parameter, either new or left
            // from the caller.
            return evaluationResults;
        }

        /// <summary>
        /// The execute variable value assertion. 
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="createdJob">The created job.</param>
        /// <param name="variableOwnerId">The variable owner id.</param>
        /// <param name="variableScriptAssertion">The variable script assertion.</param>
        /// <returns>The output.</returns>
        public TestScriptActionOutput ExecuteVariableValueAssertion(TestInputs testInputs, Job createdJob, string variableOwnerId, VariableScriptAssertion variableScriptAssertion)
        {
            // variableOwnerId is not validated; it is used both as the owner in the in-memory
            // lookup and as the job id in the database filter.
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);
            ArgumentValidator.ValidateForNotNull("createdJob", createdJob);
            ArgumentValidator.ValidateForNotNull("variableScriptAssertion", variableScriptAssertion);

            var output = new TestScriptActionOutput();

            try
            {
                //// Finding if the variable is available in the new job variables
                var newJobVariable = createdJob.JobVariables.FindJobVariable(variableScriptAssertion.Variable.VarId, variableOwnerId);

                // Holds the value to compare, taken from the in-memory job or, failing that, from
                // the reader.
                object actualVariableValue = null;

                // Used only when the variable is not on the in-memory job; the reader then looks
                // it up for that job and the asserted process.
                if (newJobVariable == null)
                {
                    //// Searching variables in index variables and process default variables
                    //// Variables defined in variable map Form does not have any default values.
                    var variableReader = new VariableReader();

                    // Passed as the reader's third argument, so the lookup is not limited to the
                    // process's default variables.
                    var onlyDefaultVariablesOfProcess = false;

                    var jobFilter = new JobFilter
                        {
                        Id = variableOwnerId
                        };

                    // Only the one asserted variable id is requested, so at most that variable is
                    // expected back.
                    var variableIdentityCollection = new VariableIdentityCollection
                                                                { new VariableIdentity { Id = variableScriptAssertion.Variable.VarId } };

                    var newJobVariables = variableReader.GetJobVariablesValues(
                        jobFilter,
                        variableIdentityCollection,
                        onlyDefaultVariablesOfProcess,
                        new ProcessIdentity { Id = variableScriptAssertion.ScriptAssertionIdentity.DataOwnerId },
                        true,
                        null);

                    // Nothing found raises E00475, which the catch below turns into an Error
                    // result.
                    if (newJobVariables.Count == 0)
                    {
                        throw ExceptionHandler.CreateUserException(StatusCodes.AglE00475_ProcessTestAssertVariableFailed, null);
                    }

                    // Only the first result is used; its display name and type are written back
                    // into the caller's assertion object, so the comparison and any error text use
                    // the stored metadata.
                    variableScriptAssertion.Variable.DisplayName = newJobVariables[0].Identity.DisplayName;

                    variableScriptAssertion.Variable.VariableType = newJobVariables[0].VariableType;

                    actualVariableValue = newJobVariables[0].Value;
                }
                else
                {
                    // Only on this path are composite document values turned into JSON from their
                    // string form before the comparison; values from the reader are compared as
                    // they come.
                    if (newJobVariable.VariableType == VariableType.DocumentDataComposite)
                    {
                        var dataObjectProcessor = new DataObjectProcessor();
                        actualVariableValue = dataObjectProcessor.ConvertVariableValueToJson(newJobVariable.Value.ToString());
                    }
                    else
                    {
                        actualVariableValue = newJobVariable.Value;
                    }

                    // Display name and type are copied into the assertion here as well, so both
                    // paths leave the assertion describing the actual variable.
                    variableScriptAssertion.Variable.DisplayName = newJobVariable.DisplayName;

                    variableScriptAssertion.Variable.VariableType = newJobVariable.VariableType;
                }

                var variableId = variableScriptAssertion.Variable.VarId;

                var columnFieldId = string.Empty;

                // May split the id into a variable id and a column field id depending on the type;
                // only columnFieldId is read afterwards.
                JobVariableProcessor.ProcessPotentialFieldId(variableScriptAssertion.Variable.VariableType, ref variableId, ref columnFieldId);

                var variableValidator = new VariableValidator();

                // The last argument is true only when a column field id was found, so such values
                // are compared as a column field.
                var isValidationSuccess = variableValidator.CompareValues(
                    actualVariableValue,
                    variableScriptAssertion.Variable.Value,
                    createdJob.ProcessName,
                    variableScriptAssertion.Variable.DisplayName,
                    variableScriptAssertion.Variable.VariableType,
                    !string.IsNullOrWhiteSpace(columnFieldId));

                if (isValidationSuccess)
                {
                    output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                    output.TestResult = new TestResult { Status = ProcessTestResultStatus.Passed };
                }
                else
                {
                    // A mismatch raises W00251 naming the variable and is caught at once below, so
                    // the caller sees Error with that message and never the exception.
                    throw ExceptionHandler.CreateUserException(
                        StatusCodes.AglW00251_ProcessTestAssertVariableValueDoesNotMatch,
                        null,
                        variableScriptAssertion.Variable.DisplayName);
                }
            }
            catch (UserException ax)
            {
                // The step identity is set on the error path too, so every returned output is tied
                // to its script step.
                output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                output.TestResult =
                    new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = ax.Message };
            }

            return output;
        }

        /// <summary>
        /// The execute activity assertion.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="liveActivity">The live activity.</param>
        /// <param name="activityScriptAssertion">The activity script assertion.</param>
        /// <param name="dataOwnerId">The case id.</param>
        /// <returns>The output.</returns>
        public TestScriptActionOutput ExecuteActivityAssertion(TestInputs testInputs, LiveActivity liveActivity, ActivityScriptAssertion activityScriptAssertion, string dataOwnerId)
        {
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);
            ArgumentValidator.ValidateForNotNull("activityScriptAssertion", activityScriptAssertion);
            // dataOwnerId is not validated; it is only used when resources have to be read from
            // the database.
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            var output = new TestScriptActionOutput();

            try
            {
                // The live status must equal the expected one exactly; any other status raises
                // E00716.
                if (liveActivity.ActivityStatus == activityScriptAssertion.LiveActivityStatus)
                {
                    // With no expected resources, only the status is checked.
                    if (activityScriptAssertion.UsableResources != null)
                    {
                        var usableResources = new ResourceIdentityCollection();
                        // Resources already on the live activity are used as they are, and only
                        // their ids are kept.
                        if (liveActivity.ActivityResources != null && liveActivity.ActivityResources.Count > 0)
                        {
                            foreach (var item in liveActivity.ActivityResources)
                            {
                                usableResources.Add(new ResourceIdentity
                                                        { Id = item.Id });
                            }
                        }
                        else // Live activities returned from job for below check don't have resources, so fetching from them DB
                        {
                            // The fallback reads the usable resources for this owner and live
                            // activity through the workflow rules.
                            var activityReader = new ActivityReader();
                            usableResources = activityReader.GetLiveUsableResourcesUsingAdvanceWorkflowRules(dataOwnerId, liveActivity, false);
                        }

                        // Each expected resource must appear among the actual ones by id, and
                        // extra actual ones are allowed: expected {A,B} passes against {A,B,C} but
                        // fails at B against {A}.
                        foreach (var resource in activityScriptAssertion.UsableResources)
                        {
                            if (usableResources.FirstOrDefault(a => a.Id == resource.Id) == null)
                            {
                                // Raises the same status code as a status mismatch, so the message
                                // does not tell which check failed.
                                throw ExceptionHandler.CreateUserException(StatusCodes.AglE00716_ProcessTestAssertActivityLiveActivityAtStepDidNotMatchWithExpected, null);
                            }
                        }
                    }

                    // Reached only when the status matched and every expected resource was found.
                    output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                    output.TestResult = new TestResult { Status = ProcessTestResultStatus.Passed };
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(StatusCodes.AglE00716_ProcessTestAssertActivityLiveActivityAtStepDidNotMatchWithExpected, null);
                }
            }
            catch (UserException tx)
            {
                // Both kinds of mismatch end here as an Error result with the message for E00716.
                output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                output.TestResult =
                    new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = tx.Message };
            }

            return output;
        }

        /// <summary>
        /// The execute state assertion.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="createdJob">The created job.</param>
        /// <param name="dataOwnerId">The data owner id.</param>
        /// <param name="stateScriptAssertion">The state script assertion.</param>
        /// <returns>
        /// The execute state assertion.
        /// </returns>
        public TestScriptActionOutput ExecuteStateAssertion(
            TestInputs testInputs,
            Job createdJob,
            string dataOwnerId,
            StateScriptAssertion stateScriptAssertion)
        {
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);
            ArgumentValidator.ValidateForNotNull("createdJob", createdJob);
            // dataOwnerId is not validated; it is used as the job id when the assertion is not
            // case-scoped.
            ArgumentValidator.ValidateForNotNull("stateScriptAssertion", stateScriptAssertion);

            var output = new TestScriptActionOutput();

            try
            {
                var jobReader = new JobReader();

                // Replaced on both branches; the case branch reads the linked case job through
                // AssociatedCaseJob without a null check.
                var jobState = string.Empty;

                //// Check if state is of 'ProcessTestStateAssertion' or 'CaseTestStateAssertion'
                if (stateScriptAssertion.ScriptAssertionIdentity.DataOwnerType == VariableScope.Case)
                {
                    //// Searching job state in created case
                    jobState = jobReader.GetJobState(createdJob.AssociatedCaseJob.CaseId);
                }
                else
                {
                    //// Searching state in process
                    jobState = jobReader.GetJobState(dataOwnerId);
                }

                // Comparison ignores case, so "Approved" matches "approved". If the expected name
                // is null or empty and the state is not that value, neither branch runs and the
                // output is returned with no step identity and no result; an empty expected name
                // still passes against an empty state.
                if (string.Equals(jobState, stateScriptAssertion.StateIdentity.Name, StringComparison.OrdinalIgnoreCase))
                {
                    output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                    output.TestResult = new TestResult { Status = ProcessTestResultStatus.Passed };
                }
                else if (!string.IsNullOrEmpty(stateScriptAssertion.StateIdentity.Name))
                {
                    // Raises E00751 naming the expected state, caught below as an Error result.
                    throw ExceptionHandler.CreateUserException(StatusCodes.AglE00751_ProcessTestJobStateAssertFailed, null, stateScriptAssertion.StateIdentity.Name);
                }
            }
            catch (UserException tx)
            {
                output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                output.TestResult =
                    new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = tx.Message };
            }

            return output;
        }

        /// <summary>
        /// The execute event assertion.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="createdJob">The created job.</param>
        /// <param name="dataOwnerId">The data owner id.</param>
        /// <param name="eventScriptAssertion">The event script assertion.</param>
        /// <returns>The output.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Ok")]
        public TestScriptActionOutput ExecuteEventAssertion(TestInputs testInputs, Job createdJob, string dataOwnerId, EventScriptAssertion eventScriptAssertion)
        {
            ArgumentValidator.ValidateForNotNull("testInputs", testInputs);
            ArgumentValidator.ValidateForNotNull("createdJob", createdJob);
            ArgumentValidator.ValidateForNotNull("eventScriptAssertion", eventScriptAssertion);

            var output = new TestScriptActionOutput();

            try
            {
                // Events are read for this owner and the job's resource, so the job's
                // ResourceIdentity must not be null.
                var jobReader = new JobReader();

                //// Searching to get the event in process
                var eventList = jobReader.GetEvents(dataOwnerId, createdJob.ResourceIdentity.Id);

                // Counts events whose name equals the expected name exactly, using ordinal and
                // case-sensitive ==.
                var eventCountOfProcess = eventList.FindAll(jobevent => jobevent.Event == eventScriptAssertion.EventCount.EventIdentity.Name).Count;

                // Requires an exact count match, so expecting 2 and finding 3 does not pass here.
                if (eventCountOfProcess == eventScriptAssertion.EventCount.Count)
                {
                    output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                    output.TestResult = new TestResult { Status = ProcessTestResultStatus.Passed };
                }
                else if (createdJob.JobType == JobType.Case)
                {
                    //// Searching to get the event in case
                    var eventCountOfCase = jobReader.GetEvents(
                        createdJob.AssociatedCaseJob.CaseId,
                        createdJob.ResourceIdentity.Id).FindAll(jobevent =>
                                                                jobevent.Event == eventScriptAssertion.EventCount.EventIdentity.Name).Count;

                    // For case jobs the events of the linked case are counted as a second chance,
                    // so the step passes if either the process count or the case count matches.
                    if (eventCountOfCase == eventScriptAssertion.EventCount.Count)
                    {
                        output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                        output.TestResult = new TestResult { Status = ProcessTestResultStatus.Passed };
                    }
                    else
                    {
                        // Neither the process count nor the case count matched, so E00717 is
                        // raised naming the event.
                        throw ExceptionHandler.CreateUserException(StatusCodes.AglE00717_ProcessTestAssertAnalyticEventFailed, null, eventScriptAssertion.EventCount.EventIdentity.Name);
                    }
                }
                else
                {
                    // Non-case jobs get no second count; a process mismatch fails straight away.
                    throw ExceptionHandler.CreateUserException(StatusCodes.AglE00717_ProcessTestAssertAnalyticEventFailed, null, eventScriptAssertion.EventCount.EventIdentity.Name);
                }
            }
            catch (UserException tx)
            {
                // Every failure above ends here as an Error result carrying the E00717 message.
                output.ScriptStepIdentity = testInputs.ScriptStepIdentity;

                output.TestResult =
                    new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = tx.Message };
            }

            return output;
        }

        /// <summary>
        /// The create job on case.
        /// </summary>
        /// <param name="testInputs">The test inputs.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="input">The input.</param>
        private void CreateJobOnCase(TestInputs testInputs, ResourceIdentity resourceIdentity, DataFormat dataFormat, ProcessIdentity processIdentity, CreateJobInput input)
        {
            // Sets the case reference on the caller's request and replaces its CaseJobIdentity;
            // these stay even when no linked case is found.
            input.CaseReference = testInputs.TestInitData.CaseRef;
            input.CaseJobIdentity = new CaseIdentity();
            input.CaseJobIdentity.CaseReference = input.CaseReference;

            var processReader = new ProcessReader();
            // Finds the case linked to the process map; with null nothing else happens, so no case
            // job is made and CaseId stays unset.
            var caseIdentity = processReader.GetAssociatedCaseIdAndVersionOfMap(processIdentity);

            if (caseIdentity != null)
            {
                Job caseJob = null;

                // Only the case id is set; no version is taken from caseIdentity.
                var caseProcessIdentity = new ProcessIdentity
                                              {
                                                Id = caseIdentity.CaseId
                                              };

                // The case job starts with no initialization variables, in CreateCaseTest mode,
                // and carries the same case reference as the main job.
                var caseInput = new CreateJobInput(
                    caseProcessIdentity,
                    new ProcessInitialization(),
                    DataFormat.Native,
                    resourceIdentity)
                {
                    TestDebugMode = TestDebugMode.CreateCaseTest,
                    CaseReference = testInputs.TestInitData.CaseRef
                };

                caseInput.CaseJobIdentity.CaseReference = testInputs.TestInitData.CaseRef;

                // As for the main job, the owner is overwritten only when one is given.
                if (testInputs.TestInitData.JobOwner != null)
                {
                    caseInput.JobOwner = testInputs.TestInitData.JobOwner;
                }

                // Creation is retried with a new channel factory on each attempt, like the main
                // job.
                RetryHandler.ExecuteAction(
                    () =>
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            IJobService iJobService = factory.CreateChannel();
                            caseJob = iJobService.ValidateAndCreateJob(caseInput, false, true, false, dataFormat);
                        }
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);
                
                // Links the main job's request to the new case job; caseJob is read without a null
                // check.
                input.CaseJobIdentity.CaseId = caseJob.Id;

                var variables = new VariableCollection();

                // Case variables are converted in the same way as the server variables in
                // CreateTestJob.
                foreach (var variable in testInputs.TestInitData.CaseVariables)
                {
                    var variableValue = new Variable
                    {
                        Identity = { Id = variable.VarId },
                        Value =
                            VariableConverter.ConvertVariableValue(
                                variable.Value,
                                variable.VariableType,
                                string.Empty,
                                string.Empty,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false),
                        VariableType = variable.VariableType,
                        IsSecure = variable.IsSecure
                    };

                    variables.Add(variableValue);
                }

                var variableWriter = new VariableWriter();

                // Writes the converted case variables onto the case job, not the main job.
                variableWriter.UpdateJobVariables(caseJob, variables, resourceIdentity, null, null);

                // The case state is set only when a state with a non-blank name is given.
                if (testInputs.TestInitData.CaseStateIdentity != null && !string.IsNullOrWhiteSpace(testInputs.TestInitData.CaseStateIdentity.Name))
                {
                    using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        var channelToJob = factory.CreateChannel();
                        // Unlike creation, this state change is made once, without RetryHandler.
                        channelToJob.ChangeJobState(string.Empty, caseJob.JobIdentity, testInputs.TestInitData.CaseStateIdentity.Name, false, 0);
                    }
                }

                // CaseEvents is read through Count, so it must not be null even when no events are
                // wanted.
                if (testInputs.TestInitData.CaseEvents.Count > 0)
                {
                    // One channel is opened and reused for every event raised below.
                    using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        var channelToJob = factory.CreateChannel();

                        foreach (var eventCount in testInputs.TestInitData.CaseEvents)
                        {
                            // One JobEvent is built per event entry, tagged with the case id and
                            // the "ProcessTest" source.
                            var jobEvent = new JobEvent
                                               {
                                                   Event = eventCount.EventIdentity.Name,
                                                   EventCount = eventCount.Count,
                                                   JobIdentity = caseJob.JobIdentity,
                                                   CaseId = caseIdentity.CaseId,
                                                   Source = "ProcessTest"
                                               };

                            // Raises the event Count times, giving the same object a new unique id
                            // each time: a count of 3 sends three events with three GUIDs, and 0
                            // or less sends none.
                            for (var i = 1; i <= jobEvent.EventCount; i++)
                            {
                                jobEvent.UniqueId = BinaryConverter.GenerateGuid();
                                channelToJob.RaiseEvent(string.Empty, jobEvent);
                            }
                        }
                    }
                }
            }
        }

        private void ValidateExecuteToStep(TestInputs testInputs, LiveActivityCollection pendingActivities)
        {
            // Stays None if the lookup below throws, though that path rethrows anyway.
            var nodeType = NodeType.None;

            try
            {
                // Finds the node type of the script action's target node in the script's process.
                nodeType = new ProcessReader().GetNodeType(
                    new ProcessIdentity { Id = testInputs.ScriptAction.ScriptNodeIdentity.DataOwnerId },
                    testInputs.ScriptAction.ScriptNodeIdentity.NodeId);
            }
            catch (UserException ux)
            {
                // A failed lookup becomes E00544 with the step's order as its argument and the
                // original exception kept as the inner one.
                throw ExceptionHandler.CreateUserException(
                    StatusCodes.AglE00544_ProcessTestExecuteTestStepNotFound,
                    ux,
                    new ProcessTestReader().GetScriptStepOrder(
                        testInputs.TestCaseIdentity,
                        testInputs.ScriptStepIdentity));
            }

            // Throws unless the target node is an Activity with no pending live activity: any
            // other node type throws, an Activity with one Pending entry throws, and an Activity
            // with a null or empty list passes.
            if (nodeType != NodeType.Activity ||
                (nodeType == NodeType.Activity && pendingActivities != null && pendingActivities.Count > 0 && pendingActivities.Exists(x => x.ActivityStatus == LiveActivityStatus.Pending)))
            {
                throw ExceptionHandler.CreateUserException(
                    StatusCodes.AglE00544_ProcessTestExecuteTestStepNotFound,
                    null,
                    new ProcessTestReader().GetScriptStepOrder(
                        testInputs.TestCaseIdentity,
                        testInputs.ScriptStepIdentity));
            }
        }
    }
}
