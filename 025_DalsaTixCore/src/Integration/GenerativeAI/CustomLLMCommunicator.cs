/*
 * Runs prompts against a user-defined model by starting a process through the job service and
 * reading its returned variables, rather than calling an HTTP API. ExecutePrompt prefers the
 * configured Process and falls back to a CustomService turned into a process identity.
 * getResponseFromProcess fills the process inputs through getInitVars, takes the first four
 * outputs from getOutputVars, and runs the job synchronously. Inputs and outputs are matched
 * purely by position, so the process must declare them in the expected order. Temperature and
 * token limit are fixed values here, and the async entry point only wraps the synchronous call.
 */
#region using

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Holds no state; each request opens its own job service channel.
    /// </summary>
    public class CustomLLMCommunicator : IAICommunicator
    {
        #region Interface Methods

        public ItemToGenerate GetItemToGenerate(AIProvider aiProvider,
                                                AISettings aiSettings,
                                                StringCollection inputPrompts,
                                                string existingItemJSON,
                                                AIGrouping aiGroupingType)
        {
            throw new NotImplementedException();
        }

        public double GetTemperature(AIProviderSettings aiSettings)
        {
            // Always returns 0.5, whatever settings are passed in.
            return 0.5;
        }

        public int GetTokenLimit(AIProviderSettings aiSettings)
        {
            // Always returns 3000, independent of aiSettings.
            return 3000;
        }

        /// <summary>
        /// Unlike the HTTP communicator, this path does not require MappedItem. Only the prompt,
        /// temperature, image, seed and document id feed the process.
        /// </summary>
        public GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("executePromptInputs", executePromptInputs);
            ArgumentValidator.ValidateForNotNull("aiProvider", executePromptInputs.AIProvider);
            ArgumentValidator.ValidateForNotNull("GetBodyInputs", executePromptInputs.GetBodyInputs);
            ArgumentValidator.ValidateForNotNull("inputPrompt", executePromptInputs.GetBodyInputs.InputPrompt);

            #endregion Validations

            // Precondition: the provider's settings must be the custom provider settings type,
            // since the cast result is dereferenced without a check.
            CustomLLMProviderSettings customProviderSettings = executePromptInputs.AIProvider.Settings as CustomLLMProviderSettings;

            // Starts as an empty output. If neither a process nor a custom service is configured,
            // the caller still receives an object with debug info and a null Response.
            GenerativeAIOutput response = new GenerativeAIOutput();

            Model.Integration.AI.GetBodyInputs GetBodyInputs = executePromptInputs.GetBodyInputs;

            // A Process with a non-empty id takes priority; the CustomService is used only when no
            // such process is set.
            if (customProviderSettings.Process != null && !string.IsNullOrEmpty(customProviderSettings.Process.Id))
            {
                response = getResponseFromProcess(customProviderSettings.Process,
                                                  GetBodyInputs.InputPrompt,
                                                  GetBodyInputs.Temperature,
                                                  executePromptInputs.SuspendJobOnError,
                                                  GetBodyInputs.ImageBase64String,
                                                  GetBodyInputs.UseSeed,
                                                  GetBodyInputs.Seed,
                                                  GetBodyInputs.DocumentId);
            }
            else if (customProviderSettings.CustomService != null && customProviderSettings.CustomService.Id != null)
            {
                // The custom service is run as a process by copying its id, name and version. The
                // version is then overwritten with 0 by the helpers before the latest-version
                // lookup.
                ProcessIdentity processIdentity = new ProcessIdentity
                {
                    Id = customProviderSettings.CustomService.Id,
                    Name = customProviderSettings.CustomService.Name,
                    Version = customProviderSettings.CustomService.Version
                };

                response = getResponseFromProcess(processIdentity,
                                                  GetBodyInputs.InputPrompt,
                                                  GetBodyInputs.Temperature,
                                                  executePromptInputs.SuspendJobOnError,
                                                  GetBodyInputs.ImageBase64String,
                                                  GetBodyInputs.UseSeed,
                                                  GetBodyInputs.Seed,
                                                  GetBodyInputs.DocumentId);
            }

            // Added for response telemetry - Start
            response.GenerativeAIDebugInfo = new GenerativeAIDebugInfo();
            // ResponseData stays null when Response is null, for example when no process or
            // service was configured.
            response.GenerativeAIDebugInfo.InputData = GetBodyInputs.InputPrompt;
            response.GenerativeAIDebugInfo.ResponseData = response.Response?.ToString();
            // Added for response telemetry - End

            return response;
        }

        /// <summary>
        /// Runs on the calling thread by delegating to ExecutePrompt. outputStream and
        /// cancellationToken are not used, so nothing is streamed and cancellation is not observed.
        /// </summary>
        public async Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs,
                                                                Stream outputStream,
                                                                CancellationToken cancellationToken)
        {
            var response = ExecutePrompt(executePromptInputs);
            // Awaiting an already completed task only satisfies the async signature; the result is
            // ready once ExecutePrompt has returned.
            await Task.CompletedTask;
            return response;
        }

        public GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs,
                                                        AIProvider aiProvider,
                                                        bool suspendJobOnError = false)
        {
            throw new NotImplementedException();
        }
        #endregion Interface Methods

        /// <summary>
        /// Runs the process as a synchronous job and maps its outputs by position: 0 is the
        /// response text, 1 the failure flag, 2 the status code and 3 the error message.
        /// </summary>
        private GenerativeAIOutput getResponseFromProcess(ProcessIdentity processIdentity,
                                                        string inputPrompt,
                                                        double temperature,
                                                        bool suspendJobOnError,
                                                        string imageBase64String,
                                                        bool useSeed,
                                                        int seed,
                                                        string documentId)
        {
            GenerativeAIOutput response = new GenerativeAIOutput();

            // The channel factory exists only for this one call and is disposed when the using
            // block ends.
            using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobService = channelFactory.CreateChannel();

                // Both helpers set processIdentity.Version to 0 before the latest working-version
                // lookup, so any version supplied by the caller is not kept.
                ProcessInitialization processInit = getInitVars(processIdentity,
                                                                inputPrompt,
                                                                temperature,
                                                                imageBase64String,
                                                                useSeed,
                                                                seed,
                                                                documentId);

                VariableIdentityCollection outputVars = getOutputVars(processIdentity);

                // The job input is disposable and is released once the job returns or throws.
                using (CreateJobSyncInput jobData = new CreateJobSyncInput(processIdentity, string.Empty,
                                                                    processInit, outputVars,
                                                                    false, null, false))
                {
                    try
                    {
                        // The job runs under the system session id rather than a caller session,
                        // with data exchanged as JSON.
                        SyncJob job = jobService.CreateJobSync(GlobalSettings.SystemSessionId, jobData, DataFormat.Json);

                        // Each value is found by matching the id from outputVars. Convert turns a
                        // null value into an empty string, false or 0, and a status value of "200"
                        // becomes 200 through Convert.ToInt16.
                        response.Response = Convert.ToString(job.ReturnedVariables.Find(x => x.VarId == outputVars[0].Id).Value, CultureInfo.InvariantCulture);
                        response.ExecutionFailed = Convert.ToBoolean(job.ReturnedVariables.Find(x => x.VarId == outputVars[1].Id).Value, CultureInfo.InvariantCulture);
                        response.StatusCode = Convert.ToInt16(job.ReturnedVariables.Find(x => x.VarId == outputVars[2].Id).Value, CultureInfo.InvariantCulture);
                        response.ErrorMessage = Convert.ToString(job.ReturnedVariables.Find(x => x.VarId == outputVars[3].Id).Value, CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception ex)
                    {
                        // With SuspendJobOnError set, the original exception propagates unchanged.
                        // Otherwise its message is kept and the output is flagged as failed, while
                        // any fields already assigned before the failure keep their values.
                        if (suspendJobOnError)
                            throw;

                        response.ErrorMessage = ex.Message;
                        response.ExecutionFailed = true;
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Builds the job inputs by position: index 0 takes the prompt, 1 the temperature, 2 the
        /// image base64, 3 the image file type, and then 4 use-seed, 5 seed and 6 document id only
        /// when the process declares that many inputs.
        /// </summary>
        private ProcessInitialization getInitVars(ProcessIdentity processIdentity,
                                                string inputPrompt,
                                                double temperature,
                                                string imageBase64String,
                                                bool useSeed,
                                                int seed,
                                                string documentId)
        {
            ProcessInitialization processInit = new ProcessInitialization();

            ProcessReader processReader = new ProcessReader();
            // Version is forced to 0 before the lookup, discarding whatever version the identity
            // held.
            double latestVersion = 0;
            processIdentity.Version = latestVersion;
            processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Working);

            string validate;
            string initGroup;

            VariableCollection initVars = processReader.GetInitVarList(processIdentity, false, false, false, out validate, out initGroup, false);

            // Indexes 0 to 3 are read right after this guard, so fewer than four init variables
            // is reported as this user error.
            if (initVars.Count < 4)
            {
                // process requires four init variables

                throw ExceptionHandler.CreateUserException(ErrorCode.AI_JOB_INVALID_CUSTOM_MODEL_PROCESS_INPUT_PARAMETERS, null);
            }

            Variable varPrompt = initVars[0];
            Variable varTemperature = initVars[1];
            Variable varImageBase64String = initVars[2];
            Variable varImageFileType = initVars[3];

            JobVariableCollection inputValues = new JobVariableCollection();

            inputValues.Add(new JobVariable
            {
                Id = varPrompt.Identity.Id,
                VariableType = varPrompt.VariableType,
                Value = inputPrompt
            });

            inputValues.Add(new JobVariable
            {
                Id = varTemperature.Identity.Id,
                VariableType = varTemperature.VariableType,
                Value = temperature
            });

            (string imageFileType, string imageBase64) = AICommunicatorUtility.GetImageFileTypeAndBase64String(imageBase64String);

            // GetImageFileTypeAndBase64String has already split the incoming image string, so
            // index 2 gets the base64 part and index 3 the file type.
            inputValues.Add(new JobVariable
            {
                Id = varImageBase64String.Identity.Id,
                VariableType = varImageBase64String.VariableType,
                Value = imageBase64
            });

            inputValues.Add(new JobVariable
            {
                Id = varImageFileType.Identity.Id,
                VariableType = varImageFileType.VariableType,
                Value = imageFileType
            });

            // Seed data is sent only when the process declares more than four inputs, and inputs
            // beyond index 6 are never filled. A process with 6 inputs gets use-seed and seed but
            // no document id; one with 5 gets only use-seed.
            if (initVars.Count > 4)
            {
                Variable varUseSeed = initVars[4];

                inputValues.Add(new JobVariable
                {
                    Id = varUseSeed.Identity.Id,
                    VariableType = varUseSeed.VariableType,
                    Value = useSeed
                });

                if (initVars.Count > 5)
                {
                    Variable varSeed = initVars[5];

                    inputValues.Add(new JobVariable
                    {
                        Id = varSeed.Identity.Id,
                        VariableType = varSeed.VariableType,
                        Value = seed
                    });
                }

                if (initVars.Count > 6)
                {
                    Variable varDocumentId = initVars[6];

                    inputValues.Add(new JobVariable
                    {
                        Id = varDocumentId.Identity.Id,
                        VariableType = varDocumentId.VariableType,
                        Value = documentId
                    });
                }
            }

            processInit.InputVariables = inputValues;

            return processInit;
        }
        /// <summary>
        /// Returns the first four output identities in the process's declared order. Any outputs
        /// past the fourth are ignored, and fewer than four raises the user error below.
        /// </summary>
        private VariableIdentityCollection getOutputVars(ProcessIdentity processIdentity)
        {
            VariableIdentityCollection outputVars = new VariableIdentityCollection();

            ProcessReader processReader = new ProcessReader();
            double latestVersion = 0;
            processIdentity.Version = latestVersion;
            processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Working);

            VariableIdentityCollection outputIdentityVars = processReader.GetProcessOutputVariables(processIdentity);

            // Count above 3 means at least four, and GetRange(0, 4) takes exactly outputs 0 to 3;
            // a process with 6 outputs contributes only its first four.
            if (outputIdentityVars.Count > 3)
            {
                // process requires 4 output variables

                outputVars.AddRange(outputIdentityVars.GetRange(0, 4));
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AI_JOB_INVALID_CUSTOM_MODEL_PROCESS_OUTPUT_PARAMETERS, null);
            }

            return outputVars;
        }
    }
}
