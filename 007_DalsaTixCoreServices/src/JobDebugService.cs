/*
 * Provides WCF operations for debugging a job and for managing its breakpoints and variables.
 * DebugJob either creates a new job in TestEnabled mode through a core job service channel, or
 * reads an existing job and switches its root job from TestEnabled to TestAndDebug. It then
 * progresses the job to the requested debug node and returns viewer data carrying the resulting
 * debug info. A finally block switches the root job back to TestEnabled unless the job was already
 * being debugged. The other operations check their arguments and the session, then hand off to
 * JobWriter, JobReader, VariableReader or the job service channel, and every operation rethrows
 * any exception as a fault through ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Users;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model;
using DalsaTix.Core.Variables;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// WCF Service for job debug.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
    public class JobDebugService : DefaultServiceBehavior, IJobDebugService
    {
        /// <summary>
        /// Debugs a job.
        /// </summary>
        /// <param name="sessionId">The current user's session id.</param>
        /// <param name="createJobAndProgressInput">The input for the job creation.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The result of debugging the job.</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need these classes as input and output")]
        public ProcessViewerData DebugJob(string sessionId, CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat)
        {
            // Stays null until a job is created or read, so a failure in argument or session
            // validation skips the debug-mode reset in the finally block.
            Job createdJob = null;
            // Starts true so every exit path resets the debug mode; only the already-debugged
            // error clears it, which leaves a job that this call did not switch in its
            // TestAndDebug mode.
            var removeTestDebugMode = true;

            try
            {
                // The input itself is checked first because the next two checks dereference its
                // ProcessIdentity.
                ArgumentValidator.ValidateForNotNull("createJobAndProgressInput", createJobAndProgressInput);
                ArgumentValidator.ValidateForNotNull("processIdentity", createJobAndProgressInput.ProcessIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", createJobAndProgressInput.ProcessIdentity.Id);

                // The session id is passed by ref, and the value left in sessionId after this call
                // is the one later handed to GetJobViewerData.
                Session session = SessionValidator.ValidateSession(ref sessionId);                
                // The session's resource is used both as the creator of a new job and as the
                // reader of an existing one.
                ResourceIdentity resourceIdentity = new ResourceIdentity { Id = session.ResourceId, Name = session.ResourceName };

                // An empty or null JobId starts a fresh job; any other value debugs the job with
                // that id.
                if (string.IsNullOrEmpty(createJobAndProgressInput.JobId))
                {
                    // The job input is always built with DataFormat.String, while the caller's
                    // dataFormat is passed separately to ValidateAndCreateJob.
                    var createJobInput = new CreateJobInput(createJobAndProgressInput.ProcessIdentity, createJobAndProgressInput.ProcessInitialization, DataFormat.String, resourceIdentity);
                    createJobInput.TestDebugMode = TestDebugMode.TestEnabled;

                    // The case identity is optional; when present, both its reference and the full
                    // identity are copied onto the job input.
                    if (createJobAndProgressInput.CaseIdentity != null)
                    {
                        createJobInput.CaseReference = createJobAndProgressInput.CaseIdentity.CaseReference;
                        createJobInput.CaseJobIdentity = createJobAndProgressInput.CaseIdentity;
                    }

                    // The whole create step, including opening the channel factory, is retried
                    // under the database retry policy up to
                    // ApplicationSettings.DatabaseRetryCount, and each attempt disposes its own
                    // factory.
                    RetryHandler.ExecuteAction(delegate
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            var channelJobService = factory.CreateChannel();

                            //need to execute as we have the job debug mode flag
                            createdJob = channelJobService.ValidateAndCreateJob(createJobInput, true, false, false, dataFormat);
                        }
                    }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                }
                else
                {
                    //get job
                    createdJob = TestDebugUtility.ReadJob(createJobAndProgressInput.JobId, resourceIdentity);

                    // The debug mode is set on the root job, so debugging a child job marks the
                    // whole job tree.
                    if (createdJob.TestDebugMode != TestDebugMode.TestAndDebug)
                    {
                        RetryHandler.ExecuteAction(delegate
                        {
                            var jw = new JobWriter();
                            jw.UpdateJobDebugMode(createdJob.RootJobId, TestDebugMode.TestEnabled, TestDebugMode.TestAndDebug);
                        }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                    }
                    else
                    {
                        // Thrown inside the try so that the UserException handler below sees this
                        // error code and keeps the finally block from resetting the mode.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CannotDebugCaseAlreadyDebugged, null, createdJob.RootJobId);
                    }
                }

                // The same object is read again after ProgressJob, so whatever that call puts in
                // its ProcessDebugInfo reaches the caller.
                JobTestDebugInput jobTestDebugInput = new JobTestDebugInput
                {
                    DebugNode = createJobAndProgressInput.DebugNode,
                    DebugOption = createJobAndProgressInput.DebugOption
                };

                TestDebugUtility.ProgressJob(jobTestDebugInput, createdJob, false, dataFormat);

                // Viewer data is built only after progressing, so it shows the job's state at the
                // debug point.
                var processViewerData = TestDebugUtility.GetJobViewerData(sessionId, createdJob, dataFormat);

                processViewerData.ProcessDebugInfo = jobTestDebugInput.ProcessDebugInfo;

                return processViewerData;
            }
            catch (UserException userException)
            {
                // This is the only error code that leaves the debug mode unchanged; every other
                // user error still resets it in the finally block.
                if (userException.ErrorCode == ErrorCode.CannotDebugCaseAlreadyDebugged)
                {
                    removeTestDebugMode = false;
                }

                // The fault is thrown only after the finally block has run, so the reset happens
                // before the caller sees the error.
                throw ExceptionHandler.ProcessExceptionAsFault(userException);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            finally
            {
                // Runs on success and on failure. If this retried update itself throws, that
                // exception replaces whatever the try or catch was throwing.
                if (removeTestDebugMode && createdJob != null)
                {
                    RetryHandler.ExecuteAction(delegate
                    {
                        var jw = new JobWriter();
                        jw.UpdateJobDebugMode(createdJob.RootJobId, TestDebugMode.TestAndDebug, TestDebugMode.TestEnabled);
                    }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                }
            }
        }

        /// <summary>
        /// Removes the job breakpoint.
        /// </summary>
        /// <param name="sessionId">Current user's session id.</param>
        /// <param name="jobBreakpointIdentity">The job breakpoint identity.</param>
        public void RemoveJobBreakpoint(string sessionId, JobBreakpointIdentity jobBreakpointIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobBreakpointIdentity", jobBreakpointIdentity);
                // The argument check runs before the session check, so a null breakpoint identity
                // is reported even when the session is invalid.
                SessionValidator.Validate(ref sessionId);

                JobWriter jobWriter = new JobWriter();
                jobWriter.RemoveJobBreakpoint(jobBreakpointIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Adds the job breakpoint.
        /// </summary>
        /// <param name="sessionId">The current user's session id.</param>
        /// <param name="jobBreakpointIdentity">The job breakpoint identity.</param>
        public void AddJobBreakpoint(string sessionId, JobBreakpointIdentity jobBreakpointIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobBreakpointIdentity", jobBreakpointIdentity);
                SessionValidator.Validate(ref sessionId);

                JobWriter jobWriter = new JobWriter();
                jobWriter.AddJobBreakpoint(jobBreakpointIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the job breakpoints.
        /// </summary>
        /// <param name="sessionId">The current user's session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <returns>The job breakpoints.</returns>
        public JobBreakpointCollection GetJobBreakpoints(string sessionId, string jobId)
        {
            JobBreakpointCollection jobBreakpointCollection = null;

            try
            {
                // Only breakpoints with Enabled status are read for the job.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                SessionValidator.Validate(ref sessionId);

                JobReader jobReader = new JobReader();
                jobBreakpointCollection = jobReader.GetBreakpoints(new JobIdentity { Id = jobId }, DebugBreakpointStatus.Enabled);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Reached only when no exception occurred; on failure a fault is thrown instead of
            // returning null.
            return jobBreakpointCollection;
        }

        /// <summary>
        /// Gets the variables values.
        /// </summary>
        /// <param name="sessionId">The current user's session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="variables">The variables.</param>
        /// <returns>The variables values.</returns>
        public VariableCollection GetVariablesValues(string sessionId, string jobId, VariableCollection variables)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variables", variables);
                SessionValidator.Validate(ref sessionId);

                VariableReader variableReader = new VariableReader();
                // One filter is reused for every variable in the loop, with its owner id reset on
                // each pass.
                var vf = new VariableFilter();
                vf.VariableIdentity = new VariableIdentity();
                vf.VariableIdentity.OwnerId = jobId;
                vf.VariableIdentity.Version = 0;
                vf.ProcessIdentity = new ProcessIdentity();
                vf.ServerId = GlobalSettings.ServerId;

                // The owner id is set on each pass so that a server-scoped variable does not leak
                // its owner to the next one. For example, the items [server-scoped, job-scoped]
                // read with owner ServerId and then with owner jobId.
                foreach (Variable var in variables)
                {
                    if (var.VariableScope == VariableScope.Server)
                    {
                        vf.VariableIdentity.OwnerId = GlobalSettings.ServerId;
                    }
                    else
                    {
                        vf.VariableIdentity.OwnerId = jobId;
                    }
                    // Results are not collected here. The method returns the collection it was
                    // given, so any values come back through the Variable objects passed in.
                    variableReader.GetVariableValue(var, vf, false);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The same instance the caller passed in is returned.
            return variables;
        }

        /// <summary>
        /// Updates the variable.
        /// </summary>
        /// <param name="sessionId">The current user's session id.</param>
        /// <param name="jobIdentity">The job id.</param>
        /// <param name="updatedVariable">The updated variable.</param>
        /// <returns>The variable values.</returns>
        public VariableValueCollection UpdateVariable(string sessionId, JobIdentity jobIdentity, Variable updatedVariable)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);
                SessionValidator.Validate(ref sessionId);
                // The channel factory is disposed when the using block ends, including after the
                // return inside it.
                using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var channelJobService = factory.CreateChannel();
                    
                    // The single variable is wrapped in a collection because UpdateVariables takes
                    // a collection.
                    VariableCollection variables = new VariableCollection();
                    variables.Add(updatedVariable);
                    VariableFilter variableFilter = new VariableFilter();
                    variableFilter.JobIdentity = jobIdentity;
                    variableFilter.VariableIdentity = new VariableIdentity();
                    // The same scope rule as in GetVariablesValues applies: a server-scoped
                    // variable is owned by the server id, and any other scope is owned by the job.
                    if (updatedVariable.VariableScope == VariableScope.Server)
                    {
                        variableFilter.VariableIdentity.OwnerId = GlobalSettings.ServerId;
                    }
                    else
                    {
                        variableFilter.VariableIdentity.OwnerId = jobIdentity.Id;
                    }
                    variableFilter.UseJobVariableCollection = false;
                    variableFilter.ServerId = GlobalSettings.ServerId;
                    //do not remove the impersonatition piece as the jobdebug can be done by many users
                    variableFilter.ProcessIdentity = channelJobService.GetJobProcessIdentity2(sessionId, jobIdentity);

                    // The values returned by the job service are passed straight back to the
                    // caller.
                    return channelJobService.UpdateVariables(sessionId, variableFilter, variables);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
    }
}
