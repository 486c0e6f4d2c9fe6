/*
 * Reads names, ids and versions of sites, themes, forms, form templates and capture control
 * layouts from the main SQL Server database, and answers whether a name is already taken. Each
 * method validates its argument, builds parameterised SQL, creates a new DatabaseAccessor on
 * MainDBConnectionString and reads the result with a DatabaseReader or ExecuteScalar. String ids
 * become binary parameters through BinaryConverter, and binary columns are turned back into
 * strings, so ids are strings in the model and bytes in the database. Methods that take an
 * identity object fill its Id, Name or Version in place and return that same instance. A
 * DbException is rewrapped as a system exception with the Error_Database_Query code, while a
 * missing row gives a user exception, false, an empty string, an empty collection or null,
 * depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region Public Methods

        /// <summary>
        /// Get the sites
        /// </summary>
        /// <param name="siteIdCollection">Sites collection</param>
        /// <returns>Site Collection</returns>
        public SiteCollection GetSites(StringCollection siteIdCollection)
        {
            // Only the collection itself is checked here; its entries are passed to
            // BinaryConverter one by one further down, so each entry must be a string that
            // converter accepts.
            ArgumentValidator.ValidateForNotNull("siteIdCollection", siteIdCollection);

            SiteCollection siteCollection = new SiteCollection();
            // An empty list returns at once without touching the database, which also keeps the
            // query below from ending in an empty "IN ()" list that SQL Server would reject.
            if (siteIdCollection.Count == 0)
            {
                return siteCollection;
            }
            try
            {
                // A new accessor is built on every call from MainDBConnectionString for SQL
                // Server; no accessor is kept between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // One named parameter is made per requested id so the IN list stays fully
                // parameterised; for three ids the names are @SiteId0, @SiteId1 and @SiteId2, and
                // the same list is reused below to bind values by index.
                List<String> siteIdParameters = new List<String>();
                for (int index = 0; index < siteIdCollection.Count; index++)
                {
                    siteIdParameters.Add("@SiteId" + index.ToString(CultureInfo.InvariantCulture));
                }

                // Both joins are outer joins, so a site is still returned when its last-modifying
                // user has no AW_RESOURCE row or its category has no CATEGORY row; the positions 0
                // to 8 in this select list are the ordinals read back in the loop below, so
                // reordering the list means renumbering every GetColumnValue call.
                var sql = @"SELECT SITE.ID
                                      ,SITE.NAME
                                      ,SITE.CATEGORY_ID
                                      ,CATEGORY.NAME
                                      ,SITE.LAST_MODIFIED_BY_USER
                                      ,SITE.LAST_MODIFIED_DATE_TIME
                                      ,SITE.SETTINGS
                                      ,SITE.LOCKED_BY
                                      ,RESOURCE.RESOURCE_NAME                             
                                  FROM SITE 
                                     LEFT OUTER JOIN AW_RESOURCE RESOURCE 
                                        ON RESOURCE.RESOURCE_ID = SITE.LAST_MODIFIED_BY_USER
                                     LEFT JOIN CATEGORY CATEGORY 
                                          ON SITE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                  WHERE SITE.ID IN (" + String.Join(",", siteIdParameters) + ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                for (int index = 0; index < siteIdCollection.Count; index++)
                {
                    // Values are bound in the same order the names were generated, so
                    // siteIdCollection[i] always lands in @SiteId{i}; each string id is converted
                    // to bytes because SITE.ID is compared as binary.
                    databaseAccessor.AddInParameter(databaseCommand, siteIdParameters[index], DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdCollection[index]));
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Rows come back in the order the database returns them, not in the order of
                    // siteIdCollection, and ids that match no site are simply absent from the
                    // result.
                    while (databaseReader.Read())
                    {
                        var site = new Site();

                        //Site Identity
                        site.SiteIdentity = new SiteIdentity();
                        // Binary id columns are cast straight to byte[] and turned back into the
                        // string form used by the model, mirroring the conversion applied to the
                        // parameters.
                        site.SiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        site.SiteIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        //Category identity
                        site.CategoryIdentity = new CategoryIdentity();
                        site.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        site.CategoryIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        //Last modified user
                        site.LastModifiedUser = new ResourceIdentity();
                        // LastModifiedUser is created here with only its Id; its Name is filled
                        // later from column 8, the joined RESOURCE_NAME.
                        site.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));

                        site.LastModifiedTime = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        //Setting
                        if (!databaseReader.IsDBNull(6))
                        {
                            String settingsData = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            // The converted object is cast to SiteSettings, so the stored XML has
                            // to describe that type for the cast to succeed.
                            site.Settings = (SiteSettings)XmlConverter.ConvertFromXml(settingsData, typeof(SiteSettings));
                        }

                        //lockedBy
                        if (!databaseReader.IsDBNull(7))
                        {
                            site.LockedBy = new ResourceIdentity();
                            site.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
                        }

                        site.LastModifiedUser.Name = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        siteCollection.Add(site);
                    }
                }

                // To retrieve Site Configuration Details
                foreach (var site in siteCollection)
                {
                    RetrieveSiteConfigurationDetails(site);
                    // Site languages are stored on the Settings object, so a site whose Settings
                    // was never deserialised gets no language lookup.
                    if (site.Settings != null)
                    {
                        site.Settings.SiteLanguages = this.RetrieveSiteLanguages(site.SiteIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated here; exceptions from casts, XML conversion or
                // the follow-up lookups leave this method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return siteCollection;
        }

        /// <summary>
        /// Get a theme
        /// </summary>
        /// <param name="themeIdentity"> Instance of ThemeIdentity </param>
        /// <returns> Instance of ThemeIdentity </returns>
        public ThemeIdentity GetTheme(ThemeIdentity themeIdentity)
        {
            // The caller's instance is both input and output: its Id selects the row and its Name
            // is overwritten with the stored name.
            ArgumentValidator.ValidateForNotNull("ThemeIdentity", themeIdentity);
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                String sql = @"SELECT NAME
                                  FROM THEME 
				                  WHERE ID = @ThemeId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ThemeId", DbType.Binary, BinaryConverter.ConvertStringToByte(themeIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read, and no matching row is reported as a user error
                    // instead of returning the identity unchanged.
                    if (databaseReader.Read())
                    {
                        themeIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.Error_ThemeNotFound, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return themeIdentity;
        }

        /// <summary>
        /// Checks if specified form already exists
        /// </summary>
        /// <param name="formIdentity"> Instance of FormIdentity </param>
        /// <returns>True if form exists</returns>
        public Boolean DoesFormExists(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // This is a name-collision check: rows carrying the form's own id are excluded, so
                // saving a form under its current name is not a duplicate. For example, with a
                // form of id X named "Orders", checking {Id = X, Name = "Orders"} returns false
                // unless some other id also uses "Orders".
                String sql = @" Select ID, NAME 
			                    FROM FORM
			                    WHERE NAME = @FormName AND ID <> @FormId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormName", DbType.String, formIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row matters; a row with a non-null ID means another form
                    // already holds the name.
                    if (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return false;
        }

        /// <summary>
        /// Gets the form names equal to the form name or starting with the form name followed by an underscore
        /// </summary>
        /// <param name="formIdentity"> Instance of FormIdentity </param>
        /// <returns> Collection of form names. </returns>
        public StringCollection GetFormNames(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            StringCollection formNames = new StringCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Returns the exact name plus every name built from it with an underscore suffix,
                // so a caller can see which suffixed variants are already taken.
                String sql = @" Select NAME 
			                    FROM FORM
			                    WHERE NAME = @FormName OR NAME LIKE @FormNameLike";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormName", DbType.String, formIdentity.Name);
                // In a SQL Server LIKE pattern "[_]" matches a literal underscore instead of any
                // single character, and "%" matches the rest; for "Orders" the pattern
                // "Orders[_]%" matches "Orders_1" and "Orders_copy" but not "Orders1".
                databaseAccessor.AddInParameter(databaseCommand, "@FormNameLike", DbType.String, ((String)(formIdentity.Name + "[_]%")));
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Every matching row is added and there is no DISTINCT, so a name stored in
                    // several FORM rows appears once per row.
                    while (dbReader.Read())
                    {
                        String formName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        formNames.Add(formName);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return formNames;
        }
        /// <summary>
        /// Checks if specified site already exists
        /// </summary>
        /// <param name="siteIdentity"> Instance of SiteIdentity </param>
        /// <returns>True if the site already exist</returns>
        public Boolean DoesSiteExist(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Same duplicate-name test as for forms but against SITE: rows with the site's own
                // id are excluded, so a site never collides with itself.
                String sql = @" Select ID, NAME
			                    FROM SITE
			                    WHERE NAME = @Name AND ID <> @Id";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, siteIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Any returned row counts as a clash; unlike the form check, the ID column is
                    // not tested for NULL.
                    if (dbReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return false;
        }

        /// <summary>
        /// Checks if CaptureControlLayout  already exists
        /// </summary>
        /// <param name="captureControlLayoutIdentity"> Instance of CaptureControlLayoutIdentity </param>
        /// <returns>True if CaptureControlLayout exists</returns>
        public Boolean DoesCaptureControlLayoutExist(CaptureControlLayoutIdentity captureControlLayoutIdentity)
        {
            ArgumentValidator.ValidateForNotNull("captureControlLayoutIdentity", captureControlLayoutIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Layout names are compared across all capture control layouts except the one with
                // this id, so giving a layout a name another layout already uses returns true.
                String sql = @" Select ID, NAME 
			                    FROM CAPTURE_CONTROL_LAYOUT
			                    WHERE NAME = @LayoutName AND ID <> @LayoutId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@LayoutName", DbType.String, captureControlLayoutIdentity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@LayoutId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureControlLayoutIdentity.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return false;
        }
        /// <summary>
        /// Checks if form id exists
        /// </summary>
        /// <param name="formIdentity"> Instance of FormIdentity </param>
        /// <returns>True if form exists</returns>
        public Boolean CheckFormIdExists(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            // Stays false unless a row is read; the NAME column that the query selects is never
            // looked at.
            Boolean Result = false;
            try
            {
                // TOP 1 is enough because only the presence of a row with this id matters, not its
                // name or how many rows share the id.
                String sql = @" SELECT TOP 1 NAME FROM FORM WHERE Id  = @FormId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbReader.Read())
                    {
                        Result = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return Result;
        }

        /// <summary>
        /// Checks if specified form template already exists
        /// </summary>
        /// <param name="formTemplate"> Instance of FormTemplate </param>
        /// <returns>True if form exists</returns>
        public Boolean DoesFormTemplateExists(FormTemplate formTemplate)
        {
            // The ids of both the template and its category must be non-empty because each is
            // converted to a binary parameter below; the template name itself is not checked.
            ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);
            ArgumentValidator.ValidateForNotNull("formTemplate Identity", formTemplate.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplate Id ", formTemplate.Identity.Id);
            ArgumentValidator.ValidateForNotNull("category", formTemplate.Category);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("category Id ", formTemplate.Category.Id);
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Name uniqueness for templates is scoped to a category: the same name under a
                // different CATEGORY_ID is not a clash, and the template's own id is excluded as
                // in the other existence checks.
                String sql = @" Select FORM_TEMPLATE.ID, FORM_TEMPLATE.NAME 
			                    FROM FORM_TEMPLATE 
			                    WHERE FORM_TEMPLATE.NAME = @FormTemplateName AND  FORM_TEMPLATE.ID <> @FormTemplateId AND FORM_TEMPLATE.CATEGORY_ID = @CategoryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateName", DbType.String, formTemplate.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.Category.Id));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return false;
        }
        /// <summary>
        /// Gets the form Id for the form name specified and if version is specified gets the form id for the specified form version.
        /// </summary>
        /// <param name="formIdentity"> Instance of FormIdentity </param>
        /// <returns> Instance of FormIdentity </returns>
        public FormIdentity GetFormIdentity(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
           
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // NOLOCK lets this lookup read FORM without waiting on shared locks, at the cost
                // of possibly seeing rows from uncommitted transactions.
                String sql = @"SELECT ID, VERSION FROM FORM WITH (NOLOCK) WHERE NAME = @FormName";
                // A positive Version asks for that exact version; zero or any negative value
                // selects the highest VERSION stored under the name. For example, with rows for
                // "Orders" at 1.0 and 2.0, Version 0 resolves to the 2.0 row and Version 1.0 to
                // the 1.0 row.
                if (formIdentity.Version > 0.0)
                {
                    sql += @" AND VERSION = @FormVersion";
                }
                else
                {
                    // The subquery reuses @FormName, so one parameter binds both references to the
                    // name.
                    sql += @" AND VERSION = (SELECT MAX(VERSION)FROM FORM WITH (NOLOCK) WHERE NAME = @FormName)";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                // The name is trimmed only for the query, so " Orders " finds "Orders" while Name
                // on the passed object keeps its spaces.
                databaseAccessor.AddInParameter(databaseCommand, "@FormName", DbType.String, formIdentity.Name.Trim());
                // @FormVersion is added under the same condition that put it into the SQL above;
                // the two checks must change together or the command and its parameters no longer
                // match.
                if (formIdentity.Version > 0.0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@FormVersion", DbType.Double, formIdentity.Version);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // Id and Version on the caller's object are overwritten with the stored
                        // values, so after a latest-version lookup Version holds the number
                        // actually found; only the first row is used if several match.
                        formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        formIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An unknown name, or a name without the requested version, is reported as
                        // a user error carrying the name.
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormNameNotFound, null, formIdentity.Name);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return formIdentity;
        }

        /// <summary>
        /// Gets the form template Id for the  form template name specified and if version is specified gets the form template id for the specified form template version.
        /// </summary>
        /// <param name="formTemplateIdentity"> Instance of FormTemplateIdentity </param>
        /// <returns> Instance of FormTemplateIdentity </returns>
        public FormTemplateIdentity GetFormTemplateIdentity(FormTemplateIdentity formTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Same resolution as for forms, including the MAX(VERSION) fallback for a version
                // of zero or less, but on FORM_TEMPLATE and without the NOLOCK hint, so this read
                // takes ordinary locks.
                String sql = @"SELECT ID, VERSION FROM FORM_TEMPLATE WHERE NAME = @FormTemplateName";
                if (formTemplateIdentity.Version > 0.0)
                {
                    sql += @" AND VERSION = @FormTemplateVersion";
                }
                else
                {
                    sql += @" AND VERSION = (SELECT MAX(VERSION)FROM FORM_TEMPLATE WHERE NAME = @FormTemplateName)";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                // Trimmed as in the form lookup, and the version parameter below follows the same
                // condition as the SQL it completes.
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateName", DbType.String, formTemplateIdentity.Name.Trim());

                if (formTemplateIdentity.Version > 0.0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateVersion", DbType.Double, formTemplateIdentity.Version);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // Id and Version on the passed template identity are replaced with the
                        // stored values before it is returned.
                        formTemplateIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        formTemplateIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A missing template is reported with the FormNameNotFound code and the
                        // template name.
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormNameNotFound, null, formTemplateIdentity.Name);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }
            return formTemplateIdentity;
        }

        /// <summary>
        /// Gets the form Id for the form name specified and if version is specified gets the form id for the specified form version.
        /// </summary>
        /// <param name="formIdentity"> Instance of FormIdentity </param>
        /// <returns> Instance of FormIdentity </returns>
        public FormIdentity GetFormIdentityBasedOnNameForExport(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
           
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Same query as GetFormIdentity, but the name is bound untrimmed below, so
                // surrounding spaces must match the stored name exactly.
                String sql = @"SELECT ID, VERSION FROM FORM WITH (NOLOCK) WHERE NAME = @FormName";
                if (formIdentity.Version > 0.0)
                {
                    sql += @" AND VERSION = @FormVersion";
                }
                else
                {
                    sql += @" AND VERSION = (SELECT MAX(VERSION)FROM FORM WITH (NOLOCK) WHERE NAME = @FormName)";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormName", DbType.String, formIdentity.Name);
                if (formIdentity.Version > 0.0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@FormVersion", DbType.Double, formIdentity.Version);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // Version is replaced only when the caller passed exactly 0.0; a positive
                        // version already equals the stored one, and a negative version selects
                        // the latest row but is returned unchanged.
                        if (formIdentity.Version == 0.0)
                        {
                            formIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        return formIdentity;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            // Unlike GetFormIdentity, a missing form gives null instead of a user exception, so
            // callers have to check the result.
            return null;
        }

        /// <summary>
        /// Gets the site for the site name specified  
        /// </summary>
        /// <param name="siteIdentity"> Instance of SiteIdentity </param>
        /// <returns> Instance of SiteIdentity </returns>
        public SiteIdentity GetSiteIdentity(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("SiteIdentity", siteIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                string sql = "SELECT ID FROM SITE WHERE NAME = @SiteName";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@SiteName", DbType.String, siteIdentity.Name);

                // ExecuteScalar returns a single value from the first row's first column, so if
                // several sites share the name only one id is taken; the code treats a null result
                // as no matching site.
                object value = databaseAccessor.ExecuteScalar(databaseCommand);

                if (value != null)
                {
                    // The passed SiteIdentity is updated in place with the id and returned; its
                    // Name is left as given.
                    siteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])value);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SiteNameNotFound, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return siteIdentity;
        }

        /// <summary>
        /// Gets the Theme ID for the specified theme name       
        /// </summary>
        /// <param name="themeIdentity"> Instance of ThemeIdentity </param>
        /// <returns> Instance of ThemeIdentity </returns>
        public ThemeIdentity GetThemeIdentity(ThemeIdentity themeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ThemeIdentity", themeIdentity);
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                string sql = "SELECT ID FROM THEME WHERE NAME = @ThemeName";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ThemeName", DbType.String, themeIdentity.Name);

                // Resolves a theme name to its id the same way GetSiteIdentity does for sites,
                // treating a null scalar as an unknown theme.
                object value = databaseAccessor.ExecuteScalar(databaseCommand);

                if (value != null)
                {
                    themeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])value);
                }
                else
                {
                    // Uses the same error code as GetTheme, so callers see one not-found error
                    // whether they look a theme up by id or by name.
                    throw ExceptionHandler.CreateUserException(ErrorCode.Error_ThemeNotFound, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return themeIdentity;
        }

        /// <summary>
        /// Gets the form name
        /// </summary>
        /// <param name="formId">formId value </param>
        /// <returns>Form name</returns>
        public String GetFormName(String formId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("FormId", formId);
            
            // Starts empty and stays empty when no row matches or NAME is NULL, so an unknown id
            // and a nameless form look the same to the caller.
            String formName = String.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // The MAX(VERSION) subquery picks the newest version among the rows sharing this
                // id, and the single @FormId parameter binds both references.
                String sql = @"SELECT NAME FROM FORM WHERE ID = @FormId AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            formName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return formName;
        }

        /// <summary>
        /// Gets the form template name
        /// </summary>
        /// <param name="formTemplateId">formTemplateId value </param>
        /// <returns>Form template name</returns>
        public String GetFormTemplateName(String formTemplateId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("FormTemplateId", formTemplateId);
           
            // Same empty-string default as GetFormName: no exception is raised for an unknown
            // template id.
            String formTemplateName = String.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // As with forms, the row with the newest version under this id supplies the name.
                String sql = @"SELECT NAME FROM FORM_TEMPLATE WHERE ID = @FormTemplateId AND VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            formTemplateName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Error_Database_Query, ex);
            }

            return formTemplateName;
        }

        #endregion
    }
}
