/*
 * Stores and reads integration sites, the event-to-action mappings attached to them with their
 * per-parameter data mappings, and the reference rows that link integrations to other items. Every
 * statement is parameterized SQL run against the main database through a new DatabaseAccessor, and
 * DbException is turned into the application's system or user exceptions. Ids are strings in the
 * model and go into and out of binary columns through BinaryConverter. Event mappings are written
 * parent first: the INTEGRATION_EVENT_ACTION row, then one INTEGRATION_EVENT_ACTION_DATA row per
 * data mapping keyed by the parent's id. Updates called with overwrite false compare
 * LAST_MODIFIED_DATE to the second. Several paths branch on fixed add-in ids to add settings, to
 * block changes while source control items are checked out, or to clear tokens; defining
 * CODE_ANALYSIS keeps the SuppressMessage attributes, which depend on that symbol, in the build.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.Integration;
    using DalsaTix.Integration.Model.Integration;

    /// <summary>
    /// IntegrationCommonRepository
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Legacy repository; suppression is ok.")]
    public class IntegrationCommonRepository : BaseRepository, IIntegrationRepository
    {
        #region Public Methods
        /// <summary>
        /// Add an Integration Event Mapping
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapped integration event.</param>
        /// <returns>The integration event identity</returns>
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Only the top-level object is validated. Callers must also fill Event with its
            // Identity parts, Action and LastModifiedResource, because all of them are
            // dereferenced below with no checks of their own.
            ArgumentValidator.ValidateForNotNull("mappedintegrationEvent", mappedIntegrationEvent);

            try
            {
                // The accessor is built from the MainDBConnectionString inherited from
                // BaseRepository, as in every other method of this class; no connection or
                // transaction is shared between methods.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Starting from an empty string means an event with no EventSource stores an empty
                // EVENT_SOURCE value rather than NULL.
                string eventSource = string.Empty;

                // UNIQUE_ID is bound from the caller's Identity.Id, so the id must be assigned
                // before the call; the database does not generate it here.
                string sqlCommand = @"INSERT INTO INTEGRATION_EVENT_ACTION(UNIQUE_ID,SITE_ID,EVENT_SOURCE_ID, EVENT_RUNTIME_NAME, 
						EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
						VALUES(@UNIQUE_ID,@SiteID, @EventSourceID, @EventRuntimeName, @EventDesigntimeName, @EventSource, 
						@SPPActionType, @SPPProcessID,@LastModifiedDate, @LastModifiedResource);";

                // The SQL text is fixed and every value travels as a named parameter, so the order
                // of the AddInParameter calls that follow does not matter.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                // The site id string becomes a binary parameter; the readers in this class turn
                // binary columns back into strings with ConvertByteToString.
                dbAccessor.AddInParameter(dbCommand, "@SiteID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.Id));
                // EVENT_SOURCE_ID is stored as plain text. The prefix-matching lookup in
                // GetIntegrationEventMappings compares it character by character against the
                // incoming source id.
                dbAccessor.AddInParameter(dbCommand, "@EventSourceID", DbType.String, mappedIntegrationEvent.Event.Identity.IntegrationEventSourceIdentity.EventSourceId);
                dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, mappedIntegrationEvent.Event.Identity.RuntimeName);
                dbAccessor.AddInParameter(dbCommand, "@EventDesigntimeName", DbType.String, mappedIntegrationEvent.Event.Name);

                // EVENT_SOURCE holds the XML form of the whole IntegrationEventSource object; the
                // readers deserialize it back with XmlConverter.ConvertFromXml.
                if (mappedIntegrationEvent.Event.EventSource != null)
                {
                    eventSource = XmlConverter.ConvertToXml(mappedIntegrationEvent.Event.EventSource);
                }

                dbAccessor.AddInParameter(dbCommand, "@EventSource", DbType.String, eventSource);
                // ActionType goes into an Int16 column; the readers get it back with
                // Convert.ToInt16.
                dbAccessor.AddInParameter(dbCommand, "@SPPActionType", DbType.Int16, mappedIntegrationEvent.Action.ActionType);

                // A null or empty ProcessId stores NULL in SPP_PROCESS_ID. The readers test the
                // column for NULL before they look up a process name, so an action without a
                // process reads back with no ProcessId or ProcessName.
                if (!string.IsNullOrEmpty(mappedIntegrationEvent.Action.ProcessId))
                {
                    dbAccessor.AddInParameter(dbCommand, "@SPPProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Action.ProcessId));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@SPPProcessID", DbType.Binary, System.DBNull.Value);
                }

                // The timestamp is written onto the caller's object as well as into the row, so
                // the caller holds the exact value stored; a later update with overwrite false
                // compares against this value.
                mappedIntegrationEvent.LastModifiedDate = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, mappedIntegrationEvent.LastModifiedDate);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.LastModifiedResource.Id));
                dbAccessor.AddInParameter(dbCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Identity.Id));

                // The event row must exist before its data rows are added, because each data row
                // points back to it through EVENT_ACTION_ID.
                dbAccessor.ExecuteNonQuery(dbCommand);

                // A null Data collection stores only the event row. Each data mapping is inserted
                // by its own command, so if the third insert fails, the event row and the first
                // two data rows stay stored.
                if (mappedIntegrationEvent.Data != null)
                {
                    foreach (MappedIntegrationData mappedIntegrationData in mappedIntegrationEvent.Data)
                    {
                        this.AddIntegrationDataMapping(mappedIntegrationEvent.Identity.Id, mappedIntegrationData);
                    }
                }
            }
            catch (DbException ex)
            {
                // A primary or unique key violation, such as a second insert with the same
                // UNIQUE_ID, becomes the user error ImportSiteMappingAlreadyExists; any other
                // database failure becomes ConnectorDatabaseError.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ImportSiteMappingAlreadyExists, ex);
                }
                else
                {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
                }
            }

            // The caller's own Identity object is returned unchanged; nothing from the insert is
            // read back.
            return mappedIntegrationEvent.Identity;
        }

        /// <summary>
        /// Add an Integration Site
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The integration site identity</returns>
        public IntegrationSiteIdentity AddIntegrationSite(IntegrationSite integrationSite)
        {
            // Identity, AddInId and a non-empty AddInId.Id are required because the add-in
            // branches below read them first. Name must contain a non-whitespace character because
            // it is trimmed before it is stored.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("integrationSite Identity", integrationSite.Identity);
            ArgumentValidator.ValidateForNotNull("integrationSite.AddInId", integrationSite.Identity.AddInId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.AddInId", integrationSite.Identity.AddInId.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Name", integrationSite.Name);

            try
            {
                // Only sites of add-in A8D90EC3527C4A67989C191E24AB429A are checked for a
                // duplicate name and add-in before the insert. That check ignores category and
                // compares the name exactly as passed. For other add-ins, duplicates surface only
                // through the key-violation handling in the catch.
                if (integrationSite.Identity.AddInId.Id.Equals("A8D90EC3527C4A67989C191E24AB429A"))
                {
                    if (this.IsIntegrationSiteExistsWithNameAndAddIn(integrationSite))
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteAlreadyExists, null);
                    }
                }

                // Sites of add-in CF209CF8EFCB458491D3535AB640CE30 get an extra BranchId setting
                // holding a new GUID string, appended before the settings are serialized so it
                // lands in SETTINGS_XML. ValidateIfRepositoryAndBranchCanBeModified later keeps or
                // replaces this value during updates.
                if (integrationSite.Identity.AddInId.Id.Equals("CF209CF8EFCB458491D3535AB640CE30"))
                {
                    IntegrationSiteSetting integrationSiteSetting = new IntegrationSiteSetting();
                    integrationSiteSetting.Name = "BranchId";
                    integrationSiteSetting.Value = BinaryConverter.GenerateGuid();
                    integrationSite.IntegrationSiteSettings.Add(integrationSiteSetting);
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string siteSettings = string.Empty;

                // The site's id, add-in and category all come from the caller's Identity;
                // CATEGORY_ID is later part of the match in DeleteIntegrationSite and in one shape
                // of the UpdateIntegrationSite statement.
                string sqlCommand = @"INSERT INTO INTEGRATION_SITE(UNIQUE_ID,ADD_IN, NAME, WEBSERVICE_URL, LOCATION, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, SETTINGS_XML,CATEGORY_ID)
					VALUES(@UNIQUE_ID,@AddIn, @Name, @WebServiceURL, @Location, @LastModifiedDate, @LastModifiedResource, @SiteSettings,@Category)";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, "@AddIn", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.AddInId.Id));
                // The stored name is trimmed, so "  Sales " is saved as "Sales"; the duplicate
                // check above ran on the untrimmed value.
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, integrationSite.Name.Trim());
                dbAccessor.AddInParameter(dbCommand, "@WebServiceURL", DbType.String, integrationSite.WebServiceUrl);
                dbAccessor.AddInParameter(dbCommand, "@Location", DbType.String, integrationSite.Identity.Location);
                // As with event mappings, the caller's object receives the same timestamp that is
                // stored, ready for an optimistic update later.
                integrationSite.LastModifiedDate = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, integrationSite.LastModifiedDate);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.LastModifiedResource.Id));
                dbAccessor.AddInParameter(dbCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Category", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.CategoryId));

                // Null settings are replaced on the caller's object by an empty collection.
                // SETTINGS_XML therefore receives the XML of an empty collection rather than NULL.
                if (integrationSite.IntegrationSiteSettings == null)
                {
                    integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
                }

                siteSettings = XmlConverter.ConvertToXml(integrationSite.IntegrationSiteSettings);
                dbAccessor.AddInParameter(dbCommand, "@SiteSettings", DbType.String, siteSettings);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // A key violation here is reported as IntegrationSiteAlreadyExists, the same code
                // the name check above raises, so callers see one error for both kinds of
                // duplicate.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteAlreadyExists, ex);
                }
                else
                {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
                }
            }

            return integrationSite.Identity;
        }

        /// <summary>
        /// Inserts one INTEGRATION_EVENT_ACTION_DATA row under an existing event id. The add and
        /// update paths for event mappings both call it only after the parent row has been written
        /// or updated.
        /// </summary>
        private void AddIntegrationDataMapping(string eventActionId, MappedIntegrationData mappedIntegrationData)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventActionId", eventActionId);
            ArgumentValidator.ValidateForNotNull("mappedIntegrationData", mappedIntegrationData);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The six columns pair with the five read back by
                // GetMappedIntegrationDataMappings, which also selects by EVENT_ACTION_ID.
                string sqlCommand = @"INSERT INTO INTEGRATION_EVENT_ACTION_DATA(EVENT_ACTION_ID, DEST_MAPPING_DATA_ID, DEST_MAPPING_TYPE, SOURCE_DATA_DESIGNTIME_NAME, SOURCE_DATA_RUNTIME_NAME, SOURCE_DATA_LITERAL_VALUE)
						VALUES(@EventActionId, @DestMappingDataId, @DestMappingType, @SourceDataDesigntimeName, @SourceDataRuntimeName, @SourceDataLiteralValue)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@EventActionId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventActionId));
                dbAccessor.AddInParameter(dbCommand, "@DestMappingDataId", DbType.String, mappedIntegrationData.MappingDataId);
                // MappingType is narrowed to short for the Int16 column and read back with
                // Convert.ToInt16.
                dbAccessor.AddInParameter(dbCommand, "@DestMappingType", DbType.Int16, (short)mappedIntegrationData.MappingType);

                // A missing Data object and an empty Name both store NULL rather than an empty
                // string.
                if (mappedIntegrationData.Data != null)
                {
                    if (!string.IsNullOrEmpty(mappedIntegrationData.Data.Name))
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SourceDataDesigntimeName", DbType.String, mappedIntegrationData.Data.Name);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SourceDataDesigntimeName", DbType.String, System.DBNull.Value);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@SourceDataDesigntimeName", DbType.String, System.DBNull.Value);
                }

                // The runtime name follows the same rule: a null Data or an empty RuntimeName
                // stores NULL.
                if (mappedIntegrationData.Data != null)
                {
                    if (!string.IsNullOrEmpty(mappedIntegrationData.Data.RuntimeName))
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SourceDataRuntimeName", DbType.String, mappedIntegrationData.Data.RuntimeName);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SourceDataRuntimeName", DbType.String, System.DBNull.Value);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@SourceDataRuntimeName", DbType.String, System.DBNull.Value);
                }

                // LiteralValue is an object. It is stored as NULL when it is null or when its
                // ToString is empty; otherwise it is written with the invariant culture, so a
                // double 2.5 is stored as "2.5" even where the current culture writes "2,5". The
                // reader returns it as a string, not as its original type.
                if (mappedIntegrationData.LiteralValue != null && !string.IsNullOrEmpty(mappedIntegrationData.LiteralValue.ToString()))
                {
                    dbAccessor.AddInParameter(dbCommand, "@SourceDataLiteralValue", DbType.String, Convert.ToString(mappedIntegrationData.LiteralValue, CultureInfo.InvariantCulture));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@SourceDataLiteralValue", DbType.String, System.DBNull.Value);
                }

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                // Key violations on a data row are reported with the same user error as a
                // duplicate event mapping, so callers cannot tell from the code which of the two
                // tables rejected the row.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ImportSiteMappingAlreadyExists, ex);
                }
                else
                {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
                }
            }
        }

        /// <summary>
        /// Adds the integration references.
        /// </summary>
        /// <param name="integrationId">The integration id.</param>
        /// <param name="integrationType">The integration type.</param>
        /// <param name="references">The references.</param>
        public void AddIntegrationReferences(string integrationId, IntegrationType integrationType, IntegrationReferenceCollection references)
        {
            // Only the collection is checked. integrationId goes straight to the binary converter
            // for each row, and an empty collection runs no statements.
            ArgumentValidator.ValidateForNotNull("references", references);

            try
            {
                // Each reference gets its own accessor and INSERT. A failure partway leaves the
                // earlier rows stored; DeleteIntegrationReferences removes every row for the
                // integration id when a clean slate is needed.
                foreach (IntegrationReference reference in references)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    string sqlCommand = @"INSERT INTO INTEGRATION_REFERENCE(INTEGRATION_ID, INTEGRATION_TYPE, REFERENCE_ID, REFERENCE_NAME, REFERENCE_Type)                       VALUES(@IntegrationId, @IntegrationType, @RefId, @RefName, @RefType)";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    dbAccessor.AddInParameter(dbCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(reference.ReferenceId));
                    dbAccessor.AddInParameter(dbCommand, "@RefName", DbType.String, reference.ReferenceName);
                    // ReferenceType and integrationType are passed as enum values into Int16
                    // parameters; the association readers cast the stored numbers back to
                    // IntegrationReferenceType or IntegrationType.
                    dbAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, reference.ReferenceType);
                    dbAccessor.AddInParameter(dbCommand, "@IntegrationId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationId));
                    dbAccessor.AddInParameter(dbCommand, "@IntegrationType", DbType.Int16, integrationType);

                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException ex)
            {
                    // Unlike the add methods above, key violations are not separated out here;
                    // every database failure becomes ConnectorDatabaseError.
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Determines whether [the integration site exists with name and add in] [the specified integration site].
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>true if the integration site exists with name and addin, false otherwise</returns>
        public bool IsIntegrationSiteExistsWithNameAndAddIn(IntegrationSite integrationSite)
        {
            // AddIntegrationSite calls this for one add-in before it inserts. It needs a non-empty
            // Name and an AddInId with an Id.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.Name", integrationSite.Name);
            ArgumentValidator.ValidateForNotNull("integrationSite.AddInIdentity", integrationSite.Identity.AddInId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.AddInId", integrationSite.Identity.AddInId.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = null;

                // SELECT * is used only to test whether a row exists; no column is read.
                sqlCommand = "SELECT * FROM INTEGRATION_SITE WHERE NAME = @NAME AND ADD_IN = @AddInID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, integrationSite.Name);
                dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.AddInId.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Returning from inside the using block still disposes the reader before the
                    // method exits.
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            // No row for this name and add-in in any category gives false.
            return false;
        }

        /// <summary>
        /// Delete an Integration Site
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        public void DeleteIntegrationSite(IntegrationSiteIdentity integrationSiteIdentity)
        {
            // Id and CategoryId are validated, but AddInId.Id is read a few lines down as well, so
            // callers must fill it in too.
            ArgumentValidator.ValidateForNotNull("Integrationsite", integrationSiteIdentity);
            ArgumentValidator.ValidateForNotNull("CategoryId", integrationSiteIdentity.CategoryId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Integrationsite Id", integrationSiteIdentity.Id);

            try
            {
                // For add-in CF209CF8EFCB458491D3535AB640CE30, deletion is refused while any
                // source control item has Checkout status. The check runs before anything is
                // deleted, so a refused call changes no rows.
                if (integrationSiteIdentity.AddInId.Id.Equals("CF209CF8EFCB458491D3535AB640CE30"))
                {
                    if (this.IsGITIntegrationInUse())
                    {
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.GITIntegrationInUse, null);
                    }
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                // Data rows are removed first, through a subquery over this site's event rows.
                // Once the event rows are gone the subquery would find nothing and the data rows
                // would stay behind, so this order is required.
                sqlCommand = @"DELETE FROM INTEGRATION_EVENT_ACTION_DATA WHERE EVENT_ACTION_ID IN 
							(SELECT UNIQUE_ID FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @ID)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);

                // Event rows go second, after their data rows and before the site row.
                sqlCommand = "DELETE FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @ID";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);

                // The site row is removed only when both id and category match. A CategoryId that
                // does not match leaves the site row in place, although the two deletes above have
                // already run.
                sqlCommand = "DELETE FROM INTEGRATION_SITE WHERE UNIQUE_ID = @ID AND CATEGORY_ID = @CategoryID";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.CategoryId));
                dbAccessor.ExecuteNonQuery(dbCommand);

                // After a site of add-in CF209CF8EFCB458491D3535AB640CE30 is deleted, every
                // SOURCE_CONTROL_ITEM row and the resource access tokens are cleared too.
                if (integrationSiteIdentity.AddInId.Id.Equals("CF209CF8EFCB458491D3535AB640CE30"))
                {
                    this.RemoveSourceControlItemsAndResourceTokens(true, true);
                }

                // For add-in D4B2CE6ED88743ACBE8AF5992C0082D2, the security repository deletes
                // resource access tokens keyed by this site's id. The arguments 0 and true are
                // passed as they stand.
                if (integrationSiteIdentity.AddInId.Id.Equals("D4B2CE6ED88743ACBE8AF5992C0082D2"))
                {
                    RepositoryFactory.CreateSecurityRepository().DeleteResourceAccessTokens(integrationSiteIdentity.Id, 0, true);
                }

                // Reference rows recorded under this site's id are removed last, whatever the
                // add-in.
                this.DeleteIntegrationReferences(integrationSiteIdentity.Id);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Deletes the integration event mapping.
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapped integration event.</param>
        public void DeleteIntegrationEventMapping(MappedIntegrationEventIdentity mappedIntegrationEvent)
        {
            // The event row is deleted first and its data rows second. The second delete matches
            // EVENT_ACTION_ID against the id directly rather than through a subquery, so it still
            // finds the data rows after their parent is gone.
            ArgumentValidator.ValidateForNotNull("mappedintegrationEvent", mappedIntegrationEvent);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mappedintegrationEventId", mappedIntegrationEvent.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = "DELETE FROM INTEGRATION_EVENT_ACTION WHERE UNIQUE_ID = @UniqueID";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);

                sqlCommand = "DELETE FROM INTEGRATION_EVENT_ACTION_DATA WHERE EVENT_ACTION_ID = @EventActionId";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@EventActionId", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Deletes the integration references.
        /// </summary>
        /// <param name="integrationId">The integration id.</param>
        public void DeleteIntegrationReferences(string integrationId)
        {
            // There is no validation; a null or empty id is handed straight to the binary
            // converter.
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // This removes every reference row recorded for the integration id, whatever its
                // INTEGRATION_TYPE. AddIntegrationReferences writes one such row per reference.
                string sqlCommand = "DELETE FROM INTEGRATION_REFERENCE WHERE INTEGRATION_ID = @IntegrationId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@IntegrationId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationId));

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Removes all event mappings and their data rows for one site but keeps the site row.
        /// UpdateIntegrationSite calls it for Online sites of add-in
        /// 99D095FAAB2D4D29B6DC0FFB9A0D713F.
        /// </summary>
        private void DeleteIntegrationEvents(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteIdentity", integrationSiteIdentity.Id);

            string sqlCommand = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The same child-first order as in DeleteIntegrationSite: the subquery needs the
                // event rows to still exist.
                sqlCommand = @"DELETE FROM INTEGRATION_EVENT_ACTION_DATA WHERE EVENT_ACTION_ID IN 
							(SELECT UNIQUE_ID FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @ID)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);

                sqlCommand = "DELETE FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @ID";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Removes only the data rows of one event and keeps the event row.
        /// UpdateIntegrationEventMapping calls it and then reinserts the new data set, so it acts
        /// as a replace-all.
        /// </summary>
        private void DeleteMappedIntegrationDataMappings(MappedIntegrationEventIdentity mappedIntegrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("mappedintegrationEvent", mappedIntegrationEvent);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mappedintegrationEventId", mappedIntegrationEvent.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                if (mappedIntegrationEvent != null)
                {
                    sqlCommand = "DELETE FROM INTEGRATION_EVENT_ACTION_DATA WHERE EVENT_ACTION_ID = @EventActionId";
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                    dbAccessor.AddInParameter(dbCommand, "@EventActionId", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Id));

                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// The two flags work independently. UpdateIntegrationSite passes the results of its
        /// repository/branch and OAuth comparisons; DeleteIntegrationSite passes true for both.
        /// </summary>
        private void RemoveSourceControlItemsAndResourceTokens(bool clearSourceControlItems, bool clearTokens)
        {
            try
            {
                if (clearSourceControlItems)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    // There is no WHERE clause, so every row of SOURCE_CONTROL_ITEM is removed,
                    // not only rows tied to one site.
                    string sqlCommand = "DELETE FROM SOURCE_CONTROL_ITEM";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    dbAccessor.ExecuteNonQuery(dbCommand);
                }

                if (clearTokens)
                {
                    // Clearing tokens is delegated to the resource repository from
                    // RepositoryFactory; this method does not choose which resources are affected.
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    resourceRepository.ClearAccessTokensForResources();
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Gets the integration event mappings.
        /// </summary>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>The Mapped IntegrationEventCollection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Ported as per 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is valid")]
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEventIdentity integrationEvent)
        {
            // Only the identity is validated. Its IntegrationSiteIdentity with AddInId, its
            // IntegrationEventSourceIdentity and its RuntimeName are all read below.
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;
                DatabaseCommand dbCommand = null;

                // Add-in 9CABF9D14886442488EC9359570F0034 uses prefix matching across every site
                // of that add-in at the event's location. Every other add-in needs an exact event
                // source id and finds sites through the LOCATION and ADD_IN columns.
                if (integrationEvent.IntegrationSiteIdentity.AddInId.Id == "9CABF9D14886442488EC9359570F0034")
                {
                    // A stored EVENT_SOURCE_ID matches when it is a prefix of the incoming id.
                    // With incoming "orders/eu/north", stored "orders/eu" (LEN 9) and "orders"
                    // (LEN 6) both match, because SUBSTRING of the incoming id to those lengths
                    // equals them. ORDER BY EVT_SOURCE_LEN DESC puts the longest prefix first.
                    // {inUniqueIds} is replaced below with parameter names.
                    sqlCommand = @"SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
						    LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LEN(EVENT_SOURCE_ID) AS EVT_SOURCE_LEN 
                            FROM INTEGRATION_EVENT_ACTION 
                            WHERE EVENT_SOURCE_ID = SUBSTRING(@EventSourceId,1,LEN(EVENT_SOURCE_ID)) AND 
                            EVENT_RUNTIME_NAME = @EventRuntimeName AND SITE_ID in ({inUniqueIds}) 
                            ORDER BY EVT_SOURCE_LEN DESC";

                    // strSiteids collects parameter names and siteIds collects the matching ids in
                    // the same order, so the loop further down can bind @SiteId{n} to siteIds[n].
                    StringBuilder strSiteids = new StringBuilder();
                    List<string> siteIds = new List<string>();
                    IntegrationAddInIdentity addinid = new IntegrationAddInIdentity();
                    addinid.Id = integrationEvent.IntegrationSiteIdentity.AddInId.Id;

                    // Passing an empty category loads every site of this add-in, ordered by name.
                    // GetIntegrationSites returns an empty collection, not null, when there are
                    // none.
                    IntegrationSiteCollection siteCollection = this.GetIntegrationSites(addinid, string.Empty);

                    if (siteCollection != null)
                    {
                        foreach (IntegrationSite tempIntegrationSite in siteCollection)
                        {
                            // A site matches when the value of its first setting, taken by
                            // position, equals the event's Location; the setting's name is not
                            // checked. This branch therefore relies on the location being stored
                            // as the first setting.
                            if (tempIntegrationSite.IntegrationSiteSettings[0].Value == integrationEvent.IntegrationSiteIdentity.Location)
                            {
                                // The name is built from the count before the Add, so the first
                                // match gets @SiteId0 and the second @SiteId1. Two matches produce
                                // the list "@SiteId0, @SiteId1".
                                string siteIdParameter = "@SiteId" + siteIds.Count.ToString(CultureInfo.InvariantCulture);
                                siteIds.Add(tempIntegrationSite.Identity.Id);

                                // The comma goes only between entries, which keeps the IN list
                                // well formed for any number of matches.
                                if (strSiteids.ToString() == string.Empty)
                                {
                                    strSiteids.Append(siteIdParameter);
                                }
                                else
                                {
                                    strSiteids.Append(", " + siteIdParameter);
                                }
                            }
                        }
                    }

                    // When no site matched, the literal 0 fills the list, so the SQL reads
                    // "SITE_ID in (0)" and stays syntactically valid.
                    if (strSiteids.ToString() == string.Empty)
                    {
                        strSiteids.Append("0");
                    }

                    // Only generated parameter names are spliced into the SQL text; the site id
                    // values are bound as parameters below.
                    sqlCommand = sqlCommand.Replace("{inUniqueIds}", strSiteids.ToString());

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    // The binding loop repeats the naming rule above, index by index, so every
                    // placeholder in the text gets its id.
                    for (int index = 0; index < siteIds.Count; index++)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SiteId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(siteIds[index]));
                    }

                    // @EventSourceId carries the full incoming id; the SUBSTRING in the query cuts
                    // it to each stored id's length.
                    dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.IntegrationEventSourceIdentity.EventSourceId);
                    dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.RuntimeName);
                }
                else
                {
                    // On the default path the site is found by location and add-in inside the
                    // query itself, so no site list is built in code.
                    sqlCommand = @" SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
						 LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID FROM INTEGRATION_EVENT_ACTION WHERE 
						 EVENT_SOURCE_ID = @EventSourceId  AND EVENT_RUNTIME_NAME = @EventRuntimeName AND 
						 SITE_ID in (SELECT UNIQUE_ID FROM INTEGRATION_SITE WHERE LOCATION = @Location AND ADD_IN = @AddInID )";

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.IntegrationEventSourceIdentity.EventSourceId);
                    dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.RuntimeName);
                    dbAccessor.AddInParameter(dbCommand, "@Location", DbType.String, integrationEvent.IntegrationSiteIdentity.Location);
                    dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationEvent.IntegrationSiteIdentity.AddInId.Id));
                }

                // Zero means no row has been seen yet; the first row's EVT_SOURCE_LEN replaces it.
                int tempEventSourceLength = 0;

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Only prefix-matched rows carry column 7. Rows arrive longest first, and
                        // the loop stops at the first row whose length differs from the first
                        // row's. With lengths 9, 9, 6, two mappings are returned and the third row
                        // ends the loop.
                        if (integrationEvent.IntegrationSiteIdentity.AddInId.Id == "9CABF9D14886442488EC9359570F0034")
                        {
                            if ((tempEventSourceLength != 0) && (tempEventSourceLength != Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture)))
                            {
                                break;
                            }
                            else
                            {
                                tempEventSourceLength = Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                        }

                        MappedIntegrationEvent mappedIntegrationEvent = new MappedIntegrationEvent();
                        // The mapping id comes from the row. The add-in, event source id and
                        // runtime name are copied from the request rather than read from the row.
                        mappedIntegrationEvent.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        mappedIntegrationEvent.Event = new IntegrationEvent();
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId = integrationEvent.IntegrationSiteIdentity.AddInId;
                        mappedIntegrationEvent.Event.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // This EventSource and the EventSourceId set on it are replaced two steps
                        // later by the deserialized EVENT_SOURCE, so the returned EventSource
                        // comes from the stored XML.
                        mappedIntegrationEvent.Event.EventSource = new IntegrationEventSource();
                        mappedIntegrationEvent.Event.EventSource.Identity.EventSourceId = integrationEvent.IntegrationEventSourceIdentity.EventSourceId;
                        mappedIntegrationEvent.Event.Identity.RuntimeName = integrationEvent.RuntimeName;

                        // EVENT_SOURCE holds the XML written by XmlConverter.ConvertToXml in the
                        // add or update paths.
                        IntegrationEventSource integrationEventSource = (IntegrationEventSource)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(IntegrationEventSource));

                        mappedIntegrationEvent.Event.EventSource = integrationEventSource;

                        mappedIntegrationEvent.Action = new IntegrationEventAction();
                        mappedIntegrationEvent.Action.ActionType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The process lookup runs only for rows that carry a process id. Together
                        // with the data-mapping query below, it adds further queries for each
                        // returned row.
                        if (reader.GetColumnValue(4) != null)
                        {
                            mappedIntegrationEvent.Action.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));

                            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                            // This overload takes its name from GetProcessNameUsingId, while
                            // GetIntegrationEventMapping uses GetLatestProcessNameForID.
                            mappedIntegrationEvent.Action.ProcessName = processRepository.GetProcessNameUsingId(mappedIntegrationEvent.Action.ProcessId);
                        }

                        // The date goes back onto the mapping so a later
                        // UpdateIntegrationEventMapping with overwrite false can compare it to the
                        // stored value.
                        mappedIntegrationEvent.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) };

                        // The full set of data mappings is loaded for every event on this
                        // overload; the site overload makes this optional.
                        mappedIntegrationEvent.Data = this.GetMappedIntegrationDataMappings(mappedIntegrationEvent.Identity);

                        mappedIntegrationEvents.Add(mappedIntegrationEvent);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            // When nothing matched, an empty collection is returned; this method returns no null.
            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets the integration event mappings.
        /// </summary>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>The Mapped IntegrationEventCollection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Ported as per 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need this coupling")]
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEvent integrationEvent)
        {
            // This overload mirrors the identity overload but reads the source id for the query
            // from EventSource.Identity, so EventSource must be set. It also adds an exact-site
            // branch.
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;
                DatabaseCommand dbCommand = null;

                // The same longest-prefix lookup as in the identity overload, for add-in
                // 9CABF9D14886442488EC9359570F0034.
                if (integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "9CABF9D14886442488EC9359570F0034")
                {
                    sqlCommand = @"SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
						    LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LEN(EVENT_SOURCE_ID) AS EVT_SOURCE_LEN 
                            FROM INTEGRATION_EVENT_ACTION 
                            WHERE EVENT_SOURCE_ID = SUBSTRING(@EventSourceId,1,LEN(EVENT_SOURCE_ID)) AND 
                            EVENT_RUNTIME_NAME = @EventRuntimeName AND SITE_ID in ({inUniqueIds}) 
                            ORDER BY EVT_SOURCE_LEN DESC";

                    StringBuilder strSiteids = new StringBuilder();
                    List<string> siteIds = new List<string>();
                    IntegrationAddInIdentity addinid = new IntegrationAddInIdentity();
                    addinid.Id = integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id;
                    // Every site of the add-in is loaded, in any category, and filtered by
                    // location in code below.
                    IntegrationSiteCollection siteCollection = this.GetIntegrationSites(addinid, string.Empty);

                    if (siteCollection != null)
                    {
                        foreach (IntegrationSite tempIntegrationSite in siteCollection)
                        {
                            // The first setting's value, taken by position, is compared with the
                            // event's Location, as in the identity overload.
                            if (tempIntegrationSite.IntegrationSiteSettings[0].Value == integrationEvent.Identity.IntegrationSiteIdentity.Location)
                            {
                                // Parameter names come from the running count, so the n-th
                                // matching site is bound to @SiteId{n}.
                                string siteIdParameter = "@SiteId" + siteIds.Count.ToString(CultureInfo.InvariantCulture);
                                siteIds.Add(tempIntegrationSite.Identity.Id);

                                if (strSiteids.ToString() == string.Empty)
                                {
                                    strSiteids.Append(siteIdParameter);
                                }
                                else
                                {
                                    strSiteids.Append(", " + siteIdParameter);
                                }
                            }
                        }
                    }

                    // The literal 0 keeps "SITE_ID in (0)" valid when no site matched.
                    if (strSiteids.ToString() == string.Empty)
                    {
                        strSiteids.Append("0");
                    }

                    sqlCommand = sqlCommand.Replace("{inUniqueIds}", strSiteids.ToString());

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    for (int index = 0; index < siteIds.Count; index++)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@SiteId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(siteIds[index]));
                    }

                    // The prefix branch takes the source id from EventSource.Identity rather than
                    // from Identity.IntegrationEventSourceIdentity.
                    dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.EventSource.Identity.EventSourceId);
                    dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.Identity.RuntimeName);
                }
                else if (integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "A6A972607BA711E0A307CFED4824019B")
                {
                    sqlCommand = @" SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
						     LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID 
                             FROM INTEGRATION_EVENT_ACTION 
                             WHERE EVENT_SOURCE_ID = @EventSourceId  AND EVENT_RUNTIME_NAME = @EventRuntimeName AND 
						     SITE_ID = @SiteId";

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                    dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.EventSource.Identity.EventSourceId);
                    dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.Identity.RuntimeName);
                    dbAccessor.AddInParameter(dbCommand, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationEvent.Identity.IntegrationSiteIdentity.Id));
                }
                else
                {
                    // Every other add-in matches the source id exactly and finds sites by location
                    // and add-in.
                    sqlCommand = @" SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
						 LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID FROM INTEGRATION_EVENT_ACTION WHERE 
						 EVENT_SOURCE_ID = @EventSourceId  AND EVENT_RUNTIME_NAME = @EventRuntimeName AND 
						 SITE_ID in (SELECT UNIQUE_ID FROM INTEGRATION_SITE WHERE LOCATION = @Location AND ADD_IN = @AddInID )";

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                    dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.EventSource.Identity.EventSourceId);
                    dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.Identity.RuntimeName);
                    dbAccessor.AddInParameter(dbCommand, "@Location", DbType.String, integrationEvent.Identity.IntegrationSiteIdentity.Location);
                    dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id));
                }

                // Zero marks that no row has been read yet, for the length cutoff below.
                int tempEventSourceLength = 0;

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Rows come longest prefix first; the loop stops when the EVT_SOURCE_LEN
                        // value changes, so only mappings for the longest matching prefix are
                        // returned.
                        if (integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "9CABF9D14886442488EC9359570F0034")
                        {
                            if ((tempEventSourceLength != 0) && (tempEventSourceLength != Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture)))
                            {
                                break;
                            }
                            else
                            {
                                tempEventSourceLength = Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                        }

                        MappedIntegrationEvent mappedIntegrationEvent = new MappedIntegrationEvent();
                        mappedIntegrationEvent.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        mappedIntegrationEvent.Event = new IntegrationEvent();
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId = integrationEvent.Identity.IntegrationSiteIdentity.AddInId;
                        mappedIntegrationEvent.Event.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.Event.EventSource = new IntegrationEventSource();
                        // This source id comes from Identity.IntegrationEventSourceIdentity, not
                        // from the EventSource used in the query, and is then replaced by the
                        // deserialized EVENT_SOURCE.
                        mappedIntegrationEvent.Event.EventSource.Identity.EventSourceId = integrationEvent.Identity.IntegrationEventSourceIdentity.EventSourceId;
                        mappedIntegrationEvent.Event.Identity.RuntimeName = integrationEvent.Identity.RuntimeName;

                        IntegrationEventSource integrationEventSource = (IntegrationEventSource)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(IntegrationEventSource));

                        mappedIntegrationEvent.Event.EventSource = integrationEventSource;

                        mappedIntegrationEvent.Action = new IntegrationEventAction();
                        mappedIntegrationEvent.Action.ActionType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The process id and name are filled only when SPP_PROCESS_ID is not NULL;
                        // a NULL column leaves them unset.
                        if (!reader.IsDBNull(4))
                        {
                            mappedIntegrationEvent.Action.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));

                            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                            mappedIntegrationEvent.Action.ProcessName = processRepository.GetProcessNameUsingId(mappedIntegrationEvent.Action.ProcessId);
                        }

                        mappedIntegrationEvent.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) };

                        // Each returned event carries its full data mapping set, loaded with one
                        // more query per row.
                        mappedIntegrationEvent.Data = this.GetMappedIntegrationDataMappings(mappedIntegrationEvent.Identity);

                        mappedIntegrationEvents.Add(mappedIntegrationEvent);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets the integration event mappings.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="returnActionParameterMappings">set to true to populate the parameter mapping as part of returned collection.</param>
        /// <returns>The MappedIntegrationEventCollection.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationSiteIdentity integrationSite, bool returnActionParameterMappings)
        {
            // Returns every event mapping of one site, ordered by design-time name. The flag
            // decides whether each mapping's data rows are loaded too.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @" SELECT UNIQUE_ID,EVENT_SOURCE_ID, EVENT_RUNTIME_NAME, 
						EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, LAST_MODIFIED_DATE, 
						LAST_MODIFIED_RESOURCE_ID FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @SiteID ORDER BY EVENT_DESIGNTIME_NAME";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The match uses only the site id; add-in, location and category play no part in
                // it.
                dbAccessor.AddInParameter(dbCommand, "@SiteID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        MappedIntegrationEvent mappedIntegrationEvent = new MappedIntegrationEvent();

                        mappedIntegrationEvent.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        mappedIntegrationEvent.Event = new IntegrationEvent();
                        // Only the add-in is copied from the argument onto each event's site
                        // identity.
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId = integrationSite.AddInId;
                        mappedIntegrationEvent.Event.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.Event.EventSource = new IntegrationEventSource();
                        // Here the event source id and runtime name come from the row, unlike the
                        // other overloads, which copy them from the request.
                        mappedIntegrationEvent.Event.EventSource.Identity.EventSourceId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.Event.Identity.RuntimeName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        IntegrationEventSource integrationEventSource = (IntegrationEventSource)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture), typeof(IntegrationEventSource));

                        mappedIntegrationEvent.Event.EventSource = integrationEventSource;

                        mappedIntegrationEvent.Action = new IntegrationEventAction();
                        mappedIntegrationEvent.Action.ActionType = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(6))
                        {
                            mappedIntegrationEvent.Action.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));

                            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                            mappedIntegrationEvent.Action.ProcessName = processRepository.GetProcessNameUsingId(mappedIntegrationEvent.Action.ProcessId);
                        }

                        mappedIntegrationEvent.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8)) };
                        // With false, Data is left as MappedIntegrationEvent sets it and one query
                        // per row is saved. With true, each event costs one extra query.
                        if (returnActionParameterMappings)
                        {
                            mappedIntegrationEvent.Data = this.GetMappedIntegrationDataMappings(mappedIntegrationEvent.Identity);
                        }

                        mappedIntegrationEvents.Add(mappedIntegrationEvent);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets the integration Sites.
        /// </summary>
        /// <param name="addInEntity">The addin id.</param>
        /// <param name="categoryId">The categoryId in which the IS is present.</param>
        /// <returns>The IntegrationSiteCollection</returns>
        public IntegrationSiteCollection GetIntegrationSites(IntegrationAddInIdentity addInEntity, string categoryId)
        {
            // The add-in id is required, and an empty categoryId is allowed. Besides its direct
            // callers, the prefix lookups in GetIntegrationEventMappings call this with an empty
            // category.
            ArgumentValidator.ValidateForNotNull("AddinEntity", addInEntity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AddinEntity", addInEntity.Id);

            IntegrationSiteCollection integrationSites = new IntegrationSiteCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;
                string tempSqlCommand = string.Empty;

                // The trailing space keeps the optional category clause and the ORDER BY apart
                // from the WHERE text.
                sqlCommand = @"SELECT UNIQUE_ID,ADD_IN,NAME,WEBSERVICE_URL,LOCATION,LAST_MODIFIED_DATE,
				LAST_MODIFIED_RESOURCE_ID,SETTINGS_XML,CATEGORY_ID FROM INTEGRATION_SITE WHERE ADD_IN = @AddIn ";
                DatabaseParameterCollection paramCollection = new DatabaseParameterCollection();

                // The category filter is added only when categoryId is not empty and differs from
                // DF6F07856D1D47BBB68F35901162EAD1; that id, like an empty string, returns sites
                // of every category.
                if (!string.IsNullOrEmpty(categoryId) && categoryId != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    tempSqlCommand += " AND CATEGORY_ID = @CategoryId ";
                    paramCollection.Add(new DatabaseParameter("@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId)));
                }

                // The clauses are joined in this order: the optional filter, then ORDER BY. With a
                // category the text ends "ADD_IN = @AddIn  AND CATEGORY_ID = @CategoryId   ORDER
                // BY NAME".
                sqlCommand += tempSqlCommand;
                sqlCommand += "  ORDER BY NAME";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // @AddIn joins @CategoryId in the same collection, and AddInParameters binds the
                // whole set at once.
                paramCollection.Add(new DatabaseParameter("@AddIn", DbType.Binary, BinaryConverter.ConvertStringToByte(addInEntity.Id)));
                dbAccessor.AddInParameters(dbCommand, paramCollection);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        IntegrationSite integrationSite = new IntegrationSite();
                        integrationSite.Identity = new IntegrationSiteIdentity();
                        integrationSite.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        integrationSite.Identity.AddInId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        integrationSite.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        integrationSite.WebServiceUrl = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        integrationSite.Identity.Location = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        integrationSite.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        integrationSite.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) };

                        // When SETTINGS_XML reads as null, the site gets an empty collection
                        // rather than null.
                        if (reader.GetColumnValue(7) == null)
                        {
                            integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
                        }
                        else
                        {
                            string settingsCol = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            integrationSite.IntegrationSiteSettings = (IntegrationSiteSettingCollection)XmlConverter.ConvertFromXml(settingsCol, typeof(IntegrationSiteSettingCollection));
                        }

                        // For the sites with ids 951337EDF6124CC48EB026BBFC02E4B8 and
                        // 3AF775B56D37434CBA96B2A8E20309FD, any occurrence of that same id text is
                        // removed from the name. A stored name
                        // "Default951337EDF6124CC48EB026BBFC02E4B8" comes back as "Default".
                        if (integrationSite.Identity.Id == "951337EDF6124CC48EB026BBFC02E4B8")
                        {
                            integrationSite.Name = integrationSite.Name.Replace("951337EDF6124CC48EB026BBFC02E4B8", string.Empty);
                        }

                        if (integrationSite.Identity.Id == "3AF775B56D37434CBA96B2A8E20309FD")
                        {
                            integrationSite.Name = integrationSite.Name.Replace("3AF775B56D37434CBA96B2A8E20309FD", string.Empty);
                        }

                        // CategoryId is read from the row here, while GetIntegrationSite copies it
                        // from its argument.
                        integrationSite.Identity.CategoryId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));

                        // For add-in 31F6C9E4B1624B77983D8D3C136667E3, Online is derived from the
                        // web service URL and the DeploymentType setting by IsOnlineDeployment.
                        if (integrationSite.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                        {
                            integrationSite.Online = IsOnlineDeployment(integrationSite.WebServiceUrl, integrationSite.IntegrationSiteSettings);
                        }

                        integrationSites.Add(integrationSite);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSites;
        }

        /// <summary>
        /// Gets the integration sites for upgrade.
        /// </summary>
        /// <returns>IntegrationSiteInfoCollection object upon success.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
        public IntegrationSiteInfoCollection GetIntegrationSitesForUpgrade()
        {
            // Loads id, settings and category of every site outside add-in
            // 9CABF9D14886442488EC9359570F0034. EncryptIntegrationSitesPassword uses the result
            // for its re-encryption pass.
            IntegrationSiteInfoCollection integrationSites = new IntegrationSiteInfoCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                // In SQL, a comparison with NULL is never true, so rows with a NULL ADD_IN are
                // left out along with the excluded add-in.
                sqlCommand = @"SELECT UNIQUE_ID, SETTINGS_XML, CATEGORY_ID FROM INTEGRATION_SITE WHERE ADD_IN != @AddIn ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@AddIn", DbType.Binary, BinaryConverter.ConvertStringToByte("9CABF9D14886442488EC9359570F0034"));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        IntegrationSite integrationSite = new IntegrationSite();
                        // Only id, settings and category are filled.
                        // UpdateIntegrationSiteForUpgrade writes back only SETTINGS_XML keyed by
                        // id, so nothing else is needed.
                        integrationSite.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        // SETTINGS is an optional column so check if DBNull.
                        if (!reader.IsDBNull(1))
                        {
                            string settingsCol = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            integrationSite.IntegrationSiteSettings = (IntegrationSiteSettingCollection)XmlConverter.ConvertFromXml(settingsCol, typeof(IntegrationSiteSettingCollection));
                        }

                        integrationSite.Identity.CategoryId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));

                        integrationSites.Add(integrationSite);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSites;
        }

        /// <summary>
        /// Gets the integration event mapping.
        /// </summary>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>The integration event mapping</returns>
        public MappedIntegrationEvent GetIntegrationEventMapping(IntegrationEventIdentity integrationEvent)
        {
            // Looks up exactly one mapping by site id, event source id and runtime name. It throws
            // when none exists, except for one add-in.
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            MappedIntegrationEvent mappedIntegrationEvent = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @" SELECT UNIQUE_ID,EVENT_DESIGNTIME_NAME, EVENT_SOURCE, SPP_ACTION_TYPE, SPP_PROCESS_ID, 
					 LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID FROM INTEGRATION_EVENT_ACTION WHERE 
					 EVENT_SOURCE_ID = @EventSourceId AND EVENT_RUNTIME_NAME = @EventRuntimeName AND SITE_ID = @SiteID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@SiteID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationEvent.IntegrationSiteIdentity.Id));

                dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.IntegrationEventSourceIdentity.EventSourceId);
                dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, integrationEvent.RuntimeName);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; any further matching rows are ignored.
                    if (reader.Read())
                    {
                        mappedIntegrationEvent = new MappedIntegrationEvent();
                        mappedIntegrationEvent.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        mappedIntegrationEvent.Event = new IntegrationEvent();
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId = integrationEvent.IntegrationSiteIdentity.AddInId;
                        // Unlike the list readers, this copies the site id too and builds a fresh
                        // IntegrationEventSourceIdentity for the returned event.
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.Id = integrationEvent.IntegrationSiteIdentity.Id;
                        mappedIntegrationEvent.Event.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.Event.Identity.IntegrationEventSourceIdentity = new IntegrationEventSourceIdentity();
                        mappedIntegrationEvent.Event.Identity.IntegrationEventSourceIdentity.EventSourceId = integrationEvent.IntegrationEventSourceIdentity.EventSourceId;
                        mappedIntegrationEvent.Event.Identity.RuntimeName = integrationEvent.RuntimeName;
                        IntegrationEventSource integrationEventSource = (IntegrationEventSource)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(IntegrationEventSource));
                        mappedIntegrationEvent.Event.EventSource = integrationEventSource;
                        mappedIntegrationEvent.Action = new IntegrationEventAction();
                        mappedIntegrationEvent.Action.ActionType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(4))
                        {
                            mappedIntegrationEvent.Action.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));

                            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                            // The process identity is built only to carry the id into
                            // GetLatestProcessNameForID.
                            ProcessIdentity processIdentity = new ProcessIdentity();
                            processIdentity.Id = mappedIntegrationEvent.Action.ProcessId;

                            mappedIntegrationEvent.Action.ProcessName = processRepository.GetLatestProcessNameForID(processIdentity);
                        }

                        mappedIntegrationEvent.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        mappedIntegrationEvent.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) };

                        // The returned mapping carries its full data set, loaded by a second
                        // query.
                        mappedIntegrationEvent.Data = this.GetMappedIntegrationDataMappings(mappedIntegrationEvent.Identity);
                    }
                    else
                    {
                        // When no row exists, add-in 9CABF9D14886442488EC9359570F0034 gets null
                        // back and every other add-in gets the user error
                        // IntegrationEventNotExists. UpdateIntegrationEventMapping relies on this
                        // throw to report a removed event.
                        if (!(integrationEvent.IntegrationSiteIdentity.AddInId.Id == "9CABF9D14886442488EC9359570F0034"))
                        {
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationEventNotExists, null);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return mappedIntegrationEvent;
        }

        /// <summary>
        /// Gets the integration site using identity.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>Integration site</returns>
        public IntegrationSite GetIntegrationSite(IntegrationSiteIdentity integrationSite)
        {
            // Only the id is required for the main lookup. Name and AddInId are used just for the
            // fallback below.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.Id", integrationSite.Id);

            IntegrationSite integrationSiteElement = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = null;

                // The lookup uses UNIQUE_ID alone. Category plays no part, and the returned
                // CategoryId is copied from the argument rather than read from the row.
                sqlCommand = "SELECT ADD_IN,NAME,WEBSERVICE_URL,LOCATION,LAST_MODIFIED_DATE,LAST_MODIFIED_RESOURCE_ID,SETTINGS_XML FROM INTEGRATION_SITE WHERE UNIQUE_ID = @ID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        integrationSiteElement = new IntegrationSite();
                        integrationSiteElement.Identity = new IntegrationSiteIdentity();
                        integrationSiteElement.Identity.Id = integrationSite.Id;
                        integrationSiteElement.Identity.AddInId = new IntegrationAddInIdentity();
                        integrationSiteElement.Identity.AddInId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        integrationSiteElement.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The URL is trimmed on this path only; GetIntegrationSites and
                        // GetIntegrationSiteUsingNameAndAddIn return it as stored.
                        integrationSiteElement.WebServiceUrl = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        integrationSiteElement.Identity.Location = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        integrationSiteElement.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        integrationSiteElement.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5)) };
                        integrationSiteElement.Identity.CategoryId = integrationSite.CategoryId;

                        // Here Online is worked out only when the settings column is present.
                        if (reader.GetColumnValue(6) != null)
                        {
                            IntegrationSiteSettingCollection integrationSiteSettings = (IntegrationSiteSettingCollection)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(IntegrationSiteSettingCollection));
                            integrationSiteElement.IntegrationSiteSettings = integrationSiteSettings;
                            if (integrationSiteElement.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                            {
                                integrationSiteElement.Online = IsOnlineDeployment(integrationSiteElement.WebServiceUrl, integrationSiteElement.IntegrationSiteSettings);
                            }
                        }
                    }
                    else
                    {
                        // When the id is not found but a name and add-in id were supplied, the
                        // site is looked up by name, add-in and category. That lookup raises its
                        // own IntegrationSiteNotExists, with the site name in the message, when
                        // nothing matches. The throw below is therefore reached only when no
                        // fallback was tried.
                        if (!string.IsNullOrWhiteSpace(integrationSite.Name) && integrationSite.AddInId != null && !string.IsNullOrWhiteSpace(integrationSite.AddInId.Id))
                        {
                            integrationSiteElement = this.GetIntegrationSiteUsingNameAndAddIn(integrationSite);
                        }

                        if (integrationSiteElement == null)
                        {
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteNotExists, null);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSiteElement;
        }

        /// <summary>
        /// Gets the integration site details, using name and addin.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>IntegrationSite for the name and addin.</returns>
        public IntegrationSite GetIntegrationSiteUsingNameAndAddIn(IntegrationSiteIdentity integrationSite)
        {
            // Name and AddInId.Id are required; CategoryId may be empty and gets a default below.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.Name", integrationSite.Name);
            ArgumentValidator.ValidateForNotNull("integrationSite.AddInIdentity", integrationSite.AddInId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite.AddInId", integrationSite.AddInId.Id);

            IntegrationSite integrationSiteElement = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = null;

                sqlCommand = "SELECT UNIQUE_ID,NAME,WEBSERVICE_URL,LOCATION,LAST_MODIFIED_DATE,LAST_MODIFIED_RESOURCE_ID,SETTINGS_XML FROM INTEGRATION_SITE WHERE NAME = @NAME AND ADD_IN = @AddInID AND CATEGORY_ID = @Category";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, integrationSite.Name);
                dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.AddInId.Id));
                // An empty CategoryId becomes 201F370CA5164F76ADDD8EEEFF666AF7 and is written back
                // into the argument, so the caller's identity and the returned site both carry
                // that id afterwards.
                integrationSite.CategoryId = string.IsNullOrEmpty(integrationSite.CategoryId) ? "201F370CA5164F76ADDD8EEEFF666AF7" : integrationSite.CategoryId;
                dbAccessor.AddInParameter(dbCommand, "@Category", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.CategoryId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used; name, add-in and category together are expected
                    // to select one site.
                    if (reader.Read())
                    {
                        integrationSiteElement = new IntegrationSite();
                        integrationSiteElement.Identity = new IntegrationSiteIdentity();
                        integrationSiteElement.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        integrationSiteElement.Identity.AddInId = integrationSite.AddInId;
                        integrationSiteElement.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        integrationSiteElement.WebServiceUrl = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        integrationSiteElement.Identity.Location = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        integrationSiteElement.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        integrationSiteElement.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5)) };
                        // The category on the result is the one used in the query, which may be
                        // the default set above.
                        integrationSiteElement.Identity.CategoryId = integrationSite.CategoryId;

                        if (reader.GetColumnValue(6) != null)
                        {
                            IntegrationSiteSettingCollection integrationSiteSettings = (IntegrationSiteSettingCollection)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(IntegrationSiteSettingCollection));

                            integrationSiteElement.IntegrationSiteSettings = integrationSiteSettings;
                        }

                        // For add-in 31F6C9E4B1624B77983D8D3C136667E3, Online is computed whether
                        // or not the settings column was present.
                        if (integrationSiteElement.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                        {
                            integrationSiteElement.Online = IsOnlineDeployment(integrationSiteElement.WebServiceUrl, integrationSiteElement.IntegrationSiteSettings);
                        }
                    }
                    else
                    {
                        // The message text comes from the IntegrationSiteNotFound string with the
                        // site name filled in, but the error is raised under the code
                        // IntegrationSiteNotExists.
                        string siteName = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ErrorCode.IntegrationSiteNotFound), integrationSite.Name);
                        throw ExceptionHandler.CreateUserExceptionWithErrorMessage((ErrorCode)ErrorCode.IntegrationSiteNotExists, null, siteName);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSiteElement;
        }

        /// <summary>
        /// Gets the integration site id using location and addin id.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>IntegrationSite.</returns>
        public IntegrationSiteIdentity GetIntegrationSiteIdUsingLocation(IntegrationSiteIdentity integrationSite)
        {
            // Fills Id on the argument itself and returns the same object. When no row matches, Id
            // keeps its previous value, so a caller can detect the miss only by comparing Id with
            // what it held before.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSite);
            ArgumentValidator.ValidateForNotNull("AddIn", integrationSite.AddInId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AddIn Id", integrationSite.AddInId.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT UNIQUE_ID FROM INTEGRATION_SITE WHERE LOCATION = @Location AND ADD_IN = @AddInID ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.AddInId.Id));
                dbAccessor.AddInParameter(dbCommand, "@Location", DbType.String, integrationSite.Location);

                // There is no ORDER BY, so when several sites of one add-in share a location, the
                // first row the server returns decides the id.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        integrationSite.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSite;
        }

        /// <summary>
        /// Gets the integration site id using name and addin id.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>IntegrationSite.</returns>
        public IntegrationSiteIdentity GetIntegrationSiteIdUsingName(IntegrationSiteIdentity integrationSite)
        {
            // Works like the location lookup but matches by name: it fills Id on the argument and
            // returns it, and leaves Id as it was when nothing matches.
            // GetIntegrationAssociationsForEvents calls it.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSite);
            ArgumentValidator.ValidateForNotNull("AddIn", integrationSite.AddInId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AddIn Id", integrationSite.AddInId.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT UNIQUE_ID FROM INTEGRATION_SITE WHERE NAME = @Name AND ADD_IN = @AddInID ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, "@AddInID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.AddInId.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, integrationSite.Name);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // The first matching row's UNIQUE_ID overwrites whatever Id the argument
                        // carried.
                        integrationSite.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationSite;
        }

        /// <summary>
        /// Determines whether the site is in use.
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site.</param>
        /// <returns>true if the site is in use, false otherwise</returns>
        public bool IsSiteInUse(IntegrationSiteIdentity integrationSiteIdentity)
        {
            // A site counts as in use when any event mapping row points at it; reference rows and
            // settings are not considered.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSite Id", integrationSiteIdentity.Id);

            bool retVal = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT SITE_ID FROM INTEGRATION_EVENT_ACTION WHERE SITE_ID = @SiteID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@SiteID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSiteIdentity.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // One row is enough; the column value itself is not read.
                    if (reader.Read())
                    {
                        retVal = true;
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the crm virtual folder path.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>the CrmActivity</returns>
        public CrmActivity GetCrmVirtualFolderPath(string entity)
        {
            // The result object is always created, so callers get a CrmActivity even when no path
            // is found; its path is then the empty string.
            CrmActivity crmActivity = new CrmActivity();

            // This entity name is the fallback when the requested entity has no usable URL.
            const string CrmCustomEntity = "Custom";

            try
            {
                // The internal lookup trims the URL and returns an empty string for a missing row
                // or a NULL column. An entity with no URL therefore falls back to "Custom", and if
                // that has none either, VirtualFolderPath ends empty.
                crmActivity.VirtualFolderPath = this.GetCrmVirtualFolderPathInternal(entity);

                if (string.IsNullOrEmpty(crmActivity.VirtualFolderPath))
                {
                    crmActivity.VirtualFolderPath = this.GetCrmVirtualFolderPathInternal(CrmCustomEntity);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return crmActivity;
        }

        /// <summary>
        /// Gets the integration associations.
        /// </summary>
        /// <param name="siteName">The site Name.</param>
        /// <param name="integrationType">The integration type Name.</param>
        /// <returns>The integration association collection.</returns>
        public IntegrationAssociationCollection GetIntegrationAssociations(string siteName, IntegrationType integrationType)
        {
            // All helpers below add to the one collection created here, and the order of the calls
            // decides the order of the entries.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteName", siteName);
            IntegrationAssociationCollection integrationAssociations = new IntegrationAssociationCollection();

            try
            {
                // Get the task associations for a given integration site Name
                this.GetIntegrationAssociationsForProcesses(siteName, integrationType, integrationAssociations);

                // Get the form associations for a given integration site Name
                this.GetIntegrationAssociationsForForms(siteName, integrationType, integrationAssociations);

                // Get the event associations for a given integration site Name
                this.GetIntegrationAssociationsForEvents(siteName, integrationType, integrationAssociations);

                // Import connections collect from two sources: processes named by their import
                // sources here, and items referencing the connection further down.
                if (integrationType == IntegrationType.ImportConnection)
                {
                    this.GetIntegrationAssociationsForImportSources(siteName, integrationAssociations);
                }

                // Custom service groups list their member services through the custom activity
                // type repository.
                if (integrationType == IntegrationType.CustomServiceGroups)
                {
                    this.GetIntegrationAssociationsForCustomServiceGroups(siteName, integrationAssociations);
                }

                // For OAuth servers the direction is reversed: the result lists the integrations
                // that name this server in their references.
                if (integrationType == IntegrationType.OAuthServer)
                {
                    this.GetIntegrationAssociationsForOAuthServer(siteName, integrationAssociations);
                }

                if (integrationType == IntegrationType.WebService)
                {
                    // Get all the items that use the web service.
                    this.GetItemsUsedbyWebService(siteName, integrationAssociations);
                }

                if (integrationType == IntegrationType.ImportConnection)
                {
                    this.GetItemsUsedbyImportConnection(siteName, integrationAssociations);
                }

                // The Repository type was also handled by the events step above; this adds items
                // whose reference rows point at a site with this name.
                if (integrationType == IntegrationType.Repository)
                {
                    this.GetItemsUsedbyIntegrationSite(siteName, integrationType, integrationAssociations);
                }

                // MCP servers list items referencing a site of this name under the MCPServer
                // integration type.
                if (integrationType == IntegrationType.MCPServer)
                {
                    this.GetIntegrationAssociationsForMCPServer(siteName, integrationAssociations);
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return integrationAssociations;
        }

        /// <summary>
        /// Determines whether the integration reference is in use or not.
        /// </summary>
        /// <param name="integrationReference">The integration reference.</param>
        /// <returns>The bool status.</returns>
        public bool IsIntegrationReferenceInUse(IntegrationReference integrationReference)
        {
            // The match uses reference name and type across every integration, not one integration
            // id, so any integration holding such a reference makes this true.
            ArgumentValidator.ValidateForNotNull("integrationReference", integrationReference);
            bool retVal = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                // TOP 1 stops the server after the first match, since only existence matters.
                sqlCommand = @"SELECT TOP 1 INTEGRATION_ID FROM INTEGRATION_REFERENCE 
                        WHERE REFERENCE_NAME = @REFERENCE_NAME AND REFERENCE_TYPE = @REFERENCE_TYPE";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@REFERENCE_NAME", DbType.String, integrationReference.ReferenceName);
                dbAccessor.AddInParameter(dbCommand, "@REFERENCE_TYPE", DbType.Int16, integrationReference.ReferenceType);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Read returns false when no row exists, which gives the result directly.
                    retVal = reader.Read();
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the integration site for integration event.
        /// </summary>
        /// <param name="integrationEvent">The mapped integration event</param>
        /// <returns>The integration site</returns>
        public IntegrationSite GetIntegrationSiteForIntegrationEvent(IntegrationEventIdentity integrationEvent)
        {
            // The source id and runtime name must both be present, because the lookup matches on
            // both and on nothing else.
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);
            ArgumentValidator.ValidateForNotNull("integrationEvent.IntegrationEventSourceIdentity", integrationEvent.IntegrationEventSourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationEvent.IntegrationEventSourceIdentity.EventSourceId", integrationEvent.IntegrationEventSourceIdentity.EventSourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationEvent.RuntimeName", integrationEvent.RuntimeName);

            IntegrationSite integrationSiteElement = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // There is no site or add-in filter and no ORDER BY. When several sites map the
                // same source and runtime name, whichever row the server returns first decides the
                // site.
                string sqlCommand = "SELECT SITE_ID FROM INTEGRATION_EVENT_ACTION WHERE EVENT_SOURCE_ID = @EventSourceId AND EVENT_RUNTIME_NAME = @RuntimeName";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@EventSourceId", DbType.String, integrationEvent.IntegrationEventSourceIdentity.EventSourceId);
                dbAccessor.AddInParameter(dbCommand, "@RuntimeName", DbType.String, integrationEvent.RuntimeName);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        integrationSiteElement = new IntegrationSite();
                        integrationSiteElement.Identity = new IntegrationSiteIdentity();
                        integrationSiteElement.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                    else
                    {
                        // No mapping for this source and runtime name raises
                        // IntegrationSiteForIntegrationEventNotFound.
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteForIntegrationEventNotFound, null);
                    }
                }

                // The full site is loaded by id inside the same try, so a database failure in that
                // second lookup also becomes ConnectorDatabaseError.
                return this.GetIntegrationSite(integrationSiteElement.Identity);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// True when any SOURCE_CONTROL_ITEM row has Checkout status. It guards site deletion and
        /// repository or branch changes for add-in CF209CF8EFCB458491D3535AB640CE30.
        /// </summary>
        private bool IsGITIntegrationInUse()
        {
            bool retVal = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT ITEM_ID FROM SOURCE_CONTROL_ITEM WHERE STATUS = @Status";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The status value is the Checkout member of ItemVersionStatus, narrowed to short
                // before binding.
                dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int64, (short)ItemVersionStatus.Checkout);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        retVal = true;
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Lists the items whose reference rows point at the import connection with this name.
        /// There is no catch here; database errors are converted by the caller
        /// GetIntegrationAssociations.
        /// </summary>
        private void GetItemsUsedbyImportConnection(string connectionName, IntegrationAssociationCollection integrationAssociations)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            sqlCommand = @"SELECT IR.REFERENCE_ID, IR.REFERENCE_NAME, IR.REFERENCE_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN IMPORT_CONNECTION IC
                    ON IR.INTEGRATION_ID = IC.ID
                    WHERE IR.INTEGRATION_TYPE = @IMPORTSETTINGSTYPE AND IC.NAME = @CONNECTIONNAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@CONNECTIONNAME", DbType.String, connectionName);
            // The integration type filter keeps only reference rows written for import
            // connections, since INTEGRATION_ID alone could collide across owner tables.
            dbAccessor.AddInParameter(dbCommand, "@IMPORTSETTINGSTYPE", DbType.Int16, IntegrationType.ImportConnection);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    // Trailing spaces are removed from stored names, so "Invoice   " becomes
                    // "Invoice"; the id is kept as read.
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    // REFERENCE_TYPE is read as IntegrationReferenceType and mapped to an
                    // association type by Enums.GetIntegrationAssociationType.
                    integrationAssociation.AssociationType = Enums.GetIntegrationAssociationType((IntegrationReferenceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Same pattern as the import connection reader, joined to WEBSERVICE on WEBSERVICE_ID and
        /// filtered by web service name and the WebService integration type.
        /// </summary>
        private void GetItemsUsedbyWebService(string webserviceName, IntegrationAssociationCollection integrationAssociations)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            sqlCommand = @"SELECT IR.REFERENCE_ID, IR.REFERENCE_NAME, IR.REFERENCE_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN WEBSERVICE WS
                    ON IR.INTEGRATION_ID = WS.WEBSERVICE_ID
                    WHERE IR.INTEGRATION_TYPE = @WEBSERVICETYPE AND WS.NAME = @WEBSERVICENAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@WEBSERVICENAME", DbType.String, webserviceName);
            dbAccessor.AddInParameter(dbCommand, "@WEBSERVICETYPE", DbType.Int16, IntegrationType.WebService);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    integrationAssociation.AssociationType = Enums.GetIntegrationAssociationType((IntegrationReferenceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Same pattern joined to INTEGRATION_SITE; the caller passes the integration type, so it
        /// serves any type whose references are keyed by site id.
        /// </summary>
        private void GetItemsUsedbyIntegrationSite(string name, IntegrationType type, IntegrationAssociationCollection integrationAssociations)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            sqlCommand = @"SELECT IR.REFERENCE_ID, IR.REFERENCE_NAME, IR.REFERENCE_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN INTEGRATION_SITE IST
                    ON IR.INTEGRATION_ID = IST.UNIQUE_ID
                    WHERE IR.INTEGRATION_TYPE = @TYPE AND IST.NAME = @NAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, name);
            dbAccessor.AddInParameter(dbCommand, "@TYPE", DbType.Int16, type);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    integrationAssociation.AssociationType = Enums.GetIntegrationAssociationType((IntegrationReferenceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Returns the integrations that reference the named OAuth server: import connections, web
        /// services, AI providers and integration sites. For each it gives the integration's own
        /// id, name and type rather than the reference's.
        /// </summary>
        private void GetIntegrationAssociationsForOAuthServer(string siteName, IntegrationAssociationCollection integrationAssociations)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            // Each of the first three branches filters by its owner's integration type; the site
            // branch has no type filter, so any site holding such a reference appears. UNION drops
            // duplicate rows, and ORDER BY NAME sorts the combined result.
            sqlCommand = @"SELECT IR.INTEGRATION_ID, IC.NAME AS NAME, IR.INTEGRATION_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN IMPORT_CONNECTION IC
                    ON IR.INTEGRATION_ID = IC.ID
                    WHERE IR.INTEGRATION_TYPE = @ImportConnectionType AND IR.REFERENCE_NAME = @oAuthServerName AND IR.REFERENCE_TYPE = @OAuthServerType
                    UNION
                    SELECT IR.INTEGRATION_ID, WS.NAME AS NAME, IR.INTEGRATION_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN WEBSERVICE WS
                    ON IR.INTEGRATION_ID = WS.WEBSERVICE_ID
                    WHERE IR.INTEGRATION_TYPE = @WebServiceType AND IR.REFERENCE_NAME = @oAuthServerName AND IR.REFERENCE_TYPE = @OAuthServerType
                    UNION
                    SELECT IR.INTEGRATION_ID, AP.NAME AS NAME, IR.INTEGRATION_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN AI_PROVIDER AP
                    ON IR.INTEGRATION_ID = AP.UNIQUE_ID
                    WHERE IR.INTEGRATION_TYPE = @AIProviderType AND IR.REFERENCE_NAME = @oAuthServerName AND IR.REFERENCE_TYPE = @OAuthServerType
                    UNION
					SELECT IR.INTEGRATION_ID, IS1.NAME AS NAME, IR.INTEGRATION_TYPE
                    FROM INTEGRATION_REFERENCE IR
					INNER JOIN INTEGRATION_SITE IS1
                    ON IR.INTEGRATION_ID = IS1.UNIQUE_ID
                    WHERE IR.REFERENCE_NAME = @oAuthServerName AND IR.REFERENCE_TYPE = @OAuthServerType
                    ORDER BY NAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@OAuthServerName", DbType.String, siteName);
            dbAccessor.AddInParameter(dbCommand, "@OAuthServerType", DbType.Int16, IntegrationReferenceType.OAuthServer);
            dbAccessor.AddInParameter(dbCommand, "@ImportConnectionType", DbType.Int16, IntegrationType.ImportConnection);
            dbAccessor.AddInParameter(dbCommand, "@WebServiceType", DbType.Int16, IntegrationType.WebService);
            dbAccessor.AddInParameter(dbCommand, "@AIProviderType", DbType.Int16, IntegrationType.AIProvider);
            // Parameters are bound by name, and the query text decides which of them it reads.
            dbAccessor.AddInParameter(dbCommand, "@GITIntegration", DbType.Int16, IntegrationType.GITIntegration);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    // Column 2 here is INTEGRATION_TYPE, so it is read as IntegrationType, unlike
                    // the sibling readers, which read REFERENCE_TYPE as IntegrationReferenceType.
                    integrationAssociation.AssociationType = Enums.GetIntegrationAssociationType((IntegrationType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));

                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Same as the integration site reader but with the type fixed to MCPServer, so only
        /// references written under that type are listed.
        /// </summary>
        private void GetIntegrationAssociationsForMCPServer(string siteName, IntegrationAssociationCollection integrationAssociations)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            sqlCommand = @"SELECT IR.REFERENCE_ID, IR.REFERENCE_NAME, IR.REFERENCE_TYPE
                    FROM INTEGRATION_REFERENCE IR
                    INNER JOIN INTEGRATION_SITE IST
                    ON IR.INTEGRATION_ID = IST.UNIQUE_ID
                    WHERE IR.INTEGRATION_TYPE = @MCP_TYPE AND IST.NAME = @MCP_SERVER_NAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@MCP_SERVER_NAME", DbType.String, siteName);
            dbAccessor.AddInParameter(dbCommand, "@MCP_TYPE", DbType.Int16, IntegrationType.MCPServer);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    integrationAssociation.AssociationType = Enums.GetIntegrationAssociationType((IntegrationReferenceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Enums.GetProcessReferenceType turns the integration type into the REFERENCE_TYPE number
        /// that PROCESS_REFERENCE rows carry for it.
        /// </summary>
        private void GetIntegrationAssociationsForProcesses(string siteName, IntegrationType integrationType, IntegrationAssociationCollection integrationAssociations)
        {
            // Get the task associations for a given integration site Name
            short processReferenceType = (short)Enums.GetProcessReferenceType(integrationType);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            // The join also matches on version and keeps only each process's highest version, so a
            // process whose latest version no longer references the site is left out. DISTINCT
            // collapses repeated reference rows of one process.
            sqlCommand = @" SELECT DISTINCT PROCESS_REFERENCE.PROCESS_ID, BUSINESS_PROCESS.PROCESS_NAME, 
                         BUSINESS_PROCESS.PROCESS_TYPE FROM PROCESS_REFERENCE
                         INNER JOIN BUSINESS_PROCESS
                         ON BUSINESS_PROCESS.PROCESS_ID = PROCESS_REFERENCE.PROCESS_ID AND
                         BUSINESS_PROCESS.VERSION = PROCESS_REFERENCE.VERSION  
                         WHERE REFERENCE_NAME = @siteName 
                         AND REFERENCE_TYPE = @integrationType 
                         AND PROCESS_REFERENCE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = PROCESS_REFERENCE.PROCESS_ID)
                         ORDER BY BUSINESS_PROCESS.PROCESS_NAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@siteName", DbType.String, siteName);
            dbAccessor.AddInParameter(dbCommand, "@integrationType", DbType.Int16, processReferenceType);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();

                    ProcessType processType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                    // CustomService and MainProcess map to named association types; any other
                    // PROCESS_TYPE number is cast to IntegrationAssociationType by its value.
                    if (processType == ProcessType.CustomService)
                    {
                        integrationAssociation.AssociationType = IntegrationAssociationType.CustomService;
                    }
                    else if (processType == ProcessType.MainProcess)
                    {
                       integrationAssociation.AssociationType = IntegrationAssociationType.BusinessProcess;
                    }
                    else
                    {
                        integrationAssociation.AssociationType = (IntegrationAssociationType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }

                    // Processes are added with Add rather than AddUnique; this step runs first,
                    // into the freshly created collection.
                    integrationAssociations.Add(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Collects forms, then form templates, that reference the site name under the form
        /// reference type for this integration type.
        /// </summary>
        private void GetIntegrationAssociationsForForms(string siteName, IntegrationType integrationType, IntegrationAssociationCollection integrationAssociations)
        {
            // Get the form associations for a given integration site Name
            short formReferenceType = (short)Enums.GetFormReferenceType(integrationType);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // Form references use the column REF_TYPE rather than REFERENCE_TYPE, and only the
            // latest FORM version per form counts.
            string sqlCommand = "SELECT DISTINCT FORM_REFERENCE.FORM_ID, FORM.NAME FROM FORM_REFERENCE\r\n" +
                        "                        INNER JOIN FORM \r\n" +
                        "                        ON FORM.ID = FORM_REFERENCE.FORM_ID \r\n" +
                        "                        WHERE REFERENCE_NAME = @siteName AND REF_TYPE = @integrationType\r\n" +
                        "                        AND FORM_REFERENCE.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE FORM.ID = FORM_REFERENCE.FORM_ID)    \r\n" +
                        "                        ORDER BY NAME";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@siteName", DbType.String, siteName);
            dbAccessor.AddInParameter(dbCommand, "@integrationType", DbType.Int16, formReferenceType);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    integrationAssociation.AssociationType = IntegrationAssociationType.Form;

                    integrationAssociations.AddUnique(integrationAssociation);
                }
            }

            // A second accessor and query cover form templates, keyed by the same FORM_REFERENCE
            // rows and restricted to each template's latest version.
            dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            sqlCommand = " SELECT DISTINCT FORM_REFERENCE.FORM_ID, FORM_TEMPLATE.NAME FROM FORM_REFERENCE\r\n" +
                        "                        INNER JOIN FORM_TEMPLATE \r\n" +
                        "                        ON FORM_TEMPLATE.ID = FORM_REFERENCE.FORM_ID \r\n" +
                        "                        WHERE REFERENCE_NAME = @siteName AND REF_TYPE = @integrationType\r\n" +
                        "                        AND FORM_REFERENCE.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE FORM_TEMPLATE.ID = FORM_REFERENCE.FORM_ID)    \r\n" +
                        "                        ORDER BY NAME";

            dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
            dbAccessor.AddInParameter(dbCommand, "@siteName", DbType.String, siteName);
            dbAccessor.AddInParameter(dbCommand, "@integrationType", DbType.Int16, formReferenceType);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    integrationAssociation.AssociationType = IntegrationAssociationType.FormTemplate;

                    // Templates are added with Add, while forms above use AddUnique.
                    integrationAssociations.Add(integrationAssociation);
                }
            }
        }

        /// <summary>
        /// Only four integration types have event-based associations; for any other type this
        /// method adds nothing.
        /// </summary>
        private void GetIntegrationAssociationsForEvents(string siteName, IntegrationType integrationType, IntegrationAssociationCollection integrationAssociations)
        {
            IntegrationSiteIdentity integrationSite = new IntegrationSiteIdentity();
            integrationSite.Name = siteName;

            // Each of the four types maps to one fixed add-in id, and the site is then resolved by
            // name under that add-in.
            if (integrationType == IntegrationType.GenericListener || integrationType == IntegrationType.CrmListener || integrationType == IntegrationType.Repository || integrationType == IntegrationType.PubSubListener)
            {
                integrationSite.AddInId = new IntegrationAddInIdentity();

                if (integrationType == IntegrationType.CrmListener)
                {
                    integrationSite.AddInId.Id = "99D095FAAB2D4D29B6DC0FFB9A0D713F";
                }
                else if (integrationType == IntegrationType.GenericListener)
                {
                    integrationSite.AddInId.Id = "9CABF9D14886442488EC9359570F0034";
                }
                else if (integrationType == IntegrationType.Repository)
                {
                    integrationSite.AddInId.Id = "31F6C9E4B1624B77983D8D3C136667E3";
                }
                else if (integrationType == IntegrationType.PubSubListener)
                {
                    integrationSite.AddInId.Id = "A6A972607BA711E0A307CFED4824019B";
                }

                // GetIntegrationSiteIdUsingName fills Id when a site with this name exists under
                // the add-in. The query below depends on that id.
                integrationSite = this.GetIntegrationSiteIdUsingName(integrationSite);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Lists the process behind every event mapping of the site, at the process's
                // latest version; mappings without a process drop out of the inner join.
                string sqlCommand = @"	SELECT INTEGRATION_EVENT_ACTION.SPP_PROCESS_ID, BUSINESS_PROCESS.PROCESS_NAME ,
                        BUSINESS_PROCESS.PROCESS_TYPE
						FROM INTEGRATION_EVENT_ACTION INNER JOIN BUSINESS_PROCESS 
                        ON INTEGRATION_EVENT_ACTION.SPP_PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID 
                        WHERE SITE_ID = @integrationId AND 
						BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
						WHERE BUSINESS_PROCESS.PROCESS_ID = SPP_PROCESS_ID)    ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@integrationId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                        integrationAssociation.Identity = new IntegrationAssociationIdentity();
                        integrationAssociation.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        integrationAssociation.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        // The PROCESS_TYPE number is cast directly here, without the CustomService
                        // and MainProcess mapping used for process references.
                        integrationAssociation.AssociationType = (IntegrationAssociationType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        integrationAssociations.AddUnique(integrationAssociation);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the import connection by name and turns each import source's create-job process
        /// into an association, skipping sources without a process id.
        /// </summary>
        private void GetIntegrationAssociationsForImportSources(string siteName, IntegrationAssociationCollection integrationAssociations)
        {
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
            ImportConnectionIdentity impConnIdentity = new ImportConnectionIdentity();
            impConnIdentity.Name = siteName;
            ImportConnection impConn = serverRepository.GetImportConnection(impConnIdentity, false);

            foreach (ImportSource source in impConn.ImportSources)
            {
                if (source.DestinationMapping.CreateJobProcess != null && !string.IsNullOrEmpty(source.DestinationMapping.CreateJobProcess.Id))
                {
                    IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                    integrationAssociation.Identity = new IntegrationAssociationIdentity();
                    integrationAssociation.Identity.Id = source.DestinationMapping.CreateJobProcess.Id;
                    integrationAssociation.Identity.Name = source.DestinationMapping.CreateJobProcess.Name;

                    // Version is set to 0 on the source's own process identity before the summary
                    // lookup.
                    source.DestinationMapping.CreateJobProcess.Version = 0;
                    ProcessSummary processSummary = processRepository.GetProcessNameAndCategoryForIdAndVersion(source.DestinationMapping.CreateJobProcess);

                    // The summary's name replaces the name stored on the import source when the
                    // lookup finds the process; otherwise the stored name stays.
                    if (processSummary != null)
                    {
                        integrationAssociation.Identity.Name = processSummary.Identity.Name;
                    }

                    // A process type of -1 drops the source from the result; any other value
                    // becomes the association type by number.
                    short processType = processRepository.GetMapProcessType(source.DestinationMapping.CreateJobProcess.Id);
                    if (processType != -1)
                    {
                        integrationAssociation.AssociationType = (IntegrationAssociationType)(int)processType;
                        integrationAssociations.AddUnique(integrationAssociation);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the group by name, then adds each associated custom service as a CustomService
        /// association.
        /// </summary>
        private void GetIntegrationAssociationsForCustomServiceGroups(string siteName, IntegrationAssociationCollection integrationAssociations)
        {
            ICustomActivityTypeRepository customServiceRepository = RepositoryFactory.CreateCustomActivityTypeRepository();
            CustomServiceGroupIdentity customServiceGroupIdentity = new CustomServiceGroupIdentity();
            customServiceGroupIdentity.Name = siteName;

            CustomServiceGroup customServiceGroup = customServiceRepository.GetCustomServiceGroup(customServiceGroupIdentity);

            foreach (CustomServiceIdentity customService in customServiceRepository.GetCustomServicesGroupAssociations(customServiceGroup))
            {
                IntegrationAssociation integrationAssociation = new IntegrationAssociation();
                integrationAssociation.Identity = new IntegrationAssociationIdentity();
                integrationAssociation.Identity.Id = customService.Id;
                integrationAssociation.Identity.Name = customService.Name;
                integrationAssociation.AssociationType = IntegrationAssociationType.CustomService;
                integrationAssociations.AddUnique(integrationAssociation);
            }
        }

        /// <summary>
        /// Returns the trimmed URL of the first row for the entity, or an empty string when there
        /// is no row or the column is NULL.
        /// </summary>
        private string GetCrmVirtualFolderPathInternal(string entity)
        {
            string virtualFolderPath = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = "SELECT URL FROM CRM_ENTITY_URL WHERE ENTITYNAME = @Entity";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@Entity", DbType.String, entity);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            virtualFolderPath = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return virtualFolderPath;
        }

        /// <summary>
        /// Reads back the rows written by AddIntegrationDataMapping for one event, in whatever
        /// order the server returns them.
        /// </summary>
        private MappedIntegrationDataCollection GetMappedIntegrationDataMappings(MappedIntegrationEventIdentity mappedIntegrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("MappedIntegrationEvent", mappedIntegrationEvent);
            MappedIntegrationDataCollection mappedIntegrationData = new MappedIntegrationDataCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT DEST_MAPPING_DATA_ID, DEST_MAPPING_TYPE, SOURCE_DATA_DESIGNTIME_NAME, SOURCE_DATA_RUNTIME_NAME, SOURCE_DATA_LITERAL_VALUE FROM INTEGRATION_EVENT_ACTION_DATA
							WHERE EVENT_ACTION_ID = @EventActionId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@EventActionId", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        MappedIntegrationData mappedIntegration = new MappedIntegrationData();
                        mappedIntegration.MappingDataId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Data is created for every row, so a mapping whose name columns were NULL
                        // still has a non-null Data object.
                        mappedIntegration.Data = new IntegrationData();
                        mappedIntegration.MappingType = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (reader.GetColumnValue(2) != null)
                        {
                            mappedIntegration.Data.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        if (reader.GetColumnValue(3) != null)
                        {
                            mappedIntegration.Data.RuntimeName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        if (reader.GetColumnValue(4) != null)
                        {
                            // The literal comes back as the stored string; a value inserted as the
                            // double 2.5 reads back as the text "2.5".
                            mappedIntegration.LiteralValue = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        mappedIntegrationData.Add(mappedIntegration);
                    }
                }
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }

            return mappedIntegrationData;
        }

        /// <summary>
        /// determine if the given integration site is a type of online deployment
        /// </summary>
        /// <param name="webServiceUrl">the web service url</param>
        /// <param name="siteSettings">the site settings</param>
        /// <returns>whether it is a type of online deployment</returns>
        private bool IsOnlineDeployment(string webServiceUrl, IntegrationSiteSettingCollection siteSettings)
        {
            bool online = false;
            // The DeploymentType setting is found by name, ignoring case. With no such setting, an
            // empty web service URL means online and any URL means not. With the setting present,
            // only the number matching DeploymentType.SaaS means online; a value Convert.ToInt16
            // cannot parse throws instead.
            IntegrationSiteSetting integrationSiteSetting = siteSettings.Find(type => type.Name.Equals("DeploymentType", StringComparison.OrdinalIgnoreCase));

            if (integrationSiteSetting == null)
            {
                if (string.IsNullOrEmpty(webServiceUrl))
                {
                    online = true;
                }
            }
            else if (Convert.ToInt16(integrationSiteSetting.Value, CultureInfo.InvariantCulture) == (short)DeploymentType.SaaS)
            {
                online = true;
            }
            else
            {
                online = false;
            }

            return online;
        }
        #endregion

        #region IIntegrationRepository Members

        /// <summary>
        /// Update an Integration Event Mapping
        /// </summary>
        /// <param name="overwrite">flag to overwrite</param>
        /// <param name="mappedIntegrationEvent">The mapped integration event.</param>
        /// <returns>The integration event identity</returns>
        public MappedIntegrationEventIdentity UpdateIntegrationEventMapping(bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Updates one event mapping by UNIQUE_ID and replaces its data rows. With overwrite
            // false, the update applies only if the stored timestamp still matches the caller's
            // value.
            ArgumentValidator.ValidateForNotNull("mappedintegrationEvent", mappedIntegrationEvent);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string eventSource = string.Empty;

                // The statement changes action type, process, runtime name and the audit columns;
                // EVENT_SOURCE is added only in the case below.
                string sqlCommand = @"UPDATE INTEGRATION_EVENT_ACTION SET SPP_ACTION_TYPE = @SPPActionType, SPP_PROCESS_ID = @SPPProcessID, EVENT_RUNTIME_NAME = @EventRuntimeName, 
						LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResource ";

                string whereClause = "WHERE UNIQUE_ID = @UniqueID";

                // For add-ins 99D095FAAB2D4D29B6DC0FFB9A0D713F and
                // 6F6921D498FE4D80B67D39BDD547084E, an event named "Update" (any case) also
                // rewrites EVENT_SOURCE. Both branches add the same timestamp clause when
                // overwrite is false.
                if ((mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId.Id == "99D095FAAB2D4D29B6DC0FFB9A0D713F" ||
                         mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId.Id == "6F6921D498FE4D80B67D39BDD547084E") &&
                    mappedIntegrationEvent.Event.Name.Equals("Update", StringComparison.OrdinalIgnoreCase))
                {
                    sqlCommand += " ,EVENT_SOURCE = @EventSource ";
                    if (!overwrite)
                    {
                        // DATEADD with minus DATEPART(ms) drops the stored milliseconds, and
                        // RemoveMilliseconds does the same to the caller's value. A stored
                        // 10:15:30.457 and a caller value of 10:15:30.457 both become 10:15:30 and
                        // match; another writer's later save changes the second and the update
                        // hits no rows.
                        whereClause += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @ParamOriginalDateTimeModified";
                    }
                }
                else if (!overwrite)
                {
                    whereClause += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @ParamOriginalDateTimeModified";
                }

                // The WHERE clause is appended last, after any extra SET item.
                sqlCommand += whereClause;

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@SiteID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@EventSourceID", DbType.String, mappedIntegrationEvent.Event.Identity.IntegrationEventSourceIdentity.EventSourceId);
                dbAccessor.AddInParameter(dbCommand, "@EventRuntimeName", DbType.String, mappedIntegrationEvent.Event.Identity.RuntimeName);
                dbAccessor.AddInParameter(dbCommand, "@EventDesigntimeName", DbType.String, mappedIntegrationEvent.Event.Name);

                if (mappedIntegrationEvent.Event.EventSource != null)
                {
                    eventSource = XmlConverter.ConvertToXml(mappedIntegrationEvent.Event.EventSource);
                }

                dbAccessor.AddInParameter(dbCommand, "@SPPActionType", DbType.Int16, mappedIntegrationEvent.Action.ActionType);

                if (!string.IsNullOrEmpty(mappedIntegrationEvent.Action.ProcessId))
                {
                    dbAccessor.AddInParameter(dbCommand, "@SPPProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Action.ProcessId));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@SPPProcessID", DbType.Binary, System.DBNull.Value);
                }

                // The caller's timestamp is kept for the concurrency check before the object
                // receives the new one.
                DateTime originalLastModifiedDate = mappedIntegrationEvent.LastModifiedDate;
                mappedIntegrationEvent.LastModifiedDate = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, mappedIntegrationEvent.LastModifiedDate);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.LastModifiedResource.Id));
                dbAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(mappedIntegrationEvent.Identity.Id));

                if ((mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId.Id == "99D095FAAB2D4D29B6DC0FFB9A0D713F" ||
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity.AddInId.Id == "6F6921D498FE4D80B67D39BDD547084E") &&
                    mappedIntegrationEvent.Event.Name.Equals("Update", StringComparison.OrdinalIgnoreCase))
                {
                    // @EventSource is bound only in the case whose SQL names it; with a null
                    // EventSource it carries the empty string.
                    if (mappedIntegrationEvent.Event.EventSource != null && mappedIntegrationEvent.Event.EventSource.EventMiscData != null)
                    {
                        eventSource = XmlConverter.ConvertToXml(mappedIntegrationEvent.Event.EventSource);
                    }

                    dbAccessor.AddInParameter(dbCommand, "@EventSource", DbType.String, eventSource);
                    if (!overwrite)
                    {
                        dbAccessor.AddInParameter(
                            dbCommand,
                            "@ParamOriginalDateTimeModified",
                            DbType.DateTime,
                            DateHelper.RemoveMilliseconds(originalLastModifiedDate));
                    }
                }
                else if (!overwrite)
                {
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@ParamOriginalDateTimeModified",
                        DbType.DateTime,
                        DateHelper.RemoveMilliseconds(originalLastModifiedDate));
                }

                // No updated row means either the mapping is gone or the timestamp no longer
                // matches. GetIntegrationEventMapping throws IntegrationEventNotExists when no
                // mapping exists for the site, source and runtime name, except for one add-in. If
                // it returns, the failure is reported as
                // IntegrationSiteForIntegrationEventNotFound.
                if (dbAccessor.ExecuteNonQuery(dbCommand) <= 0)
                {
                    // check to see if the integration event exists/has been removed.
                    this.GetIntegrationEventMapping(mappedIntegrationEvent.Event.Identity);

                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteForIntegrationEventNotFound, null);
                }

                // Data rows are replaced wholesale: all existing rows are deleted, then the new
                // ones inserted, so a null Data leaves the mapping with no data rows.
                this.DeleteMappedIntegrationDataMappings(mappedIntegrationEvent.Identity);

                if (mappedIntegrationEvent.Data != null)
                {
                    foreach (MappedIntegrationData mappedIntegrationData in mappedIntegrationEvent.Data)
                    {
                        this.AddIntegrationDataMapping(mappedIntegrationEvent.Identity.Id, mappedIntegrationData);
                    }
                }
            }
            catch (DbException ex)
            {
                // A key violation during the data reinsert is reported as
                // ImportSiteMappingAlreadyExists, as in the add path.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ImportSiteMappingAlreadyExists, ex);
                }
                else
                {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
                }
            }

            return mappedIntegrationEvent.Identity;
        }

        /// <summary>
        /// Update an Integration Site
        /// </summary>
        /// <param name="overwrite">flag to overwrite</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>The integration site identity</returns>
        public IntegrationSiteIdentity UpdateIntegrationSite(bool overwrite, IntegrationSite integrationSite)
        {
            // Only the site and its Name are validated; Identity with AddInId and
            // LastModifiedResource must also be set because they are read below.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Name", integrationSite.Name);

            bool isOAuthServerModified = false;
            bool isRepositoryModified = false;

            try
            {
                // For add-in CF209CF8EFCB458491D3535AB640CE30, the incoming settings are compared
                // with the stored ones first. This can throw before anything is written, fixes the
                // BranchId value, and sets the two flags used after the update.
                if (integrationSite.Identity.AddInId.Id.Equals("CF209CF8EFCB458491D3535AB640CE30"))
                {
                    this.ValidateIfRepositoryAndBranchCanBeModified(integrationSite, out isRepositoryModified, out isOAuthServerModified);
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string siteSettings = string.Empty;
                string sqlCommand = string.Empty;

                // For add-in A8D90EC3527C4A67989C191E24AB429A, NAME stays unchanged, CATEGORY_ID
                // is rewritten and the row is matched by id and add-in. Every other add-in
                // rewrites NAME and requires the stored category to match.
                if (integrationSite.Identity.AddInId.Id.Equals("A8D90EC3527C4A67989C191E24AB429A"))
                {
                    sqlCommand = @"UPDATE INTEGRATION_SITE SET CATEGORY_ID = @CategoryID, LAST_MODIFIED_DATE = @LastModifiedDate,
                            LAST_MODIFIED_RESOURCE_ID = @LastModifiedResource, LOCATION = @Location, SETTINGS_XML = @Settings_XML,
						    WEBSERVICE_URL = @WebserviceURL WHERE UNIQUE_ID = @UniqueID AND ADD_IN = @AddInId";
                }
                else
                {
                    sqlCommand = @"UPDATE INTEGRATION_SITE SET NAME = @Name, WEBSERVICE_URL = @WebserviceURL, LOCATION = @Location,
						LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResource, SETTINGS_XML = @Settings_XML
						WHERE UNIQUE_ID = @UniqueID AND CATEGORY_ID = @CategoryID";
                }

                // The optimistic clause is appended to either statement shape, with the same
                // millisecond stripping as for event mappings.
                if (!overwrite)
                {
                    sqlCommand += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @ParamOriginalDateTimeModified";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                // Parameters for both statement shapes are bound, and the chosen SQL text decides
                // which are read; the name is trimmed as on insert.
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, integrationSite.Name.Trim());

                dbAccessor.AddInParameter(dbCommand, "@WebServiceURL", DbType.String, integrationSite.WebServiceUrl);
                dbAccessor.AddInParameter(dbCommand, "@Location", DbType.String, integrationSite.Identity.Location);
                // The caller's timestamp is kept for the comparison, and the object then gets the
                // new timestamp that is stored.
                DateTime originalLastModifiedDate = integrationSite.LastModifiedDate;
                integrationSite.LastModifiedDate = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, integrationSite.LastModifiedDate);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.LastModifiedResource.Id));
                dbAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.CategoryId));
                dbAccessor.AddInParameter(dbCommand, "@AddInId", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.AddInId.Id));
                // Null settings are replaced by an empty collection on the caller's object before
                // serialization, as on insert.
                if (integrationSite.IntegrationSiteSettings == null)
                {
                    integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
                }

                siteSettings = XmlConverter.ConvertToXml(integrationSite.IntegrationSiteSettings);
                dbAccessor.AddInParameter(dbCommand, "@Settings_XML", DbType.String, siteSettings);
                if (!overwrite)
                {
                    dbAccessor.AddInParameter(dbCommand, "@ParamOriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(originalLastModifiedDate));
                }

                // Zero rows means a missing site or a timestamp or category mismatch.
                // GetIntegrationSite raises IntegrationSiteNotExists itself when neither id nor
                // name finds the site; when it returns a site, the row exists and
                // IntegrationSiteNotModified is raised.
                if (dbAccessor.ExecuteNonQuery(dbCommand) <= 0)
                {
                    // check to see if the integration site exists/has been removed.
                    if (this.GetIntegrationSite(integrationSite.Identity) != null)
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteNotModified, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteNotExists, null);
                    }
                }

                // Only after a successful update are source control items cleared when repository
                // or branch changed, and tokens when the OAuth server changed.
                if (integrationSite.Identity.AddInId.Id.Equals("CF209CF8EFCB458491D3535AB640CE30"))
                {
                    this.RemoveSourceControlItemsAndResourceTokens(isRepositoryModified, isOAuthServerModified);
                }

                // Online here is the value on the caller's object, not recomputed. For add-in
                // 99D095FAAB2D4D29B6DC0FFB9A0D713F it causes all event mappings of the site to be
                // deleted.
                if (integrationSite.Identity.AddInId.Id.Equals("99D095FAAB2D4D29B6DC0FFB9A0D713F") && integrationSite.Online)
                {
                    this.DeleteIntegrationEvents(integrationSite.Identity);
                }

                // Reference rows for the site are removed after every successful update, whatever
                // the add-in.
                this.DeleteIntegrationReferences(integrationSite.Identity.Id);
            }
            catch (DbException ex)
            {
                // Duplicate keys on update use IntegrationSiteAlreadyExistsBckwdComp rather than
                // the code used on insert.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IntegrationSiteAlreadyExistsBckwdComp, ex);
                }
                else
                {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
                }
            }

            return integrationSite.Identity;
        }

        /// <summary>
        /// Updates the integration sites.
        /// </summary>
        /// <param name="integrationSites">The integration sites.</param>
        public void UpdateIntegrationSitesForUpgrade(IntegrationSiteInfoCollection integrationSites)
        {
            // Each site gets its own UPDATE, so a failure partway leaves the earlier sites
            // rewritten.
            ArgumentValidator.ValidateForNotNull("integrationSites", integrationSites);

            foreach (IntegrationSite integrationSiteInfo in integrationSites)
            {
                this.UpdateIntegrationSiteForUpgrade(integrationSiteInfo);
            }
        }

        /// <summary>
        /// Rewrites only SETTINGS_XML, keyed by UNIQUE_ID, without the timestamp check or audit
        /// columns.
        /// </summary>
        private void UpdateIntegrationSiteForUpgrade(IntegrationSite integrationSite)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string siteSettings = string.Empty;

                string sqlCommand = @"UPDATE INTEGRATION_SITE SET SETTINGS_XML = @Settings_XML WHERE UNIQUE_ID = @UniqueID ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(integrationSite.Identity.Id));

                // A null settings collection is stored as the XML of an empty collection.
                if (integrationSite.IntegrationSiteSettings == null)
                {
                    integrationSite.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
                }

                siteSettings = XmlConverter.ConvertToXml(integrationSite.IntegrationSiteSettings);
                dbAccessor.AddInParameter(dbCommand, "@Settings_XML", DbType.String, siteSettings);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Encrypts all site passwords using the new security key
        /// </summary>
        /// <param name="oldSecurityKey">The old security key.</param>
        /// <param name="newSecurityKey">The new security key.</param>
        public void EncryptIntegrationSitesPassword(string oldSecurityKey, string newSecurityKey)
        {
            // Reads the settings of every site outside one add-in, re-encrypts the protected
            // values with the new key, and writes back only the sites that changed.
            try
            {
                // Only the new key is required; the old key goes to PasswordEncryption.Decrypt as
                // given.
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);
                // The read goes through a repository created by RepositoryFactory, while the write
                // below goes through this instance.
                IntegrationSiteInfoCollection integrationSiteInfoCollection = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSitesForUpgrade();
                IntegrationSiteInfoCollection encryptedSiteCollection = this.EncryptSiteSettings(integrationSiteInfoCollection, oldSecurityKey, newSecurityKey);
                this.UpdateIntegrationSitesForUpgrade(encryptedSiteCollection);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.ConnectorDatabaseError, ex);
            }
        }

        /// <summary>
        /// Compares the incoming settings with the stored site. It throws when repository or branch
        /// would change while items are checked out, and reports which of the two groups changed.
        /// </summary>
        private void ValidateIfRepositoryAndBranchCanBeModified(IntegrationSite integrationSite, out bool isRepositorymodified, out bool isOAuthServerModified)
        {
            isRepositorymodified = false;
            // First throws InvalidOperationException when OauthServerId or Repository is missing
            // from the incoming settings; Branch is optional and counts as empty when absent.
            string updatedSiteOAuth = integrationSite.IntegrationSiteSettings.First(x => x.Name == "OauthServerId").Value;
            string updatedSiteRepository = integrationSite.IntegrationSiteSettings.First(x => x.Name == "Repository").Value;
            IntegrationSiteSetting updatedIntegrationSiteSettingBranch = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Branch");
            string updatedSiteBranch = updatedIntegrationSiteSettingBranch != null ? updatedIntegrationSiteSettingBranch.Value : string.Empty;

            // A missing BranchId entry is added to the incoming collection, so the value set below
            // is saved with the rest of the settings.
            IntegrationSiteSetting updatedIntegrationSiteSettingBranchId = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "BranchId");
            if (updatedIntegrationSiteSettingBranchId == null)
            {
                updatedIntegrationSiteSettingBranchId = new IntegrationSiteSetting();
                updatedIntegrationSiteSettingBranchId.Name = "BranchId";
                integrationSite.IntegrationSiteSettings.Add(updatedIntegrationSiteSettingBranchId);
            }

            // GetIntegrationSite raises IntegrationSiteNotExists when the stored site is gone; its
            // settings must also contain OauthServerId and Repository.
            IntegrationSite importIntegrationSite = this.GetIntegrationSite(integrationSite.Identity);
            string existingSiteOAuth = importIntegrationSite.IntegrationSiteSettings.First(x => x.Name == "OauthServerId").Value;
            string existingSiteRepository = importIntegrationSite.IntegrationSiteSettings.First(x => x.Name == "Repository").Value;
            IntegrationSiteSetting existingIntegrationSiteSettingBranch = importIntegrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Branch");
            string existingSiteBranch = existingIntegrationSiteSettingBranch != null ? existingIntegrationSiteSettingBranch.Value : string.Empty;
            IntegrationSiteSetting existingIntegrationSiteSettingBranchId = importIntegrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "BranchId");
            // The stored BranchId is copied into the incoming settings, so a caller cannot change
            // it directly; it becomes empty when the stored site has none.
            updatedIntegrationSiteSettingBranchId.Value = existingIntegrationSiteSettingBranchId != null ? existingIntegrationSiteSettingBranchId.Value : string.Empty;

            // The OAuth server id is compared exactly, including case, while repository and branch
            // below ignore case.
            isOAuthServerModified = updatedSiteOAuth != existingSiteOAuth ? true : false;

            // Stored "RepoA"/"main" against incoming "repoa"/"main" counts as unchanged; incoming
            // "repoa"/"dev" counts as a change.
            if (string.Compare(updatedSiteRepository, existingSiteRepository, StringComparison.OrdinalIgnoreCase) != 0 || string.Compare(updatedSiteBranch, existingSiteBranch, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // Any checked-out source control item blocks a repository or branch change before
                // anything is written.
                if (this.IsGITIntegrationInUse())
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.CannotModifyRepositoryOrBranchWhenGITInUse, null);
                }

                isRepositorymodified = true;
                // A changed repository or branch gets a new BranchId, replacing the value carried
                // over above.
                updatedIntegrationSiteSettingBranchId.Value = BinaryConverter.GenerateGuid();
            }
        }

        /// <summary>
        /// Rewrites five named encrypted settings per site. Each non-blank value is decrypted with
        /// the site id and the old key, then encrypted with the new key and a salt derived from the
        /// site id.
        /// </summary>
        private IntegrationSiteInfoCollection EncryptSiteSettings(IntegrationSiteInfoCollection integrationSiteInfoCollection, string oldSecurityKey, string newSecurityKey)
        {
            IntegrationSiteInfoCollection encryptedSites = new IntegrationSiteInfoCollection();

            foreach (IntegrationSite siteInfo in integrationSiteInfoCollection)
            {
                bool reencrypted = false;
                // The salt comes from the site id, so two sites holding the same value end up with
                // different stored text.
                string entityID = CryptoHelper.GetAesSaltValue(siteInfo.Identity.Id);

                // A missing setting or a blank value is skipped, and the same check is repeated
                // for each of the five names below.
                IntegrationSiteSetting settings = siteInfo.IntegrationSiteSettings.Find(x => (x.Name == "EncryptedPassword"));
                if (settings != null && !string.IsNullOrWhiteSpace(settings.Value))
                {
                    string decrypted = PasswordEncryption.Decrypt(settings.Value, siteInfo.Identity.Id, oldSecurityKey);
                    settings.Value = CryptoHelper.EncryptAsHexString(decrypted, newSecurityKey, entityID);
                    reencrypted = true;
                }

                settings = siteInfo.IntegrationSiteSettings.Find(x => (x.Name == "EncryptedStorageAccountAccessKey"));
                if (settings != null && !string.IsNullOrWhiteSpace(settings.Value))
                {
                    string decrypted = PasswordEncryption.Decrypt(settings.Value, siteInfo.Identity.Id, oldSecurityKey);
                    settings.Value = CryptoHelper.EncryptAsHexString(decrypted, newSecurityKey, entityID);
                    reencrypted = true;
                }

                settings = siteInfo.IntegrationSiteSettings.Find(x => (x.Name == "EncryptedRoboServerPassword"));
                if (settings != null && !string.IsNullOrWhiteSpace(settings.Value))
                {
                    string decrypted = PasswordEncryption.Decrypt(settings.Value, siteInfo.Identity.Id, oldSecurityKey);
                    settings.Value = CryptoHelper.EncryptAsHexString(decrypted, newSecurityKey, entityID);
                    reencrypted = true;
                }

                settings = siteInfo.IntegrationSiteSettings.Find(x => (x.Name == "EncryptedAPIKey"));
                if (settings != null && !string.IsNullOrWhiteSpace(settings.Value))
                {
                    string decrypted = PasswordEncryption.Decrypt(settings.Value, siteInfo.Identity.Id, oldSecurityKey);
                    settings.Value = CryptoHelper.EncryptAsHexString(decrypted, newSecurityKey, entityID);
                    reencrypted = true;
                }

                settings = siteInfo.IntegrationSiteSettings.Find(x => (x.Name == "EncryptedDocumentViewerPassword"));
                if (settings != null && !string.IsNullOrWhiteSpace(settings.Value))
                {
                    string decrypted = PasswordEncryption.Decrypt(settings.Value, siteInfo.Identity.Id, oldSecurityKey);
                    settings.Value = CryptoHelper.EncryptAsHexString(decrypted, newSecurityKey, entityID);
                    reencrypted = true;
                }

                // Only sites with at least one re-encrypted value are returned, so unchanged sites
                // are not written back.
                if (reencrypted)
                {
                    encryptedSites.Add(siteInfo);
                }
            }

            return encryptedSites;
        }
        #endregion
    }
}
