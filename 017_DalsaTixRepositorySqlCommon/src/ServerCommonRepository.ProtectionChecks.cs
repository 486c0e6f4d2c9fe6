/*
 * Queries the main database for the identities of validators, lookups and work allocation rules,
 * filtered by category and/or last-modified date. It also checks whether an archive worker task
 * exists, reads scan VRS profiles from the server settings XML, and tests whether the latest
 * version of a business rule, form, form template, process or custom service has no type-0 access
 * token. Each public method opens its own DatabaseAccessor, builds one SQL text, binds parameters,
 * reads the rows and returns. Nothing is kept between calls, so the methods can be called in any
 * order. Every DbException is rethrown as a system exception with ErrorCode.DatabaseAccessError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Gets the global validator categories.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        public ValidatorIdentityCollection GetGlobalValidatorIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // A null filter fails here, before any SQL is built or any connection string is read.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            string commaSeparatedCategories = null;
            string sqlCommand = null;
            // The categories are joined only when at least one is present. Otherwise the string
            // stays null, and that null is what the branches below test to choose a query or to
            // return early.
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                commaSeparatedCategories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }

            var globalValidatorIdentities = new ValidatorIdentityCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // The category filter is checked first, so when both flags are set the
                // category-only query is chosen.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategories == null)
                    {
                        // When filtering by category with no categories to filter on, the database
                        // is not touched and an empty collection is returned.
                        return globalValidatorIdentities;
                    }

                    // The category values are spliced directly into the IN list. Only the dates go
                    // through parameters.
                    sqlCommand = @"SELECT ID, NAME FROM FIELD_VALIDATOR WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    // Example: with the date filter, no categories and an end date, the text
                    // becomes "... WHERE LAST_MODIFIED_DATE >= @StartLastModifiedDate AND
                    // LAST_MODIFIED_DATE <= @EndLastModifiedDate".
                    if (commaSeparatedCategories != null)
                    {
                        sqlCommand = @"SELECT ID, NAME FROM FIELD_VALIDATOR WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                        if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        {
                            sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                        }
                    }
                    else
                    {
                        sqlCommand = @"SELECT ID, NAME FROM FIELD_VALIDATOR WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                        if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        {
                            sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                        }
                    }
                }

                // Only reached with null SQL when neither filter flag is set, so that case yields
                // an empty collection rather than every validator.
                if (sqlCommand == null)
                {
                    return globalValidatorIdentities;
                }

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(sqlCommand);


                // The date parameters are bound only under the date-filter flag, matching the
                // placeholders that the date-filter query texts contain. The end date is bound
                // only when the caller supplied one.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    accessor.AddInParameter(selectCmd, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        accessor.AddInParameter(selectCmd, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                // The using block disposes the reader even when row mapping throws partway
                // through.
                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    while (reader.Read())
                    {
                        var validatorIdentity = new ValidatorIdentity();

                        // The ID column is read as a byte array and turned into a string. A DBNull
                        // there fails the cast with an InvalidCastException, which the DbException
                        // handler below does not translate.
                        validatorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        validatorIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Each row is added to the result through AddUniqueValidator rather than a
                        // plain Add.
                        globalValidatorIdentities.AddUniqueValidator(validatorIdentity);
                    }

                }
            }
            catch (DbException ex)
            {
                // Only database exceptions are translated. Argument validation failures and
                // conversion errors reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            return globalValidatorIdentities;
        }


        /// <summary>
        /// Gets the lookup identities for categories.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        public LookupIdentityCollection GetLookupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // This follows the same filter rules as the validator query, but against
            // STATIC_DATA_LIST, with one difference in the no-flag case.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            string commaSeparatedCategories = null;
            string sqlCommand = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                commaSeparatedCategories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }

            var lookupIdentities = new LookupIdentityCollection();


            try
            {

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                // This category query is the default. When neither UseCategoryFilter nor
                // UseModifiedDateFilter is set, it is executed as written here instead of
                // returning an empty collection.
                sqlCommand = @"SELECT ID, NAME FROM STATIC_DATA_LIST WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";

                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategories == null)
                    {
                        // When filtering by category with no categories, an empty collection is
                        // returned without a query.
                        return lookupIdentities;
                    }

                    sqlCommand = @"SELECT ID, NAME FROM STATIC_DATA_LIST WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories != null)
                {
                    // With the date filter and categories present, both conditions apply together,
                    // joined by AND.
                    sqlCommand = @"SELECT ID, NAME FROM STATIC_DATA_LIST WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories == null)
                {
                    // With the date filter but no categories, only the date range restricts the
                    // rows.
                    sqlCommand = @"SELECT ID, NAME FROM STATIC_DATA_LIST WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(sqlCommand);

                // Parameters follow the date-filter flag alone, independent of which branch
                // supplied the query text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    accessor.AddInParameter(selectCmd, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        accessor.AddInParameter(selectCmd, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }
                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    while (reader.Read())
                    {
                        var lookupIdentity = new LookupIdentity();

                        // The binary ID is converted to its string form. The name goes through the
                        // invariant culture.
                        lookupIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        lookupIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        lookupIdentities.AddUniqueLookup(lookupIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                // The DbException is wrapped so callers see the repository's own error code rather
                // than the provider exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
            return lookupIdentities;
        }

        /// <summary>
        /// Gets the work allocation identities for categories.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        public WorkAllocationRuleIdentityCollection GetWorkAllocationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // This mirrors the lookup query, including the default category query when no flag is
            // set, but reads WORK_ALLOCATION_RULE.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            string commaSeparatedCategories = null;
            string sqlCommand = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                commaSeparatedCategories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
            }


            var workAllocationIdentities = new WorkAllocationRuleIdentityCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                // This table exposes its identity as RULE_ID and RULE_NAME, which map to Id and
                // Name below.
                sqlCommand = @"SELECT RULE_ID, RULE_NAME FROM WORK_ALLOCATION_RULE WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";

                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (commaSeparatedCategories == null)
                    {
                        // An empty result for a category filter without categories, with no
                        // database round trip.
                        return workAllocationIdentities;
                    }

                    sqlCommand = @"SELECT RULE_ID, RULE_NAME FROM WORK_ALLOCATION_RULE WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories != null)
                {
                    sqlCommand = @"SELECT RULE_ID, RULE_NAME FROM WORK_ALLOCATION_RULE WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories == null)
                {
                    sqlCommand = @"SELECT RULE_ID, RULE_NAME FROM WORK_ALLOCATION_RULE WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sqlCommand = sqlCommand + " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                // By this point sqlCommand is always assigned, because the default text from above
                // survives when no branch matches.
                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(sqlCommand);
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    accessor.AddInParameter(selectCmd, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        accessor.AddInParameter(selectCmd, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }
                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    while (reader.Read())
                    {
                        var workAllocation = new WorkAllocationRuleIdentity();

                        // Column 0 is RULE_ID as binary and column 1 is RULE_NAME, in the order
                        // the SELECT lists them.
                        workAllocation.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workAllocation.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Rows are collected through AddUnique on the rule identity collection.
                        workAllocationIdentities.AddUnique(workAllocation);
                    }

                }
            }
            catch (DbException ex)
            {
                // Only DbException is mapped to DatabaseAccessError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
            return workAllocationIdentities;
        }

        /// <summary>
        /// Checks the archive worker task already exists.
        /// </summary>
        public bool ArchiveWorkerTaskAlreadyExists()
        {
            // Reports whether at least one WORKER_TASK row has the archive job task type.
            try
            {
                // The NOLOCK table hint makes SQL Server read without taking shared locks, so
                // uncommitted rows can be counted.
                string sqlCommand = @"SELECT COUNT(NAME) FROM WORKER_TASK (NOLOCK) WHERE TASK_TYPE = @TaskType";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(sqlCommand);
                // The enum value is cast to short to match the Int16 parameter type declared for
                // TASK_TYPE.
                accessor.AddInParameter(selectCmd, "@TaskType", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.WorkerTaskType.ArchiveJobTask);

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    if (reader.Read())
                    {
                        // COUNT always yields one row, so a count of 0 falls through to the false
                        // return below.
                        if (Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }
            return false;
        }
        /// <summary>
        /// Gets the scan VRS profiles configuration.
        /// </summary>
        /// <param name="vrsProfileIdentities">The VRS profile identities.</param>
        public ScanVrsProfileCollection GetScanVrsProfilesConfiguration(ScanVrsProfileIdentityCollection vrsProfileIdentities)
        {
            // An empty collection is returned when no settings row exists or the SERVER_SETTINGS
            // column is null.
            var scanVrsProfiles = new ScanVrsProfileCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // Only the first row of the join is read, so with several known servers the
                // settings come from whichever row the database returns first.
                string sqlCommand = "SELECT SERVER_SETTINGS FROM SERVER_DATA WITH (NOLOCK) " +
                                    "INNER JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = SERVER_DATA.SERVER_ID";

                DatabaseCommand selectCommand = accessor.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader reader = accessor.ExecuteReader(selectCommand))
                {
                    // Both checks are needed: no row at all and a null settings value each leave
                    // the result empty.
                    if (reader.Read() && !reader.IsDBNull(0))
                    {


                        // The stored XML must contain a ServerSettingsServerEntity node. Its inner
                        // XML is deserialized, and if the node is absent, Item(0) returns null and
                        // the access throws a NullReferenceException that is not translated.
                        var serverSettings = (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(
                            XmlHelper.GetXmlDocument(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), null).SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml,
                            typeof(ServerSettingsServerEntity));

                        // A null or empty identity list selects every configured profile, in the
                        // order they appear in the settings.
                        if (vrsProfileIdentities == null || vrsProfileIdentities.Count == 0)
                        //if no specific cc profile(s) was passed then select all profiles
                        {
                            scanVrsProfiles.AddRange(serverSettings.CaptureProfiles.ScanVrsProfiles);
                        }
                        else
                        {
                            //only select the profile(s) in the identity list
                            foreach (ScanVrsProfileIdentity vrsProfileIdentity in vrsProfileIdentities)
                            {
                                // For each requested identity, only the first matching profile is
                                // taken, so the output keeps the order of the request list.
                                ScanVrsProfile vrsProfile = serverSettings.CaptureProfiles.ScanVrsProfiles.FirstOrDefault(x =>
                                {
                                    // The Id is preferred when it is set. An identity with an
                                    // empty Id is matched by Name instead. Example: {Id="",
                                    // Name="A4"} selects the first profile named "A4".
                                    if (!String.IsNullOrEmpty(vrsProfileIdentity.Id))
                                        return x.Identity.Id == vrsProfileIdentity.Id;
                                    else
                                        return x.Identity.Name == vrsProfileIdentity.Name;
                                });

                                // Identities with no matching profile are skipped silently instead
                                // of raising an error.
                                if (vrsProfile != null)
                                {
                                    scanVrsProfiles.Add(vrsProfile);
                                }
                            }
                        }

                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // Profiles are added once per matching identity, so repeated identities in the request
            // add the same profile again.
            return scanVrsProfiles;
        }
        /// <summary>
        /// Checks if business rule is protected.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        public bool CheckIfBusinessRuleProtected(ProcessIdentity processIdentity)
        {
            // Both the identity and its Id must be present, because the Id is converted to binary
            // for the query parameter.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
            bool isProtected = false;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // The LEFT JOIN with "OWNER_ID IS NULL" keeps only the latest version of a
                // PROCESS_TYPE 5 row that has no ACCESS_TYPE 0 token for that same version.
                var selectQry = @"SELECT BP1.PROCESS_ID
                            FROM BUSINESS_PROCESS BP1 
                            LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                        AND ACCESS_TYPE = 0 
                                        AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                        WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                        AND BP1.PROCESS_TYPE = 5 
                                        AND ACCESS_TOKEN.OWNER_ID IS NULL";


                // The ID restriction is appended as a parameter, so the check covers the one
                // requested process.
                selectQry = selectQry + " AND BP1.PROCESS_ID = @ProcessId ";


                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(selectQry.ToString());
                // The string Id is converted to bytes because PROCESS_ID is compared as binary.
                accessor.AddInParameter(selectCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte
                    (processIdentity.Id));

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    // Any returned row sets the flag. Unlike the methods below, this one does not
                    // copy the version back.
                    while (reader.Read())
                    {
                        isProtected = true;
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // false means either no PROCESS_TYPE 5 process has this Id, or its latest version has
            // a matching token.
            return isProtected;

        }
        /// <summary>
        /// Checks if form is protected.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public bool CheckIfFormProtected(ref FormIdentity formIdentity)
        {
            // The Id is required because it becomes the binary @FormId parameter.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formIdentity id", formIdentity.Id);
            bool isProtected = false;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // Example: a form with versions 1 and 2 and a type-0 token only on version 1
                // returns version 2, so the result is true with Version 2. If version 2 has the
                // token, no row is returned.
                var selectQry = @"SELECT FRM1.ID, FRM1.VERSION 
                                FROM FORM FRM1 
                                LEFT JOIN ACCESS_TOKEN ON FRM1.ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = FRM1.VERSION 
                                            WHERE FRM1.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = FRM1.ID)
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";
                // The form ID is appended as a parameter after the latest-version and no-token
                // conditions.
                selectQry = selectQry + " AND FRM1.ID = @FormId ";

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(selectQry.ToString());
                accessor.AddInParameter(selectCmd, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte
                    (formIdentity.Id));

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    // If several rows come back, the loop leaves Version set from the last one
                    // read.
                    while (reader.Read())
                    {
                        isProtected = true;
                        // The caller's identity object is updated with the latest version number,
                        // converted to double.
                        formIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // On false, formIdentity.Version keeps whatever value the caller passed in.
            return isProtected;
        }
        /// <summary>
        /// Checks if form template is protected.
        /// </summary>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        public bool CheckIfFormTemplateProtected(ref FormTemplateIdentity formTemplateIdentity)
        {
            // This follows the same rules as the form check, applied to FORM_TEMPLATE rows.
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplateIdentity id", formTemplateIdentity.Id);
            bool isProtected = false;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // A row is returned only when the template's highest version has no ACCESS_TYPE 0
                // token with the same version.
                var selectQry = @"SELECT FRMT1.ID, FRMT1.VERSION 
                                FROM FORM_TEMPLATE FRMT1 
                                LEFT JOIN ACCESS_TOKEN ON FRMT1.ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = FRMT1.VERSION 
                                            WHERE FRMT1.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = FRMT1.ID)
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";
                selectQry = selectQry + " AND FRMT1.ID = @FormTemplateId ";

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(selectQry.ToString());
                accessor.AddInParameter(selectCmd, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte
                    (formTemplateIdentity.Id));

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    while (reader.Read())
                    {
                        isProtected = true;
                        // The found version is written back into the caller's template identity.
                        // It is untouched when no row matches.
                        formTemplateIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // true together with an updated Version means the latest template version has no
            // matching token.
            return isProtected;
        }

        /// <summary>
        /// Checks if process is protected.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        public bool CheckIfProcessProtected(ref ProcessIdentity processIdentity)
        {
            // A null identity or an empty Id is rejected before any database access.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
            bool isProtected = false;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // Only PROCESS_TYPE values 0, 1 and 2 qualify here. Type 5 is handled by
                // CheckIfBusinessRuleProtected and type 6 by CheckIfCustomServiceProtected.
                var selectQry = @"SELECT BP1.PROCESS_ID, BP1.VERSION 
                            FROM BUSINESS_PROCESS BP1 
                            LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                        AND ACCESS_TYPE = 0 
                                        AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                        WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                        AND BP1.PROCESS_TYPE IN (0, 1, 2)  
                                        AND ACCESS_TOKEN.OWNER_ID IS NULL";
                selectQry = selectQry + " AND BP1.PROCESS_ID = @ProcessId ";

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(selectQry.ToString());
                accessor.AddInParameter(selectCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte
                    (processIdentity.Id));

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    while (reader.Read())
                    {
                        isProtected = true;
                        // The latest version of the unprotected-token match is copied into the
                        // caller's identity.
                        processIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // false leaves processIdentity.Version unchanged.
            return isProtected;
        }

        /// <summary>
        /// Checks if custom service is protected.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        public bool CheckIfCustomServiceProtected(ref ProcessIdentity processIdentity)
        {
            // This is the same check as for processes, restricted to PROCESS_TYPE 6.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
            bool isProtected = false;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // A row is returned only for the newest version of a type-6 process that lacks an
                // ACCESS_TYPE 0 token for that version.
                var selectQry = @"SELECT BP1.PROCESS_ID, BP1.VERSION 
                            FROM BUSINESS_PROCESS BP1 
                            LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                        AND ACCESS_TYPE = 0 
                                        AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                        WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                        AND BP1.PROCESS_TYPE = 6  
                                        AND ACCESS_TOKEN.OWNER_ID IS NULL";
                selectQry = selectQry + " AND BP1.PROCESS_ID = @ProcessId ";

                DatabaseCommand selectCmd = accessor.GetSqlStringCommand(selectQry.ToString());
                accessor.AddInParameter(selectCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte
                    (processIdentity.Id));

                using (DatabaseReader reader = accessor.ExecuteReader(selectCmd))
                {
                    // Only the first row is read, unlike the loops in the other checks, so Version
                    // comes from the first row returned.
                    if (reader.Read())
                    {
                        isProtected = true;
                        processIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, ex);
            }

            // The flag is set only when a row was found. A DbException raised earlier is rethrown
            // as DatabaseAccessError instead of returning.
            return isProtected;
        }
    }
}
