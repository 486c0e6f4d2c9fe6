/*
 * Database write helpers for forms and their related rows, each opening its own DatabaseAccessor
 * on MainDBConnectionString and sending parameterised SQL. They store access tokens, base-language
 * localisation strings, solutions, navigation timestamps, form XML and form reference rows, and
 * they pick unique names for copied form variants. Identifiers are passed around as strings and
 * turned into binary parameters by BinaryConverter before each query. Database failures are mostly
 * wrapped by ExceptionHandler as system errors with ErrorCode.DatabaseError, and known constraint
 * clashes become user errors instead. The copy helpers chain together:
 * GetUniqueFormVariantCopyName and SaveCopyOfVariant both build candidate names through
 * GetNewVariantName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Interfaces.Repository;
using Microsoft.Data.SqlClient;
using Agility.Common.Validation;
using System.Data.Common;

using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region IFormRepository Members

        #region Private Methods

        /// <summary>
        /// Adds the form resource access tokens
        /// </summary>
        /// <param name="resourceAccessTokens">The resource access tokens</param>
        /// <param name="ownerId">The owner id</param>
        /// <param name="version">The version</param>
        private void AddResourceAccessTokens(ResourceAccessCollection resourceAccessTokens, string ownerId, double version)
        {
            try
            {
                // Both checks run before any database work, so a null collection or a null or
                // empty owner id stops the method before a row is written.
                ArgumentValidator.ValidateForNotNull("ResourceAccessCollection", resourceAccessTokens);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
                // One accessor serves the whole loop, and each token still gets its own command
                // because parameters are added to a command.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                // SERVER_ID is not a parameter; the subquery reads it from SERVER_DATA at insert
                // time, so every token row gets the same server id in a single statement.
                string insertAccessTokenQueryString =
                            @"INSERT INTO ACCESS_TOKEN(OWNER_ID, VERSION, ACCESS_TYPE, RESOURCE_ID, PERMISSION_TYPE, SERVER_ID)
                                 VALUES(@OwnerId, @Version, @AccessType, @ResourceId, @PermissionType, (SELECT SERVER_ID FROM SERVER_DATA))";
                foreach (ResourceAccess resourceAccessToken in resourceAccessTokens)
                {
                    // A new command per token keeps the parameters of one token from piling onto
                    // the next.
                    DatabaseCommand insertAccessTokenCommand = databaseAccessor.GetSqlStringCommand(insertAccessTokenQueryString);
                    databaseAccessor.AddInParameter(insertAccessTokenCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                    // The version arrives as a double and is sent as a Decimal parameter, so it
                    // matches the decimal VERSION column.
                    databaseAccessor.AddInParameter(insertAccessTokenCommand, "@Version", DbType.Decimal, version);
                    databaseAccessor.AddInParameter(insertAccessTokenCommand, "@AccessType", DbType.Int16, resourceAccessToken.AccessType);
                    databaseAccessor.AddInParameter(insertAccessTokenCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccessToken.ResourceIdentity.Id));
                    databaseAccessor.AddInParameter(insertAccessTokenCommand, "@PermissionType", DbType.Int16, resourceAccessToken.PermissionType);
                    // The inner catch swallows only primary key clashes, so one token that is
                    // already stored does not stop the tokens after it.
                    try
                    {
                        databaseAccessor.ExecuteNonQuery(insertAccessTokenCommand);
                    }
                    catch (DbException tokenEx) when (DatabaseAccessor.IsPrimaryKeyConstraintError(tokenEx, DatabaseType.LOCAL))
                    {
                        // This token row is already stored; move on to the next token.
                    }
                }
            }
            catch (DbException ex)
            {
                // A foreign key failure means the owner or resource being referenced is not
                // present, and it is reported to the user as ItemDoesNotExist.
                if (DatabaseAccessor.IsForeignKeyConstraintError(ex, DatabaseType.LOCAL))
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.ItemDoesNotExist, ex);
                }
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.LOCAL))
                {
                    // A primary key clash means this token row is already stored; such clashes
                    // are skipped per token inside the loop, so later tokens are still inserted.
                    return;
                }
                // Any other database failure ends the loop, and tokens already inserted before it
                // stay in the table.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Adds the form localization to db.
        /// </summary>
        /// <param name="form">The form.</param>
        private void AddFormLocalisation(Form form)
        {

            ArgumentValidator.ValidateForNotNull("form", form);

            try
            {
                // The server repository comes from RepositoryFactory and is used twice, for the
                // existence check and later for the other-language update.
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                LocalisationIdentity id = new LocalisationIdentity();
                id.Id = form.FormIdentity.Id;
                id.Version = form.FormIdentity.Version;
                // The language is fixed at "base"; the same literal is bound again as the
                // @Language parameter below, so the check and the write target the same row.
                id.Language = "base";
                // The localised strings are turned into ResX-style XML once and reused for either
                // statement.
                string localizationString = ResXDataGenerator.GenerateFormResXData(form.LocalisedStringCollection);
                string query = string.Empty;
                // An existence check chooses between INSERT and UPDATE, so calling this again for
                // the same form id and version rewrites the base row instead of adding a second
                // one.
                if (!serverRepository.CheckLocalisationStringsExistsForLanguage(id))
                {
                    query = @" INSERT INTO UI_LOCALISATION  
                                                (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                            VALUES 
                                                (@Id, @LocalisedStrings, @Version, @Language)";
                }
                else
                {
                    // The UPDATE matches on owner, version and language and sets those same three
                    // columns to the values it matched on, so in effect only LOCALISED_STRINGS
                    // changes.
                    query = @" UPDATE UI_LOCALISATION SET OWNER_ID = @Id, LOCALISED_STRINGS = @LocalisedStrings, VERSION = @Version, LANGUAGE = @Language WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                DatabaseCommand insertSpecializationCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(insertSpecializationCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                databaseAccessor.AddInParameter(insertSpecializationCommand, "@LocalisedStrings", DbType.Xml, localizationString);
                databaseAccessor.AddInParameter(insertSpecializationCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);
                databaseAccessor.AddInParameter(insertSpecializationCommand, "@Language", DbType.String, "base");
                databaseAccessor.ExecuteNonQuery(insertSpecializationCommand);
                // This call runs only after the base row is written; if the write throws, the
                // supporting languages are left unchanged.
                serverRepository.UpdateLocalisationStringsForSupportingLanguages(id, form.LocalisedStringCollection);
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped here; exceptions of other types raised by the server
                // repository or the ResX generator propagate unchanged.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }
        /// <summary>
        /// Creates the solution.
        /// </summary>
        /// <param name="solutionEntity">The solution entity.</param>
        /// <returns>The solution id</returns>
        private int CreateSolution(SolutionEntity solutionEntity)
        {
            // Only SqlException is caught below, so a DbException of any other type escapes this
            // method without being wrapped.
            try
            {
                // Modified for supporting style templates
                string query = @"INSERT INTO SOLUTION (NAME, WORKING_DIRECTORY, DEPLOY_DIRECTORY, STYLE_TEMPLATE_ID, HEADER_USE_TEXT, HEADER_USE_IMAGE, 
						NAVIGATION_DATA, LAST_MODIFIED_DATE_TIME, 
						LAST_MODIFIED_BY_USER, LOCKED_BY, HEADER_FORM, AJAX_ENABLED,SETTINGS,HEADER_WIDTH_TYPE) 
						VALUES (@Name, @WorkingDirectory, @DeployDirectory, 
						@StyleTemplateID, @HeaderUseText, @HeaderUseImage, 
						@NavData, @LastModifiedDate, @LastModifiedUser,
						@LockedBy, @HeaderForm, @AJAXEnabled,@Settings,@HeaderWidthType)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(insertCommand, "@Name", DbType.String, solutionEntity.SolutionName);
                databaseAccessor.AddInParameter(insertCommand, "@WorkingDirectory", DbType.String, solutionEntity.WorkingDirectory);

                // A null or empty deploy directory falls back to the working directory, so
                // DEPLOY_DIRECTORY is always given one of the two values.
                if (string.IsNullOrEmpty(solutionEntity.DeployDirectory))
                    databaseAccessor.AddInParameter(insertCommand, "@DeployDirectory", DbType.String, solutionEntity.WorkingDirectory);
                else
                    databaseAccessor.AddInParameter(insertCommand, "@DeployDirectory", DbType.String, solutionEntity.DeployDirectory);

                // Set the Style Template ID
                databaseAccessor.AddInParameter(insertCommand, "@StyleTemplateID", DbType.Int32, solutionEntity.TemplateId);

                // The three booleans are stored as 1 or 0 in Int16 parameters; for example
                // HeaderUseText true gives 1 and false gives 0.
                short textUse;
                if (solutionEntity.HeaderUseText)
                    textUse = 1;
                else textUse = 0;

                short imageUse;
                if (solutionEntity.HeaderUseImage)
                    imageUse = 1;
                else imageUse = 0;

                databaseAccessor.AddInParameter(insertCommand, "@HeaderUseText", DbType.Int16, textUse);
                databaseAccessor.AddInParameter(insertCommand, "@HeaderUseImage", DbType.Int16, imageUse);
                databaseAccessor.AddInParameter(insertCommand, "@NavData", DbType.String, solutionEntity.MenuDetails);
                databaseAccessor.AddInParameter(insertCommand, "@LastModifiedDate", DbType.DateTime, solutionEntity.LastModifiedDate);
                databaseAccessor.AddInParameter(insertCommand, "@LastModifiedUser", DbType.String, solutionEntity.LastModifiedUser);

                // With no lock owner the column is written as DBNull, and with one it holds the
                // owner ID as bytes.
                if (solutionEntity.LockedBy != null)
                    databaseAccessor.AddInParameter(insertCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(solutionEntity.LockedBy.ID));
                else
                    databaseAccessor.AddInParameter(insertCommand, "@LockedBy", DbType.Binary, DBNull.Value);

                // A null header form is sent as DBNull rather than as a null reference.
                if (solutionEntity.HeaderForm != null)
                    databaseAccessor.AddInParameter(insertCommand, "@HeaderForm", DbType.String, solutionEntity.HeaderForm);
                else
                    databaseAccessor.AddInParameter(insertCommand, "@HeaderForm", DbType.String, DBNull.Value);

                short ajaxEnabled;
                if (solutionEntity.AjaxEnabled)
                    ajaxEnabled = 1;
                else
                    ajaxEnabled = 0;

                databaseAccessor.AddInParameter(insertCommand, "@AJAXEnabled", DbType.Int16, ajaxEnabled);

                // @Settings is stored as a database null when Settings is null.
                if (solutionEntity.Settings != null)
                {
                    // Settings are serialised to an XML string and stored in a string parameter.
                    string value = XmlConverter.ConvertToXml(solutionEntity.Settings);
                    databaseAccessor.AddInParameter(insertCommand, "@Settings", DbType.String, value);
                }
                else
                    databaseAccessor.AddInParameter(insertCommand, "@Settings", DbType.String, DBNull.Value);

                // HeaderWidthType is passed as it is, declared as Int16.
                databaseAccessor.AddInParameter(insertCommand, "@HeaderWidthType", DbType.Int16, solutionEntity.HeaderWidthType);

                // The insert does not return the new ID; it is looked up by name in the next step.
                databaseAccessor.ExecuteNonQuery(insertCommand);

                // The lookup by NAME yields a single solution because a duplicate name makes the
                // insert fail with a unique constraint error, which is caught below.
                string getIdQuery = @"SELECT ID FROM SOLUTION WHERE NAME = @Name";
                DatabaseAccessor databaseAccessor2 = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(getIdQuery);
                databaseAccessor2.AddInParameter(selectCommand, "@Name", DbType.String, solutionEntity.SolutionName);
                // ExecuteScalar returns the first column of the first row, which is converted to
                // int using the invariant culture.
                return Convert.ToInt32(databaseAccessor2.ExecuteScalar(selectCommand), CultureInfo.InvariantCulture);
            }
            catch (SqlException sex)
            {
                // If constrain violation done done as the Name field was marked for Unique violation, throw custom error
                if (DatabaseAccessor.IsUniqueConstraintError(sex, DatabaseType.LOCAL))
                {
                    // A unique constraint clash on insert is reported to the user as
                    // SolutionNameAlreadyExists; all other SQL errors become DatabaseError.
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.SolutionNameAlreadyExists, sex);
                }
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sex);
            }
        }
        /// <summary>
        /// Updates the last modified dates of navigation menus to current dateTime.
        /// </summary>
        /// <param name="formIdentity">Form Identity</param>
        private void UpdateNavMenuLastModifiedDates(FormIdentity formIdentity)
        {
            try
            {
                // The reference lookup uses the form id with Version fixed at 0, not the version
                // held in formIdentity.
                StringCollection navigationIds = GetFormReferenceIds(new FormIdentity { Id = formIdentity.Id, Version = 0 }, FormReferenceType.NavigationMenu);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                // Both timestamp columns are set for every navigation menu that references the
                // form.
                string updateQuery = "Update NAVIGATION SET LAST_MODIFIED_DATE_TIME=@LastModifiedDate, INTERNAL_MODIFIED_DATE_TIME=@InternalModifiedDate WHERE NAV_ID=@naviID";

                // An empty reference list means no update runs and the method returns quietly.
                foreach (string navigationId in navigationIds)
                {
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateQuery);
                    // DateTime.Now is read separately for each parameter and each menu, so the two
                    // columns and the different menus can differ by a few ticks; the values are
                    // local time.
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(databaseCommand, "@naviID", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationId));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException exception)
            {
                // Updates already applied to earlier menus stay in place when a later one fails.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification=" this is ok")]
        private WebServiceIdentity GetWebServiceIdentityFromAction(string webServiceActionName)
        {
            // The result starts as a lookup key holding only the action name, with automatic
            // population turned off.
            WebServiceIdentity webServiceIdentity = null;
            try
            {
                webServiceIdentity = new WebServiceIdentity();
                webServiceIdentity.Name = webServiceActionName;
                webServiceIdentity.AutomaticallyPopulate = false;
                
                ServerCommonRepository serverRepository = new ServerCommonRepository();
                // The variable is replaced by whatever the server repository returns for that key.
                webServiceIdentity = serverRepository.GetWebServiceIdentity(webServiceIdentity, false);
            }
            catch (Exception)
            {
                // Any exception at all yields null, so callers treat null as "no web service
                // found" with no further detail.
                return null;
            }

            return webServiceIdentity;
        }
        /// <summary>
        /// Gets the new name of the variant.
        /// </summary>
        /// <param name="variantName">Name of the variant.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns></returns>
        private string GetNewVariantName(string variantName, short copyNumber)
        {
            // The new name comes from StringHelper.GetDuplicateName, which receives the name, the
            // copy number and a fixed limit of 40.
            return StringHelper.GetDuplicateName(variantName, copyNumber, 40);
        }

        /// <summary>
        /// Gets the name of the unique form variant copy.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="variantId">The variant id.</param>
        /// <param name="formId">The form id.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns>a uniquee variant name</returns>
        private string GetUniqueFormVariantCopyName(string originalName, string variantId, string formId, short copyNumber)
        {
            // The original name is tried first and kept if it is already unique.
            string copyName = originalName;
            while (!IsVariantNameUnique(copyName, variantId, formId))
            {
                // Each candidate is built from the original name, not the previous candidate, and
                // the post-increment moves to the next number; with copyNumber 1 the names tried
                // are the original, then copies 1, 2 and so on until one is free.
                copyName = GetNewVariantName(originalName, copyNumber++);
            }
            return copyName;
        }
        /// <summary>
        /// Check whether the variant name is unique or not
        /// </summary>
        /// <param name="variantName">Name of the variant</param>
        /// <param name="existingVariantId">ExistingVariant ID</param>
        /// <param name="formId">Form ID</param>
        /// <returns>true if unique</returns>
        private bool IsVariantNameUnique(string variantName, string existingVariantId, string formId)
        {
            // A null or empty name or form id is rejected before any query runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Variant Name", variantName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formId);


            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                // Uniqueness is checked only among variants of the same form, so the same name
                // under another form does not count as a clash.
                StringBuilder stringBuilder = new StringBuilder(@" SELECT UNIQUE_ID
														         FROM FORM_VARIANT
														         WHERE NAME = @Name
                                                           AND FORM_ID = @FormId");

                DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(stringBuilder.ToString());
                databaseAccessor.AddInParameter(selectCommand, "@Name", DbType.String, variantName);
                databaseAccessor.AddInParameter(selectCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCommand))
                {
                    // Only the first row read is compared, and no row at all means the name is
                    // free.
                    if (reader.Read())
                    {
                        string dbVariantId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Match the variant ids also - Required for Draft variants - Do not want to throw name conflict error
                        // if this is a draft variant.
                        if (dbVariantId != existingVariantId || string.IsNullOrEmpty(existingVariantId))  // - Blank Variant ID check
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (DbException exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }
        /// <summary>
        /// Save copy of variant
        /// </summary>
        /// <param name="formVariant">Form Variant</param>
        /// <param name="originalName">Original Name.</param>
        /// <param name="copyNumber">Copy Number</param>
        private FormVariant SaveCopyOfVariant(FormVariant formVariant, string originalName, short copyNumber)
        {
            // A null variant is rejected up front.
            ArgumentValidator.ValidateForNotNull("formVariant", formVariant);
            try
            {
                // Only DbException from the save is handled; other exception types propagate
                // unchanged.
                SaveFormVariant(formVariant, false);
            }
            catch (DbException exception)
            {
                // A primary key clash means the variant id is already in use, and renaming cannot
                // solve that, so it goes to the user as FormVariantVariantIdAlreadyExists.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.LOCAL))
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.FormVariantVariantIdAlreadyExists, exception);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.LOCAL))
                {
                    // Means that there is a conflict with unique name - Name has to be changed - Unique among forms!!!!
                    formVariant.VariantIdentity.Name = GetNewVariantName(originalName, copyNumber++);
                    // Change variant name and call self.
                    formVariant = SaveCopyOfVariant(formVariant, originalName, copyNumber);
                }
                else
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
                }
            }
            return formVariant;
        }
        /// <summary>
        /// Compares the Variant Element list with Form Element List and return 
        /// element to be delete from a variant
        /// </summary>
        /// <param name="formVariantElements">The form variant elements.</param>
        /// <param name="formElements">The form elements.</param>
        private FormVariantElementCollection GetElementsToDelete(FormVariantElementCollection formVariantElements, FormElement2Collection formElements)
        {
            // The result is a new collection, so the input collections are not changed.
            FormVariantElementCollection deletedElements = new FormVariantElementCollection();
            foreach (FormVariantElement element in formVariantElements)
            {
                // An element is collected when some form element's Id equals its Name, which means
                // the result holds the variant elements that still match a form element.
                if (formElements.Find(delegate(FormElement2 x) { return x.Id == element.Name; }) != null)
                {

                    deletedElements.Add(element);
                }
            }
            return deletedElements;

        }
        private void UpdateFormData(Form form)
        {
            try
            {
                // FORM_DATA for the given id and version is replaced in full with the form
                // serialised by FormFactory.ConvertFormToXml.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                StringBuilder queryString = new StringBuilder("UPDATE FORM SET FORM_DATA = @FormData WHERE ID = @Id and VERSION = @Version");
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@FormData", DbType.String, FormFactory.ConvertFormToXml(form));
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);
                // The affected row count is ignored, so an id and version with no matching row
                // completes without an error.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }
        /// <summary>
        /// Adds the form reference.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="referenceId">The reference id that refers to a form</param>
        /// <param name="referenceType">Type of the reference.</param>
        /// <param name="referenceName">Name of the reference.</param>
        /// <param name="raisePrimaryKeyError">bool value to whether to raise error.</param>
        /// <param name="isUpgrade">bool value to whether to raise error.</param>
        /// <param name="formFactor">The Form Factor</param>

        private void AddOrUpdateFormReference(FormIdentity formIdentity, string referenceId, FormReferenceType referenceType, string referenceName, bool raisePrimaryKeyError, bool isUpgrade, FormTargetDevice formFactor)
        {

            try
            {
                /* 207393: There is a bug that causes multiple rows to exist for a
                    * single reference row - so If one exists, only an Update occurs. */
                AddFormReference(formIdentity, referenceId, referenceType, referenceName, raisePrimaryKeyError, string.Empty, formFactor);
            }
            catch (UserException userEx)
            {

                // The clash is turned into an update only in upgrade mode and only for
                // IdAlreadyExists; every other user error is rethrown.
                if (isUpgrade && userEx.ErrorCode == ErrorCode.IdAlreadyExists)
                {
                    // 139554: During upgrade file the entry might already exists so only update the value in that case
                    if (!string.IsNullOrEmpty(referenceName))
                    {
                        // The update does not get formFactor or raisePrimaryKeyError, so only the
                        // reference name can change on this path.
                        UpdateFormReference(formIdentity, referenceId, referenceType, referenceName);
                    }
                    else
                        throw;
                }
                else
                    throw;
            }
        }

        public void DeleteProcessFormReference(string referenceId, DalsaTix.Core.Model.Enumerations.FormReferenceType referenceType)
        {

            string query;
            string outReferenceId = string.Empty;
            // Only null is checked here; an empty reference id still reaches the query.
            ArgumentValidator.ValidateForNotNull("processIdentity", referenceId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                // The SELECT only checks whether a matching row exists; the id it reads back is
                // used only to decide whether to run the DELETE.
                query = "SELECT REF_ID, REF_TYPE from FORM_REFERENCE where REF_ID= @SelectRefId AND REF_TYPE=@SelectRefType";
                DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(selectCommand, "@SelectRefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                databaseAccessor.AddInParameter(selectCommand, "@SelectRefType", DbType.Int16, (short)referenceType);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCommand))
                {
                    if (reader.Read())
                    {
                        outReferenceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                    }
                }
                // The DELETE runs only when the SELECT found a row, and it removes every row with
                // this reference id and type, whichever form they belong to.
                if (!string.IsNullOrEmpty(outReferenceId))
                {
                    query = "DELETE FROM FORM_REFERENCE WHERE REF_ID = @RefId AND REF_TYPE = @RefType";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(databaseCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                    databaseAccessor.AddInParameter(databaseCommand, "@RefType", DbType.Int16, (short)referenceType);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        public void DeleteProcessFormReferenceForRegeneratedForm(FormIdentity formIdentity, string referenceId, DalsaTix.Core.Model.Enumerations.FormReferenceType referenceType)
        {

            // Both arguments are checked for null only; empty strings are not rejected here.
            ArgumentValidator.ValidateForNotNull("processIdentity", referenceId);
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.LOCAL);
                // Unlike DeleteProcessFormReference, the delete is limited to one form, and it
                // runs without checking first, so no matching row is simply a no-op.
                string query = "DELETE FROM FORM_REFERENCE WHERE FORM_ID = @formId AND REF_ID = @RefId AND REF_TYPE = @RefType";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                databaseAccessor.AddInParameter(databaseCommand, "@RefType", DbType.Int16, (short)referenceType);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                // As elsewhere in this class, database failures are wrapped as DatabaseError
                // system exceptions.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }


        #endregion
        #endregion

    }
}
