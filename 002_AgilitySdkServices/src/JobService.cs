#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.States;
using CoreEnum = DalsaTix.Core.Model.Enumerations;
using CoreJobs = DalsaTix.Core.Model.Jobs;
using CoreModel = DalsaTix.Core.Model;
using CorePro = DalsaTix.Core.Model.Processes;
using CoreSta = DalsaTix.Core.Model.States;
using CoreVar = DalsaTix.Core.Model.Variables;
using SdkCaseProcess = Agility.Sdk.Model.CaseProcesses;
using SdkProc = Agility.Sdk.Model.Processes;
using SdkServices = Agility.Sdk.Model.Interfaces.Services;
using SdkVar = Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Implement the IJobService SDK interface
	/// </summary>
	[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
	public partial class JobService : DefaultSdkServiceBehavior, SdkServices.IJobService
	{
		/// <summary>
		/// Returns the job properties for specified job
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="jobIdentity">The job identity</param>
		/// <param name="filter">Job History Filter</param>
		/// <returns>Job Properties</returns>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "I want only RadioPushButton type as I'll set corner radius which is specific to RadioPushButton")]
		public JobProperties GetJobProperties(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter)
		{
			JobProperties sdkJobProperties = new JobProperties();
			CoreModel.Jobs.JobIdentity coreJobIdentity = null;
			CoreJobs.JobHistoryFilter coreFilter = null;
			try
			{
				using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					IJobService service = factory.CreateChannel();
					coreJobIdentity = new CoreModelConverter<CoreModel.Jobs.JobIdentity>().ConvertToCoreModel(jobIdentity);
					// The filter is cast to its convertible interface before conversion; a null
					// filter is passed through to the converter as it stands, with no default
					// filter built here.
					coreFilter = new CoreModelConverter<CoreJobs.JobHistoryFilter>().ConvertToCoreModel((ICoreModelConvertible<CoreJobs.JobHistoryFilter>)filter);

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat dataFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						dataFormat = CoreEnum.DataFormat.Json;
					}

					// The serialization format chosen above travels with the request so the core
					// service replies in the same format as the client endpoint, XML unless the
					// endpoint is JSON.
					CoreModel.Jobs.JobProperties coreJobProperties = service.GetJobProperties(sessionId, coreJobIdentity, coreFilter, dataFormat);
					sdkJobProperties.ConvertFromCoreModel(coreJobProperties);
				}
			}
			catch (Exception exception)
			{
				// Every failure, including conversion and channel errors, is rethrown as a fault
				// so clients of this service receive a fault rather than a raw exception.
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			// The result object is created before the call, so a caller always gets a non-null
			// JobProperties when no exception is thrown.
			return sdkJobProperties;
		}

		/// <summary>
		/// Returns the job properties with advanced properties for specified job
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="jobIdentity">The job identity</param>
		/// <param name="filter">Job History Filter</param>
		/// <returns>Job Properties 2</returns>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "I want only RadioPushButton type as I'll set corner radius which is specific to RadioPushButton")]
		public JobProperties2 GetJobProperties2(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter)
		{
			var sdkJobProperties = new JobProperties2();
			CoreModel.Jobs.JobIdentity coreJobIdentity = null;
			CoreJobs.JobHistoryFilter coreFilter = null;
			try
			{
				using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					IJobService service = factory.CreateChannel();
					coreJobIdentity = new CoreModelConverter<CoreModel.Jobs.JobIdentity>().ConvertToCoreModel(jobIdentity);
					var converter = new CoreModelConverter<CoreJobs.JobHistoryFilter>();
					// Unlike GetJobProperties, a null filter is replaced here rather than
					// converted, because the flag below must be set on a non-null instance.
					if (filter != null)
					{
						coreFilter = converter.ConvertToCoreModel(filter);
					}
					else
					{
						coreFilter = new CoreJobs.JobHistoryFilter();
					}
					// The advanced flag is forced on after conversion, so it holds whatever the
					// caller sent; a null filter becomes a fresh core filter first so this
					// assignment always has an object to set.
					coreFilter.ReturnAdvancedJobDetails = true;

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat dataFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						dataFormat = CoreEnum.DataFormat.Json;
					}

					CoreModel.Jobs.JobProperties coreJobProperties = service.GetJobProperties(sessionId, coreJobIdentity, coreFilter, dataFormat);
					sdkJobProperties.ConvertFromCoreModel(coreJobProperties);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJobProperties;
		}

		/// <summary>
		/// Creates a new job for the specified process with optional input variables.
		/// </summary>
		/// <param name="sessionId">A valid TaldeRo session identifier.</param>
		/// <param name="processIdentity">The process identifier</param>
		/// <param name="jobInitialization">The job initialization object.</param>
		/// <returns>A valid job identifier against the created job.</returns>
		public JobIdentity CreateJob(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization)
		{
			JobIdentity sdkJobIdentity = new JobIdentity();
			CorePro.ProcessIdentity coreProcessIdentity = null;
			CorePro.ProcessInitialization coreProcessInitialization = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					coreProcessIdentity = new CoreModelConverter<CorePro.ProcessIdentity>().ConvertToCoreModel(processIdentity);

					// Now, in case of jobInitialization, convert it to core equivalent
					if (jobInitialization != null)
					{
						coreProcessInitialization = new CorePro.ProcessInitialization();
						coreProcessInitialization.StartDate = jobInitialization.StartDate;

						// Only Id and Value are copied for each input variable; any other members
						// of the SDK variable do not reach the core job.
						if (jobInitialization.InputVariables != null)
						{
							// Variables are added in the caller's order and duplicates are not
							// filtered, so the same Id can be sent more than once.
							foreach (SdkVar.InputVariable sdkInputVariable in jobInitialization.InputVariables)
							{
								var inputCoreVariable = new CoreVar.JobVariable();
								inputCoreVariable.Id = sdkInputVariable.Id;
								inputCoreVariable.Value = sdkInputVariable.Value;
								coreProcessInitialization.InputVariables.Add(inputCoreVariable);
							}
						}
					}

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat jsonFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						jsonFormat = CoreEnum.DataFormat.Json;
					}

					// Finally invoke the core service_channel to get the actual job identity and convert it to SDK equivalent
					var coreJobIdentity = new CoreModel.Jobs.JobIdentity();
					// The JobIdentity built on the previous line is replaced by the service
					// result; only the returned identity is converted back.
					coreJobIdentity = service.CreateJob2(sessionId, coreProcessIdentity, coreProcessInitialization, jsonFormat);
					sdkJobIdentity.ConvertFromCoreModel(coreJobIdentity);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJobIdentity;
		}

		/// <summary>
		/// Creates a new job for the specified process with input document(s)
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process id</param>
		/// <param name="jobWithDocsInitialization">The job initialization obj with docs</param>
		/// <returns>Job Identity for the created job</returns>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ProcessIdentity requires to be from sdk.model.processes")]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "jobWithDocsInitialization requires to be of type JobWithDocsInitialization")]
		public JobIdentity CreateJobWithDocuments(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			JobIdentity sdkJobIdentity = new JobIdentity();
			CorePro.ProcessIdentity coreProcessIdentity = null;
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					coreProcessIdentity = new CoreModelConverter<CorePro.ProcessIdentity>().ConvertToCoreModel(processIdentity);
					// The whole initialization, documents included, is converted even when it is
					// null; this differs from the progress variants, which skip conversion when
					// there are no documents.
					coreProcInitWithDocs = new CoreModelConverter<CorePro.ProcessWithDocumentsInitialization>().ConvertToCoreModel(jobWithDocsInitialization);

					CoreModel.Jobs.JobIdentity coreJobIdentity = null;

					// JobIdentity is read straight from the service result, so a null result from
					// the core service surfaces as an exception and is turned into a fault.
					coreJobIdentity = service.CreateJobWithDocuments(sessionId, coreProcessIdentity, coreProcInitWithDocs).JobIdentity;
					sdkJobIdentity.ConvertFromCoreModel(coreJobIdentity);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJobIdentity;
		}

		/// <summary>
		/// Creates a new job for the specified process with input document(s) and returns the initial progress
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process identity of the process to be instantiated</param>
		/// <param name="jobWithDocsInitialization">The input with documemts</param>
		/// <returns>Job with progress ouput</returns>
		public JobWithDocumentsProgressOutput CreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			var sdkJob = new JobWithDocumentsProgressOutput();
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				// Validation sits inside the try block, so a null process identity is also
				// reported to the client as a fault.
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					// The process identity is converted through its own method, which is why it
					// must be checked for null first.
					var coreProcessIdentity = processIdentity.ConvertToCoreModel();
					// Initialization is converted only when it carries a document collection; with
					// no documents the core call gets null and any other initialization data is
					// dropped.
					if (jobWithDocsInitialization != null && jobWithDocsInitialization.Documents != null)
					{
						coreProcInitWithDocs = jobWithDocsInitialization.ConvertToCoreModel();
					}

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat jsonFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						jsonFormat = CoreEnum.DataFormat.Json;
					}

					CoreModel.Jobs.JobWithDocumentsProgressOutput coreJobWithDocsProgressOutput = null;

					// The false, null, false arguments ask the core service for the plain progress
					// output without returned variables; the Progress2 methods pass true, a
					// variable list, true.
					coreJobWithDocsProgressOutput = service.CreateJobWithDocumentsAndProgress(sessionId, coreProcessIdentity, coreProcInitWithDocs, false, null, false, jsonFormat);
					// A null core result leaves the default, empty output object to be returned
					// instead of failing the conversion.
					if (coreJobWithDocsProgressOutput != null)
					{
						sdkJob.ConvertFromCoreModel(coreJobWithDocsProgressOutput);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJob;
		}

		/// <summary>
		/// Creates a new job for the specified process with input document(s), initializes specified variables and returns the variables
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process id</param>
		/// <param name="jobWithDocsInitialization">The job with document initialization (optional)</param>
		/// <param name="variablesToReturn">The variables to return on completion (optional)</param>
		/// <returns>Job with progress ouput 2</returns>
		public JobWithDocumentsProgressOutput2 CreateJobWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, SdkVar.VariableIdentityCollection variablesToReturn)
		{
			var sdkJob = new JobWithDocumentsProgressOutput2();
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					var coreProcessIdentity = processIdentity.ConvertToCoreModel();
					if (jobWithDocsInitialization != null && jobWithDocsInitialization.Documents != null)
					{
						coreProcInitWithDocs = jobWithDocsInitialization.ConvertToCoreModel();
					}

					// An empty collection is always passed even when the caller gives none, so the
					// core call never receives a null variable list.
					var coreVariablesToReturn = new CoreVar.VariableIdentityCollection();
					if (variablesToReturn != null)
					{
						// The conversion fills the core collection passed in rather than returning
						// a new one.
						variablesToReturn.ConvertCollectionToCoreModel(coreVariablesToReturn);
					}

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat jsonFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						jsonFormat = CoreEnum.DataFormat.Json;
					}

					CoreModel.Jobs.JobWithDocumentsProgressOutput coreJobWithDocsProgressOutput = null;

					// These flags request the returned variables in addition to the progress
					// output; the only difference from CreateJobWithDocumentsAndProgress is these
					// arguments and the variable list.
					coreJobWithDocsProgressOutput = service.CreateJobWithDocumentsAndProgress(sessionId, coreProcessIdentity, coreProcInitWithDocs, true, coreVariablesToReturn, true, jsonFormat);
					if (coreJobWithDocsProgressOutput != null)
					{
						sdkJob.ConvertFromCoreModel(coreJobWithDocsProgressOutput);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJob;
		}

		/// <summary>
		/// Creates a new job in case with input document(s) and returns the initial progress
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process identity of the process to be instantiated</param>
		/// <param name="caseIdentity">The identity of the case where the job to be created</param>
		/// <param name="jobWithDocsInitialization">The input with documemts</param>
		/// <returns>Job with progress ouput</returns>
		public JobWithDocumentsProgressOutput CreateJobInCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, SdkCaseProcess.CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			var sdkJob = new JobWithDocumentsProgressOutput();
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				// Both identities are converted by their own methods below, so each is checked for
				// null before the channel is opened.
				ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					var coreProcessIdentity = processIdentity.ConvertToCoreModel();
					var coreCaseIdentity = caseIdentity.ConvertToCoreModel();
					if (jobWithDocsInitialization != null && jobWithDocsInitialization.Documents != null)
					{
						coreProcInitWithDocs = jobWithDocsInitialization.ConvertToCoreModel();
					}

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat jsonFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						jsonFormat = CoreEnum.DataFormat.Json;
					}

					CoreModel.Jobs.JobWithDocumentsProgressOutput coreJobWithDocsProgressOutput = null;

					// The case identity is passed between the process identity and the
					// initialization; the trailing flags match the plain progress variant.
					coreJobWithDocsProgressOutput = service.CreateJobInCaseWithDocumentsAndProgress(sessionId, coreProcessIdentity, coreCaseIdentity, coreProcInitWithDocs, false, null, false, jsonFormat);
					if (coreJobWithDocsProgressOutput != null)
					{
						sdkJob.ConvertFromCoreModel(coreJobWithDocsProgressOutput);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJob;
		}

		/// <summary>
		/// Creates a new job in case with input document(s), initializes specified variables and returns the variables
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process id</param>
		/// <param name="caseIdentity">The identity of the case where the job to be created</param>
		/// <param name="jobWithDocsInitialization">The job with document initialization (optional)</param>
		/// <param name="variablesToReturn">The variables to return on completion (optional)</param>
		/// <returns>Job with progress ouput 2</returns>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "We are no going to change the method names")]
		public JobWithDocumentsProgressOutput2 CreateJobInCaseWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, SdkCaseProcess.CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, SdkVar.VariableIdentityCollection variablesToReturn)
		{
			var sdkJob = new JobWithDocumentsProgressOutput2();
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					var coreProcessIdentity = processIdentity.ConvertToCoreModel();
					var coreCaseIdentity = caseIdentity.ConvertToCoreModel();
					if (jobWithDocsInitialization != null && jobWithDocsInitialization.Documents != null)
					{
						coreProcInitWithDocs = jobWithDocsInitialization.ConvertToCoreModel();
					}

					var coreVariablesToReturn = new CoreVar.VariableIdentityCollection();
					if (variablesToReturn != null)
					{
						variablesToReturn.ConvertCollectionToCoreModel(coreVariablesToReturn);
					}

					CoreModel.Jobs.JobWithDocumentsProgressOutput coreJobWithDocsProgressOutput = null;

					// Determine whether DataContractJsonSerializer should be used instead of DataContractSerializer
					CoreEnum.DataFormat jsonFormat = CoreEnum.DataFormat.Xml;

					// Check whether the endpoint is configured for POX or JSON
					if (WcfUtilities.IsJsonEndpoint())
					{
						jsonFormat = CoreEnum.DataFormat.Json;
					}

					// Same request as CreateJobInCaseWithDocumentsAndProgress but with returned
					// variables enabled and the list built above.
					coreJobWithDocsProgressOutput = service.CreateJobInCaseWithDocumentsAndProgress(sessionId, coreProcessIdentity, coreCaseIdentity, coreProcInitWithDocs, true, coreVariablesToReturn, true, jsonFormat);
					if (coreJobWithDocsProgressOutput != null)
					{
						sdkJob.ConvertFromCoreModel(coreJobWithDocsProgressOutput);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJob;
		}

		/// <exclude />
		/// <summary>
		/// Creates a new job for the specified process with input document(s) in a case
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="caseProcessIdentity">The process id</param>
		/// <param name="caseJobIdentity">The case job identity</param>
		/// <param name="jobWithDocsInitialization">The job initialization obj with docs</param>
		/// <returns>Job Identity for the created job in case</returns>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ProcessIdentity requires to be from sdk.model.processes")]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "jobWithDocsInitialization requires to be of type JobWithDocsInitialization")]
		public JobIdentity CreateJobInCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, SdkCaseProcess.CaseIdentity caseJobIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			JobIdentity sdkJobIdentity = new JobIdentity();
			CorePro.ProcessIdentity coreProcessIdentity = null;
			CoreModel.CaseProcesses.CaseIdentity coreCaseIdentity = null;
			CorePro.ProcessWithDocumentsInitialization coreProcInitWithDocs = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					coreProcessIdentity = new CoreModelConverter<CorePro.ProcessIdentity>().ConvertToCoreModel(caseProcessIdentity);
					// Case and process identities go through the generic converter here without
					// null checks, unlike the progress variants.
					coreCaseIdentity = new CoreModelConverter<CoreModel.CaseProcesses.CaseIdentity>().ConvertToCoreModel(caseJobIdentity);
					coreProcInitWithDocs = new CoreModelConverter<CorePro.ProcessWithDocumentsInitialization>().ConvertToCoreModel(jobWithDocsInitialization);

					CoreModel.Jobs.JobIdentity coreJobIdentity = null;

					// JobIdentity is read from the service result, so a null result becomes a
					// fault through the catch block.
					coreJobIdentity = service.CreateJobInCaseWithDocuments(sessionId, coreProcessIdentity, coreCaseIdentity, coreProcInitWithDocs).JobIdentity;
					sdkJobIdentity.ConvertFromCoreModel(coreJobIdentity);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJobIdentity;
		}

		/// <summary>
		/// Get the job state change history with state, substate and timestamp information.
		/// </summary>
		/// <param name="sessionId">A valid TaldeRo session identifier.</param>
		/// <param name="jobIdentity">A valid TaldeRo job identifier.</param>
		/// <returns>Collection containing the state change history of the respective job.</returns>
		public StateHistoryCollection GetStateChangeHistory(string sessionId, JobIdentity jobIdentity)
		{
			var sdkStateHistoryCollection = new StateHistoryCollection();
			CoreModel.Jobs.JobIdentity coreJobIdentity = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					coreJobIdentity = new CoreModelConverter<CoreModel.Jobs.JobIdentity>().ConvertToCoreModel(jobIdentity);
					// The core history collection is converted as returned; the state and
					// timestamp contents are produced by the core service.
					CoreSta.StateHistoryCollection coreStateHisCollection = service.GetStateChangeHistory(sessionId, coreJobIdentity);
					sdkStateHistoryCollection.ConvertFromCoreModel(coreStateHisCollection);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkStateHistoryCollection;
		}

		/// <summary>
		/// Returns the job state from specified job ID
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="jobIdentity">The job id</param>
		/// <returns>Job State</returns>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public string GetJobState(string sessionId, JobIdentity jobIdentity)
		{
			// Starts as an empty string, but on success it is replaced by whatever the core
			// service returns, which may itself be null.
			string sdkJobState = string.Empty;
			CoreModel.Jobs.JobIdentity coreJobIdentity = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					coreJobIdentity = new CoreModelConverter<CoreModel.Jobs.JobIdentity>().ConvertToCoreModel(jobIdentity);
					sdkJobState = service.GetJobState(sessionId, coreJobIdentity);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkJobState;
		}

		/// <summary>
		/// Returns the process identity for the process of the job specified
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="jobIdentity">The job id</param>
		/// <returns>Process identity</returns>
		public ProcessIdentity GetJobProcessIdentity(string sessionId, JobIdentity jobIdentity)
		{
			ProcessIdentity sdkProcessIdentity = new ProcessIdentity();
			try
			{
				// Both the identity and its Id are checked, so a missing or empty Id fails before
				// any channel is created.
				ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobIdentity.Id);
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					var coreJobIdentity = jobIdentity.ConvertToCoreModel();
					// EmbeddedProcessCount is cleared on the converted identity, so any value the
					// caller set is never sent to the core service.
					coreJobIdentity.EmbeddedProcessCount = 0;
					CorePro.ProcessIdentity coreProcessIdentity = service.GetJobProcessIdentity(sessionId, coreJobIdentity);
					sdkProcessIdentity.ConvertFromCoreModel(coreProcessIdentity);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return sdkProcessIdentity;
		}

		/// <summary>
		/// Updates the expected job finish time in Job 
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="jobIdentity">The job identity</param>
		/// <param name="expectedFinishTime">The expected job finish time</param>
		/// <param name="resetException">Whether to reset the exception in job</param>
		public void UpdateJobExpectedFinishTime(string sessionId, JobIdentity jobIdentity, DateTime expectedFinishTime, bool resetException)
		{
			CoreModel.Jobs.JobIdentity coreJobIdentity = null;
			try
			{
				using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					var service = factory.CreateChannel();
					// The finish time and reset flag are passed through unchanged; no range check
					// on the time is made here.
					coreJobIdentity = new CoreModelConverter<CoreModel.Jobs.JobIdentity>().ConvertToCoreModel(jobIdentity);
					service.UpdateJobExpectedFinishTime(sessionId, coreJobIdentity, expectedFinishTime, resetException);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}
	}
}
