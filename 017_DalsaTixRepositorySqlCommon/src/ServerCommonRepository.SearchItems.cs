/*
 * Implements part of a SQL Server repository: name-uniqueness checks for several configuration
 * records, lookup of an active logon session, a dispatcher that fans a search request out to
 * per-type search helpers, and readers for .NET reference paths, entity instances, site languages,
 * entity definition names and IDs, and theme or navigation-menu usage. Most methods open their own
 * DatabaseAccessor on MainDBConnectionString, build one command, read the result and convert any
 * DbException into a system exception with the same error code. The only state they share is the
 * connection string. GetResourceExtensions deserialises each stored entity through GetEntity and
 * then hands it to ExpandLookup, which fills static-list fields through GetLookup.
 */
using System;
using LoggedOnState = DalsaTix.Core.Model.Enumerations.LogonStateType;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Resources;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Xml;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Lookups;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture.Import;
namespace DalsaTix.Repository.SqlCommon
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", 
        Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region IServerRepository Members        

        /// <summary>
        /// Checks for duplication of RegularExpression
        /// </summary>
        /// <param name="regularExpressionIdentity">Regular Expression Identity</param>
        /// <returns>True, if to Regular Expression exists; Otherwise False</returns>
        public bool DoesRegularExpressionExist(RegularExpressionIdentity regularExpressionIdentity)
        {
            // Rejects a null identity before any database work is done, so the query below can
            // safely read Name and Id.
            ArgumentValidator.ValidateForNotNull("regularExpressionIdentity", regularExpressionIdentity);

            try
            {
                // A fresh accessor is created on every call; no connection or command is kept
                // between this and the other methods.
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // Looks for any other row with the same name. The ID <> condition excludes the
                // record being saved, so renaming record A to "Foo" while record B is already
                // "Foo" returns true, but re-saving A with its own unchanged name "Foo" returns
                // false.
                string squery = @" Select ID, NAME 
							    FROM REGULAR_EXPRESSION
							    WHERE NAME = @RegularExpressionName AND ID <> @RegularExpressionId";
                DatabaseCommand command = db.GetSqlStringCommand(squery);
                db.AddInParameter(command, "@RegularExpressionName", DbType.String, regularExpressionIdentity.Name);
                // The identity holds its ID as a string, so it is converted to bytes to compare
                // against the binary ID column.
                db.AddInParameter(command, "@RegularExpressionId", DbType.Binary,BinaryConverter.ConvertStringToByte(regularExpressionIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // Only whether a first row exists matters; returning from inside the using
                    // block still disposes the reader.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here; any other exception type propagates to the
                // caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            // Reached only when the query matched no row, meaning the name is free for this ID.
            return false;
        }

        /// <summary>
        /// Checks for duplication of ImportConnection
        /// </summary>
        /// <param name="importConnectionIdentity">Import Connection Identity</param>
        /// <returns>True, if to Import Connection exists; Otherwise False</returns>
        public bool DoesImportConnectionExist(ImportConnectionIdentity importConnectionIdentity)
        {
            // Same duplicate-name check as DoesRegularExpressionExist, applied to the
            // IMPORT_CONNECTION table.
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // A row that shares the name but has a different ID counts as a duplicate; the
                // connection's own row is ignored.
                string squery = @" Select ID, NAME 
							    FROM IMPORT_CONNECTION
							    WHERE NAME = @ImportConnectionName AND ID <> @ImportConnectionId";
                DatabaseCommand command = db.GetSqlStringCommand(squery);
                db.AddInParameter(command, "@ImportConnectionName", DbType.String, importConnectionIdentity.Name);
                db.AddInParameter(command, "@ImportConnectionId", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database failures become a system exception rather than an answer of false, so
                // callers cannot mistake an error for "no duplicate".
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return false;
        }

        /// <summary>
        /// Checks for duplication of ImportSource
        /// </summary>
        /// <param name="importSourceIdentity">Import Source Identity</param>
        /// <returns>True, if to Import Source exists; Otherwise False</returns>
        public bool DoesImportSourceExist(ImportSourceIdentity importSourceIdentity)
        {
            // Same duplicate-name pattern again, this time for the IMPORT_SOURCE table.
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // Matching on name while excluding the source's own ID lets an unchanged save pass
                // while a clash with another source is reported.
                string squery = @" Select ID, NAME 
							    FROM IMPORT_SOURCE
							    WHERE NAME = @ImportSourceName AND ID <> @ImportSourceId";
                DatabaseCommand command = db.GetSqlStringCommand(squery);
                db.AddInParameter(command, "@ImportSourceName", DbType.String, importSourceIdentity.Name);
                db.AddInParameter(command, "@ImportSourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(importSourceIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// CheckDuplicationOfWorkAllocationRule
        /// </summary>
        /// <param name="workAllocationRuleIdentity">workAllocationRuleIdentity</param>
        /// <returns>true/false</returns>
        public bool DoesWorkAllocationRuleExist(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // Duplicate-name check for work allocation rules; this table uses RULE_ID and
            // RULE_NAME instead of ID and NAME.
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // A rule clashes only with a different rule of the same name, so editing a rule
                // without renaming it does not report a duplicate.
                string squery = @" Select RULE_ID, RULE_NAME
							    FROM WORK_ALLOCATION_RULE
							    WHERE RULE_NAME = @RuleName AND RULE_ID <> @RuleId";
                DatabaseCommand command = db.GetSqlStringCommand(squery);
                db.AddInParameter(command, "@RuleName", DbType.String, workAllocationRuleIdentity.Name);
                db.AddInParameter(command, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleIdentity.Id));
                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // Wraps the database failure with the same error code used throughout this file.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return false;
        }

        /// <summary>
        /// Get Session Id for a given resourceName
        /// </summary>
        /// <param name="resourceName">Resource Name</param>
        /// <param name="logOnType">LogOn Type</param>
        /// <returns>SessionId</returns>
        public Session GetSessionId(string resourceName, short logOnType)
        {
            // Stays null when no matching logged-on row exists, so callers receive null rather
            // than an empty session.
            Session session = null;

            // A null or empty resource name is rejected before the query runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceName", resourceName);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                // Joins logged-on rows to NT_RESOURCE on RESOURCE_ID so the caller can search by
                // the resource's name instead of its ID, and keeps only rows with the requested
                // protocol and state.
                string sSQLCmd = @"SELECT A.SESSION_ID, A.RESOURCE_ID
                        FROM AW_LOGGEDON_USER A, NT_RESOURCE N 
                        WHERE A.RESOURCE_ID = N.RESOURCE_ID 
                        AND N.NT_NAME = @RESOURCENAME 
                        AND A.LOGON_PROTOCOL = @PROTOCOL
                        AND A.STATE = @LOGGEDONSTATE";
                DatabaseCommand command = db.GetSqlStringCommand(sSQLCmd);

                db.AddInParameter(command, "@PROTOCOL", DbType.Int16, logOnType);
                db.AddInParameter(command, "@RESOURCENAME", DbType.String, resourceName);
                // The state is fixed to LoggedOn, so rows for the same resource and protocol in
                // any other state are ignored.
                db.AddInParameter(command, "@LOGGEDONSTATE", DbType.Int16, (short)LoggedOnState.LoggedOn);

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // If several rows match, only the first one read is used.
                    if (reader.Read())
                    {
                        session = new Session();
                        // Both columns are read as byte arrays and turned into their string form,
                        // the same representation the other methods convert back with
                        // ConvertStringToByte.
                        session.SessionId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        session.ResourceId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        // Flags the result as an existing session found in the database rather
                        // than a newly created one.
                        session.UsingExistingSession = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }

            return session;
        }

        /// <summary>
        /// SearchItems
        /// </summary>
        /// <param name="searchItem">searchItem</param>
        /// <returns>SearchItemResultCollection</returns>
        public SearchItemResultCollection SearchItems(SearchItem searchItem)
        {
            // One collection is passed to every helper below, and each helper appends its matches
            // to it, so the result lists item kinds in the order the blocks run.
            SearchItemResultCollection searchItemColl = new SearchItemResultCollection();
            try
            {
                // A null request is treated as a search over all item types; the helpers then
                // receive the null request itself.
                SearchItemType searchItemType = SearchItemType.All;
                if (searchItem != null)
                {
                    searchItemType = searchItem.ItemType;
                }
                #region Process Search
                // Each block runs when the requested type is All or its own specific type, so a
                // specific type triggers exactly one helper while All triggers every helper
                // except, possibly, skins.
                if (searchItemType == SearchItemType.All ||
                          searchItemType == SearchItemType.Process)
                {
                    SearchProcesses(searchItem, searchItemColl);
                }

                #endregion
                #region CaptureForm Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.CaptureForm)
                {
                    SearchForms(searchItem, searchItemColl);
                }
                #endregion
                #region Site Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.WebSite)
                {
                    SearchSites(searchItem, searchItemColl);
                }
                #endregion

                #region BPOService Search

                // Skins are searched only when a request object exists and has IsBPOEnabled set. A
                // null request therefore never returns skins, and a request for ItemType Skin with
                // IsBPOEnabled false returns an empty collection.
                if (searchItem != null && searchItem.IsBPOEnabled)
                {
                    if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.Skin)
                    {
                        SearchSkins(searchItem, searchItemColl);
                    }
                }
                #endregion
                #region DocumentGroup Search

                // Document groups follow skins and are searched for All or DocumentGroup.
                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.DocumentGroup)
                {
                    SearchDocumentGroups(searchItem, searchItemColl);
                }
                #endregion
                #region FolderType Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.FolderType)
                {
                    SearchFolderTypes(searchItem, searchItemColl);
                }
                #endregion
                #region ClassificationGroup Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.ClassificationGroup)
                {
                    SearchClassificationGroups(searchItem, searchItemColl);
                }
                #endregion
                #region Document Variations Search

                // Document variants and the form variants below are separate item types with their
                // own helpers.
                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.DocumentVariant)
                {
                    SearchDocumentVariants(searchItem, searchItemColl);
                }
                #endregion
                #region Form Variations Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.FormVariant)
                {
                    SearchFormVariants(searchItem, searchItemColl);
                }
                #endregion
                #region Form Templates Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.FormTemplate)
                {
                    SearchFormTemplates(searchItem, searchItemColl);
                }
                #endregion
                #region Job Schedules Search

                // Job schedules, data models and packages are the last three kinds searched when
                // All is requested.
                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.JobSchedule)
                {
                    SearchJobSchedules(searchItem, searchItemColl);
                }
                #endregion
                #region Data Models Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.DataModel)
                {
                    SearchDataModels(searchItem, searchItemColl);
                }
                #endregion
                #region Packages Search

                if (searchItemType == SearchItemType.All || searchItemType == SearchItemType.Package)
                {
                    SearchPackages(searchItem, searchItemColl);
                }
                #endregion
            }
            catch (DbException dbException)
            {
                // A DbException from any helper aborts the whole search; matches already collected
                // by earlier helpers are not returned.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            // Returns an empty collection, not null, when nothing matched.
            return searchItemColl;
        }
        #region Helper Methods


        /// <summary>
        /// To Get Reference Paths
        /// </summary>
        /// <param name="serverReference">Reference filter</param>
        /// <returns>Reference Identity Collection</returns>
        public DotNetReferenceIdentityCollection GetReferencePaths(DotNetReferenceFilter serverReference)
        {
            // The filter must be non-null because its ServerRef flag picks the WHERE clause.
            ArgumentValidator.ValidateForNotNull("serverReference", serverReference);
            DotNetReferenceIdentityCollection referenceIdentityCollection = new DotNetReferenceIdentityCollection();

            try
            {
                // The base query ends in a space, so the appended WHERE clause stays separated
                // from the table name.
                string query = "SELECT REFERENCE FROM REFERENCE ";
                // Only two fixed literals are possible, 1 for server references and 0 for the
                // others, so no parameter is needed.
                if (serverReference.ServerRef)
                {
                    query = query + " WHERE SERVER_REF = 1";
                }
                else
                {
                    query = query + " WHERE SERVER_REF = 0";
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // Every row becomes one identity carrying only its path; no other column is read.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {                   
                    while (databaseReader.Read())
                    {
                        DotNetReferenceIdentity referenceIdentity = new DotNetReferenceIdentity();
                        // Convert.ToString with the invariant culture turns a null value into an
                        // empty string instead of throwing.
                        referenceIdentity.ReferencePath = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        referenceIdentityCollection.Add(referenceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return referenceIdentityCollection;
        }


        /// <summary>
        /// GetResourceExtensions
        /// </summary>
        /// <param name="resourceCollection">resourceCollection</param>
        /// <param name="dataFormat">dataFormat</param>
        /// <returns>SPPEntityInstanceCollection</returns>
        public SPPEntityInstanceCollection GetResourceExtensions(ResourceCollection resourceCollection, DataFormat dataFormat)
        {
            // The builder collects the single SELECT statement; resource IDs are placed into its
            // IN list as text.
            StringBuilder sql = new StringBuilder();
            SPPEntityInstanceCollection entityInstanceCollection = new SPPEntityInstanceCollection();
            // A null collection is rejected before the SQL generator is asked for the ID list.
            ArgumentValidator.ValidateForNotNull("ResourceCollection", resourceCollection);
            try
            {
                ResourceSqlGenerator gen = new ResourceSqlGenerator();
                // The generator turns the collection into the text placed inside IN (...); the IDs
                // go into the statement itself rather than as parameters.
                string resourceIds = gen.GetCommaSeperatedResourceIds(resourceCollection);
                sql.AppendFormat(CultureInfo.InvariantCulture, "SELECT ID, ENTITY_DEFINITION_ID, ENTITY_DATA FROM ENTITY_INSTANCE WHERE ID IN ({0})", resourceIds);
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = db.GetSqlStringCommand(sql.ToString());
                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        SPPEntityInstance entityInstance = new SPPEntityInstance();
                        // Columns 0 and 1 are binary IDs converted to string form for the instance
                        // and its definition.
                        entityInstance.Identity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entityInstance.EntityDefinitionIdentity.ID = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        // A NULL ENTITY_DATA leaves the instance without an Entity, but the
                        // instance is still added to the result.
                        if (!reader.IsDBNull(2))
                        {

                            SPPEntity entity = new SPPEntity();

                            // The stored entity text is parsed according to the caller's
                            // dataFormat before its lookups are expanded.
                            entity = GetEntity(Convert.ToString(reader.GetColumnValue(2),
                                                      CultureInfo.InvariantCulture), dataFormat);
                            // Called without a language, so the default language of GetLookup is
                            // used when static lists are filled.
                            ExpandLookup(entity);
                            entityInstance.Entity = entity;
                        }
                        // Instances are added in the order the reader returns them; the query has
                        // no ORDER BY.
                        entityInstanceCollection.Add(entityInstance);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return entityInstanceCollection;
        }


        /// <summary>
        /// To Get Server Languages
        /// </summary>
        /// <returns>Language Collection</returns>
        public LanguageCollection GetServerLanguages()
        {
            LanguageCollection languageCollection = new LanguageCollection();
            try
            {
                // Reads every site language row with no filter.
                string query = @"SELECT LANGUAGE, NEUTRAL FROM SITE_LANGUAGE";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        Language language = new Language();
                        language.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The NEUTRAL column is converted to a boolean; a conversion failure here
                        // is not a DbException and so is not wrapped.
                        language.IsNeutral = Convert.ToBoolean(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        languageCollection.Add(language);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            // An empty collection is returned when the table has no rows.
            return languageCollection;
        }

        /// <summary>
        /// Fills static-list choices for each lookup-backed field of an entity, in place. For an
        /// Enhanced field marked as a static data list, GetLookup is called with the field's
        /// StaticListId and the optional language, and the result supplies the choice items, the
        /// field value and the list's category ID. For a MultipleEnhanced field each Enhanced
        /// static-list child in List gets items and value only, not the category ID. Fields of
        /// other types are left untouched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        public void ExpandLookup(SPPEntity entityInstance, string language = null)
        {
            // The entity must be non-null; its DataFieldsEntity.Fields are iterated without
            // further null checks.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);
            foreach (ProcessDataFieldEntity fieldDef in entityInstance.DataFieldsEntity.Fields)
            {
                if (fieldDef.Field.Type == ProcessDataType.Enhanced)
                {
                    if (fieldDef.Field.IsStaticDataList)
                    {
                        LookupIdentity lookupIdentity = new LookupIdentity();
                        lookupIdentity.Id = fieldDef.Field.StaticListId;
                        // The language argument is passed straight through, so null leaves the
                        // choice of language to GetLookup.
                        Lookup staticDataList = GetLookup(lookupIdentity, language);
                        // If the lookup is not found the field keeps its existing items and value.
                        if (staticDataList != null)
                        {
                            fieldDef.Field.ChoiceItemsSource = staticDataList.Items;
                            // Any value already on the field is replaced by the list's default
                            // value.
                            fieldDef.Field.Value = staticDataList.DefaultValue;
                            fieldDef.Field.StaticListCategoryId = staticDataList.CategoryIdentity.Id;
                        }
                    }
                }
                else if (fieldDef.Field.Type == ProcessDataType.MultipleEnhanced)
                {
                    // A MultipleEnhanced field with no List is skipped.
                    if (fieldDef.List != null)
                    {
                        foreach (DataFieldEntity temp in fieldDef.List)
                        {
                            // Only children that are themselves Enhanced and marked as static
                            // lists are expanded; other children keep their contents.
                            if (temp.Type == ProcessDataType.Enhanced && temp.IsStaticDataList)
                            {
                                LookupIdentity lookupIdentity = new LookupIdentity();
                                lookupIdentity.Id = temp.StaticListId;
                                Lookup staticDataList = GetLookup(lookupIdentity, language);
                                if (staticDataList != null)
                                {
                                    temp.ChoiceItemsSource = staticDataList.Items;
                                    // Children receive the default value as well, but their
                                    // category ID is not set, unlike top-level fields.
                                    temp.Value = staticDataList.DefaultValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To Get Entity Definition Identity
        /// </summary>
        /// <param name="entityDefinitionIdentity">Entity definition Identity</param>
        /// <returns>Entity Definition Identity</returns>
        public SPPEntityDefinitionIdentity GetEntityDefinitionIdentity(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            // Resolves the missing half of an identity and returns the same object it was given,
            // now completed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("EntityDefinitionIdentity", entityDefinitionIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // A non-empty Name takes precedence: the ID is looked up by name even if an ID is
                // also set. When both Name and ID are empty no query runs and the identity comes
                // back unchanged.
                if (!string.IsNullOrEmpty(entityDefinitionIdentity.Name))
                {
                    string query = @"SELECT ID FROM ENTITY_DEFINITION WHERE NAME = @EntityDefinitionName";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(databaseCommand, "@EntityDefinitionName", DbType.String, entityDefinitionIdentity.Name);
                    // ExecuteScalar yields the first column of the first row, or null when no
                    // definition has that name.
                    object id = databaseAccessor.ExecuteScalar(databaseCommand);
                    if (id != null)
                    {
                        // The binary ID is stored on the identity in string form.
                        entityDefinitionIdentity.ID = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])id);
                    }
                    else
                    {
                        // This not-found exception is not a DbException, so the catch below lets
                        // it pass through unchanged.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ServerRepositoryObjectNotFound, null);
                    }
                }
                else if (!string.IsNullOrEmpty(entityDefinitionIdentity.ID))
                {
                    string query = @"SELECT NAME FROM ENTITY_DEFINITION WHERE ID = @EntityDefinitionId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    // The string ID is converted to bytes to match the binary ID column, the
                    // reverse of the conversion used for names above.
                    databaseAccessor.AddInParameter(databaseCommand, "@EntityDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));
                    object name = databaseAccessor.ExecuteScalar(databaseCommand);
                    if (name != null)
                    {
                        // Only the name is filled in; the ID that was supplied stays as it was.
                        entityDefinitionIdentity.Name = name.ToString();
                    }
                    else
                    {
                        // An ID with no matching row is reported as object-not-found rather than
                        // returning the identity with an empty name.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ServerRepositoryObjectNotFound, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            // The returned object is the caller's own instance, updated in place.
            return entityDefinitionIdentity;
        }

        /// <summary>
        /// Checks whether the given theme identity is used anywhere in the system.
        /// </summary>
        /// <param name="themeIdentity">Theme identity to be tested for usage.</param>
        /// <returns>false if no refrences are found for given theme id, otherwise true.</returns>
        public bool IsThemeInUse(ThemeIdentity themeIdentity)
        {
            // Both the identity and its Id must be present, since the Id is the only value the
            // query uses.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);
            Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("themeIdentity Id", themeIdentity.Id);
            bool inUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Uses the XML exist() method on the SETTINGS column to look for a ThemeIdentity
                // with a matching Id under the desktop, tablet or mobile site settings;
                // sql:variable binds the command parameter into the XPath, so the ID is never
                // concatenated into the query text.
                string query = "SELECT COUNT(*) FROM SITE WHERE SETTINGS.exist('/SiteSettings/DesktopSite/ThemeIdentity[Id = sql:variable(\"@ThemeId\")]') = 1 OR ";
                query += "SETTINGS.exist('/SiteSettings/TabletSite/ThemeIdentity[Id = sql:variable(\"@ThemeId\")]') = 1 OR ";
                query += "SETTINGS.exist('/SiteSettings/MobileSite/ThemeIdentity[Id = sql:variable(\"@ThemeId\")]') = 1 ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // The ID is passed as a string because it is compared with the text of an Id
                // element inside the XML, not with a binary column.
                databaseAccessor.AddInParameter(databaseCommand, "@ThemeId", DbType.String, themeIdentity.Id);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // COUNT(*) returns one row even when nothing matches, so a count of 0 yields
                    // false and any positive count yields true.
                    if (databaseReader.Read() && Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        inUse = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            return inUse;
        }

        /// <summary>
        /// Checks whether the given navigation identity is used anywhere in the system.
        /// </summary>
        /// <param name="navigationIdentity">Navigation identity to be tested for usage.</param>
        /// <param name="resourceIdentity">resource identity to be tested for given navigation usage.</param>
        /// <returns>false if no refrences are found for given navigation id, otherwise true.</returns>
        public bool IsNavigationMenuInUse(NavigationMenuIdentity navigationIdentity, ResourceIdentity resourceIdentity)
        {
            // The resource identity may be null; only the navigation identity and its Id are
            // required.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("navigationIdentity", navigationIdentity);
            Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("navId", navigationIdentity.Id);
            bool inUse = false;

            try
            {
                // The check runs in three stages and stops at the first hit: horizontal menus in
                // site settings, then vertical menus in site settings, then navigation menus on
                // forms for the given resource.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Same exist() pattern as IsThemeInUse, matching HorizontalNavigationMenu Id
                // elements in each of the three site variants.
                string query = "SELECT COUNT(*) FROM SITE WHERE SETTINGS.exist('/SiteSettings/DesktopSite/HorizontalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 OR ";
                query += "SETTINGS.exist('/SiteSettings/TabletSite/HorizontalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 OR ";
                query += "SETTINGS.exist('/SiteSettings/MobileSite/HorizontalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@NavigationId", DbType.String, navigationIdentity.Id);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read() && Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        inUse = true;
                    }
                }


                // The vertical-menu query runs only when no horizontal use was found, saving a
                // round trip when the first query already matched.
                if (!inUse)
                {
                    query = "SELECT COUNT(*) FROM SITE WHERE SETTINGS.exist('/SiteSettings/DesktopSite/VerticalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 OR ";
                    query += "SETTINGS.exist('/SiteSettings/TabletSite/VerticalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 OR ";
                    query += "SETTINGS.exist('/SiteSettings/MobileSite/VerticalNavigationMenu[Id = sql:variable(\"@NavigationId\")]') = 1 ";
                    // A new command is built because the query text changed; the parameter has to
                    // be added again to this new command.
                    databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(databaseCommand, "@NavigationId", DbType.String, navigationIdentity.Id);
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (databaseReader.Read() && Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            inUse = true;
                        }
                    }
                }

                // Forms are scanned only when a resource was supplied and neither site query found
                // a use.
                if (!inUse && resourceIdentity != null)
                {
                    // Form data is read through a separate form repository rather than by querying
                    // tables here.
                    FormCommonRepository _formCommonSeries = new FormCommonRepository();

                    FormFilter formFilter = new DalsaTix.Core.Model.Forms.FormFilter();
                    // Forms are limited to one fixed category and to the given resource.
                    formFilter.CategoryIdentity = new Core.Model.Categories.CategoryIdentity()
                    {
                        Id = "DF6F07856D1D47BBB68F35901162EAD1"
                    };
                    formFilter.ResourceIdentity = resourceIdentity;
                    FormSummary2Collection formSummaries = _formCommonSeries.GetForms(formFilter);

                    foreach (FormSummary2 formSummary in formSummaries)
                    {
                        // Each summary is expanded into a full form so its menu references and
                        // mobile and tablet variants can be inspected.
                        DalsaTix.Core.Model.Forms.Form form = _formCommonSeries.GetForm(formSummary.FormIdentity);
                        // A match on either the form's horizontal or vertical menu marks the menu
                        // as in use.
                        if ((form.HorizontalNavigationMenu != null && form.HorizontalNavigationMenu.Id == navigationIdentity.Id) ||
                            (form.VerticalNavigationMenu != null && form.VerticalNavigationMenu.Id == navigationIdentity.Id))
                        {
                            inUse = true;
                        }
                        else
                        {
                            // Otherwise the mobile variant is checked first, and the tablet
                            // variant only if the mobile one did not match, through
                            // IsNavigationInUseInternal.
                            DalsaTix.Core.Model.Forms.Form secondaryForm = form.MobileForm;
                            if (secondaryForm != null)
                            {
                                inUse = IsNavigationInUseInternal(secondaryForm, navigationIdentity);
                            }
                            secondaryForm = form.TabletForm;
                            if (secondaryForm != null && inUse == false)
                            {
                                inUse = IsNavigationInUseInternal(secondaryForm, navigationIdentity);
                            }
                        }
                        // Stops at the first form that uses the menu, so the remaining forms are
                        // never loaded.
                        if (inUse)
                        {
                            break;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // A DbException raised by the form repository calls is wrapped here as well, since
                // they run inside the same try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerErrorConditionExistsOrImplicitCallDepthExceeded, dbException);
            }
            // False means none of the three stages found a reference to the menu.
            return inUse;
        }

        #endregion


    }
}
