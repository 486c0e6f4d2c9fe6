/*
 * Reads process-related data from the main database: the latest versions and names of skins, role
 * ids by name, state event data mappings, process ids in a category tree, process-local .NET
 * references, and whether a capture profile or activity form is referenced anywhere. Each method
 * opens a DatabaseAccessor on MainDBConnectionString, builds a SQL string, binds parameters, reads
 * rows through a DatabaseReader disposed by a using block, and maps columns by position into model
 * objects. Binary id columns become strings through BinaryConverter, and string ids are turned
 * back into bytes before binding. A DbException is rewrapped as a system exception with the common
 * data-access error code, while not-found cases raise user exceptions with their own codes. The
 * profile-in-use checks run a chain of XML queries against settings documents and stop at the
 * first match.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;

using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class implements the process repository operations that are common between different
    /// databases.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope="class",
        Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        
        #region IProcessRepository Members

        /// <summary>
        /// Returns one Skin per requested id, each at its highest stored version, with the name of
        /// the last modifying user taken from AW_RESOURCE. Ids that are not in PROCESS_SKIN produce
        /// no entry, so the result can be shorter than skinIds.
        /// </summary>
        public SkinCollection GetSkins(StringCollection skinIds)
        {
            ArgumentValidator.ValidateForNotNull("skinIds", skinIds);

            SkinCollection skins = new SkinCollection();

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                // The correlated subquery picks MAX(VERSION) per SKIN_ID, so a skin stored as
                // versions 1, 2 and 3 yields only its version 3 row. The LEFT OUTER JOIN keeps
                // skins whose LAST_MODIFIED_BY_USER has no matching resource row, and
                // RESOURCE_NAME is then null. The id list is placed into the IN clause by
                // GetCommaSeparatedValues rather than bound as parameters.
                string query = @"SELECT skin1.SKIN_ID, skin1.NAME, skin1.VERSION, skin1.LAST_MODIFIED_BY_USER, skin1.LAST_MODIFIED_DATE,RESOURCE.RESOURCE_NAME " +
                               "FROM PROCESS_SKIN skin1 LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = skin1.LAST_MODIFIED_BY_USER " +
                               "WHERE skin1.SKIN_ID IN (" + skinIds.GetCommaSeparatedValues(true) + ") AND VERSION = " +
                               "(SELECT MAX(skin2.VERSION) FROM PROCESS_SKIN skin2 WHERE skin2.SKIN_ID = skin1.SKIN_ID)";

                DatabaseCommand cmd = db.GetSqlStringCommand(query);

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        Skin skin = new Skin();
                        // Column indexes follow the SELECT order above, so reordering or adding
                        // columns there must be matched here. SKIN_ID and LAST_MODIFIED_BY_USER
                        // are binary columns and must be non-null, since DBNull cannot be cast to
                        // Byte[].
                        skin.SkinId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        skin.SkinName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        skin.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        skin.LastModifiedUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
                        skin.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // A null RESOURCE_NAME from the outer join becomes an empty string here,
                        // because Convert.ToString turns DBNull into String.Empty.
                        skin.LastModifiedUserName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        skins.Add(skin);
                    }
                }
            }
            catch (DbException e)
            {
                // Only DbException is rewrapped with the data-access error code; other exceptions
                // leave the method as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return skins;
        }

        /// <summary>
        /// Looks up the role id for roleIdentity.Name and writes it into the passed object, which
        /// is also the return value, so the caller's instance is changed in place. The name must be
        /// non-empty.
        /// </summary>
        public RoleIdentity GetRoleIdentity(RoleIdentity roleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleName", roleIdentity.Name);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                string query = @"SELECT ROLE_ID FROM BUSINESS_PROCESS_ROLES WHERE ROLE_NAME = @RoleName";

                DatabaseCommand cmd = db.GetSqlStringCommand(query);

                db.AddInParameter(cmd, "@RoleName", DbType.String, roleIdentity.Name);

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    // Only the first matching row is used, and any further rows with the same
                    // ROLE_NAME are ignored. When there is no row, a user exception with
                    // ErrorCodeRoleNotFound is raised and Id is left unchanged.
                    if (reader.Read())
                    {
                        roleIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorCodeRoleNotFound, null);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return roleIdentity;
        }

        /// <summary>
        /// This method returns the event mapping for the specified process and state.
        /// </summary>        
        public EventDefinitionDataMappingCollection GetProcessStateEventMappings(ProcessSummary processSummary, string stateName)
        {
            // Each STATE_EVENT_DATA row for the process id, version and state becomes one mapping
            // from a source variable to a target event data field, and the variable's display name
            // is resolved through variableRepository.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("stateName", stateName);

            EventDefinitionDataMappingCollection eventMappings = new EventDefinitionDataMappingCollection();

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                string query = @" SELECT DATA_FIELD_ID, VARIABLE_ID
                                FROM STATE_EVENT_DATA
                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND STATE = @State";

                DatabaseCommand cmd = db.GetSqlStringCommand(query);

                // The string process id is bound as binary and the version as decimal to match the
                // key columns. stateName is only null-checked, so an empty string is bound as is
                // and matches only rows stored with an empty state.
                db.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                db.AddInParameter(cmd, "@Version", DbType.Decimal, processSummary.Identity.Version);
                db.AddInParameter(cmd, "@State", DbType.String, stateName);

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        EventDefinitionDataMapping eventMapping = new EventDefinitionDataMapping();
                        // Both targets are created for every row so that the assignments below
                        // never reach a null object, even when a column is null.
                        eventMapping.TargetDataField = new EventDefinitionData();
                        eventMapping.SourceVariable = new VariableSummary();

                        // A null DATA_FIELD_ID leaves TargetDataField.Id at its default value.
                        if (!reader.IsDBNull(0))
                        {
                            eventMapping.TargetDataField.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        }

                        // variableIdentity is new for each row and carries the id, owner and
                        // version used for the display-name lookup.
                        VariableIdentity variableIdentity = new VariableIdentity();
                        if (!reader.IsDBNull(1))
                        {
                            // VARIABLE_ID is read as text and trimmed, so leading or trailing
                            // spaces stored in the column do not reach the id.
                            eventMapping.SourceVariable.Identity.Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            variableIdentity.Id = eventMapping.SourceVariable.Identity.Id;

                            // Case processes look the variable up under the associated case id at
                            // version 0, and other process types use the process's own id and
                            // version. For example, a non-case process at version 2 looks the
                            // variable up with the process id as owner and version 2.
                            if (processSummary.ProcessType == ProcessType.Case)
                            {
                                variableIdentity.Version = 0;
                                variableIdentity.OwnerId = processSummary.AssociatedCase.CaseId;
                            }
                            else
                            {
                                variableIdentity.Version = processSummary.Identity.Version;
                                variableIdentity.OwnerId = processSummary.Identity.Id;
                            }

                            eventMapping.SourceVariable.Identity.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);

                        }

                        // This is the fallback when the first lookup gave no name, or VARIABLE_ID
                        // was null so no lookup ran. The variable is then looked up again as a
                        // server-level variable owned by GlobalSettings.ServerId at version 0. In
                        // the null case the id passed is whatever SourceVariable.Identity.Id holds
                        // by default.
                        if (String.IsNullOrEmpty(eventMapping.SourceVariable.Identity.DisplayName))
                        {
                            variableIdentity.Id = eventMapping.SourceVariable.Identity.Id;
                            variableIdentity.OwnerId = GlobalSettings.ServerId;
                            variableIdentity.Version = 0;
                            eventMapping.SourceVariable.Identity.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);
                        }

                        // Every row is added, whether or not either lookup found a display name.
                        eventMappings.Add(eventMapping);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return eventMappings;
        }

        /// <summary>
        /// This method returns the comma seperated list of all the ids of the process matching the given category id.        
        /// Searches subcategories optionally.
        /// </summary>     
        public string GetProcessListForCategory(CategoryIdentity category, ProcessIdentity process, bool searchInSubcategories)
        {
            // Builds the IN list from the category id, optionally widened with its subcategory
            // ids, and adds process id and version filters when they are given. It returns the
            // matching process ids, formatted by db.FormatGuid and joined by commas, and an empty
            // string when nothing matches.
            ArgumentValidator.ValidateForNotNull("category", category);
            ArgumentValidator.ValidateForNotNull("process", process);

            DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
            string categoryProcesses = string.Empty;
            try
            {
                // A process id counts as given when it is non-empty, and a version counts as given
                // when it is greater than zero. Either filter can be used alone.
                bool isValidProcessId = !String.IsNullOrEmpty(process.Id);
                bool isValidVersion = process.Version > 0;
                string processIdClause = string.Empty;
                string versionClause = string.Empty;
                string query = string.Empty;
                // Ids are formatted by FormatGuid and written straight into the SQL text instead
                // of being bound, which lets the IN list hold any number of ids.
                string id = db.FormatGuid(category.Id);
                string processId = string.Empty;

                if (!string.IsNullOrEmpty(process.Id))
                {
                    processId = db.FormatGuid(process.Id);
                }

                if (searchInSubcategories)
                {
                    // The result of GetSubCategories is appended after a comma, so it must already
                    // be a comma-separated list in the same form FormatGuid produces. An empty
                    // result leaves the list as the single category id.
                    string subCategories = GetSubCategories(category, db);

                    if (!string.IsNullOrEmpty(subCategories))
                    {
                        id = id + "," + subCategories;
                    }
                }

                if (isValidProcessId)
                {
                    processIdClause = " AND PROCESS_ID =" + processId + " ";
                }

                if (isValidVersion)
                {
                    // The version is written with the invariant culture, so a value such as 2.5
                    // appears as "2.5" and never with a culture-specific comma that would split
                    // the SQL.
                    versionClause = " AND VERSION =" + process.Version.ToString(CultureInfo.InvariantCulture) + " ";
                }

                // DISTINCT is applied only when neither filter is set, because BUSINESS_PROCESS
                // holds a VERSION column and the same PROCESS_ID can then appear on several rows.
                // In that branch both clauses are empty strings; with a filter, rows are returned
                // as stored.
                if (!isValidProcessId && !isValidVersion)
                {
                    query = "SELECT DISTINCT PROCESS_ID FROM BUSINESS_PROCESS WHERE CATEGORY_ID IN( " + id + " ) " + processIdClause + versionClause + " ";
                }
                else
                {
                    query = "SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE CATEGORY_ID IN( " + id + " ) " + processIdClause + versionClause + " ";
                }

                DatabaseCommand cmd = db.GetSqlStringCommand(query);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // A comma is written before every id except the first, so three rows give
                        // "id1,id2,id3" with no leading or trailing comma. Each id goes through
                        // FormatGuid, the same form used for the input ids.
                        if (!string.IsNullOrEmpty(categoryProcesses))
                        {
                            categoryProcesses += ",";
                        }

                        string procId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        categoryProcesses += db.FormatGuid(procId);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return categoryProcesses;
        }

        /// <summary>
        /// Reports whether any process settings document or scan capture activity settings document
        /// names the given scan VRS profile id. Process-level settings are checked first, and the
        /// activity query runs only when that check found nothing.
        /// </summary>
        public bool IsScanVrsProfileInUse(ScanVrsProfileIdentity scanVrsProfile)
        {
            ArgumentValidator.ValidateForNotNull("scanVrsProfile", scanVrsProfile);

            bool isInUse = false;

            try
            {
                StringBuilder queryStr = new StringBuilder();
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                //Check for BusinessProcessSettings
                queryStr.Append("SELECT DISTINCT PROCESS_NAME FROM BUSINESS_PROCESS ");
                // SETTINGS_XML.exist returns 1 when the XQuery path selects at least one node.
                // sql:variable feeds the bound @ProfileId into the XQuery, and contains matches
                // when the Id text includes that value.
                queryStr.Append("WHERE SETTINGS_XML.exist('/BusinessProcessSettings/CaptureProcessSettings/ScanVrsProfiles/ScanVrsProfileIdentity/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                DatabaseCommand cmd = db.GetSqlStringCommand(queryStr.ToString());
                // A null profile id is bound as an empty string.
                db.AddInParameter(cmd, "@ProfileId", DbType.String, scanVrsProfile.Id ?? string.Empty);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    // One row with a non-null first column is enough to mark the profile as in
                    // use, and the remaining rows are not read.
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }

                if (!isInUse)
                {
                    //Check for ScanCaptureActivitySettings
                    queryStr.Clear();
                    queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                    queryStr.Append("WHERE SETTINGS_XML.exist('/ScanCaptureActivitySettings/ScanVrsProfiles/ScanVrsProfileIdentity/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                    cmd = db.GetSqlStringCommand(queryStr.ToString());
                    db.AddInParameter(cmd, "@ProfileId", DbType.String, scanVrsProfile.Id ?? string.Empty);
                    using (DatabaseReader reader = db.ExecuteReader(cmd))
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            isInUse = true;
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return isInUse;
        }

        /// <summary>
        /// Checks four places in order and stops at the first hit: process capture settings,
        /// separation/classification activity settings, scan capture activity settings, and then
        /// separation/classification settings inside the actions of a composite capture activity. A
        /// profile referenced only in the last place costs four queries.
        /// </summary>
        public bool IsSeparationProfileInUse(SeparationProfileIdentity separationProfile)
        {
            ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);

            bool isInUse = false;

            try
            {
                StringBuilder queryStr = new StringBuilder();
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                //Check for BusinessProcessSettings
                queryStr.Append("SELECT DISTINCT PROCESS_NAME FROM BUSINESS_PROCESS ");
                queryStr.Append("WHERE SETTINGS_XML.exist('/BusinessProcessSettings/CaptureProcessSettings/SeparationProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                DatabaseCommand cmd = db.GetSqlStringCommand(queryStr.ToString());
                db.AddInParameter(cmd, "@ProfileId", DbType.String, separationProfile.Id ?? string.Empty);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }

                if (!isInUse)
                {
                    //Check for SeparationClassificationCaptureActivitySettings
                    queryStr.Clear();
                    queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                    queryStr.Append("WHERE SETTINGS_XML.exist('/SeparationClassificationCaptureActivitySettings/SeparationProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                    cmd = db.GetSqlStringCommand(queryStr.ToString());
                    db.AddInParameter(cmd, "@ProfileId", DbType.String, separationProfile.Id ?? string.Empty);
                    using (DatabaseReader reader = db.ExecuteReader(cmd))
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            isInUse = true;
                        }
                    }

                    if (!isInUse)
                    {
                        //Check for ScanCaptureActivitySettings
                        queryStr.Clear();
                        queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                        queryStr.Append("WHERE SETTINGS_XML.exist('/ScanCaptureActivitySettings/SeparationProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                        cmd = db.GetSqlStringCommand(queryStr.ToString());
                        db.AddInParameter(cmd, "@ProfileId", DbType.String, separationProfile.Id ?? string.Empty);
                        using (DatabaseReader reader = db.ExecuteReader(cmd))
                        {
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                isInUse = true;
                            }
                        }

                        if (!isInUse)
                        {
                            //Check for CompositeCaptureActivitySettings
                            queryStr.Clear();
                            queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                            // This path looks only at Action elements directly under the composite
                            // activity's Actions element.
                            queryStr.Append("WHERE SETTINGS_XML.exist('/CompositeCaptureActivitySettings/Actions/Action/SeparationClassificationCaptureActivitySettings/SeparationProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");
                            cmd = db.GetSqlStringCommand(queryStr.ToString());
                            db.AddInParameter(cmd, "@ProfileId", DbType.String, separationProfile.Id ?? string.Empty);
                            using (DatabaseReader reader = db.ExecuteReader(cmd))
                            {
                                if (reader.Read() && !reader.IsDBNull(0))
                                {
                                    isInUse = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return isInUse;
        }

        /// <summary>
        /// Uses the same short-circuit pattern with three checks in order: process capture
        /// settings, barcode/patchcode detection activity settings, and then scan capture activity
        /// settings.
        /// </summary>
        public bool IsBarcodePatchcodeProfileInUse(BarcodePatchcodeProfileIdentity barcodePatchcodeProfile)
        {
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfile", barcodePatchcodeProfile);

            bool isInUse = false;

            try
            {
                StringBuilder queryStr = new StringBuilder();
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                //Check for BusinessProcessSettings
                queryStr.Append("SELECT DISTINCT PROCESS_NAME FROM BUSINESS_PROCESS ");
                queryStr.Append("WHERE SETTINGS_XML.exist('/BusinessProcessSettings/CaptureProcessSettings/BarcodePatchcodeProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                DatabaseCommand cmd = db.GetSqlStringCommand(queryStr.ToString());
                db.AddInParameter(cmd, "@ProfileId", DbType.String, barcodePatchcodeProfile.Id ?? string.Empty);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }

                if (!isInUse)
                {
                    //Check for BarcodePatchcodeDetectionActivitySettings
                    queryStr.Clear();
                    queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                    queryStr.Append("WHERE SETTINGS_XML.exist('/BarcodePatchcodeDetectionActivitySettings/BarcodePatchcodeProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                    cmd = db.GetSqlStringCommand(queryStr.ToString());
                    db.AddInParameter(cmd, "@ProfileId", DbType.String, barcodePatchcodeProfile.Id ?? string.Empty);
                    using (DatabaseReader reader = db.ExecuteReader(cmd))
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            isInUse = true;
                        }
                    }

                    if (!isInUse)
                    {
                        //Check for ScanCaptureActivitySettings
                        queryStr.Clear();
                        queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                        queryStr.Append("WHERE SETTINGS_XML.exist('/ScanCaptureActivitySettings/BarcodePatchcodeProfile/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                        cmd = db.GetSqlStringCommand(queryStr.ToString());
                        db.AddInParameter(cmd, "@ProfileId", DbType.String, barcodePatchcodeProfile.Id ?? string.Empty);
                        using (DatabaseReader reader = db.ExecuteReader(cmd))
                        {
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                isInUse = true;
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return isInUse;
        }

        /// <summary>
        /// Searches only activity settings, with no process-level check, and matches the profile id
        /// under PdfActivitySettings/PdfProfileId/Id.
        /// </summary>
        public bool IsPdfGenerationProfileInUse(PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            ArgumentValidator.ValidateForNotNull("pdfGenerationProfile", pdfGenerationProfile);

            bool isInUse = false;

            try
            {
                StringBuilder queryStr = new StringBuilder();
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                //Check for PdfActivitySettings
                queryStr.Append("SELECT DISTINCT PROCESS_ID FROM ACTIVITY ");
                queryStr.Append("WHERE SETTINGS_XML.exist('/PdfActivitySettings/PdfProfileId/Id/text()[contains(., sql:variable(\"@ProfileId\"))]')=1");

                DatabaseCommand cmd = db.GetSqlStringCommand(queryStr.ToString());
                db.AddInParameter(cmd, "@ProfileId", DbType.String, pdfGenerationProfile.Id ?? string.Empty);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return isInUse;
        }

        /// <summary>
        /// Reports whether an activity in some other process uses the same associated file name as
        /// the form, so a form used only by processIdentity itself counts as not in use. Matching
        /// is on formIdentity.Name, not on a form id.
        /// </summary>
        public bool IsActivityFormInUse(FormIdentity formIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", processIdentity.Id);

            bool isInUse = false;

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                string query = @" SELECT PROCESS_ID 
                                FROM ACTIVITY WHERE ASSOCIATED_FILE=@AssocitedFile AND PROCESS_ID != @ProcessId";

                DatabaseCommand cmd = db.GetSqlStringCommand(query);

                db.AddInParameter(cmd, "@AssocitedFile", DbType.String, formIdentity.Name);
                // The process id must be non-empty because it is converted to bytes for the
                // exclusion. PROCESS_ID != @ProcessId excludes every version of this process, not
                // just one.
                db.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    // Returns true from inside the using block on the first non-null row, and the
                    // reader is disposed before the method returns. Otherwise the method falls
                    // through and returns false.
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        return true;
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return isInUse;
        }

        /// <summary>
        /// Returns the name of one skin version: the exact version when version is above zero,
        /// otherwise the highest stored version. For example, version 3 looks for the row with
        /// VERSION = 3, while 0 or a negative value picks the latest.
        /// </summary>
        public string GetSkinName(string skinId, double version)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("SkinId", skinId);

            string skinName = string.Empty;

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                string query = string.Empty;
                bool isValidVersion = (version > 0);

                if (version > 0) //version known, load that for references
                {
                    query = "SELECT NAME FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = @Version";
                }
                else //version unknown, load latest for references
                {
                    // @SkinId appears twice in this query, and both occurrences refer to the
                    // single parameter bound below.
                    query = "SELECT NAME FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)";
                }

                DatabaseCommand cmd = db.GetSqlStringCommand(query);
                db.AddInParameter(cmd, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));

                // @Version is bound only on the branch whose query names it, so this condition
                // must stay in step with the one that chose the query.
                if (isValidVersion)
                {
                    db.AddInParameter(cmd, "@Version", DbType.Decimal, version);
                }

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        skinName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // No row, meaning an unknown skin id or a missing exact version, raises
                        // ErrorCodeSkinNotFound as a user exception.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorCodeSkinNotFound, null);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return skinName;
        }

        /// <summary>
        /// This method gets all the Local Dot net reference for the tool
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public DotNetReferenceCollection GetProcessLocalDotNetReferences(ProcessIdentity processIdentity, bool includeTaldeRoSdk = false)
        {
            // Lists the .NET references attached to one process version by joining
            // PROCESS_REFERENCE to REFERENCE, sorted by reference path. Unless includeTaldeRoSdk
            // is true, the reference whose path is exactly TaldeRo.Sdk.dll is left out.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            DotNetReferenceCollection referenceList = new DotNetReferenceCollection();

            string query = string.Empty;

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                query = @"SELECT A.REFERENCE_ID, A.REFERENCE, A.DESCRIPTION, A.SERVER_REF, A.LAST_MODIFIED_BY, A.LAST_MODIFIED_DATE, A.SERVER_ID, A.CATEGORY_ID, A.ASSEMBLY_LOAD_TYPE, 
                        B.REFERENCE_TYPE 
                        FROM REFERENCE A
                        JOIN PROCESS_REFERENCE B ON A.REFERENCE_ID = B.REFERENCE_ID 
                        WHERE B.PROCESS_ID = @ProcessId AND B.VERSION = @Version";

                // The filter and its parameter are added under the same condition below. Adding
                // one without the other would leave the query with a parameter it names but that
                // is not bound, or one that is bound but not named.
                if (!includeTaldeRoSdk)
                {
                    query += @" AND A.REFERENCE != @SystemReference 
                        ORDER BY REFERENCE";
                }
                else
                {
                    query += " ORDER BY REFERENCE";
                }

                DatabaseCommand cmd = db.GetSqlStringCommand(query);
         
                db.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                db.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);

                if (!includeTaldeRoSdk)
                {
                    db.AddInParameter(cmd, "@SystemReference", DbType.String, "TaldeRo.Sdk.dll");
                }

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        DotNetReference dotNetReference = new DotNetReference();
                        dotNetReference.ReferenceInfo = new DotNetReferenceIdentity();
                        // Columns are read by position in the SELECT order. REFERENCE_ID,
                        // SERVER_ID and CATEGORY_ID are binary and converted to strings, and they
                        // must be non-null for the Byte[] casts.
                        dotNetReference.ReferenceInfo.ReferenceId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        dotNetReference.ReferenceInfo.ReferencePath = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // DESCRIPTION is the only column checked for null, and when it is null
                        // Description keeps its default value.
                        if (!reader.IsDBNull(2))
                        {
                            dotNetReference.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        dotNetReference.ServerRef = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        dotNetReference.LastModifiedUser = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        dotNetReference.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        dotNetReference.ServerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
                        dotNetReference.Category = new CategoryIdentity();
                        dotNetReference.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(7));
                        dotNetReference.LoadAssemblyType = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        // REFERENCE_TYPE is read from PROCESS_REFERENCE rather than REFERENCE, so
                        // it is taken from the link between this process version and the
                        // reference.
                        dotNetReference.ReferenceInfo.ReferenceType = Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
              
                        referenceList.Add(dotNetReference);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCodeCommonDataAccessOperationFail, e);
            }

            return referenceList;
        }

        #endregion
      }
}
