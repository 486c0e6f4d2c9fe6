/*
 * Removes the stored definition of one process version from the main database, together with the
 * rows in related tables that hang off the process id. Outside a solution rollback, every version
 * up to and including the given one is removed. DeleteProcessDefinition drives the work: it reads
 * the current latest live version, then issues one DELETE per table through a single
 * DatabaseAccessor, taking the version filter for most of them from
 * AppendVersionBasedOnSolutionRollback. Some steps run only when the given version is the latest
 * live or latest release version, or when a rollback leaves no other version;
 * DeleteProcessMapRoles does the role cleanup for the latest release version. Database failures
 * surface as system exceptions built with ErrorCode.SqlException.
 */
#region Using Directives



using System;

using System.Collections.Generic;

using System.Data;

using System.Data.Common;

using System.Diagnostics.CodeAnalysis;



using DalsaTix.Common;

using DalsaTix.Common.Constants;

using DalsaTix.Common.Database;

using DalsaTix.Common.ErrorHandling;


using DalsaTix.Common.Utilities;




using DalsaTix.Core.Model.Enumerations;


using DalsaTix.Core.Model.Factories;


using DalsaTix.Core.Model.Interfaces;

using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Core.Model.Processes;



using DalsaTix.Core.Model.Security;


using DalsaTix.Core.Model.SourceControl;

using DalsaTix.Core.Model.Tags;

using DalsaTix.Core.Model.Users;




using Agility.Common.Validation;



using DalsaTix.Core.Model.BusinessRules;




using DalsaTix.Integration.Model;

using Microsoft.Data.SqlClient;


using SC = DalsaTix.Core.Model.SourceControl;



#endregion



namespace DalsaTix.Repository.SqlCommon

