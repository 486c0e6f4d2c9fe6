/*
 * Reads process-related data from the main database for three uses: the notes attached to a
 * process, the retention cleanup that trims old versions of processes and skins, and the selection
 * of processes, business rules and custom services for a package. The retention methods work in
 * two steps: GetBusinessProcessesToDelete or GetSkinsToDelete lists the ids that have more stored
 * rows than a retention count, and GetProcessToDelete or GetSkinToDelete then computes a boundary
 * version for one such id. The three ForCategories methods each build their SQL text from a
 * PackageArtifactFilter and return one identity per matching row. Each method creates its own
 * DatabaseAccessor from MainDBConnectionString. Ids are strings in the model and binary in the
 * tables, and BinaryConverter translates them in both directions.
 */
#region Using directives

using System;
using System.Data;
using System.Data.Common;


using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Skins;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region GetProcessNotes

        /// <summary>
        /// Returns every note stored for the process, newest CreationDate first, in a new
        /// collection; a process with no notes yields an empty collection rather than null. Only
        /// processIdentity.Id selects rows, so notes from all versions of the process are returned
        /// together.
        /// </summary>
        public ProcessNoteCollection GetProcessNotes(ProcessIdentity processIdentity)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Created before the try block so that it is the value returned when the reader yields
            // no rows.
            ProcessNoteCollection processNoteCollection = new ProcessNoteCollection();
            try
            {
                // The accessor is local to this call and not shared with other methods of the
                // repository.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);
                // The reader below reads columns by position, so this select list is a contract: 1
                // creator id, 2 creator name, 3 creation date, 5 note text, 6 actioned flag, 7
                // actioned-by id, 9 actioned date, 10 actioned text and 11 note id; adding or
                // reordering a column shifts every index used below. The LEFT OUTER JOIN keeps
                // notes whose creator has no AW_RESOURCE row, in which case index 2 is NULL.
                string sqlText = @" SELECT BPN.PROCESS_ID, BPN.CREATOR_ID, AWR.RESOURCE_NAME, BPN.CREATION_DATE, 
                                    BPN.CREATION_DATE_MILLISECS, BPN.PROCESS_NOTE, BPN.ACTIONED, 
                                    BPN.ACTIONED_BY, AWR.RESOURCE_NAME,BPN.ACTIONED_DATE, BPN.ACTIONED_TEXT, BPN.UNIQUE_ID
                                    FROM BUSINESS_PROCESS_NOTE BPN LEFT OUTER JOIN AW_RESOURCE AWR ON AWR.RESOURCE_ID=BPN.CREATOR_ID
                                    WHERE BPN.PROCESS_ID = @ProcessId ORDER BY BPN.CREATION_DATE DESC";

                // Created once outside the loop and used only to look up the actioned-by name,
                // which the query does not join, so each actioned note costs one extra
                // GetResourceName call.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                // The SQL text is fixed and the process id is bound as a parameter, so this
                // command text is the same for every call.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);

                // PROCESS_ID is stored as binary, so the string id is converted to bytes before
                // binding.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // The using block disposes the reader even when mapping a row throws part way
                // through the loop.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row becomes one ProcessNote in query order, so the collection keeps the
                    // newest-first ordering.
                    while (databaseReader.Read())
                    {
                        // A fresh note per row; properties not set below keep the defaults of a
                        // new ProcessNote.
                        ProcessNote processNote = new ProcessNote();

                        // 6 indicates index of Actioned column
                        processNote.Actioned = Convert.ToInt16(databaseReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);

                        // 7 indicates index of Actioned By column
                        if (!databaseReader.IsDBNull(7))
                        {
                            // The actioned-by resource, date and text are read only when
                            // ACTIONED_BY is not NULL; a note never actioned keeps the defaults
                            // for all three.
                            processNote.ActionedByResource = new ResourceIdentity();
                            // Index 7 holds the binary resource id, which is cast to byte[] and
                            // turned back into the string form the model uses.
                            processNote.ActionedByResource.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
                            // The name comes from the resource repository, not from the joined
                            // RESOURCE_NAME at index 8, which is joined on the creator and so
                            // names the creator, not the actioner.
                            processNote.ActionedByResource.Name = resourceRepository.GetResourceName(processNote.ActionedByResource);
                            if (string.IsNullOrEmpty(processNote.ActionedByResource.Name))
                            {
                                // Same placeholder as for a creator without a resource row, used
                                // when the lookup returns null or an empty name.
                                processNote.ActionedByResource.Name = "Unknown";
                            }

                            // 9 indicates index of Actioned Date column
                            processNote.ActionedDate = Convert.ToDateTime(databaseReader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
                            
                            // 10 indicates index of Actioned Text
                            processNote.ActionedText = Convert.ToString(Convert.ToString(databaseReader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        
                        //3 indicates index of Created Time column
                        processNote.CreatedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        // The creator identity is always created, unlike the actioned-by identity,
                        // which exists only for actioned notes.
                        processNote.Creator = new ResourceIdentity();
                        // Index 1 is CREATOR_ID, the key the LEFT OUTER JOIN matches against
                        // AW_RESOURCE.
                        processNote.Creator.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));

                        // A NULL at index 2 means the join found no resource for the creator id,
                        // so the name falls back to the placeholder below.
                        if (!databaseReader.IsDBNull(2))
                        {
                            // 2 indicates index of Creator column
                            processNote.Creator.Name = Convert.ToString(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            processNote.Creator.Name = "Unknown";
                        }

                        // 5 indicates index of Note column
                        processNote.Notes = Convert.ToString(databaseReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        // The note's own identity comes from UNIQUE_ID at index 11, the last
                        // column in the select list.
                        processNote.Identity = new ProcessNoteIdentity();
                        processNote.Identity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(11));

                        // Add is used rather than AddUnique, since each row is a distinct note.
                        processNoteCollection.Add(processNote);
                    }
                }                
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped into a system exception with ErrorCode.Generic;
                // other exceptions, such as an invalid cast while mapping a row, propagate
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }

            return processNoteCollection;
        }

        #endregion GetProcessNotes

        #region GetBusinessProcessesToDelete

        /// <summary>
        /// Returns the ids of released processes of type BusinessProcess, CaseDefinition or
        /// CaseFragment that have more than numberToRetain released rows. For example, with
        /// numberToRetain 3 a process with five released versions is listed and one with exactly
        /// three is not. GROUP BY lists each id once, and only Id is filled in; Version and Name
        /// stay at their defaults, to be filled per id by GetProcessToDelete.
        /// </summary>
        public ProcessIdentityCollection GetBusinessProcessesToDelete(short numberToRetain)
        {
            // Returned empty when no process exceeds the count.
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);
                // WITH (NOLOCK) makes SQL Server read without taking shared locks, so rows written
                // concurrently may be counted. Only released rows of the three types count towards
                // the HAVING total; drafts and other statuses are ignored.
                string sqlText = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS  WITH (NOLOCK)                               
                               WHERE STATUS = @Released AND PROCESS_TYPE IN (@BusinessProcess, @CaseDefinition, @CaseFragment) 
                               GROUP BY PROCESS_ID HAVING COUNT(PROCESS_ID) > @NumberToRetain";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);

                // The enum values are converted to Int16 to match the Int16 parameter type of the
                // STATUS and PROCESS_TYPE comparisons.
                databaseAccessor.AddInParameter(databaseCommand, "@Released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@BusinessProcess", DbType.Int16, Convert.ToInt16(ProcessType.BusinessProcess, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@CaseDefinition", DbType.Int16, Convert.ToInt16(ProcessType.CaseDefinition, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@CaseFragment", DbType.Int16, Convert.ToInt16(ProcessType.CaseFragment, System.Globalization.CultureInfo.InvariantCulture));
                // numberToRetain is a short, so the retention count this query compares against is
                // limited to the Int16 range.
                databaseAccessor.AddInParameter(databaseCommand, "@NumberToRetain", DbType.Int16, numberToRetain);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Each id gets a new identity with only Id set.
                        ProcessIdentity processIdentity = new ProcessIdentity();

                        // 0 indicates index of Process ID column
                        processIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        processIdentityCollection.Add(processIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Failures are wrapped the same way as in GetProcessNotes.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }

            return processIdentityCollection;
        }
        #endregion

        #region GetProcessToDelete

        /// <summary>
        /// Returns an identity whose Version is the smallest among the newest MaxToRetain + 1
        /// released versions of the process. With a retention setting of 3 and released versions 1
        /// to 5, the inner query takes 5, 4, 3 and 2, so Version becomes 2, the newest version
        /// outside the three kept. With only versions 1 and 2 released, the inner query takes both
        /// and Version becomes 1. With no released rows MIN returns NULL and Version keeps its
        /// default. This method has no DbException handler, so database errors reach the caller
        /// unwrapped.
        /// </summary>
        public ProcessIdentity GetProcessToDelete(string processId)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("processIdentity", processId);

            // The identity is built from the given id, so it is returned with that Id even when no
            // version is found.
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = processId;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString,DatabaseType.Database);
            // TOP (@MaxToRetain + 1) with ORDER BY VERSION DESC takes the newest retained versions
            // plus one more, and the outer MIN picks the oldest of that set.
            string sqlText = @"SELECT MIN(VERSION) FROM BUSINESS_PROCESS  WITH (NOLOCK) WHERE VERSION IN 
                                (SELECT TOP (@MaxToRetain + 1) VERSION FROM BUSINESS_PROCESS  WITH (NOLOCK) WHERE PROCESS_ID = @ProcessId AND STATUS = @Released
                                    ORDER BY VERSION DESC)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);

            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(processId));
            databaseAccessor.AddInParameter(databaseCommand, "@Released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, System.Globalization.CultureInfo.InvariantCulture));
            // The retention count comes from the server settings, not from the numberToRetain
            // argument that GetBusinessProcessesToDelete receives.
            databaseAccessor.AddInParameter(databaseCommand, "@MaxToRetain", DbType.Int32, ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfBusinessProcessVersions);

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // A single aggregate row is expected; the NULL check covers a process with no
                // released versions.
                if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                {
                    processIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // The name is looked up after the reader is disposed, using only the id, not the
            // computed version.
            processIdentity.Name = GetProcessName(processId);
            return processIdentity;
        }
        #endregion

        #region GetSkinsToDelete

        /// <summary>
        /// Returns the ids of skins with more than numberToRetain rows in PROCESS_SKIN. Unlike the
        /// process query there is no status filter, so every stored skin version counts. Only Id is
        /// set on each identity.
        /// </summary>
        public SkinIdentityCollection GetSkinsToDelete(short numberToRetain)
        {
            SkinIdentityCollection processIdentityCollection = new SkinIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);
                // GROUP BY lists each skin id once, however many versions it has.
                string sqlText = @"SELECT SKIN_ID FROM PROCESS_SKIN  WITH (NOLOCK) 
                                GROUP BY SKIN_ID
                                HAVING COUNT(SKIN_ID) > @NumberToRetain";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);
                // Int16, matching the short argument.
                databaseAccessor.AddInParameter(databaseCommand, "@NumberToRetain", DbType.Int16, numberToRetain);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        SkinIdentity processIdentity = new SkinIdentity();

                        // 0 indicates index of Skin ID column
                        processIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        processIdentityCollection.Add(processIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database failures are wrapped as in the other list queries.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }

            return processIdentityCollection;
        }
        #endregion

        #region GetSkinToDelete

        /// <summary>
        /// Same boundary calculation as GetProcessToDelete, applied to PROCESS_SKIN without a
        /// status filter: Version becomes the smallest of the newest retention-plus-one versions of
        /// the skin, or keeps its default when the skin has no rows. There is no DbException
        /// handler, so database errors propagate unwrapped.
        /// </summary>
        public SkinIdentity GetSkinToDelete(string skinId)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinId);

            SkinIdentity processIdentity = new SkinIdentity();
            processIdentity.Id = skinId;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);
            // Inner query takes the newest MaxToRetain + 1 versions of this skin; the outer MIN
            // returns the oldest of those.
            string sqlText = @"SELECT MIN(VERSION) FROM PROCESS_SKIN  WITH (NOLOCK) WHERE VERSION IN (
                                SELECT TOP (@MaxToRetain + 1) VERSION FROM PROCESS_SKIN  WITH (NOLOCK) WHERE SKIN_ID = @SkinID
                                ORDER BY VERSION DESC)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);

            databaseAccessor.AddInParameter(databaseCommand, "@SkinID", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(skinId));
            // Skins use the same NumberOfBusinessProcessVersions retention setting as processes.
            databaseAccessor.AddInParameter(databaseCommand, "@MaxToRetain", DbType.Int32, ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfBusinessProcessVersions);

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // MIN over no rows gives NULL, which leaves Version untouched.
                if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                {
                    processIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // Unlike GetProcessToDelete, the name lookup receives the computed version as well as
            // the id, so when no row was found it is called with the default version.
            processIdentity.Name = GetSkinName(processIdentity.Id, processIdentity.Version);
            return processIdentity;
        }
        #endregion

        #region GetProcessIdentitiesForCategories
        /// <summary>
        /// Returns the latest released version of each process that matches the filter, excluding
        /// the Decision, Service, DecisionTable, ExecutableDecisionTable and DigitalAssistant
        /// types. When resource has a non-empty Id, only processes that resource can read, directly
        /// or through a group it belongs to, are returned. A null or id-less resource applies no
        /// access restriction.
        /// </summary>
        public ProcessIdentityCollection GetProcessIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            // Stays null when the filter has no categories, which is how the branches below tell
            // an empty category list apart.
            string commaSeparatedCategoryIds = null;
            string sqlText = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                // The resulting text is placed directly inside the IN (...) list of the query, not
                // bound as a parameter.
                commaSeparatedCategoryIds = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }

            ProcessIdentityCollection processIdentitysCollection = new ProcessIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

                // UseCategoryFilter takes precedence: when it is set the date range is not added
                // to the text, although its parameters are still added below. With no category
                // this branch returns nothing, as its IN list would be empty. If neither flag is
                // set, sqlText stays null and the string.Format call below throws
                // ArgumentNullException.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategoryIds == null)
                    {
                        return processIdentitysCollection;
                    }

                    // {0} sits right after the table alias so that string.Format below can either
                    // add ", ACCESS_TOKEN" as a second table in the FROM list or remove the
                    // placeholder. The released status is written into the text as a number
                    // through the cast to short, and P.VERSION must equal the highest released
                    // version of the same process.
                    sqlText = @"SELECT P.PROCESS_ID, P.PROCESS_NAME, P.VERSION FROM BUSINESS_PROCESS P{0} WHERE
                            P.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND P.PROCESS_TYPE  NOT IN (@ProcessType, @ProcessType1, @DTProcessType, @DecisionTableProcessType, @DigitalAssistantProcessType) AND P.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = P.PROCESS_ID AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds != null)
                {
                    // Category list plus modified-date range: CHANGE_DATE must be on or after the
                    // start date.
                    sqlText = @"SELECT P.PROCESS_ID, P.PROCESS_NAME, P.VERSION FROM BUSINESS_PROCESS P{0} WHERE
                            P.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND P.PROCESS_TYPE  NOT IN (@ProcessType, @ProcessType1, @DTProcessType, @DecisionTableProcessType, @DigitalAssistantProcessType) AND P.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = P.PROCESS_ID AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND CHANGE_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        // Without an end date the range is open-ended, and the matching parameter
                        // is not added further down.
                        sqlText += " AND CHANGE_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds == null)
                {
                    // Date range with no category restriction, so every process that passes the
                    // type and latest-release tests is considered.
                    sqlText = @"SELECT P.PROCESS_ID, P.PROCESS_NAME, P.VERSION FROM BUSINESS_PROCESS P{0} WHERE
                            P.PROCESS_TYPE  NOT IN (@ProcessType, @ProcessType1, @DTProcessType, @DecisionTableProcessType, @DigitalAssistantProcessType) AND P.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = P.PROCESS_ID AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND CHANGE_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlText += " AND CHANGE_DATE <= @EndLastModifiedDate";
                    }
                }
                // The same check is repeated before the parameters are added, so the @ResourceID
                // and @AccessType parameters are bound exactly when this access clause is in the
                // text.
                if (resource != null && !string.IsNullOrEmpty(resource.Id))
                {
                    // This Format call must come before the access clause is appended, because {0}
                    // is only in the base text built above.
                    sqlText = string.Format(System.Globalization.CultureInfo.InvariantCulture, sqlText, ", ACCESS_TOKEN");
                    // ACCESS_TOKEN is joined on both owner id and version, so the token must
                    // belong to the selected latest version. The resource matches if it holds a
                    // Read token itself or belongs to a group that holds one, via GROUP_MEMBERS.
                    sqlText += @" AND P.VERSION = ACCESS_TOKEN.VERSION AND P.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND 
								(ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
								OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
								GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";
                }
                else
                {
                    // Replacing {0} with an empty string leaves a plain single-table FROM clause.
                    sqlText = string.Format(System.Globalization.CultureInfo.InvariantCulture, sqlText, string.Empty);
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);
                // The five excluded types are bound in every case, since all three base queries
                // contain the NOT IN list.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessType", DbType.Int16, ProcessType.Decision);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessType1", DbType.Int16, ProcessType.Service);
                databaseAccessor.AddInParameter(databaseCommand, "@DTProcessType", DbType.Int16, ProcessType.DecisionTable);
                databaseAccessor.AddInParameter(databaseCommand, "@DecisionTableProcessType", DbType.Int16, ProcessType.ExecutableDecisionTable);
                databaseAccessor.AddInParameter(databaseCommand, "@DigitalAssistantProcessType", DbType.Int16, ProcessType.DigitalAssistant);
                if (resource != null && !string.IsNullOrEmpty(resource.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resource.Id));
                    // AccessType.Read is cast to short to match the Int16 parameter.
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, (short)AccessType.Read);
                }
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    // StartLastModifiedDate is bound whenever UseModifiedDateFilter is set,
                    // matching every query text that contains @StartLastModifiedDate.
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        // Columns are read by position: 0 process id, 1 name, 2 version, as listed
                        // in the select.
                        processIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        processIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        processIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        // With the access join, a process can come back once per matching token,
                        // for example one for the user and one for each group, so rows go through
                        // AddUnique instead of Add.
                        processIdentitysCollection.AddUnique(processIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Failures are wrapped in the same way as the other queries.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }
            return processIdentitysCollection;
        }
        #endregion GetProcessIdentitiesForCategories        

        #region GetBusinessRuleIdentitiesForCategories
        /// <summary>
        /// Returns business rules matching the filter at the version equal to the latest released
        /// version of their owning process. Unlike the process query, it applies no type exclusion
        /// and no access restriction, and it filters dates on LAST_MODIFIED_DATE instead of
        /// CHANGE_DATE. The query has no {0} placeholder, so the text goes to the command without
        /// string.Format.
        /// </summary>
        public BusinessRuleIdentityCollection GetBusinessRuleIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            string commaSeparatedCategoryIds = null;
            string sqlText = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                // The same comma-separated category text as in the process query, placed directly
                // into the IN list.
                commaSeparatedCategoryIds = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }

            BusinessRuleIdentityCollection businessRuleIdentityCollection = new BusinessRuleIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

                // Same branch rules as GetProcessIdentitiesForCategories: the category branch wins
                // over the date branch, it returns nothing for an empty category list, and one of
                // the two flags must be set for any query text to exist.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategoryIds == null)
                    {
                        return businessRuleIdentityCollection;
                    }

                    // The version test looks in BUSINESS_PROCESS, keyed on BR.PROCESS_ID, so a
                    // rule is listed only when its version equals the highest released version of
                    // the process that owns it.
                    sqlText = @"SELECT BR.UNIQUE_ID, BR.NAME, BR.VERSION FROM BUSINESS_RULE BR WHERE
                            BR.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND BR.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = BR.PROCESS_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds != null)
                {
                    sqlText = @"SELECT BR.UNIQUE_ID, BR.NAME, BR.VERSION FROM BUSINESS_RULE BR WHERE
                            BR.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND BR.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = BR.PROCESS_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        // An optional upper bound; left out when EndLastModifiedDate has no value.
                        sqlText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds == null)
                {
                    // Date-only branch, used when no categories are selected.
                    sqlText = @"SELECT BR.UNIQUE_ID, BR.NAME, BR.VERSION FROM BUSINESS_RULE BR WHERE
                            BR.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = BR.PROCESS_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);
                // Only date parameters exist for this query; the status and category values are
                // already part of the text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();
                        businessRuleIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        businessRuleIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        businessRuleIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        // AddUnique guards the collection against repeated rule rows.
                        businessRuleIdentityCollection.AddUnique(businessRuleIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Failures are wrapped in the same way as the other queries.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }
            return businessRuleIdentityCollection;
        }
        #endregion GetBusinessRuleIdentitiesForCategories

        #region GetCustomServiceIdentitiesForCategories
        /// <summary>
        /// The suppression covers the culture-less ToString calls that write the released status
        /// value into the SQL text.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "ok")]
        public CustomServiceIdentityCollection GetCustomServiceIdentitiesForCategories(
            PackageArtifactFilter packageArtifactFilter)
        {
            //--Validate
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            // Branch rules below match the process and business rule methods: the category flag
            // wins, and an empty category list under that flag returns an empty collection.
            string commaSeparatedCategoryIds = null;
            string sqlText = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                commaSeparatedCategoryIds = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }

            CustomServiceIdentityCollection customServiceIdentityCollection = new CustomServiceIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategoryIds == null)
                    {
                        return customServiceIdentityCollection;
                    }

                    // ACTIVITY_TYPE_IMPL rows are matched to BUSINESS_PROCESS through CS.UNIQUE_ID
                    // used as the PROCESS_ID, so a custom service is listed at the version equal
                    // to the highest released version stored under its own id.
                    sqlText = @"SELECT CS.UNIQUE_ID, CS.NAME, CS.VERSION FROM ACTIVITY_TYPE_IMPL CS WHERE
                            CS.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND CS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = CS.UNIQUE_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds != null)
                {
                    // Category list combined with a LAST_MODIFIED_DATE lower bound.
                    sqlText = @"SELECT CS.UNIQUE_ID, CS.NAME, CS.VERSION FROM ACTIVITY_TYPE_IMPL CS WHERE
                            CS.CATEGORY_ID in ( " + commaSeparatedCategoryIds + ") AND CS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = CS.UNIQUE_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategoryIds == null)
                {
                    // Date-only branch, used when the filter has no categories.
                    sqlText = @"SELECT CS.UNIQUE_ID, CS.NAME, CS.VERSION FROM ACTIVITY_TYPE_IMPL CS WHERE
                            CS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID = CS.UNIQUE_ID  AND STATUS = " + ((short)ProcessStatusType.Released).ToString() + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlText);
                // Date parameters are bound under the same flag that added the date conditions to
                // the text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                        // Columns are read by position: 0 unique id, 1 name, 2 version.
                        customServiceIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customServiceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        customServiceIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        // AddUnique is used here as in the two methods above.
                        customServiceIdentityCollection.AddUnique(customServiceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; other errors reach the caller as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Generic, dbException);
            }
            return customServiceIdentityCollection;
        }
        #endregion GetCustomServiceIdentitiesForCategories
    }
}
