namespace DalsaTix.Core.Services
{
	using Agility.Common.Validation;
	using DalsaTix.Common.CustomAttributes;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Categories;
	using DalsaTix.Core.ImportExport;
	using DalsaTix.Core.Jobs;
	using DalsaTix.Core.Localization;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Roles;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Users;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Processes;
	using DalsaTix.Core.Resource;
	using DalsaTix.Core.Users;
	using DalsaTix.Core.Variables;
	using System;
	using System.Data;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using System.Security.Cryptography;

	/// <summary>
	/// Service needed to set up access to the Process DataLayer methods
	/// </summary>
	public partial class ProcessService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IProcessService
    {
		/// <summary>
		/// Access right checked to decide whether the process can be customized.
		/// </summary>
		private const int CustomizeAccessRight = 8;

		/// <summary>
		/// Access right checked to decide whether the job can be restarted.
		/// </summary>
		private const int RestartAccessRight = 5;

		/// <summary>
		/// Identity of the built-in Unknown category.
		/// </summary>
		private const string UnknownCategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";

		/// <summary>
		/// Check job for sampling, quality checking
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="jobIdentity">The job's identity</param>
		/// <param name="resourceIdentity">The user's identity</param>
		/// <returns>True if the job has been selected for quality checking</returns>
		public bool PerformChecking(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			try
			{
				short selectForQualityFromLookUpTable = 0;

                JobReader jobReader = new JobReader();
				JobWriter jobWriter = new JobWriter();
				ProcessReader processReader = new ProcessReader();
				ProcessWriter processWriter = new ProcessWriter();

				SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.NotSet);

				JobSamplingAndChecking jobChecking = jobReader.GetJobSamplingAndChecklingInfo(jobIdentity);
				if (null == jobChecking)
				{
					return false;
				}

				// check the ratio for this skill level, once per skill level
				ResourceReader resourceReader = new ResourceReader();
				SkillLevel skillLevel = resourceReader.GetSkillLevelOfResourceForProcess(resourceIdentity, jobChecking.ProcessIdentity);
				if (null != skillLevel)
				{
					if (skillLevel.Level != 0)
					{
						SkillLevelProcessRatio skillLevelProcessRatio = resourceReader.GetSkillLevelProcessRatioForLevelAndType(jobChecking.ProcessIdentity, skillLevel.Level, (short)RatioType.QualityChecking);
						if (null != skillLevelProcessRatio)
						{
							// An anamoly exists where the job isn't in there any more or the job checking info is null.
							// The bug is in the integration that causes it (the integration is sending a Task ID across as a Job)
							// work was carried out in PerformChecking in CheckForQualityServicee (on the atomic process) to get around the issue
							// but this issue is more prevalent to Quality subprocess and should be resolved at the data level at some point in the future.
							// so added the following
							if (null == jobChecking)
							{
								return false;
							}

							if (jobChecking.AssessedForChecking == (short)Flag.Yes)
							{
								// If assessed already (either way) then that's it, don't include in checking, don't get ratios, don't update
								// anything (4/3/03)
								return false;
							}
							else if (jobChecking.SelectedForSampling == (short)Flag.Yes)
							{
								// If selected for sampling, then automatically include in checking
								selectForQualityFromLookUpTable = (short)Flag.Yes;
								jobWriter.SetJobSelectedForChecking(jobIdentity, selectForQualityFromLookUpTable);
								processWriter.IncrementProcessCheckingAssessedCount(jobChecking.ProcessIdentity, resourceIdentity);
								return true;
							}
							else
							{
								processWriter.IncrementProcessCheckingAssessedCount(jobChecking.ProcessIdentity, resourceIdentity);

								// read numberAssessed and numberSelected
								ProcessChecking pc = new ProcessChecking();
								pc = processReader.ReadProcessCheckingData(jobChecking.ProcessIdentity, resourceIdentity);

								//there is no minimum sampling, if no assessments, percentage will be NaN
								if ((Convert.ToDouble(pc.NumberSelected) / pc.NumberAssessed * 100) < skillLevelProcessRatio.Value)
								{
									selectForQualityFromLookUpTable = (short)Flag.Yes;
								}
								else
								{
									selectForQualityFromLookUpTable = (short)Flag.No;
								}

								jobWriter.SetJobSelectedForChecking(jobIdentity, selectForQualityFromLookUpTable);

								if (selectForQualityFromLookUpTable == (short)Flag.Yes)
								{
									processWriter.IncrementProcessCheckingSelectedCount(jobChecking.ProcessIdentity, resourceIdentity);
								}

							}
						}
					}
				}

				return Convert.ToBoolean(selectForQualityFromLookUpTable);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

        /// <summary>
        /// To reset quality counts.
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        public void ResetQualityCounts(string sessionId)
        {
            try
            {                
                ProcessWriter processWriter = new ProcessWriter();

                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.NotSet);
                processWriter.ResetQualityCounts();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

		/// <summary>
		/// Retrieves job info required by JobViewer Automation object (gets it as a separate DataSet).
		/// </summary>
		/// <param name="sessionId">The caller's session information</param>
		/// <param name="jobIdentity">The job's identity</param> 
		/// <param name="associatedJobs">skip Task Retrieval</param> 
		/// <param name="debugJob">true if getting it for debug job</param>
		/// <param name="dataFormat">The data format used (xml or json)</param>
        /// <param name="notRetrieveVariables">true to skip retrieving the job variables</param>
		/// <returns>A <see cref="ProcessViewerData"/> object</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter is required")]
		public ProcessViewerData GetJobViewerData(string sessionId, JobIdentity jobIdentity, bool associatedJobs, bool debugJob, DataFormat dataFormat, bool notRetrieveVariables = false)
		{
			var processViewerData = new ProcessViewerData();

			try
			{
				ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("jobid", jobIdentity.Id);

				var session = SessionValidator.Validate5(ref sessionId, AclType.Any, PermissionType.NotSet);

				var processReader = new ProcessReader();
				var jobReader = new JobReader();

				var historyFilter = new JobHistoryFilter();
				historyFilter.Resource = session.ResourceIdentity;
				historyFilter.DatabaseConnectionType = DatabaseConnectionType.ReadOnly;

                var tableName = string.Empty;
                var isCompleted = false;
				// if job not completed, reads data for running tasks
				processViewerData.MapData = processReader.GetJobViewerDataAsXml(session.ResourceIdentity.Id, jobIdentity, ref tableName, ref isCompleted);

				if (dataFormat == DataFormat.Json)
				{
					processViewerData.MapData = JsonConverter.ConvertToJson(processViewerData.MapData);
				}

				// The logic used by the JobViewer...
				processViewerData.JobProperties = jobReader.GetJobProperties(jobIdentity, historyFilter, session.ResourceIdentity, isCompleted, notRetrieveVariables);

				var permission = (PermissionType)GetAccessPermission(sessionId, processViewerData.JobProperties.ProcessIdentity, session.ResourceIdentity.Id, CustomizeAccessRight);

				if (permission == PermissionType.Deny)
				{
					processViewerData.HasCustomizeAccess = false;
				}
				else
				{
					processViewerData.HasCustomizeAccess = true;
				}

				if (!DalsaTix.Core.Model.Enumerations.Enums.IsSynchronousProcess(processViewerData.JobProperties.ProcessType))
				{
					permission = (PermissionType)GetAccessPermission(sessionId, processViewerData.JobProperties.ProcessIdentity, session.ResourceIdentity.Id, RestartAccessRight);
				}
				else
				{
					permission = PermissionType.NotSet;
				}

				if (permission == PermissionType.Deny)
				{
					processViewerData.HasRestartAccess = false;
				}
				else
				{
					processViewerData.HasRestartAccess = true;
				}

				if (session.LogOnProtocol != LogOnProtocol.Forms && session.LogOnProtocol != LogOnProtocol.Native)
				{
					LocalizationHelper.LocalizeJobProperties(processViewerData.JobProperties);
				}

				if (processViewerData.JobProperties.TestDebugMode == TestDebugMode.Test || processViewerData.JobProperties.TestDebugMode == TestDebugMode.Debug)
				{
					// call the local JobDebug service for retrieving breakpoints
                    using (var jobDebugChannelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
					{
						IJobDebugService jobDebugService = jobDebugChannelFactory.CreateChannel();
						processViewerData.Breakpoints = jobDebugService.GetJobBreakpoints(sessionId, jobIdentity.Id);
					}

					new JobVariableProcessor().AddVariablesUsedInJob(jobIdentity, processViewerData, tableName);
				}

				processViewerData.JobProperties.JobIdentity = jobIdentity;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return processViewerData;
		}		

		/// <summary>
		/// Retrieves data required by the ProcessViewer Automation object (gets it as a separate ProcessDataSet).
		/// Needs to keep the same as GetProcessViewerDataNoSession
		/// </summary>
		/// <param name="sessionId">The caller's session information</param>
		/// <param name="processIdentity">The caller's process information</param>
		/// <param name="dataFormat">The data format used (xml or json)</param>
		/// <returns>A <see cref="ProcessViewerData"/> object</returns>
		public ProcessViewerData GetProcessViewerData(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat)
		{
			var processViewerData = new ProcessViewerData();

			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("processid", processIdentity.Id);

				var session = SessionValidator.Validate3(ref sessionId, AclType.EditAllResources, PermissionType.Execute);

				var processReader = new ProcessReader();

				processViewerData.MapData = processReader.GetProcessViewerDataAsXml(processIdentity);

				if (dataFormat == DataFormat.Json)
				{
					processViewerData.MapData = JsonConverter.ConvertToJson(processViewerData.MapData);
				}

				if (GetAccessPermission(sessionId, processIdentity, session.ResourceIdentity.Id, CustomizeAccessRight) == (int)PermissionType.Deny)
				{
					processViewerData.HasCustomizeAccess = false;
				}
				else
				{
					processViewerData.HasCustomizeAccess = true;
				}

				if (GetAccessPermission(sessionId, processIdentity, session.ResourceIdentity.Id, RestartAccessRight) == (int)PermissionType.Deny)
				{
					processViewerData.HasRestartAccess = false;
				}
				else
				{
					processViewerData.HasRestartAccess = true;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return processViewerData;
		}

		/// <summary>
		/// Get maps for user using category.
		/// </summary>
		/// <param name="sessionId">The sesssion Id</param>
		/// <param name="resourceIdentity">The user's identity</param>
		/// <param name="accessType">The user's access type for the maps</param>
		/// <param name="processType">The type of map</param>
		/// <param name="status">The working status of the map</param>
		/// <param name="categoryIdentity">The category's identity</param>
		/// <returns>A collection with all maps</returns>
		public ProcessIdentityCollection GetMinMapsForUserUsingCategory(string sessionId, ResourceIdentity resourceIdentity, AccessType accessType, ProcessType processType, ProcessStatusType status, CategoryIdentity categoryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
			ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", categoryIdentity.Id);

			ProcessIdentityCollection coll = null;

			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.NotSet);
				ProcessReader processReader = new ProcessReader();

                coll = processReader.GetMinMapsForUserUsingCategory(resourceIdentity, accessType, processType, status, categoryIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return coll;
		}

		/// <summary>
		/// Added an alert process
		/// </summary>
		/// <param name="sessionId">The session ID</param>
		/// <param name="category">The category where the process belongs</param>
		/// <param name="processName">The name of the process created</param>		
		/// <returns>The identity of the new process</returns>
		public ProcessIdentity AddAlertProcess(string sessionId, CategoryIdentity category, string processName)
		{
			ArgumentValidator.ValidateForNotNull("category", category);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);

			ProcessMapInfo alertMapInfo = new ProcessMapInfo();

			try
			{
				ResourceIdentity resourceIdentity= SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Write);

				if (!string.IsNullOrEmpty(processName))
				{
					XmlValidation xmlValidation = new XmlValidation();
					string xmlPath = xmlValidation.GetXmlDirectory();

					alertMapInfo.NewProcessXml = FileAccessor.ReadFile(xmlPath, "AlertProcessingBaseMap.xml");
					alertMapInfo.NewProcess.Name = processName;
					alertMapInfo.NewProcess.Id = BinaryConverter.GenerateGuid();
					alertMapInfo.UserId = resourceIdentity.Id;

					alertMapInfo.Group.Id = string.Empty;
					alertMapInfo.Group.Name = string.Empty;

					CategoryFilter categoryFilter = new CategoryFilter();
					categoryFilter.CategoryLevel = CategoryLevel.ParentAndChildren;
					CategorySummaryCollection categoryCollection = new CategoryReader().GetCategories(resourceIdentity, categoryFilter);

					if (null != categoryCollection)
					{
						CategorySummary currentCategory = categoryCollection.Find(delegate(CategorySummary summary)
							{
								return summary.Identity.Id == category.Id;
							});

						if (null != currentCategory)
						{
							alertMapInfo.Category.Id = currentCategory.Identity.Id;
							alertMapInfo.Category.Name = currentCategory.Identity.Name;
						}
						else
						{
							// Using Unknown category. It should be configurable...
							CategorySummary defaultCategory = categoryCollection.Find(delegate(CategorySummary summary)
							{
								return summary.Identity.Id == UnknownCategoryId;
							});

							alertMapInfo.Category.Id = defaultCategory.Identity.Id;
							alertMapInfo.Category.Name = defaultCategory.Identity.Name;
						}
					}

					alertMapInfo.ServerId = GlobalSettings.ServerId;

					// Enabling creation of maps on environments that have a name different in more cases
					// Description property is always taken from map
					GetAlertProcessReadyToImport(alertMapInfo);

					ExportedProcess exportedProcess = new ExportedProcess();
					exportedProcess.Xml = alertMapInfo.NewProcessXml;

					ProcessImportOptions options = new ProcessImportOptions();
					options.OwnMaps = true;
					options.SaveLibraryItemsAsOrdinary = true;
					options.IgnoreDuplicateNameCheck = true;

					ImportProcess(sessionId, exportedProcess, options);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return alertMapInfo.NewProcess;
		}

		/// <summary>
		/// Retrieves the process roles information for the given process.
		/// </summary>
		/// <param name="sessionId">The caller's session information</param>
		/// <param name="processIdentity">The caller's process information</param>
		/// <param name="roleFilter">RoleFilter filter</param>
		/// <returns><see cref="RoleCollection"/></returns>
		public RoleCollection GetProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleFilter roleFilter)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			RoleCollection roles = new RoleCollection();

			try
			{
				SessionData session = SessionValidator.Validate3(ref sessionId, AclType.EditAllResources, PermissionType.Execute);

				ProcessReader processReader = new ProcessReader();
				roles = processReader.GetProcessRoles(processIdentity, roleFilter);

				if (null != session && session.LogOnProtocol != LogOnProtocol.Native && session.LogOnProtocol != LogOnProtocol.Forms)
				{
					LocalizationHelper.LocalizeRoleCollection(roles, processIdentity);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return roles;
		}

		/// <summary>
		/// Get skill level process ratios.
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processIdentity">The process's identity</param>
		/// <param name="ratioType">The ratio's type</param>
		/// <returns>A collection containing the ratios for the list</returns>
		public SkillLevelProcessRatioCollection GetProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, short ratioType)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

				ResourceReader resourceReader = new ResourceReader();

				SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Execute);

				return resourceReader.GetSkillLevelProcessRatios(processIdentity, ratioType);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Update SkillLevelProcess Value. 
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processIdentity">The process's identity</param>
		/// <param name="skillLevelProcessRatio">The skill level ratio</param>
		/// <param name="overwrite">Should overwrite</param>
		/// <returns>The cilent's location datetime</returns>
        public DateTime UpdateProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatio skillLevelProcessRatio, bool overwrite)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
				ArgumentValidator.ValidateForNotNull("SkillLevelProcessRatio", skillLevelProcessRatio);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.EditProcess, PermissionType.Write);
				ResourceWriter resourceWriter = new ResourceWriter();
				skillLevelProcessRatio.LastModifiedResource = resourceIdentity;

				return resourceWriter.UpdateProcessSkillLevelRatio(processIdentity, skillLevelProcessRatio, overwrite);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Update SkillLevelProcess Values. 
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processIdentity">The process's identity</param>
		/// <param name="skillLevelProcessRatioCollection">A collection of skill levels</param>
		/// <param name="overwrite">Should overwrite</param>
		/// <returns>The cilent's location datetime</returns>
        public DateTime UpdateProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
				ArgumentValidator.ValidateForNotNull("skillLevelProcessRatioCollection", skillLevelProcessRatioCollection);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Write);

