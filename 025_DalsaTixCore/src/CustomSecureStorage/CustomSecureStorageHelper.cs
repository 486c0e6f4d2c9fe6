using System;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.CustomSecureStorage;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;

namespace DalsaTix.Core.CustomSecureStorage
{
    /// <summary>
    /// Responsible for interacting with Custom Process save/retrieve secure storage key.
    /// </summary>
    public class CustomSecureStorageHelper
    {
        /// <summary>
        /// Calls into the custom process to get the security key.
        /// </summary>
        /// <param name="processTemplate">Process Template</param>
        /// <returns></returns>
        public string GetSecurityKeyUsingCustomProcess(ProcessIdentity processTemplate)
        {
            // The retrieve process must publish exactly one output variable; its id is used to
            // pick the key out of the returned variables.
            var outPutVarId = getVarIdForProcess(processTemplate, false);
            var variableIdentityCollection = new VariableIdentityCollection();
            variableIdentityCollection.Add(new VariableIdentity { Id = outPutVarId });

            // The channel factory is disposed when the using block ends, so the proxy is only
            // valid inside it.
            using (var coreProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceProxy = coreProxy.CreateChannel();

                // The variable collection passed here names the outputs to return; only the key
                // variable is requested.
                using (var input = new CreateJobSyncInput(processTemplate, string.Empty, null, variableIdentityCollection, false, null, false, null))
                {
                    var variables = jobServiceProxy.CreateJobSync(GlobalSettings.SystemSessionId, input, DataFormat.Soap).ReturnedVariables;
                    // Find returns null when the process did not return the requested variable,
                    // and reading Value would then throw.
                    var secretKey = variables.Find(x => x.VarId == outPutVarId);

                    // Invariant culture keeps the conversion of the returned value independent of
                    // the server locale.
                    return Convert.ToString(secretKey.Value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Calls into the custom process to set the Audit Secret Key.
        /// </summary>
        /// <param name="processTemplate">Process Template</param>
        /// <param name="secretKeyVariable">Secret Key Variable</param>
        public void SetSecurityKeyUsingCustomProcess(ProcessIdentity processTemplate, JobVariable secretKeyVariable)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("secretKey", secretKeyVariable);

            var jobVariableCollection = new JobVariableCollection();
            // The save process must take exactly one encrypted-string input; otherwise this throws
            // before any job is created.
            var varId = getVarIdForProcess(processTemplate, true);

            // Only the value is copied from the caller's variable; the id and type come from the
            // published process definition.
            jobVariableCollection.Add(new JobVariable { Id = varId, VariableType = VariableType.TypeEncryptedString, Value = secretKeyVariable.Value});

            var input = new ProcessInitialization();
            input.InputVariables = jobVariableCollection;

            using (var coreProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceProxy = coreProxy.CreateChannel();

                using (var jobInput = new CreateJobSyncInput(processTemplate, string.Empty, input, null, false, null, false, null))
                {
                    // The job runs synchronously, so a failing save surfaces as an exception here;
                    // the returned job is not inspected.
                    var job = jobServiceProxy.CreateJobSync(GlobalSettings.SystemSessionId, jobInput, DataFormat.Soap);
                }
            }
        }


        /// <summary>
        /// Gets the output variable of the process user wants to call.
        /// If isFromSaveKeyProcess is set to false, then, it expects the retrieve process to have only one output variable.
        /// Because, right now, anyway we have only one variable needed. In the future, if we need more variables to be captured, this logic needs to be modified.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="isFromSaveKeyProcess">Used to determine whether the process from which the call is initiated is save key process or not.</param>
        /// <returns></returns>
        private string getVarIdForProcess(ProcessIdentity processIdentity, bool isFromSaveKeyProcess)
        {
            var varId = string.Empty;
            var processReader = new ProcessReader();

            // Resetting the version to zero before the lookup makes the latest published version
            // of the process the one that is read.
            processIdentity.Version = 0;
            processReader.GetLatestMapVersion(processIdentity, Model.Enumerations.ProcessStatusType.Published);

            if (isFromSaveKeyProcess)
            {
                var processVersion = string.Empty;
                var processName = string.Empty;
                var variableColl = processReader.GetInitVarList(processIdentity, false, false, false, out processVersion, out processName, false, true);

                // Both the count and the type are checked, so a single plain-string input is
                // rejected as well.
                if (variableColl.Count == 1 && variableColl[0].VariableType == VariableType.TypeEncryptedString)
                {
                    varId = variableColl[0].Identity.Id;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPublishedSaveCustomSecurityKeyProcess, null);
                }
            }
            else
            {
                var variables = processReader.GetProcessOutputVariables(processIdentity);

                if (variables.Count == 1)
                {
                    varId = variables[0].Id;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPublishedGetCustomSecurityKeyProcess, null);
                }
            }
            return varId;
        }
    }
}
