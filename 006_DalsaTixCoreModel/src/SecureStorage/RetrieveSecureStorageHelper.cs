/*
 * Reads secret values from an external store by running a custom process, set in the global server
 * settings, as a synchronous job. Each public method first checks that its process is configured,
 * meaning it is non-null with a non-empty Id, and otherwise throws a user exception with its own
 * error code. Each private helper passes the secret names in as SECRET1 (and SECRET2) and asks for
 * VALUE1 (and VALUE2) back. It opens a fresh job-service channel, starts the job under the system
 * session and converts the returned values with the invariant culture. Any failure inside the job
 * call is logged and replaced by one generic custom-process-failed user exception.
 */
namespace DalsaTix.Core.Model.SecureStorage
{
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using System;
using System.Globalization;

public class RetrieveSecureStorageHelper
{
	/// <summary>
	/// The result holds VALUE1 then VALUE2, in the order the process returned them for secret1 and
	/// secret2.
	/// </summary>
	public StringCollection GetTwoValuesFromExternalStorage(string secret1, string secret2)
	{
		var secretValues = new StringCollection();
		// Only Value is set here; GetCredentialsUsingCustomProcess reads these by position 0 and 1
		// and assigns the SECRET ids itself.
		var initSecretNameVars = new JobVariableCollection
		{
			new JobVariable
			{
                Value = secret1,
			},
			new JobVariable
			{
                Value = secret2,
			},
		};

		if (GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveCredentialsProcess != null &&
			!string.IsNullOrEmpty(GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveCredentialsProcess.Id))
		{
			var secretValuesArray = this.GetCredentialsUsingCustomProcess(GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveCredentialsProcess, initSecretNameVars);
			secretValues.AddRange(secretValuesArray);
			return secretValues;
		}
		// Reached only when no credentials-retrieval process is configured.
		throw ExceptionHandler.CreateUserException(ErrorCode.RetrieveSecureStorageCredentialFailed, null);
	}

    public string GetSingleValueFromExternalStorage(
      string secret)
    {
      JobVariable initSecretNameVar = new JobVariable()
      {
        Value = secret
      };
      // Same configured check as the two-value path, but against the database-connection process
      // and with a different error code.
      if (GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveDBConnectionProcess != null && !string.IsNullOrEmpty(GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveDBConnectionProcess.Id))
        return this.GetSingleValueTextUsingCustomProcess(GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveDBConnectionProcess, initSecretNameVar);
      throw ExceptionHandler.CreateUserException(ErrorCode.RetrieveSecureStorageDBConnectionFailed, (Exception) null);
    }

