/*
 * Writes rows to the AUDIT_LOG table of the audit database and reads them back, along with the
 * AUDIT_TYPE lookup table. Every method creates its own DatabaseAccessor from the inherited
 * AuditDBConnectionString, so no connection or state is shared between calls. Each method runs one
 * parameterized SQL text command or stored procedure and turns any DbException into a system
 * exception carrying an error code. Rows go in one at a time through AddAuditEntry, which
 * AddAuditDescription reuses, or as a batch through a single multi-row INSERT in AddAuditEntries.
 * The read methods return audit types, categorisations, filtered entries, license-usage aggregates
 * and skill-level history. Deletion either truncates the whole table or removes at most 10000 rows
 * per call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Users;
using ResourceRepository = DalsaTix.Repository.SqlCommon.ResourceCommonRepository;
using DalsaTix.Integration.Common.Utilities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Server;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implements IAuditRepository on BaseRepository, which supplies AuditDBConnectionString. The
    /// class declares no fields, so an instance carries nothing between calls beyond what the base
    /// class holds.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Necessary due to number of objects being used to implement the procedures")]
    public class AuditCommonRepository : BaseRepository, IAuditRepository
    {
        #region Public Methods

        /// <summary>
        /// Add an Audit entry
        /// </summary>
        /// <param name="auditEntry">An instance of <see cref="AuditEntry"/></param>
        /// <param name="auditEntryParameters">An array of parameters for the Audit entry format.</param>
        public void AddAuditEntry(AuditEntry auditEntry, params Object[] auditEntryParameters)
        {
            // A null entry is rejected before any database work starts. The params array may be
            // empty, because it is only handed to the description formatter when the entry has no
            // description of its own.
            ArgumentValidator.ValidateForNotNull("auditEntry", auditEntry);

            // Only DbException is translated into AuditCreateFailed. Exceptions thrown by id
            // conversion, description formatting or the IP lookup propagate unchanged.
            try
            {
                // A description already set on the entry takes precedence. Only a null, empty or
                // whitespace-only one is replaced by text formatted from the audit type and the
                // params array.
                String auditEntryDesc = auditEntry.AuditEntryDescription;

                if (String.IsNullOrWhiteSpace(auditEntryDesc))
                {
                    auditEntryDesc = DalsaTix.Common.Audit.AuditEntries.GetAuditEntryDescription(auditEntry.AuditType, auditEntryParameters);
                }
                // A new accessor is built for this single insert. Nothing is kept for later calls.
                DatabaseAccessor accessor =
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // The statement names fourteen columns, each bound to a named parameter below.
                // Every placeholder in VALUES must get a matching AddInParameter call, otherwise
                // SQL Server rejects the command as referencing an undeclared variable.
                String insertString = @"INSERT INTO AUDIT_LOG (SERVER_ID, AUDIT_TYPE, AUDIT_TIME,
									RESOURCE_ID, AUDIT_ENTRY_DESCRIPTION, RESOURCE_NAME, TARGET_RESOURCE_ID, TARGET_PROCESS_ID, SOURCE_IP, USER_SESSION_COUNT, 
                            TARGET_CATEGORY_ID, USER_SESSION_COUNT_PER_CATEGORY, LICENSE_VOLUME_USED, TARGET_JOB_ID)
		    				VALUES (@ServerId, @AuditType, @AuditTime, 
									@ResourceId, @AuditEntryDesc, @ResourceName, @TargetResourceId, @TargetProcessId, @SourceIp, @UserSessionCount,
                                @TargetCategoryId, @UserSessionCountPerCategory, @LicenseVolumeUsed, @TargetJobId )";

                DatabaseCommand insertCommand = accessor.GetSqlStringCommand(insertString);


                // The server id comes from GlobalSettings, not from the entry, so each row records
                // the server that wrote it.
                accessor.AddInParameter(insertCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                accessor.AddInParameter(insertCommand, "@AuditType", DbType.Int32, auditEntry.AuditType);
                // The stored time is the local clock at the moment of insert. It is not a time
                // carried on the entry.
                accessor.AddInParameter(insertCommand, "@AuditTime", DbType.DateTime, DateTime.Now);
                // ResourceId is converted without an emptiness check, unlike the target ids
                // further down, so it has no DBNull branch.
                accessor.AddInParameter(insertCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntry.ResourceId));

                // After the fallback formatting the description can still be empty if the
                // formatter returns nothing. In that case NULL is stored instead of an empty
                // string.
                if (String.IsNullOrEmpty(auditEntryDesc))
                {
                    accessor.AddInParameter(insertCommand, "@AuditEntryDesc", DbType.String, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@AuditEntryDesc", DbType.String, auditEntryDesc);
                }

                // Optional text columns follow one pattern: a null or empty string becomes DBNull,
                // and anything else is stored as given.
                if (String.IsNullOrEmpty(auditEntry.ResourceName))
                {
                    accessor.AddInParameter(insertCommand, "@ResourceName", DbType.String, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@ResourceName", DbType.String, auditEntry.ResourceName);
                }

                // An empty target id means the entry has no target and is stored as NULL. A
                // non-empty id is converted by BinaryConverter into the binary form the column
                // expects.
                if (String.IsNullOrEmpty(auditEntry.TargetResourceId))
                {
                    accessor.AddInParameter(insertCommand, "@TargetResourceId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@TargetResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntry.TargetResourceId));
                }

                if (String.IsNullOrEmpty(auditEntry.TargetProcessId))
                {
                    accessor.AddInParameter(insertCommand, "@TargetProcessId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@TargetProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntry.TargetProcessId));
                }

				// An IP set on the entry wins. Otherwise the address comes from
				// WebRequestHelper.GetIPAddress for the current request context.
				if (!String.IsNullOrEmpty(auditEntry.SourceIP))
				{
					accessor.AddInParameter(insertCommand, "@SourceIp", DbType.String, auditEntry.SourceIP);
				}
				else
				{
                    accessor.AddInParameter(insertCommand, "@SourceIp", DbType.String, WebRequestHelper.GetIPAddress());
				}

                // The session counts and license volume are bound without any null handling,
                // taking whatever values the entry holds.
                accessor.AddInParameter(insertCommand, "@UserSessionCount", DbType.String, auditEntry.UserSessionCount);

                if (String.IsNullOrEmpty(auditEntry.TargetCategoryId))
                {
                    accessor.AddInParameter(insertCommand, "@TargetCategoryId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@TargetCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntry.TargetCategoryId));
                }

                accessor.AddInParameter(insertCommand, "@UserSessionCountPerCategory", DbType.String, auditEntry.UserSessionCountPerCategory);

                accessor.AddInParameter(insertCommand, "@LicenseVolumeUsed", DbType.String, auditEntry.LicenseVolumeUsed);

                if (String.IsNullOrEmpty(auditEntry.TargetJobId))
                {
                    accessor.AddInParameter(insertCommand, "@TargetJobId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    accessor.AddInParameter(insertCommand, "@TargetJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntry.TargetJobId));
                }

                // The affected-row count is ignored. Success is signalled only by the absence of
                // an exception.
                accessor.ExecuteNonQuery(insertCommand);
            }
            catch (DbException ex)
            {
                // Database failures on insert surface to callers as AuditCreateFailed, with the
                // DbException kept as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

        }

        /// <summary>
        /// Add an Audit entries
        /// </summary>
        /// <param name="auditEntryBulkDataCollection">An instance of <see cref="AuditEntryBulkDataCollection"/></param>
        public void AddAuditEntries(AuditEntryBulkDataCollection auditEntryBulkDataCollection)
        {
            // Only the collection itself is null-checked. Each item's AuditEntry is dereferenced
            // in the loop below without a check.
            ArgumentValidator.ValidateForNotNull("auditEntryBulkDataCollection", auditEntryBulkDataCollection);

            try
            {

                DatabaseAccessor accessor =
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // All rows are sent as one INSERT with one VALUES tuple per item, so the batch
                // costs a single round trip. Only nine columns are supplied here, so session
                // counts, category, license volume and job id are not written.
                StringBuilder sbInsertString = new StringBuilder();

                sbInsertString.Append(@"INSERT INTO AUDIT_LOG (SERVER_ID, AUDIT_TYPE, AUDIT_TIME,
                                    RESOURCE_ID, AUDIT_ENTRY_DESCRIPTION, RESOURCE_NAME, TARGET_RESOURCE_ID, TARGET_PROCESS_ID, SOURCE_IP)
                            VALUES ");

                // Row numbers start at 1 and must follow the same numbering as the counter i in
                // the binding loop, so that the placeholder names line up. With two items the text
                // ends in (@ServerId1, …, @SourceIp1),(@ServerId2, …, @SourceIp2) once the
                // trailing comma is trimmed.
                for (Int32 index = 1; index <= auditEntryBulkDataCollection.Count; index++)
                {
                    sbInsertString.Append("(@ServerId").Append(index)
                        .Append(", @AuditType").Append(index)
                        .Append(", @AuditTime").Append(index)
                        .Append(", @ResourceId").Append(index)
                        .Append(", @AuditEntryDesc").Append(index)
                        .Append(", @ResourceName").Append(index)
                        .Append(", @TargetResourceId").Append(index)
                        .Append(", @TargetProcessId").Append(index)
                        .Append(", @SourceIp").Append(index)
                        .Append("),");
                }

                // TrimEnd drops the comma appended after the last tuple, which would otherwise
                // leave the statement syntactically incomplete.
                DatabaseCommand insertCommand = accessor.GetSqlStringCommand(sbInsertString.ToString().TrimEnd(','));

                // The counter i advances once per enumerated item. It therefore pairs the nth item
                // with the nth VALUES tuple, provided enumeration yields exactly Count items.
                Int32 i = 1;
                foreach (AuditEntryBulkData auditEntryBulkData in auditEntryBulkDataCollection)
                {
                    // Unlike AddAuditEntry, the description here is always formatted from the type
                    // and the item's Parameters. Any AuditEntryDescription already set on the
                    // entry is not read.
                    String auditEntryDesc = DalsaTix.Common.Audit.AuditEntries.GetAuditEntryDescription(auditEntryBulkData.AuditEntry.AuditType, auditEntryBulkData.Parameters);
                    // Invariant culture keeps the suffix as plain digits, so "@ServerId" + "3"
                    // matches the placeholder text built above.
                    String indexString = Convert.ToString(i, CultureInfo.InvariantCulture);

                    accessor.AddInParameter(insertCommand, "@ServerId" + indexString, DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                    accessor.AddInParameter(insertCommand, "@AuditType" + indexString, DbType.Int32, auditEntryBulkData.AuditEntry.AuditType);
                    // DateTime.Now is read separately for each row, so rows in one batch can carry
                    // slightly different times.
                    accessor.AddInParameter(insertCommand, "@AuditTime" + indexString, DbType.DateTime, DateTime.Now);
                    // As in the single insert, ResourceId is converted unconditionally, while the
                    // target ids below get DBNull when empty.
                    accessor.AddInParameter(insertCommand, "@ResourceId" + indexString, DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntryBulkData.AuditEntry.ResourceId));

                    if (String.IsNullOrEmpty(auditEntryDesc))
                    {
                        accessor.AddInParameter(insertCommand, "@AuditEntryDesc" + indexString, DbType.String, DBNull.Value);
                    }
                    else
                    {
                        accessor.AddInParameter(insertCommand, "@AuditEntryDesc" + indexString, DbType.String, auditEntryDesc);
                    }

                    if (String.IsNullOrEmpty(auditEntryBulkData.AuditEntry.ResourceName))
                    {
                        accessor.AddInParameter(insertCommand, "@ResourceName" + indexString, DbType.String, DBNull.Value);
                    }
                    else
                    {
                        accessor.AddInParameter(insertCommand, "@ResourceName" + indexString, DbType.String, auditEntryBulkData.AuditEntry.ResourceName);
                    }

                    if (String.IsNullOrEmpty(auditEntryBulkData.AuditEntry.TargetResourceId))
                    {
                        accessor.AddInParameter(insertCommand, "@TargetResourceId" + indexString, DbType.Binary, DBNull.Value);
                    }
                    else
                    {
                        accessor.AddInParameter(insertCommand, "@TargetResourceId" + indexString, DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntryBulkData.AuditEntry.TargetResourceId));
                    }

                    if (String.IsNullOrEmpty(auditEntryBulkData.AuditEntry.TargetProcessId))
                    {
                        accessor.AddInParameter(insertCommand, "@TargetProcessId" + indexString, DbType.Binary, DBNull.Value);
                    }
                    else
                    {
                        accessor.AddInParameter(insertCommand, "@TargetProcessId" + indexString, DbType.Binary, BinaryConverter.ConvertStringToByte(auditEntryBulkData.AuditEntry.TargetProcessId));
                    }

					// The source IP always comes from the current request context. SourceIP on the
					// individual entries is not consulted in the batch path.
					accessor.AddInParameter(insertCommand, "@SourceIp" + indexString, DbType.String, WebRequestHelper.GetIPAddress());
                    i++;
                }

                // Because the batch runs as one statement, the rows are inserted together or not
                // at all.
                accessor.ExecuteNonQuery(insertCommand);
            }
            catch (DbException ex)
            {
                // Any database error for the batch is reported once as AuditCreateFailed. It does
                // not identify which row caused it.
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
        }

        /// <summary>
		/// Add an Audit entry description
		/// </summary>
		/// <param name="auditEntry">An instance of <see cref="AuditEntry"/></param>    
		/// <param name="auditEntryParameters">An array of parameters for the Audit entry format.</param>
		public void AddAuditDescription(AuditEntry auditEntry, params Object[] auditEntryParameters)
		{
			// The entry must be non-null, because its type is overwritten on the next line.
			ArgumentValidator.ValidateForNotNull("auditEntry", auditEntry);

			try
			{
				// The type is assigned on the caller's own object, so after this call the caller's
				// entry reports TypeChangesDescription. The row is then written through
				// AddAuditEntry with the same description rules.
				auditEntry.AuditType = AuditEntryType.TypeChangesDescription;
				this.AddAuditEntry(auditEntry, auditEntryParameters);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
			}
		}

        /// <summary>
        /// Removes all the audit log entries
        /// </summary>
        public void RemoveAllAuditLogEntries()
        {
            try
            {
                DatabaseAccessor accessor =
                        new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // TRUNCATE empties the whole table in one statement instead of deleting row by
                // row. On SQL Server it needs ALTER permission on the table, which is why
                // permission errors are separated out below.
                String deleteLogString = "TRUNCATE TABLE AUDIT_LOG";
                DatabaseCommand deleteLogCommand = accessor.GetSqlStringCommand(deleteLogString);

                accessor.ExecuteNonQuery(deleteLogCommand);

            }
            catch (DbException ex)
            {
                // A low-permission error is reported as ElevatedPermissionsRequired so callers can
                // tell it apart. Every other database error becomes AuditCreateFailed.
                if (DatabaseAccessor.IsLowPermissionConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ElevatedPermissionsRequired, ex);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
                }
            }

        }

        /// <summary>
        /// Remove an audit log entries for the specified dates and audit type
        /// </summary>
        /// <param name="auditType">Audit entry type</param>
        /// <param name="fromDate">specified date</param>
        /// <param name="toDate">specified date</param>
        /// <returns>True if deleted any records</returns>
        public Boolean RemoveAuditLogEntries(AuditEntryType auditType, DateTime fromDate, DateTime toDate)
        {
            try
            {
                DatabaseAccessor accessor =
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                DateTime toDateTemp;

                // A toDate exactly at midnight is widened to 23:59:59 of the same day, so a
                // date-only value covers that whole day. Otherwise the given time is kept and
                // fractional seconds are dropped. For example, 00:00:00 becomes 23:59:59, and
                // 14:30:15.750 becomes 14:30:15.
                if (toDate.TimeOfDay.TotalSeconds <= 0)
                {
                    toDateTemp = new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59);
                }
                else
                {
                    toDateTemp = new DateTime(toDate.Year, toDate.Month, toDate.Day, toDate.Hour, toDate.Minute, toDate.Second);
                }

                // TOP (@RecordsToDelete) limits each call to 10000 rows. The method returns true
                // whenever any row went, so clearing a large range takes repeated calls until it
                // returns false.
                String deleteString = "DELETE TOP (@RecordsToDelete) FROM AUDIT_LOG WHERE AUDIT_TIME >= @FromDate AND AUDIT_TIME <= @ToDate";

                // AuditEntryType.None means all types. The extra clause here and the @AuditType
                // parameter below are added under the same test and must stay paired.
                if (auditType != AuditEntryType.None)
                {
                    deleteString += " AND AUDIT_TYPE = @AuditType";
                }

                DatabaseCommand deleteCommand = accessor.GetSqlStringCommand(deleteString);
                // The timeout comes from application settings, because large deletes can exceed
                // the provider's default command timeout.
                deleteCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // fromDate is bound exactly as given, with no start-of-day adjustment. Only the
                // upper bound is widened.
                accessor.AddInParameter(deleteCommand, "@FromDate", DbType.DateTime, fromDate);
                accessor.AddInParameter(deleteCommand, "@ToDate", DbType.DateTime, toDateTemp);
                accessor.AddInParameter(deleteCommand, "@RecordsToDelete", DbType.Int32, 10000);

                if (auditType != AuditEntryType.None)
                {
                    accessor.AddInParameter(deleteCommand, "@AuditType", DbType.Int32, (Int32)auditType);
                }

                // The result is true only if this batch removed at least one row. It says nothing
                // about rows still left in the range.
                return accessor.ExecuteNonQuery(deleteCommand) > 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
        }

        /// <summary>
        /// Returns a collection of AuditType (item) objects.
        /// </summary>
        /// <returns>A collection of AuditType (item) objects</returns>      
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public AuditTypeCollection GetAuditEntryTypes()
        {
            // The collection is created before the query, so an empty collection is returned when
            // the table has no rows.
            AuditTypeCollection retCollection = new AuditTypeCollection();

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // Rows come back sorted by description. The one type bound below is left out of
                // the list.
                String selectString = "SELECT AUDIT_TYPE, AUDIT_DESCRIPTION FROM AUDIT_TYPE WHERE AUDIT_TYPE != @auditType ORDER BY AUDIT_DESCRIPTION";
                DatabaseCommand getAuditTypesCommand = accessor.GetSqlStringCommand(selectString);

                /* We shouldn't return Validate Entry Description in the Audit Type List */
                accessor.AddInParameter(getAuditTypesCommand, "@auditType", DbType.Int32, AuditEntryType.TypeValidateEntryDescription);

                using (DatabaseReader reader = accessor.ExecuteReader(getAuditTypesCommand))
                {
                    while (reader.Read())
                    {
                        AuditType auditEntryType = new AuditType();
                        // The stored number is cast straight to the enum. C# enum casts do not
                        // check values, so a number with no declared member still yields an enum
                        // value.
                        auditEntryType.AuditEntryType = (AuditEntryType)Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        auditEntryType.AuditDescription = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        retCollection.Add(auditEntryType);
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

            return retCollection;
        }

        /// <summary>
        /// Gets the specified audit entry types description.
        /// </summary>
        /// <param name="auditType">An integer specifying the audit entry type(
        /// <see cref="AuditEntryType"/>) retreived.  the audit entry types description.</param>
        /// <returns>A string of the audit entry type description.</returns>        
        public String GetAuditEntryTypeDescription(Int32 auditType)
        {
            // An empty string is returned when no AUDIT_TYPE row matches the given number. Only
            // the first matching row is read.
            String retDescription = String.Empty;

            try
            {
                DatabaseAccessor accessor = 
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                String selectString = "SELECT AUDIT_DESCRIPTION FROM AUDIT_TYPE WHERE AUDIT_TYPE = @auditType";
                DatabaseCommand getAuditTypesCommand = accessor.GetSqlStringCommand(selectString);

                accessor.AddInParameter(getAuditTypesCommand, "@auditType", DbType.Int32, auditType);

                using (DatabaseReader reader = accessor.ExecuteReader(getAuditTypesCommand))
                {
                    if (reader.Read())
                    {
                        retDescription = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
            
            return retDescription;
        }

        /// <summary>
        /// Get user license count based on license category
        /// </summary>
        /// <param name="licenseUsageFilter">Filter for getting user license count (category, from date, todate)</param>
        /// <returns>Number of users logged in based on license category</returns>
        public int GetUserSessionCountByCategory(LicenseUsageFilter licenseUsageFilter)
        {
            // The result stays 0 when the query returns no row or when the aggregate is NULL.
            int userCount = 0;
            // The filter must be non-null. Its Category is dereferenced below to get the id.
            ArgumentValidator.ValidateForNotNull("licenseUsageFilter", licenseUsageFilter);
            try
            {

                DatabaseAccessor accessor =
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // Takes the largest per-category session count among login entries for the
                // category. Date bounds are appended only when set, and each appended clause has
                // its parameter added under the same condition below.
                String selectString = @"SELECT MAX(USER_SESSION_COUNT_PER_CATEGORY) FROM AUDIT_LOG WHERE AUDIT_TYPE = @auditType AND
                TARGET_CATEGORY_ID = @CategoryId";

                if (licenseUsageFilter.StartDateTime != null)
                    selectString += " AND AUDIT_TIME >= @StartDateTime";
                if (licenseUsageFilter.EndDateTime != null)
                    selectString += " AND AUDIT_TIME <= @EndDateTime";


                DatabaseCommand getLicenseUsageCommand = accessor.GetSqlStringCommand(selectString);

                /* Get the most recent log_in audit type*/
                accessor.AddInParameter(getLicenseUsageCommand, "@auditType", DbType.Int32,
                                            (Int32)AuditEntryType.TypeUserLogin);
                accessor.AddInParameter(getLicenseUsageCommand, "@CategoryId", DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(licenseUsageFilter.Category.Id));
                if (licenseUsageFilter.StartDateTime != null)
                    accessor.AddInParameter(getLicenseUsageCommand, "@StartDateTime", DbType.DateTime, licenseUsageFilter.StartDateTime);
                if (licenseUsageFilter.EndDateTime != null)
                    accessor.AddInParameter(getLicenseUsageCommand, "@EndDateTime", DbType.DateTime, licenseUsageFilter.EndDateTime);

                using (DatabaseReader reader = accessor.ExecuteReader(getLicenseUsageCommand))
                {
                    // MAX without GROUP BY produces exactly one row, holding NULL when nothing
                    // matched. DBNull.ToString() returns an empty string, so the check maps no
                    // match to 0, and break stops after the first row.
                    while (reader.Read())
                    {
                        if (!String.IsNullOrEmpty(reader.GetColumnValue(0).ToString()))
                        {
                            userCount = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        break;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

            return userCount;

        }

        /// <summary>
        /// Get license volume used based on license category
        /// </summary>
        /// <param name="auditType">Audit Type</param>
        /// <param name="licenseUsageFilter">Filter for getting user license count (category, from date, todate)</param>
        /// <returns>Volume used based on license category</returns>
        public int GetLicenseVolumeUsedByCategory(int auditType, LicenseUsageFilter licenseUsageFilter)
        {
            // Returns 0 when no row matches, because SUM over no rows yields NULL, which the check
            // below skips.
            int licenseVolumeUsed = 0;
            ArgumentValidator.ValidateForNotNull("licenseUsageFilter", licenseUsageFilter);
            try
            {

                DatabaseAccessor accessor =
                    new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);

                // Unlike the session-count query, the audit type here comes from the caller. The
                // method therefore totals LICENSE_VOLUME_USED for whichever entry type the caller
                // chooses.
                String selectString = @"SELECT SUM(LICENSE_VOLUME_USED) FROM AUDIT_LOG WHERE AUDIT_TYPE = @auditType AND
                TARGET_CATEGORY_ID = @CategoryId";

                if (licenseUsageFilter.StartDateTime != null)
                    selectString += " AND AUDIT_TIME >= @StartDateTime";
                if (licenseUsageFilter.EndDateTime != null)
                    selectString += " AND AUDIT_TIME <= @EndDateTime";


                DatabaseCommand getLicenseUsageCommand = accessor.GetSqlStringCommand(selectString);

                accessor.AddInParameter(getLicenseUsageCommand, "@auditType", DbType.Int32,
                                            auditType);
                accessor.AddInParameter(getLicenseUsageCommand, "@CategoryId", DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(licenseUsageFilter.Category.Id));
                if (licenseUsageFilter.StartDateTime != null)
                    accessor.AddInParameter(getLicenseUsageCommand, "@StartDateTime", DbType.DateTime, licenseUsageFilter.StartDateTime);
                if (licenseUsageFilter.EndDateTime != null)
                    accessor.AddInParameter(getLicenseUsageCommand, "@EndDateTime", DbType.DateTime, licenseUsageFilter.EndDateTime);

                using (DatabaseReader reader = accessor.ExecuteReader(getLicenseUsageCommand))
                {
                    while (reader.Read())
                    {
                        // The same pattern as above: a NULL sum is detected through its empty
                        // string form, and only the first row of the single-row result is read.
                        if (!String.IsNullOrEmpty(reader.GetColumnValue(0).ToString()))
                        {
                            licenseVolumeUsed = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        break;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

            return licenseVolumeUsed;

        }

        /// <summary>
        /// Get collection of Audit Types, Categories, and Levels.
        /// </summary>
        /// <returns>Collection of Audit Types, Categories, and Levels</returns>
        public AuditCategorisations GetAuditCategorisations()
        {
            // The three lists are combined into one result. Only the audit types come from the
            // database.
            AuditCategorisations retCollection = new AuditCategorisations();
            AuditTypeCollection auditTypeCollection = new AuditTypeCollection();
            AuditCategoryCollection auditCategoryCollection = new AuditCategoryCollection();
            AuditLevelCollection auditLevelCollection = new AuditLevelCollection();

            try
            {
                // Audit types are loaded through GetAuditEntryTypes, so they arrive sorted by
                // description and exclude the validate-entry-description type.
                auditTypeCollection = GetAuditEntryTypes();

                // Categories and levels are built from every declared enum value, including a zero
                // or None member if the enum has one. Their descriptions come from the shared
                // AuditEntries helper.
                foreach (AuditEntryCategory auditEntryCategory in Enum.GetValues(typeof(AuditEntryCategory)))
                {
                    AuditCategory AuditCategoryType = new AuditCategory();
                    AuditCategoryType.AuditCategoryType = auditEntryCategory;
                    AuditCategoryType.AuditCategoryDescription = DalsaTix.Common.Audit.AuditEntries.GetAuditCategoryDescription(auditEntryCategory);
                    auditCategoryCollection.Add(AuditCategoryType);
                }

                foreach (AuditEntryLevel auditEntryLevel in Enum.GetValues(typeof(AuditEntryLevel)))
                {
                    AuditLevel auditLevelType = new AuditLevel();
                    auditLevelType.AuditEntryLevel = auditEntryLevel;
                    auditLevelType.AuditLevelDescription = DalsaTix.Common.Audit.AuditEntries.GetAuditLevelDescription(auditEntryLevel);
                    auditLevelCollection.Add(auditLevelType);
                }

                retCollection.AuditType = auditTypeCollection;
                retCollection.AuditCategory = auditCategoryCollection;
                retCollection.AuditLevel = auditLevelCollection;

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

            return retCollection;
        }

        /// <summary>
        /// Get Audit entries based on filters.
        /// </summary>
        /// <param name="filter">Filter criteria for audit entries</param>
        /// <returns>Collection of Audit entries</returns>
        public AuditEntryCollection GetAuditEntries(AuditEntriesFilter filter)
        {
            // The filter must be non-null. Its AuditTypes may be null or empty, in which case no
            // type condition is added.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            AuditEntryCollection retauditEntryCollection = new AuditEntryCollection();
            try
            {
                string typesFilterString = String.Empty;
                string whereClause = String.Empty;

                // The selected types become a comma-separated list of numbers. For types numbered
                // 3 and 7, the loop builds "3,7," and Substring trims it to "3,7".
                if (filter.AuditTypes != null && filter.AuditTypes.Count > 0)
                {
                    // Build the Audit Type IN clause
                    foreach (AuditType auditType in filter.AuditTypes)
                    {
                        typesFilterString += Convert.ToString((short)auditType.AuditEntryType, CultureInfo.InvariantCulture) + ",";
                    }
                    typesFilterString = typesFilterString.Substring(0, typesFilterString.Length - 1);
                }
                DatabaseAccessor accessor = new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);
                // Entries are read through a stored procedure. The extra conditions are passed to
                // it as text in @WhereClause, each fragment starting with " AND ".
                DatabaseCommand command = accessor.GetStoredProcCommand("AWSP_RETRIEVE_AUDIT_ENTRIES");
                // The timeout comes from application settings, because a wide date range can make
                // the retrieval slow.
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                if (filter.AuditTypes != null && filter.AuditTypes.Count > 0)
                {
                    whereClause = " AND AUDIT_LOG.AUDIT_TYPE IN (" + typesFilterString + ")";
                }

                // A category or level of zero or less adds no condition, so those values mean
                // "any".
                if ((Int16)filter.Category > 0)
                {
                    whereClause += " AND AUDIT_TYPE.AUDIT_CATEGORY = " + ((Int16)filter.Category).ToString();
                }

                if ((Int16)filter.Level > 0)
                {
                    whereClause += " AND AUDIT_TYPE.AUDIT_LEVEL = " + ((Int16)filter.Level).ToString();
                }

                accessor.AddInParameter(command, "@DateFrom", DbType.DateTime, filter.FromDateTime);
                // When IgnoreTimeInToDateTime is set, 23:59:59 is added to ToDateTime, so a
                // midnight value covers its whole day. A value with a time part is shifted by the
                // same amount.
                DateTime toDate = (!filter.IgnoreTimeInToDateTime) ? filter.ToDateTime : filter.ToDateTime.AddHours(23).AddMinutes(59).AddSeconds(59);
                accessor.AddInParameter(command, "@DateTo", DbType.DateTime, toDate);
                accessor.AddInParameter(command, "@WhereClause", DbType.String, whereClause);

                // Columns are read by position, 0 to 7, so the order of the procedure's result set
                // must stay: time, type description, entry description, resource name, category,
                // level, source IP, audit type.
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var resourceIdentity = new ResourceIdentity();
                        // Each row gets a fresh entry built with type None. The real type is
                        // assigned from column 7 afterwards.
                        AuditEntry auditEntry = new AuditEntry(AuditEntryType.None, resourceIdentity);
                        auditEntry.AuditTime = Convert.ToDateTime((reader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                        auditEntry.AuditDescription = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        auditEntry.AuditEntryDescription = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        auditEntry.ResourceName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        auditEntry.Category = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Category and level descriptions are computed in code from the numeric
                        // columns, not read from the database.
                        auditEntry.CategoryDescription = DalsaTix.Common.Audit.AuditEntries.GetAuditCategoryDescription((AuditEntryCategory)auditEntry.Category);
                        auditEntry.Level = Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        auditEntry.LevelDescription = DalsaTix.Common.Audit.AuditEntries.GetAuditLevelDescription((AuditEntryLevel)auditEntry.Level);
						auditEntry.SourceIP = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        auditEntry.Resource.AutomaticallyPopulate = false;
                        // The stored type number is cast to the enum without range checking.
                        auditEntry.AuditType = (AuditEntryType)Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        retauditEntryCollection.Add(auditEntry);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
            return retauditEntryCollection;
        }

        /// <summary>
        /// Returns the highest number of concurrent logged on user count during the specified time
        /// </summary>
        /// <param name="filter">Filter criteria for audit entries</param>
        /// <returns>The highest number of concurrent logged on user count during the specified time</returns>
        public int GetMaxNumberOfConcurrentLoggedOnUserCount(AuditEntriesFilter filter)
        {
            // The filter must be non-null, and its AuditTypes list must hold at least one item,
            // because only the first type is used.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            int userSessionCount = 0;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);
                // Returns the highest USER_SESSION_COUNT recorded for one audit type within the
                // date range. Both bounds are inclusive.
                string selectCommandText = "SELECT MAX(USER_SESSION_COUNT) FROM AUDIT_LOG WHERE AUDIT_TYPE = @AuditType AND AUDIT_TIME >= @DateFrom AND AUDIT_TIME <= @DateTo";
                DatabaseCommand selectCommand = accessor.GetSqlStringCommand(selectCommandText);
                selectCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                accessor.AddInParameter(selectCommand, "@AuditType", DbType.Int16, filter.AuditTypes[0].AuditEntryType);
                accessor.AddInParameter(selectCommand, "@DateFrom", DbType.DateTime, filter.FromDateTime);
                // ToDateTime is bound as given. This method does not widen it to the end of the
                // day as GetAuditEntries can.
                accessor.AddInParameter(selectCommand, "@DateTo", DbType.DateTime, filter.ToDateTime);
                // A NULL or missing scalar, which is what MAX returns when no rows match, is
                // reported as 0.
                userSessionCount = (accessor.ExecuteScalar(selectCommand)) == null || (accessor.ExecuteScalar(selectCommand)) == DBNull.Value ? 0 : Convert.ToInt32(accessor.ExecuteScalar(selectCommand), CultureInfo.InvariantCulture);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
            return userSessionCount;
        }
        #endregion

        #region IResourceHistoryRepository Members

        /// <summary>
        /// Returns a SkillLevelHistoryCollection from the Audit Database associated with
        /// the unique identifier of a Resource and/or Process
        /// </summary>
        /// <param name="resourceIdentity">An instance of ResourceIdentity containing</param>
        /// the identifier and name of the Resource to match on
        /// <param name="processIdentity">An instance of ProcessIdentity containing</param>
        /// the identifier and name of the process to match on
        /// <returns>The SkillLevelHistoryCollection of matched SkillLevelHistoryItem instantiated from the data source filtered
        /// by the associated process id</returns>
        public SkillLevelHistoryCollection GetSkillLevelHistory(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            // Both identities must be non-null. Either Id may be empty, but not both.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            SkillLevelHistoryCollection returnSkillLevelHistoryCollection = new SkillLevelHistoryCollection();
            SkillLevelHistory returnSkillLevelHistory = null;

            String selectString = null;
            bool useResourceId = false;
            bool useProcessId = false;

            try
            {
                // Both ids empty raises ResourceOrProcessRequired. One empty id selects a query on
                // the other alone. Two non-empty ids require both to match.
                if (resourceIdentity.Id.Length == 0 && processIdentity.Id.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceOrProcessRequired, null);
                }
                else if (processIdentity.Id.Length == 0)
                {
                    selectString = @"SELECT AUDIT_LOG.TARGET_RESOURCE_ID,AUDIT_LOG.TARGET_PROCESS_ID, 
										AUDIT_LOG.AUDIT_ENTRY_DESCRIPTION, AUDIT_LOG.AUDIT_TIME, AUDIT_LOG.RESOURCE_ID FROM AUDIT_LOG WHERE 
										AUDIT_LOG.TARGET_RESOURCE_ID = @ResourceId";
                    useResourceId = true;
                }
                else if (resourceIdentity.Id.Length == 0)
                {
                    selectString = @"SELECT AUDIT_LOG.TARGET_RESOURCE_ID,AUDIT_LOG.TARGET_PROCESS_ID, 
										AUDIT_LOG.AUDIT_ENTRY_DESCRIPTION, AUDIT_LOG.AUDIT_TIME, AUDIT_LOG.RESOURCE_ID FROM AUDIT_LOG WHERE 
										AUDIT_LOG.TARGET_PROCESS_ID = @ProcessId";
                    useProcessId = true;
                }
                else
                {
                    selectString = @"SELECT AUDIT_LOG.TARGET_RESOURCE_ID,AUDIT_LOG.TARGET_PROCESS_ID, 
										AUDIT_LOG.AUDIT_ENTRY_DESCRIPTION, AUDIT_LOG.AUDIT_TIME, AUDIT_LOG.RESOURCE_ID FROM AUDIT_LOG WHERE 
										AUDIT_LOG.TARGET_PROCESS_ID = @ProcessId AND AUDIT_LOG.TARGET_RESOURCE_ID = @ResourceId";
                    useProcessId = true;
                    useResourceId = true;
                }

                DatabaseAccessor accessor = new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(selectString);

                // The parameters added follow the flags set above, which record which placeholders
                // the chosen query contains.
                if (useProcessId)
                {
                    accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }

                if (useResourceId)
                {
                    accessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                // The repositories are created once and reused for every row. They resolve the
                // display names that AUDIT_LOG does not store.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // Each row costs three further lookups: the target resource name, the process name
                // and the modifying resource name.
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        returnSkillLevelHistory = new SkillLevelHistory();
                        // The history identity is the target resource of the audit row, not the
                        // resource that wrote it.
                        returnSkillLevelHistory.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));

                        ResourceIdentity resourceIdentityTemp = new ResourceIdentity();
                        resourceIdentityTemp.Id = returnSkillLevelHistory.Identity.Id;
                        returnSkillLevelHistory.Identity.Name = resourceRepository.GetResourceName(resourceIdentityTemp);
                        returnSkillLevelHistory.Process.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        returnSkillLevelHistory.Process.Name = processRepository.GetProcessNameUsingId(returnSkillLevelHistory.Process.Id);
                        // A NULL description becomes an empty comment. Trailing whitespace is
                        // trimmed from stored text.
                        returnSkillLevelHistory.Comment = reader.IsDBNull(2) ? String.Empty : Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        returnSkillLevelHistory.DateModified = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The RESOURCE_ID column, the resource that wrote the entry, is reported
                        // as the last modifier.
                        returnSkillLevelHistory.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));

                        ResourceIdentity resourceIdentityModTemp = new ResourceIdentity();
                        resourceIdentityModTemp.Id = returnSkillLevelHistory.LastModifiedBy.Id;
                        returnSkillLevelHistory.LastModifiedBy.Name = resourceRepository.GetResourceName(resourceIdentityModTemp);

                        returnSkillLevelHistoryCollection.Add(returnSkillLevelHistory);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }

            return returnSkillLevelHistoryCollection;

        }
        #endregion        

        #region Retention Policy Methods

        /// <summary>
        /// Deletes audit log entries based on the specified retention policy
        /// </summary>
        /// <param name="currentDateTime">Current date and time</param>
        /// <param name="retentionPolicyDuration">Retention policy duration</param>
        /// <returns>True if deleted any records</returns>
        public Boolean DeleteAuditLogEntries(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration)
        {
            // Retention-based purge. It removes entries older than a date derived from the current
            // time and the policy duration.
            ArgumentValidator.ValidateForNotNull("retentionPolicyDuration", retentionPolicyDuration);
            ArgumentValidator.ValidateForNotNull("currentDateTime", currentDateTime);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.AuditDBConnectionString, DatabaseType.SqlServer);
                // The comparison is strict, so entries exactly at the retention date are kept. As
                // with RemoveAuditLogEntries, each call deletes at most 10000 rows.
                String deleteString = "DELETE TOP (@RecordsToDelete) FROM AUDIT_LOG WHERE AUDIT_TIME < @RetentionDate";
                DatabaseCommand deleteCommand = accessor.GetSqlStringCommand(deleteString);
                deleteCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // The cutoff is computed by RetentionPolicyHelper from the supplied time and
                // duration, not from the database clock.
                DateTime retentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, retentionPolicyDuration);

                accessor.AddInParameter(deleteCommand, "@RetentionDate", DbType.DateTime, retentionDate);
                accessor.AddInParameter(deleteCommand, "@RecordsToDelete", DbType.Int32, 10000);

                // True means this batch removed something. Repeating the call until it returns
                // false clears everything older than the cutoff.
                return accessor.ExecuteNonQuery(deleteCommand) > 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AuditCreateFailed, ex);
            }
        }
        #endregion
    }
}
