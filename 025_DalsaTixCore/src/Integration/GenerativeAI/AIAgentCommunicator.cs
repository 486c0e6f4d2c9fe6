/*
 * Runs a generative AI prompt by executing a configured process as a synchronous job rather than
 * by calling a model directly. ExecutePrompt picks either the provider's process or its custom
 * service, turns it into a process identity, and hands it to getResponseFromProcess. That helper
 * builds the input variables with getInitVars and the expected output identities with
 * getOutputVars, creates the job through the core job service channel, and maps the returned
 * variables into a GenerativeAIOutput. Temperature and token limit come back as fixed values,
 * whatever settings are passed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public class AIAgentCommunicator : IAICommunicator
    {
        public ItemToGenerate GetItemToGenerate(AIProvider aiProvider, AISettings aiSettings, StringCollection inputPrompts, string existingItemJSON, AIGrouping aiGroupingType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a constant 0.5 for any settings; ExecutePrompt takes its temperature from the
        /// body inputs, not from this method.
        /// </summary>
        public double GetTemperature(AIProviderSettings aiSettings)
        {
            return 0.5;
        }

        /// <summary>
        /// Returns a constant 3000 for any settings; nothing in this class reads it.
        /// </summary>
        public int GetTokenLimit(AIProviderSettings aiSettings)
        {
            return 3000;
        }

        public GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs)
        {
            // Each guard runs before the next member access, so a missing inner object is reported
            // under its own argument name.
            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);

            var aiAgentSettings = executePromptInputs.AIProvider.Settings as AIAgentProviderSettings;
            GenerativeAIOutput output = new GenerativeAIOutput();
            var getBodyInputs = executePromptInputs.GetBodyInputs;

            // The process takes precedence: the custom service branch is reached only when no
            // process with a non-empty Id is set.
            if (aiAgentSettings.Process != null && !string.IsNullOrEmpty(aiAgentSettings.Process.Id))
            {
                output = getResponseFromProcess(aiAgentSettings.Process, getBodyInputs.InputPrompt, getBodyInputs.Temperature, executePromptInputs.SuspendJobOnError, getBodyInputs.ImageBase64String, getBodyInputs.UseSeed, getBodyInputs.Seed,
                    getBodyInputs.DocumentId, getBodyInputs.AgentInputVariables, executePromptInputs.SessionId);
            }
            else if (aiAgentSettings.CustomService != null && aiAgentSettings.CustomService.Id != null)
            {
                // A custom service runs the same way as a process, by copying its Id, Name and
                // Version into a new ProcessIdentity; getInitVars later resets Version to 0 before
                // looking up the latest production version.
                var processIdentity = new ProcessIdentity
                {
                    Id = aiAgentSettings.CustomService.Id,
                    Name = aiAgentSettings.CustomService.Name,
                    Version = aiAgentSettings.CustomService.Version
                };
                output = getResponseFromProcess(processIdentity, getBodyInputs.InputPrompt, getBodyInputs.Temperature, executePromptInputs.SuspendJobOnError, getBodyInputs.ImageBase64String, getBodyInputs.UseSeed,
                    getBodyInputs.Seed, getBodyInputs.DocumentId,
                    getBodyInputs.AgentInputVariables, executePromptInputs.SessionId);
            }

            // If neither a process nor a custom service is configured, output is still the empty
            // instance. Response may then be null, and ResponseData is null as well.
            output.GenerativeAIDebugInfo = new GenerativeAIDebugInfo()
            {
                InputData = getBodyInputs.InputPrompt,
                ResponseData = output.Response?.ToString(),
            };
            return output;
        }

        public async Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs, Stream outputStream, CancellationToken cancellationToken)
        {
            // Delegates to the synchronous ExecutePrompt, so the whole job has run before the
            // returned task completes.
            var response = ExecutePrompt(executePromptInputs);
            await Task.CompletedTask;
            return response;
        }

        public GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs, AIProvider aiProvider, bool suspendJobOnError=false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates and runs the job synchronously and reads four outputs by position: the first
        /// output identity is the response text, the second the failure flag, the third a status
        /// code and the fourth an error message. All returned variables are also copied into
        /// AgentOutputVariables.
        /// </summary>
        private GenerativeAIOutput getResponseFromProcess(ProcessIdentity processIdentity, string inputPrompt, double temperature, bool suspendJobOnError, 
            string imageBase64String, bool useSeed, int seed, string documentId, VariableCollection inputVariables, string sessionId)
        {
            GenerativeAIOutput output = new GenerativeAIOutput();
            // A null or empty session id falls back to the system session, so the job then runs
            // under that session.
            if (string.IsNullOrEmpty(sessionId))
                sessionId = GlobalSettings.SystemSessionId;

            // The channel factory is disposed when the using block ends, after the finally block
            // has released the job input.
            using (var jobCommunication = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var communicationChannel = jobCommunication.CreateChannel();
                // Both helpers raise a user exception when the process has too few inputs or
                // outputs; they run outside the try, so that exception propagates even when
                // suspendJobOnError is false.
                var processInitialization = getInitVars(processIdentity, inputPrompt, temperature, imageBase64String, useSeed, seed, documentId, inputVariables);
                var outputVars = getOutputVars(processIdentity);
                // This job input is disposed in the finally block whether the call succeeds or
                // fails.
                var createJobSyncInput = new CreateJobSyncInput(processIdentity, string.Empty, processInitialization, outputVars, false, null);
                try
                {
                    var jobInfo = communicationChannel.CreateJobSync(sessionId, createJobSyncInput, DataFormat.Json);
                    // Conversions use the invariant culture, so a status value of "200" becomes
                    // 200 and a flag of "True" becomes true on any server locale; a status above
                    // 32767 throws OverflowException, which the catch below handles.
                    output.Response = Convert.ToString(jobInfo.ReturnedVariables.Find(x => x.VarId == outputVars[0].Id).Value, CultureInfo.InvariantCulture);
                    output.ExecutionFailed = Convert.ToBoolean(jobInfo.ReturnedVariables.Find(x => x.VarId == outputVars[1].Id).Value, CultureInfo.InvariantCulture);
                    output.StatusCode = Convert.ToInt16(jobInfo.ReturnedVariables.Find(x => x.VarId == outputVars[2].Id).Value, CultureInfo.InvariantCulture);
                    output.ErrorMessage = Convert.ToString(jobInfo.ReturnedVariables.Find(x => x.VarId == outputVars[3].Id).Value, CultureInfo.InvariantCulture);
                    output.AgentOutputVariables = new VariableCollection();
                    // Every returned variable, including the four read above, is copied with its
                    // id, value and type, so callers can read agent-specific outputs by id.
                    foreach (var jobVar in jobInfo.ReturnedVariables)
                    {
                        Variable variable = new Variable();
                        variable.Identity.Id = jobVar.VarId;
                        variable.Value = jobVar.Value;
                        variable.VariableType = jobVar.VariableType;
                        output.AgentOutputVariables.Add(variable);
                    }
                }
                catch (System.Exception ex)
                {
                    // With suspendJobOnError the exception is rethrown with its stack preserved;
                    // otherwise the failure is reported in the output, and any fields assigned
                    // before the exception keep their values.
                    if (suspendJobOnError)
                        throw;
                    else
                    {
                        output.ErrorMessage = ex.Message;
                        output.ExecutionFailed = true;
                    }
                }
                finally
                {
                    if (createJobSyncInput != null)
                    {
                        createJobSyncInput.Dispose();
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Maps the caller's values onto the process's init variables by position: the first four
        /// take the prompt, temperature, image data and image file type, and positions five to
        /// seven optionally take the seed flag, the seed and the document id.
        /// </summary>
        private ProcessInitialization getInitVars(ProcessIdentity processIdentity, string inputPrompt, double temperature, string imageBase64String, bool useSeed, int seed,
            string documentId, VariableCollection inputVariables)
        {
            var processInitialization = new ProcessInitialization();
            var processReader = new ProcessReader();
            // Version is reset to 0 on the caller's identity object before the latest production
            // map version is looked up; getOutputVars does the same on the same object.
            processIdentity.Version = 0;
            processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Production);

            string senderAddress = string.Empty;
            string body = string.Empty;

            VariableCollection globalVar = processReader.GetInitVarList(processIdentity, false, false, false, out senderAddress, out body, false, true);
            // Fewer than four init variables means the process cannot receive the prompt,
            // temperature and image values; for example, a process with three inputs fails here
            // before any job is created.
            if (globalVar.Count < 4)
                throw ExceptionHandler.CreateUserException(ErrorCode.AIAgentInvalidInputExpectati, null);

            var inputPromptVariable = globalVar[0];
            var temperatureVariable = globalVar[1];
            var imageBase64StringVariable = globalVar[2];
            var imageFileTypeVariable = globalVar[3];

            var jobVars = new JobVariableCollection();
            jobVars.Add(new JobVariable() { Id = inputPromptVariable.Identity.Id, VariableType = inputPromptVariable.VariableType, Value = inputPrompt });
            jobVars.Add(new JobVariable() { Id = temperatureVariable.Identity.Id, VariableType = temperatureVariable.VariableType, Value = temperature });
            // The helper splits the incoming image string into a file type and the base64 payload
            // that is actually sent.
            var (imageFileType, finalBase64String) = AICommunicatorUtility.GetImageFileTypeAndBase64String(imageBase64String);
            jobVars.Add(new JobVariable() { Id = imageBase64StringVariable.Identity.Id, VariableType = imageBase64StringVariable.VariableType, Value = finalBase64String });
            jobVars.Add(new JobVariable() { Id = imageFileTypeVariable.Identity.Id, VariableType = imageFileTypeVariable.VariableType, Value = imageFileType });

            // Positions after the fourth are filled in order: with five variables only the seed
            // flag is set, with six the seed is added, and with seven the document id as well.
            if (globalVar.Count > 4)
            {
                var useSeedVariable = globalVar[4];
                jobVars.Add(new JobVariable() { Id = useSeedVariable.Identity.Id, VariableType = useSeedVariable.VariableType, Value = useSeed });

                if (globalVar.Count > 5)
                {
                    var seedVariable = globalVar[5];
                    jobVars.Add(new JobVariable() { Id = seedVariable.Identity.Id, VariableType = seedVariable.VariableType, Value = seed });
                }

                if (globalVar.Count > 6)
                {
                    var documentIdVariable = globalVar[6];
                    jobVars.Add(new JobVariable() { Id = documentIdVariable.Identity.Id, VariableType = documentIdVariable.VariableType, Value = documentId });
                }

                if (globalVar.Count > 7)
                {
                    // Variables from the eighth on are passed with the values already defined on
                    // the process itself.
                    foreach (var functionArgVariable in globalVar.Skip(7))
                    {
                        jobVars.Add(new JobVariable() { Id = functionArgVariable.Identity.Id, VariableType = functionArgVariable.VariableType, Value = functionArgVariable.Value });
                    }
                }
            }

            // Caller-supplied variables override only ids already in the list and only when their
            // value is non-null; unknown ids are ignored, so they cannot add inputs beyond those
            // read from the process.
            if (inputVariables != null)
            {
                foreach (var variable in inputVariables)
                {
                    var jobVar = jobVars.Find(item => item.Id == variable.Identity.Id);
                    if (jobVar != null && variable.Value != null)
                    {
                        jobVar.Value = variable.Value;
                    }
                }
            }

            processInitialization.InputVariables = jobVars;
            return processInitialization;
        }

        /// <summary>
        /// Returns every output variable identity of the latest production version. At least four
        /// are required because getResponseFromProcess reads the first four by index; fewer raise a
        /// user error.
        /// </summary>
        private VariableIdentityCollection getOutputVars(ProcessIdentity processIdentity)
        {
            var outputVars = new VariableIdentityCollection();
            var processReader = new ProcessReader();
            processIdentity.Version = 0;
            processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Production);
            var processOutputVars = processReader.GetProcessOutputVariables(processIdentity);

            if (processOutputVars.Count > 3)
                outputVars.AddRange(processOutputVars);
            else
                throw ExceptionHandler.CreateUserException(ErrorCode.AIAgentInvalidOutputExpectat, null);

            return outputVars;
        }
    }
}
