/*
 * Removes rows from the main database for many kinds of records: notes, work allocation rules,
 * navigation menus, time categories, access tokens, themes, entity definitions, connection
 * strings, localisation strings, validators, formatters, import connections and sources, server
 * instances, retention failures and recent items. Each method opens its own DatabaseAccessor on
 * MainDBConnectionString, builds a parameterised DELETE, converts string ids to binary with
 * BinaryConverter.ConvertStringToByte and runs it through ExecuteNonQuery. Some methods first
 * refuse records still in use, or remove dependent rows before the parent row. Several treat an
 * affected-row count of zero as a not-found error. Only DbException is caught, and it is rethrown
 * as a SystemException, so user exceptions raised inside the try blocks reach the caller
 * unchanged.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The class <c>ServerCommonRepository</c> defines the methods to access sql or oracle common database through BaseRepository.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Notes
        /// <summary>
        /// Delete Notes for a resource
        /// </summary>
        /// <param name="noteIds">Ids of the Note which should be deleted</param>
        public void DeleteNotes(List<string> noteIds)
        {
            // The try block only catches DbException, so the NoteDoesNotExist and InvalidInput
            // exceptions thrown below are not rewrapped and reach the caller as user exceptions.
            try
            {
                // A null or empty list is rejected with InvalidInput before any connection is
                // opened, so an IN() clause with no entries is never sent to the database.
                if ((noteIds != null) && (noteIds.Count > 0))
                {
                    DatabaseAccessor accesser = new DatabaseAccessor(this.MainDBConnectionString);

                    // One named parameter is generated per id; for three ids the finished text is
                    // "DELETE FROM NOTE WHERE ID IN(@Id0,@Id1,@Id2)".
                    string strSql = @"DELETE FROM NOTE WHERE ID IN(";
                    for (int i = 0; i < noteIds.Count; i++)
                    {
                        // Every placeholder except the last gets a trailing comma, so the list
                        // closes cleanly when the ")" is appended.
                        if (i < noteIds.Count - 1)
                        {
                            strSql = strSql + "@Id" + i + ",";
                        }
                        else
                        {
                            strSql = strSql + "@Id" + i;
                        }
                    }

                    strSql = strSql + ")";

                    DatabaseCommand sqlDelete = accesser.GetSqlStringCommand(strSql);
                    // The parameter names here must match the @Id0..@IdN placeholders built above,
                    // index for index, or the command has unbound names.
                    for (int i = 0; i < noteIds.Count; i++)
                    {
                        accesser.AddInParameter(sqlDelete, "@Id" + i, DbType.Binary, BinaryConverter.ConvertStringToByte(noteIds[i]));
                    }

                    // The returned count is the number of NOTE rows actually removed, which is
                    // compared with the number of ids requested.
                    int rowCount = accesser.ExecuteNonQuery(sqlDelete);

                    // If any id matched no row the call fails with NoteDoesNotExist, but only
                    // after the delete has run, so the rows that did match have already been
                    // removed; a list that repeats an id also trips this check, because the
                    // duplicate removes no second row.
                    if (rowCount < noteIds.Count)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoteDoesNotExist);
                    }
                }
                else
                {
                    // Reached for a null or empty id list.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInput);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }

        /// <summary>
        /// Delete notes using the status.
        /// </summary>
        /// <param name="ownerId">OwnerId for which the notes should be deleted.</param>
        /// <param name="status">Status of the note.</param>
        public void DeleteNotesUsingStatus(string ownerId, short status)
        {
            // The owner lookup goes through a separate ResourceCommonRepository instance, which
            // reports the resource type needed to decide whether notes may be deleted.
            ResourceCommonRepository repositoryObj = new ResourceCommonRepository();
            try
            {
                // Validate the status
                switch (status)
                {
                    // Only the three known note statuses pass; any other value ends the call with
                    // InvalidStatus before the owner is looked up.
                    case NoteConstants.PUBLIC_NOTE:
                        break;
                    case NoteConstants.WORKFLOW_NOTE:
                        break;
                    case NoteConstants.PRIVATE_NOTE:
                        break;
                    default:

                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidStatus);
                }

                // An empty or null owner id ends in OwnerResourceNotFound without touching the
                // database.
                if (!string.IsNullOrEmpty(ownerId))
                {

                    ResourceIdentity ownerResource = new ResourceIdentity();
                    ownerResource.Id = ownerId;
                    ResourceSummary resourceSummary = repositoryObj.GetResourceSummary(ownerResource);
                    // An empty id on the returned summary is taken to mean that no such owner
                    // exists.
                    if (!string.IsNullOrEmpty(resourceSummary.Identity.Id))
                    {
                        // Only worklist item instances and task instances qualify; any other
                        // resource type falls through to the OwnerResourceNotFound error below,
                        // even though the owner exists.
                        if (resourceSummary.ResourceType == (short)DalsaTix.Core.Model.Enumerations.ResourceType.WorklistItemInstance ||
                            resourceSummary.ResourceType == (short)DalsaTix.Core.Model.Enumerations.ResourceType.TaskInstance)
                        {
                            //Only worklist item and  task item can have notes ........
                            DatabaseAccessor accesser = new DatabaseAccessor(this.MainDBConnectionString);
                            string strSql = string.Empty;
                            // For the public status the status filter is dropped, so every note of
                            // the owner is deleted whatever its status; workflow and private
                            // deletes remove only notes with that exact status.
                            if(status == NoteConstants.PUBLIC_NOTE)
                            {
                                strSql = @"DELETE FROM NOTE WHERE OWNER_ID = @Id";
                            }
                            else
                            {
                                strSql = @"DELETE FROM NOTE WHERE OWNER_ID = @Id AND STATUS = @Status";    
                            }

                            DatabaseCommand deleteSql = accesser.GetSqlStringCommand(strSql);
                            // The parameters added must mirror the SQL chosen above: the public
                            // form has no @Status placeholder, so that parameter is only bound for
                            // the other two statuses.
                            if(status == NoteConstants.PUBLIC_NOTE)
                            {
                                accesser.AddInParameter(deleteSql, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                            }
                            else
                            {
                                accesser.AddInParameter(deleteSql, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                                accesser.AddInParameter(deleteSql, "@Status", DbType.Int16, status);
                            }

                            // The row count is not checked, so an owner with no notes of the
                            // requested status completes without error.
                            accesser.ExecuteNonQuery(deleteSql);
                            return;
                        }
                    }
                    // Reached when the summary has no id or the owner is of a type that cannot
                    // hold notes.
                    throw ExceptionHandler.CreateUserException(ErrorCode.OwnerResourceNotFound);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OwnerResourceNotFound);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region WorkAllocation Rules

        /// <summary>
        /// 18.0
        /// Deletes work allocation rule
        /// </summary>
        /// <param name="workAllocationRuleId">work allocation rule id to be deleted</param>
        public void DeleteWorkAllocationRule(string workAllocationRuleId)
        {
            try
            {
                // The id is not validated first, so a null or malformed id is left to
                // BinaryConverter and the database to handle.
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                string strSql = @"DELETE FROM WORK_ALLOCATION_RULE 
                                    WHERE RULE_ID = @WorkAllocationRuleID";

                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlStringCommand, "@WorkAllocationRuleID", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleId));
                // A count of zero means no rule had that id, which is reported as
                // ResourceNotFound.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }

        #endregion

        #region Navigation Menu

        /// <summary>
        /// Delete the Navigation menu. The navigation menu contains a key form the localization string
        /// which is used to show the caption in the right lanuage.
        /// </summary>
        /// <param name="navigationMenuIdentity">The navigation menu to be deleted</param>
        /// <param name="categoryIdentity">The category under which the navigation menu has to be deleted</param>
        /// <param name="resourceIdentity">The resource under which the navigation menu has to be deleted</param>
        public void DeleteNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            // The menu can be identified either by its Id or, when the Id is empty, by its name
            // within a category.
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);

            // Category details are only required when the menu has to be looked up by name, so a
            // caller passing an Id may pass a null category.
            if (String.IsNullOrEmpty(navigationMenuIdentity.Id))
            {
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryIdentity.Id);
            }

            try
            {
                if (String.IsNullOrEmpty(navigationMenuIdentity.Id))
                {
                    // The name lookup replaces the identity with one carrying the Id, which every
                    // later step needs for its NAV_ID parameter.
                    navigationMenuIdentity = this.GetNavigationIdFromName(navigationMenuIdentity, categoryIdentity);
                }

                // A menu still referenced for the given resource is refused with
                // NavigationReferenced before anything is deleted.
                if (this.IsNavigationMenuInUse(navigationMenuIdentity, resourceIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NavigationReferenced);
                }

                //First delete the navigation records
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                string sqlString = @"DELETE FROM NAVIGATION 
										WHERE NAV_ID = @NavId";
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(sqlString);

                accessor.AddInParameter(sqlStringCommand, "@NavId", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenuIdentity.Id));

                // When no NAVIGATION row matched, the call stops with ResourceNotFound, so the
                // localisation and redirect cleanup below only runs after a real delete.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound);
                }

                //delete localizations
                this.DeleteNavigationLocalisation(navigationMenuIdentity);
                // Redirect references are removed by id after the navigation rows and
                // localisations are gone.
                this.DeleteNavigationRedirectReferences(navigationMenuIdentity.Id);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region timecategory

        /// <summary>
        /// Delete a category of time
        /// </summary>
        /// <param name="timeCategory">The category of time to be deleted</param>
        public void DeleteTimeCategory(TimeCategoryEntity timeCategory)
        {
            // A null category is rejected before the try block, so that failure is never converted
            // into a SystemException.
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);

            try
            {
                // An Id of -1 is refused with BaseCategoryCannotBeDeleted, before any database
                // access.
                if (timeCategory.Id == -1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.BaseCategoryCannotBeDeleted);
                }

                // Categories still in use are refused with InUsedTimeCategory so that no
                // referencing data loses its category.
                if (this.IsTimeCategoryInUse(timeCategory))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InUsedTimeCategory);
                }

                string strSql = @"DELETE FROM CALENDAR_TIME_CATEGORY WHERE TIME_CATEGORY_ID = @TimeCategoryId";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                // Unlike most deletes here, this key is an Int32 column, so the id is bound
                // directly rather than converted to binary.
                accessor.AddInParameter(sqlStringCommand, "@TimeCategoryId", DbType.Int32, timeCategory.Id);

                // The row count is ignored, so deleting a category id that does not exist
                // completes silently.
                accessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region Access Token

        /// <summary>
        /// Deletes all the access tokens for a profile Id.
        /// </summary>
        /// <param name="profileId">Id of the capture profile</param>
        public void DeleteCaptureProfileResourceAccessTokens(string profileId)
        {
            // Only null is rejected; an empty string still reaches BinaryConverter.
            ArgumentValidator.ValidateForNotNull("profileId", profileId);

            try
            {
                // Every access token whose owner is this profile is removed in one statement.
                string strSql = @"DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @OwnerID";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(profileId));

                // No row count check, so a profile without tokens completes without error.
                accessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region Theme

        /// <summary>
        /// Deletes a theme
        /// </summary>
        /// <param name="themeIdentity">ThemeIdentity</param>
        public void DeleteTheme(ThemeIdentity themeIdentity)
        {
            //validate if the theme identity is not null or theme id is not null or empty.
            ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);
            // Both the identity and its Id must be present, because the delete below matches on Id
            // only.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("themeIdentity Id", themeIdentity.Id);

            try
            {
                //First check if the theme is being referenced in any of the forms.
                if (this.IsThemeInUse(themeIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ReferencedTheme, new UserException());
                }

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = null;

                string strSql = @"DELETE FROM THEME WHERE ID = @ThemeId";
                sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@ThemeId", DbType.Binary, BinaryConverter.ConvertStringToByte(themeIdentity.Id));

                // Zero affected rows is reported as ThemeNotFound.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ThemeNotFound);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region ResourceExtension
        /// <summary>
        /// Deletes a resource extension entity.
        /// </summary>
        /// 
        /// <param name="entityDefinitionIdentity">Definition of entity being deleted.</param>
        /// <param name="raiseNotFoundException">if True - raise exception if resource not found</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
        public void DeleteResourceExtensionEntity(SPPEntityDefinitionIdentity entityDefinitionIdentity, bool raiseNotFoundException = false)
        {

            // Both the identity and its ID are null-checked, so a missing ID fails here with an
            // argument error rather than inside the conversion.
            ArgumentValidator.ValidateForNotNull("EntityDefinitionIdentity", entityDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity Id", entityDefinitionIdentity.ID);

            try
            {
                //first delete all the entity instances associated with the Entity.

                string strSql = @"DELETE FROM ENTITY_INSTANCE 
                        WHERE ENTITY_DEFINITION_ID  = @DefinitionId";

                // Instances are deleted before their definition so that no ENTITY_INSTANCE rows
                // are left pointing at a removed definition.
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));
                accessor.ExecuteNonQuery(sqlStringCommand);
                //now Delete the Entity from the ENTITY_DEFINITION.
                strSql = @"DELETE FROM ENTITY_DEFINITION WHERE ID = @DefinitionId";
                sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                // The same accessor is reused for a fresh command, so the @DefinitionId parameter
                // has to be bound again for it.
                accessor.AddInParameter(sqlStringCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

                // A missing definition raises EntityNotFound only when the caller asked for it;
                // with the default false the call succeeds even if nothing was deleted.
                if ((accessor.ExecuteNonQuery(sqlStringCommand) == 0) && raiseNotFoundException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityNotFound);
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region ConnectionStrings
        /// <summary>
        /// Deletes a pre - defined connection string.
        /// </summary>
        /// <param name="connectionString"> value of the connection string to be deleted.</param>
        public void DeleteConnectionString(string connectionString)
        {

            // Validation runs outside the try block, so a null or empty value surfaces as an
            // argument error, not a SystemException.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

            string strSql = @"DELETE FROM CONNECTIONS WHERE CONN_STRING = @ConnStr";

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                // The value is trimmed before matching, so " abc " deletes the row stored as
                // "abc"; the row count is not checked.
                accessor.AddInParameter(sqlStringCommand, "@ConnStr", DbType.String, connectionString.Trim());
                accessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region Localisations
        /// <summary>
        /// Deletes the Ui Localistation strings for a particular owner
        /// </summary>
        /// <param name="ownerId">Uniquely identifies the form</param>
        /// <param name="version">Version of the form</param>
        /// <param name="deleteBaseLanguage">Whether base language has to be deleted</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        public void DeleteLocalisationStrings(string ownerId, double version, bool deleteBaseLanguage)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

            try
            {
                // Rows are matched on owner and exact version together, so other versions of the
                // same owner are untouched.
                string strSql = @" DELETE FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND VERSION = @Version ";

                // When the base language is to be kept, rows whose LANGUAGE equals the bound base
                // value are excluded from the delete.
                if (!deleteBaseLanguage)
                {
                    strSql += " AND LANGUAGE<>@BaseLanguage";
                }

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                accessor.AddInParameter(sqlStringCommand, "@Version", DbType.Decimal, version);
                // The base language is identified by the literal value "base".
                accessor.AddInParameter(sqlStringCommand, "@BaseLanguage", DbType.String, "base");

                accessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region Regular expression
        /// <summary>
        /// Deletes the regular expression which is no longer used.
        /// </summary>
        /// <param name="expressionToDelete">Unique identity of the regular expression.</param>
        public void DeleteRegularExpression(RegularExpressionIdentity expressionToDelete)
        {
            ArgumentValidator.ValidateForNotNull("expressionToDelete", expressionToDelete);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                // At least one of Id and Name must be present; with neither, nothing could be
                // matched, so InvalidIdentity is raised.
                if (string.IsNullOrEmpty(expressionToDelete.Id) && string.IsNullOrEmpty(expressionToDelete.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidIdentity);
                }

                string strSql = "DELETE FROM REGULAR_EXPRESSION WHERE ";
                // The Id takes precedence: the Name is used only when the Id is empty, so an
                // identity with both deletes by Id alone.
                strSql += string.IsNullOrEmpty(expressionToDelete.Id) ? "NAME = @Name" : "ID = @Id";
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);

                // The bound parameter must follow the same choice as the WHERE clause above.
                if (string.IsNullOrEmpty(expressionToDelete.Id))
                {
                    accessor.AddInParameter(sqlStringCommand, "@Name", DbType.String, expressionToDelete.Name);
                }
                else
                {
                    accessor.AddInParameter(sqlStringCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(expressionToDelete.Id));
                }

                // Zero affected rows is reported as RegularExpressionNotFound, with the identity's
                // Name passed along.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RegularExpressionNotFound, null, expressionToDelete.Name);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region FieldValidator
        /// <summary>
        /// Deletes the field validator which is no longer used.
        /// </summary>
        /// <param name="validatorToDelete">Unique identity of the field validator.</param>
        public void DeleteFieldValidator(ValidatorIdentity validatorToDelete)
        {
            ArgumentValidator.ValidateForNotNull("validatorToDelete", validatorToDelete);
            // Only the Id is used to find the row; the Name is used only in the not-found error.
            string strSql = "DELETE FROM FIELD_VALIDATOR WHERE ID = @Id";
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(validatorToDelete.Id));

                // Zero affected rows is reported as ValidatorNotFound.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ValidatorNotFound, null, validatorToDelete.Name);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region FieldFormatter
        /// <summary>
        /// Deletes the field formatter which is no longer used.
        /// </summary>
        /// <param name="formatterToDelete">Unique identity of the field formatter.</param>
        public void DeleteFieldFormatter(FormatterIdentity formatterToDelete)
        {
            ArgumentValidator.ValidateForNotNull("formatterToDelete", formatterToDelete);
            // Matching is by Id alone; the Name is used only in the not-found error.
            string strSql = "DELETE FROM FIELD_FORMATTER WHERE ID = @Id";

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(sqlStringCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formatterToDelete.Id));
                // Zero affected rows is reported as FormatterNotFound.
                if (accessor.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.FormatterNotFound, null, formatterToDelete.Name);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region import

        /// <summary>
        /// Deletes the import connection.
        /// </summary>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        public void DeleteImportConnection(ImportConnectionIdentity importConnectionIdentity)
        {
            //Note: When Delete Connection called it will delete all the import source in the connection .

            //validate if the importConnectionIdentity paramerter is null or not
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);

            //Call DeleteImportSources() to delete all the Source of the connection
            try
            {
                //pass false so that no exception is thrown when no rows are found
                this.DeleteImportSources(importConnectionIdentity.Id, false);

                // The connection row is deleted only after its import sources have been removed by
                // the call above.
                string strSql = @"DELETE FROM IMPORT_CONNECTION WHERE ID = @ID";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand sqlDeleteStringCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlDeleteStringCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionIdentity.Id));

                // The row count is ignored, so an unknown connection id completes without error.
                accessor.ExecuteNonQuery(sqlDeleteStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion import

        #region ImportSource

        /// <summary>
        /// 18.0
        /// Delete import source
        /// </summary>
        /// <param name="importSourceIdentity">import Source identity</param>
        public void DeleteImportSource(ImportSourceIdentity importSourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            //passing false instead of throw exception when no rows found will have no error and no exception thrown
            try
            {
                // The work is delegated by id with false, so an unknown source is not treated as
                // an error.
                this.DeleteImportSourceById(importSourceIdentity.Id, false);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region TransformationServerInstance
        /// <summary>
        /// 18.0
        /// Removes a transformation server instance
        /// </summary>
        /// <param name="id">identity to remove</param>
        public void RemoveTransformationServerInstance(string id)
        {
            try
            {
                string strSql = @"DELETE FROM TRANS_SERVER_INSTANCE WHERE ID = @ID";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlDeleteCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlDeleteCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                // The row count is not checked, so removing an unknown instance id succeeds
                // silently.
                accessor.ExecuteNonQuery(sqlDeleteCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region Preservation

        /// <summary>
        /// 18.0
        /// Deletes all retention policy failures
        /// </summary>
        public void DeleteRetentionPolicyFailures()
        {
            try
            {
                // There is no WHERE clause: every retention policy failure row is removed.
                string strSql = @"DELETE FROM RETENTION_POLICY_FAILURE";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlStringCommand = accessor.GetSqlStringCommand(strSql);

                accessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion

        #region RecentItems
        /// <summary>
        /// 18.1
        /// Deletes all recent items for a resource identity
        /// </summary>
        /// <param name="resourceIdentity">resource identity to remove</param>
        public void DeleteRecentItems(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                // Removes every recent item recorded for the resource, not a single entry.
                string strSql = @"DELETE FROM RECENT_ITEM WHERE RESOURCE_ID = @resourceId";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlDeleteCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlDeleteCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // No row count check, so a resource with no recent items completes without error.
                accessor.ExecuteNonQuery(sqlDeleteCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }

        /// <summary>
        /// 18.1
        /// Deletes a recent item for a recent item identity
        /// </summary>
        /// <param name="recentItemIdentity">recent item identity to remove</param>
        public void DeleteRecentItem(RecentItemIdentity recentItemIdentity)
        {
            ArgumentValidator.ValidateForNotNull("recentItemIdentity", recentItemIdentity);
            try
            {
                // Matches the single item by ITEM_ID regardless of which resource it belongs to.
                string strSql = @"DELETE FROM RECENT_ITEM WHERE ITEM_ID = @itemId";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlDeleteCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlDeleteCommand, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(recentItemIdentity.Id));
                // The row count is ignored, so an unknown item id is not reported.
                accessor.ExecuteNonQuery(sqlDeleteCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }

        /// <summary>
        /// 18.1
        /// Deletes the least recently accessed item of a resource once the maximum count of recent items is reached
        /// </summary>
        /// <param name="resourceIdentity">resource identity whose recent items are checked</param>
        public void CheckForMaxCountAndPerformDeleteRecentItem(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                // The subquery yields the oldest access date only when the resource has at least
                // @maxRowCount items; below that, HAVING filters the group out, the comparison has
                // no value to match, and nothing is deleted. For example, with 30 items the oldest
                // is removed, leaving 29. Any items that share the oldest date are all removed
                // together.
                string strSql = @"DELETE FROM RECENT_ITEM WHERE RESOURCE_ID = @resourceId AND LAST_ACCESSED_DATE = (SELECT MIN(LAST_ACCESSED_DATE) 
                        FROM RECENT_ITEM WHERE RESOURCE_ID = @resourceId HAVING COUNT(ITEM_ID) >= @maxRowCount)";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlDeleteCommand = accessor.GetSqlStringCommand(strSql);

                accessor.AddInParameter(sqlDeleteCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // The threshold is fixed at 30 items per resource and bound as Int16.
                accessor.AddInParameter(sqlDeleteCommand, "@maxRowCount", DbType.Int16, (short)30);
                accessor.ExecuteNonQuery(sqlDeleteCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemException, dbException);
            }
        }
        #endregion
    }
}
