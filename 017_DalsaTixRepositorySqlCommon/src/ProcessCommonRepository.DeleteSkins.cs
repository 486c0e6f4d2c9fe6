/*
 * Deletes skin data and its dependent rows from the application database using parameterised SQL
 * statements, as part of the process repository. DeleteSkin removes one skin. It removes either
 * one exact version, on a solution rollback, or that version and every earlier one, after checking
 * the requested version against the latest stored version and whether the skin is in use.
 * DeleteSkins and DeleteAssociatedSkinsForTemplate remove all versions of each skin linked to a
 * process template, and the latter also resets the template's skinning flags. The other three
 * methods delete PROCESS_REFERENCE rows by reference type, or cached map data for one process
 * version.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region References

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model.Common;
	using DalsaTix.Core.Model.Constants;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.Tags;
	using DalsaTix.Core.Model.Variables;

	using BusinessProcess = DalsaTix.Core.Model.Processes.Process;
	using BusinessProcessSummary = DalsaTix.Core.Model.Processes.ProcessSummary;
	using IProcessRepository = DalsaTix.Core.Model.Interfaces.Repository.IProcessRepository;
	using Core.Model.Activities;

    #endregion

    /// <summary>
    /// Repository to deal with the business methods and the DB.
    /// It implements the IProcessRepository interface.
    /// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        #region Methods

        #region IProcessRepository Members        

        /// <summary>
        /// This method will be used to delete the Skin in a Process.
        /// </summary>
        public void DeleteSkin(SkinIdentity skin, bool isSolutionRollback, TagIdentityCollection tags = null)
        {
            string commandText = string.Empty;
            // Both checks run before any database access, so a null skin, or one whose Id is null
            // or empty, is rejected without any table being touched.
            ArgumentValidator.ValidateForNotNull("skin", skin);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinid", skin.Id);

            try
            {
                // The latest stored version drives three later decisions: whether the in-use check
                // runs, which version replaces a requested version of 0, and the upper bound a
                // requested version may not exceed.
                double latestVersion = this.GetLatestVersionForSkin(skin);
                // The in-use check is skipped only when the version lies strictly between 0 and
                // the whole part of the latest version. With latest 3.2 (floor 3), version 2 skips
                // it, while versions 0, 3 and 3.1 all run it.
                if (!(skin.Version > 0) || !(skin.Version < Math.Floor(latestVersion)))
                {
                    // The in-use lookup takes only the id, not the version, and a positive result
                    // stops the method before any row is deleted.
                    if (this.IsSkinInUse(skin.Id))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SkinInUse, null);
                    }
                }

                // A version of 0 means "latest". It is written back into the caller's skin object,
                // so every delete below filters on the latest version, and the later equality
                // tests against latestVersion hold.
                if (skin.Version == 0)
                {
                    skin.Version = latestVersion;
                }
                else if(skin.Version > latestVersion)
                {
                    // A version newer than anything stored is refused. With latest 2.0, a request
                    // for 2.5 throws here before any delete runs.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DraftVersionNotAvailable, null);
                }

                // One accessor serves every statement in this method. Each statement gets a fresh
                // command from GetSqlStringCommand, so parameters from one delete never carry over
                // to the next. This method opens no transaction of its own.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Application);

                #region -- Delete Escalation --

                // This flag picks the filter used by every versioned delete below. On a rollback,
                // "=" removes only the given version. Otherwise, "<=" removes that version and all
                // earlier ones, so version 3 also clears rows for versions 1, 2 and 2.5.
                if (isSolutionRollback)
                {
                    commandText = "DELETE FROM ACTIVITY_PREVIOUS_RESOURCE WHERE PROCESS_ID=@SkinId AND VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM ACTIVITY_PREVIOUS_RESOURCE WHERE PROCESS_ID=@SkinId AND VERSION <= @Version";
                }

                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                // The string id is converted to bytes because the id columns are bound as binary
                // values. The same conversion is repeated for every statement.
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                // The version is bound as Decimal, so fractional versions such as 2.5 compare
                // exactly against the VERSION column.
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);

                if (isSolutionRollback)
                {
                    // The skin id is matched against PROCESS_ID in the activity-related tables, so
                    // rows written there for the skin are found by its own id.
                    commandText = "DELETE FROM DYN_RES_ACTIVITY_VARIABLE WHERE PROCESS_ID=@SkinId AND VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM DYN_RES_ACTIVITY_VARIABLE WHERE PROCESS_ID=@SkinId AND VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);

                if (isSolutionRollback)
                {
                    // Escalation rows for the skin are removed with the same version filter as the
                    // statements above.
                    commandText = "DELETE FROM BP_ESCALATIONS WHERE PROCESS_ID=@SkinId AND VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM BP_ESCALATIONS WHERE PROCESS_ID=@SkinId AND VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);

                if (isSolutionRollback)
                {
                    // Due-date escalations follow the same exact-or-up-to rule chosen by the
                    // rollback flag.
                    commandText = "DELETE FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID=@SkinId AND VERSION=@Version";
                }
                else
                {
                    commandText = "DELETE FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID=@SkinId AND VERSION<=@Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region -- Delete Activity Resource --
                if (isSolutionRollback)
                {
                    // Activity resource assignments for the chosen versions are removed next.
                    commandText = "DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID=@SkinId AND VERSION=@Version";
                }
                else
                {
                    commandText = "DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID=@SkinId AND VERSION<=@Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region -- Delete Node Skin --
                if (isSolutionRollback)
                {
                    // NODE_SKIN and PROCESS_SKIN key the skin by SKIN_ID rather than PROCESS_ID,
                    // but the value bound is the same binary id.
                    commandText = "DELETE FROM NODE_SKIN WHERE SKIN_ID=@SkinId AND VERSION=@Version";
                }
                else
                {
                    commandText = "DELETE FROM NODE_SKIN WHERE SKIN_ID=@SkinId AND VERSION<=@Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region -- Delete Activity Info --
                if (isSolutionRollback)
                {
                    // Activity definitions are removed after the escalation, resource and node
                    // rows that share the same id and versions.
                    commandText = "DELETE FROM ACTIVITY_INFO WHERE PROCESS_ID=@SkinId AND VERSION=@Version";
                }
                else
                {
                    commandText = "DELETE FROM ACTIVITY_INFO WHERE PROCESS_ID=@SkinId AND VERSION<=@Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);

                #endregion

                #region -- Delete process skin rule Variable --
                if (isSolutionRollback)
                {
                    // This table stores the skin's version in SKIN_VERSION, so the filter uses
                    // that column instead of VERSION.
                    commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE SKIN_ID=@SkinId AND SKIN_VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE SKIN_ID=@SkinId AND SKIN_VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region -- Delete variable --
                if (isSolutionRollback)
                {
                    // Variables are keyed by OWNER_ID, which holds the skin id for variables owned
                    // by the skin.
                    commandText = "DELETE FROM VARIABLE WHERE OWNER_ID = @SkinId AND VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM VARIABLE WHERE OWNER_ID = @SkinId AND VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region -- Delete Skin --
                if (isSolutionRollback)
                {
                    // The skin row itself is removed only after all the dependent rows above have
                    // been deleted.
                    commandText = "DELETE FROM PROCESS_SKIN WHERE SKIN_ID=@SkinId AND VERSION = @Version";
                }
                else
                {
                    commandText = "DELETE FROM PROCESS_SKIN WHERE SKIN_ID=@SkinId AND VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);

                #endregion

                #region Delete Process Skin Assembly

                // Assembly rows carry no version filter, so they are removed for every version,
                // and only outside a rollback.
                if (!isSolutionRollback)
                {
                    commandText = "DELETE FROM PROCESS_SKIN_ASSEMBLY WHERE PROCESS_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                }
                #endregion Delete Process Skin Assembly

                #region -- Delete UILOCALISATION --
                if (isSolutionRollback)
                {
                    // The parameter is named @ProcessId but carries the skin id. Here the version
                    // is bound as Double instead of Decimal.
                    commandText = "Delete from UI_LOCALISATION WHERE OWNER_ID = @ProcessId and VERSION = @Version";
                }
                else
                {
                    commandText = "Delete from UI_LOCALISATION WHERE OWNER_ID = @ProcessId and VERSION <= @Version";
                }

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Double, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion

                #region ====== Delete Skill Level Process Ratios ======

                // Skill-level data has no version filter, so it is removed only when the deleted
                // version is the latest one. This includes a requested 0 that was replaced by the
                // latest version above, and it applies whether or not this is a rollback.
                if (skin.Version == latestVersion)
                {
                    commandText = "DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE PROCESS_ID =@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    // This is the second table of skill-level ratios, cleared under the same
                    // latest-version condition as the previous statement.
                    commandText = "DELETE FROM SKILL_LEVEL_PROCESS_RATIO WHERE PROCESS_ID =@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                }

                #endregion

                #region ====== Deletes Tags ====== 
                // Tags are removed for the whole id only when this is not a rollback and the
                // latest version is being deleted. Deleting an older version therefore keeps the
                // skin's tags.
                if (!isSolutionRollback && skin.Version == latestVersion)
                {
                    commandText = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @ProcessId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                }
                #endregion

                #region ====== PROCESS REFERENCE ========
                commandText = "DELETE FROM PROCESS_REFERENCE WHERE PROCESS_ID = @SkinId";
                // The version clause is appended by AppendVersionBasedOnSolutionRollback from the
                // same rollback flag, instead of being written out inline as in the blocks above.
                commandText = AppendVersionBasedOnSolutionRollback(commandText, isSolutionRollback);

                sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                // @Version is bound here for the clause appended above, as Double like the
                // UI_LOCALISATION delete.
                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Double, skin.Version);
                dbAccessor.ExecuteNonQuery(sqlCommand);
                #endregion
            }
            catch (DbException dbException)
            {
                // Database failures from any of the statements above are rethrown as a system
                // exception carrying ErrorCode.DBException, with the original exception attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, dbException);
            }
        }

        /// <summary>
        /// This method deletes all skins under a process
        /// </summary>
        public void DeleteSkins(ProcessTemplate processTemplate)
        {
            // The template must be non-null. Its skin ids come from GetSkinIds rather than from
            // any argument field.
            ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

            try
            {
                // A single accessor is created once and reused across every skin in the loop.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Application);

                //skinIdList is list of skinIDs associated with this process.
                List<string> skinIdList = GetSkinIds(processTemplate);

                // Each listed skin goes through the same fixed series of deletes. An empty list
                // runs no statement at all. Unlike DeleteSkin, there is no in-use check and no
                // version filter, so every version of each skin is removed.
                foreach (string skinId in skinIdList)
                {
                    //Delete from Escalation
                    string commandText = "DELETE FROM BP_ESCALATIONS WHERE PROCESS_ID=@SkinId";

                    // Each command is built anew for every skin, so its @SkinId value always
                    // belongs to the current iteration.
                    DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);


                    //Delete the deadline specs from ACTIVITY_DUEDATE_ESCALATIONS
                    commandText = "DELETE FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);


                    //Delete the resource for the process from ACTIVITY_RESOURCE table
                    commandText = "DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    //Delete from Node Skin
                    commandText = "DELETE FROM NODE_SKIN WHERE SKIN_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    //Delete from Activity Info
                    commandText = "DELETE FROM ACTIVITY_INFO WHERE PROCESS_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    //Delete Skin Variable
                    commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE SKIN_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    //Delete Variable
                    commandText = "DELETE FROM VARIABLE WHERE OWNER_ID=@SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    //Delete Skin
                    commandText = "DELETE FROM PROCESS_SKIN WHERE SKIN_ID=@SkinId";

                    // The PROCESS_SKIN row is removed after the escalation, resource, node,
                    // activity and variable rows for the same id.
                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    #region ====== Deletes the resource ratios ======

                    // Resource ratios are cleared for the skin id with no version condition,
                    // unlike DeleteSkin, which does so only for the latest version.
                    commandText = "DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE PROCESS_ID =@SkinID";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    commandText = "DELETE FROM SKILL_LEVEL_PROCESS_RATIO WHERE PROCESS_ID =@SkinID";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                    #endregion

                    #region ------ Delete UILOCALISATION ------
                    // Localisation rows owned by the skin are removed for every version.
                    commandText = "Delete from UI_LOCALISATION WHERE OWNER_ID = @ProcessId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                    #endregion

                    #region ------ Deletes Tags ------

                    // Tags are removed unconditionally here, whereas DeleteSkin does so only for
                    // the latest version outside a rollback.
                    commandText = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @ProcessId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                    #endregion

                    #region ======= Process Reference Skins =======
                    // Process references for the skin are removed last, with no version or
                    // reference-type filter.
                    commandText = "DELETE FROM PROCESS_REFERENCE WHERE PROCESS_ID = @SkinId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                    #endregion    
                }
            }
            catch (DbException dbException)
            {
                // Any DbException raised during the loop stops the remaining skins and is rethrown
                // as a system exception with ErrorCode.DBException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, dbException);
            }
        }

        /// <summary>
        /// This method deletes all process reference that are not found in process skin i.e. Reporting server references.
        /// </summary>
        public void DeleteProcessReferenceForReportingServer()
        {
            try
            {
                // This method takes no arguments and works across every process in the table.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Application);

                // Rows are chosen only by reference type, so matching references of all processes
                // and versions are removed together.
                string commandText = "DELETE FROM PROCESS_REFERENCE WHERE REFERENCE_TYPE = @RefType";
                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                // The enumeration value is cast to short to match the Int16 parameter type bound
                // for REFERENCE_TYPE.
                dbAccessor.AddInParameter(sqlCommand, "@RefType", DbType.Int16, (short)ReferenceType.Variable);
                dbAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, dbException);
            }
        }

        /// <summary>
        /// This method deletes all the associated skins for the process template.
        /// </summary>
        public void DeleteAssociatedSkinsForTemplate(ProcessTemplate processTemplate)
        {
            // Only the template itself is validated here. Its ProcessSummary and Category are
            // dereferenced later without checks when skins exist.
            ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

            string commandText = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Application);
                // Skins are found by their TEMPLATE_PROCESS_ID, which links each skin row to the
                // template passed in.
                commandText = "SELECT SKIN_ID FROM PROCESS_SKIN WHERE TEMPLATE_PROCESS_ID=@ProcessId";
                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                List<string> skinIds = new List<string>();

                // All skin ids are read into memory, and the reader is disposed before any delete
                // runs, so no reader is still open while the following commands execute on the
                // same accessor.
                using (DatabaseReader skinReader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    while (skinReader.Read())
                    {
                        // Column 0 holds the binary SKIN_ID. It is converted back to a string so
                        // it can be rebound as a parameter in the deletes below.
                        skinIds.Add(BinaryConverter.ConvertByteToString((byte[])skinReader.GetColumnValue(0)));
                    }
                }

                // Everything inside this block, including the template-level updates, runs only
                // when at least one skin was found. With no skins, the template's flags and
                // variables are left as they are.
                if (skinIds.Count > 0)
                {
                    // Each skin's dependent rows are removed across all versions, because none of
                    // these statements filters on a version.
                    foreach (string id in skinIds)
                    {
                        //Delete BpEscalations for the skin
                        commandText = "DELETE FROM BP_ESCALATIONS WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete Activity Duedate Escalations for the skin
                        commandText = "DELETE FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete association of child activities
                        //Delete from Activity Info
                        commandText = "DELETE FROM ACTIVITY_INFO WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete Activity Resource for the skin
                        commandText = "DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete Node Skin
                        commandText = "DELETE FROM NODE_SKIN WHERE SKIN_ID=@ProcessId";
                        // The same @ProcessId parameter name is reused here for the skin id
                        // matched against SKIN_ID.
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete Skin Rule Variable for the skin
                        commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE SKIN_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete Variable for the skin
                        commandText = "DELETE FROM VARIABLE WHERE OWNER_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        //Delete skill levels for the skin
                        commandText = "DELETE FROM RES_PROCESS_SKILL_LEVEL WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        commandText = "DELETE FROM SKILL_LEVEL_PROCESS_RATIO WHERE PROCESS_ID=@ProcessId";
                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);

                        #region ------ Delete UILOCALISATION ------
                        commandText = "Delete from UI_LOCALISATION WHERE OWNER_ID = @ProcessId";

                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                        #endregion

                        #region ------ Deletes Tags ------

                        commandText = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @ProcessId";

                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                        #endregion

                        #region ======= Process Reference Skins =======
                        // References are removed by process id only, so all reference types for
                        // the skin go.
                        commandText = "DELETE FROM PROCESS_REFERENCE WHERE PROCESS_ID = @SkinId";

                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                        dbAccessor.AddInParameter(sqlCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                        #endregion
                    }

                    // After its skins are gone, the template version given by its summary is
                    // marked as no longer supporting skinning. The update matches process id,
                    // category and version, so other versions of the template keep their flag.
                    commandText = "UPDATE BUSINESS_PROCESS SET SUPPORTS_SKINNING=0 WHERE PROCESS_ID=@ProcessId AND CATEGORY_ID=@CategoryId " +
                                  " AND VERSION=@Version";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                    // The category id comes from ProcessSummary.Category, which must be non-null
                    // for this update to be built.
                    dbAccessor.AddInParameter(sqlCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.ProcessSummary.Category.Id));
                    dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processTemplate.ProcessSummary.Identity.Version);
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    // Skin rule variables recorded against the template's own process id are
                    // removed for all versions.
                    commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE PROCESS_ID=@ProcessId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    // The template's variables for this version lose their skin-variable marking.
                    // They are set to NULL rather than deleted, so the variables themselves
                    // remain.
                    commandText = "UPDATE VARIABLE SET USE_AS_SKIN_VARIABLE = NULL WHERE OWNER_ID=@ProcessId AND VERSION=@Version";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                    dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processTemplate.ProcessSummary.Identity.Version);
                    dbAccessor.ExecuteNonQuery(sqlCommand);

                    // The skin rows that named this template are removed last, after the per-skin
                    // cleanup and the template updates.
                    commandText = "DELETE FROM PROCESS_SKIN WHERE TEMPLATE_PROCESS_ID=@ProcessId";

                    sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                    dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                    dbAccessor.ExecuteNonQuery(sqlCommand);
                }

                // This branch runs whether or not any skins were found, but only when the template
                // has a summary.
                if (processTemplate.ProcessSummary != null)
                {
                    // Only templates of type NoProcess go on to clean skin rule variables in the
                    // maps associated with them.
                    if (processTemplate.ProcessSummary.ProcessType == ProcessType.NoProcess)
                    {
                        ProcessIdentityCollection processIdentityCollection = null;
                        VariableSummaryCollection variableSummaryCollection = null;

                        VariableCommonRepository variableCommonRepository = new VariableCommonRepository();

                        //Retrieve the skin rule variables.
                        variableSummaryCollection = variableCommonRepository.GetSkinRuleVariables(processTemplate);

                        // The second argument, true, is passed as given to
                        // GetProcessesAssociatedMaps. The result is the set of associated
                        // processes to clean.
                        processIdentityCollection = this.GetProcessesAssociatedMaps(processTemplate.ProcessSummary.Identity, true);

                        // If either lookup returns null, no rows are deleted in this branch.
                        if (processIdentityCollection != null && variableSummaryCollection != null)
                        {
                            //Update the process skin rule variable table.
                            foreach (ProcessIdentity processIdentity in processIdentityCollection)
                            {
                                // One delete runs for every pair of associated process and skin
                                // rule variable. For example, 2 processes and 3 variables give 6
                                // statements.
                                foreach (VariableSummary variableSummary in variableSummaryCollection)
                                {
                                    try
                                    {
                                        commandText = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE VAR_ID=@VarId AND PROCESS_ID=@ProcessId";
                                        sqlCommand = dbAccessor.GetSqlStringCommand(commandText);
                                        // VAR_ID is matched against the variable's display name,
                                        // bound as a string rather than a binary id.
                                        dbAccessor.AddInParameter(sqlCommand, "@VarId", DbType.String, variableSummary.Identity.DisplayName);
                                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                                        dbAccessor.ExecuteNonQuery(sqlCommand);
                                    }
                                    catch (DbException dbException)
                                    {
                                        // A failure on any single pair stops the whole loop. The
                                        // exception is wrapped here and then passes through the
                                        // outer handlers below.
                                        throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, dbException);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database errors from the reads, updates and deletes above are rethrown as a
                // system exception with ErrorCode.DBException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, dbException);
            }
            catch (UserException)
            {
                // User exceptions are rethrown unchanged, and "throw;" keeps their original stack
                // trace instead of wrapping them.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a null ProcessSummary dereferenced earlier, is also
                // rethrown as a system exception with ErrorCode.DBException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, ex);
            }
        }

		/// <summary>
		/// <para>
		/// Deletes cached map data for the given 
		/// Process Identity.
		/// </para>
		/// </summary>		
		/// <param name="processIdentity">Process whose cached data is deleted.</param>
		public void DeleteCachedMapData( ProcessIdentity processIdentity )
		{
			// The identity must be non-null and carry a non-empty id before the delete is built.
			ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "processId", processIdentity.Id );

            try
			{
				// Create Database Accessor.
                DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.Application );
				// Only the cached row for this exact version is removed, so cached data for other
				// versions of the same process remains.
				string sqlQuery = "Delete from CACHED_MAP_DATA where PROCESS_ID = @processId and VERSION = @version";

				DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand( sqlQuery );
				dbAccessor.AddInParameter( sqlCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
                // The version is converted with the invariant culture. If it arrives as text,
                // "1.5" is read as one and a half regardless of the thread's culture settings.
                dbAccessor.AddInParameter( sqlCommand, "@version", DbType.Decimal, Convert.ToDecimal( processIdentity.Version, CultureInfo.InvariantCulture ) );
				dbAccessor.ExecuteNonQuery( sqlCommand );
			}
			catch ( DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DBException, dbException );
			}
			catch(UserException ex)
			{
				// Unlike DeleteAssociatedSkinsForTemplate, this method converts a user exception
				// into a system exception with ErrorCode.DBException instead of rethrowing it as
				// it is.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, ex );
			}
		}

		/// <summary>
		/// <para>
		/// Deletes the digital assistant references for the given 
		/// Process Identity.
		/// </para>
		/// </summary>		
		/// <param name="processIdentity">Process whose digital assistant references are deleted.</param>
		public void DeleteDigitalAssistantProcessReferences( ProcessIdentity processIdentity )
		{
			// The identity must be non-null and have a non-empty id. Its version is not used by
			// the delete.
			ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "processId", processIdentity.Id );

			try
			{
				// Create Database Accessor.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString,DatabaseType.Application);
				// Only references of the digital assistant type are removed, for every version of
				// this process. References of other types stay.
				string sqlQuery = "DELETE FROM PROCESS_REFERENCE WHERE PROCESS_ID = @ProcessId and REFERENCE_TYPE = @ReferenceType";

				DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand( sqlQuery );
				dbAccessor.AddInParameter( sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte( processIdentity.Id ) );
				// The enumeration value is cast to short to match the Int16 REFERENCE_TYPE
				// parameter.
				dbAccessor.AddInParameter( sqlCommand, "@ReferenceType", DbType.Int16, (short)ReferenceType.DigitalAssistant );
				dbAccessor.ExecuteNonQuery( sqlCommand );
			}
			catch ( DbException dbException )
			{
				// Database failures are rethrown as a system exception with ErrorCode.DBException.
				// Other exceptions pass through unchanged.
				throw ExceptionHandler.CreateSystemException( ErrorCode.DBException, dbException );
			}

		}

        #endregion

        #endregion
    }
}