				// Iterating through the skill levels, adding process reference to each one.
				foreach (SkillLevelProcessRatio skillLevelProcess in skillLevelProcessRatioCollection)
				{
					skillLevelProcess.LastModifiedResource = resourceIdentity;
				}

				ResourceWriter resourceWriter = new ResourceWriter();
				return resourceWriter.UpdateProcessSkillLevelRatios(processIdentity, skillLevelProcessRatioCollection, overwrite);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Check whether the variable is used by any process or not
		/// </summary>
		/// <param name="sessionId">The session ID</param>
		/// <param name="varId">The variable ID</param>
		/// <param name="processIdentity">The process identity</param>
		/// <returns>Whether the variable is used by any process or not</returns>
		public bool DoesSkinVariableInUse(string sessionId, string varId, ProcessIdentity processIdentity)
		{
			bool varInUse = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);

				SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Execute);

				VariableReader varReader = new VariableReader();
				varInUse = varReader.CheckSkinVariableInUse(varId, processIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return varInUse;
		}

		/// <summary>
		/// Returns a process information collection so operators can check if the process can be imported into Total Automation
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processToImport">Process to import</param>
		/// <returns>A collection containing process information</returns>
		public ImportProcessData GetImportProcessData(string sessionId, ExportedProcess processToImport)
		{
			ImportProcessData processData = null;

			try
			{
				ArgumentValidator.ValidateForNotNull("processToImport", processToImport);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("processToImport Xml", processToImport.Xml);
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Execute);

				ProcessReader processReader = new ProcessReader();
				ProcessesImporterExporter importer = new ProcessesImporterExporter(resourceIdentity);

				if (!importer.IsSkinFile(processToImport.Xml))
				{
					processData = processReader.GetMapsAndInfoInXml(processToImport.Xml, false);
				}
				else
				{
					if (importer.Is55SkinFile(processToImport.Xml))
					{
						processData = importer.Get55SkinAndInfoInXml(processToImport.Xml);
					}
					else
					{
						processData = importer.GetSkinAndInfoInXml(processToImport.Xml);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return processData;
		}

		/// <summary>
		/// Returns a process information collection so operators can check if the process can be imported into Total Automation
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processesToImport">Processes to import</param>
		/// <returns>A collection containing process information</returns>
		public ImportProcessDataCollection GetImportProcessesData(string sessionId, ExportedProcessCollection processesToImport)
		{
			try
			{
				return InternalGetImportProcessesData(sessionId, processesToImport, true);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Deletes a collection of processes.
		/// </summary>
		/// <param name="sessionId">The sesssion Id</param>		
		/// <param name="processes">The processes to delete.</param>
		/// <returns>A collection containing any errors on deletion.</returns>
		public DeleteProcessErrorCollection DeleteProcesses(string sessionId, ProcessIdentityCollection processes)
		{
			var deleteProcessErrors = new DeleteProcessErrorCollection();

			try
			{
				ArgumentValidator.ValidateForNotNull("processes", processes);
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Write);
				ProcessWriter writer = new ProcessWriter();
				MultipleDeleteErrorCollection errors = writer.DeleteMultipleMap(resourceIdentity, processes);

				if (null != errors)
				{
					foreach (MultipleDeleteError err in errors)
					{
						DeleteProcessError deleteErr = new DeleteProcessError();
						deleteErr.ErrorMessage = err.FailedReason;
						deleteErr.Process = new ProcessIdentity();
						deleteErr.Process.Name = err.MapName;
						deleteErr.Process.Version = err.MapVersion;
						deleteProcessErrors.Add(deleteErr);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return deleteProcessErrors;
		}

		/// <summary>
		/// update activities for the associated files
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processActivityAssociatedFiles">FormActivity Collection</param>
		public void UpdateActivitiesAssociatedFile(string sessionId, ProcessActivityAssociatedFileCollection processActivityAssociatedFiles)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("processActivityAssociatedFiles", processActivityAssociatedFiles);

				SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Write);

				ProcessWriter writer = new ProcessWriter();
				writer.UpdateActivitiesAssociatedFile(processActivityAssociatedFiles);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// update associated process file
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processAssociatedForm">Process Associated Form</param>
		public void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("processAssociatedFile", processAssociatedForm);

				SessionValidator.Validate(ref sessionId, false, AclType.EditAllResources, PermissionType.Write);

				ProcessWriter writer = new ProcessWriter();
				writer.UpdateAssociatedFileForProcess(processAssociatedForm);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Returns a process identity whose process name is given
		/// </summary>
		/// <param name="sessionId">The session Id</param>
		/// <param name="processIdentity">The identity of process</param>
		/// <returns>The process identity</returns>
		public ProcessIdentity GetProcessIdentity(string sessionId, ProcessIdentity processIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

				SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.NotSet);

				ProcessReader processReader = new ProcessReader();
				processReader.GetProcessIdentity(processIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return processIdentity;
		}

		/// <summary>
		/// Export processesToExport in a document format
		/// </summary>
		/// <param name="processesToExport">Maps to export</param>
		/// <param name="options">Export options</param>
		/// <returns>Xml representing the export process document</returns>
		public ExportedProcessDocument ExportProcessDocument(ProcessIdentityCollection processesToExport, ProcessDocumentExportOptions options)
		{
			ArgumentValidator.ValidateForNotNull("processesToExport", processesToExport);
			ArgumentValidator.ValidateForNotNull("options", options);

			ExportedProcessDocument exportedProcessDocument = new ExportedProcessDocument();

			try
			{
				if (null != processesToExport)
				{
					XmlData xmlData = new XmlData();

					ProcessDocumentExporter exporter = new ProcessDocumentExporter();
					options.ProcessesToExport = processesToExport;
					XmlConverter.ConvertToXml(exporter, xmlData, options);

					exportedProcessDocument.Xml = xmlData.Xml;
					exportedProcessDocument.ExportedProcesses = processesToExport;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}

			return exportedProcessDocument;
		}
	}
}
