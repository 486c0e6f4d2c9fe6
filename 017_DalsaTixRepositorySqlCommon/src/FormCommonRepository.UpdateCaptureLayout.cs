/*
 * Runs parameterised UPDATE and INSERT statements against the main database for capture control
 * layouts, form references, site languages, form and form template versions, template and variant
 * locks, and redirect form timestamps. Each operation builds its own DatabaseAccessor from
 * MainDBConnectionString and DatabaseType, turns string ids into binary parameters through
 * BinaryConverter, and runs one command or a loop of commands. When rollback data is wanted, an
 * update's pre-change values come back through a reader, and the reader helpers at the end of the
 * class turn those rows into model objects for the caller. A DbException is rethrown as an
 * ErrorCode-based exception from ExceptionHandler.
 */
using System;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Data;
using System.Xml;
using System.Data.Common;
namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {        
          #region Forms  Document

        #region UpdateCaptureControlLayout        
        /// <summary>
        /// UpdateCaptureControlLayout
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public CaptureControlLayout UpdateCaptureControlLayout(CaptureControlLayout captureControlLayout, ResourceIdentity resourceIdentity, bool isImport = false)
        {
            // Updates one layout row by Id and returns its pre-update values when rollback data is
            // collected, otherwise null. A layout flagged as default is checked first against the
            // current default for its control type, so that each control type keeps a single
            // default. The SQL text is built in pieces because the OUTPUT clause is only added on
            // the rollback path.
            ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            CaptureControlLayout rollBackCaptureControlLayout = null;
            try
            {
                // Rollback data is gathered only for an import on a server that allows solution
                // rollback; a normal edit never collects it. The non-short-circuit & evaluates
                // both operands but gives the same result as && here.
                bool isRollBackDataRequired = ServerSettings.ServerEntity.AllowSolutionRollback & isImport;
                CaptureControlLayout defaultCaptureControlLayout = null;

                // A layout not marked as default skips this lookup, leaves
                // defaultCaptureControlLayout null and always reaches the update.
                if (captureControlLayout.IsDefault)
                {
                    defaultCaptureControlLayout = this.GetDefaultCaptureControlLayout(captureControlLayout.CaptureControlType);
                }
                // Example: layout A is saved with IsDefault true while layout B is already the
                // default for the same control type, so the Ids differ and the else branch throws.
                // Saving B again as default matches its own Id and proceeds.
                if (defaultCaptureControlLayout == null || defaultCaptureControlLayout.Identity.Id == captureControlLayout.Identity.Id)
                {
                    string queryText = @" UPDATE CAPTURE_CONTROL_LAYOUT SET
                                NAME = @Name,                               
                                LAYOUT_TYPE = @LayoutType,
                                IS_DEFAULT = @IsDefault,  
                                LAYOUT_XML = @LayoutXML, 
                                LAST_MODIFIED_DATE = @LastModifiedDate,  
                                LAST_MODIFIED_RESOURCE_ID = @LastModifiedBy ";

                    // SQL Server expects OUTPUT between SET and WHERE, which is why it is appended
                    // before the WHERE text. The DELETED columns are read back by position, 0 to
                    // 6, in ExecuteCaptureControlLayoutDataReaderForUpdate, so their order here
                    // must match that method.
                    if (isRollBackDataRequired)
                    {
                        queryText += @" OUTPUT
                                  DELETED.NAME, DELETED.CONTROL_TYPE, DELETED.LAYOUT_TYPE, DELETED.IS_DEFAULT, 
                                  DELETED.LAYOUT_XML, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE_ID";
                    }
                    queryText += @" WHERE ID = @Id";
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);

                    // The string Id is converted to bytes because the ID column is compared as
                    // binary; the same conversion is used for every id parameter in this class.
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureControlLayout.Identity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, captureControlLayout.Identity.Name);
                    databaseAccessor.AddInParameter(databaseCommand, "@IsDefault", DbType.Boolean, captureControlLayout.IsDefault);
                    databaseAccessor.AddInParameter(databaseCommand, "@LayoutType", DbType.Int16, (short)captureControlLayout.LayoutType);
                    // The layout panel collection is stored as serialized XML and is turned back
                    // into objects by XmlConverter.ConvertFromXml in the rollback reader.
                    databaseAccessor.AddInParameter(databaseCommand, "@LayoutXML", DbType.Xml, XmlConverter.ConvertToXml(captureControlLayout.Layout));

                    // An import keeps the modification date carried by the incoming layout, while
                    // an ordinary edit stamps the server's local current time.
                    if (isImport)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, captureControlLayout.LastModifiedDate);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    }

                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    int rowUpdated = 0;
                    // The rollback object is given only the Id up front because the OUTPUT list
                    // does not return ID. The reader fills the remaining fields, and the number of
                    // rows it reads stands in for the affected-row count.
                    if (isRollBackDataRequired)
                    {
                        rollBackCaptureControlLayout = new CaptureControlLayout();
                        rollBackCaptureControlLayout.Identity = new CaptureControlLayoutIdentity();
                        rollBackCaptureControlLayout.Identity.Id = captureControlLayout.Identity.Id;
                        rowUpdated = this.ExecuteCaptureControlLayoutDataReaderForUpdate(rollBackCaptureControlLayout, databaseAccessor, databaseCommand);
                    }
                    else
                    {
                        rowUpdated = databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                    // No row matched the Id, either from ExecuteNonQuery or from an empty OUTPUT
                    // result, so the layout is reported as not found.
                    if (rowUpdated < 1)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureControlLayoutNotFoundError, null);
                    }
                }
                else
                {
                    // Reached only when the layout is marked default and a different layout is
                    // already the default for its control type.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DefaultCaptureControlLayoutExist, null);
                }
            }
            catch (DbException dbException)
            {
                // Key and unique constraint violations become a user-facing "already exists"
                // error; any other database error is wrapped as a general system error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType) || DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureControlLayoutAlreadyExists, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
            // Still null unless the rollback branch ran and read the DELETED row.
            return rollBackCaptureControlLayout;
        }

        #endregion UpdateCaptureControlLayout
              #region UpsertFormReference

        private void UpdateFormReference(FormIdentity formIdentity, string referenceId, FormReferenceType referenceType, string referenceName)
        {
            // Renames one reference row that is matched on form Id, form version, reference Id and
            // reference type together. Only the name is validated here, so the identity and
            // reference id must be usable for the binary conversion.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("referenceName", referenceName);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                string queryText = @"UPDATE FORM_REFERENCE SET REFERENCE_NAME = @ReferenceName
                               WHERE FORM_ID = @formId AND VERSION = @Version 
                               AND REF_ID = @ReferenceId  AND REF_TYPE = @ReferenceType";
                
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, formIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceType", DbType.Int16, (short)referenceType);
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceName", DbType.String, referenceName);
                
                // Zero affected rows means no reference row with this exact key exists, and this
                // is raised as a system error, not as a user error.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryAddFormReferenceFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion //UpsertFormReference

        #region UpsertSiteLanguages

        private SiteLanguageCollection UpdateSiteLanguages(Site site, bool getRollbackLogData)
        {
            // Validates the site and its identity before handing off to the overload that works on
            // an identity and a settings object.
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("SiteIdentity", site.SiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", site.SiteIdentity.Id);

            return this.UpdateSiteLanguages(site.SiteIdentity, site.Settings, getRollbackLogData);
        }

        private SiteLanguageCollection UpdateSiteLanguages(SiteIdentity siteIdentity, SiteSettings siteSettings, bool getRollbackLogData)
        {
            // Replaces every language of a site by deleting the existing rows and then inserting
            // one row per language in the settings. The collection returned is what
            // DeleteSiteLanguages gives back for the getRollbackLogData flag, not the newly
            // inserted languages.
            SiteLanguageCollection siteLanguages = new SiteLanguageCollection();

            try
            {
                // The delete must come before the inserts, because inserting first would leave the
                // old rows beside the new ones.
                siteLanguages = this.DeleteSiteLanguages(siteIdentity.Id, getRollbackLogData);
                // Each language gets its own accessor and command. After the delete, an empty
                // SiteLanguages list inserts nothing, and the site is left with no language rows.
                foreach (var siteLanguage in siteSettings.SiteLanguages)
                {
                    string queryText = "INSERT INTO SITE_LANGUAGE(SITE_ID, LANGUAGE, NEUTRAL) VALUES(@SiteId, @Language, @Neutral)";
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);

                    databaseAccessor.AddInParameter(databaseCommand, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, siteLanguage.Language);
                    databaseAccessor.AddInParameter(databaseCommand, "@Neutral", DbType.Boolean, siteLanguage.IsNeutral);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

            return siteLanguages;
        }
        #endregion UpsertSiteLanguages

        #region RenamePreviousVersions

        private void RenameAllPreviousVersionsOfForm(FormIdentity formIdentity)
        {
            // Copies the form's current trimmed name onto every older version of the form, keeping
            // NAME and FILE_NAME equal.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formIdentity.Id);

            try
            {
                // The subquery excludes the highest version. Example: with versions 1, 2 and 3,
                // only 1 and 2 are renamed and version 3 keeps its stored name. A form with one
                // version updates no rows, which is not treated as an error.
                string queryText = @"UPDATE FORM SET 
                            NAME = @FormName, FILE_NAME = @FormName   
							WHERE ID = @FormId 
                            AND VERSION < (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@FormName", DbType.String, formIdentity.Name.Trim());
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        private void RenameAllPreviousVersionsOfFormTemplate(FormTemplateIdentity formTemplateIdentity)
        {
            // Does the same for form templates as RenameAllPreviousVersionsOfForm, but sets only
            // NAME, since no FILE_NAME column is updated for templates.
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplateIdentity Id", formTemplateIdentity.Id);

            try
            {
                string queryText = @"UPDATE FORM_TEMPLATE SET 
                            NAME = @FormTemplateName   
							WHERE ID = @FormTemplateId 
                            AND VERSION < (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateName", DbType.String, formTemplateIdentity.Name.Trim());
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }        
        }

        #endregion RenamePreviousVersions

        #region UpdateLockedBySettings

        private void UpdateFormLockedBySettings(FormIdentity formIdentity)
        {
            // Clears the lock on every version of the form, because the WHERE clause has no
            // version filter. The LOCKED_BY IS NOT NULL condition limits the update to locked
            // rows, and finding none is not an error.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("Form Id", formIdentity.Id);

            try
            {
                string queryText = @"UPDATE FORM 
                                SET LOCKED_BY = NULL  
                                WHERE ID = @FormId AND LOCKED_BY IS NOT NULL";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        private void UpdateFormTemplateLockedBySettings(FormTemplateIdentity formTemplateIdentity)
        {
            // Clears the lock on all locked versions of the form template, in the same way as
            // UpdateFormLockedBySettings does for forms; an unlocked template changes nothing and
            // raises nothing.
            ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateForNotNull("FormTemplate Id", formTemplateIdentity.Id);

            try
            {
                string queryText = @"UPDATE FORM_TEMPLATE 
                                SET LOCKED_BY = NULL  
                                WHERE ID = @FormTemplateId AND LOCKED_BY IS NOT NULL";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }
        #endregion UpdateLockedBySettings
               #endregion Forms  Document

        #region Forms
        #region UpdateRedirectFormLastModifiedDates

        private void UpdateRedirectFormLastModifiedDates(FormIdentity formIdentity)
        {
            // Refreshes the modification timestamps of every form that references this form as a
            // redirect form, so that those forms show a change when their target changes.
            try
            {
                // The lookup is made with the same Id and Version set to 0, and yields the ids of
                // the referencing forms.
                StringCollection formIds = this.GetFormIdsUsingReferenceId(new FormIdentity() { Id = formIdentity.Id, Version = 0 }, FormReferenceType.RedirectForm);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                
                // One accessor is reused, with a fresh command per referencing form. Only the
                // highest version of each form is stamped, and both columns get DateTime.Now. An
                // empty id list makes no database call.
                foreach (string formId in formIds)
                {
                    string queryText = @"Update FORM SET LAST_MODIFIED_DATE_TIME=@LastModifiedDate, INTERNAL_MODIFIED_DATE_TIME=@InternalModifiedDate 
                                WHERE ID = @FormId 
                                AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)";

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formId));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion UpdateRedirectFormLastModifiedDates
        #endregion Forms

        #region LockFormTemplate
        public void LockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity)
        {
            // Checks out the latest version of a form template for a resource.
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                // The lock is taken when the template is unlocked or already locked by the same
                // resource, so a repeat lock by the current holder succeeds. A template locked by
                // someone else matches no row.
                string sqlCommand = @"UPDATE FORM_TEMPLATE SET LOCKED_BY = @ResourceId WHERE 
								ID = @FormTemplateID 
                                AND VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)
                                AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(dbCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                
                // Zero rows covers both a template held by another resource and a template Id that
                // does not exist; both are reported as a failed check-out.
                if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormTemplateCheckOutFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion LockFormTemplate

        #region UnlockFormVariant
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnlockFormVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity)
        {
            // Releases the lock on the latest version of a form variant. The resource is validated
            // even when force is set, although the forced query does not use it.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variant Id", variantIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);
            try
            {
                string queryText = string.Empty;
                // Without force, the lock is cleared only when the given resource holds it. With
                // force, it is cleared whoever holds it.
                if (!force)
                {
                    queryText = @"UPDATE FORM_VARIANT SET 
                            LOCKED_BY = NULL   
							WHERE UNIQUE_ID = @Id 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = @Id)
                            AND LOCKED_BY = @ResourceId";
                }
                else
                {
                    queryText = @"UPDATE FORM_VARIANT SET 
                            LOCKED_BY = NULL   
							WHERE UNIQUE_ID = @Id
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = @Id)";
                }


                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                // @ResourceId is added only when the query text references it, which is the
                // non-forced case.
                if (!force)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }
                // In the non-forced case a variant that is already unlocked also yields zero rows,
                // because LOCKED_BY = @ResourceId is not true for NULL, and raises the same error
                // as a lock held by another user.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantInCheckoutStateWithDifferentUser, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }
        #endregion UnlockFormVariant

        #region ExecuteReader

        private int ExecuteCaptureControlLayoutDataReaderForUpdate(CaptureControlLayout currentCaptureControlLayout, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Fills the rollback layout from the OUTPUT DELETED row of UpdateCaptureControlLayout
            // by column position and returns how many rows were read. That count serves the caller
            // as the updated-row count.
            int rollBackCount = 0;

            using(DatabaseReader dr = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Every row is read, and each one overwrites the same object, so with several rows
                // the last one wins and the count counts them all. With no row the object keeps
                // only its Id and the result is 0.
                while (dr.Read())
                {
                    // Name
                    currentCaptureControlLayout.Identity.Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // CaptureControlType
                    currentCaptureControlLayout.CaptureControlType = (FormControlType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // LayoutType
                    currentCaptureControlLayout.LayoutType = (CaptureControlLayoutType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // IsDefault
                    currentCaptureControlLayout.IsDefault = Convert.ToBoolean(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                    
                    // Index 4 is the stored layout XML, deserialized back into the panel
                    // collection.
                    string layoutXml = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                    currentCaptureControlLayout.Layout = (LayoutPanelCollection)XmlConverter.ConvertFromXml(layoutXml, typeof(LayoutPanelCollection));

                    // LastModifiedDate
                    currentCaptureControlLayout.LastModifiedDate = Convert.ToDateTime(dr.GetColumnValue(5), CultureInfo.InvariantCulture);

                    currentCaptureControlLayout.LastModifiedResource = new ResourceIdentity();
                    // Index 6 is the binary resource id of the last modifier, converted back to
                    // its string form.
                    currentCaptureControlLayout.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));

                    rollBackCount++;
                }
            }
            return rollBackCount;
        }

        private Theme ExecuteThemeDataReaderForUpdate(ref int noOfRowsUpdated, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Builds a Theme from the first row of the reader by column position: 0 name, 1
            // category id, 2 last-modifier name, 3 date, 4 theme XML, 5 description, 6 stylesheet
            // location. The caller's query must return columns in that order.
            Theme currentTheme = new Theme();

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // When no row is read, an empty Theme is returned and the counter is left
                // unchanged.
                if (dbReader.Read())
                {
                    // The XML is deserialized first because it replaces the whole Theme object,
                    // and the identity and other fields set below would be lost if they were
                    // assigned before it.
                    if (!dbReader.IsDBNull(4))
                        currentTheme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture), typeof(Theme));

                    currentTheme.ThemeIdentity = new ThemeIdentity();
                    currentTheme.ThemeIdentity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                    currentTheme.CategoryIdentity = new CategoryIdentity();
                    currentTheme.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));

                    currentTheme.LastModifiedUser = new ResourceIdentity();
                    if (!dbReader.IsDBNull(2))
                    {
                        // The last modifier is known by name only, and AutomaticallyPopulate is
                        // turned off only when that name is present.
                        currentTheme.LastModifiedUser.AutomaticallyPopulate = false;
                        currentTheme.LastModifiedUser.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }

                    if (!dbReader.IsDBNull(3))
                        currentTheme.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                    if (!dbReader.IsDBNull(5))
                        currentTheme.Description = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                    if (!dbReader.IsDBNull(6))
                        currentTheme.DefaultAssociatedStyleSheetLocation = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                    // The counter is passed by reference, so the caller can add this row to a
                    // total it already holds.
                    noOfRowsUpdated = noOfRowsUpdated + 1;
                }
            }
            return currentTheme;
        }

        private int ExecuteSiteDataReaderForUpdate(Site currentsite, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Builds the pre-update Site from the first row of the reader by position: 0 name, 1
            // category id, 2 last-modifier id, 3 settings XML, 4 locked-by id. At most one row is
            // read, so the result is 0 or 1.
            int noOfRowsUpdated = 0;

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (dbReader.Read())
                {
                    currentsite.SiteIdentity = new SiteIdentity();
                    currentsite.SiteIdentity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                    currentsite.CategoryIdentity = new CategoryIdentity();
                    currentsite.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));

                    currentsite.LastModifiedUser = new ResourceIdentity();
                    currentsite.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));

                    // Settings and LockedBy are set only for non-null columns, so a NULL leaves
                    // whatever values the passed-in site already had.
                    if (!dbReader.IsDBNull(3))
                    {
                        string settingsXml = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        currentsite.Settings = (SiteSettings)XmlConverter.ConvertFromXml(settingsXml, typeof(SiteSettings));
                    }

                    if (!dbReader.IsDBNull(4))
                    {
                        currentsite.LockedBy = new ResourceIdentity();
                        currentsite.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                    }

                    // The timestamp comes from the local clock at read time, not from the database
                    // row.
                    currentsite.LastModifiedTime = DateTime.Now;

                    noOfRowsUpdated = noOfRowsUpdated + 1;
                }
            }
            return noOfRowsUpdated;
        }
        #endregion ExecuteReader
    }
}
