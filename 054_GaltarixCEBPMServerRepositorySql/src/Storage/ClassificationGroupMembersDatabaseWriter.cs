/*
 * Writes the rows in CAPTURE_CLASSIFICATION_GROUP_MEMBERS that link one classification group
 * version to document group versions. Delete and Insert each build one parameterized statement for
 * the whole collection, then compare the affected row count with the collection size. In that
 * statement, numbered parameters tie each SQL fragment to its bound values. Update sends one
 * statement per member instead. Every method opens its own DatabaseAccessor on
 * MainDBConnectionString and rethrows a DbException as a system exception with Gen_DbOptFailed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class ClassificationGroupMembersDatabaseWriter : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        /// <summary>
        /// Removes exactly the listed document group versions from the given classification group
        /// version. A row matches only when the classification group ID and version and the
        /// document group ID and version all agree.
        /// </summary>
        public void Delete(
            ClassificationGroupIdentity classificationGroupIdentity,
            DocumentGroupIdentityCollection membersToDelete
        )
        {
            // A null or empty collection is a no-op. This also keeps the OR list below from being
            // empty and stops the trim from cutting into the fixed SQL.
            if (membersToDelete == null || membersToDelete.Count == 0)
                return;
            Log.LogInfo(
                @"Deleting the {0} members of the classification group {1}/{2}",
                membersToDelete.Count,
                classificationGroupIdentity.Id,
                classificationGroupIdentity.Version
            );
            Log.LogVerboseFunc(@"The following members are deleted: {0}", LazyPrint.ListDocumentGroupIdentities(membersToDelete));
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var sqlString = new StringBuilder(
                    @"DELETE FROM CAPTURE_CLASSIFICATION_GROUP_MEMBERS
                                  WHERE 
                                        CLASSIFICATION_GROUP_ID = @ClsGroupId
                                        AND CLASSIFICATION_GROUP_VERSION = @ClsGroupVersion
                                        AND ("
                );
                // Each pass adds one bracketed ID/version pair followed by OR. The index names
                // parameters bound in the later loop, so both loops must walk the collection in
                // the same order.
                for (var memberCount = 0; memberCount < membersToDelete.Count; memberCount++)
                {
                    sqlString.Append(
                        $@" (DOCUMENT_GROUP_ID = @DocGroupId{memberCount} AND DOCUMENT_GROUP_VERSION = @DocGroupVersion{memberCount}) "
                    );
                    sqlString.Append(@"OR");
                }
                // Drops the final OR. With two members the text ends '... @DocGroupVersion1) OR',
                // which becomes '... @DocGroupVersion1) ' before ');' closes the group opened
                // after AND.
                sqlString.Length -= 2;
                sqlString.Append(");");
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                Log.LogVerbose(@"Used sql command:{0}{1}.", Environment.NewLine, sqlString);
                // Identity IDs are strings converted to bytes for the binary ID columns, and
                // versions are bound as decimals.
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(classificationGroupIdentity.Id)
                );
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupVersion",
                    DbType.Decimal,
                    classificationGroupIdentity.Version
                );
                // Binds @DocGroupId{i} and @DocGroupVersion{i} for every member, so the names
                // match those written into the WHERE clause.
                for (int i = 0; i < membersToDelete.Count; i++)
                {
                    var docGroupId = BinaryConverter.ConvertStringToByte(membersToDelete[i].Id);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        $@"@DocGroupId{i}",
                        DbType.Binary,
                        docGroupId
                    );
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        $@"@DocGroupVersion{i}",
                        DbType.Decimal,
                        membersToDelete[i].Version
                    );
                }
                // Every listed member must remove one row. If a member is absent, or the same
                // ID/version pair is listed twice, the count falls short and a user exception
                // naming the group identity is thrown. A repeated pair falls short because both
                // conditions match the same single row.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) != membersToDelete.Count)
                {
                    throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(
                        ErrorCode.Gen_DbFailedToDeleteClsGroupMembers,
                        @"Failed to delete all {0} classification group members for classification group {1}/{2}",
                        membersToDelete.Count,
                        classificationGroupIdentity.Id,
                        classificationGroupIdentity.Version
                    );
                }
            }
            catch(DbException exc)
            {
                // Only exceptions of type DbException are wrapped here, as a system exception that
                // carries the original.
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.Gen_DbOptFailed,
                    exc
                );
            }
        }

        /// <summary>
        /// Adds one row per member in a single multi-row INSERT ... VALUES statement, with every
        /// row under the same classification group ID and version.
        /// </summary>
        public void Insert(
            ClassificationGroupIdentity identity,
            DocumentGroupIdentityCollection classificationGroupMembers
        )
        {
            // Same no-op rule as Delete: a null or empty collection inserts nothing and builds no
            // SQL.
            if (classificationGroupMembers == null || classificationGroupMembers.Count == 0)
                return;
            Log.LogInfo(
                @"Inserting {2} members for classification group {0}/{1}",
                identity.Id,
                identity.Version,
                classificationGroupMembers.Count
            );
            Log.LogVerbose(
                @"Inserting following members: {0}",
                LazyPrint.ListDocumentGroupIdentities(classificationGroupMembers)
            );
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                var sqlString = new StringBuilder(
                    @"INSERT INTO [CAPTURE_CLASSIFICATION_GROUP_MEMBERS] (
                                                  [CLASSIFICATION_GROUP_ID]
                                                , [CLASSIFICATION_GROUP_VERSION]
                                                , [DOCUMENT_GROUP_ID]
                                                , [DOCUMENT_GROUP_VERSION] )
                             VALUES"
                );
                // Each member contributes one VALUES tuple on its own line. @ClsGroupId and
                // @ClsGroupVersion are shared by every tuple and bound only once.
                for (int i = 0; i < classificationGroupMembers.Count; i++)
                {
                    sqlString.Append(
                        $@"{Environment.NewLine} ( @ClsGroupId, @ClsGroupVersion, @DocGroupId{i}, @DocGroupVersion{i} )"
                    );
                    sqlString.Append(@",");
                }
                // Removes the trailing comma. With two members, the comma after tuple 0 stays and
                // the statement ends with '( @ClsGroupId, @ClsGroupVersion, @DocGroupId1,
                // @DocGroupVersion1 )'.
                sqlString.Length -= 1;
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                Log.LogVerbose(@"Used SQL command:{0}{1}.", Environment.NewLine, sqlString);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(identity.Id)
                );
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupVersion",
                    DbType.Decimal,
                    identity.Version
                );
                // The foreach keeps its own counter, so parameter suffixes follow enumeration
                // order. That order must be the same one the indexed loop above used to number the
                // tuples.
                int memberIndex = 0;
                foreach(var classificationGroupMember in classificationGroupMembers)
                {
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        $@"@DocGroupId{memberIndex}",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(classificationGroupMember.Id)
                    );
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        $@"@DocGroupVersion{memberIndex}",
                        DbType.Decimal,
                        classificationGroupMember.Version
                    );
                    memberIndex++;
                }
                // If the insert reports fewer or more rows than there are members, a user
                // exception is raised that carries no identity details.
                if (
                    databaseAccessor.ExecuteNonQuery(databaseCommand) !=
                    classificationGroupMembers.Count
                )
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.Gen_DbFailedToCreateAllClsGroupMembers);
                }
            }
            catch(DbException exc)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                       ErrorCode.Gen_DbOptFailed,
                       exc
                );
            }
        }

        /// <summary>
        /// Points each listed member's row at the given classification group version. It sends one
        /// UPDATE per member in collection order, and the first member that fails stops the loop
        /// with its exception.
        /// </summary>
        public void Update(
            ClassificationGroupIdentity identity,
            DocumentGroupIdentityCollection membersToUpdate
        )
        {
            if (membersToUpdate == null || membersToUpdate.Count == 0)
                return;
            // The version is formatted with three decimals, so a version of 2.5 is logged as
            // 2.500.
            Log.LogInfo(
                @"Updating {3} members of the classification group {0} ({1}/{2:F3})",
                identity.Name,
                identity.Id,
                identity.Version,
                membersToUpdate.Count
            );
            Log.LogVerboseFunc(@"Updating following members: {0}", LazyPrint.ListDocumentGroupIdentities(membersToUpdate));
            foreach (var memberToUpdate in membersToUpdate)
            {
                UpdateClassificationGroupMember(identity, memberToUpdate);
            }
        }

        /// <summary>
        /// Finds this document group's row under the classification group ID at the highest
        /// classification group version holding it, then rewrites both versions to the supplied
        /// values. Example: rows for document group D exist at group versions 1 and 2, the identity
        /// version is 3 and the member version is 4. The version-2 row becomes group version 3 with
        /// D at version 4, and the version-1 row is left alone.
        /// </summary>
        private void UpdateClassificationGroupMember(
            ClassificationGroupIdentity identity,
            DocumentGroupIdentity memberToUpdate
        )
        {
            try
            { 
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The subquery selects by IDs only and ignores the supplied versions. Setting
                // CLASSIFICATION_GROUP_ID and DOCUMENT_GROUP_ID to the same parameters used in the
                // WHERE clause leaves those two columns unchanged.
                string sqlString = @"UPDATE [CAPTURE_CLASSIFICATION_GROUP_MEMBERS]
                               SET [CLASSIFICATION_GROUP_ID] = @ClsGroupId,
                                   [CLASSIFICATION_GROUP_VERSION] = @ClsGroupVersion,
                                   [DOCUMENT_GROUP_ID] = @DocGroupId,
                                   [DOCUMENT_GROUP_VERSION] = @DocGroupVersion
                             WHERE
                                        CLASSIFICATION_GROUP_ID = @ClsGroupId
                                    AND CLASSIFICATION_GROUP_VERSION = 
                                                        (SELECT MAX(CLASSIFICATION_GROUP_VERSION) 
                                                           FROM CAPTURE_CLASSIFICATION_GROUP_MEMBERS C2 
                                                           WHERE
                                                                 C2.CLASSIFICATION_GROUP_ID = @ClsGroupId
                                                             AND C2.DOCUMENT_GROUP_ID = @DocGroupId)
                                    AND DOCUMENT_GROUP_ID = @DocGroupId;";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(identity.Id)
                );
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@ClsGroupVersion",
                    DbType.Decimal,
                    identity.Version
                );
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@DocGroupId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(memberToUpdate.Id)
                );
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    @"@DocGroupVersion",
                    DbType.Decimal,
                    memberToUpdate.Version
                );
                // Exactly one row must change. Zero means the document group has no row under this
                // classification group ID. More than one means several rows share the highest
                // version and the document group ID.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) != 1)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.Gen_DbFailedToUpdateClsGroupMembers);
                }
            }
            catch (DbException exc)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                       ErrorCode.Gen_DbOptFailed,
                       exc
                );
            }
        }
    }
}
