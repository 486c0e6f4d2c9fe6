/*
 * Inserts new server-side records into the main database: entity instances, note types, alert and
 * event definitions with their criteria and mappings, server groupings and server variables. Each
 * method validates its arguments, binds values as parameters of an INSERT built through
 * DatabaseAccessor, and runs it. Child rows such as criteria, event data and node mappings are
 * then handed to helper methods keyed by the parent's id, so the parent insert must succeed first.
 * Database errors are mapped to user or system exceptions by constraint kind. AddServerGroup and
 * AddServerVariable wrap their input in a ProcessData object and route it to AddEntities or the
 * variable helpers. Generated ids, dates and fallback categories are written back onto the
 * caller's objects.
 */
#region Namespace
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {

        #region Methods

        #region Add Methods

        #region Source Control Methods

        #region AddEntityInstance

        /// <summary>
        /// This method is used to add entity instance 
        /// </summary>
        /// <param name="entityInstance">SPPEntityInstance object</param>
        /// <returns>Instance of SPP Entity Instance</returns>
        public SPPEntityInstance AddEntityInstance(SPPEntityInstance entityInstance, DataFormat dataFormat)
        {
            // The three checks run in this order because each one dereferences the object checked
            // before it; LastModifiedUser.Id is later converted for the LAST_MODIFIED_BY_USER
            // column.
            ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);
            ArgumentValidator.ValidateForNotNull("LastModifiedUser", entityInstance.LastModifiedUser);
            ArgumentValidator.ValidateForNotNull("Id", entityInstance.LastModifiedUser.Id);

            // The key fields start as null and are filled by reference in
            // GetKeyFieldStorageValues; any that stay null are bound as null values.
            string keyField1 = null;
            string keyField2 = null;
            string keyField3 = null;

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                string sqlQuery = @"INSERT INTO ENTITY_INSTANCE(ID, ENTITY_DEFINITION_ID, ENTITY_DATA, 
                						KEYFIELD1, KEYFIELD2, KEYFIELD3,LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                						VALUES(@Id, @EntityDefinitionID, @EntityData, @KeyField1, @KeyField2, @KeyField3,
                							   @LastModifiedDate, @LastModifiedUser);";

                // Must run before the key field parameters are bound, since the three locals are
                // only populated here.
                this.GetKeyFieldStorageValues(entityInstance, ref keyField1, ref keyField2, ref keyField3);

                // The timestamp is stored on the instance itself, so the inserted row, the audit
                // entry and the returned object all carry the same date.
                entityInstance.LastModifiedDate = DateTime.Now;
                // Replaces the caller's Entity with its converted form for the given dataFormat;
                // the XML written to ENTITY_DATA is produced from this converted value, not from
                // the original.
                entityInstance.Entity = GetEntityTypeData(entityInstance.Entity, dataFormat);

                DatabaseCommand cmd = db.GetSqlStringCommand(sqlQuery);

                // String ids are turned into bytes for the binary id columns; every id parameter
                // in this method goes through ConvertStringToByte the same way.
                db.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityInstance.Identity.Id));
                db.AddInParameter(cmd, "@EntityDefinitionID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityInstance.EntityDefinitionIdentity.ID));
                db.AddInParameter(cmd, "@EntityData", DbType.String, XmlConverter.ConvertToXml(entityInstance.Entity));
                db.AddInParameter(cmd, "@KeyField1", DbType.String, keyField1);
                db.AddInParameter(cmd, "@KeyField2", DbType.String, keyField2);
                db.AddInParameter(cmd, "@KeyField3", DbType.String, keyField3);
                db.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, entityInstance.LastModifiedDate);
                db.AddInParameter(cmd, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(entityInstance.LastModifiedUser.Id));
                db.ExecuteNonQuery(cmd);

                // The audit entry is written only after the insert returns, so a failed insert
                // leaves no audit record; a DbException raised here is handled by the same catch
                // block.
                this.AddSPPAuditLogEntityInstance(entityInstance, AuditLogChangeType.ModifyInstance, DataFormat.String);

            }
            catch (DbException x)
            {
                // Constraint kinds are tested in the order unique, primary key, foreign key, and
                // the first match decides the error code; anything else becomes a DataAccessError
                // system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(x, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ArgumentDataError, x);
                }

                if (DatabaseAccessor.IsPrimaryKeyConstraintError(x, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, x);
                }

                if (DatabaseAccessor.IsForeignKeyConstraintError(x, DatabaseType.Current))
                {
                    // Null is passed as the inner exception here, so the original DbException is
                    // not attached to this user exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AttemptedDeletionOfEntityWithModelReference, null);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
            }

            return entityInstance;
        }

        #endregion

        #region Add Notes

        /// <summary>
        /// This method is used to add note data in note data table.
        /// </summary>
        /// <param name="noteType">Note Type</param>
        /// <param name="overwrite">If overrite is true, update existing note type</param>
        /// <param name="isImport">a boolean value which defines if the current operation is an import or not.</param>
        public void AddNoteType(DalsaTix.Core.Model.Server.NoteType noteType, bool overwrite, bool isImport, ref RollbackLog rollbackLog)
        {
            // Description and LastModifiedResourceId must be non-empty; Description is also
            // trimmed before it is stored.
            ArgumentValidator.ValidateForNotNull("noteType", noteType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Description", noteType.Description);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedResourceId", noteType.LastModifiedResourceId);

            string sqlQuery = "INSERT INTO NOTE_TYPE(NOTE_TYPE_ID, NOTE_TYPE_DES, LAST_MODIFIED_RESOURCE_ID, LAST_MODIFIED_DATE) VALUES(@csNoteTypeID, @csNoteDesc, @csLoggedOnUser, @csDateTime);";

            try
            {
                // The generated id is written back onto noteType, so the rollback log and the
                // UpdateNoteType call in the catch block both see the id that was used for the
                // insert.
                if (string.IsNullOrEmpty(noteType.Id))
                {
                    noteType.Id = BinaryConverter.GenerateGuid();
                }

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand cmd = db.GetSqlStringCommand(sqlQuery);

                db.AddInParameter(cmd, "@csNoteTypeID", DbType.Binary, BinaryConverter.ConvertStringToByte(noteType.Id));
                db.AddInParameter(cmd, "@csNoteDesc", DbType.String, noteType.Description.Trim());
                db.AddInParameter(cmd, "@csLoggedOnUser", DbType.Binary, BinaryConverter.ConvertStringToByte(noteType.LastModifiedResourceId));
                //Only set the date if this is an import operation, and there was a date to set.
                if (isImport && (noteType.LastModifiedDate != default(DateTime)))
                {
                    db.AddInParameter(cmd, "@csDateTime", DbType.DateTime, noteType.LastModifiedDate);
                }
                else
                {
                    // Used for every non-import call and for imports whose date is unset; for
                    // example, an imported note type whose LastModifiedDate is default(DateTime)
                    // is stamped with the current local time.
                    db.AddInParameter(cmd, "@csDateTime", DbType.DateTime, DateTime.Now);
                }
                db.ExecuteNonQuery(cmd);

                // The new item is logged for rollback only when the global AllowSolutionRollback
                // setting is on, the call is an import and a log was supplied; InitializeNewItems
                // is called before every add.
                if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && isImport && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueNoteType(noteType);
                }
            }
            catch (DbException x)
            {
                // Errors are handled differently for imports and for interactive adds.
                if (isImport)
                {
                    // During import a primary key clash means the note type id already exists.
                    // With overwrite set, the existing row is updated and the returned item is
                    // logged as modified. Without overwrite the error is swallowed and the method
                    // returns normally with nothing written.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(x, DatabaseType.Current))
                    {
                        if (overwrite)
                        {
                            DalsaTix.Core.Model.Server.NoteType modifiedItem = UpdateNoteType(noteType, isImport);
                            if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null && modifiedItem != null)
                            {
                                rollbackLog.InitializeModifiedItems();
                                rollbackLog.ModifiedItems.AddUniqueNoteType(modifiedItem);
                            }
                        }
                    }
                    else
                    {
                        // Any other database error during an import, including a unique constraint
                        // clash on the description, becomes a NoteTypeImportError.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoteTypeImportError, x);
                    }
                }
                else
                {
                    // Outside an import, both a primary key clash and a unique constraint clash
                    // are reported as the same already-exists error.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(x, DatabaseType.Current))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoteTypeAlreadyExistsInSPPDatabase, x);
                    }

                    if (DatabaseAccessor.IsUniqueConstraintError(x, DatabaseType.Current))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoteTypeAlreadyExistsInSPPDatabase, x);
                    }

                    throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
                }

            }
        }


        #endregion

        #region Add Alert Definition

        /// <summary>
        /// This method is used to add alert definition
        /// </summary>
        /// <param name="resourceId">Login user ID</param>
        /// <param name="alertDefinition">Alert Definition data to add</param>
        /// <returns>Added Alert definition</returns>
        public AlertDefinition AddAlertDefinition(string resourceId, AlertDefinition alertDefinition, bool isImport)
        {
             // Only null is rejected here; an empty resourceId passes validation and is converted
             // for the LAST_MODIFIED_RESOURCE_ID column.
             ArgumentValidator.ValidateForNotNull("ResourceId", resourceId);
             ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
            
            String sqlQuery = String.Empty;

            try
            {
                // haveId is computed before an id is generated below, so it reflects only what the
                // caller supplied: true when Identity.Id is non-null and has at least one
                // character.
                bool haveId = false;
                if (alertDefinition.Identity.Id != null)
                { if (alertDefinition.Identity.Id.Length > 0) { haveId = true; } }

                //the criterias that get checked against the other alert properties should
                //have a criteria mode of And
                if(haveId == false)
                {
                    // Only definitions arriving without an id have their additional criteria
                    // functions overwritten; definitions that already carry an id keep the
                    // functions they were given.
                    if(alertDefinition.AdditionalFilterCriteria != null)
                    {
                        foreach(AlertDefinitionCriteria crit in alertDefinition.AdditionalFilterCriteria)
                        {
                            crit.Function = 4;
                        }
                    }
                }


                sqlQuery = @"INSERT INTO ALERT_DEFINITION(ID, CATEGORY_ID, NAME, DESCRIPTION,
	                            EVENT_ID, GENERATED_SQL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, FREQUENCY, 
                                ALERT_PROCESS_ID, DATETIME_TO_NEXT_PROCESS)
                                VALUES(@AlertId, @CatId, @Name, @Description, @EventId,
                                        @GeneratedSql, @ModiDate, @ModResId, @Frequency, 
                                        @AlertProcessId, @DateTimeNextProcess)";

                // Because haveId was taken from the same value, this runs exactly when haveId is
                // false, and the new id is written back onto the definition.
                if (string.IsNullOrEmpty(alertDefinition.Identity.Id))
                {
                    alertDefinition.Identity.Id = BinaryConverter.GenerateGuid();
                }

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand cmd = db.GetSqlStringCommand(sqlQuery);

                db.AddInParameter(cmd, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));

                // The category is kept only if CheckCategoryIdExists confirms it; a null or
                // unknown CategoryId is replaced on the definition itself by a fixed fallback id,
                // which is then bound.
                if (alertDefinition.CategoryId != null)
                {
                    CategoryCommonRepository objCom = new CategoryCommonRepository();

                    if (objCom.CheckCategoryIdExists(alertDefinition.CategoryId) == true)
                    {
                        db.AddInParameter(cmd, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.CategoryId));
                    }
                    else
                    {
                        alertDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        db.AddInParameter(cmd, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.CategoryId));
                    }
                }
                else
                {
                    alertDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    db.AddInParameter(cmd, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.CategoryId));
                }

                db.AddInParameter(cmd, "@Name", DbType.String, alertDefinition.Name);
                db.AddInParameter(cmd, "@Description", DbType.String, alertDefinition.Description);
                db.AddInParameter(cmd, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.EventId));
                // The stored SQL is generated from the definition after the category has been
                // resolved, so it sees the final CategoryId.
                db.AddInParameter(cmd, "@GeneratedSql", DbType.String, this.GenerateSqlForAlertDefinitionData(alertDefinition));
                // An import keeps its own date when one is set; otherwise the current local time
                // is used, as in AddNoteType.
                if (isImport && (alertDefinition.LastModifiedDate != default(DateTime)))
                {
                    db.AddInParameter(cmd, "@ModiDate", DbType.DateTime, alertDefinition.LastModifiedDate);
                }
                else
                {
                    db.AddInParameter(cmd, "@ModiDate", DbType.DateTime, DateTime.Now);
                }
                db.AddInParameter(cmd, "@ModResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                // Frequency is stored as a 16-bit value. The same number cast to the Frequency
                // enum also sets DATETIME_TO_NEXT_PROCESS through GetAlertStartDate.
                db.AddInParameter(cmd, "@Frequency", DbType.Int16, alertDefinition.Frequency);
                // A null or empty ProcessId is stored as a database null rather than converted.
                if (string.IsNullOrEmpty(alertDefinition.ProcessId) == true)
                {
                    db.AddInParameter(cmd, "@AlertProcessId", DbType.Binary, System.DBNull.Value);
                }
                else
                {
                    db.AddInParameter(cmd, "@AlertProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.ProcessId));
                }
                db.AddInParameter(cmd, "@DateTimeNextProcess", DbType.DateTime, this.GetAlertStartDate((Frequency)alertDefinition.Frequency));

                //execute the insert
                db.ExecuteNonQuery(cmd);

                // LastModifiedBy is only set once the insert has succeeded; if the insert throws,
                // the caller's object keeps its old value.
                alertDefinition.LastModifiedBy = resourceId;

                //add the detail criteria
                AlertDefinitionCriteria mainCrit = new AlertDefinitionCriteria();
                // The main criteria row is built from the definition's own field, function,
                // condition and value, and is inserted before any additional criteria.
                mainCrit.DataId = alertDefinition.FieldId;
                mainCrit.Function = alertDefinition.Function;
                mainCrit.Operator = alertDefinition.AlertCondition;
                mainCrit.Value = alertDefinition.AlertValue;
                // When the function is 1, the field reference is cleared, so that criteria row is
                // stored without a DataId.
                if (mainCrit.Function == 1) { mainCrit.DataId = null; }

                // Criteria rows reference the definition id, so they can only be added after the
                // definition row exists.
                this.AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, mainCrit);

                //add the additional filter criterias
                if (alertDefinition.AdditionalFilterCriteria != null)
                {
                    foreach (AlertDefinitionCriteria crit in alertDefinition.AdditionalFilterCriteria)
                    {
                        // An additional criteria is inserted only if both Value and Operator are
                        // non-null and non-empty, with Value tested through ToString. For example,
                        // one with Operator "=" and Value "" is skipped without error.
                        if ((crit.Value != null) && (crit.Operator != null) && (!string.IsNullOrEmpty(crit.Value.ToString())) && (!string.IsNullOrEmpty(crit.Operator)))
                        {
                            this.AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, crit);
                        }
                    }
                }
            }
            catch (UserException ex)
            {
                // Every UserException raised inside the try, including ones from the criteria
                // helpers, is re-wrapped under this single error code.
                throw ExceptionHandler.CreateUserException(ErrorCode.AlertDefinitionDataAlreadyExistsInDatabase, ex);
            }
            catch (Microsoft.Data.SqlClient.SqlException x)
            {
                // SQL Server client errors are mapped: a unique clash becomes a duplicate-name
                // error, a foreign key clash a model-reference error, and anything else a
                // DataAccessError.
                if (DatabaseAccessor.IsUniqueConstraintError(x, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateAlertDefinitionName, x);
                }

                if (DatabaseAccessor.IsForeignKeyConstraintError(x,DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AttemptedDeletionOfEntityWithModelReference, x);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
            }

            return alertDefinition;
        }

        #endregion
        #region Add Event Definition

        /// <summary>
        /// This method is used to add event definition.
        /// </summary>
        /// <param name="resourceId">Resource ID of the user.</param>
        /// <param name="eventDefinition">EventDefinition entity.</param>
        /// <returns>Instance of eventDefinition entity added.</returns>
        public EventDefinition AddEventDefinition(string resourceId, EventDefinition eventDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

            string sqlQuery = string.Empty;
            // The id is held in newId and assigned to the definition only after the insert
            // succeeds, so a failed insert leaves the caller's Id as it was.
            string newId = string.Empty;

            try
            {
                sqlQuery = @"INSERT INTO EVENT_DEFINITION(ID, CATEGORY_ID, NAME,DESCRIPTION,
                                  LAST_MODIFIED_DATE,LAST_MODIFIED_RESOURCE_ID)
                                VALUES(@Id, @CategoryId,@Name,@Description,@LastModifiedDate,@ResourceId)";

                if (String.IsNullOrEmpty(eventDefinition.Id))
                {
                    newId = BinaryConverter.GenerateGuid();
                }
                else
                {
                    newId = eventDefinition.Id;
                }

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand cmd = db.GetSqlStringCommand(sqlQuery);

                db.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(newId));

                // Same category rule as for alert definitions: an unknown or null CategoryId is
                // replaced on the object by the fixed fallback id.
                if (eventDefinition.CategoryId != null)
                {
                    CategoryCommonRepository objCom = new CategoryCommonRepository();
                    if (objCom.CheckCategoryIdExists(eventDefinition.CategoryId) == true)
                    {
                        db.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.CategoryId));
                    }
                    else
                    {
                        eventDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        db.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.CategoryId));
                    }
                }
                else
                {
                    eventDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    db.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.CategoryId));
                }

                db.AddInParameter(cmd, "@Name", DbType.String, eventDefinition.Name);
                db.AddInParameter(cmd, "@Description", DbType.String, eventDefinition.Description);
                // An imported definition keeps its own date when set; otherwise the current local
                // time is used.
                if (isImport && (eventDefinition.LastModifiedDate != default(DateTime)))
                {
                    db.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, eventDefinition.LastModifiedDate);
                }
                else
                {
                    db.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                db.AddInParameter(cmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                db.ExecuteNonQuery(cmd);

                // Must come before the child inserts below, because they receive eventDefinition
                // and need the id that was actually inserted.
                eventDefinition.Id = newId;

                //Add SPP Event data to SPP Event data table
                EventDefinitionDataCollection definitionData = eventDefinition.Data;
                // Data rows are added with a 1-based position in collection order; for example,
                // three items are passed 1, 2 and 3. A null or empty collection adds nothing.
                if (definitionData != null && definitionData.Count > 0)
                {
                    int i = 1;
                    foreach (EventDefinitionData definition in eventDefinition.Data)
                    {
                        this.AddEventDefinitionData(eventDefinition, definition, i);
                        i++;
                    }
                }

                //Add the SPP Event Node mapping and the event - type mapping
                EventProcessNodeMappingCollection nodeMappings = eventDefinition.NodeMappings;
                if (nodeMappings != null && nodeMappings.Count > 0)
                {
                    // Each node mapping is inserted before its own data mappings, and each data
                    // mapping is passed its parent mapping.
                    foreach (EventProcessNodeMapping mapping in eventDefinition.NodeMappings)
                    {
                        AddEventProcessNode(eventDefinition, mapping);
                        if (mapping.DataMappings != null && mapping.DataMappings.Count > 0)
                        {
                            foreach (EventProcessDataMapping dataMap in mapping.DataMappings)
                            {
                                AddEventProcessData(mapping, dataMap);
                            }
                        }
                    }
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException x)
            {
                // Uses the same constraint-to-error mapping as AddAlertDefinition, including the
                // same duplicate-name code.
                if (DatabaseAccessor.IsUniqueConstraintError(x, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateAlertDefinitionName, x);
                }

                if (DatabaseAccessor.IsForeignKeyConstraintError(x, DatabaseType.Current))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AttemptedDeletionOfEntityWithModelReference, x);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
            }

            return eventDefinition;
        }

        #endregion

        #region AddGuidColumnToIntegrationTables
        /// <summary>
        /// Calls the three integration-table updates in fixed order: site, event action, then event
        /// action data. An exception from one stops the later ones.
        /// </summary>
        public void AddGuidColumnToIntegrationTables()
        {
            UpdateIntegrationSiteWithGuid();
            UpdateIntegrationEventActionWithGuid();
            UpdateIntegrationEventActionDataWithGuid();
        }
        #endregion

        #region AddServerGroup
        /// <summary>
        /// Adds a new Server Process Platform Group 
        /// </summary>
        public void AddServerGroup(Grouping group)
        {
            // Only the group itself is checked; its Variables collection must hold at least one
            // variable, because with none FirstOrDefault yields null and reading its Identity
            // throws.
            ArgumentValidator.ValidateForNotNull("group", group);

            GroupingCollection groupings = new GroupingCollection();

            try
            {
                ProcessData processData = new ProcessData();
                // The owning process id is taken from the first variable's OwnerId, and the
                // version is fixed at 0.
                processData.Identity.Id = group.Variables.FirstOrDefault().Identity.OwnerId;
                processData.Identity.Version = 0;
                processData.Category = group.Category;
                groupings.Add(group);

                processData.Groupings = groupings;
                // AddEntities gives the grouping a newly generated id and sets it on the same
                // object, so the caller's group ends up with the new id.
                AddEntities(processData);
            }
            catch (Microsoft.Data.SqlClient.SqlException x)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
            }
        }
        #endregion

        #region AddServerGroupForProcess

        /// <summary>
        /// This method is used to add entity in ENTITY table
        /// </summary>
        /// <param name="processDataEntity">ProcessData object</param>
        public void AddEntities(ProcessData processDataEntity)
        {
            // Only the argument is checked; a null Groupings collection throws when its Count is
            // read, and an empty one leaves the process data untouched.
            ArgumentValidator.ValidateForNotNull("processDataEntity", processDataEntity);

            //declaring a string where a grouping id will be stored temporarily.
            string id = string.Empty;

            //declaring a new grouping collection which will be populated by every new grouping id
            GroupingCollection returnedCollection = new GroupingCollection();

            // Groupings whose id equals the fixed internal id are copied through without an
            // insert. Every other grouping gets a new row under a fresh GUID, whatever id it had
            // before.
            if (processDataEntity.Groupings.Count != 0)
            {
                //iterating thru the grouping collection
                foreach (Grouping groupingEntity in processDataEntity.Groupings)
                {
                    //ignoring setting internal groups
                    if (groupingEntity.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                    {
                        //declaring the insert query
                        string sqlQuery = @"INSERT INTO ENTITY
									(OWNER_ID,VERSION,ENTITY_ID,NAME,DESCRIPTION,CATEGORY_ID)
									VALUES
									(@ProcessId, @Version,@EntityId,@Name,@Description,@Category_ID)";
                        //instantiating a new instance of the Database Accessor Class by passing the database connection string
                        DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                        DatabaseCommand cmd = db.GetSqlStringCommand(sqlQuery);

                        db.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Identity.Id));
                        // Owner id and version together identify the process the entity row
                        // belongs to; the version is bound as a decimal.
                        db.AddInParameter(cmd, "@Version", DbType.Decimal, processDataEntity.Identity.Version);

                        //an entity for each grouping is created, so a new id needs to be generated to be stored on the entity id column
                        id = BinaryConverter.GenerateGuid();

                        // The new id is also set on the grouping before the insert runs. If an
                        // insert fails partway, earlier groupings already have rows and new ids,
                        // the failing one has an id but no row, and the Groupings collection is
                        // not replaced.
                        db.AddInParameter(cmd, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                        db.AddInParameter(cmd, "@Name", DbType.String, groupingEntity.Identity.Name);
                        db.AddInParameter(cmd, "@Description", DbType.String, groupingEntity.Description);

                        // CATEGORY_ID is stored as a database null when the grouping has no
                        // category or its category has no id.
                        if (groupingEntity.Category != null)
                        {
                            if (groupingEntity.Category.Id != null)
                            {
                                db.AddInParameter(cmd, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(groupingEntity.Category.Id));
                            }
                            else
                            {
                                db.AddInParameter(cmd, "@Category_ID", DbType.Binary, System.DBNull.Value);
                            }
                        }
                        else
                        {
                            db.AddInParameter(cmd, "@Category_ID", DbType.Binary, System.DBNull.Value);
                        }

                        //assigning the newly generated id to the grouping object.
                        groupingEntity.Identity.Id = id;
                        //adding the edited grouping object to the grouping collection
                        returnedCollection.Add(groupingEntity);
                        //executing non query
                        db.ExecuteNonQuery(cmd);
                    }
                    else
                    {
                        //the internal id need not be recreated, add directly to the grouping collection
                        returnedCollection.Add(groupingEntity);
                    }

                }
                //replacing the current process data entity grouping collection with the grouping entity
                processDataEntity.Groupings = returnedCollection;
            }

        }

        #endregion

        #region AddServerVariable

        /// <summary>
        /// This method is used to add entity to the database.
        /// </summary>
        /// <param name="variableSummaryEntity">Variable entity.</param>
        public void AddServerVariable(VariableSummary variableSummaryEntity)
        {
            ArgumentValidator.ValidateForNotNull("variableSummaryEntity", variableSummaryEntity);

            try
            {
                VariableCollection variableCollection = new VariableCollection();
                GroupingCollection groupingCollection = new GroupingCollection();
                ProcessData processData = new ProcessData();
                // The summary is wrapped in a ProcessData for its owner at version 0, holding one
                // grouping that holds one variable, which is the shape the variable helpers take.
                processData.Identity.Id = variableSummaryEntity.Identity.OwnerId;
                processData.Identity.Version = 0;
                processData.Category = variableSummaryEntity.Category;

                //prepare the variable input parameter
                Variable variable = new Variable();
                variable.Identity.DisplayName = variableSummaryEntity.Identity.DisplayName;
                variable.Identity = variableSummaryEntity.Identity;
                variable.VariableType = variableSummaryEntity.VariableType;
                variable.IsSecure = variableSummaryEntity.IsSecure;

                //Encrypt Vlaue if IsSecure is True
                if (variableSummaryEntity.IsSecure && !string.IsNullOrEmpty(Convert.ToString(variableSummaryEntity.Value, CultureInfo.InvariantCulture)))
                {
                    variableSummaryEntity.Value = CryptoHelper.EncryptAsHexString(variableSummaryEntity.Value.ToString(), DalsaTix.Core.Model.GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                }

                variableCollection.Add(variable);

                //prepare the grouping input parameter
                Grouping grouping = new Grouping();
                // The grouping reuses the summary's existing grouping identity, so no new grouping
                // id is generated here, unlike AddEntities.
                grouping.Identity = variableSummaryEntity.Grouping.Identity;
                grouping.Variables = variableCollection;
                groupingCollection.Add(grouping);


                //prepare the process data input parameter
                processData.Groupings = groupingCollection;

                //add XE and/or non-xe variables
                if (variableSummaryEntity.SimpleVariableType == SimpleVariableType.XmlExpression)
                {
                    // XML expression values are cast and passed with the process data. All other
                    // types go to AddVariableData along with the identity, display name, type cast
                    // to SimpleVariableType, value and Dynamic flag.
                    this.AddXmlExpressionVariable((XmlExpressionVariable)variableSummaryEntity.Value, processData);
                }
                else
                {
                    AddVariableData(processData, variableSummaryEntity.Identity, variableSummaryEntity.Identity.DisplayName, (SimpleVariableType)variableSummaryEntity.VariableType, variableSummaryEntity.Value, variableSummaryEntity.Dynamic);                
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException x)
            {
                // Only SQL Server client errors are mapped here, to a DataAccessError system
                // exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccessError, x);
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
