/*
 * Reads capture control layouts from the CAPTURE_CONTROL_LAYOUT table, builds unique form and form
 * template names by probing the FORM and FORM_TEMPLATE tables, checks FORM_REFERENCE for uses of a
 * reference, and resolves per-device forms, latest form versions and localised form titles. Each
 * query method opens its own DatabaseAccessor on MainDBConnectionString, maps reader columns by
 * their position in the SELECT list, and rethrows any DbException as a system exception carrying
 * ErrorCode.DatabaseError. Binary ID columns become strings through BinaryConverter when read and
 * are turned back into bytes when bound as parameters. The two name generators call the private
 * uniqueness checks in a loop, running one query per candidate name until a free one is found.
 */
#region REFERENCES
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// <para>This file contains methods for FormRepository.</para>
    /// </summary>
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        /// <summary>
        /// Method to get the capture control layout XML given the capture control layout ID.
        /// </summary>
        /// <param name="identity">CaptureControlLayoutIdentity</param>
        /// <returns>CaptureControlLayout</returns>
        public CaptureControlLayout GetCaptureControlLayout(CaptureControlLayoutIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);

            CaptureControlLayout retsult = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                string queryCommand = @"SELECT ID, NAME, CONTROL_TYPE, LAYOUT_TYPE, IS_DEFAULT, LAYOUT_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID
                                FROM CAPTURE_CONTROL_LAYOUT
                                WHERE ID = @Id ";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                // The string identity is converted back to bytes because the ID column is bound as
                // DbType.Binary; the same conversion is used for every ID parameter in this class.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, so the result describes a single layout even if
                    // the query returned more than one row.
                    if (dbReader.Read())
                    {
                        retsult = new CaptureControlLayout();
                        retsult.Identity = new CaptureControlLayoutIdentity();
                        // Ordinals 0 to 7 follow the column order of the SELECT above, so adding
                        // or reordering columns in the query means shifting every GetColumnValue
                        // index here as well.
                        retsult.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        retsult.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        retsult.CaptureControlType = (FormControlType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        retsult.LayoutType = (CaptureControlLayoutType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        retsult.IsDefault = Convert.ToBoolean(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string layoutXml = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // LAYOUT_XML is stored as text and rebuilt into a LayoutPanelCollection by
                        // XmlConverter; the cast assumes the converter returns that exact type for
                        // the requested typeof.
                        retsult.Layout = (LayoutPanelCollection)XmlConverter.ConvertFromXml(layoutXml, typeof(LayoutPanelCollection));
                        retsult.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        retsult.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        retsult.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                    }
                    else
                    {
                        // A missing ID is reported as a user error rather than returned as null,
                        // unlike GetDefaultCaptureControlLayout, which returns null when nothing
                        // matches.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CAPTURE_CONTROL_LAYOUT_NOT_FOUND, null);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            return retsult;
        }

        /// <summary>
        /// Method to get the capture control layout XML given the capture control type.
        /// </summary>
        /// <param name="captureControlType">FormControlType</param>
        /// <returns>CaptureControlLayout</returns>
        public CaptureControlLayout GetDefaultCaptureControlLayout(FormControlType captureControlType)
        {
            // Stays null when no layout of this control type is flagged as default, so callers
            // receive null and no exception in that case.
            CaptureControlLayout retsult = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // When several rows of the same control type are flagged IS_DEFAULT, ordering by
                // NAME and reading only the first row picks the alphabetically first one, e.g. a
                // layout named "Alpha" wins over one named "Beta".
                string queryCommand = @"SELECT ID, NAME, CONTROL_TYPE, LAYOUT_TYPE, IS_DEFAULT, LAYOUT_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID
                                FROM CAPTURE_CONTROL_LAYOUT
                                WHERE CONTROL_TYPE = @ControlType AND IS_DEFAULT =@IsDefault ORDER BY NAME ASC";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                // The enum is cast to short to match the Int16 parameter; reading rows back
                // reverses this with Convert.ToInt16 and a cast to FormControlType.
                databaseAccessor.AddInParameter(dbCommand, "@ControlType", DbType.Int16, (short)captureControlType);
                databaseAccessor.AddInParameter(dbCommand, "@IsDefault", DbType.Boolean, true);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        retsult = new CaptureControlLayout();
                        retsult.Identity = new CaptureControlLayoutIdentity();
                        retsult.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        retsult.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        retsult.CaptureControlType = (FormControlType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        retsult.LayoutType = (CaptureControlLayoutType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        retsult.IsDefault = Convert.ToBoolean(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string layoutXml = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        retsult.Layout = (LayoutPanelCollection)XmlConverter.ConvertFromXml(layoutXml, typeof(LayoutPanelCollection));
                        retsult.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        retsult.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        retsult.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                    }
                }

            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            return retsult;
        }

        /// <summary>
        /// Get collection of capture control layout identities for the given capture control type
        /// </summary>
        /// <param name="captureControlType">FormControlType</param>
        /// <returns>CaptureControlLayoutIdentityCollection</returns>
        public CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(FormControlType captureControlType)
        {
            // Created before the query runs so that a control type with no layouts yields an empty
            // collection, not null.
            CaptureControlLayoutIdentityCollection retsult = new CaptureControlLayoutIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Only ID and NAME are selected, so this listing never loads or deserializes any
                // layout XML.
                string queryCommand = @"SELECT ID, NAME
                                FROM CAPTURE_CONTROL_LAYOUT
                                WHERE CONTROL_TYPE = @ControlType ORDER BY NAME ASC";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                databaseAccessor.AddInParameter(dbCommand, "@ControlType", DbType.Int16, (short)captureControlType);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each row becomes one identity, added in NAME order as the query sorts them.
                    while (dbReader.Read())
                    {
                        CaptureControlLayoutIdentity identity = new CaptureControlLayoutIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        retsult.Add(identity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            return retsult;
        }

        /// <summary>
        /// Gets all capture control layouts.
        /// </summary>
        /// <returns>CaptureControlLayoutSummaryCollection</returns>
        public CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts()
        {
            CaptureControlLayoutSummaryCollection retsult = new CaptureControlLayoutSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // No WHERE clause: every layout of every control type is listed, sorted by name,
                // with its type and default flag but without its layout XML.
                string queryCommand = @"SELECT ID, NAME, CONTROL_TYPE, IS_DEFAULT
                                FROM CAPTURE_CONTROL_LAYOUT ORDER BY NAME ASC";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        CaptureControlLayoutSummary summary = new CaptureControlLayoutSummary();
                        CaptureControlLayoutIdentity identity = new CaptureControlLayoutIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.Identity = identity;

                        summary.CaptureControlType = (FormControlType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        summary.IsDefault = Convert.ToBoolean(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        retsult.Add(summary);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            return retsult;
        }

        /// <summary>
        /// Method to get a CaptureControlLayoutCollection by list of identities.
        /// </summary>
        /// <param name="identityCollection">StringCollection</param>
        /// <returns>CaptureControlLayoutCollection</returns>
        public CaptureControlLayoutCollection GetCaptureControlLayoutsByIdentities(StringCollection identityCollection)
        {
            // A null collection fails validation here, whereas an empty one passes and is handled
            // by the early return below.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);

            CaptureControlLayoutCollection retsult = new CaptureControlLayoutCollection();
            // Returning early avoids a database round trip and an IN list with no placeholders,
            // which would not be valid SQL.
            if (!identityCollection.Any())
            {
                return retsult;
            }
            
            try
            {
                // Builds one placeholder per identity from its position, e.g. three identities
                // produce "@Id0, @Id1, @Id2" inside the IN list.
                string identityString = string.Join(", ", identityCollection.Select((id, index) => "@Id" + index.ToString(CultureInfo.InvariantCulture)));

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                string queryCommand = @"SELECT ID, NAME, CONTROL_TYPE, LAYOUT_TYPE, IS_DEFAULT, LAYOUT_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID
                                FROM CAPTURE_CONTROL_LAYOUT
                            WHERE ID IN ( " + identityString + ")";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                // The counter walks the collection in the same order as the Select that built the
                // placeholders, so the third identity is bound to @Id2; the two loops must stay in
                // step or names and values will not line up.
                int parameterIndex = 0;
                foreach (string id in identityCollection)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Id" + parameterIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                    parameterIndex++;
                }

                // Rows arrive in the order the database returns them, not the order of the input,
                // and identities with no matching row are simply absent from the result with no
                // error raised.
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        CaptureControlLayout layout = new CaptureControlLayout();
                        layout.Identity = new CaptureControlLayoutIdentity();
                        layout.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        layout.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        layout.CaptureControlType = (FormControlType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        layout.LayoutType = (CaptureControlLayoutType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        layout.IsDefault = Convert.ToBoolean(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string layoutXml = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        layout.Layout = (LayoutPanelCollection)XmlConverter.ConvertFromXml(layoutXml, typeof(LayoutPanelCollection));
                        layout.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        layout.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        layout.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));

                        retsult.Add(layout);
                    }
                }

            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            return retsult;
        }

        /// <summary>
        /// Method to get a unique form name.
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="copyNumber">short</param>
        /// <returns>string</returns>
        public string GetUniqueFormName(FormIdentity formIdentity, short copyNumber)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            //Get a new name until the name becomes unique
            string testName = formIdentity.Name;

            // The first candidate is the unchanged name; after each failed check a new candidate
            // is built from the original name, not the previous candidate, using copyNumber and
            // then incrementing it, e.g. starting at 2 tries Name, then the duplicate name for 2,
            // then for 3, one query per attempt.
            while (!IsFormNameUnique(testName))
            {
                // copyNumber is a short, so in the default unchecked context incrementing past
                // 32767 wraps to -32768.
                testName = StringHelper.GetDuplicateName(formIdentity.Name, copyNumber++, 90);
            }
            return testName;
        }

        /// <summary>
        /// Method to get a unique form template name.
        /// </summary>
        /// <param name="formTemplateIdentity">FormTemplateIdentity</param>
        /// <param name="copyNumber">short</param>
        /// <returns>string</returns>
        public string GetUniqueFormTemplateName(FormTemplateIdentity formTemplateIdentity, short copyNumber)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);

            //Get a new name until the name becomes unique
            string testName = formTemplateIdentity.Name;

            // Same probing loop as GetUniqueFormName, but candidates are checked against
            // FORM_TEMPLATE names instead of FORM names.
            while (!IsFormTemplateNameUnique(testName))
            {
                testName = StringHelper.GetDuplicateName(formTemplateIdentity.Name, copyNumber++, 90);
            }
            return testName;
        }

        /// <summary>
        /// Method to check whether the specified referenceid is used informs.
        /// </summary>
        /// <param name="referenceId">string</param>
        /// <param name="referenceType">short</param>
        /// <returns>bool</returns>
        public bool IsReferenceUsedInforms(string referenceId, short referenceType)
        {
            ArgumentValidator.ValidateForNotNull("referenceId", referenceId);

            // Defaults to false and becomes true only when a referencing form ID is found below.
            bool retsult = false;
            string formId = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string queryCommand;
                queryCommand = @"SELECT FORM_ID FROM FORM_REFERENCE 
                            WHERE REF_TYPE = @RefType
                            AND REF_ID = @RefId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryCommand);

                databaseAccessor.AddInParameter(dbCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                databaseAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, referenceType);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching FORM_REFERENCE row is read, since a single form
                    // using the reference is enough to answer true.
                    if (dbReader.Read())
                    {
                        formId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    }
                }
                // formId stays null when no row was found, so no reference means false; a row
                // whose ID converts to a non-empty string means true.
                if (!string.IsNullOrEmpty(formId))
                {
                    retsult = true;
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return retsult;
        }

        #region PRIVATE METHODS
        /// <summary>
        /// Method to check if a form name is unique.
        /// </summary>
        /// <param name="name">string</param>
        /// <returns>bool</returns>
        private bool IsFormNameUnique(string name)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // UPPER on both sides makes the comparison case-insensitive, so "Invoice" counts
                // as taken when a form named "INVOICE" exists.
                StringBuilder sqlQuery = new StringBuilder(
                                         @" SELECT NAME
						                         FROM FORM
						                         WHERE UPPER(NAME) = UPPER(@Name)");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery.ToString());

                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, name);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Any matching row means the name is taken; returning from inside the using
                    // block still disposes the reader.
                    if (dbReader.Read())
                    {
                        return false;
                    }
                }
                // Reached only when the query returned no rows, meaning no form has this name in
                // any letter case.
                return true;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Method to check if a form template name is unique.
        /// </summary>
        /// <param name="name">string</param>
        /// <returns>bool</returns>
        private bool IsFormTemplateNameUnique(string name)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Same case-insensitive check as IsFormNameUnique, run against the FORM_TEMPLATE
                // table.
                StringBuilder sqlQuery = new StringBuilder(
                                         @" SELECT NAME
						                         FROM FORM_TEMPLATE
						                         WHERE UPPER(NAME) = UPPER(@Name)");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, name);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Picks the device-specific variant of a form: the variant built for the requested device
        /// if present, otherwise the other device's variant when that device is the form's primary
        /// one and the variant exists, otherwise the form itself.
        /// </summary>
        private Form GetTargetForm(Form form, Common.FormTargetDevice formTargetDevice)
        {
            if (form != null)
            {
                // For a Phone target, a form with no MobileForm but with PrimaryForm set to Tablet
                // and a TabletForm returns the TabletForm; with PrimaryForm set to anything else
                // it falls through and returns the form itself.
                if (formTargetDevice == Common.FormTargetDevice.Phone)
                {
                    if (form.MobileForm != null)
                        return form.MobileForm;
                    else if (form.PrimaryForm == Common.FormTargetDevice.Tablet && form.TabletForm != null)
                        return form.TabletForm;
                }
                else if (formTargetDevice == Common.FormTargetDevice.Tablet)
                {
                    // The Tablet case mirrors the Phone case: TabletForm first, then MobileForm
                    // only when Phone is the primary device.
                    if (form.TabletForm != null)
                        return form.TabletForm;
                    else if (form.PrimaryForm == Common.FormTargetDevice.Phone && form.MobileForm != null)
                        return form.MobileForm;
                }
            }
            // Reached for a null form, for any other target device, and when no suitable variant
            // exists, so a null form comes back as null.
            return form;
        }

        /// <summary>
        /// Gets the latest run time form version and id.
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <returns>double</returns>
        private double GetLatestRuntimeFormVersionAndId(FormIdentity formIdentity, bool isDebug = false)
        {
            formIdentity.AutomaticallyPopulate = false;
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Filters by ID when the identity carries one and by name otherwise; the parameter
                // binding below makes the same test, so the placeholder and the bound parameter
                // always agree.
                string sqlQuery = @"SELECT MAX(VERSION), ID 
                               FROM FORM 
                               WHERE ";

                //Clasify it by ID or Name
                sqlQuery += (!string.IsNullOrEmpty(formIdentity.Id) ? "ID = @Id " : "NAME = @Name ");
                // Outside debug mode only forms with Ready status are considered; in debug mode
                // the status filter is left out, so the highest version of any status counts.
                if (!isDebug)
                {
                    sqlQuery += " AND STATUS = @Status ";
                }

                // Grouping by ID makes MAX(VERSION) the highest version per form ID; a name lookup
                // that matches several IDs yields one row per ID, and only the first row returned
                // is read.
                sqlQuery += " GROUP BY ID";

                //Pass the params
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                if (!string.IsNullOrEmpty(formIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, formIdentity.Name);
                }
                //Pick only the ready forms. For debug route we always need the saved form.
                if (!isDebug)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (short)FormStatus.Ready);
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // The found ID is written back into the caller's identity, so a lookup
                        // that started from a name leaves the identity holding the matching ID.
                        formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));

                        // A null version skips this return and falls through to 0, the same result
                        // as finding no row.
                        if (!dbReader.IsDBNull(0))
                            return Convert.ToDouble(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
            // 0 signals that no qualifying form was found, e.g. a form whose only versions are not
            // Ready when isDebug is false.
            return 0;
        }
        /// <summary>
        /// Updates the titles of the forms form local settings (if any)
        /// </summary>
        /// <param name="formSummaryCollection">Collection of forms whose titles are to be updated</param>
        /// <param name="language">The locale of the current ui language</param>
        private void UpdateFormTitles(FormSummary2Collection formSummaryCollection, string language)
        {
                // An empty collection returns at once, so no query is built with an empty ID list
                // and no titles are touched.
                if (formSummaryCollection.Count == 0)
                {
                    return;
                }   
            
            LocalisationStringsCollection localisedSummaryCollection = new LocalisationStringsCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                CommonSqlGenerator sqlGenerator = new CommonSqlGenerator();

             // For each form the subquery takes the highest version together with its
             // TITLE_STRING_ID rendered as hex text (CONVERT style 2), joins UI_LOCALISATION rows
             // of that owner and version, and uses XQuery to pull the value of the first data
             // element under the root whose name attribute equals that title ID.
             string sqlQuery = @"SELECT 
                               UI_LOCALISATION.OWNER_ID, 
                               UI_LOCALISATION.LANGUAGE, 
                               UI_LOCALISATION.LOCALISED_STRINGS.value('(/*[1]/data[@name = sql:column(""LATESTFORM.TITLE_STRING_ID"")]/value)[1]', 'nvarchar(max)')
                               FROM UI_LOCALISATION UI_LOCALISATION
                               INNER JOIN (SELECT ID, MAX(VERSION) LATESTVERSION, CONVERT(NVARCHAR(32), TITLE_STRING_ID, 2) TITLE_STRING_ID FROM FORM GROUP BY ID, TITLE_STRING_ID) LATESTFORM  
                                ON LATESTFORM.ID = UI_LOCALISATION.OWNER_ID AND LATESTFORM.LATESTVERSION = UI_LOCALISATION.VERSION
                               WHERE ";

             DatabaseParameterCollection sqlParameterCollection = new DatabaseParameterCollection();
             // The generator appends a condition on LATESTFORM.ID built from the IDs of the form
             // summaries, limiting the lookup to the forms being updated.
             sqlQuery = sqlGenerator.GenerateSqlForInQueryUsingGuids(sqlQuery, "LATESTFORM.ID", formSummaryCollection.Select(x => x.FormIdentity.Id));
             sqlQuery += " AND ";
             // The language condition is produced by the generator, which also fills
             // sqlParameterCollection with the values it refers to; that same collection must be
             // the one attached to the command below or the placeholders will not be bound.
             sqlQuery += " UI_LOCALISATION.LANGUAGE " + sqlGenerator.GenerateSqlForInOperator(LocalisationConstants.ExtractLocales(language).Select(x => x),
                                                      DbType.String,
                                                      sqlParameterCollection);
            
             // Descending language order makes a more specific locale precede its prefix, e.g.
             // rows for "en-GB" and "en" come back with "en-GB" first, which decides which row the
             // non-base lookup below finds first.
             sqlQuery += " ORDER BY UI_LOCALISATION.LANGUAGE DESC";


             DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery.ToString());
             dbAccessor.AddInParameters(dbCommand, sqlParameterCollection);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        LocalisationStrings localisedStrings = new LocalisationStrings();
                        localisedStrings.OwnerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        localisedStrings.Language = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Each row carries exactly one localised string, the title, stored at
                        // index 0 where the title update loop below reads it.
                        localisedStrings.LocalisedStrings.Add(new LocalisedString() { Value = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture) });
                        localisedSummaryCollection.Add(localisedStrings);
                    }
                }
               }
            catch (DbException dbEx)
              {
		         throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
	        }
                // Runs after the reader is closed, matching the collected rows to each summary by
                // owner ID.
                foreach (var formSummary in formSummaryCollection)
                {
                    // Prefers the first non-base row for the form, which thanks to the ORDER BY is
                    // the one whose language sorts highest.
                    var localisedString = localisedSummaryCollection.FirstOrDefault(x => x.OwnerId == formSummary.FormIdentity.Id && x.Language != "base");
                    if (localisedString != null)
                    {
                        formSummary.Title = localisedString.LocalisedStrings[0].Value;
                    }
                    else
                    {
                        // Falls back to the "base" row; if there is none the title becomes an
                        // empty string, overwriting whatever title the summary held before.
                        localisedString = localisedSummaryCollection.FirstOrDefault(x => x.OwnerId == formSummary.FormIdentity.Id && x.Language == "base");
                        formSummary.Title = localisedString != null ? localisedString.LocalisedStrings[0].Value : string.Empty;
                    }
                }            
        }

        #endregion
    }
}