    private string GetSingleValueTextUsingCustomProcess(
      ProcessIdentity processTemplate,
      JobVariable initSecretNameVar)
    {
      ArgumentValidator.ValidateForNotNull(nameof (initSecretNameVar), (object) initSecretNameVar);
      string str;
      JobVariableCollection inputVariables = new JobVariableCollection();
      // SECRET1 and VALUE1 are the names the custom process must use; changing either here breaks
      // the lookup below.
      inputVariables.Add(new JobVariable()
      {
        Id = "SECRET1",
        VariableType = DalsaTix.Core.Model.Enumerations.VariableType.String,
        Value = initSecretNameVar.Value
      });
      VariableIdentityCollection returnedVariableIdentities = new VariableIdentityCollection();
      returnedVariableIdentities.Add(new VariableIdentity()
      {
        Id = "VALUE1"
      });
      ProcessInitialization processInitialization = new ProcessInitialization();
      processInitialization.InputVariables = inputVariables;
      try
      {
        using (CoreServiceChannelFactory<IJobService> coreJobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
        {
          IJobService channel = coreJobServiceChannelFactory.CreateChannel();
          // The sync input and channel factory are disposed as soon as the value has been read.
          using (CreateJobSyncInput syncInput = new CreateJobSyncInput(processTemplate, string.Empty, processInitialization, returnedVariableIdentities, false, (DalsaTix.Core.Model.BusinessRules.BusinessRuleLoggingData) null, false, new DateTime?()))
          {
            SyncJob syncJob = channel.CreateJobSync(GlobalSettings.SystemSessionId, syncInput, DalsaTix.Core.Model.Enumerations.DataFormat.Xml);
            // If no returned variable has id VALUE1, Find yields null and the dereference throws,
            // which the catch turns into the custom-process error. Unlike the two-value path, an
            // empty value is returned rather than rejected.
            str = Convert.ToString(syncJob.ReturnedVariables.Find((Predicate<VariableValue>) (x => x.VarId == "VALUE1")).Value, (IFormatProvider) CultureInfo.InvariantCulture);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.LogException(ex);
        // The original exception is only logged; callers see just the error code, with no inner
        // exception.
        throw ExceptionHandler.CreateUserException(ErrorCode.RetrieveSecureStorageCustomProcessFailed, (Exception) null);
      }
      return str;
    }
    private string[] GetCredentialsUsingCustomProcess(ProcessIdentity processTemplate, JobVariableCollection initSecretNameVars)
    {
			ArgumentValidator.ValidateForNotNull(nameof (initSecretNameVars), (object) initSecretNameVars);
			// Stays empty unless the job succeeds, because every failure path throws.
			var result = new string[2];
			JobVariableCollection inputVariables = new JobVariableCollection();
			// Position 0 feeds SECRET1 and position 1 feeds SECRET2, so the order of the caller's
			// collection decides which value lands in result[0].
			inputVariables.Add(new JobVariable()
			{
				Id = "SECRET1",
				VariableType = DalsaTix.Core.Model.Enumerations.VariableType.String,
				Value = initSecretNameVars[0].Value
			});
			inputVariables.Add(new JobVariable()
			{
				Id = "SECRET2",
				VariableType = DalsaTix.Core.Model.Enumerations.VariableType.String,
				Value = initSecretNameVars[1].Value
			});
			VariableIdentityCollection returnedVariableIdentities = new VariableIdentityCollection();
			returnedVariableIdentities.Add(new VariableIdentity()
			{
				Id = "VALUE1"
			});
			returnedVariableIdentities.Add(new VariableIdentity()
			{
				Id = "VALUE2",
			});
			ProcessInitialization processInitialization = new ProcessInitialization();
			processInitialization.InputVariables = inputVariables;
			try
      {
        using (CoreServiceChannelFactory<IJobService> coreJobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
        {
          IJobService channel = coreJobServiceChannelFactory.CreateChannel();
          using (CreateJobSyncInput syncInput = new CreateJobSyncInput(processTemplate, string.Empty, processInitialization, returnedVariableIdentities, false, (DalsaTix.Core.Model.BusinessRules.BusinessRuleLoggingData) null, false, new DateTime?()))
          {
            SyncJob syncJob = channel.CreateJobSync(GlobalSettings.SystemSessionId, syncInput, DalsaTix.Core.Model.Enumerations.DataFormat.Xml);
            result[0] = Convert.ToString(syncJob.ReturnedVariables.Find((Predicate<VariableValue>) (x => x.VarId == "VALUE1")).Value, (IFormatProvider) CultureInfo.InvariantCulture);
            result[1] = Convert.ToString(syncJob.ReturnedVariables.Find((Predicate<VariableValue>) (x => x.VarId == "VALUE2")).Value, (IFormatProvider) CultureInfo.InvariantCulture);
            // A missing or empty value is treated as a failure. This throw lies inside the try, so
            // the catch below logs it and throws the same error code again.
            if (string.IsNullOrEmpty(result[0]) || string.IsNullOrEmpty(result[1]))
            {
              throw ExceptionHandler.CreateUserException(ErrorCode.RetrieveSecureStorageCustomProcessFailed, null);
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.LogException(ex);
        throw ExceptionHandler.CreateUserException(ErrorCode.RetrieveSecureStorageCustomProcessFailed, null);
      }
      return result;
    }
  }
}