{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]

    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository

    {

        #region DeleteMethods



        /// <summary>

        /// Delete a Process

        /// </summary>

        /// <param name="processIdentity">Process that need to delete</param>

        /// <param name="latestReleaseVersion">Get Latest Release version for Process</param>

        /// <param name="isSolutionRollback">flag to check solution rollback</param>

        /// <param name="tags">takes tags table</param>

        private void DeleteProcessDefinition(ProcessIdentity processIdentity, double latestReleaseVersion, bool isSolutionRollback, TagIdentityCollection tags)

        {

            // Both checks run before the try block, so a null identity or an empty Id fails with
            // the validator's own exception rather than with the SQL-wrapped system exception
            // raised in the catch below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The Id is converted to bytes for every @ProcessId parameter that follows, so it must
            // be a non-empty string here; a failure is reported under the parameter name
            // "processId".
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);



            // Only DbException is caught and wrapped; exceptions of any other type thrown by the
            // helper calls and repositories below propagate unchanged.
            try

            {

                // Stays false outside a rollback; every condition that reads it also tests
                // isSolutionRollback, so this default never decides anything on the non-rollback
                // path.
                bool hasMultipleVersions = false;

                if (isSolutionRollback)

                {

                    // During a rollback this tells whether other versions of the process exist,
                    // which decides whether the process-wide cleanup further down (skill levels,
                    // event-process mappings, export connector mappings, skins) runs.
                    hasMultipleVersions = DoesMultipleVersionsExist(processIdentity);

                }



                // One accessor serves every statement in this method, and each DELETE is executed
                // on its own, so statements that completed before a failure are not undone by this
                // method. currentLatestVersion is read once, before any row is deleted, and the
                // later comparisons use that value as it stood when the method began.
                DatabaseAccessor dccmd = new DatabaseAccessor(this.MainDBConnectionString);

                //Get Map Latest Version Id

                double currentLatestVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Live).LatestVersion;



                // Each block below follows the same four steps: build the text, append the version
                // filter, bind @ProcessId as binary and @Version as double, then execute.
                string sqlString = "Delete from BUSINESS_PROCESS where PROCESS_ID = @ProcessId";

                // Worked example: with Version 3.0 and no rollback, the text ends "where
                // PROCESS_ID = @ProcessId AND VERSION <= @Version", which removes rows for 1.0,
                // 2.0 and 3.0. In a rollback it ends "AND VERSION = @Version", and only the 3.0
                // rows go.
                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                DatabaseCommand cmdbp = dccmd.GetSqlStringCommand(sqlString);

                // The string Id is converted to bytes because PROCESS_ID is bound as
                // DbType.Binary; the conversion is repeated for every statement rather than kept
                // in a variable.
                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // The appended filter always refers to @Version, so every statement that goes
                // through the helper must bind this parameter or it will fail at execution.
                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BUSINESS_PROCESS_STATS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BP_NODE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BP_NODE_STATS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACTIVITY where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACTIVITY_VARIABLE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BUSINESS_PROCESS_OUTPUT where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                // VARIABLE, XML_EXPRESSION, VARIABLE_MEMBERS, ACCESS_TOKEN, ENTITY,
                // UI_LOCALISATION and DATA_MODEL are matched on OWNER_ID, with the process id as
                // the owner value. The version filter is appended in the same way as for the
                // PROCESS_ID tables.
                sqlString = "Delete from VARIABLE where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from XML_EXPRESSION where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from XML_ACTIVITY_DETAILS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from VARIABLE_MEMBERS where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from DESTINATION where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from DEPENDANT where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACCESS_TOKEN where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from DECISION where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BUSINESS_PROCESS_EXCEPTION where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from EMBEDDED_PROCESS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACTIVITY_RESOURCE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACTIVITY_PREVIOUS_RESOURCE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                // Only the identity is passed, not isSolutionRollback, so any version choice made
                // there comes from the identity alone.
                this.DeleteProcessActivityInfo(processIdentity);



                // For Code security, Delete the mapping of Roles and activities

                if (processIdentity.Version == latestReleaseVersion)

                {

                    // Runs only when this exact version equals latestReleaseVersion, compared as
                    // doubles with ==, and in rollback and non-rollback alike.
                    // DeleteProcessMapRoles removes the role rows of the process without a version
                    // filter.
                    this.DeleteProcessMapRoles(processIdentity);

                }



                // The milestone and escalation tables that follow use the same helper-driven
                // filter, so outside a rollback they lose every version up to this one.
                sqlString = "Delete from BUSINESS_PROCESS_MILESTONES where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BP_ESCALATIONS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ACTIVITY_DUEDATE_ESCALATIONS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from MILESTONES_ESCALATIONS where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from ENTITY where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from BUSINESS_PROCESS_EVENT where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                // Notes are deleted for every version of the process, with no version filter and
                // no @Version parameter. This happens only when the version being deleted equals
                // the latest live version read at the start; deleting an older version keeps the
                // notes.
                if (processIdentity.Version == currentLatestVersion)

                {

                    sqlString = "Delete from BUSINESS_PROCESS_NOTE where PROCESS_ID = @ProcessId";

                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);

                }



                // DA_RULE and NODE_BRANCHING_RULES are cleared by version like the earlier tables,
                // whatever the outcome of the note check above.
                sqlString = "Delete from DA_RULE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from NODE_BRANCHING_RULES where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);





                sqlString = "Delete from BP_NODE_ORIGIN_STATE where PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                // Delete related events process mapping

                if ((isSolutionRollback && !hasMultipleVersions) || (!isSolutionRollback && processIdentity.Version == latestReleaseVersion))

                {

                    // Delete the skill level and skill process ratio entries of the process

                    sqlString = "Delete from RES_PROCESS_SKILL_LEVEL where PROCESS_ID = @ProcessId";

                    // The enclosing condition holds either in a rollback where no other version
                    // remains, or outside a rollback when deleting the latest release version. For
                    // example, outside a rollback with Version 2.0 and latestReleaseVersion 3.0
                    // this block is skipped, while Version 3.0 enters it. Rows here are removed
                    // for the whole process, with no version filter.
                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);



                    sqlString = "Delete from SKILL_LEVEL_PROCESS_RATIO where PROCESS_ID = @ProcessId";

                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);



                    // EP Data must be deleted before ENP due to foreign key constraints

                    sqlString = "DELETE FROM EVENT_PROCESS_DATA WHERE MAPPED_EVENT_PROCESS_ID IN (SELECT ID FROM EVENT_PROCESS_NODE "

                                + " WHERE PROCESS_ID = @ProcessId)";

                    // The subquery finds the EVENT_PROCESS_NODE ids for the process, so this
                    // statement has to run while those node rows still exist. If the order were
                    // swapped, it would match no ids and the data rows would stay.
                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);



                    sqlString = "DELETE FROM EVENT_PROCESS_NODE WHERE PROCESS_ID = @ProcessId";

                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);

                }



                // This table keeps its version in CASE_DEF_VERSION rather than VERSION, so the
                // helper cannot be used, and the same inclusive-or-exact choice is written out
                // here by hand.
                sqlString = "Delete from CASE_DEF_COMP_RUNTIME where CASE_DEF_PROCESS_ID = @ProcessId";

                if (!isSolutionRollback)

                {

                    sqlString += " and CASE_DEF_VERSION <= @Version";

                }

                else

                {

                    sqlString += " and CASE_DEF_VERSION = @Version";

                }

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "DELETE FROM PROCESS_REFERENCE WHERE PROCESS_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                sqlString = "Delete from UI_LOCALISATION WHERE OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);





                // There are three cases. Outside a rollback on the current latest live version,
                // every TAGGED_ITEM row for the process goes. In a rollback, removal is handed to
                // the tag repository with the supplied tags. Outside a rollback on an older
                // version, tags are left as they are.
                if (!isSolutionRollback && processIdentity.Version == currentLatestVersion)

                {

                    sqlString = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @ProcessId";

                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);

                }

                else if (isSolutionRollback)

                {

                    // The tags argument is read only here, so outside a rollback its value has no
                    // effect on this method.
                    RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, processIdentity.Id);

                }

                sqlString = "Delete from DATA_MODEL where OWNER_ID = @ProcessId";

                sqlString = AppendVersionBasedOnSolutionRollback(sqlString, isSolutionRollback);

                cmdbp = dccmd.GetSqlStringCommand(sqlString);

                dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dccmd.AddInParameter(cmdbp, "@Version", DbType.Double, processIdentity.Version);

                dccmd.ExecuteNonQuery(cmdbp);



                // This is the same condition as the event-process block. It is evaluated again
                // after the tag and data-model deletes, and hasMultipleVersions has not changed
                // since it was computed at the start.
                if ((isSolutionRollback && !hasMultipleVersions) || (!isSolutionRollback && processIdentity.Version == latestReleaseVersion))

                {

                    sqlString = "DELETE FROM EXPORT_CONNECTOR_MAPPING WHERE PROCESS_ID = @ProcessId";

                    cmdbp = dccmd.GetSqlStringCommand(sqlString);

                    dccmd.AddInParameter(cmdbp, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    dccmd.ExecuteNonQuery(cmdbp);



                    //Delete associated skins for Process when last version of process is Deleted

                    var processTemplate = new ProcessTemplate();

                    // Only Id and ProcessSummary.Identity.Version are filled in, and this template
                    // is all DeleteAssociatedSkinsForTemplate is given about the process. Setting
                    // the version relies on Identity being non-null right after ProcessSummary is
                    // constructed.
                    processTemplate.Id = processIdentity.Id;

                    processTemplate.ProcessSummary = new ProcessSummary();

                    processTemplate.ProcessSummary.Identity.Version = processIdentity.Version;

                    this.DeleteAssociatedSkinsForTemplate(processTemplate);

                }


                // Test-plan and source-control removal are keyed to currentLatestVersion, not
                // latestReleaseVersion. The test plan is deleted in both rollback and non-rollback
                // runs, with false passed as the second argument.
                if (processIdentity.Version == currentLatestVersion)
                {
                    //Delete Test plan
                    new ProcessTestCommonRepository().DeleteTestPlan(processIdentity, false);

                    if (!isSolutionRollback)
                    {
                        // Outside a rollback the source control item is removed using an identity
                        // that carries only the process Id; no version is set on it.
                        SourceControlItemIdentity sourceControlIdentity = new SourceControlItemIdentity();
                        sourceControlIdentity.Id = processIdentity.Id;
                        RepositoryFactory.CreateSourceControlRepository().DeleteItemFromSourceControl(sourceControlIdentity);
                    }

                }


            }

            catch (DbException dbe)

            {

                // Database failures become a system exception with ErrorCode.SqlException, with
                // the original DbException passed along. DeleteProcessMapRoles wraps its own
                // DbExceptions before they reach this point.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, dbe);

            }

        }



        /// <summary>

        /// Used to append version in SQL string based on the solution rollback

        /// </summary>

        /// <param name="sqlString">SQL statement to extend</param>

        /// <param name="isSolutionRollback">flag to check solution rollback</param>

        /// <returns>SQL statement with the version condition</returns>

        private string AppendVersionBasedOnSolutionRollback(string sqlString, bool isSolutionRollback)

        {

            // Outside a rollback the filter is inclusive, so deleting version 2.0 also removes the
            // 1.0 and 1.5 rows; a rollback removes only the row matching that single version. The
            // appended text starts with AND, so the caller's string must already end in a WHERE
            // condition and must bind @Version.
            if (!isSolutionRollback)

            {

                sqlString += " AND VERSION <= @Version";

            }

            else

            {

                sqlString += " AND VERSION = @Version";

            }

            return sqlString;

        }



        /// <summary>

        /// Deletes the Roles activities of a Process

        /// </summary>

        /// <param name="processIdentity">Process Identity</param>

        private void DeleteProcessMapRoles(ProcessIdentity processIdentity)

        {

            try

            {

                // Get the roles for which code should be deleted.



                List<string> roles = new List<string>();



                // The query has no version filter, so role ids are collected across every version
                // of the process.
                string roleSql = "SELECT ROLE_ID  FROM BUSINESS_PROCESS_ROLES WHERE PROCESS_ID = @ProcessId";



                var dc = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand rolecmd = dc.GetSqlStringCommand(roleSql);

                dc.AddInParameter(rolecmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));



                // The reader is fully drained into the roles list and disposed before any DELETE
                // runs. As a result, no delete executes while this reader is open, and the ids
                // remain available after their source rows in BUSINESS_PROCESS_ROLES are removed
                // below.
                using (DatabaseReader rolesReader = dc.ExecuteReader(rolecmd))

                {

                    while (rolesReader.Read())

                    {

                        // ROLE_ID is read as a byte array and converted to its string form;
                        // ConvertStringToByte turns it back into bytes for @RoleId below.
                        string roleId = BinaryConverter.ConvertByteToString((byte[])rolesReader.GetColumnValue(0));

                        roles.Add(roleId);

                    }

                }



                // With no roles the loop is skipped and only the BUSINESS_PROCESS_ROLES delete
                // runs. A role id listed twice is deleted twice, and the second pass matches no
                // rows.
                foreach (string r in roles)

                {

                    // For each role, its GROUP_MEMBERS rows are removed before its AW_RESOURCE
                    // row.
                    const string roleActivitySql = "DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @RoleId";

                    rolecmd = dc.GetSqlStringCommand(roleActivitySql);

                    dc.AddInParameter(rolecmd, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(r));

                    dc.ExecuteNonQuery(rolecmd);



                    // Remove the role from AW_RESOURCE

                    const string roleActivitySql2 = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID = @RoleId AND RESOURCE_TYPE = 6";

                    // The RESOURCE_TYPE = 6 condition limits this delete to resource rows of that
                    // type; other rows with the same id are kept.
                    rolecmd = dc.GetSqlStringCommand(roleActivitySql2);

                    dc.AddInParameter(rolecmd, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(r));

                    dc.ExecuteNonQuery(rolecmd);

                }



                // Delete Roles for Process Code security

                string processRoleSql = "Delete from BUSINESS_PROCESS_ROLES where PROCESS_ID  = @ProcessId";

                // This has to follow the read above, because that table is the only source of the
                // role ids. It has no version filter either, so roles for every version of the
                // process are dropped.
                rolecmd = dc.GetSqlStringCommand(processRoleSql);

                dc.AddInParameter(rolecmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                dc.ExecuteNonQuery(rolecmd);

            }

            catch (DbException dbe)

            {

                // This is the same wrapping as in DeleteProcessDefinition: the DbException becomes
                // a system exception with ErrorCode.SqlException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlException, dbe);

            }

        }



        #endregion

    }

}
