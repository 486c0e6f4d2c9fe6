/*
 * Writes new configuration rows to the main database through `DatabaseAccessor`: XML expression
 * variables, entity and target definitions with their dependent rows, notes, page renditions, text
 * codes and reporting tags. It also builds the SQL text used to evaluate an alert definition
 * against runtime events. Each method opens its own accessor on `MainDBConnectionString` and runs
 * parameterised commands. Where rows depend on a parent, the parent row is written first and the
 * dependents after it. Database exceptions are rethrown through `ExceptionHandler`, with known
 * constraint violations mapped to user-facing error codes and everything else mapped to
 * `DatabaseFailure`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Data.SqlClient;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository
    {

        #region AddXmlExpressionVariable

        /// <summary>
        /// AddXmlExpressionVariable
        /// </summary>
        /// <param name="xmlExpressionVariableEntity">The XML expression variable entity.</param>
        /// <param name="processDataEntity">The process data entity.</param>
        public void AddXmlExpressionVariable(XmlExpressionVariable xmlExpressionVariableEntity, ProcessData processDataEntity)
        {
            // Both arguments are checked before any write, so a null argument fails without
            // creating the variable row below.
            ArgumentValidator.ValidateForNotNull("XmlExpressionVariableEntity", xmlExpressionVariableEntity);
            ArgumentValidator.ValidateForNotNull("processDataEntity", processDataEntity);
            try
            {
                // The generic variable record of type Xml is written first, under the process's
                // identity. The expression row inserted afterwards is keyed by the same process Id
                // and Version.
                AddVariableData(processDataEntity, xmlExpressionVariableEntity.Identity,
                	xmlExpressionVariableEntity.Identity.DisplayName,SimpleVariableType.Xml, string.Empty, true);
                
                // The owner is the process: its string Id is converted to binary, and its Version
                // is stored beside the expression's own string Id.
                const string insertSql = @"INSERT INTO XML_EXPRESSION
								(OWNER_ID, VERSION, EXPRESSION_ID,
								VAR_ID, XML_EXPRESSION, EXPRESSION_TYPE, NAMESPACE, 
								RESULT_FORMAT, USE_SCHEMA, SCHEMA_TEXT,		
								SCHEMA_VAR_ID)
								VALUES
								(@ProcessId, @Version, @ExpressionID,
								@VarId, @XmlExpression, @ExpressionType,
								@Namespace, @ResultFormat, 
								@UseSchema, @SchemaText, @SchemaVarId)";
                
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Invariant);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertSql);

                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(processDataEntity.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal,
                                          processDataEntity.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@ExpressionID", DbType.String,
                                          xmlExpressionVariableEntity.Identity.Id);
                // The source variable and the schema variable are stored by their string Ids only,
                // not converted to binary like the owner Id.
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String,
                                          xmlExpressionVariableEntity.Expression.SourceVariable.Id);
                dbAccessor.AddInParameter(dbCommand, "@XmlExpression", DbType.String,
                                          xmlExpressionVariableEntity.Expression.ExpressionText);
                dbAccessor.AddInParameter(dbCommand, "@ExpressionType", DbType.Int16,
                                          xmlExpressionVariableEntity.Expression.ExpressionType);
                dbAccessor.AddInParameter(dbCommand, "@Namespace", DbType.String,
                                          xmlExpressionVariableEntity.Expression.NamespaceBindings);
                // `ReturnType` is cast to short so the enum value lands in the Int16
                // `RESULT_FORMAT` column.
                dbAccessor.AddInParameter(dbCommand, "@ResultFormat", DbType.Int16,
                                          (short) xmlExpressionVariableEntity.ReturnType);
                dbAccessor.AddInParameter(dbCommand, "@UseSchema", DbType.Int16,
                                          xmlExpressionVariableEntity.Expression.UseSchema);
                dbAccessor.AddInParameter(dbCommand, "@SchemaText", DbType.String,
                                          xmlExpressionVariableEntity.Expression.SchemaText);
                dbAccessor.AddInParameter(dbCommand, "@SchemaVarId", DbType.String,
                                          xmlExpressionVariableEntity.Expression.SchemaVariable.Id);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (SqlException exception)
            {
                // Only `SqlException` is translated here. Any other exception, including ones
                // thrown by `AddVariableData`, passes through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
        }

        #endregion AddXmlExpressionVariable

        #region AddTAEntityDefinition

        /// <summary>
        /// Adds the entity definition.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="taldeRoEntityDefinition">The support entity definition.</param>
        /// <returns></returns>
        public SPPEntityDefinition AddTAEntityDefinition(string sessionId, SPPEntityDefinition taldeRoEntityDefinition)
        {
            // The parameter names given to the validator differ from the argument names, so a
            // validation error reports "sppEntityDefinition".
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("sppEntityDefinition", taldeRoEntityDefinition);

            // Declared outside the try so the exception filter on the first catch can read it.
            Session session = null;
            try
            {
                string resourceId = string.Empty;
                string query = string.Empty;

                IUserRepository userRepository = RepositoryFactory.CreateUserRepository();
                var sessionSummary = new SessionSummary(sessionId);
                // The session is resolved first, and its `ResourceId` becomes the
                // `LAST_MODIFIED_BY_USER` value written below.
                session = userRepository.ValidateSession(sessionSummary);

                if (session.IsValid == false)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId, new UserException());
                }

                resourceId = session.ResourceId;

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Invariant);

                query =
                    @"INSERT INTO ENTITY_DEFINITION(ID, CATEGORY_ID, NAME, 
                				DESCRIPTION, ENTITY_DATA, AUDIT_LOG_FLAG, EVENT_PROCESS_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                				VALUES(@Id, @CategoryId, @Name, @Description, @EntityData,
                					   @AuditLogFlag, @EventProcessID, @LastModifiedDate, @LastModifiedUser);";
                
                
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                // Cleared before the Id is read or assigned below.
                taldeRoEntityDefinition.Identity.AutomaticallyPopulate = false;

                //ID
                if (string.IsNullOrEmpty(taldeRoEntityDefinition.Identity.ID))
                {
                    // A caller-supplied Id is kept. Only a null or empty Id is replaced by a new
                    // GUID string, which is written back to the definition and so is visible to
                    // the caller in the returned object.
                    taldeRoEntityDefinition.Identity.ID = BinaryConverter.GenerateGuid();
                }
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(taldeRoEntityDefinition.Identity.ID));

                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(taldeRoEntityDefinition.Category.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, taldeRoEntityDefinition.Identity.Name);
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String,
                                          taldeRoEntityDefinition.Description);
                // The whole `Entity` object is serialised to XML and stored as text in
                // `ENTITY_DATA`. `AddEntityDefinitionRelationships` reads the same `Entity` object
                // afterwards.
                dbAccessor.AddInParameter(dbCommand, "@EntityData", DbType.String,
                                          XmlConverter.ConvertToXml(taldeRoEntityDefinition.Entity));
                dbAccessor.AddInParameter(dbCommand, "@AuditLogFlag", DbType.Int16,
                                          taldeRoEntityDefinition.AuditLog);

                // A null event process Id is stored as SQL NULL. Any non-null value, even an empty
                // string, goes through `ConvertStringToByte`.
                if (taldeRoEntityDefinition.EventProcess.Id != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventProcessID", DbType.Binary,
                                              BinaryConverter.ConvertStringToByte(taldeRoEntityDefinition.EventProcess.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventProcessID", DbType.Binary, DBNull.Value);
                }

                // The timestamp and user are assigned to the definition object before binding, so
                // the returned definition carries exactly the values stored in the row.
                taldeRoEntityDefinition.LastModifiedDate = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime,
                                          taldeRoEntityDefinition.LastModifiedDate);

                taldeRoEntityDefinition.LastModifiedUser = resourceId;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(taldeRoEntityDefinition.LastModifiedUser));

                dbAccessor.ExecuteNonQuery(dbCommand);

                // Relationships are added only after the `ENTITY_DEFINITION` row insert has
                // returned, because they are keyed by the Id just stored.
                AddEntityDefinitionRelationships(taldeRoEntityDefinition);
            }
            catch (UserException exception) when (session == null || session.IsValid)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ResourceDoesNotExist, exception);
            }
            catch (SqlException exception)
            {
                // A unique-constraint violation is reported as a duplicate entity definition name.
                // Any other SQL error becomes a system `DatabaseFailure`.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.Invariant))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityDefinitionNameAlreadyExist, exception);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
            return taldeRoEntityDefinition;
        }

        #endregion AddTAEntityDefinition

        #region AddEntityDefinitionRelationships

        /// <summary>
        /// Method  to add entity definition relationships.
        /// </summary>
        /// <param name="taldeRoEntityDefinition">The support entity definition.</param>
        public void AddEntityDefinitionRelationships(SPPEntityDefinition taldeRoEntityDefinition)
        {
            // The existing relationships for this definition are deleted first, so repeated calls
            // replace the stored set rather than adding to it.
            ArgumentValidator.ValidateForNotNull("sppEntityDefinition", taldeRoEntityDefinition);
            try
            {
                DeleteEntityDefinitionRelationships(taldeRoEntityDefinition.Identity);

                string parentDefinitionId = string.Empty;

                // Each field of the entity is inspected. Only Entity and EntityList fields produce
                // a relationship row, and all other field types are skipped.
                foreach (ProcessDataFieldEntity dataField in taldeRoEntityDefinition.Entity.DataFieldsEntity.Fields)
                {
                    //Entity Data type i.e (EntityField)

                    if (dataField.Field.Type == ProcessDataType.Entity)
                    {
                        // The field's value is converted to an invariant-culture string and
                        // deserialised from XML into an `EntityField`. The `DefinitionID` of its
                        // `EntityID` becomes the parent definition of the relationship.
                        parentDefinitionId = ((EntityField)XmlConverter.ConvertFromXml(Convert.ToString(dataField.Field.Value, CultureInfo.InvariantCulture), typeof(EntityField))).EntityID.DefinitionID;
                        InsertNewEntityRelationship(taldeRoEntityDefinition.Identity.ID, dataField.Field.ID,
                                                    parentDefinitionId, (short) EntityRelationshipType.FieldToEntity);
                    }
                    //Entity List Data type i.e(IList<EntityField>)
                    else if (dataField.Field.Type == ProcessDataType.EntityList)
                    {
                        // The list is cast to `List<EntityField>`, and only element 0 is read. A
                        // list field therefore records a single relationship, taken from its first
                        // element's definition.
                        parentDefinitionId = ((List<EntityField>) dataField.Field.EntityListField)[0].EntityID.DefinitionID;

                        InsertNewEntityRelationship(taldeRoEntityDefinition.Identity.ID, dataField.Field.ID,
                                                    parentDefinitionId, (short) EntityRelationshipType.FieldToEntityList);
                    }
                }
            }
            catch (UserException exception)
            {
                // Any `UserException` from the delete or the inserts is reported as a primary key
                // violation.
                throw ExceptionHandler.CreateUserException(ErrorCode.PrimaryKeyViolation, exception);
            }
            catch (SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
        }

        #endregion AddEntityDefinitionRelationships

        #region AddTargetDefinition

        /// <summary>
        /// To Create the Target Definition.
        /// </summary>
        /// <param name="resourceId">The resource identifier.</param>
        /// <param name="targetDefinition">The target definition.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns></returns>
        public TargetDefinition AddTargetDefinition(string resourceId, TargetDefinition targetDefinition,
            Boolean isImport)
        {
            // `isImport` is not validated, and only affects how `LAST_MODIFIED_DATE` is chosen.
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
            

            string query = string.Empty;

            // The accessor is created outside the try block, so an exception from its constructor
            // is not translated by the catches below.
            var dbAccessor = new DatabaseAccessor(MainDBConnectionString,
                                                  DatabaseType.Invariant);

            try
            {
                // Associate target with default category if no category provided
                query =
                    @"INSERT INTO TARGET_DEFINITION(ID, CATEGORY_ID, NAME, DESCRIPTION,
                                    EVENT_ID, GENERATED_SQL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID,FREQUENCY)
                                    VALUES(@TargetId, @CatId,@Name,@Description,@EventId
                                            ,@GeneratedSql,@ModiDate,@ModResId,@Frequency)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);

                //ID
                if (String.IsNullOrEmpty(targetDefinition.Identity.Id))
                {
                    // A missing Id is generated and written back to the definition. The criteria
                    // loop at the end relies on that Id.
                    targetDefinition.Identity.Id = BinaryConverter.GenerateGuid();
                }
                dbAccessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));

                //CategoryId
                if (targetDefinition.CategoryIdentity != null)
                {
                    // Even a non-null category is checked against the database. An unknown Id is
                    // overwritten on the definition with the fixed category Id below, so the
                    // caller sees the replacement.
                    CategoryCommonRepository repository = new CategoryCommonRepository();
                    if (repository.CheckCategoryIdExists(targetDefinition.CategoryIdentity.Id))
                    {
                        dbAccessor.AddInParameter(dbCommand, "@CatId", DbType.Binary,
                                                  BinaryConverter.ConvertStringToByte(
                                                      targetDefinition.CategoryIdentity.Id));
                    }
                    else
                    {
                        // The same fixed Id is used here and in the null-category branch. A change
                        // to this literal must be made in both places.
                        targetDefinition.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                        dbAccessor.AddInParameter(dbCommand, "@CatId", DbType.Binary,
                                                  BinaryConverter.ConvertStringToByte(
                                                      targetDefinition.CategoryIdentity.Id));
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@CatId", DbType.Binary,
                                              BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }

                //Name
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, targetDefinition.Identity.Name);


                //Description
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String, targetDefinition.Description);

                //EventId
                dbAccessor.AddInParameter(dbCommand, "@EventId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(targetDefinition.EventId));

                //Generated SQL
                dbAccessor.AddInParameter(dbCommand, "@GeneratedSql", DbType.String,
                                          GenerateSQLForTargetDefinition(targetDefinition));

                //Last Modified Date
                if (isImport)
                {
                    // `new DateTime()` is `DateTime.MinValue`. An import keeps the definition's
                    // own timestamp unless it was never set, in which case "now" is used.
                    // Non-import saves always use "now".
                    if (targetDefinition.LastModifiedDate != new DateTime())
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ModiDate", DbType.DateTime, targetDefinition.LastModifiedDate);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ModiDate", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@ModiDate", DbType.DateTime, DateTime.Now);
                }


                //LAST_MODIFIED_RESOURCE_ID
                dbAccessor.AddInParameter(dbCommand, "@ModResId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(resourceId));

                //Frequency
                    dbAccessor.AddInParameter(dbCommand, "@Frequency", DbType.Int16,
                                          targetDefinition.Frequency);

                dbAccessor.ExecuteNonQuery(dbCommand);

                // Criteria are inserted one by one after the main row, each keyed by the
                // definition Id. A failure part way stops the loop with the earlier rows already
                // written.
                foreach (TargetDefinitionCriteria targetDefCriteria in targetDefinition.Criteria)
                {
                    AddTargetDefinitionCriteria(targetDefinition.Identity.Id, targetDefCriteria);
                }
            }
            catch (UserException exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ResourceDoesNotExist, exception);
            }
            catch (SqlException exception)
            {
                // The checks run in order: a unique violation is reported as a duplicate target
                // name, a foreign-key violation as invalid input, and anything else as a database
                // failure.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.Invariant))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateTargetName, exception);
                }
                if (DatabaseAccessor.IsForeignKeyConstraintError(exception, DatabaseType.Invariant))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputData, exception);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
            return targetDefinition;
        }

        #endregion AddTargetDefinition

        #region CopyIntegrationGuidDataAndDropTempColumns

        /// <summary>
        /// Copy int column data to newly created guid column and drop int column
        /// </summary>      
        public void CopyIntegrationGuidDataAndDropTempColumns()
        {
            // The two steps run in this order. If the first throws, `DropIntegrationTempColumns`
            // is not called.
            DropIntColumnAndAddGuidColumnsWithUpdatedValue();
            DropIntegrationTempColumns();
        }

        #endregion CopyIntegrationGuidDataAndDropTempColumns

        #region AddNote

        /// <summary>
        /// Add a note to a specific resource in the database.
        /// </summary>
        /// <param name="creatorId">The creator's (resource's) identifier.</param>
        /// <param name="ownerId">The owner's (resource's) identifier.</param>
        /// <param name="noteTypeId">The type of the note.</param>
        /// <param name="subject">The subject of the note.</param>
        /// <param name="noteText">The actual text data of the note.</param>
        public string AddNote(string creatorId, string ownerId, string noteTypeId, string subject, string noteText)
        {
            // Stays empty only on paths that throw, so a successful call always returns the newly
            // generated note Id.
            string id = string.Empty;
            const string strInsertCommand = @"INSERT INTO NOTE (ID, OWNER_ID, CREATOR_ID,
										NOTE_TYPE_ID, NOTE, SUBJECT,STATUS,CREATION_DATE,CREATION_DATE_MILLISECS,
                                        LAST_MODIFIED_DATE)
		    							VALUES (@Id, @OwnerId,@CreatorId, @NoteTypeId,@Note,@Subject,@Status,@CreationDate,@CreationDateMilliSecs,
                                        @LastModifiedDate)";

            var resourceCommonRepository = new ResourceCommonRepository();

            try
            {
                // The owner must be non-empty and must resolve to a summary that has an Id, a name
                // other than "Unknown", and a `ResourceType` of User, Role or Session. Any other
                // outcome raises `NoteOwnerNotFound` without inserting.
                if (!String.IsNullOrEmpty(ownerId))
                {
                    var identity = new ResourceIdentity();
                    identity.Id = ownerId;
                    ResourceSummary summary = resourceCommonRepository.GetResourceSummary(identity);
                    if (!String.IsNullOrEmpty(summary.Identity.Id) && summary.Identity.Name != "Unknown"
                        && (summary.ResourceType == (short)ResourceType.User || summary.ResourceType == (short)ResourceType.Role || summary.ResourceType == (short)ResourceType.Session))
                    {
                        var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Invariant);
                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strInsertCommand);

                        id = BinaryConverter.GenerateGuid();
                        dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                        // `creatorId` and `noteTypeId` are not looked up. They are converted to
                        // binary and stored as given.
                        dbAccessor.AddInParameter(dbCommand, "@CreatorId", DbType.Binary, BinaryConverter.ConvertStringToByte(creatorId));
                        dbAccessor.AddInParameter(dbCommand, "@NoteTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(noteTypeId));
                        dbAccessor.AddInParameter(dbCommand, "@Note", DbType.String, noteText);
                        dbAccessor.AddInParameter(dbCommand, "@Subject", DbType.String, subject);
                        dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, NoteStatus.Active);
                        // One captured `DateTime` is used for creation, its milliseconds (0 to
                        // 999, bound as Int16) and last modified, so all three columns agree
                        // exactly.
                        DateTime currentDate = DateTime.Now;
                        dbAccessor.AddInParameter(dbCommand, "@CreationDate", DbType.DateTime, currentDate);
                        dbAccessor.AddInParameter(dbCommand, "@CreationDateMilliSecs", DbType.Int16, currentDate.Millisecond);
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, currentDate);
                        dbAccessor.ExecuteNonQuery(dbCommand);

                    }
                    else
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoteOwnerNotFound, null);
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoteOwnerNotFound, null);
            }
            catch (DbException exception)
            {
                // Only `DbException` is translated. The `NoteOwnerNotFound` error created above
                // leaves this catch unless it is itself a `DbException`.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
            return id;
        }

        #endregion AddNote

        #region SavePageRenditions
        /// <summary>
        /// Saves the page rendition.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="pageRenditionCollection">The page rendition.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        public PageRenditionCollection SavePageRenditions(ResourceIdentity resourceIdentity, PageRenditionCollection pageRenditionCollection, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("pageRenditionCollection", pageRenditionCollection);
            // The result stays an empty collection unless `DeletePageRenditions` returns the rows
            // it removed.
            var pageRenditionCollectionDeleted = new PageRenditionCollection();
            try
            {
                // Delete all table rows
                pageRenditionCollectionDeleted = DeletePageRenditions(isImport);

                // Ids are renumbered from 1 in enumeration order and written back to each
                // rendition. For example, three renditions become Ids 1, 2 and 3, whatever Ids
                // they carried before.
                short maxID = 1;
                // Insert records for each page rendition
                foreach (PageRendition pageRendition in pageRenditionCollection)
                {
                    // A new accessor and command are built for each rendition. Each insert runs on
                    // its own, so a failure leaves the table holding only the renditions inserted
                    // before it.
                    var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Invariant);
                    string query =
                        @"INSERT INTO PAGE_RENDITION (ID,NAME,IS_DEFAULT)
							    				VALUES (@ID, @NAME, @IS_DEFAULT)";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                    pageRendition.Id = maxID;                    
                    dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Int32, maxID);                
                    dbAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, pageRendition.Name);                    
                    dbAccessor.AddInParameter(dbCommand, "@IS_DEFAULT", DbType.Boolean, pageRendition.IsDefault);
                    dbAccessor.ExecuteNonQuery(dbCommand);

                    maxID++;
                }

                // Localisation is saved after all renditions have their new Ids assigned.
                AddPageRenditionLocalization(pageRenditionCollection);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
            // The caller receives the deleted rows, which can be used to restore the previous
            // renditions. Outside the rollback-enabled import case this collection is empty.
            return pageRenditionCollectionDeleted;
        }
        #endregion SavePageRenditions

        #region DeletePageRenditions
        /// <summary>
        /// Delete all Page Renditions.
        /// </summary>
        public PageRenditionCollection DeletePageRenditions(bool isImport)
        {
            var pageRenditionCollection = new PageRenditionCollection();
            try
            {
                // The deleted rows are captured only when the server setting allows solution
                // rollback and the call is an import. For example, rollback enabled with
                // `isImport` false gives a plain delete.
                Boolean isRollbackEnabled = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;

                isRollbackEnabled &= isImport;

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Invariant);
                string deleteCommand = @"DELETE FROM PAGE_RENDITION";
                if (isRollbackEnabled)
                {
                    // The `OUTPUT` clause makes the `DELETE` return the Id, name and default flag
                    // of every removed row, so the command is read with a data reader instead of
                    // being run as a non-query.
                    string deleteCommandExtension = @" OUTPUT
                                DELETED.ID, DELETED.NAME, DELETED.IS_DEFAULT";                         
                    deleteCommand = string.Concat(deleteCommand, deleteCommandExtension);
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(deleteCommand);
                
                if (isRollbackEnabled)
                {
                    pageRenditionCollection = ExecutePageRenditionCollectionDataReaderForDelete(dbAccessor, dbCommand);
                }
                else
                {
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
            return pageRenditionCollection;
        }
        #endregion DeletePageRenditions

        #region SaveTextCodes

        /// <summary>
        /// Saves the text codes.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="textCodes">The text codes.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="isImport"></param>
        /// <param name="rollbackLog"></param>
        public void SaveTextCodes(ResourceIdentity resourceIdentity, TextCodeCollection textCodes, bool overwrite, bool isImport, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("textCodes", textCodes);

            try
            {
                // Codes are added in order and each call shares the same rollback log by
                // reference. The first failure stops the loop, and codes added before it remain
                // saved.
                foreach (TextCode textCode in textCodes)
                {
                    AddTextCode(textCode, resourceIdentity, overwrite, isImport, ref rollbackLog);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, exception);
            }
        }

        #endregion SaveTextCodes

        #region SaveReportingTags

        /// <summary>
        /// Saves the reporting tags.
        /// </summary>
        /// <param name="reportingTagCollection">The reporting tag collection.</param>
        public void SaveReportingTags(ReportingTagCollection reportingTagCollection)
        {
            ArgumentValidator.ValidateForNotNull("reportingTagCollection", reportingTagCollection);

            // Passed by reference into the save call below, so the catch can name a tag in the
            // error message. The name reported is whatever that call left in this variable.
            var reportingTag = new ReportingTag();

            try
            {
                // All existing reporting tags are deleted first, so the saved set replaces the
                // stored one.
                DeleteReportingTags();

                InternalSaveReportingTags(reportingTagCollection, ref reportingTag);
            }
            catch (DbException dbException)
            {
                // A unique or primary-key violation is reported as `ReportingTagAlreadyExists`
                // with the tag's name. Any other database error becomes `DatabaseFailure`.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Invariant) || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.Invariant))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ReportingTagAlreadyExists, dbException,
                                                               reportingTag.Name);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbException);
            }
        }

        #endregion SaveReportingTags

        #region GenerateSqlForAlertDefinitionData


        /// <summary>
        /// Generates the SQL for alert definition data.
        /// </summary>
        /// <param name="alertDefinition">The alert definition.</param>
        /// <returns></returns>
        public string GenerateSqlForAlertDefinitionData(AlertDefinition alertDefinition)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

            var builder = new StringBuilder();

            // The event definition is loaded once. Each criterion uses it to decide whether its
            // data item is numeric, which picks the column and value text forms.
            EventDefinition eventDef = GetEventDefinition(alertDefinition.EventId);
            builder.Append("SELECT CASE WHEN " + GetFunctionStringForAlertDefData(alertDefinition) +
                           " THEN 1 ELSE 0 END FROM RUNTIME_EVENT WITH (NOLOCK) WHERE ");

            int criteriaCounter = 0;
            var additionalCriteriaBuilder = new StringBuilder();

            if (alertDefinition.AdditionalFilterCriteria != null)
            {
                foreach (AlertDefinitionCriteria crit in alertDefinition.AdditionalFilterCriteria)
                {
                    // A criterion is used only when its `DataId`, `Value` and `Operator` are all
                    // non-null and non-empty. Incomplete criteria are skipped silently and do not
                    // advance the counter.
                    if (crit.DataId != null && !String.IsNullOrEmpty(crit.DataId) &&
                        crit.Value != null && crit.Operator != null
                        && !String.IsNullOrEmpty(crit.Value.ToString()) && !String.IsNullOrEmpty(crit.Operator))
                    {
                        // " AND " is placed only between accepted criteria. For example, three
                        // criteria with the middle one incomplete give "c1 AND c3".
                        if (criteriaCounter > 0)
                        {
                            additionalCriteriaBuilder.Append(" AND ");
                        }

                        bool numericData = IsNumericEventData(crit.DataId, eventDef);

                        // Each criterion becomes "column operator value", with the operator text
                        // taken from `BusinessEventCommonRepository.GetComparisonOperator`.
                        additionalCriteriaBuilder.Append(GetColumnText(numericData, GetColumnNameForDataId(crit.DataId))
                                                         + " " + BusinessEventCommonRepository.GetComparisonOperator(crit.Operator) + " "
                                                         + GetValueText(numericData, crit.Value));
                        criteriaCounter++;
                    }

                }
            }

            // One trailing " AND " joins the optional criteria to the fixed filter. With no
            // accepted criteria, the WHERE clause starts directly with the date filter.
            if (additionalCriteriaBuilder.Length > 0)
            {
                builder.Append(additionalCriteriaBuilder);
                builder.Append(
                    " AND ");
            }

            // The event Id is placed directly after "0x" as a binary literal, so it must be a hex
            // string. `@ParamDateTimeRaised` is left unbound for the caller to supply. For
            // example, with one criterion the statement ends "WHERE c1 AND DATETIME_RAISED >=
            // @ParamDateTimeRaised AND EVENT_ID = 0x... AND ACTIVE = 1 GROUP BY EVENT_ID".
            builder.Append(
                "DATETIME_RAISED >= @ParamDateTimeRaised AND EVENT_ID = 0x" + alertDefinition.EventId +
                " AND ACTIVE = 1 GROUP BY EVENT_ID");
            return (builder.ToString());
        }

        #endregion GenerateSqlForAlertDefinitionData
    }

}
