using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Integration.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Repository for PSTAGPROC Map
	/// </summary>
	public partial class ProcessCommonRepository : Core.Model.Interfaces.Repository.BaseRepository, Core.Model.Interfaces.Repository.IProcessRepository
	{
		#region Interface Implementation
	

		/// <summary>
		/// Gets the complete PSTAGPROC Map object.
		/// </summary>
		/// <param name="processData">
		/// The PSTAGPROC Map object to populate.
		/// </param>
		public void GetProcessData(ProcessData processData)
		{
			// Fills processData in place and returns nothing. A null argument is rejected before
			// any query runs.
			ArgumentValidator.ValidateForNotNull("processData", processData);
		
            //Artf1575646 - GetProcessData was being called from delete , making LoadProcessWarnings unnecessary
            //for the Delete operation.For delete ,we don't have a return parameter .so we take the default ref arg of LoadProcessWarnings and use it 
            
            //so another iCollection will be required for call to GetStates.
            StringCollection loadProcessWarningIds = null;

			//Load Details
			this.GetProcessDetails(processData);

			//Get resouce
			this.GetProcessResource(processData);

			//Get Category
			this.GetProcessCategory(processData);

			//Get WorkQueue
			this.GetProcessWorkQueueDefinition(processData);

			//Get Thread pool
			this.GetProcessThreadPool(processData);

			//Get Notification
			processData.ActivityNotification = this.GetProcessActivityNotification(processData.Identity);

			//Get RAG status
			processData.Rag = this.GetProcessRagStatus(processData.Identity);

			//Process Access Tokens
			processData.ResourceAccessTokens = this.GetProcessAccessTokens(processData.Identity);

            //Default Values
            processData.DefaultUsableResources = this.GetProcessDefaultUsableResources(processData.Identity);
			//Get Exceptions
			if (processData.IsExport)
			{
				//If Process is exported then get all the exceptions
				ProcessReader processReader = new DalsaTix.Core.Processes.ProcessReader();

                //if IsPackageExport then no need to check whether MAP is used as child map or not as we have to export TestPlan as well
                if (processData.IsPackageExport)
                {
                    //Artf1414196: test plans are not included in export - Get the test plan set in export selection dialog box in export manager
                    processData.TestPlan = this.processTestRepository.GetProcessTestPlan(processData.Identity, processData.LockedBy);
                }
                else
                {
                    // Outside a package export, test plans are loaded only for maps not used as a
                    // child map. A child map's TestPlan is left as it was.
                    if (!processReader.IsMapUsedAsChildMap(processData.Identity))
                    {
                        // Test Plan - Get All all the test plans of Process if the Process is not child map
                        // Child map does not has TestPlan. In case if a child map is explicity exported and has Test Plans then its test plans also gets exported
                        // which needs to be avoided.
                        //Artf1414196: test plans are not included in export - Get the test plan set in export selection dialog box in export manager
                        processData.TestPlan = this.processTestRepository.GetProcessTestPlan(processData.Identity, processData.LockedBy);
                    }
                }

				// Exports read every exception through GetAllProcessExceptions, while a normal
				// load reads GetProcessExceptions instead.
				processData.Exceptions = this.GetAllProcessExceptions(processData);
			}
			else
			{
				processData.Exceptions = this.GetProcessExceptions(processData);
			}

			//States  -- artf1534169 no need to call again for GetProcessStates(processData.Identity)
			processData.States = GetProcessStates(processData.ProcessSummary, ref loadProcessWarningIds);

            //artf1575646
            processData.LoadProcessWarnings = loadProcessWarningIds;

			//To populate the event definition name
			this.PopulateEventDefinitionName(processData);
			//Milestones
			processData.Milestones = this.GetProcessMilestones(processData.ProcessSummary);

			// Get Variables.
            processData.InputVariables = processData.InitializationVariables = this.variableRepository.GetProcessInitializationVariables(processData.Identity);
		    processData.OutputVariables = this.variableRepository.GetProcessOutputVariables(processData.Identity);
			processData.SkinVariables = this.variableRepository.GetProcessSkinVariables(processData.ProcessSummary);

			//Roles
			processData.Roles = this.GetProcessRoles(processData.Identity);

			//Groupings
			ProcessSummary processSummary = new ProcessSummary(processData.Identity);
			// Groupings get a fresh summary holding only the identity, category and associated
			// case, not processData.ProcessSummary. Any other summary fields reach
			// GetProcessGroupings at their defaults.
			processSummary.Category = processData.Category;
			processSummary.AssociatedCase = processData.AssociatedCase;
			processData.Groupings = this.GetProcessGroupings(processSummary);

			//Event Map
			processData.Events = this.GetProcessEventsForVersion(processData.Identity);

			//Triggers
			processData.Triggers = this.GetProcessTriggers(processData);

			//Dotnet Assemblies
			processData.AssociatedDotNetReferences = GetProcessDotNetAssemblies(processData.ProcessSummary.Identity);

			// Notes and predictive rules are read only for an identity with an id. Otherwise these
			// properties keep the values they already had.
			if (!string.IsNullOrEmpty(processData.Identity.Id))
			{
				processData.Notes = this.GetProcessNotes(processData.Identity);
				processData.PredictiveModel = this.GetPredictiveRules(processData.Identity);
			}
			//This is being used when we meed to export the completion map for a case
			if (processData.CaseCompletion.CompletionEventMap != null && !string.IsNullOrEmpty(processData.CaseCompletion.CompletionEventMap.Id))
			{
				// The completion map's name is re-read by id, replacing any name already on it.
				processData.CaseCompletion.CompletionEventMap.Name = this.GetProcessName(processData.CaseCompletion.CompletionEventMap.Id);
			}

			//This is being used when we meed to export the job completion map 
			if(processData.JobCompletionProcess != null && !string.IsNullOrEmpty(processData.JobCompletionProcess.Id))
			{
				// The job completion map's name is likewise re-read by id.
				processData.JobCompletionProcess.Name =  this.GetProcessName(processData.JobCompletionProcess.Id);		
			}
			// this is used for checking whether a map is used as an embedded subflow or a subjob.
			if(processData.DocumentProcessRules != null && processData.DocumentProcessRules.Count > 0) // artf1156777 - check that whether the document process rule count is greater than 0
			{
				// When the map carries document process rules, the flag is forced false and
				// neither usage lookup runs. Otherwise the sub-job lookup runs only if the
				// embedded lookup returned false.
				processData.IsProcessUsedInEmbeddedOrSubJob = false;
			}
			else if (IsMapAnEmbeddedProcess(processData.Identity) ||
				IsMapIncreateSubJobActivity(processData.Identity))
			{
				processData.IsProcessUsedInEmbeddedOrSubJob = true;
			}
			else
			{
				processData.IsProcessUsedInEmbeddedOrSubJob = false;
			}

			// Custom service data is loaded only for service maps.
			if (processData.ProcessSummary.ProcessType == ProcessType.Service)
			{
				GetCustomServiceData(processData);
			}

			processData.ProcessDataModels = this.GetProcessDataModels(processData.Identity);

			//Fetches Business rule Tables
            if (DalsaTix.Core.Model.Enumerations.Enums.IsBusinessRule(processData.ProcessSummary.ProcessType))
            {
                processData.BusinessData = this.GetBusinessData(processData.Identity);
            }
		}

		/// <summary>
		/// Gets the category details corresponding to the given PSTAGPROC Map object.
		/// </summary>
		/// <param name="processIdentity">
		/// The PSTAGPROC Map Id, whose Category collection is required.
		/// </param>
		/// <param name="categoryIdCollection">
		/// This collection will contain the Id's of Business Rules which are referenced in the current PSTAGPROC Map.
		/// </param>
		/// <param name="categories">
		/// The categories collection.
		/// </param>
		public void GetCategoriesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection categoryIdCollection, CategoryCollection categories)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("categoryIdCollection", categoryIdCollection);
			ArgumentValidator.ValidateForNotNull("categories", categories);

			try
			{
				// A version of 0 means none was given. It resolves to the latest released version,
				// and only when that lookup fails with ProcessDoesNotExist does it fall back to
				// the latest development version. The resolved version is written back into the
				// caller's processIdentity. A UserException with any other code is caught here and
				// Version stays 0.
				if (processIdentity.Version == 0.0)
				{
					try
					{
						ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false);
						processIdentity.Version = processVersion.LatestVersion;
					}
					catch (UserException ex)
					{
						//If map is not released, check for In Development map
						if (ex.ErrorCode == ErrorCode.ProcessDoesNotExist)
						{
							ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Development, false);
							processIdentity.Version = processVersion.LatestVersion;
						}
					}
					
				}

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				// The version is formatted with the invariant culture, so the SQL literal always
				// uses a dot: 1.5 becomes "1.5", never "1,5" under a comma-decimal culture. This
				// first query yields only the map's own category.
				string sqlStatement = string.Format(CultureInfo.InvariantCulture, "SELECT CATEGORY.CATEGORY_ID, CATEGORY.NAME, CATEGORY.DESCRIPTION,CATEGORY.PARENT_CATEGORY_ID, CATEGORY.LAST_MODIFIED_DATE, CATEGORY.LAST_MODIFIED_RESOURCE FROM CATEGORY, BUSINESS_PROCESS WHERE CATEGORY.CATEGORY_ID = BUSINESS_PROCESS.CATEGORY_ID AND BUSINESS_PROCESS.PROCESS_ID = {0} AND BUSINESS_PROCESS.VERSION = {1}", databaseAccessor.FormatGuid(processIdentity.Id), processIdentity.Version);
				this.GetCategoriesForMap(databaseAccessor, sqlStatement, categoryIdCollection, categories);
				
				//Clear the Category Id collection
				categoryIdCollection.Clear();

				BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();
				string businessRuleIdCommaSeparated = string.Empty;

                //add the categories of the business rule collection to the category id collection
			    if (businessRuleCollection.Count > 0)
				{
					categoryIdCollection.AddUniqueRange(businessRuleCollection.Select(x => x.CategoryIdentity.Id));
				}

				//entity definitions referenced in a subprocess should also be taken in to consideration to get the categories deployed
				StringCollection ecEntityDefinitionCollection = new StringCollection();
                SPPEntityDefinitionCollection referencedEntityDefinitions = new SPPEntityDefinitionCollection();

                GetEntityDefinitionAssociatedWithMap(processIdentity, false, ecEntityDefinitionCollection, referencedEntityDefinitions);

                if(referencedEntityDefinitions.Count>0)
                {
                    //add the categories of the entity definition collection to the category id collection
                    categoryIdCollection.AddUniqueRange(referencedEntityDefinitions.Select(x => x.Category.Id));
                }

                //Artf904770 - Static data list is not being deployed to step/saga action services
			    LookupCollection lookupCollection = new LookupCollection();
			    // Static data lists are looked up from the entity definitions collected above, so
			    // this step must stay after GetEntityDefinitionAssociatedWithMap.
			    lookupCollection = this.GetStaticDataListsAssociatedWithMap(referencedEntityDefinitions);
                    //add the categories of the static data list collection to the category id collection
			    if (lookupCollection.Count > 0)
			    {
			        categoryIdCollection.AddUniqueRange(lookupCollection.Select(x => x.CategoryIdentity.Id));
			    }

			    //Check the DEvelopment PSTAGPROC Map data, if category ID is available
				//take the category ID, retrieve rest of the info and add to category collection
				if (categoryIdCollection.Count > 0)
				{
					// The IN list is built from every id gathered above. When none were gathered,
					// this second query is skipped and categories holds only what the first query
					// returned.
					businessRuleIdCommaSeparated = categoryIdCollection.GetCommaSeparatedValues(true);

					sqlStatement = "SELECT CATEGORY.CATEGORY_ID, CATEGORY.NAME, CATEGORY.DESCRIPTION,CATEGORY.PARENT_CATEGORY_ID, CATEGORY.LAST_MODIFIED_DATE, CATEGORY.LAST_MODIFIED_RESOURCE FROM CATEGORY WHERE CATEGORY.CATEGORY_ID IN(" + businessRuleIdCommaSeparated + ")";
					this.GetCategoriesForMap(databaseAccessor, sqlStatement, categoryIdCollection, categories);
				}
			}
			catch (DbException ex)
			{
				// Database failures leave as a system DatabaseError. Any UserException passes
				// through, including one raised by the development fallback.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
		}

		/// <summary>
		/// Gets the State summary for the given process.
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <returns>
		/// returns the states of the PSTAGPROC Map.
		/// </returns>
		public StateIdentityCollection GetProcessStatesSummary(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			StateIdentityCollection stateIdentityCollection = new StateIdentityCollection();

			string databaseQuery = string.Empty;
			bool includeVersion = false;
			try
			{
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);

				// With no version given, states come from the highest version of any status, since
				// the inner MAX has no status filter. Rows are ordered by STATE_PERCENT, and ties
				// are ordered by state name.
				if (processIdentity.Version == 0)
				{
					databaseQuery = "SELECT STATE FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId " +
								"\r\n\t\t\t\t\t\t\t\tAND  VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId) ORDER BY STATE_PERCENT, STATE";
				}
				else
				{
					databaseQuery = "SELECT STATE FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId AND  VERSION= @Version ORDER BY STATE_PERCENT, STATE ";
					includeVersion = true;
				}
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);
				// The string id is converted to bytes because PROCESS_ID is bound as a binary
				// parameter.
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				if (includeVersion)
				{
					// @Version is added only when the chosen query names it.
					databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
                        StateIdentity stateIdentity = new StateIdentity();
                        // Names are trimmed, and DisplayName holds the same trimmed text.
                        stateIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						stateIdentity.DisplayName = stateIdentity.Name;
						stateIdentityCollection.Add(stateIdentity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}

			return stateIdentityCollection;
		}

		/// <summary>
		/// Gets the latest PSTAGPROC Map version.
		/// </summary>
		/// <param name="identity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <param name="status">
		/// The status of the Process.
		/// </param>
		/// <param name="includeVersionInfo">if set to <c>true</c> include the PSTAGPROC Map version and status.</param>
		/// <returns>
		/// returns Latest PSTAGPROC Map version.
		/// </returns>
		public ProcessVersion GetLatestMapVersion(ProcessIdentity identity, ProcessStatusType status, bool includeVersionInfo = false)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", identity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", identity.Id);

			ProcessVersion processVersion = new ProcessVersion();
			try
			{
				// A DbException is wrapped as DatabaseError, while a UserException passes through
				// unchanged. This lets callers test ErrorCode for ProcessDoesNotExist, as
				// GetCategoriesAssociatedWithMap does.
				processVersion = this.GetLatestVersionForMap(identity, status, includeVersionInfo);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return processVersion;
		}

		/// <summary>
		/// Checks if a PSTAGPROC Map alredy exists with the same name
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <returns>
		/// Boolean value indicating if the Map exists
		/// </returns>
		public bool ProcessMapExists(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			bool exists = false;

			try
			{
				string databaseQuery = string.Empty;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				databaseQuery = "SELECT PROCESS_ID FROM BUSINESS_PROCESS ";

				// Clauses are appended in the order name, id, version. The id clause opens the
				// WHERE only when no name was given.
				if (!string.IsNullOrEmpty(processIdentity.Name))
				{
					databaseQuery += " WHERE PROCESS_NAME = @ProcessName ";
				}

				if (!string.IsNullOrEmpty(processIdentity.Id))
				{
					if (string.IsNullOrEmpty(processIdentity.Name))
					{
						databaseQuery += " WHERE PROCESS_ID = @ProcessId ";
					}
					else
					{
						databaseQuery += " AND PROCESS_ID = @ProcessId ";
					}

				}

				if (processIdentity.Version > 0)
				{
					if (string.IsNullOrEmpty(processIdentity.Name) && string.IsNullOrEmpty(processIdentity.Id))
					{
						databaseQuery += " WHERE VERSION = @Version ";
					}
					else
					{
						databaseQuery += "AND VERSION = @Version ";
					}
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				if (!string.IsNullOrEmpty(processIdentity.Name))
				{
					databaseAccessor.AddInParameter(databaseCommand, "@ProcessName", DbType.String, processIdentity.Name);
				}

				if (!string.IsNullOrEmpty(processIdentity.Id))
				{
					databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				}

				if (processIdentity.Version > 0)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				}

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// One matching row is enough, and nothing from it is read.
					if (databaseReader.Read())
					{
						exists = true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			return exists;
		}

	

		/// <summary>
		/// Checks if given work queue Id is associated with PSTAGPROC Map
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <param name="workQueueDefinitionId">
		/// Work Queue Id.
		/// </param>
		/// <returns>
		/// boolean value representing if the given workqueueId is associated with this process.
		/// </returns>
		public bool DoesMapUseWQDefId(ProcessIdentity processIdentity, string workQueueDefinitionId)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionId", workQueueDefinitionId);

			bool result = false;
			try
			{
				if (string.IsNullOrEmpty(processIdentity.Id))
				{
					// An empty id is filled in from the name through the latest released version
					// and written back into processIdentity before the query runs.
					processIdentity.Id = this.GetProcessIdFromProcessName(processIdentity.Name);
				}
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				string selectQuery = "SELECT DEFINITION_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND DEFINITION_ID = @DefinitionId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQuery);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionId));

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						result = true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return result;
		}

		/// <summary>
		/// Gets Process Id from Process Name.
		/// </summary>
		/// <param name="processName">
		/// PSTAGPROC Map name
		/// </param>
		/// <returns>
		/// PSTAGPROC Map Id
		/// </returns>
		public string GetProcessIdFromProcessName(string processName)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);
			string processId = string.Empty;

			try
			{
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				// Resolves the name to the id on its highest released version. For example,
				// released versions 1.0 and 2.0 plus a development 3.0 give the id stored on the
				// 2.0 row. Development versions never count here.
				string databaseQuery = "SELECT BP1.PROCESS_ID FROM BUSINESS_PROCESS BP1" +
                                "\r\n                                WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE" +
								"\r\n\t\t\t\t\t\t\t\tBUSINESS_PROCESS.PROCESS_NAME = @ProcessName AND BUSINESS_PROCESS.STATUS = @Status)" +
								"\r\n\t\t\t\t\t\t\t\tAND BP1.PROCESS_NAME = @ProcessName";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessName", DbType.String, processName);
				// The status enum is bound as a 16-bit integer.
				databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, ProcessStatusType.Released);
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						processId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
					}
					else
					{
						// A name with no released version fails here with ProcessDoesNotExist,
						// even when development rows for it exist.
						throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessDoesNotExist, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}

			return processId;
		}

        /// <summary>
        /// Gets Process Id from Process Name.
        /// </summary>
        /// <param name="processIdentity">
        /// PSTAGPROC Map
        /// </param>		
        public void GetProcessIdFromProcessNameAndVersion(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
                string databaseQuery = "SELECT BP1.PROCESS_ID FROM BUSINESS_PROCESS BP1" +
                                "\r\n                                WHERE BP1.VERSION = @Version " +
                                "\r\n\t\t\t\t\t\t\t\tAND BP1.PROCESS_NAME = @ProcessName";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessName", DbType.String, processIdentity.Name);
                // The version must match exactly as a double. The found id is written into
                // processIdentity, and a missing row throws ProcessDoesNotExist.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessDoesNotExist, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Determines whether is Process is locked or not.
        /// </summary>
        /// <param name="processIdentity">
        /// PSTAGPROC Map Identity
        /// </param>
        /// <returns>
        /// Resource Identity if Map is locked
        /// </returns>
        public ResourceIdentity IsProcessLocked(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ResourceIdentity resourceIdentity = null;

            try
            {
                if (string.IsNullOrEmpty(processIdentity.Id))
                {
                    // An empty id is resolved from the name through the latest released version
                    // and stored back on the caller's processIdentity. A name with no released
                    // version throws ProcessDoesNotExist.
                    processIdentity.Id = this.GetProcessIdFromProcessName(processIdentity.Name);
                }

				string databaseQuery = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);

				// The lock is read from the map's highest version, whatever its status.
				databaseQuery = "SELECT LOCKED_BY FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = " +
							"\r\n\t\t\t\t\t\t\t(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
				
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				//Populate the parameters
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						// A NULL LOCKED_BY returns null, and so does a missing row. Only Id is set
						// on the returned identity.
						if (!databaseReader.IsDBNull(0))
						{
							resourceIdentity = new ResourceIdentity();
							resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return resourceIdentity;
		}

		/// <summary>
		/// Checks if a PSTAGPROC Map alredy exists with the name passed
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <returns>
		/// Boolean value indicating if the Map exists
		/// </returns>
		public bool ProcessMapNameExists(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
			bool nameExists = false;

			try
			{
				string databaseQuery = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);

				/* For PSTAGPROC Map name case sensitive check is made while creating the map but all maps with different versions done in development should have same name and id
				 * */
				databaseQuery = "SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE {fn UCASE(PROCESS_NAME)} = @ProcessName" + 
                                                                                " AND PROCESS_ID != @ProcessId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessName", DbType.String, processIdentity.Name.ToUpper(CultureInfo.InvariantCulture));

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						nameExists = true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return nameExists;
		}

		/// <summary>
		/// Checks if a PSTAGPROC Map alredy exists with the given id and version passed
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <returns>
		/// Boolean value indicating if the Map exists
		/// </returns>
		public bool ProcessMapVersionExists(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			bool versionExists = false;

			try
			{
				string databaseQuery = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				databaseQuery = "SELECT PROCESS_ID FROM BUSINESS_PROCESS" +
							"\tWHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The version is compared exactly, so an unset version of 0 only matches a row
				// stored with version 0.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						versionExists = true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return versionExists;
		}

		/// <summary>
		/// Check whether the given PSTAGPROC Map is used as exception map.
		/// </summary>
		/// <param name="processIdentity">
		/// The PSTAGPROC Map identity.
		/// </param>
		/// <returns>
		/// Boolean value indicating whether the Map is used as exception map or not.
		/// </returns>
		public bool IsMapUsedAsExceptionMap(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			bool isUsedAsExceptionMap = false;

			try
			{
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.StandardDatabase);
				// The first check looks for another map that names this map as its exception map.
				// Rows where a map points at itself are excluded.
				string databaseQuery = "SELECT EXCEPTION_PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION WHERE " +
                                "\r\n                                EXCEPTION_PROCESS_ID = @ProcessId AND NOT EXCEPTION_PROCESS_ID = PROCESS_ID";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						isUsedAsExceptionMap = true;
					}
					//Artf478987 - Check if the incoming PSTAGPROC Map is being used as a process type 'Exception Process' - PSTAGPROC Map
					else
					{
						// The second check runs only when the first finds nothing, and looks for
						// the map in the EXCEPTION table.
						databaseQuery = "SELECT PROCESS_ID FROM EXCEPTION WHERE PROCESS_ID = @ProcessId";
						databaseCommand = databaseAccessor.GetSqlStringCommand(databaseQuery);
						databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

						using (DatabaseReader dr = databaseAccessor.ExecuteReader(databaseCommand))
						{
							if (dr.Read())
							{
								isUsedAsExceptionMap = true;
							}
						}
					}

				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}

			return isUsedAsExceptionMap;
		}
		/// <summary>
		/// Checks whether the Released PSTAGPROC Map is latest.
		/// </summary>
		/// <param name="processIdentity">
		/// PSTAGPROC Map Identity
		/// </param>
		/// <returns>
		/// Boolean value indicating if the Map is latest Released one.
		/// </returns>
		public bool IsReleasedMapLatest(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			bool isLatest = false;

			try
			{
				//Get the Latest Released Process Version
				double releasedVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false).LatestVersion;

				//Get the Latest Development Process Version
				double nonReleasedVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Development, false).LatestVersion;

				// The released map counts as latest only when its version equals the newest
				// development version. Released 2.0 with development 3.0 gives false. A
				// UserException from either lookup, such as ProcessDoesNotExist, propagates
				// instead of returning false.
				if (releasedVersion == nonReleasedVersion)
				{
					isLatest = true;
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}
			catch (UserException)
			{
				throw;
			}

			return isLatest;
		}
		#endregion
	}
}
