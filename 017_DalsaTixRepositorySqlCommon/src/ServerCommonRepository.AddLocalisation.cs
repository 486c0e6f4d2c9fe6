/*
 * Writes server-side records to SQL Server: base-language UI localisation resources, machine
 * registrations, document-type custom zoom settings, request tokens and deployment schedule
 * history; it also builds SQL filter fragments for worker task queries. Each database method opens
 * its own DatabaseAccessor on MainDBConnectionString, binds a parameterised command, runs it, and
 * wraps a DbException as a system exception with DatabaseOperationError. Several methods read a
 * primary-key violation as "row already exists" and then update, change a status or raise a user
 * error instead. Localisation rows in UI_LOCALISATION are keyed by owner id, version and language.
 * ValidateandSaveLocalisation merges and routes to AddLocalisationStrings or
 * UpdateLocalisationStrings, and AddEntityLocalisationData chooses between
 * AddBaseLanguageLocalisationData and UpdateEntityDefinitionLocalisationData.
 */
#region Using Directives

using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Agility.Common.Validation;

using Data = System.Data;
using Xml = System.Xml;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;

#endregion Using Directives

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary />
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary />
        public void AddBaseLanguageLocalisationData(string ownerId, double version, LocalisedStringCollection localisedStringCollection)
        {
            // The collection is checked before the owner id, so a null collection is the error
            // reported even when ownerId is also missing; neither check is inside the try, so
            // validation failures are not wrapped.
            ArgumentValidator.ValidateForNotNull("localisedStringCollection", localisedStringCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

            try
            {
                // The existence check goes through a repository created by the factory, not
                // through this instance.
                var serverRepository = RepositoryFactory.CreateServerRepository();

                // The collection is serialised into a ResX-form XML string, which is bound below
                // as an Xml parameter.
                string localisedStrings = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                string sqlCommand = String.Empty;

                // INSERT is chosen when no row exists for (ownerId, version, "base"); otherwise
                // the UPDATE rewrites that row. The check and the write are separate round trips.
                if (!serverRepository.CheckLocalisationStringsExistsForLanguage(new LocalisationIdentity() { Id = ownerId, Version = version, Language = "base" }))
                {
                    sqlCommand = @" INSERT INTO UI_LOCALISATION  
                                                (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                            VALUES 
                                                (@Id, @LocalisedStrings, @Version, @Language)";
                }
                else
                {
                    // The WHERE clause matches the same three key values that the SET assigns, so
                    // the key columns keep their values and only LOCALISED_STRINGS actually
                    // changes.
                    sqlCommand = @" UPDATE UI_LOCALISATION SET OWNER_ID = @Id, LOCALISED_STRINGS = @LocalisedStrings, VERSION = @Version, LANGUAGE = @Language WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";
                }

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                // The string id is converted to bytes to match the binary OWNER_ID column; ids are
                // written this way throughout the file.
                dba.AddInParameter(dbCommand, "@Id", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                dba.AddInParameter(dbCommand, "@LocalisedStrings", Data.DbType.Xml, localisedStrings);
                // The double version is bound as Decimal; the same value is used in the existence
                // check above, so both refer to the same row.
                dba.AddInParameter(dbCommand, "@Version", Data.DbType.Decimal, version);
                dba.AddInParameter(dbCommand, "@Language", Data.DbType.String, "base");

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                // Only DbException is wrapped here; an exception from ResX generation or from the
                // factory leaves the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
        }

        /// <summary />
        public Machine RegisterMachine(Machine machine, ServiceType serviceType)
        {
            // Only the machine reference is null-checked; Name and Id are copied without
            // validation.
            ArgumentValidator.ValidateForNotNull("machine", machine);

            // The returned object is a new Machine carrying only Name and Id. It is returned both
            // after a successful insert and after the duplicate-key path.
            Machine registeredMachine = new Machine();

            try
            {
                registeredMachine.Name = machine.Name;
                registeredMachine.Id = machine.Id;

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The new row is always written with status Active and the current local time.
                string sqlCommand = "INSERT INTO MACHINE_NAMES(MACHINE_ID, MACHINE_NAME, SERVICE_TYPE, STATUS, LAST_MODIFIED_DATE) VALUES(@MachineId, @MachineName, @ServiceType, @ServiceStatus, @LastModifiedDate)";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@MachineId", Data.DbType.Int16, registeredMachine.Id);
                dba.AddInParameter(dbCommand, "@MachineName", Data.DbType.String, registeredMachine.Name);
                // In a multitenant deployment the stored service type is always Internal, whatever
                // the caller passed; otherwise the argument is cast to short.
                dba.AddInParameter(dbCommand, "@ServiceType", Data.DbType.Int16, (ApplicationSettings.IsMultitenantDeployment) ? (short)ServiceType.Internal : (short)serviceType);
                dba.AddInParameter(dbCommand, "@ServiceStatus", Data.DbType.Int16, (short)MachineStatus.Active);
                dba.AddInParameter(dbCommand, "@LastModifiedDate", Data.DbType.DateTime, DateTime.Now);

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                // A primary-key violation means a row for this machine id already exists. Instead
                // of failing, SetMachineStatus is called with true, the machine name and the
                // serviceType argument as passed, without the multitenant override applied to the
                // insert.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbe, DatabaseType.SqlServer))
                {
                    SetMachineStatus(true, serviceType, machine.Name);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
                }
            }

            return registeredMachine;
        }

        /// <summary />
        public DocumentTypeCustomZoom AddDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom, ResourceIdentity resourceIdentity, bool isImport, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeCustomZoom", documentTypeCustomZoom);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Rollback is enabled only when the server allows solution rollback and the call is an
            // import that overwrites. For example, isImport true with overwrite false gives false.
            // The flag is consumed only by the update path below.
            var isRollBackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

            // On a successful insert this stays null, so a fresh insert returns null rather than
            // the stored object.
            DocumentTypeCustomZoom customZoom = null;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                string sqlCommand = @"INSERT INTO DOC_TYPE_CUSTOM_ZOOM(DOC_TYPE_ID, ZOOM_SETTINGS_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID) 
                               VALUES(@DocTypeId, @ZoomSettingXml,  @LastModifiedDate, @LastModifiedUser)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@DocTypeId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeCustomZoom.DocumentTypeId));
                // The custom zoom field list is serialised to XML and stored in one column.
                dba.AddInParameter(dbCommand, "@ZoomSettingXml", Data.DbType.Xml, DalsaTix.Common.Xml.XmlConverter.ConvertToXml(documentTypeCustomZoom.CustomZoomFields));
                dba.AddInParameter(dbCommand, "@LastModifiedDate", Data.DbType.DateTime, DateTime.Now);
                // LAST_MODIFIED_RESOURCE_ID records the resource identity passed in, converted to
                // binary like the document type id.
                dba.AddInParameter(dbCommand, "@LastModifiedUser", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                // A duplicate key means a zoom row already exists for this document type. Any
                // other database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbe, DatabaseType.SqlServer))
                {
                    // Outcomes on a duplicate: an import without overwrite returns an empty
                    // DocumentTypeCustomZoom and leaves the stored row untouched; an import with
                    // overwrite returns the result of UpdateDocumentTypeCustomZoom; a non-import
                    // raises DuplicateDocTypeCustomZoom.
                    if (isImport)
                    {
                        customZoom = new DocumentTypeCustomZoom();
                        if (overwrite)
                        {
                            customZoom = UpdateDocumentTypeCustomZoom(documentTypeCustomZoom, resourceIdentity, isRollBackEnabled); 
                        }
                    }
                    else
                    {
                        // Outside import, the duplicate is reported as a user exception, not a
                        // system one, so callers can show it as a validation error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateDocTypeCustomZoom, dbe);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
                }
            }
            return customZoom;
        }

        /// <summary />
        public string AddRequestToken()
        {
            // The token id is generated as a string and stored as binary. The same string is
            // returned so callers can present it later.
            string tokenId = BinaryConverter.GenerateGuid();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = "INSERT INTO REQUEST_TOKEN(TOKEN_ID, CREATED_DATE) VALUES(@TokenId, @CreatedDate)";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@TokenId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tokenId));
                dba.AddInParameter(dbCommand, "@CreatedDate", Data.DbType.DateTime, DateTime.Now);

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
            return tokenId;
        }

        /// <summary />
        public StringCollection AddRequestTokens()
        {
            // Builds a single multi-row INSERT, so all ten tokens are written in one statement and
            // one round trip.
            StringCollection tokenIds = new StringCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder sqlCommand = new StringBuilder();
                sqlCommand.Append("INSERT INTO REQUEST_TOKEN (TOKEN_ID, CREATED_DATE) VALUES ");

                // The loop count is fixed at ten. Each pass appends a value tuple and one GUID in
                // the same order. After i = 1 the text ends with "(@TokenId0,
                // @CreatedDate0),(@TokenId1, @CreatedDate1),".
                for (int i = 0; i < 10; i++)
                {
                    sqlCommand.Append("(@TokenId").Append(i).Append(", @CreatedDate").Append(i).Append("),");
                    tokenIds.Add(BinaryConverter.GenerateGuid());
                }

                // TrimEnd removes the comma left after the last tuple; without it the statement
                // would end in a dangling comma.
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand.ToString().TrimEnd(','));

                // The counter must start at 0 to match the suffixes used in the SQL text.
                // StringCollection enumerates in insertion order, so the i-th GUID binds to
                // @TokenId{i}.
                int counter = 0;
                foreach (string tokenId in tokenIds)
                {
                    // The index is formatted with the invariant culture so the parameter names
                    // match the digits appended to the SQL text.
                    string index = Convert.ToString(counter, System.Globalization.CultureInfo.InvariantCulture);
                    dba.AddInParameter(dbCommand, "@TokenId" + index, Data.DbType.Binary, BinaryConverter.ConvertStringToByte(tokenId));
                    // Each row reads DateTime.Now separately, so the created dates within one
                    // batch can differ slightly.
                    dba.AddInParameter(dbCommand, "@CreatedDate" + index, Data.DbType.DateTime, DateTime.Now);
                    counter++;
                }
                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
            // The ids are returned only after the insert succeeds. A failure throws, so no
            // partially written list is returned.
            return tokenIds;
        }

        /// <summary />
        public void AddDeploymentScheduleHistory(DeploymentScheduleHistory deploymentHistory)
        {
            // Validation sits inside the try, but its exception is not a DbException, so it
            // escapes unwrapped.
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentHistory", deploymentHistory);

                // If the schedule is not already running (checked with false as the second
                // argument), a new history row is inserted with status InProgress. Otherwise only
                // the set time of the existing run is refreshed through
                // UpdateDeploymentScheduleHistorySetTime.
                if(!IsDeploymentScheduleAlreadyRunning(deploymentHistory.ScheduleIdentity, false))
                {
                    DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    string sqlCommand = @"INSERT INTO DEPLOYMENT_SCHEDULE_HISTORY(UNIQUE_ID, SET_TIME, STATUS) 
                    VALUES(@ScheduleId, @SetTime, @Status)";
                    DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);

                    dba.AddInParameter(dbCommand, "@ScheduleId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentHistory.ScheduleIdentity.ScheduleId));
                    dba.AddInParameter(dbCommand, "@SetTime", Data.DbType.DateTime, DateTime.Now);
                    dba.AddInParameter(dbCommand, "@Status", Data.DbType.Int16, (short)DeploymentScheduleStatusType.InProgress);

                    dba.ExecuteNonQuery(dbCommand);
                }
                else
                {
                    UpdateDeploymentScheduleHistorySetTime(deploymentHistory);
                }
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
        }
        /// <summary>
        /// For each task whose type GlobalSettings marks for history, stamps the current tenant
        /// code, machine name and environment name onto the task object itself, then writes it.
        /// Tasks of other types are neither changed nor written. An empty collection does nothing.
        /// </summary>
        private void AddTenantWorkerTaskHistory(WorkerTaskCollection workerTaskCollection)
        {
            foreach (WorkerTask workerTask in workerTaskCollection)
            {
                if (GlobalSettings.ShouldRecordWorkerTaskHistory(workerTask.TaskType))
                {
                    workerTask.TenantIdentity = new TenantIdentity() { Code = ApplicationSettings.TenantCode };
                    workerTask.MachineName = GlobalSettings.MachineName;
                    workerTask.EnvironmentName = ApplicationSettings.EnvironmentName;
                    InternalAddTenantWorkerTaskHistory(workerTask);
                }
            }
        }

        /// <summary>
        /// A new TenantWriter is created for every task, and null is passed as the second argument.
        /// </summary>
        private void InternalAddTenantWorkerTaskHistory(WorkerTask workerTask)
        {
            var tenantWriter = new Core.Tenants.TenantWriter();
            tenantWriter.AddTenantWorkerTaskHistory(workerTask, null);
        }

        /// <summary>
        /// Writes the names of the given page renditions as base-language strings under a fixed
        /// owner id at version 0. Each string id is a fixed prefix, an underscore and the rendition
        /// id, so a rendition with id "X" yields "&lt;prefix&gt;_X" with the rendition name as its
        /// value.
        /// </summary>
        private void AddPageRenditionLocalization(PageRenditionCollection pageRenditions)
        {
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                // This owner id literal is repeated below for the write and in
                // UpdateLocalisationStrings, so all three must stay identical.
                dba.AddInParameter(dbCommand, "@OwnerId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte("A85C727BA2D84AD297F4CF2C5978143D"));
                dba.AddInParameter(dbCommand, "@Language", Data.DbType.String, "base");

                // Existence is tested by owner id and "base" only, in any version, while the
                // UPDATE below also filters on version 0.
                bool entryExistInUILocalizations = false;
                using (DatabaseReader reader = dba.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        entryExistInUILocalizations = true;
                    }
                }

                // The collection holds only the renditions passed in. The UPDATE replaces the
                // whole LOCALISED_STRINGS value, so strings for renditions missing from this call
                // are not carried over.
                foreach (PageRendition pageRendition in pageRenditions)
                {
                    LocalisedString localisedString = new LocalisedString();
                    localisedString.Id = "63BA6BE224DE427DA6827657C1D824D4_" + pageRendition.Id;
                    localisedString.Value = pageRendition.Name;
                    localisedStrings.Add(localisedString);
                }

                string localisedStringsData = ResXDataGenerator.GenerateFormResXData(localisedStrings);

                if (!entryExistInUILocalizations)
                {
                    sqlCommand = @" INSERT INTO UI_LOCALISATION  
                                    (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                    VALUES (@Id, @LocalisedStrings, @Version, @Language)";
                }
                else
                {
                    sqlCommand = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                                WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";
                }

                dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@Id", Data.DbType.Binary, BinaryConverter.ConvertStringToByte("A85C727BA2D84AD297F4CF2C5978143D"));
                dba.AddInParameter(dbCommand, "@LocalisedStrings", Data.DbType.Xml, localisedStringsData);
                dba.AddInParameter(dbCommand, "@Version", Data.DbType.Decimal, 0);
                dba.AddInParameter(dbCommand, "@Language", Data.DbType.String, "base");

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                // This method catches every exception, not just DbException, so failures in ResX
                // generation also surface as DatabaseOperationError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, ex);
            }
        }

        /// <summary>
        /// Deletes every row of TEXT_CODE with no filter.
        /// </summary>
        private void DeleteTextCodes()
        {
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @"DELETE FROM TEXT_CODE";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
        }

        private string GenerateWorkerTaskType(WorkerTaskTypeCollection taskType)
        {
            ArgumentValidator.ValidateForNotNull("taskType", taskType);

            string sqlCommand = string.Empty;

            if (taskType.Count > 0)
            {
                sqlCommand += " AND TASK_TYPE IN (";
                // isFirst puts a comma separator before every placeholder except the first.
                bool isFirst = true;
                int count = 1;
                for (int i = 0; i < taskType.Count; i++)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        sqlCommand += ", ";
                    }
                    sqlCommand = sqlCommand + "@TaskType" + count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    count++;
                }
                sqlCommand += ")";
            }

            return sqlCommand;
        }

        private string GenerateWorkerTaskExclude(WorkerTaskTypeCollection excludeTypes)
        {
            ArgumentValidator.ValidateForNotNull("excludeTypes", excludeTypes);

            string sqlCommand = string.Empty;

            if (excludeTypes.Count > 0)
            {
                sqlCommand += " AND TASK_TYPE NOT IN (";
                bool isFirst = true;
                int count = 1;
                for (int i = 0; i < excludeTypes.Count; i++)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        sqlCommand += ", ";
                    }
                    sqlCommand = sqlCommand + "@ExcludeType" + count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    count++;
                }
                sqlCommand += ")";
            }

            return sqlCommand;
        }

        /// <summary>
        /// Cases: no stored strings for the identity means an insert; stored strings with overwrite
        /// means an update, merged first when importing; stored strings without overwrite means no
        /// write. In a merge, imported ids replace matching values, new ids are appended and stored
        /// strings absent from the import are kept. For example, stored {a=1, b=2} and imported
        /// {b=3, c=4} give {a=1, b=3, c=4}.
        /// </summary>
        private void ValidateandSaveLocalisation(LocalisationIdentity localisationIdentity, string localisedStrings, bool overwrite, bool import = false)
        {
            LocalisedStringCollection localisedStringCollection = GetLanguageLocalisationStrings(localisationIdentity);
            if (localisedStringCollection != null && overwrite)
            {
                if (import)
                {
                    LocalisedStringCollection localisedStringsToImport = ResXDataGenerator.GetLocalisedStringsFromXml(localisedStrings);
                    foreach (var stringToImport in localisedStringsToImport)
                    {
                        // Ids are matched with string ==, an ordinal, case-sensitive comparison.
                        var existingString = localisedStringCollection.Find(x => x.Id == stringToImport.Id);
                        if (existingString != null)
                        {
                            existingString.Value = stringToImport.Value;
                        }
                        else
                        {
                            localisedStringCollection.Add(stringToImport);
                        }
                    }
                    // The merged collection replaces the caller's XML. Without import, the
                    // caller's XML is written as given and replaces the stored set entirely.
                    localisedStrings = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);
                }
                UpdateLocalisationStrings(localisationIdentity, localisedStrings);
                return;
            }
            // Reached only when the overwrite branch did not run. A non-null collection without
            // overwrite falls through with nothing written.
            if(localisedStringCollection == null)
            {
                AddLocalisationStrings(localisationIdentity, localisedStrings);
            }   
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
        private void AddLocalisationStrings(LocalisationIdentity localisationIdentity, string localisedStrings)
        {
            try
            {
                // The column order differs from the insert in AddBaseLanguageLocalisationData, but
                // parameters bind by name, so the order does not matter.
                string sqlCommand = @"INSERT INTO UI_LOCALISATION(OWNER_ID, VERSION, LANGUAGE, LOCALISED_STRINGS)  
                                    VALUES (@OwnerId, @Version, @Language, @LocalisedStrings)";

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@OwnerId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", Data.DbType.Decimal, localisationIdentity.Version);
                dba.AddInParameter(dbCommand, "@Language", Data.DbType.String, localisationIdentity.Language);

                // The XML string is read into a SqlXml while the StringReader is still open inside
                // the using block, and the SqlXml is bound as the Xml parameter.
                using (System.IO.StringReader textReader = new System.IO.StringReader(localisedStrings))
                {
                    Data.SqlTypes.SqlXml xml = new Data.SqlTypes.SqlXml(Xml.XmlReader.Create(textReader));
                    dba.AddInParameter(dbCommand, "@LocalisedStrings", Data.DbType.Xml, xml);
                }

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")] 
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        private void UpdateLocalisationStrings(LocalisationIdentity localisationIdentity, string localisedStrings)
        {
            try
            {
                bool skipUpdate = false;
                // For the fixed owner id also written by AddPageRenditionLocalization, the "base"
                // language is never updated here and no error is raised. Other languages of that
                // owner are still updated.
                if (localisationIdentity.Id == "A85C727BA2D84AD297F4CF2C5978143D" 
                    && localisationIdentity.Language == "base")
                {
                    skipUpdate = true;
                }

                if (!skipUpdate)
                {
                    // Only LOCALISED_STRINGS changes. If no row matches the three keys, the
                    // statement affects zero rows and nothing reports it, because the count is not
                    // checked.
                    string sqlCommand = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND LANGUAGE = @Language";

                    DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                    dba.AddInParameter(dbCommand, "@OwnerId", Data.DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
                    dba.AddInParameter(dbCommand, "@Version", Data.DbType.Decimal, localisationIdentity.Version);
                    dba.AddInParameter(dbCommand, "@Language", Data.DbType.String, localisationIdentity.Language);

                    using (System.IO.StringReader textReader = new System.IO.StringReader(localisedStrings))
                    {
                        Data.SqlTypes.SqlXml xml = new Data.SqlTypes.SqlXml(Xml.XmlReader.Create(textReader));
                        dba.AddInParameter(dbCommand, "@LocalisedStrings", Data.DbType.Xml, xml);
                    }

                    dba.ExecuteNonQuery(dbCommand);
                }
            }
            catch (Data.Common.DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbe);
            }
        }

        /// <summary>
        /// Looks for base-language strings at version 0 for the entity id using this instance's
        /// check. If none exist, AddBaseLanguageLocalisationData inserts them and performs its own
        /// existence check again through the factory repository. Otherwise
        /// UpdateEntityDefinitionLocalisationData handles the update.
        /// </summary>
        private void AddEntityLocalisationData(SPPEntityDefinition entityDefinition)
        {
            LocalisationIdentity localisationInfo = new LocalisationIdentity();
            localisationInfo.Id = entityDefinition.Identity.ID;
            localisationInfo.Version = 0;
            localisationInfo.Language = "base";

            if (!CheckLocalisationStringsExistsForLanguage(localisationInfo))
            {
                AddBaseLanguageLocalisationData(entityDefinition.Identity.ID, 0, entityDefinition.LocalisedStrings);
            }
            else
            {
                UpdateEntityDefinitionLocalisationData(entityDefinition);
            }
        }

        /// <summary>
        /// The helper fills the Hashtable, passed by ref so it may also replace it, while computing
        /// the entity's string mappings. The table as it stands after that call becomes the
        /// definition's LocalisedStrings, so both values come from one helper call.
        /// </summary>
        private void PopulateStringMappings(SPPEntityDefinition entityDefinition)
        {
            Hashtable localisationStrings = new Hashtable();
            entityDefinition.Entity.StringMappings = EntityManagementHelper.GetStringMappingsForEntity(entityDefinition, ref localisationStrings);
            entityDefinition.LocalisedStrings = new LocalisedStringCollection(localisationStrings);
        }
    }
}
