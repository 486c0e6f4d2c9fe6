/*
 * Reads legacy records out of the main or archive SQL Server database for an upgrade: themes, work
 * queue field positions, a server settings string, job history rows and the latest version of each
 * document type form. Each method builds its own DatabaseAccessor and text command, walks the
 * reader and copies columns by position into model objects. Any DbException raised inside a
 * method's try block is rethrown as a system exception carrying ET0009_CouldNotLoadFromDB.
 * GetAllLegacyThemes depends on GetAllThemeIdentities for the list of ids to load. The methods
 * share no state beyond the MainDBConnectionString and ArchiveDBConnectionString values they read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon;
using DalsaTix.Core.Localization;
namespace DalsaTix.Repository.SqlCommon
{
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        #region Theme

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        public List<Theme> GetAllLegacyThemes()
        {
            List<Theme> themeCollection = new List<Theme>();
            // The identities are fetched before the try block, so a DbException raised while
            // getting them is not wrapped by the ET0009 handler below.
            ThemeIdentityCollection themeIdentityCollection = GetAllThemeIdentities();
            // The column order here is the contract for every GetColumnValue index below:
            // STYLE_DATA is index 6, DESCRIPTION is 7, and STYLESHEET_LOCATION is the last, at 48.
            // Inserting or removing a column shifts every later index.
            var sql = @"SELECT 
                                    THEME.ID,
                                    THEME.NAME, 
                                    THEME.CATEGORY_ID, 
                                    CATEGORY.NAME, 
                                    LAST_MODIFIED_BY_USER, 
                                    LAST_MODIFIED_DATE_TIME, 
                                    THEME.STYLE_DATA, 
                                    THEME.DESCRIPTION, 
                                    DEFAULT_BACK_COLOUR,
                                    DEFAULT_FORE_COLOUR, 
                                    DEFAULT_FONT, 
                                    DEFAULT_BUTTON_STYLE,
			                        DEFAULT_FONT_SIZE, 
                                    DEFAULT_FONT_BOLD, 
                                    DEFAULT_FONT_STRIKE, 
                                    DEFAULT_FONT_ULINE,
                                    DEFAULT_CALENDAR_STYLE, 
                                    DEFAULT_TEXTBOX_STYLE, DEFAULT_LABEL_STYLE, 
                                    DEFAULT_DROPDOWN_STYLE, DEFAULT_HYPERLINK_STYLE, DEFAULT_RADIOBUTTON_STYLE, 
			                        DEFAULT_HRULE_STYLE, DEFAULT_CHECKBOX_STYLE,
			                        DEFAULT_TBL_HEADER_STYLE,DEFAULT_TBL_FRAME_STYLE, DEFAULT_TBL_SELECTED_ROW_STYLE, 
                                    DEFAULT_TBL_ALT_ROW_STYLE, DEFAULT_TBL_ROW_STYLE, DEFAULT_TAB_SELECTED_STYLE, 
                                    DEFAULT_TAB_DEFAULT_STYLE, DEFAULT_TAB_HOVER_STYLE, DEFAULT_FONT_ITALICS, 
                                    DEFAULT_PANEL_STYLE,
                                    DEFAULT_MENU_DEFAULT_STYLE, DEFAULT_MENU_HOVER_STYLE, DEFAULT_HEADER_TOOLBAR_STYLE, 
                                    DEFAULT_FOOTER_TOOLBAR_STYLE, DEFAULT_LIST_ROW_STYLE, DEFAULT_LIST_ALTERNATE_ROW_STYLE, 
                                    DEFAULT_LIST_SELECTED_ROW_STYLE, DEFAULT_CONTENT_STYLE, DEFAULT_HEADER_OR_FOOTER_STYLE, 
                                    DEFAULT_IMG_BUTTON_STYLE, DEFAULT_CALENDAR_BUTTON_STYLE, DEFAULT_TBL_BUTTON_STYLE, 
                                    DEFAULT_PICKER_BUTTON_STYLE, DEFAULT_CELL_HEADER_STYLE, STYLESHEET_LOCATION
                           FROM 
                            THEME 
                            INNER JOIN CATEGORY ON THEME.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                           WHERE THEME.ID = @ThemeId";
            try
            {
                // One accessor serves the whole loop. A new command is built for each theme
                // because each command carries its own @ThemeId parameter.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                foreach (ThemeIdentity themeIdentity in themeIdentityCollection)
                {
                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                    // The model keeps ids as strings, so the id is turned back into bytes to match
                    // the binary THEME.ID column.
                    databaseAccessor.AddInParameter(command, "@ThemeId", DbType.Binary, BinaryConverter.ConvertStringToByte(themeIdentity.Id));
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                    {
                        // The query filters on one THEME.ID, and only the first row is read.
                        if (reader.Read())
                        {
                            var theme = new Theme();
                            theme.ThemeIdentity = new ThemeIdentity();
                            theme.ThemeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            theme.ThemeIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            theme.CategoryIdentity = new CategoryIdentity();
                            theme.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                            theme.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                            theme.LastModifiedUser = new ResourceIdentity();
                            // Only the user's name is available from LAST_MODIFIED_BY_USER, so
                            // this identity is left with just Name set and AutomaticallyPopulate
                            // switched off.
                            theme.LastModifiedUser.AutomaticallyPopulate = false;
                            theme.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            theme.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            // Column 6, STYLE_DATA, is skipped here and examined after all the
                            // plain columns have been copied.
                            theme.Description = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                            theme.DefaultBackColour = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            theme.DefaultForeColour = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            theme.DefaultFont = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                            theme.DefaultButtonStyle = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                            // Size and the font flags go through Convert.ToInt32 and
                            // Convert.ToBoolean. If a value will not convert, the exception raised
                            // is not a DbException, so it reaches the caller unwrapped.
                            theme.DefaultFontSize = Convert.ToInt32(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                            theme.DefaultFontBold = Convert.ToBoolean(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                            theme.DefaultFontStrike = Convert.ToBoolean(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                            theme.DefaultFontULine = Convert.ToBoolean(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                            theme.DefaultCalendarStyle = Convert.ToString(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            theme.DefaultTextBoxStyle = Convert.ToString(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                            theme.DefaultLabelStyle = Convert.ToString(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                            theme.DefaultDropDownStyle = Convert.ToString(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                            theme.DefaultHyperlinkStyle = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                            theme.DefaultRadioButtonStyle = Convert.ToString(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
                            theme.DefaultHRuleStyle = Convert.ToString(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
                            theme.DefaultCheckBoxStyle = Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture);
                            theme.DefaultTableHeaderStyle = Convert.ToString(reader.GetColumnValue(24), CultureInfo.InvariantCulture);
                            theme.DefaultTableFrameStyle = Convert.ToString(reader.GetColumnValue(25), CultureInfo.InvariantCulture);
                            theme.DefaultTableSelectedRowStyle = Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
                            theme.DefaultTableAlternateRowStyle = Convert.ToString(reader.GetColumnValue(27), CultureInfo.InvariantCulture);
                            theme.DefaultTableTableRowStyle = Convert.ToString(reader.GetColumnValue(28), CultureInfo.InvariantCulture);
                            theme.DefaultTabSelectedStyle = Convert.ToString(reader.GetColumnValue(29), CultureInfo.InvariantCulture);
                            theme.DefaultTabDefaultStyle = Convert.ToString(reader.GetColumnValue(30), CultureInfo.InvariantCulture);
                            theme.DefaultTabHoverStyle = Convert.ToString(reader.GetColumnValue(31), CultureInfo.InvariantCulture);
                            // Italics is read at index 32, apart from the other font flags at 13
                            // to 15, because that is where DEFAULT_FONT_ITALICS sits in the SELECT
                            // list.
                            theme.DefaultFontItalics = Convert.ToBoolean(reader.GetColumnValue(32), CultureInfo.InvariantCulture);
                            theme.DefaultPanelStyle = Convert.ToString(reader.GetColumnValue(33), CultureInfo.InvariantCulture);
                            theme.DefaultMenuDefaultStyle = Convert.ToString(reader.GetColumnValue(34), CultureInfo.InvariantCulture);
                            theme.DefaultMenuHoverStyle = Convert.ToString(reader.GetColumnValue(35), CultureInfo.InvariantCulture);
                            // DEFAULT_HEADER_TOOLBAR_STYLE and DEFAULT_FOOTER_TOOLBAR_STYLE feed
                            // DefaultHeaderStyle and DefaultFooterStyle, whose names do not match
                            // their columns.
                            theme.DefaultHeaderStyle = Convert.ToString(reader.GetColumnValue(36), CultureInfo.InvariantCulture);
                            theme.DefaultFooterStyle = Convert.ToString(reader.GetColumnValue(37), CultureInfo.InvariantCulture);
                            theme.DefaultListRowStyle = Convert.ToString(reader.GetColumnValue(38), CultureInfo.InvariantCulture);
                            theme.DefaultListAlternateRowStyle = Convert.ToString(reader.GetColumnValue(39), CultureInfo.InvariantCulture);
                            theme.DefaultListSelectedRowStyle = Convert.ToString(reader.GetColumnValue(40), CultureInfo.InvariantCulture);
                            theme.DefaultContentStyle = Convert.ToString(reader.GetColumnValue(41), CultureInfo.InvariantCulture);
                            theme.DefaultHeaderOrFooterStyle = Convert.ToString(reader.GetColumnValue(42), CultureInfo.InvariantCulture);
                            theme.DefaultImageButtonStyle = Convert.ToString(reader.GetColumnValue(43), CultureInfo.InvariantCulture);
                            theme.DefaultCalendarButtonStyle = Convert.ToString(reader.GetColumnValue(44), CultureInfo.InvariantCulture);
                            theme.DefaultTableButtonStyle = Convert.ToString(reader.GetColumnValue(45), CultureInfo.InvariantCulture);
                            theme.DefaultPickerButtonStyle = Convert.ToString(reader.GetColumnValue(46), CultureInfo.InvariantCulture);
                            theme.DefaultCellHeaderStyle = Convert.ToString(reader.GetColumnValue(47), CultureInfo.InvariantCulture);
                            theme.DefaultAssociatedStyleSheetLocation = Convert.ToString(reader.GetColumnValue(48), CultureInfo.InvariantCulture);
                            // These two values are fixed strings and are not read from the row.
                            theme.DefaultCCMGeneral = "KCMGeneral";
                            theme.DefaultCCMGroupHeader = "KCMGroupHeader";


                            // When STYLE_DATA holds a value, the Theme deserialized from its XML
                            // replaces the object built above. Every column value assigned so far,
                            // including identity and category, is then discarded in favour of what
                            // the XML contains.
                            if (!reader.IsDBNull(6))
                            {
                                theme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(Theme));
                            }

                            themeCollection.Add(theme);
                        }
                        else
                        {
                            // A listed identity with no THEME row stops the whole load with a user
                            // exception. Because it is not a DbException, the catch below lets it
                            // through, and no partial list is returned.
                            throw ExceptionHandler.CreateUserException(ErrorCode.SC2001_CouldNotFindInSystem);
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ET0009_CouldNotLoadFromDB, e);
            }

            return themeCollection;
        }
        #endregion

        /// <summary>
        /// Groups every WORK_QUEUE_DEFINITION_FIELD row whose FIELD_TYPE is 11 under its definition
        /// name. Each definition is returned holding only the positions of those fields.
        /// </summary>
        public WorkQueueDefinitionCollection GetWorkQueueBooleanMetadata()
        {
            const string Sql = @"SELECT A.FIELD_POSITION, B.DEFINITION_NAME FROM WORK_QUEUE_DEFINITION_FIELD A INNER JOIN WORK_QUEUE_DEFINITION B 
                    ON A.DEFINITION_ID = B.DEFINITION_ID 
                    WHERE A.FIELD_TYPE = 11";
            WorkQueueDefinitionCollection workQueues = new WorkQueueDefinitionCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(Sql);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var definitionName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Definitions are matched case-insensitively against those already
                        // collected. A new one is added only when no match exists, so names stay
                        // unique and SingleOrDefault cannot find two. For example, rows (3,
                        // "Invoices") and (5, "INVOICES") give one definition with positions 3 and
                        // 5.
                        var existingWorkQueueDefinition = workQueues.SingleOrDefault(name => name.Name.Equals(definitionName, StringComparison.OrdinalIgnoreCase));
                        if (existingWorkQueueDefinition == null)
                        {
                            existingWorkQueueDefinition = new WorkQueueDefinition();
                            existingWorkQueueDefinition.Fields = new WorkQueueDefinitionFieldCollection();
                            // The definition keeps the spelling of the first row seen for its
                            // name.
                            existingWorkQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            workQueues.Add(existingWorkQueueDefinition);
                        }

                        // Only Position is filled on each field, and fields are appended in the
                        // order the reader returns them.
                        var workQueueField = new WorkQueueDefinitionField();
                        // Position is converted with Convert.ToInt16, so any value above 32767
                        // raises an OverflowException. That is not a DbException and is not
                        // wrapped.
                        workQueueField.Position = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        existingWorkQueueDefinition.Fields.Add(workQueueField);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ET0009_CouldNotLoadFromDB, e);
            }

            return workQueues;
        }

        /// <summary>
        /// Returns CEBPM_SETTINGS from the first SERVER_DATA row with surrounding whitespace
        /// trimmed. If the table has no rows, the result is an empty string.
        /// </summary>
        public string GetCEBPMSettings()
        {
            string cebpmSettings = string.Empty;
            const string Sql = @"SELECT CEBPM_SETTINGS FROM SERVER_DATA";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(Sql);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // Convert.ToString yields an empty string for a null value, so Trim is not
                        // called on null.
                        cebpmSettings = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ET0009_CouldNotLoadFromDB, e);
            }

            return cebpmSettings;
        }

        #region Job

        /// <summary>
        /// Loads every job history row from one of two stores: the live JOB_HISTORY table in the
        /// main database, or FINISHED_JOB_HISTORY in the archive database when getFromArchiveDB is
        /// true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        public JobHistoryCollection GetJobHistory(bool getFromArchiveDB)
        {
            JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();
            DatabaseAccessor databaseAccessor = null;
            DatabaseCommand command = null;
            // NOLOCK reads without taking shared locks. The result may include rows from
            // uncommitted transactions, and a row can be missed or read twice while the table is
            // changing.
            string sql = @"SELECT JOB_ID, NODE_ID, SET_TIME, SET_TIME_MILLISECS, EMBEDDED_PROCESS_COUNT, ACTIVITY_TYPE FROM JOB_HISTORY WITH (NOLOCK)";

            // Both queries select the same six columns in the same order, so the single reader
            // loop below serves either source.
            if (getFromArchiveDB)
            {
                databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                sql = @"SELECT JOB_ID, NODE_ID, SET_TIME, SET_TIME_MILLISECS, EMBEDDED_PROCESS_COUNT, ACTIVITY_TYPE FROM FINISHED_JOB_HISTORY WITH (NOLOCK)";
            }
            else
            {
                databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            }
            // The accessor and command are created outside the try block. Only executing and
            // reading the command fall under the ET0009 handler.
            command = databaseAccessor.GetSqlStringCommand(sql);

            try
            {
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        JobHistory jobHistory = new JobHistory();
                        jobHistory.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobHistory.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobHistory.SetTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The millisecond part is kept in its own field, next to the SET_TIME date
                        // value.
                        jobHistory.SetTimeInMilliseconds = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobHistory.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The column is unboxed directly as int, so any other numeric type stored
                        // there throws InvalidCastException. The number is then parsed as text: a
                        // 2 becomes "2" and then LiveActivityType value 2. Enum.Parse accepts
                        // numeric strings even when no member has that value.
                        jobHistory.ActivityType = (LiveActivityType)Enum.Parse(typeof(LiveActivityType), ((int)reader.GetColumnValue(5)).ToString(CultureInfo.InvariantCulture));

                        jobHistoryCollection.Add(jobHistory);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ET0009_CouldNotLoadFromDB, e);
            }

            return jobHistoryCollection;
        }

        #endregion Job
        #region Forms

        /// <summary>
        /// Returns the latest version of each form whose type is one of the four document type form
        /// kinds, together with any localised strings for that version.
        /// </summary>
        public FormCollection GetAllDocumentTypeForms()
        {
            var result= new FormCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The LatestForm subquery takes MAX(VERSION) per ID, and the join keeps only the
                // row at that version. The LEFT JOIN to UI_LOCALISATION gives one row for each
                // language stored for that version, or one row with null language and strings when
                // none exists. For example, form A at versions 1.0 and 2.0 with two languages at
                // 2.0 yields two rows, both for 2.0.
                const string Sql = @"SELECT FORM.ID,
                                FORM.NAME,
                                FORM.VERSION, 
                                FORM.FORM_DATA,
                                LOCALISEDFORM.LOCALISED_STRINGS,
                                LOCALISEDFORM.LANGUAGE,
		                        TYPE.FORM_TYPE
                                FROM FORM FORM 
                                INNER JOIN FORM_TYPE TYPE
                                        ON FORM.BASE_FORM_TYPE = TYPE.ID
                                INNER JOIN 
                                    (SELECT 
                                        ID,                                             
                                        Max(FORM.VERSION) LatestVersion 
                                    FROM FORM 
                                    GROUP BY ID) LatestForm
                                ON FORM.ID = LatestForm.ID AND FORM.Version = LatestForm.LatestVersion
                                LEFT OUTER JOIN UI_LOCALISATION LOCALISEDFORM
                                        ON FORM.ID = LOCALISEDFORM.OWNER_ID AND FORM.VERSION = LOCALISEDFORM.VERSION
                                WHERE TYPE.FORM_TYPE IN (@DTScan, @DTDocReview, @DTValidation, @DTVerification)";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(Sql);

                // only populate document type forms (scan, document review,validation and verification)
                databaseAccessor.AddInParameter(command, "@DTScan", DbType.Int32, (int)FormType.DocumentTypeScanForm);
                // Each parameter is the integer value of a FormType member, compared against
                // FORM_TYPE.FORM_TYPE.
                databaseAccessor.AddInParameter(command, "@DTDocReview", DbType.Int32, (int)FormType.DocumentTypeReviewForm);
                databaseAccessor.AddInParameter(command, "@DTValidation", DbType.Int32, (int)FormType.ValidationForm);
                databaseAccessor.AddInParameter(command, "@DTVerification", DbType.Int32, (int)FormType.VerificationForm);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // The stored type is read as Int16 and cast to FormType. FormFactory then
                        // uses that type to build the matching form object from the FORM_DATA text
                        // in column 3.
                        var formType = (FormType)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                       var item =
                            FormFactory.CreateFormBasedOnTypeAndData(formType,
                                Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // FormType is set again from the row once the factory has built the item.
                        item.FormType = formType;
                        var formIdentity = new FormIdentity();
                        formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        formIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Version is converted to a double, matching the numeric version column
                        // used by the MAX in the query.
                        formIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        item.FormIdentity = formIdentity;
                        // When the outer join found no localisation, these columns come back null.
                        // Convert.ToString turns that into an empty string for both the language
                        // and the localisation XML.
                        item.Language = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        var localisedStringXml = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        item.LocalisedStringCollection =
                            ResXDataGenerator.GetLocalisedStringsFromXml(localisedStringXml);
                        // Each result row becomes its own item, so a form stored in several
                        // languages appears once per language in the returned collection.
                        result.Add(item);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ET0009_CouldNotLoadFromDB, e);
            }
            return result;
        }
        #endregion
    }
}
