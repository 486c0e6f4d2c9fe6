/*
 * Clears or sets the LOCKED_BY column on solution, form, form template and form variant rows,
 * rewrites theme and site rows, and refreshes form modification timestamps in the main SQL Server
 * database. Each method opens its own DatabaseAccessor on MainDBConnectionString and builds a
 * parameterised SQL string. Most methods judge success by the affected-row count and turn zero
 * rows into a user exception with an ErrorCode specific to that method. A DbException is rewrapped
 * as a system DBException, except that unique-key violations in the theme and site updates become
 * duplicate-name user exceptions. Identity strings become binary key parameters through
 * BinaryConverter.ConvertStringToByte, and several statements touch only the row with the highest
 * VERSION for its ID. During imports, the theme and site updates can add an OUTPUT DELETED clause
 * so that the replaced values are returned to the caller for rollback.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Package;
    using DatabaseCommand = DalsaTix.Common.Database.DatabaseCommand;

    /// <summary>
    /// The FormCommonRepository class contains methods regarding the common Commands of Forms.
    /// </summary>  
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        /// <summary>
        /// UNLockSolutionForce method used to unlock the Solution
        /// </summary>
        /// <param name="resourceId">resource identity</param>
        /// <param name="solutionId">solution id</param>
        public void UNLockSolutionForce(string resourceId, int solutionId)
        {
            // Clears the solution lock with no condition on LOCKED_BY, so a lock held by any
            // resource is released.
            try
            {
                string sqlCommand = @"UPDATE SOLUTION SET LOCKED_BY = NULL  
							WHERE ID = @SolutionID";
                DatabaseAccessor sa = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = sa.GetSqlStringCommand(sqlCommand);

                sa.AddInParameter(command, "@SolutionID", System.Data.DbType.Int32, solutionId);

                int rowsAffected = sa.ExecuteNonQuery(command);
                // Zero rows means no SOLUTION row has this ID; because the WHERE has no LOCKED_BY
                // filter, an already unlocked solution still counts as one affected row and
                // succeeds.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SolutionLockingFailed, null);
                }
            }
            catch (DbException exception)
            {
                // Only DbException is caught, and it is rewrapped as a system DBException that
                // carries the original; other exceptions leave the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        /// UNLockSolution method used to unlock the solution
        /// </summary>
        /// <param name="resourceId">resource identity</param>
        /// <param name="solutionId">solution id</param>
        public void UNLockSolution(string resourceId, int solutionId)
        {
            try
            {
                // Releases the lock only when resourceId holds it; a solution locked by someone
                // else, or not locked at all (NULL never equals the parameter), matches no row.
                string sqlCommand = @" UPDATE SOLUTION SET LOCKED_BY = NULL   
							WHERE ID = @SolutionID 
							AND LOCKED_BY = @ResourceID";
                DatabaseAccessor sa = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = sa.GetSqlStringCommand(sqlCommand);

                sa.AddInParameter(command, "@SolutionID", System.Data.DbType.Int32, solutionId);
                // The resource id string is turned into bytes so it can be compared with the
                // binary LOCKED_BY column.
                sa.AddInParameter(command, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                int rowsAffected = sa.ExecuteNonQuery(command);
                // Zero rows covers three cases that are not told apart: an unknown solution ID, a
                // lock held by another resource, or no lock at all; each raises
                // SolutionLockingFailed.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SolutionLockingFailed, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }
        
        /// <summary>
        /// Forcefully Unlocks a given form
        /// </summary>
        /// <param name="formFilter">filter criteria</param>
        /// <param name="formIdentity">form identity item</param>
        public void UNLockFormForce(FormFilter formFilter, FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("formFilter", formFilter);
            // Validation runs before any connection is opened; the category id must be non-empty
            // because it becomes the binary CATEGORY_ID key.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", formFilter.CategoryIdentity.Id);

            try
            {
                // Forms are matched by category and name rather than by ID, and there is no
                // VERSION filter, so every version row with that name in the category is unlocked
                // at once.
                string sqlCommand = @"UPDATE FORM SET LOCKED_BY = NULL  
							WHERE CATEGORY_ID = @CategoryId AND 
							NAME = @FormName";
                DatabaseAccessor sa = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = sa.GetSqlStringCommand(sqlCommand);

                sa.AddInParameter(command, "@FormName", System.Data.DbType.String, formIdentity.Name);
                sa.AddInParameter(command, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(formFilter.CategoryIdentity.Id));
                int rowsAffected = sa.ExecuteNonQuery(command);

                // Zero rows means no form with that name exists in the category; an existing form
                // that is already unlocked still counts and succeeds.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormLockingFailed, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        /// Updates a Theme
        /// </summary>
        /// <param name="theme">theme to update</param>
        /// <param name="import">determines if this is from an import or manual</param>
        /// <param name="rollbackLog">rollback log</param>
        /// <returns>updated theme</returns>
        public Theme UpdateTheme(Theme theme, bool import, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("Theme", theme);
            ArgumentValidator.ValidateForNotNull("Theme Idenity", theme.ThemeIdentity);
            ArgumentValidator.ValidateForNotNull("Theme Category", theme.CategoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Theme Id", theme.ThemeIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Theme Category Id", theme.CategoryIdentity.Id);
			// Stays null unless the rollback path runs, so a manual update, or an import without
			// rollback, returns null.
			Theme themeBeforeRollback = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Rollback capture needs all three: the server setting, an import, and a non-null
				// rollbackLog. Manual edits never capture prior values.
				bool allowSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback && import && rollbackLog != null;

                // Manual edits check name uniqueness in code first; imports skip this check and
                // fall back on the unique-constraint handling in the catch block.
                if (!import)
                {
				    // cant' update a theme if the name already exists and if it isn't the form in question
				    string sql = @"SELECT ID FROM THEME WHERE NAME = @Name";
				    DatabaseCommand readerCommand = databaseAccessor.GetSqlStringCommand(sql);
				    
				    databaseAccessor.AddInParameter(readerCommand, "@Name", System.Data.DbType.String, theme.ThemeIdentity.Name);
				    using (DatabaseReader reader = databaseAccessor.ExecuteReader(readerCommand))
				    {
					    // Only the first matching row is examined. For example, renaming theme X
					    // to a name owned by theme Y throws FormNameAlreadyExists, while a name
					    // already owned by X itself passes.
					    if (reader.Read() && BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)) != theme.ThemeIdentity.Id)
					    {
						    // if the read returned a row, it was an updated form
						    throw ExceptionHandler.CreateUserException(ErrorCode.FormNameAlreadyExists, null);
					    }
				    }
                }

                // The statement is built in pieces because SQL Server requires an OUTPUT clause
                // after SET and before WHERE; moving the OUTPUT append below the WHERE append
                // would produce invalid SQL.
                string updateThemeCommand = @"
				    UPDATE THEME SET 
                                NAME = @Name, 
                                CATEGORY_ID = @CategoryId,
                                DESCRIPTION = @Description, 
			                    LAST_MODIFIED_BY_USER = @LastModifiedUser,
                                LAST_MODIFIED_DATE_TIME = @LastModifiedDate,
				                STYLE_DATA = @ThemeSettings,
                                STYLESHEET_LOCATION = @StyleSheetLocation";
				if (allowSolutionRollback)
				{
				    // OUTPUT DELETED returns the column values as they were before this update,
				    // and the rollback copy is built from them.
				    updateThemeCommand += @" OUTPUT
                                  DELETED.NAME, DELETED.CATEGORY_ID, DELETED.LAST_MODIFIED_BY_USER,  DELETED.LAST_MODIFIED_DATE_TIME,
                                  DELETED.STYLE_DATA, DELETED.DESCRIPTION, DELETED.STYLESHEET_LOCATION";
				}
				updateThemeCommand += " WHERE ID = @ThemeID ";

                if (!import)
                {
                    // Optimistic concurrency for manual edits: the update lands only if the stored
                    // timestamp still equals the one the caller loaded, so a save by someone else
                    // in between makes it affect zero rows.
                    updateThemeCommand += "  AND LAST_MODIFIED_DATE_TIME = @PreviousModifiedDate";
                }

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(updateThemeCommand);
                databaseAccessor.AddInParameter(command, "@Name", System.Data.DbType.String, theme.ThemeIdentity.Name);
                databaseAccessor.AddInParameter(command, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(theme.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(command, "@Description", System.Data.DbType.String, theme.Description);
                databaseAccessor.AddInParameter(command, "@LastModifiedUser", System.Data.DbType.String, theme.LastModifiedUser.Name);
                // Imports keep the source's timestamp when one is set; DateTime.MinValue counts as
                // unset and is replaced with the local current time, which manual edits always
                // use.
                if (import)
                {
                    if (theme.LastModifiedDate != DateTime.MinValue)
                    {
                        databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, theme.LastModifiedDate);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }

                if (theme != null)
                {
                    // The whole Theme object is serialised to XML and stored in STYLE_DATA.
                    string themeData = XmlConverter.ConvertToXml(theme);
                    databaseAccessor.AddInParameter(command, "@ThemeSettings", System.Data.DbType.String, themeData);
                }

                databaseAccessor.AddInParameter(command, "@StyleSheetLocation", System.Data.DbType.String, theme.DefaultAssociatedStyleSheetLocation);
                databaseAccessor.AddInParameter(command, "@ThemeID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(theme.ThemeIdentity.Id));
                if (!import)
                {
                    // The caller's LastModifiedDate serves here as the expected old value, while
                    // @LastModifiedDate carries the new one.
                    databaseAccessor.AddInParameter(command, "@PreviousModifiedDate", System.Data.DbType.DateTime, theme.LastModifiedDate);
                }

                int rowsAffected = 0;
				if(allowSolutionRollback)
				{
					themeBeforeRollback = new Theme();
					// The helper receives rowsAffected by reference, and its returned Theme
					// replaces the empty one created above. The ID is copied in afterwards because
					// the OUTPUT list does not include it.
					themeBeforeRollback = ExecuteThemeDataReaderForUpdate(ref rowsAffected, databaseAccessor, command);
					themeBeforeRollback.ThemeIdentity.Id = theme.ThemeIdentity.Id;
                }
                else
				{
				    rowsAffected = databaseAccessor.ExecuteNonQuery(command);
				}
				// Zero rows means either the ID does not exist or, for a manual edit, the
				// timestamp no longer matches. Both cases are reported as
				// FormChangedSinceLastRequested with the row's current modifier and time.
				if (rowsAffected == 0)
                {
                    // it either didn't exist or wasn't modified... return the exception accordingly...
                    string sql = @"SELECT LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER  
									FROM THEME
									WHERE ID = @ThemeID";

                    DatabaseAccessor da = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dc = databaseAccessor.GetSqlStringCommand(sql);

                    da.AddInParameter(dc, "@ThemeID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(theme.ThemeIdentity.Id));
                    DateTime newLastModifiedDate = DateTime.MinValue;
                    string newLastModifiedUser = string.Empty;
                    // If several rows come back, the last one wins. If the theme is gone, the
                    // values stay DateTime.MinValue and an empty string.
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(dc))
                    {
                        while (reader.Read())
                        {
                            newLastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            newLastModifiedUser = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                    }

                    UserException ue = new UserException();
                    // The current modifier and time travel as a two-element array, user first and
                    // date second, on the inner exception of the FormChangedSinceLastRequested
                    // user exception.
                    ue.CustomData = new object[] { newLastModifiedUser, newLastModifiedDate };
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormChangedSinceLastRequested, ue);
                }
            }
            catch (DbException exception)
            {
                // A unique-key violation, which imports can reach because they skip the name
                // check, maps to the same FormNameAlreadyExists code as the manual check.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormNameAlreadyExists, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }

            return themeBeforeRollback;
        }
	    
	    /// <summary>
        /// Un-Locks a given form
        /// </summary>
        /// <param name="formIdentity">form identity</param>
        /// <param name="force">forcefully indicator</param>
        /// <param name="resourceIdentity">person who locked</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnLockForm(FormIdentity formIdentity, bool force, ResourceIdentity resourceIdentity)
        {
            // Both the form ID and the resource ID must be non-empty even for a forced unlock,
            // where the resource ID is never sent to the database.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);

            try
            {
                string sql = string.Empty;

                // Without force, the latest version is unlocked only when this resource holds the
                // lock or no lock is set, so unlocking an unlocked form succeeds instead of
                // raising.
                if (!force)
                {
                    sql = @"UPDATE FORM SET 
                            LOCKED_BY = NULL   
							WHERE ID = @FormId 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)
                            AND (LOCKED_BY = @ResourceId OR LOCKED_BY IS NULL)";
                }
                else
                {
                    // A forced unlock drops the LOCKED_BY condition but still changes only the
                    // highest VERSION row of the form; older versions keep their lock values.
                    sql = @"UPDATE FORM SET 
                            LOCKED_BY = NULL   
							WHERE ID = @FormId
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)";
                }

                DatabaseAccessor dataAccesssor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = dataAccesssor.GetSqlStringCommand(sql);
                dataAccesssor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));

                // @ResourceId is bound only for the non-forced SQL, which is the only variant that
                // references it.
                if (!force)
                {
                    dataAccesssor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                int rowsAffected = dataAccesssor.ExecuteNonQuery(databaseCommand);

                // Zero rows means the form ID is unknown or, without force, that another resource
                // holds the lock.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnlockFormError, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        /// Un Locks a FormTemplates 
        /// </summary>
        /// <param name="formTemplateIdentity">FormTemplate Identity</param>
        /// <param name="resourceIdentity">Resource Identity of person been unlocked</param>
        /// <param name="force">Force value indicates whether forced unlocking is need or not.</param>
        public void UnLockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formTemplateIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);

            try
            {
                string sql = string.Empty;

                // Unlike UnLockForm, the non-forced template query requires LOCKED_BY to equal
                // this resource exactly, so an already unlocked template matches no row and raises
                // UnlockFormTemplateError.
                if (!force)
                {
                    sql = @"UPDATE FORM_TEMPLATE SET 
                            LOCKED_BY = NULL   
							WHERE ID = @FormTemplateId 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)
                            AND LOCKED_BY = @ResourceId";
                }
                else
                {
                    // A forced unlock ignores who holds the lock but still changes only the
                    // highest VERSION row.
                    sql = @"UPDATE FORM_TEMPLATE SET 
                            LOCKED_BY = NULL   
							WHERE ID = @FormTemplateId 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)";
                }

                DatabaseAccessor dataAccesssor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = dataAccesssor.GetSqlStringCommand(sql);
                dataAccesssor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));

                if (!force)
                {
                    dataAccesssor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                int rowsAffected = dataAccesssor.ExecuteNonQuery(databaseCommand);

                // Zero rows means an unknown template ID or, without force, a lock that is missing
                // or held by another resource.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnlockFormTemplateError, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        /// Updates a Site
        /// </summary>
        /// <param name="site">The site to update</param>
        /// <param name="import">determines if this is from an import or manual process</param>
        /// <returns>The site that was updated</returns>
        public Site UpdateSite(Site site, bool import)
        {
            ArgumentValidator.ValidateForNotNull("Site", site);
            ArgumentValidator.ValidateForNotNull("SiteIdentity", site.SiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Site ID", site.SiteIdentity.Name);
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", site.CategoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", site.CategoryIdentity.Id);

            // Created up front and returned even when no rollback values are captured; in that
            // case the only value assigned to it is the site-language result at the end of the try
            // block.
            Site siteBeforeRollback = new Site();

            try
            {
				// The non-short-circuit & is still true only when both the server setting and
				// import are true; unlike UpdateTheme, no rollback log is involved.
				bool allowSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback & import;
                // LOCKED_BY is rewritten from the Site object as well, so saving a site sets or
                // clears its lock in the same statement.
                string sql = @"UPDATE SITE
                                 SET CATEGORY_ID = @CategoryId
                                    ,LAST_MODIFIED_BY_USER = @LastModifiedByUser
                                    ,LAST_MODIFIED_DATE_TIME = @LastModifiedByDateTime
                                    ,NAME = @Name
                                    ,SETTINGS = @Settings
                                    ,LOCKED_BY = @LockedBy ";
				if (allowSolutionRollback)
				{
				    // DELETED columns give the values from before the update for rollback; the ID
				    // and the last-modified time are not among them.
				    sql += @" OUTPUT
                                  DELETED.NAME ,DELETED.CATEGORY_ID ,DELETED.LAST_MODIFIED_BY_USER ,
                                  DELETED.SETTINGS, DELETED.LOCKED_BY ";
				}
				sql += " WHERE ID = @Id ";
                if (!import)
                {
                    // Manual updates use the same optimistic-concurrency check as themes and
                    // compare against the timestamp the caller loaded.
                    sql += " AND LAST_MODIFIED_DATE_TIME = @OriginalLastModifiedByDateTime";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(site.SiteIdentity.Id));
                databaseAccessor.AddInParameter(command, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(site.CategoryIdentity.Id));
                // Unlike themes, the modifying user is stored by binary resource ID, not by name.
                databaseAccessor.AddInParameter(command, "@LastModifiedByUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(site.LastModifiedUser.Id));
                if (import)
                {
                    // DateTime.MinValue counts as no timestamp and is replaced by the local
                    // current time; manual edits always stamp the current time.
                    if (site.LastModifiedTime != DateTime.MinValue)
                    {
                        databaseAccessor.AddInParameter(command, "@LastModifiedByDateTime", System.Data.DbType.DateTime, site.LastModifiedTime);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(command, "@LastModifiedByDateTime", System.Data.DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@LastModifiedByDateTime", System.Data.DbType.DateTime, DateTime.Now);
                }

                databaseAccessor.AddInParameter(command, "@Name", System.Data.DbType.String, site.SiteIdentity.Name);
                if (site.Settings != null)
                {
                    // Only the Settings object is serialised to XML for the SETTINGS column, not
                    // the whole Site.
                    string settingData = XmlConverter.ConvertToXml(site.Settings);
                    databaseAccessor.AddInParameter(command, "@Settings", System.Data.DbType.String, settingData);
                }

                if (site.LockedBy != null)
                {
                    databaseAccessor.AddInParameter(command, "@LockedBy", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(site.LockedBy.Id));
                }
                else
                {
                    // A null LockedBy is sent as DBNull, so the update clears the lock instead of
                    // leaving it unchanged.
                    databaseAccessor.AddInParameter(command, "@LockedBy", System.Data.DbType.Binary, DBNull.Value);
                }
                if (!import)
                {
                    databaseAccessor.AddInParameter(command, "@OriginalLastModifiedByDateTime", System.Data.DbType.DateTime, site.LastModifiedTime);
                }

				int rowsAffected = 0;
				if (allowSolutionRollback)
				{
				    // Here the helper fills siteBeforeRollback in place and returns the row count;
				    // the ID is copied afterwards because the OUTPUT list lacks it.
				    rowsAffected = ExecuteSiteDataReaderForUpdate(siteBeforeRollback, databaseAccessor, command);
					siteBeforeRollback.SiteIdentity.Id = site.SiteIdentity.Id;
				}
                else
				{
				    rowsAffected = databaseAccessor.ExecuteNonQuery(command);
                }

				// Zero rows, whether from an unknown ID or a stale timestamp on a manual edit, is
				// reported as SiteExistsForName without any further lookup.
				if (rowsAffected == 0)
                {
                    // it either didn't exist or wasn't modified... return the exception accordingly...
                    throw ExceptionHandler.CreateUserException(ErrorCode.SiteExistsForName, null);
                }
                // Site languages are written in a separate call after the main row update has
                // succeeded, and the rollback flag is passed on; the result is stored on the
                // returned copy.
                siteBeforeRollback.Settings.SiteLanguages = this.UpdateSiteLanguages(site, allowSolutionRollback);
            }
            catch (DbException exception)
            {
                // A unique-key violation is reported as DuplicateSiteName rather than as a system
                // error.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateSiteName, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }

            return siteBeforeRollback;
        }

        /// <summary>
        /// Updates the LastModifiedDate on Form Metadata.  If the form does not exist => Throw an exception.
        /// </summary>
        /// <param name="formIdentity">Identifies a specific form, denoted by name, category or identity id.</param>
        public void UpdateFormLastModifiedDate(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formId", formIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The subquery picks the highest VERSION among rows with STATUS 1, so only that
                // version's row is touched; if the form has no STATUS 1 row, the subquery yields
                // NULL and nothing is updated.
                string sql = @" UPDATE FORM SET LAST_MODIFIED_DATE_TIME = @LastModifiedDate, INTERNAL_MODIFIED_DATE_TIME = @InternalModifiedDate 
                WHERE ID = @formID AND VERSION = (SELECT MAX(form2.VERSION) FROM FORM form2 WHERE form2.ID = @formID AND form2.STATUS = @formStatus)";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                // Two separate DateTime.Now calls are made, so the two columns can differ by a few
                // ticks.
                databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(command, "@InternalModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(command, "@formID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                databaseAccessor.AddInParameter(command, "@formStatus", System.Data.DbType.Int16, (short)1);
                // The affected-row count is not checked, so an unknown form ID, or a form without
                // a STATUS 1 version, returns without error.
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        ///  Updates the LastModifiedDate on the latest version of all forms.
        /// </summary>
        public void UpdateLastModifiedDateOfAllForms()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The correlated subquery runs per row: for each form ID it finds the highest
                // STATUS 1 version, and only the row with that VERSION is stamped. For example, a
                // form with versions 1 and 2, both at status 1, gets only version 2 updated.
                string sql = @" UPDATE FORM SET LAST_MODIFIED_DATE_TIME = @LastModifiedDate, INTERNAL_MODIFIED_DATE_TIME = @InternalModifiedDate 
                WHERE VERSION = (SELECT MAX(F2.VERSION) FROM FORM F2 WHERE FORM.ID = F2.ID AND F2.STATUS = @formStatus)";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(command, "@InternalModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(command, "@formStatus", System.Data.DbType.Int16, (short)1);
                // The row count is not checked; an empty FORM table simply updates nothing.
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        /// Upgrade formTitle from stringid to stringId - _formTitle
        /// </summary>
        public void UpdateFormTitleStringIdForUpgrade()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // XQuery over FORM_DATA: under the root element's StringMappingsCollection, it
                // takes the first StringMappingEntity whose Property equals the placeholder and
                // reads its StringId as NVARCHAR(32).
                string columnValueFormTitle = "FORM_DATA.value('(/*[1]/StringMappingsCollection/StringMappingEntity[./Property = \"@FORMTITLE@\"]/StringId)[1]', 'NVARCHAR(32)')";

                // A fast-forward cursor walks every FORM row, all versions included. For each row,
                // CONVERT style 2 turns the extracted hex text into binary, so 32 hex characters
                // without a 0x prefix become 16 bytes. A missing StringId yields NULL, which
                // leaves TITLE_STRING_ID NULL.
                string sql = @"declare @formId binary(16) 
                                declare @formTitle nvarchar(32) 
                                DECLARE @formVersion decimal(14, 5) 
                                DECLARE @cursor CURSOR 
                                SET @cursor = CURSOR FAST_FORWARD 
                                FOR  
                                select F.ID, F.VERSION, F." + columnValueFormTitle + @" from FORM F   
                                OPEN @cursor 
                                FETCH NEXT FROM @cursor
                                INTO @formId, @formVersion, @formTitle 
                                WHILE @@FETCH_STATUS = 0
                                BEGIN
                                UPDATE FORM SET TITLE_STRING_ID = CONVERT(VARBINARY(16), @formTitle, 2)
                                WHERE ID = @formId AND VERSION = @formVersion 
                                FETCH NEXT FROM @cursor
                                INTO
                                @formId, @formVersion, @formTitle  
                                END";

                // The placeholder is replaced before the command is built, so the XQuery compares
                // Property against the literal formtitle.
                sql = sql.Replace("@FORMTITLE@", "formtitle");

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);

                // The timeout is set to zero; for ADO.NET commands zero means no limit, which
                // matters because the cursor processes the whole table one row at a time.
                command.CommandTimeout = 0;
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }

        /// <summary>
        ///     This method lock the form variant data to use for editing form (validation purpose this time). Our plan is to check the row in order to find any form
        ///     validation violations before update the database. 
        ///     If we do not run this method in separate step, there is some chance to get transaction exception. Because transaction of update and insert statement
        ///     are isolated (1 select/update/insert = 1 transaction).
        /// </summary>
        /// <param name="variantIdentity">identity regarding the variant</param>
        /// <param name="resourceIdentity">person who  is using the variant</param>
        public void LockFormVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                DatabaseAccessor dataAccesssor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Takes the lock on the latest VERSION only, and only if nobody holds it. Because
                // the NULL check sits in the same UPDATE, taking the lock is a single conditional
                // write rather than a read followed by a separate write.
                string sql = @"UPDATE FORM_VARIANT SET LOCKED_BY = @ResourceId WHERE 
									UNIQUE_ID = @Id 
                                AND VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = @Id)
                                AND LOCKED_BY IS NULL";

                DatabaseCommand command = dataAccesssor.GetSqlStringCommand(sql);
                dataAccesssor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                dataAccesssor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // Zero rows is reported as NoSuchVariantExists, but it also covers a variant that
                // is already locked, even one locked by the same resource.
                if (dataAccesssor.ExecuteNonQuery(command) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoSuchVariantExists, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBException, exception);
            }
        }
    }
}
