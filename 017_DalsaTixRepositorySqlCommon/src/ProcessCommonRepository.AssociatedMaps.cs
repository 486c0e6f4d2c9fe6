/*
 * Reads process-related data from SQL Server: which maps are associated with a process, its
 * milestone and events, skin-enabled templates, skin locks, and whether a role or state is used by
 * a process or its associated maps. Each method creates its own DatabaseAccessor on
 * MainDBConnectionString. It builds parameterized SQL, converts string ids to binary with
 * BinaryConverter, and maps the rows into model objects. A DbException is rethrown as a system
 * exception with ErrorCode.DatabaseError; other exceptions pass through unchanged.
 * GetExceptionMaps and both GetAssociatedMaps variants hand the caller's collections to
 * GetAllAssociatedMaps, so results collect in objects the caller owns.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Search;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ProcessCommonRepository :BaseRepository, IProcessRepository
	{       
		#region Public Methods

		
		/// <summary>
		/// Adds to mapList every exception process recorded for this process version that is not
		/// already there. For each map it adds, it then calls GetAllAssociatedMaps with the same
		/// mapList and business rule collection, so associations of exception processes go into the
		/// same list.
		/// </summary>
		public void GetExceptionMaps(ProcessIdentity processIdentity, ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("mapList", mapList);
			// The id must be non-empty because it is converted to the binary PROCESS_ID parameter
			// below.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			try
			{
				// Version 0 is treated as "latest released". The resolved version is written back
				// into the caller's processIdentity, so the caller sees the changed Version after
				// this method returns.
				if (processIdentity.Version == 0)
				{
					ProcessVersion procVersion = GetLatestMapVersion(processIdentity, DalsaTix.Core.Model.Enumerations.ProcessStatusType.Released, false);

					processIdentity.Version = procVersion.LatestVersion;
				}

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// Only rows for the exact process version are read. Exceptions recorded on other
				// versions of the same process are not included.
				string commandText = @"SELECT EXCEPTION_PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION WHERE PROCESS_ID = @ProcessId AND  VERSION = @Version";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
				database.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				database.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);

				// Rows are buffered here, and the reader is disposed before the loop below. Only
				// then do the follow-up calls run their own queries.
				ProcessIdentityCollection exceptionProcesses = new ProcessIdentityCollection();

				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					while (rdr.Read())
					{
						ProcessIdentity exceptionProcess = new ProcessIdentity();

						// A NULL EXCEPTION_PROCESS_ID leaves Id unset. The IsNullOrEmpty test
						// below then skips that entry instead of adding it.
						if (!rdr.IsDBNull(0)) exceptionProcess.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));

						exceptionProcesses.Add(exceptionProcess);
					}
				}

				foreach (ProcessIdentity procIdentity in exceptionProcesses)
				{
					// The membership test stops duplicates. For example, if two rows both name
					// process B, or B is already in mapList, B is added and expanded at most once.
					if (mapList.FindProcessIdentity(procIdentity) == null && !string.IsNullOrEmpty(procIdentity.Id))
					{
						mapList.Add(procIdentity);

						// The map is added before it is expanded, so it is already in mapList
						// while its own associations are gathered.
						GetAllAssociatedMaps(procIdentity, true, mapList, businessRuleIdentityCollection);
					}
				}

			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// There will be no filtering of the processes based on permission and all the associated maps are fetched. The filtering for permission will be done by the Caller
		/// </summary>
		public void GetAssociatedMaps(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps, BusinessRuleIdentityCollection businessRuleIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("associatedMaps", associatedMaps);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			try
			{
				// The only difference from GetAssociatedMapsWithCaseProcess is the false passed as
				// the second argument to GetAllAssociatedMaps.
				GetAllAssociatedMaps(processIdentity, false, associatedMaps, businessRuleIdentityCollection);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Same checks and error wrapping as GetAssociatedMaps, but passes true to
		/// GetAllAssociatedMaps. GetExceptionMaps uses the same value when it expands exception
		/// processes.
		/// </summary>
		public void GetAssociatedMapsWithCaseProcess(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps, BusinessRuleIdentityCollection businessRuleIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("associatedMaps", associatedMaps);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			try
			{
				GetAllAssociatedMaps(processIdentity, true, associatedMaps, businessRuleIdentityCollection);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// There will be no filtering of the processes based on permission and all the associated maps are fetched. The filtering for permission will be done by the Caller
		/// </summary>
		public void GetAssociatedCaseDefinitionOfCaseFragment(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("associatedMaps", associatedMaps);


			try
			{
				// Same version-0 resolution as GetExceptionMaps, including writing the latest
				// released version back into the caller's processIdentity.
				if (processIdentity.Version == 0)
				{
					ProcessVersion procVersion = GetLatestMapVersion(processIdentity, DalsaTix.Core.Model.Enumerations.ProcessStatusType.Released, false);

					processIdentity.Version = procVersion.LatestVersion;
				}

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Reads the case process linked to this exact process version.
				string commandText = "SELECT ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);

				database.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				database.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);


				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					while (rdr.Read())
					{
						// A NULL link means the process version has no associated case. The row is
						// skipped, and associatedMaps may stay unchanged.
						if (rdr.IsDBNull(0)) continue;
						ProcessIdentity associatedMap = new ProcessIdentity();
						associatedMap.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));
						// The new identity carries only the Id. Name and Version are not read
						// here.
						associatedMaps.AddUnique(associatedMap);

					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Retrieves the expected finished time of all milestones which is of milestone scope
		/// </summary>
		public MilestoneAssociationCollection GetMilestoneExpectedFinishTime(ProcessIdentity processIdentity)
		{
			// Returns null, not an empty collection, when no row matches or MILESTONE is NULL.
			// Callers must check for null.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			MilestoneAssociationCollection milestoneAssociationList = null;

			try
			{
				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// The version is the highest one for the process, whatever its status. The row
				// must also have MILESTONE_SCOPE = 1. If the highest version has a different
				// scope, nothing is returned, even if older versions match.
				string commandText = @"SELECT MILESTONE FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId
        					AND VERSION =
        					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId) AND MILESTONE_SCOPE = 1";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
				database.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));


				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					// Only the first row is read, so the result holds at most one association.
					if (rdr.Read() && !rdr.IsDBNull(0))
					{

						milestoneAssociationList = new MilestoneAssociationCollection();
						MilestoneAssociation milestoneAssociation = new MilestoneAssociation();
						milestoneAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.manual;
						milestoneAssociation.Identity = new MilestoneIdentity();
						// The milestone name comes from the MILESTONE column. The association's Id
						// and Name are copied from the process, not read from the database.
						milestoneAssociation.Identity.Name = Convert.ToString(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
						milestoneAssociation.Usage = DalsaTix.Core.Model.Enumerations.Usage.Reference;
						milestoneAssociation.Id = processIdentity.Id;
						milestoneAssociation.Name = processIdentity.Name;
						milestoneAssociationList.Add(milestoneAssociation);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return milestoneAssociationList;
		}

		/// <summary>
		/// Retrieves all events for the specified process
		/// </summary>
		/// <param name="processIdentity">The process for which events are to be retrieved</param>
		/// <returns>Returns the list of events</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public ProcessEventCollection GetProcessEvents(ProcessIdentity processIdentity,bool isCase=false)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			ProcessEventCollection processEventCollection = new ProcessEventCollection();
			string sqlCommand_ProcessEvents;
			DatabaseAccessor databaseProcessEvents;
			DatabaseCommand dbCommand_ProcessEvents;

			try
			{
				databaseProcessEvents = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Events are taken from the highest BUSINESS_PROCESS version, whatever its status.
				// Events of earlier versions are ignored.
				sqlCommand_ProcessEvents = @"SELECT EVENT,DESCRIPTION
				               FROM BUSINESS_PROCESS_EVENT 
				               WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";

				dbCommand_ProcessEvents = databaseProcessEvents.GetSqlStringCommand(sqlCommand_ProcessEvents);

				databaseProcessEvents.AddInParameter(dbCommand_ProcessEvents, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader rdrEvents = databaseProcessEvents.ExecuteReader(dbCommand_ProcessEvents))
				{

					while (rdrEvents.Read())
					{
						// Rows with a NULL EVENT are skipped. With no rows, an empty collection is
						// returned, not null.
						if (!rdrEvents.IsDBNull(0))
						{
							ProcessEvent processEvent = new ProcessEvent();
							processEvent.Name = Convert.ToString(rdrEvents.GetColumnValue(0), CultureInfo.InvariantCulture);
							processEvent.Description = Convert.ToString(rdrEvents.GetColumnValue(1), CultureInfo.InvariantCulture);
							// Scope is not stored in the table. It comes from isCase: Case when
							// true, otherwise Process.
							processEvent.Scope = isCase ? (short)DalsaTix.Core.Model.Enumerations.EventScopeType.Case : (short)DalsaTix.Core.Model.Enumerations.EventScopeType.Process; ;
							processEventCollection.Add(processEvent);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return processEventCollection;
		}

		/// <summary>
		/// IsProcessTemplateExists - Checks if template exists
		/// </summary>
		/// <param name="processTemplate">ProcessTemplate</param>
		public bool IsProcessTemplateExists(ProcessTemplate processTemplate)
		{
			ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

			string commandText = string.Empty;
			try
			{

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// True only if the highest version of the template's process has SUPPORTS_SKINNING
				// = 1. If an older version supported skinning but the latest does not, the result
				// is false.
				commandText = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @processid AND SUPPORTS_SKINNING = 1
                                        AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @processid)";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
				database.AddInParameter(sqlCommand, "@processid", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));

				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					// Any returned row means the template exists. The using block disposes the
					// reader on return.
					return rdr.Read();

				}

			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Lists skin-supporting processes at their latest released version, sorted by name. The
		/// filter's category, resource and search text narrow the rows through
		/// SearchTextSqlGenerator.
		/// </summary>
		public ProcessTemplateCollection GetProcessTemplates(ProcessTemplateFilter processTemplateFilter)
		{
			ArgumentValidator.ValidateForNotNull("processTemplateFilter", processTemplateFilter);

			ProcessTemplateCollection processTemplates = new ProcessTemplateCollection();

			try
			{
				if (processTemplateFilter.Category != null)
				{
					BinaryConverter.ConvertStringToByte(processTemplateFilter.Category.Id);
				}

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// The LEFT OUTER JOINs keep processes that have no locking resource or no matching
				// category row. In that case RESOURCE_NAME and CATEGORY_NAME come back NULL.
				string commandText = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.EXPECTED_COST, BP1.TARGET_DURATION_IN_SECONDS, BP1.STRAIGHT_THROUGH, BP1.PROCESS_TYPE, BP1.CATEGORY_ID, BP1.LOCKED_BY, BP1.VERSION, RESOURCE_NAME,BP1.SUPPORTS_SKINNING,BP1.ASSOCIATED_CASE_PROCESS_ID, C.NAME CATEGORY_NAME
                        FROM BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE R ON LOCKED_BY = RESOURCE_ID
                        LEFT OUTER JOIN CATEGORY C ON BP1.CATEGORY_ID = C.CATEGORY_ID ";
				SearchTextFilter occurFilter = new SearchTextFilter();
				occurFilter.CategoryColumn = "BP1.CATEGORY_ID";
				occurFilter.Category = processTemplateFilter.Category;
				occurFilter.Resource = processTemplateFilter.ResourceIdentity;
				occurFilter.SearchColumn = "BP1.PROCESS_NAME";
				occurFilter.SearchText = processTemplateFilter.SearchText;
				SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
				DatabaseParameterCollection parameters;
				// The text appended next starts with AND, so this generated clause has to open the
				// WHERE condition. The generator also returns the parameters its clause refers to.
				commandText += searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(occurFilter, out parameters);
				// The correlated subquery keeps only rows whose version is the highest Released
				// version of the same process, and the status value is written into the SQL as a
				// number. For example, if version 1 is released and version 2 is not, only the
				// version 1 row is returned. VERSION >= 1 then drops any released version below 1.
				commandText += " AND BP1.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP1.PROCESS_ID=BP2.PROCESS_ID AND BP2.STATUS= " + ((short)DalsaTix.Core.Model.Enumerations.ProcessStatusType.Released).ToString() + ") AND BP1.SUPPORTS_SKINNING = 1 AND BP1.VERSION >= 1 ";

				commandText += " ORDER BY BP1.PROCESS_NAME";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
				// Parameters are attached only when the generator produced some. A filter without
				// search criteria runs the command without parameters.
				if (parameters != null && parameters.Count > 0)
				{
					database.AddInParameters(sqlCommand, parameters);
				}
				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					while (rdr.Read())
					{
						ProcessTemplate processTemplate = new ProcessTemplate();
						// Ordinals follow the SELECT list, so any change to that list needs these
						// indexes updated. For example, RESOURCE_NAME is 9 and CATEGORY_NAME is
						// 12.
						processTemplate.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));
						processTemplate.Name = Convert.ToString(rdr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						processTemplate.ProcessSummary = new ProcessSummary();
						processTemplate.ProcessSummary.Identity.Id = processTemplate.Id;
						processTemplate.ProcessSummary.Identity.Name = processTemplate.Name;
						processTemplate.ProcessSummary.ExpectedCost = Convert.ToDouble(rdr.GetColumnValue(2), CultureInfo.InvariantCulture);
						processTemplate.ProcessSummary.ExpectedDuration = Duration.ConvertFromSeconds(Convert.ToInt32(rdr.GetColumnValue(3), CultureInfo.InvariantCulture));

						// A STRAIGHT_THROUGH value of 0 maps to Synchronous false, and any other
						// value maps to true.
						if (Convert.ToInt16(rdr.GetColumnValue(4), CultureInfo.InvariantCulture) == 0)
							processTemplate.ProcessSummary.Synchronous = false;
						else
							processTemplate.ProcessSummary.Synchronous = true;

						processTemplate.ProcessSummary.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)Convert.ToInt16(rdr.GetColumnValue(5), CultureInfo.InvariantCulture);
						processTemplate.ProcessSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(6));
						processTemplate.ProcessSummary.Category.Name = Convert.ToString(rdr.GetColumnValue(12), CultureInfo.InvariantCulture).TrimEnd();

						// When LOCKED_BY is NULL, LockedBy stays unset. Otherwise the lock
						// holder's name comes from the joined RESOURCE_NAME column.
						if (!rdr.IsDBNull(7))
						{
							processTemplate.ProcessSummary.LockedBy = new ResourceIdentity();
							processTemplate.ProcessSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(7));
							processTemplate.ProcessSummary.LockedBy.Name = Convert.ToString(rdr.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
						}

						// LatestVersion is set to true without checking, because the WHERE clause
						// only returns the latest released version.
						processTemplate.ProcessSummary.LatestVersion = true;
						processTemplate.ProcessSummary.Identity.Version = Convert.ToDouble(rdr.GetColumnValue(8), CultureInfo.InvariantCulture);


						// When there is no associated case process, AssociatedCase stays unset.
						if (!rdr.IsDBNull(11))
						{
							processTemplate.ProcessSummary.AssociatedCase = new CaseIdentity();
							processTemplate.ProcessSummary.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(11));
						}
						processTemplates.Add(processTemplate);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return processTemplates;
		}
		/// <summary>
		/// IsSkinLocked - Checks if specified skin is locked
		/// </summary>
		/// <param name="skin">Skin</param>
		/// <returns>A string representing the PersonIdentity of the person who has locked this Skin</returns>
		public string IsSkinLocked(Skin skin)
		{
			// Returns the id of whoever holds the lock on the skin's highest version, or an empty
			// string when it is not locked. Callers test the string rather than a bool.
			ArgumentValidator.ValidateForNotNull("skin", skin);

			string lockedBy = string.Empty;
			try
			{

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// LOCKED_BY IS NOT NULL means any returned row carries a value for the byte-array
				// cast below.
				string commandText = @"SELECT LOCKED_BY FROM PROCESS_SKIN WHERE 
							SKIN_ID = @SkinId AND VERSION = 
							(SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId) 
							AND LOCKED_BY IS NOT NULL ";

				DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
				database.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));

				using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
				{
					if (rdr.Read())
					{
						lockedBy = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));
					}
				}

			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return lockedBy;
		}

		/// <summary>
		/// For a Case process, the role is looked up in each process returned by
		/// GetProcessesAssociatedMaps. For any other type, only the given process is checked. It
		/// returns true at the first ACTIVITY_RESOURCE row that matches process id, version and
		/// resource.
		/// </summary>
		public bool IsRoleInUseAssocProcesses(ProcessIdentity processIdentity, DalsaTix.Core.Model.Enumerations.ProcessType processType, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			bool IsProcessWithRoleFound = false;
			ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
			string commandText = string.Empty;

			try
			{
				if (processType == DalsaTix.Core.Model.Enumerations.ProcessType.Case)
					processIdentityCollection = GetProcessesAssociatedMaps(processIdentity, false);
				else
					processIdentityCollection.Add(processIdentity);

				foreach (ProcessIdentity idn in processIdentityCollection)
				{
					// A new accessor and command are built on each pass. Each query binds the
					// current identity's Id and Version as they are, with no version resolution
					// here.
					DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
					commandText = @"SELECT PROCESS_ID FROM ACTIVITY_RESOURCE WHERE PROCESS_ID = @ProcessID AND VERSION = @Version
							AND RESOURCE_ID = @ResourceID";
					DatabaseCommand shpCommand = database.GetSqlStringCommand(commandText);
					database.AddInParameter(shpCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(idn.Id));
					database.AddInParameter(shpCommand, "@Version", DbType.Decimal, idn.Version);
					database.AddInParameter(shpCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

					using (DatabaseReader sReadr = database.ExecuteReader(shpCommand))
					{
						if (sReadr.Read())
						{
							IsProcessWithRoleFound = true;
							// Returning inside the using block disposes the reader. The remaining
							// processes are not queried.
							return IsProcessWithRoleFound;
						}
					}

				}

			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return IsProcessWithRoleFound;
		}

		/// <summary>
		/// Checks up to three tables for each process that applies: BUSINESS_PROCESS_MILESTONES,
		/// BP_NODE and BP_NODE_ORIGIN_STATE. It stops at the first table that has a row with the
		/// state name. Processes are chosen as in IsRoleInUseAssocProcesses.
		/// </summary>
		public bool IsStateInUseAssocProcesses(ProcessIdentity processIdentity, DalsaTix.Core.Model.Enumerations.ProcessType processType, StateIdentity stateIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("stateIdentity", stateIdentity);

			bool IsProcessWithStateFound = false;
			ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
			string commandText = string.Empty;

			try
			{
				if (processType == DalsaTix.Core.Model.Enumerations.ProcessType.Case)
					processIdentityCollection = GetProcessesAssociatedMaps(processIdentity, false);
				else
					processIdentityCollection.Add(processIdentity);

				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				foreach (ProcessIdentity idn in processIdentityCollection)
				{
					// This lookup has no VERSION condition, so a match on any version of the
					// process counts.
					commandText = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS_MILESTONES 
								WHERE STATE=@State AND PROCESS_ID=@ProcessID";

					DatabaseCommand command = database.GetSqlStringCommand(commandText);
					database.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(idn.Id));
					database.AddInParameter(command, "@State", DbType.String, stateIdentity.Name);

					using (DatabaseReader rdr = database.ExecuteReader(command))
					{
						if (rdr.Read())
						{
							IsProcessWithStateFound = true;
							return IsProcessWithStateFound;
						}
					}

					// Unlike the other two lookups, BP_NODE is limited to the identity's own
					// Version.
					commandText = @"SELECT PROCESS_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND
								STATE=@State";
					// A fresh command is created for each query, so parameters bound for the
					// previous query are not carried over.
					command = database.GetSqlStringCommand(commandText);
					database.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(idn.Id));
					database.AddInParameter(command, "@Version", DbType.Decimal, idn.Version);
					database.AddInParameter(command, "@State", DbType.String, stateIdentity.Name);

					using (DatabaseReader readr = database.ExecuteReader(command))
					{
						if (readr.Read())
						{
							IsProcessWithStateFound = true;
							return IsProcessWithStateFound;
						}
					}

					// Like the milestone lookup, origin states are matched across all versions of
					// the process.
					commandText = @"SELECT PROCESS_ID FROM BP_NODE_ORIGIN_STATE WHERE PROCESS_ID = @ProcessID AND
								STATE=@State";
					command = database.GetSqlStringCommand(commandText);
					database.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(idn.Id));
					database.AddInParameter(command, "@State", DbType.String, stateIdentity.Name);

					using (DatabaseReader readr1 = database.ExecuteReader(command))
					{
						if (readr1.Read())
						{
							IsProcessWithStateFound = true;
							return IsProcessWithStateFound;
						}
					}

				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			// False when the process list is empty or none of the three tables matched for any
			// process.
			return IsProcessWithStateFound;
		}
		#endregion
	}
}
