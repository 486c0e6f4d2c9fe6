/*
 * Reads map (process) data from the main database for one partial piece of the process repository:
 * the create-job variable mappings of a state, the newest version of a process for a status, and a
 * set of yes/no checks that report whether other records point at a process. Every method builds
 * its own DatabaseAccessor from MainDBConnectionString and DatabaseType, converts the text process
 * id to binary with BinaryConverter, runs one or more readers inside using blocks, and turns a
 * DbException into a system exception carrying DatabaseAccessError. GetLatestVersionForMap
 * validates its input and picks one of two version readers; both readers raise user exceptions
 * when no positive version is found. The mapping loader relies on the variableRepository field to
 * fill display names the join could not supply.
 */
#region using directives

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Properties;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model;
using AgilityReferenceType = DalsaTix.Core.Model.Enumerations.ProcessReferenceType;

#endregion using directives

namespace DalsaTix.Repository.SqlCommon
{
  /// <summary>
  /// Class implements methods defined in the <see cref="IProcessRepository"/> interface. 
  /// Implementaiton of these methods are common for all DBMSs. 
  /// </summary>
  public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
  {

    #region private methods
    /// <summary>
    /// Turns each STATE_CREATEJOB_INIT row for the given process id, version and state into a
    /// VariableMapping: column 0 becomes the target variable id, column 1 the source variable id.
    /// The source display name comes from the joined VARIABLE row when one exists; otherwise it is
    /// looked up through variableRepository, first as a case variable and then as a server
    /// variable. When no row matches, the returned collection is empty, not null.
    /// </summary>
    private VariableMappingCollection GetProcessStateCreateJobMappings(ProcessSummary processSummary, string stateName)
    {
      // Only null is rejected; an empty stateName is passed to the query as it is.
      ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
      ArgumentValidator.ValidateForNotNull("stateName", stateName);
      VariableMappingCollection mappings = new VariableMappingCollection();

      try
      {
        // A new accessor is created for each call; nothing is kept between calls.
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
        ProcessIdentity identity = processSummary.Identity;

        // The LEFT OUTER JOIN keeps a mapping row even when no VARIABLE row has the same id, owner
        // (the process id) and version. Column 2 is then DBNull, which sends the row into the
        // fallback lookups below. Tying VARIABLE.VERSION to S.VERSION stops a variable of another
        // version of the same process from supplying the name.
        string sqlStatement = @" SELECT INITIALISATION_VAR_ID, VARIABLE_ID, VARIABLE.DISPLAY_NAME
                                FROM STATE_CREATEJOB_INIT S LEFT OUTER JOIN VARIABLE ON
                                VARIABLE.VAR_ID = VARIABLE_ID AND
                                VARIABLE.OWNER_ID = PROCESS_ID AND
                                VARIABLE.VERSION = S.VERSION 
                                WHERE PROCESS_ID = @ProcessID AND S.VERSION = @Version AND STATE = @State";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        // The process id is held as text on the model but is bound as binary, converted by
        // BinaryConverter.
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
        BinaryConverter.ConvertStringToByte(identity.Id));
        dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, identity.Version);
        dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, stateName);

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          while (dataReader.Read())
          {
            VariableMapping mapping = new VariableMapping();
            // Both ids are trimmed, so leading or trailing spaces stored in the columns do not
            // reach the identities.
            mapping.TargetVariable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
            mapping.SourceVariable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

            // Column 2 is the display name from VARIABLE and is DBNull only when the join found no
            // matching variable.
            if (!dataReader.IsDBNull(2))
            {
              mapping.SourceVariable.Identity.DisplayName =
                Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
            }
            else
            {

              //if the map is being instanced then probably the display name is cached in memory
              //we first try to load the variable display name from the memory
              //for this live instance
              if (processSummary.AssociatedCase != null &&
                  !string.IsNullOrEmpty(processSummary.AssociatedCase.CaseId))
              {
                // The case lookup uses the case id as owner and version 0 for the variable.
                VariableIdentity variableIdentity = new VariableIdentity();
                variableIdentity.Id = mapping.SourceVariable.Identity.Id;
                variableIdentity.OwnerId = processSummary.AssociatedCase.CaseId;
                //This indicates, it is a live instance so why passing the version, 
                //it initiates the 0.0 version so that it gets the live instance.
                variableIdentity.Version = 0;
                // If this returns null or empty text, the block below tries the server-level
                // variable next.
                mapping.SourceVariable.Identity.DisplayName =
                    this.variableRepository.GetVariableDisplayName(variableIdentity);
              }

              //if the display name is not found in the instance then we 
              //look for the display name of there server variable
              if (string.IsNullOrEmpty(mapping.SourceVariable.Identity.DisplayName))
              {
                // Reached both when the case lookup was skipped (no associated case, or an empty
                // case id) and when it found no name.
                VariableIdentity variableIdentity = new VariableIdentity();
                variableIdentity.Id = mapping.SourceVariable.Identity.Id;
                // The server variable is looked up by id under the server's own owner id, whereas
                // the case lookup above uses the case id as owner.
                variableIdentity.OwnerId = GlobalSettings.ServerId;
                variableIdentity.Version = 0;
                // If this lookup also gives no name, the mapping keeps the empty or null name and
                // is still added; no exception is raised.
                mapping.SourceVariable.Identity.DisplayName =
                    this.variableRepository.GetVariableDisplayName(variableIdentity);
              }
            }

            // One mapping is added per row read, so repeated rows in the table give repeated
            // mappings.
            mappings.Add(mapping);
          }
        }
      }
      catch (DbException e)
      {
        // Only DbException is translated here; validation errors and exceptions from
        // variableRepository pass through as they were thrown.
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mappings;
    }


    /// <summary>
    /// Chooses the version reader. With includeVersionInfo true the result carries version, process
    /// name, last modifier name and change date; with false it carries version, settings XML and
    /// process type. Either reader throws a user exception when no version exists for the status.
    /// </summary>
    private ProcessVersion GetLatestVersionForMap(ProcessIdentity identity,
      ProcessStatusType status, bool includeVersionInfo)
    {
      // Neither reader below validates its arguments, so this is where a null identity or an empty
      // id is rejected.
      ArgumentValidator.ValidateForNotNull("processIdentity", identity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", identity.Id);

      ProcessVersion processVersion = new ProcessVersion();

      if (includeVersionInfo)
      {
        processVersion = this.GetLatestVersionDetailsForProcess(identity, status);
      }
      else
      {
        processVersion = this.GetLatestVersionForProcess(identity, status);
      }

      return processVersion;
    }

    /// <summary>
    /// Finds the newest version of the process for the status, together with its name, the name of
    /// the last modifying resource and the change date. Live takes the highest version regardless
    /// of status, Latest the highest among Saved and Released, and any other status the highest
    /// version with exactly that status.
    /// </summary>
    private ProcessVersion GetLatestVersionDetailsForProcess(ProcessIdentity identity, ProcessStatusType status)
    {
      ProcessVersion processVersion = new ProcessVersion();

      try
      {
        //Creating Database Connection
        string sqlStatement = string.Empty;
        DatabaseCommand dbCommand = null;
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
        // Example: with version 1 Released and version 2 Saved, Live returns version 2 and
        // Released returns version 1.
        if (status == ProcessStatusType.Live)
        {
          sqlStatement = @"SELECT BP.VERSION, BP.PROCESS_NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, BP.CHANGE_DATE FROM BUSINESS_PROCESS BP
                            LEFT OUTER JOIN AW_RESOURCE AWR ON BP.LAST_MODIFY_RESOURCE = AWR.RESOURCE_ID
                                WHERE PROCESS_ID = @ProcessID AND 
								VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID)";

          dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));
        }
        else if (status == ProcessStatusType.Latest)
        {
          // Latest here covers Saved and Released only, while GetLatestVersionForProcess also
          // counts AwaitingApproval. With version 1 Released and version 2 AwaitingApproval, this
          // query returns 1 and the other method returns 2.
          sqlStatement = @"SELECT BP.VERSION, BP.PROCESS_NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, BP.CHANGE_DATE FROM BUSINESS_PROCESS BP
                            LEFT OUTER JOIN AW_RESOURCE AWR ON BP.LAST_MODIFY_RESOURCE = AWR.RESOURCE_ID
                                WHERE PROCESS_ID = @ProcessID AND 
								VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH (NOLOCK)  
                                WHERE PROCESS_ID = @ProcessID AND STATUS in (@SavedStatus, @ReleaseStatus))";

          dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));
          // Status values are bound as Int16 from the enum's integer values.
          dbAccessor.AddInParameter(dbCommand, "@SavedStatus", DbType.Int16, (int)ProcessStatusType.Saved);
          dbAccessor.AddInParameter(dbCommand, "@ReleaseStatus", DbType.Int16, (int)ProcessStatusType.Released);
        }
        else
        {
          // Every status other than Live and Latest, including Released and Saved, is matched
          // exactly.
          sqlStatement = @"SELECT BP.VERSION, BP.PROCESS_NAME, AWR.RESOURCE_NAME AS LAST_MODIFY_RESOURCE_NAME, BP.CHANGE_DATE FROM BUSINESS_PROCESS BP
                            LEFT OUTER JOIN AW_RESOURCE AWR ON BP.LAST_MODIFY_RESOURCE = AWR.RESOURCE_ID
                                WHERE PROCESS_ID = @ProcessID AND 
								VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH (NOLOCK)  
                                WHERE PROCESS_ID = @ProcessID AND STATUS = @Status)";

          dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));
          dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (int)status);
        }

        // If more than one row comes back, each row overwrites the fields, so the last row read
        // wins.
        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          while (dataReader.Read())
          {
            processVersion.LatestVersion =
                Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
            processVersion.ProcessName =
                Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            processVersion.LastModifiedByName =
                Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
            processVersion.LastModifiedDate =
                Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
          }
        }

        // When no row was read, LatestVersion keeps the value it had when the ProcessVersion was
        // constructed; a value of 0 or less is treated as no such version. These user exceptions
        // are not DbException, so the catch below lets them through unchanged.
        if (processVersion.LatestVersion <= 0)
        {
          //Process with given status is not available on server
          if (status == ProcessStatusType.Released)
          {
            // Released gets its own error code; every other status, Live and Latest included,
            // reports ProcessNotExits.
            throw ExceptionHandler.CreateUserException(ErrorCode.NoReleasedVersionExist, null);
          }

          throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotExits, null);
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return processVersion;
    }

    /// <summary>
    /// Finds the newest version of the process for the status, together with its settings XML and
    /// process type. It uses the same three status variants as the details reader, except that
    /// Latest also counts AwaitingApproval. Each branch reads only the first row.
    /// </summary>
    private ProcessVersion GetLatestVersionForProcess(ProcessIdentity identity, ProcessStatusType status)
    {
      ProcessVersion processVersion = new ProcessVersion();
      // Starting at 0 makes an empty result fall into the version check near the end of the
      // method.
      processVersion.LatestVersion = 0;

      try
      {
        //Creating Database Connection
        string sqlStatement = string.Empty;
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        // Live ignores status and takes the highest version stored for the process id.
        if (status == ProcessStatusType.Live)
        {
          sqlStatement = @"SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID  =  @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH (NOLOCK) WHERE PROCESS_ID = @ProcessID)";

          DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));

          using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
          {
            if (dataReader.Read())
            {
              object latestVersion = dataReader.GetColumnValue(0);

              // A null value or empty text is skipped before conversion; DBNull.Value.ToString()
              // is empty, so a DBNull version also leaves LatestVersion at 0.
              if (latestVersion != null && latestVersion.ToString().Length > 0)
              {
                processVersion.LatestVersion =
                    Convert.ToDouble(latestVersion, CultureInfo.InvariantCulture);
              }

              // Settings XML and process type keep their default values when their columns are
              // DBNull.
              if (!dataReader.IsDBNull(1))
              {
                processVersion.BusinessProcessSettingsXmlString =
                    Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
              }

              if (!dataReader.IsDBNull(2))
              {
                // The stored number is read as Int16 and cast to ProcessType; C# performs the cast
                // even when no enum member has that value.
                processVersion.ProcessType =
                (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
              }
            }
          }
        }
        else if (status == ProcessStatusType.Latest)
        {
          // Latest counts Saved, Released and AwaitingApproval versions, wider than the Latest
          // query in GetLatestVersionDetailsForProcess.
          sqlStatement = @"SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID  =  @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH (NOLOCK)  
								WHERE PROCESS_ID = @ProcessID AND STATUS in (@SavedStatus, @ReleaseStatus, @AwaitingStatus))";

          DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));
          dbAccessor.AddInParameter(dbCommand, "@SavedStatus", DbType.Int16, (int)ProcessStatusType.Saved);
          dbAccessor.AddInParameter(dbCommand, "@ReleaseStatus", DbType.Int16, (int)ProcessStatusType.Released);
          // AwaitingApproval is bound in the same Int16 form as the other status values.
          dbAccessor.AddInParameter(dbCommand, "@AwaitingStatus", DbType.Int16, (int)ProcessStatusType.AwaitingApproval);

          using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
          {
            if (dataReader.Read())
            {
              object latestVersion = dataReader.GetColumnValue(0);

              if (latestVersion != null && latestVersion.ToString().Length > 0)
              {
                processVersion.LatestVersion =
                    Convert.ToDouble(latestVersion, CultureInfo.InvariantCulture);
              }

              if (!dataReader.IsDBNull(1))
              {
                processVersion.BusinessProcessSettingsXmlString =
                    Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
              }

              if (!dataReader.IsDBNull(2))
              {
                processVersion.ProcessType =
                (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
              }
            }
          }
        }
        else
        {
          // Any other status must match exactly, so Released returns the highest released version
          // only.
          sqlStatement = @"SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID  =  @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH (NOLOCK)  
								WHERE PROCESS_ID = @ProcessID AND STATUS = @Status)";

          DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
          dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
          BinaryConverter.ConvertStringToByte(identity.Id));
          // The requested status itself is bound as its integer value.
          dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (int)status);

          using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
          {
            if (dataReader.Read())
            {
              object latestVersion = dataReader.GetColumnValue(0);

              if (latestVersion != null && latestVersion.ToString().Length > 0)
              {
                processVersion.LatestVersion =
                    Convert.ToDouble(latestVersion, CultureInfo.InvariantCulture);
              }

              if (!dataReader.IsDBNull(1))
              {
                processVersion.BusinessProcessSettingsXmlString =
                    Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
              }

              if (!dataReader.IsDBNull(2))
              {
                processVersion.ProcessType =
                (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
              }
            }
          }
        }

        // Released raises NoReleasedVersionExistForIdentity with the identity's name and id as
        // message arguments; every other status raises ProcessNotExits.
        if (processVersion.LatestVersion <= 0)
        {
          //Process with given status is not available on server
          if (status == ProcessStatusType.Released)
          {
            throw ExceptionHandler.CreateUserException(
            ErrorCode.NoReleasedVersionExistForIdentity, null, new object[]{identity.Name, identity.Id});
          }

          throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotExits, null);
        }


      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return processVersion;
    }


    /// <summary>
    /// Returns true when at least one JOB_CREATION_SCHEDULE row has this process id. Version and
    /// status are not checked, so any schedule for the id counts.
    /// </summary>
    private bool IsMapInvolvedInJobSchedules(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool mapIsInvolvedInSchedules = false;

      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        string sqlStatement = @"SELECT PROCESS_ID FROM JOB_CREATION_SCHEDULE WHERE PROCESS_ID = @ProcessId";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
         BinaryConverter.ConvertStringToByte(processIdentity.Id));

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          // The first Read is enough to prove a reference exists; any further rows are not read.
          if (dataReader.Read())
          {
            mapIsInvolvedInSchedules = true;
          }
        }
      }
      catch (DbException e)
      {
        // Only DbException is translated; the validation errors raised above reach the caller as
        // they are.
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mapIsInvolvedInSchedules;

    }


    /// <summary>
    /// Returns true when PROCESS_REFERENCE holds a row for this process id whose reference type is
    /// GenerativeProcedureContextTranslator. AgilityReferenceType is the alias for
    /// ProcessReferenceType declared in the using directives.
    /// </summary>
    private bool IsMapInvolvedInGenerativeAIProvider(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool mapIsInvolvedWithGenerativeAI = false;
      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        string sqlStatement = @"SELECT PROCESS_ID FROM PROCESS_REFERENCE WHERE 
                                PROCESS_ID = @ProcessId AND REFERENCE_TYPE = @RefType";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
         BinaryConverter.ConvertStringToByte(processIdentity.Id));
        // The enum is cast to Int16 to match the Int16 parameter type; references of any other
        // type are not counted.
        dbAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, (Int16)AgilityReferenceType.GenerativeProcedureContextTranslator);

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          // A single row is enough to return true.
          if (dataReader.Read())
          {
            mapIsInvolvedWithGenerativeAI = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mapIsInvolvedWithGenerativeAI;
    }

    /// <summary>
    /// Returns true when any INTEGRATION_EVENT_ACTION row names this process in SPP_PROCESS_ID; no
    /// version or status filter applies.
    /// </summary>
    private bool IsMapInvolvedInEvents(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool mapIsInvolvedInEvents = false;
      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        string sqlStatement = @"SELECT SPP_PROCESS_ID FROM
		                     INTEGRATION_EVENT_ACTION WHERE SPP_PROCESS_ID = @ProcessId";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
         BinaryConverter.ConvertStringToByte(processIdentity.Id));

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          // Existence is all that matters; the selected value itself is never read.
          if (dataReader.Read())
          {
            mapIsInvolvedInEvents = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mapIsInvolvedInEvents;
    }


    /// <summary>
    /// Returns true when any ENTITY_DEFINITION row names this process in EVENT_PROCESS_ID; no
    /// version or status filter applies.
    /// </summary>
    private bool IsMapInvolvedInEntityDefinitions(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool mapIsInvolvedInDataEntities = false;
      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        string sqlStatement = @"SELECT EVENT_PROCESS_ID FROM
		                     ENTITY_DEFINITION WHERE EVENT_PROCESS_ID = @ProcessId";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
         BinaryConverter.ConvertStringToByte(processIdentity.Id));

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          // The first row found is enough to return true.
          if (dataReader.Read())
          {
            mapIsInvolvedInDataEntities = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mapIsInvolvedInDataEntities;
    }


    /// <summary>
    /// Returns true when BP_ESCALATIONS names this process as EXCEPTION_MAP_ID and BUSINESS_PROCESS
    /// holds a Released row for the same id. The join is on process id alone, so any released
    /// version counts: with version 1 Released and version 2 Saved, the result is true.
    /// </summary>
    private bool IsMapDurationEscalationMap(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool isProcessInvolved = false;

      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        // The comma join with equality conditions in the WHERE clause behaves as an inner join, so
        // an escalation whose map has no Released row produces no result.
        string sqlStatement = @"SELECT BUSINESS_PROCESS.PROCESS_ID FROM BUSINESS_PROCESS, BP_ESCALATIONS WHERE
							BP_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessId
							AND BP_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID
							AND BUSINESS_PROCESS.STATUS = @Status";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
        BinaryConverter.ConvertStringToByte(processIdentity.Id));
        // The Released status is the only one that counts in this check.
        dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, ProcessStatusType.Released);

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          if (dataReader.Read())
          {
            isProcessInvolved = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return isProcessInvolved;
    }

    /// <summary>
    /// Same check as IsMapDurationEscalationMap, but against MILESTONES_ESCALATIONS: true when that
    /// table names this process as EXCEPTION_MAP_ID and some version of the process is Released.
    /// </summary>
    private bool IsMapMileStoneEscalationMap(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool isProcessInvolved = false;

      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        // The comma join acts as an inner join, so a milestone escalation whose map has no
        // Released row is not counted.
        string sqlStatement = @"SELECT BUSINESS_PROCESS.PROCESS_ID FROM BUSINESS_PROCESS, MILESTONES_ESCALATIONS WHERE
							MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessId
							AND MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID
							AND BUSINESS_PROCESS.STATUS = @Status";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
        BinaryConverter.ConvertStringToByte(processIdentity.Id));
        dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, ProcessStatusType.Released);

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          if (dataReader.Read())
          {
            isProcessInvolved = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return isProcessInvolved;
    }


    /// <summary>
    /// Same check as IsMapDurationEscalationMap, but against ACTIVITY_DUEDATE_ESCALATIONS: true
    /// when that table names this process as EXCEPTION_MAP_ID and some version of the process is
    /// Released.
    /// </summary>
    private bool IsMapActivityEscalationMap(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool isProcessInvolved = false;

      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        // The comma join acts as an inner join, so an activity escalation whose map has no
        // Released row is not counted.
        string sqlStatement = @"SELECT BUSINESS_PROCESS.PROCESS_ID FROM BUSINESS_PROCESS, ACTIVITY_DUEDATE_ESCALATIONS WHERE
							ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessId
							AND ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID = BUSINESS_PROCESS.PROCESS_ID
							AND BUSINESS_PROCESS.STATUS = @Status";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
        BinaryConverter.ConvertStringToByte(processIdentity.Id));
        dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, ProcessStatusType.Released);

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          if (dataReader.Read())
          {
            isProcessInvolved = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return isProcessInvolved;
    }


    /// <summary>
    /// Returns true when any BUSINESS_PROCESS_STATE row has this process as ACTION_PROCESS_ID. The
    /// query selects the owning PROCESS_ID, but only whether a row exists is used, and neither
    /// version nor status is filtered.
    /// </summary>
    private bool IsMapInCreateJobStateAction(ProcessIdentity processIdentity)
    {
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
      bool mapIsInvolved = false;

      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

        string sqlStatement = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS_STATE WHERE ACTION_PROCESS_ID = @ProcessId";

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
        dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
        BinaryConverter.ConvertStringToByte(processIdentity.Id));

        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
        {
          // One matching state is enough to return true.
          if (dataReader.Read())
          {
            mapIsInvolved = true;
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
      }

      return mapIsInvolved;
    }

    #endregion private methods
  }
}
