/*
 * Evaluates a business rule and returns its outputs. The identity overload reads the rule through
 * ServerReader and refuses DigitalAssistant rules unless they are allowed, then hands off to the
 * object overload. That overload sends Basic rules to a compiled rule assembly, which is generated
 * when it cannot be loaded, and every other rule type to a synchronous job on the core job
 * service. For these process rules, reserved inputs carrying logging data and a timeout are taken
 * out of the inputs, the rest become job variables, and the variables the job returns become
 * outputs after type detection and error-code conversion. Any failure is wrapped in an
 * ExternalCannotExecuteBusinessRule user exception; a process-rule failure first passes through
 * SuspendRuleJobs, which may change the exception's custom data that the wrapper copies.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Assemblies;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling.FaultData;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Server;
using DalsaTix.Scripting.Utilities;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Database;

namespace DalsaTix.Core.BusinessRules
{
    /// <summary>
    /// Class for executing business rule
    /// </summary>
    public class BusinessRuleExecutor
    {
        /// <summary>
        /// Executes the business rule.
        /// </summary>
        /// <param name="businessRuleId">The business rule identity.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="verifyReleasedStatus">if set to <c>true</c> [verify released status].</param>
        /// <param name="allowDigitalAssistantRules">if set to <c>true</c> [verify if DitigalAssistant rule].</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>
        /// The business rule outputs
        /// </returns>
        public BusinessRuleOutputCollection EvaluateRule(
            BusinessRuleIdentity businessRuleId,
            BusinessRuleInputCollection inputs,
            bool verifyReleasedStatus,
            bool allowDigitalAssistantRules,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleId", businessRuleId);

            ServerReader serverReader = new ServerReader();
            BusinessRule businessRule = serverReader.GetBusinessRule(businessRuleId);

            // Only DigitalAssistant rules depend on allowDigitalAssistantRules; every other rule
            // type goes on whatever the flag is.
            if (businessRule.RuleType == RuleType.DigitalAssistant)
            {
                if (!allowDigitalAssistantRules)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCodes.ExternalCannotExecuteDAHProcess, null);
                }
            }

            // verifyReleasedStatus and dataFormat are passed through unchanged to the overload
            // that does the work.
            return EvaluateRule(businessRule, inputs, verifyReleasedStatus, dataFormat);
        }
        
        /// <summary>
        /// Executes the specific business rule.
        /// </summary>
        /// <param name="businessRule">The business rule.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="verifyReleasedStatus">If true, user does not get any rules if their version is not set to Release.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>
        /// The business rule outputs
        /// </returns>
        public BusinessRuleOutputCollection EvaluateRule(BusinessRule businessRule, BusinessRuleInputCollection inputs, bool verifyReleasedStatus, DataFormat dataFormat)
        {
            BusinessRuleOutputCollection businessRuleOutputs = null;

            // The null check sits outside the try, so a null rule surfaces as the validator's own
            // exception and is not wrapped as ExternalCannotExecuteBusinessRule.
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);

            try
            {
                // This writes to the ProcessIdentity of the rule object passed in, so the caller's
                // instance keeps version 0.0 after the call.
                if (verifyReleasedStatus)
                {
                    //0 will retrieve only the released version.
                    businessRule.ProcessIdentity.Version = 0.0;
                }

                // Only Basic uses the assembly path; DecisionTable, DigitalAssistant and every
                // other type fall to the job-based path.
                if (businessRule.RuleType == RuleType.Basic)
                {
                    businessRuleOutputs = ExecuteBasicRule(businessRule, inputs);
                }
                else
                {
                    businessRuleOutputs = ExecuteProcessRule(businessRule, inputs, dataFormat);
                }
            }
            catch (System.Exception exception)
            {
                // The original exception's custom data is copied onto the new exception, and the
                // rule name and original message become its format arguments. For process rules
                // that data is whatever SuspendRuleJobs left, which is logging data, null or the
                // original failure collection.
                throw ExceptionHandler.CreateUserExceptionWithCustomData((ErrorCode)ErrorCodes.ExternalCannotExecuteBusinessRule,
                    exception,
                    ExceptionHandler.GetCustomData(exception),
                    new object[] { businessRule.Identity.Name, exception.Message });
            }

            return businessRuleOutputs;
        }

        /// <summary>
        /// Executes the basic rule.
        /// </summary>
        /// <param name="businessRule">The business rule.</param>
        /// <param name="inputs">The inputs.</param>
        /// <returns>The rule outputs</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "inputs", Justification = "remove later")]
        private BusinessRuleOutputCollection ExecuteBasicRule(BusinessRule businessRule, BusinessRuleInputCollection inputs)
        {
            BusinessRuleOutputCollection businessRuleOutputs = new BusinessRuleOutputCollection();

            // The assembly name is built from the business rules folder path, the rule id as a
            // string, the rule version and the "BusRules" suffix, so each rule version maps to its
            // own file.
            string basicRuleAssemblyName = AssemblyNameGenerator.GetProcessAssemblyName(
                 BusinessRuleAssemblyGenerator.BusinessRulesAssemblyFolderPath, businessRule.Identity.Id.ToString(), businessRule.Identity.Version, BusinessRuleAssemblyGenerator.BusinessRulesAssemblyNameSuffix);

            AssemblyExecutor assemblyExecutor = new AssemblyExecutor(basicRuleAssemblyName);

            // When the first load fails, the assembly is generated from the rule and loaded again
            // with true; a failure in that second load is not checked here.
            if (!assemblyExecutor.Load(false))
            {
                BusinessRuleAssemblyGenerator businessRuleAssemblyGenerator = new BusinessRuleAssemblyGenerator();
                businessRuleAssemblyGenerator.Generate(businessRule);
                assemblyExecutor.Load(true);
            }

            return businessRuleOutputs;
        }

        /// <summary>
        /// Executes the process rule.
        /// </summary>
        /// <param name="businessRule">The business rule.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>
        /// The business rule outputs
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any type of exception message should be added as job note to root job, failed job and parent job")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
        private BusinessRuleOutputCollection ExecuteProcessRule(BusinessRule businessRule, BusinessRuleInputCollection inputs, DataFormat dataFormat)
        {
            BusinessRuleLoggingData businessRuleLoggingData = null;
            BusinessRuleOutputCollection businessRuleOutputs = new BusinessRuleOutputCollection();
            BusinessRuleLoggingProcessor businessRuleLoggingProcessor = new BusinessRuleLoggingProcessor();
            // This stays empty until logging data is read, so an exception thrown before that,
            // such as the missing-process check, reaches SuspendRuleJobs with null logging data
            // and nothing is suspended.
            string currentRuleJobId = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(
                           (ErrorCode)ErrorCodes.ExternalProcessMissing,
                           null,
                           new object[] { businessRule.Identity.Name });
                }

                // Each output parameter becomes a variable identity named after the parameter and
                // owned by the rule's process; this list is what the job is asked to return and
                // drives the output loop. With no outputs declared, the rule returns no value
                // outputs.
                VariableIdentityCollection ruleVariables = new VariableIdentityCollection();
                if (businessRule.Rule.Outputs != null && businessRule.Rule.Outputs.Count > 0)
                {
                    foreach (ParameterDetails parameterDetail in businessRule.Rule.Outputs)
                    {
                        VariableIdentity varId = new VariableIdentity();
                        varId.Id = parameterDetail.Name;
                        varId.OwnerId = businessRule.ProcessIdentity.Id;
                        ruleVariables.Add(varId);
                    }
                }

                // ReadBusinessRuleLoggingData returns a new object when no "%Logging_Data%" input
                // exists, so the properties set and read below do not hit null here.
                businessRuleLoggingData = businessRuleLoggingProcessor.ReadBusinessRuleLoggingData(inputs);
                businessRuleLoggingData.BusinessRuleId = businessRule.Identity.Id;
                // The rule job id is captured before the job runs and is used later both to
                // restore the logging data and to decide what to suspend on failure.
                currentRuleJobId = businessRuleLoggingData.BusinessRuleJobId;
                // The timeout is parsed with the invariant culture; if the entry is absent or its
                // value is null, null is passed on. A value that cannot be parsed throws, which is
                // rethrown and then wrapped like any other failure.
                BusinessRuleInput syncProcessingTimeout = inputs.Find(x => x.Name == "%Sync_Processing_Timeout_Time%");
                DateTime? syncProcessingTimeoutTime =  null;
                if (syncProcessingTimeout != null && syncProcessingTimeout.Value != null)
                {
                    syncProcessingTimeoutTime = Convert.ToDateTime(syncProcessingTimeout.Value, System.Globalization.CultureInfo.InvariantCulture);
                }

                // Both reserved entries are removed from the caller's collection before
                // SetupInitVariables runs, so they are not turned into job input variables.
                inputs.RemoveAll(x => (x.Name == "%Logging_Data%"));
                inputs.RemoveAll(x => (x.Name == "%Sync_Processing_Timeout_Time%"));                

                ProcessInitialization processInit = SetupInitVariables(businessRule.Identity.Name, inputs);

                using (CoreServiceChannelFactory<IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobServiceClient = coreServiceChannelFactory.CreateChannel();

                    // CreateJobSyncInput is disposed when this block ends, and the channel factory
                    // is disposed when the outer block ends.
                    using (CreateJobSyncInput syncInput = new CreateJobSyncInput(businessRule.ProcessIdentity, businessRuleLoggingData.BusinessRuleJobId, processInit, ruleVariables, false, businessRuleLoggingData, businessRule.IsNodeExecInTestDebug , syncProcessingTimeoutTime))
                    {
                        SyncJob executeJobOutput = jobServiceClient.CreateJobSync(GlobalSettings.SystemSessionId, syncInput, dataFormat);
                        if (ruleVariables.Count > 0)
                        {
                            foreach (VariableIdentity ruleVariable in ruleVariables)
                            {
                                // An output the job did not return gets an empty string value
                                // instead of null.
                                VariableValue variableValue = executeJobOutput.ReturnedVariables.Find(x => x.VarId == ruleVariable.Id);
                                BusinessRuleOutput ruleOutput = new BusinessRuleOutput();
                                ruleOutput.Name = ruleVariable.Id;
                                ruleOutput.Value = variableValue == null ? string.Empty : variableValue.Value;

                                // The type is first inferred from the value itself, then forced to
                                // Xml when the parameter is declared as Xml. It must be set before
                                // ProcessErrorCodeVariables, which checks ruleOutput.Type.
                                ruleOutput.Type = VariableConverter.GetSimpleVariableTypeFromVariableType(VariableConverter.GetTypeOfValue(ruleOutput.Value, VariableType.Static));

                                ParameterDetails ruleParameter = businessRule.Rule.Outputs.Find(x => x.Name == ruleVariable.Id);
                                if (ruleParameter != null && ruleParameter.ParameterDetailsType == (short)VariableType.Xml)
                                {
                                    ruleOutput.Type = SimpleVariableType.Xml;
                                }

                                ProcessErrorCodeVariables(businessRule, ruleVariable, variableValue, ref ruleOutput);
                                businessRuleOutputs.Add(ruleOutput);
                            }
                        }

                        // Serialized logging data is added to the outputs only when a rule job id
                        // was present in the incoming logging data.
                        if (businessRuleLoggingData != null && !string.IsNullOrEmpty(currentRuleJobId))
                        {
                            // The id captured before the job call is written back before
                            // serializing, whatever value the object holds after CreateJobSync.
                            businessRuleLoggingData.BusinessRuleJobId = currentRuleJobId;
                            businessRuleLoggingData.AddSerializedLoggingDataAsOutput(businessRuleOutputs);//This is for logging data
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Jobs may be suspended before the exception is rethrown unchanged; EvaluateRule
                // then wraps it.
                SuspendRuleJobs(businessRuleLoggingData, currentRuleJobId, ex);
                throw;
            }

            return businessRuleOutputs;
        }

        /// <summary>
        /// For a DecisionTable rule with error-code mappings, every output value goes through every
        /// mapping. The values at each mapping's VariableOrder are read, converted and written back
        /// into the returned variable's value, and that mutated value becomes the output.
        /// Otherwise, an output inferred as ErrorCodeVariable is converted as a whole using its
        /// parameter's mapping type. A null variable or value leaves the output untouched.
        /// </summary>
        private void ProcessErrorCodeVariables(BusinessRule businessRule, VariableIdentity ruleVariable, VariableValue variableValue, ref BusinessRuleOutput ruleOutput)
        {
            if (variableValue != null && variableValue.Value != null)
            {
                if (businessRule.RuleType == RuleType.DecisionTable
                    && businessRule.Rule.DecisionTableData.ErrorCodeVariableCollection.Count > 0)
                {
                    //Handle DB errorcode mapping variables
                    foreach (ErrorCodeVariable variable in businessRule.Rule.DecisionTableData.ErrorCodeVariableCollection)
                    {
                        List<string> list = DecisionTableHelper.GetValuesAt(variableValue.Value, variable.VariableOrder);

                        for (int index = 0; index < list.Count; index++)
                        {
                            list[index] = ConvertErrorCodeVariableValue(list[index], (ErrorCodeMappingType)variable.ErrorCodeMappingType);
                        }

                        variableValue.Value = DecisionTableHelper.SetValueAt(variableValue.Value, list, variable.VariableOrder);
                    }
                    ruleOutput.Value = variableValue.Value;
                }
                else if (ruleOutput.Type == SimpleVariableType.ErrorCodeVariable)
                {
                    //Handle errorcode mapping variable
                    ParameterDetails param = businessRule.Rule.Outputs.Find(x => x.Name == ruleVariable.Id);
                    if (param != null)
                    {
                        ruleOutput.Value = ConvertErrorCodeVariableValue(variableValue.Value.ToString(), param.ErrorCodeMappingType);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the value it was given, which is returned unchanged for mapping types other
        /// than Description. Description replaces it with the description of the error code looked
        /// up by that value.
        /// </summary>
        private string ConvertErrorCodeVariableValue(string actualValue, ErrorCodeMappingType errorCodeMappingType)
        {
            ServerReader serverReader = new ServerReader();
            string returnValue = actualValue;
            try
            {
                if (errorCodeMappingType == ErrorCodeMappingType.Text)
                {
                    serverReader.GetErrorCodeValueUsingTextCodeId(actualValue, false);
                }
                else if (errorCodeMappingType == ErrorCodeMappingType.Description)
                {
                    returnValue = serverReader.GetErrorCodeValueUsingTextCodeId(actualValue, true).Description;
                }
            }
            catch (UserException ue)
            {
                // An unknown error code id does not fail the rule: the exception message becomes
                // the output value. Any other user exception is rethrown.
                if (ue.ErrorCode == (ErrorCode)ErrorCodes.ErrorCodeMapping_InvalidId)
                {
                    returnValue = ue.Message;
                }
                else
                {
                    throw;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Every remaining input becomes a job variable in input order, with its type mapped from
        /// the simple type. Java, ProcessVariable, ProcessValue and LookupVariable values are
        /// passed as given. All other types are converted through VariableConverter, which also
        /// receives the rule name and input name.
        /// </summary>
        private ProcessInitialization SetupInitVariables(string ruleName, BusinessRuleInputCollection inputs)
        {
            ProcessInitialization processInit = new ProcessInitialization();
            foreach (BusinessRuleInput input in inputs)
            {
                JobVariable jobVar = new JobVariable(input.Name);
                jobVar.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(input.Type);
                if (jobVar.VariableType == VariableType.Java 
                    || jobVar.VariableType == VariableType.ProcessVariable 
                    || jobVar.VariableType == VariableType.ProcessValue 
                    || jobVar.VariableType == VariableType.LookupVariable)
                {
                    jobVar.Value = input.Value;
                }
                else
                {
                    jobVar.Value = VariableConverter.ConvertVariableValue(input.Value, jobVar.VariableType, ruleName, input.Name);
                }
                processInit.InputVariables.Add(jobVar);
            }
            return processInit;
        }
        
        /// <summary>
        /// Runs only when logging is enabled and either there is no rule job id or the root job is
        /// this rule's job. In that case, the exception must also carry custom data.
        /// </summary>
        private void SuspendRuleJobs(BusinessRuleLoggingData businessRuleLoggingData, string currentRuleJobId, System.Exception ex)
        {
            if (businessRuleLoggingData != null && businessRuleLoggingData.LoggingStatus == RuleLoggingStatus.Enabled)
            {
                if (string.IsNullOrEmpty(businessRuleLoggingData.BusinessRuleJobId) || businessRuleLoggingData.RootJobId == currentRuleJobId)
                {
                    object failureCollection = ExceptionHandler.GetCustomData(ex);
                    if (failureCollection != null)
                    {
                        BusinessRuleLoggingProcessor businessRuleLoggingProcessor = new BusinessRuleLoggingProcessor();
                        // The as cast yields null when the custom data is not a
                        // BusinessRuleLoggingFailureCollection.
                        businessRuleLoggingProcessor.SuspendBusinessRuleJob(failureCollection as BusinessRuleLoggingFailureCollection);

                        // After suspension, the exception's custom data is replaced by the logging
                        // data, with the captured job id, when a rule job id exists, or cleared
                        // otherwise. This is the data the wrapper in EvaluateRule copies.
                        if (!string.IsNullOrEmpty(businessRuleLoggingData.BusinessRuleJobId))
                        {
                            businessRuleLoggingData.BusinessRuleJobId = currentRuleJobId;
                            ExceptionHandler.SetCustomData(ex, businessRuleLoggingData);
                        }
                        else
                        {
                            ExceptionHandler.SetCustomData(ex, null);
                        }
                    }
                }
            }
        }
    }
}
