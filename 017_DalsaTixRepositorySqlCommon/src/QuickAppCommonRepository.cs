/*
 * Stores and reads quick app rows in a SQL Server database through DatabaseAccessor, building one
 * parameterized command per operation from MainDBConnectionString. Each save inserts a new
 * QUICK_APP row, so one app is a set of rows that share an ID and differ by VERSION. Most reads
 * and all three lock commands pick the highest VERSION with a correlated MAX subquery. Id strings
 * are turned into binary parameters and back with BinaryConverter, and design settings are kept as
 * XML. Most methods turn DbException into a system exception with ErrorCode.DbError, and some call
 * other repositories from RepositoryFactory for names and category lists.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Defines a class responsible for Interacting with QuickApp.
    /// </summary>
    public class QuickAppCommonRepository : BaseRepository, IQuickAppRepository
    {
        private const string GlobalCategoryId = "DF6F07856D1D47BBB68F35901162EAD1";

        #region Public Methods

        /// <summary>
        /// Saves the quick app.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="quickApp">The quick app.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "ok")]
        public QuickAppSummary SaveQuickApp(ResourceIdentity resourceIdentity, QuickApp quickApp)
        {
            // Always inserts a new QUICK_APP row and never updates one, so saving an ID and
            // VERSION pair that already exists ends in the primary key branch of the catch below.
            // The summary is filled in only after the insert succeeds.
            var quickAppSummary = new QuickAppSummary();

            // The argument checks sit inside the try, but their exceptions are not DbException, so
            // they pass through the catch unchanged.
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickApp Name", quickApp.Name);


                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var settingsXml = string.Empty;
                var sql = string.Empty;

                // Fifteen columns, each bound below by parameter name. Adding a column needs both
                // a VALUES placeholder and a matching AddInParameter call; the order of the calls
                // does not matter because the parameters are named.
                sql = @"INSERT INTO QUICK_APP(ID, NAME, VERSION, CATEGORY_ID, PROCESS_ID, SETTINGS_XML, WORK_QUEUE_QUERY_ID, JOB_QUEUE_QUERY_ID, LANDING_PAGE_ID, PACKAGE_ID, LAST_MODIFIED_BY, LAST_MODIFIED_DATE, LOCKED_BY, APP_TYPE, AI_PROVIDER_ID)
					                  VALUES(@ID, @Name, @Version, @CategoryId, @ProcessId, @SettingsXml, @WorkQueueQueryId, @JobQueryId, @LandingPageId, @PackageId, @LastModifiedBy, @LastModifiedDate, @LockedBy, @quickAppType, @AIProviderId)";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                // A category object with an empty Id is replaced by the user's last working
                // category from ResourceCommonRepository. The replacement is written back onto the
                // caller's quickApp, so the caller sees the category that was actually stored.
                if (quickApp.CategoryIdentity != null && string.IsNullOrEmpty(quickApp.CategoryIdentity.Id))
                {
                    var resourceRepo = new ResourceCommonRepository();
                    //Retreive User's last working category.
                    CategoryIdentity categoryIdentity = resourceRepo.GetWorkingCategory(resourceIdentity);
                    quickApp.CategoryIdentity = categoryIdentity;
                }
                
                // Ids arrive as strings and are stored as binary through BinaryConverter. Every id
                // column in this class uses the same conversion, and the readers reverse it with
                // ConvertByteToString.
                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, quickApp.Version);
                // The name is trimmed before it is stored, so ' Orders ' and 'Orders' are saved
                // alike. The readers trim again on the way out.
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, quickApp.Name.Trim());
                databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.CategoryIdentity.Id));
                // AssociatedProcess and its ProcessIdentity must be set. The process id is
                // required here, unlike the query, landing page and AI provider ids below, which
                // each have an empty-to-NULL branch.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.AssociatedProcess.ProcessIdentity.Id));
                
                // The whole DesignSettings object is serialized into SETTINGS_XML. The readers
                // deserialize it back as QuickAppDesignSettings, so that type has to round-trip
                // through XmlConverter in both directions.
                settingsXml = XmlConverter.ConvertToXml(quickApp.DesignSettings);
                databaseAccessor.AddInParameter(dbCommand, "@SettingsXml", DbType.String, settingsXml);

                // Optional id: a null or empty string is stored as NULL. The readers test these
                // columns with IsDBNull before converting them, so they come back as null rather
                // than as an empty id.
                if (!string.IsNullOrEmpty(quickApp.WorkQueueQueryId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@WorkQueueQueryId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.WorkQueueQueryId));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@WorkQueueQueryId", DbType.Binary, DBNull.Value);
                }

                // Same empty-to-NULL rule for the job query id.
                if (!string.IsNullOrEmpty(quickApp.JobQueryId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@JobQueryId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.JobQueryId));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@JobQueryId", DbType.Binary, DBNull.Value);
                }

                // Same empty-to-NULL rule for the landing page id.
                if (!string.IsNullOrEmpty(quickApp.LandingPageId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LandingPageId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.LandingPageId));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LandingPageId", DbType.Binary, DBNull.Value);
                }
              
                // PackageId has no empty check and is converted exactly as given.
                databaseAccessor.AddInParameter(dbCommand, "@PackageId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.PackageId));
                // The stored date is whatever the caller set on LastModified. PublishQuickApp
                // stamps it just before calling this method.
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, quickApp.LastModified);
                // LAST_MODIFIED_BY is always the saving resource, not quickApp.LastModifiedBy.
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // LockedBy itself must not be null; only its Id is tested. An empty Id stores
                // NULL, so the new row starts unlocked.
                if (!string.IsNullOrEmpty(quickApp.LockedBy.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.LockedBy.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                // AppType is bound as Int16, and the readers cast the stored integer back to
                // QuickAppType.
                databaseAccessor.AddInParameter(dbCommand, "@quickAppType", DbType.Int16, quickApp.AppType);

                // Unlike the other optional ids, the provider object itself may be null here as
                // well as its Id.
                if (quickApp.AIAgentProvider != null && !string.IsNullOrEmpty(quickApp.AIAgentProvider.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@AIProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickApp.AIAgentProvider.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@AIProviderId", DbType.Binary, DBNull.Value);
                }

                // LastModifiedBy is set before the insert, but the summary is returned only when
                // the insert succeeds.
                quickAppSummary.LastModifiedBy = resourceIdentity;
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Id, Name and Version echo the caller's values. Name is the untrimmed input,
                // while the stored column holds the trimmed one.
                quickAppSummary.Id.Id = quickApp.Id;
                quickAppSummary.Id.Name = quickApp.Name;
                quickAppSummary.Id.Version = quickApp.Version;
            }
            catch (DbException dbException)
            {
                // A unique constraint failure is reported as a name clash. It is tested before the
                // primary key case.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameConstraintViolated, dbException);
                }

                // A duplicate primary key gets an error code that depends on AppType. Any other
                // app type, and any other database error, falls through to DbError at the end.
                var isPrimaryKeyConstraintError = DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer);

                if (isPrimaryKeyConstraintError)
                {
                    if (quickApp.AppType == QuickAppType.ClassicQuickApp)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicatePrimaryKey, dbException);
                    }

                    if (quickApp.AppType == QuickAppType.QuickCapture)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateCaptureProcessPrimaryKey, dbException);
                    }

                    if (quickApp.AppType == QuickAppType.BPMMaxApp)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateQuickCasePrimaryKey, dbException);
                    }
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppSummary;
        }

        /// <summary>
        /// Locks the quick app.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void LockQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity)
        {
            // Takes the lock with one conditional UPDATE, so the test and the set happen in a
            // single statement. The WHERE accepts a row that is unlocked or already held by the
            // same resource, so a second lock call by the same user still succeeds.
            string sql = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The MAX subquery ties the lock to the newest version row only. Older version
                // rows keep whatever LOCKED_BY they already had.
                sql = @"UPDATE QUICK_APP 
                            SET LOCKED_BY = @ResourceId 
                        WHERE 
                            ID = @Id  
                            AND VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = @Id)
                            AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // ExecuteNonQuery returns how many rows the WHERE matched. Zero means another
                // resource holds the lock or no row has this Id, and both cases are raised as
                // QuickAppAlreadyLocked.
                int rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
                if (rowsAffected == 0)
                {
                    // This user exception is not a DbException, so it leaves through the catch
                    // below unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppAlreadyLocked, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Unlocks the quick app.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void UnlockQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity)
        {
            // Clears LOCKED_BY on the newest version only when the caller holds the lock or nobody
            // does. Unlocking an app that is already unlocked still matches one row and succeeds.
            string sql = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                sql = @"UPDATE QUICK_APP 
                            SET LOCKED_BY = NULL 
                        WHERE 
                            ID = @Id  
                            AND VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = @Id)
                            AND  (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // Zero rows means the lock belongs to another resource or the Id has no rows. Both
                // cases raise QuickAppCouldNotBeUnlocked.
                int rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppCouldNotBeUnlocked, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Forces the unlock quick app.
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void ForceUnlockQuickApp(QuickAppIdentity quickAppIdentity)
        {
            // Clears the lock on the newest version without checking who holds it. Validation runs
            // before the try, so a null argument is never turned into DbError.
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"UPDATE QUICK_APP SET LOCKED_BY = NULL 
							WHERE ID = @QuickAppID AND VERSION = 
							(SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = @QuickAppID)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@QuickAppID", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));

                // An UPDATE counts every row its WHERE matched, even when LOCKED_BY was already
                // NULL. Zero therefore means no row has this Id, and that is raised as a system
                // exception with ResourceAlreadyUnlocked.
                int rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ResourceAlreadyUnlocked, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Publishes the quick App.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="quickApp">The quick App.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void PublishQuickApp(ResourceIdentity resourceIdentity, QuickApp quickApp)
        {
            // Publishing is a save with a fresh timestamp. LastModified is set to local
            // DateTime.Now on the caller's object, and then SaveQuickApp inserts the row.
            // SaveQuickApp stores quickApp.Version unchanged, so the object must already carry the
            // version to publish. resourceIdentity is validated inside SaveQuickApp.
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);

            try
            {
                quickApp.LastModified = DateTime.Now;
                SaveQuickApp(resourceIdentity, quickApp);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Deletes the quick app.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="deleteAllVersions">if set to <c>true</c> [delete all versions].</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void DeleteQuickApp(QuickAppIdentity identity, bool deleteAllVersions)
        {
            // Deletes the app's access tokens first and its rows second, as two separate commands,
            // and then checks the row count. With deleteAllVersions every row with the Id is
            // removed; otherwise only the row whose VERSION equals identity.Version is removed.
            string sql = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                
                // When all versions are deleted, a new identity carrying only the Id is passed, so
                // the caller's Version takes no part in the token delete.
                DeleteAccessTokens(deleteAllVersions ? new QuickAppIdentity { Id = identity.Id } : identity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                sql = @"DELETE FROM QUICK_APP 
                           WHERE ID = @Id ";

                // The version condition is added to the SQL and its parameter is bound under the
                // same flag, so the two must change together.
                if (!deleteAllVersions)
                {
                    sql += " AND VERSION = @Version";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                if (!deleteAllVersions)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, identity.Version);
                }

                // Zero rows means nothing matched the Id, or the Id and version. It is raised as
                // QuickAppCouldNotBeDeleted, and by then the token delete above has already run.
                int rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppCouldNotBeDeleted, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Removes ACCESS_TOKEN rows owned by the app and does not check the row count, so an app
        /// with no tokens is not an error. It has no DbException handler of its own;
        /// DeleteQuickApp, its caller here, converts the failure.
        /// </summary>
        private void DeleteAccessTokens(QuickAppIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);
            
            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            string sql = string.Empty;
            // Version 0 removes tokens for every version. Any other value removes tokens for that
            // version only. For example, 2.0 removes the tokens of 2.0.
            if (identity.Version == 0)
            {
                // No VERSION condition, so tokens of every version of the owner are removed.
                sql = @"DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @QuickAppId";
            }
            else
            {
                sql = @"DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @QuickAppId AND VERSION = @Version";
            }

            var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(dbCommand, "@QuickAppId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
            // @Version is bound under the same condition that added it to the SQL above.
            if (identity.Version != 0)
            {
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, identity.Version);
            }

            databaseAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Gets the quick apps.
        /// </summary>
        /// <param name="quickAppFilter">The quick app filter.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public QuickAppSummaryCollection GetQuickApps(QuickAppFilter quickAppFilter, ResourceIdentity resourceIdentity)
        {
            // Builds one SELECT from a fixed base plus appended conditions, binds the parameters,
            // and maps each row to a QuickAppSummary by column position. The result is ordered by
            // name and holds one entry per app, at its highest version.
            var quickAppSummaryCollection = new QuickAppSummaryCollection();
            string categoryId = string.Empty;
            string searchText = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppFilter", quickAppFilter);
                // The filter's CategoryIdentity object is required even when only search text is
                // used, although its Id may be empty.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", quickAppFilter.CategoryIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The process and landing page joins match every version of the linked process or
                // form. The WHERE keeps only their newest version, and the IS NULL branches keep
                // apps that have no process or landing page. Because of this, an app is not
                // repeated once per process or form version.
                var sql = @"SELECT QA.ID, QA.NAME, QA.VERSION, QA.LAST_MODIFIED_BY, LAST_MODIFIED_RESOURCE.RESOURCE_NAME, QA.LAST_MODIFIED_DATE, 
                                      QA.LOCKED_BY, LOCKED_BY_RESOURCE.RESOURCE_NAME,
                                      BP.CNJ_FORM_ID, BP.CNJ_FORM_NAME, QA.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION,  
                                      QA.WORK_QUEUE_QUERY_ID, QA.JOB_QUEUE_QUERY_ID, QA.LANDING_PAGE_ID, LANDING_PAGE.NAME, QA.PACKAGE_ID, QA.SETTINGS_XML, QA.APP_TYPE, QA.AI_PROVIDER_ID
                                     FROM QUICK_APP QA
                                        LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = QA.PROCESS_ID
                                        LEFT OUTER JOIN FORM LANDING_PAGE ON LANDING_PAGE.ID = QA.LANDING_PAGE_ID
                                        LEFT OUTER JOIN AW_RESOURCE LOCKED_BY_RESOURCE ON LOCKED_BY_RESOURCE.RESOURCE_ID = QA.LOCKED_BY
                                        LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = QA.LAST_MODIFIED_BY
                                     WHERE 
                                        QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) 
                                        AND 
                                            (
                                             BP.VERSION IS NULL OR
                                             BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                             ) 
                                             AND 
                                            (LANDING_PAGE.VERSION IS NULL OR 
                                             LANDING_PAGE.VERSION = (SELECT MAX(FORM.VERSION) FROM FORM WHERE ID = LANDING_PAGE.ID))";

                // With neither a category nor search text, the user's last working category is
                // used. This block and the next one test opposite states of the category Id, so at
                // most one of them adds a category condition. Search text alone adds none and
                // searches every category.
                if (string.IsNullOrEmpty(quickAppFilter.CategoryIdentity.Id) && string.IsNullOrEmpty(quickAppFilter.SearchText))
                {
                    var resourceRepo = new ResourceCommonRepository();
                    //Retreive User's last working category.
                    CategoryIdentity categoryIdentity = resourceRepo.GetWorkingCategory(resourceIdentity);
                    categoryId = categoryIdentity.Id;

                    //We only want to apply the filter when the category identity is not the GlobalCategoryId.
                    if (categoryIdentity.Id != GlobalCategoryId)
                    {
                        sql += " AND QA.CATEGORY_ID = @CategoryId ";
                    }
                    else //Show all the processes in the user's categories
                    {
                        // The accessible categories are placed in the SQL text as a literal list
                        // of binary values built by
                        // GetCommaSeparatedCategoryIdsWhichUserHasAccess, not as parameters.
                        sql += " AND QA.CATEGORY_ID IN ( " + GetCommaSeparatedCategoryIdsWhichUserHasAccess(resourceIdentity) + " )";
                    }

                    
                }

                if (!string.IsNullOrEmpty(quickAppFilter.CategoryIdentity.Id))
                {
                    // categoryId remembers the chosen category, so @CategoryId is bound further
                    // down only when it is not the global one.
                    categoryId = quickAppFilter.CategoryIdentity.Id;
                    //We only want to apply the filter when the category identity is not the GlobalCategoryId.
                    if (quickAppFilter.CategoryIdentity.Id != GlobalCategoryId)
                    {
                        sql += " AND QA.CATEGORY_ID = @CategoryId ";
                    }
                    else //Show all the processes in the user's categories
                    {
                        sql += " AND QA.CATEGORY_ID IN ( " + GetCommaSeparatedCategoryIdsWhichUserHasAccess(resourceIdentity) + " )";
                    }

                }

                // Either access flag limits the list to apps for which the resource, or a group it
                // is a member of, holds an access token of a requested type. The token must be on
                // the same version as the listed row.
                if (quickAppFilter.ApplyMaintenanceAccess || quickAppFilter.ApplyCreationAccess)
                {
                    // resourceIdentity is already known to be non-null, so only an empty Id skips
                    // the access condition.
                    if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        sql += @" AND QA.ID IN (Select ACCESS.OWNER_ID from ACCESS_TOKEN ACCESS where ACCESS.VERSION = QA.VERSION " +
                                   " AND ACCESS.ACCESS_TYPE IN (@MaintenanceAccessType, @CreationAccessType) AND (ACCESS.RESOURCE_ID = @ResourceID OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) " +
                                   " )";
                    }
                }

                // Search text is matched as a substring because the parameter is wrapped in %
                // signs below. For example, 'voice' matches 'Invoices'.
                if (!string.IsNullOrEmpty(quickAppFilter.SearchText))
                {
                    searchText = quickAppFilter.SearchText;
                    sql += " AND QA.NAME LIKE @SearchText ";
                }

                // Status is decided by version number. Saved keeps apps whose newest version is 1
                // or more, and any other status keeps versions below 1. For example, 0.3 passes
                // the second test and 1.0 passes the first.
                if (quickAppFilter.UseStatus)
                {
                    //Only unpublished(Development)
                    if (quickAppFilter.Status == (short)QuickAppStatus.Saved)
                    {
                        sql += " AND QA.VERSION >= 1 ";
                    }
                    else
                    {
                        sql += " AND QA.VERSION < 1 ";
                    }
                }

                // (QuickAppType)(-1) means any type, and every other value adds an APP_TYPE
                // condition. @quickAppType is bound further down either way, and a bound parameter
                // that the text does not use does not change the result.
                if (quickAppFilter.AppType != (QuickAppType)(-1))
                {
                    sql += @" AND QA.APP_TYPE = @quickAppType ";
                }

                // ORDER BY has to be the last clause, so every condition must be appended before
                // this line.
                sql = sql + " ORDER BY QA.NAME ASC";
                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                // An access type that the filter does not ask for is NULL, which IN never matches.
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // With only ApplyCreationAccess set, the list becomes (NULL, CreationAccess) and
                // only creation tokens qualify. With both flags set, both types qualify.
                databaseAccessor.AddInParameter(dbCommand, "@MaintenanceAccessType", DbType.Int16, quickAppFilter.ApplyMaintenanceAccess ? (object)(short)AccessType.MaintenanceAccess : DBNull.Value);
                databaseAccessor.AddInParameter(dbCommand, "@CreationAccessType", DbType.Int16, quickAppFilter.ApplyCreationAccess ? (object)(short)AccessType.CreationAccess : DBNull.Value);

                // Skipped for the global category because that path uses the literal id list
                // instead of @CategoryId.
                if (categoryId != GlobalCategoryId)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                }

                if (!string.IsNullOrEmpty(quickAppFilter.SearchText))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + searchText + "%");
                }

                databaseAccessor.AddInParameter(dbCommand, "@quickAppType", DbType.Int16, quickAppFilter.AppType);
                // Columns are read by position, so the numbers below must follow the SELECT list.
                // The order is 0 ID, 1 NAME, 2 VERSION, 3 and 4 modifier id and name, 5 date, 6
                // and 7 locker id and name, 8 and 9 create-new-job form, 10 to 12 process, 13 and
                // 14 query ids, 15 and 16 landing page, 17 package, 18 settings XML, 19 APP_TYPE
                // and 20 AI provider.
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var quickAppSummary = new QuickAppSummary();
                        quickAppSummary.LastModifiedBy = new ResourceIdentity();
                        quickAppSummary.Id = new QuickAppIdentity();

                        quickAppSummary.Id.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppSummary.Id.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickAppSummary.Id.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // LAST_MODIFIED_BY is cast without a null test, so every row is expected
                        // to carry it; SaveQuickApp always writes it.
                        quickAppSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(3));
                        quickAppSummary.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        quickAppSummary.LastModified = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        quickAppSummary.CNJForm = null;

                        // The create-new-job form columns come from the process join, so they are
                        // NULL for an app with no process, and then CNJForm stays null. The link
                        // is the form name plus '.form', so 'Intake' gives 'Intake.form'.
                        if (!dataReader.IsDBNull(8))
                        {
                            quickAppSummary.CNJForm = new FormIdentity();
                            quickAppSummary.CNJForm.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(8));
                            quickAppSummary.CNJForm.Name = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                            quickAppSummary.CNJFormLink = quickAppSummary.CNJForm.Name + ".form";
                        }

                        ResourceIdentity lockedBy = null;

                        // An unlocked app gets a null LockedBy. A lock whose resource no longer
                        // has an AW_RESOURCE row still shows as locked and takes the localized
                        // SomeoneElse string as its name.
                        if (!dataReader.IsDBNull(6))
                        {
                            lockedBy = new ResourceIdentity();
                            lockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(6));

                            if (!dataReader.IsDBNull(7))
                            {
                                lockedBy.Name = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                lockedBy.Name = Strings.GetString(StringName.SomeoneElse);
                            }
                        }

                        quickAppSummary.LockedBy = lockedBy;

                        // The process name and version are filled only when the process join found
                        // a row; otherwise only the id is set.
                        if (!dataReader.IsDBNull(10))
                        {
                            quickAppSummary.ProcessIdentity = new ProcessIdentity();
                            quickAppSummary.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(10));

                            if (!dataReader.IsDBNull(11))
                            {
                                quickAppSummary.ProcessIdentity.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                                quickAppSummary.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                            }
                        }

                        if (!dataReader.IsDBNull(13))
                        {
                            quickAppSummary.WorkQueueQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(13));
                        }

                        if (!dataReader.IsDBNull(14))
                        {
                            quickAppSummary.JobQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(14));
                        }

                        if (!dataReader.IsDBNull(15))
                        {
                            quickAppSummary.LandingPage = new FormIdentity();
                            quickAppSummary.LandingPage.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(15));
                            quickAppSummary.LandingPage.Name = Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim();
                            quickAppSummary.LandingPageLink = quickAppSummary.LandingPage.Name + ".form";
                        }

                        quickAppSummary.PackageId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(17));

                        // The whole settings XML is deserialized for each row, and only
                        // Description and Image are copied from it.
                        var settingsXml = XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture), typeof(QuickAppDesignSettings));
                        var quickAppDesignSetting = (QuickAppDesignSettings)settingsXml;
                        quickAppSummary.Description = quickAppDesignSetting.Description;
                        quickAppSummary.Image = quickAppDesignSetting.Image;
                        // APP_TYPE is read as an integer and cast to QuickAppType with no range
                        // check, so a stored number outside the enum gives an unnamed enum value.
                        quickAppSummary.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(20))
                        {
                            quickAppSummary.AIAgentProvider = new AIProviderIdentity();
                            quickAppSummary.AIAgentProvider.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(20));
                        }

                        quickAppSummaryCollection.Add(quickAppSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppSummaryCollection;
        }

        /// <summary>
        /// Gets the quick app identity collection.
        /// </summary>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public QuickAppIdentityCollection GetQuickAppIdentityCollection(CategoryIdentity categoryIdentity)
        {
            // Lists the newest version of each app in one category. The list is sorted only by
            // APP_TYPE, so the order among apps of the same type is left to the database.
            var quickAppIdentityCollection = new QuickAppIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT QA.ID, QA.NAME, QA.VERSION, QA.APP_TYPE FROM QUICK_APP  QA WHERE CATEGORY_ID = @CategoryId AND 
                                        QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) ORDER BY QA.APP_TYPE ASC ";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var quickAppIdentity = new QuickAppIdentity();
                        quickAppIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickAppIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        quickAppIdentity.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        quickAppIdentityCollection.Add(quickAppIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppIdentityCollection;
        }

        /// <summary>
        /// Determines whether [is quick app name in use by another quick app] [the specified quick app identity].
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public bool DoesQuickAppExist(QuickAppIdentity quickAppIdentity)
        {
            // Answers whether a different app already uses this name. Rows with the same ID are
            // excluded, and a match in any version counts. For example, if app A is named
            // 'Orders', a check for app B named 'Orders' returns true and a check for A itself
            // returns false. The name is compared as given, without trimming.
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sql = @" Select ID, NAME
							    FROM QUICK_APP
							    WHERE NAME = @Name AND ID <> @Id";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, quickAppIdentity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row matters, and the using block disposes the reader when the
                    // return leaves it.
                    if (dataReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return false;
        }

        /// <summary>
        /// Determines whether [has quick app been saved] [the specified quick app identity].
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public bool HasQuickAppBeenSaved(QuickAppIdentity quickAppIdentity)
        {
            // True only when a row exists for this exact ID and VERSION pair. For example, asking
            // for 2.0 when only 1.0 is stored returns false.
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sql = @" Select ID
							    FROM QUICK_APP
							    WHERE ID = @Id AND VERSION = @Version";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, quickAppIdentity.Version);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return false;
        }

        /// <summary>
        /// Gets the quick app.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickApp GetQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity)
        {
            // Loads one version of an app: the version in identity.Version when it is above zero,
            // otherwise the newest. Because of the INNER JOIN to CATEGORY, an app whose category
            // row is missing raises QuickAppDoesNotExist, the same as a missing Id.
            var quickApp = new QuickApp();

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT QA.PROCESS_ID, QA.SETTINGS_XML, QA.WORK_QUEUE_QUERY_ID, QA.JOB_QUEUE_QUERY_ID, QA.LANDING_PAGE_ID,
                                      QA.LOCKED_BY, QA.LAST_MODIFIED_BY, QA.LAST_MODIFIED_DATE, QA.NAME, QA.VERSION, 
                                      CATEGORY.CATEGORY_ID, CATEGORY.Name, QA.PACKAGE_ID, QA.APP_TYPE, QA.AI_PROVIDER_ID
                               FROM QUICK_APP AS QA
                               INNER JOIN CATEGORY ON QA.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                               WHERE ID = @Id AND ";

                // The version clause and its parameter are chosen by the same test, so a Version
                // of 0 or less selects the newest row.
                if (identity.Version > 0)
                {
                    sql += " QA.VERSION = @Version ";
                }
                else
                {
                    sql += " QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) ";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                if (identity.Version > 0)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, identity.Version);
                }

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Columns are read by position in SELECT order: 0 process id, 1 settings XML,
                    // 2 to 4 query and landing page ids, 5 locker, 6 and 7 modifier and date, 8
                    // name, 9 version, 10 and 11 category, 12 package, 13 APP_TYPE and 14 AI
                    // provider. ProcessIdentity gets only its Id; its name and version are not
                    // loaded.
                    if (dataReader.Read())
                    {
                        var processIdentity = new ProcessIdentity();
                        processIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickApp.ProcessIdentity = processIdentity;

                        // A null settings column leaves a default QuickAppDesignSettings, so
                        // DesignSettings is never null on return.
                        QuickAppDesignSettings qaDesignSettings = new QuickAppDesignSettings();
                        if (dataReader.GetColumnValue(1) != null)
                        {
                            qaDesignSettings = (QuickAppDesignSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(QuickAppDesignSettings));
                        }

                        // The resource name of each access token is overwritten from the resource
                        // repository, one lookup per token, so a renamed resource shows its
                        // current name.
                        var _IResourceRepository = RepositoryFactory.CreateResourceRepository();
                        if (qaDesignSettings.ResourceAccessTokens != null)
                        {
                            qaDesignSettings.ResourceAccessTokens.ForEach(action =>
                            {
                                action.ResourceIdentity.Name = _IResourceRepository.GetResourceName(action.ResourceIdentity);
                            });
                        }
                        quickApp.DesignSettings = qaDesignSettings;

                        if (!dataReader.IsDBNull(2))
                        {
                            quickApp.WorkQueueQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(2));
                        }
                        else
                        {
                            quickApp.WorkQueueQueryId = null;
                        }

                        if (!dataReader.IsDBNull(3))
                        {
                            quickApp.JobQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(3));
                        }
                        else
                        {
                            quickApp.JobQueryId = null;
                        }

                        if (!dataReader.IsDBNull(4))
                        {
                            quickApp.LandingPageId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(4));
                        }
                        else
                        {
                            quickApp.LandingPageId = null;
                        }

                        //Locked By can be null.
                        ResourceIdentity lockedBy = new ResourceIdentity();
                        // Unlike the summary readers, LockedBy is never null here. An unlocked app
                        // gets a ResourceIdentity with no Id, which matches the IsNullOrEmpty test
                        // SaveQuickApp applies on a later save.
                        if (!dataReader.IsDBNull(5))
                        {
                            lockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(5));
                        }
                        quickApp.LockedBy = lockedBy;
                        quickApp.LastModifiedBy = new ResourceIdentity();
                        quickApp.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(6));

                        quickApp.LastModified = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // The Id is copied from the argument, while Version is the stored value. A
                        // request for version 0 therefore comes back with the actual newest
                        // version number.
                        quickApp.Id = identity.Id;
                        quickApp.Name = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        quickApp.Version = Convert.ToDouble(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        quickApp.CategoryIdentity = new CategoryIdentity();
                        quickApp.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(10));
                        quickApp.CategoryIdentity.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        quickApp.PackageId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(12));
                        quickApp.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(14))
                        {
                            quickApp.AIAgentProvider = new AIProviderIdentity();
                            quickApp.AIAgentProvider.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(14));
                        }                                               
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickApp;
        }
        
        /// <summary>
        /// Gets the quick app identity.
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickAppIdentity GetQuickAppIdentity(QuickAppIdentity quickAppIdentity)
        {
            // Uses the same version rules and category join as GetQuickApp, but returns only the
            // ID, name, version and type.
            var quickAppIdentityRetrieved = new QuickAppIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppIdentity Id", quickAppIdentity.Id);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT QA.ID, QA.NAME, QA.VERSION, QA.APP_TYPE
                               FROM QUICK_APP AS QA
                               INNER JOIN CATEGORY ON QA.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                               WHERE ID = @Id AND ";

                if (quickAppIdentity.Version > 0)
                {
                    sql += " QA.VERSION = @Version ";
                }
                else
                {
                    sql += " QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) ";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));
                if (quickAppIdentity.Version > 0)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, quickAppIdentity.Version);
                }

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        quickAppIdentityRetrieved.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppIdentityRetrieved.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickAppIdentityRetrieved.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        quickAppIdentityRetrieved.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppIdentityRetrieved;
        }

        /// <summary>
        /// Gets the quick app summary.
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickAppSummary GetQuickAppSummary(QuickAppIdentity quickAppIdentity)
        {
            // Reads the newest version of one app with the same joins and column positions as
            // GetQuickApps, so the two mappings must change together. A missing Id raises
            // QuickAppDoesNotExist.
            var quickAppSummary = new QuickAppSummary();

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppIdentity Id", quickAppIdentity.Id);
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                var sql = @"SELECT QA.ID, QA.NAME, QA.VERSION, QA.LAST_MODIFIED_BY, LAST_MODIFIED_RESOURCE.RESOURCE_NAME, QA.LAST_MODIFIED_DATE, 
                                      QA.LOCKED_BY, LOCKED_BY_RESOURCE.RESOURCE_NAME,
                                      BP.CNJ_FORM_ID, BP.CNJ_FORM_NAME, QA.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION,  
                                      QA.WORK_QUEUE_QUERY_ID, QA.JOB_QUEUE_QUERY_ID, QA.LANDING_PAGE_ID, LANDING_PAGE.NAME, QA.PACKAGE_ID, QA.SETTINGS_XML, QA.APP_TYPE, QA.AI_PROVIDER_ID
                                     FROM QUICK_APP QA
                                        LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = QA.PROCESS_ID
                                        LEFT OUTER JOIN FORM LANDING_PAGE ON LANDING_PAGE.ID = QA.LANDING_PAGE_ID
                                        LEFT OUTER JOIN AW_RESOURCE LOCKED_BY_RESOURCE ON LOCKED_BY_RESOURCE.RESOURCE_ID = QA.LOCKED_BY
                                        LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = QA.LAST_MODIFIED_BY
                                     WHERE 
                                        QA.ID = @Id AND
                                        QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) 
                                        AND 
                                            (
                                             BP.VERSION IS NULL OR
                                             BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                             ) 
                                             AND 
                                            (LANDING_PAGE.VERSION IS NULL OR 
                                             LANDING_PAGE.VERSION = (SELECT MAX(FORM.VERSION) FROM FORM WHERE ID = LANDING_PAGE.ID))";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        quickAppSummary.LastModifiedBy = new ResourceIdentity();
                        quickAppSummary.Id = new QuickAppIdentity();
                        quickAppSummary.Id.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppSummary.Id.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickAppSummary.Id.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        quickAppSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(3));
                        quickAppSummary.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        quickAppSummary.LastModified = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        quickAppSummary.CNJForm = null;

                        if (!dataReader.IsDBNull(8))
                        {
                            quickAppSummary.CNJForm = new FormIdentity();
                            quickAppSummary.CNJForm.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(8));
                            quickAppSummary.CNJForm.Name = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                            quickAppSummary.CNJFormLink = quickAppSummary.CNJForm.Name + ".form";
                        }

                        ResourceIdentity lockedBy = null;

                        if (!dataReader.IsDBNull(6))
                        {
                            lockedBy = new ResourceIdentity();
                            lockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(6));

                            if (!dataReader.IsDBNull(7))
                            {
                                lockedBy.Name = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                lockedBy.Name = Strings.GetString(StringName.SomeoneElse);
                            }
                        }

                        quickAppSummary.LockedBy = lockedBy;

                        if (!dataReader.IsDBNull(10))
                        {
                            quickAppSummary.ProcessIdentity = new ProcessIdentity();
                            quickAppSummary.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(10));

                            if (!dataReader.IsDBNull(11))
                            {
                                quickAppSummary.ProcessIdentity.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                                quickAppSummary.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                            }
                        }

                        if (!dataReader.IsDBNull(13))
                        {
                            quickAppSummary.WorkQueueQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(13));
                        }

                        if (!dataReader.IsDBNull(14))
                        {
                            quickAppSummary.JobQueryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(14));
                        }

                        if (!dataReader.IsDBNull(15))
                        {
                            quickAppSummary.LandingPage = new FormIdentity();
                            quickAppSummary.LandingPage.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(15));
                            quickAppSummary.LandingPage.Name = Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim();
                            quickAppSummary.LandingPageLink = quickAppSummary.LandingPage.Name + ".form";
                        }

                        quickAppSummary.PackageId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(17));

                        var settingsXml = XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture), typeof(QuickAppDesignSettings));
                        var quickAppDesignSetting = (QuickAppDesignSettings)settingsXml;
                        quickAppSummary.Description = quickAppDesignSetting.Description;
                        quickAppSummary.Image = quickAppDesignSetting.Image;
                        quickAppSummary.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(20))
                        {
                            quickAppSummary.AIAgentProvider = new AIProviderIdentity();
                            quickAppSummary.AIAgentProvider.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(20));
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppSummary;
        }

        /// <summary>
        /// Gets the quick app max version.
        /// </summary>
        /// <param name="quickAppId">The quick app id.</param>
        /// <param name="nextMajorVersion">if set to <c>true</c> [next major version].</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public double GetQuickAppMaxVersion(string quickAppId, bool nextMajorVersion)
        {
            // Returns the version that should follow the newest stored one, not the stored
            // maximum. MAX(VERSION) is loaded into a temporary QuickApp and advanced by
            // IncrementVersion, using nextMajorVersion.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppId", quickAppId);
            double maxVersion = 0;
            string sql = string.Empty;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = null;

                sql = "SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = @Id";

                dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // MAX over no rows returns a single NULL row, and this test leaves maxVersion
                    // at 0, so an unknown Id is counted up from 0.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        maxVersion = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // The increment rule lives in QuickApp.IncrementVersion, so version numbering here
                // follows the model.
                var qa = new QuickApp();
                qa.Version = maxVersion;
                qa.IncrementVersion(nextMajorVersion);
                maxVersion = qa.Version;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return maxVersion;
        }

        /// <summary>
        /// Gets the associated artefacts.
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <param name="fetchArtefactNames">if set to <c>true</c> [fetch artefact names].</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickAppAssociations GetAssociatedArtefacts(QuickAppIdentity quickAppIdentity, bool fetchArtefactNames)
        {
            // Collects what the newest version of an app refers to: process, forms, queries, work
            // type, category, settings, classification group, AI provider and app type. It then
            // adds the activity form nodes of the process. With fetchArtefactNames set, it also
            // looks up display names and HasStates through other repositories.
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateForNotNull("quickAppIdentity Id", quickAppIdentity.Id);
            var artefacts = new QuickAppAssociations();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sql = @"SELECT QA.ID, QA.VERSION, QA.NAME, QA.LAST_MODIFIED_BY, QA.LOCKED_BY,
                                       BP.CNJ_FORM_ID, BP.CNJ_FORM_NAME, QA.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION,  
                                       QA.WORK_QUEUE_QUERY_ID, QA.JOB_QUEUE_QUERY_ID, QA.LANDING_PAGE_ID, BP.DEFINITION_ID, QA.CATEGORY_ID, QA.SETTINGS_XML, BP.SETTINGS_XML, QA.AI_PROVIDER_ID, QA.APP_TYPE
                                FROM QUICK_APP QA
                                       LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = QA.PROCESS_ID
                                WHERE  QA.ID = @Id AND
                                       QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) AND
                                       (
                                            BP.VERSION IS NULL OR
                                            BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                       )";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each assignment overwrites the previous one, so the last row read wins. An
                    // Id with no row is not an error here; artefacts simply keeps its defaults.
                    while (dataReader.Read())
                    {
                        artefacts.ApplicationName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(5))
                        {
                            artefacts.CreateNewJobFormIdentity = new FormIdentity();
                            artefacts.CreateNewJobFormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(5));
                            artefacts.CreateNewJobFormIdentity.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(7))
                        {
                            artefacts.ProcessIdentity = new ProcessIdentity();
                            artefacts.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(7));

                            if (!dataReader.IsDBNull(8))
                            {
                                artefacts.ProcessIdentity.Name = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                                artefacts.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // When the process has no BUSINESS_PROCESS row, the id is reset to
                                // empty, which makes GetTakeActivityFormsNodeDetails skip the
                                // activity lookup.
                                artefacts.ProcessIdentity.Id = string.Empty;
                            }
                        }

                        if (!dataReader.IsDBNull(10))
                        {
                            artefacts.WorkQueueQuery = new QueryIdentity();
                            artefacts.WorkQueueQuery.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(10));
                        }

                        if (!dataReader.IsDBNull(11))
                        {
                            artefacts.JobQuery = new QueryIdentity();
                            artefacts.JobQuery.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(11));
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            artefacts.LandingPageFormIdentity = new FormIdentity();
                            artefacts.LandingPageFormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(12));
                        }

                        // BP.DEFINITION_ID becomes the work type identity.
                        if (!dataReader.IsDBNull(13))
                        {
                            artefacts.WorkType = new WorkQueueDefinitionIdentity();
                            artefacts.WorkType.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(13));
                        }

                        if (!dataReader.IsDBNull(14))
                        {
                            artefacts.CategoryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(14));
                        }

                        // A null settings column leaves a default QuickAppDesignSettings.
                        artefacts.QuickAppDesignSettings = new QuickAppDesignSettings();
                        if (dataReader.GetColumnValue(15) != null)
                        {
                            string quickAppdesignSettings = Convert.ToString(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                            artefacts.QuickAppDesignSettings = (QuickAppDesignSettings)XmlConverter.ConvertFromXml(quickAppdesignSettings, typeof(QuickAppDesignSettings));
                        }

                        // From the process settings XML only the classification group is used, and
                        // only when both the capture settings and the group are present.
                        if (!dataReader.IsDBNull(16))
                        {
                            var businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture), typeof(BusinessProcessSettings));
                            if (businessProcessSettings.CaptureProcessSettings != null && businessProcessSettings.CaptureProcessSettings.ClassificationGroup != null)
                            {
                                artefacts.ClassificationGroupIdentity = businessProcessSettings.CaptureProcessSettings.ClassificationGroup;
                            }
                        }

                        if (!dataReader.IsDBNull(17))
                        {
                            artefacts.AIAgentProvider = new AIProviderIdentity();
                            artefacts.AIAgentProvider.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(17));
                        }

                        artefacts.QuickAppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                    }
                }

                //Populate all the activity form steps to artefacts.
                artefacts.Nodes = GetTakeActivityFormsNodeDetails(artefacts, databaseAccessor);

                // Name lookups run only when requested, because each one calls another repository.
                if (fetchArtefactNames)
                {
                    // HasStates is set only in this branch, from the count of the process state
                    // summary, so it keeps its default when names are not fetched.
                    var stateIdentities = RepositoryFactory.CreateProcessRepository().GetProcessStatesSummary(artefacts.ProcessIdentity);

                    if (stateIdentities != null && stateIdentities.Count > 0)
                    {
                        artefacts.HasStates = true;
                    }
                    else
                    {
                        artefacts.HasStates = false;
                    }

                    var IQueryRepository = RepositoryFactory.CreateQueryRepository();

                    // A query that no longer exists gets the SomeoneElse placeholder as its name
                    // instead of failing the whole call.
                    if (artefacts.WorkQueueQuery != null && !string.IsNullOrEmpty(artefacts.WorkQueueQuery.Id))
                    {
                        try
                        {
                            artefacts.WorkQueueQuery.Name = IQueryRepository.GetQueryName(artefacts.WorkQueueQuery.Id);
                        }
                        catch (UserException e)
                        {
                            //Query is deleted. Need to catch this exception in order to gracefully handle the delete validation.
                            if (e.ErrorCode == ErrorCode.QueryDoesNotExist)
                            {
                                artefacts.WorkQueueQuery.Name = Strings.GetString(StringName.SomeoneElse);
                            }
                        }
                    }

                    if (artefacts.JobQuery != null && !string.IsNullOrEmpty(artefacts.JobQuery.Id))
                    {
                        try
                        {
                            artefacts.JobQuery.Name = IQueryRepository.GetQueryName(artefacts.JobQuery.Id);
                        }
                        catch (UserException e)
                        {
                            //Query is deleted. Need to catch this exception in order to gracefully handle the delete validation.
                            if (e.ErrorCode == ErrorCode.QueryDoesNotExist)
                            {
                                artefacts.JobQuery.Name = Strings.GetString(StringName.SomeoneElse);
                            }
                        }
                    }

                    if (artefacts.WorkType != null && !string.IsNullOrEmpty(artefacts.WorkType.Id))
                    {
                        var IWorkQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                        // The work type identity is replaced by the one the work queue definition
                        // repository returns.
                        artefacts.WorkType = IWorkQueueDefinitionRepository.GetWorkQueueDefinitionNameForId(artefacts.WorkType);
                    }

                    if (artefacts.LandingPageFormIdentity != null && !string.IsNullOrEmpty(artefacts.LandingPageFormIdentity.Id))
                    {
                        var IFormRepository = RepositoryFactory.CreateFormRepository();
                        artefacts.LandingPageFormIdentity.Name = IFormRepository.GetFormName(artefacts.LandingPageFormIdentity.Id);

                        // An empty form name is replaced with the same placeholder string.
                        if (string.IsNullOrEmpty(artefacts.LandingPageFormIdentity.Name))
                        {
                            artefacts.LandingPageFormIdentity.Name = Strings.GetString(StringName.SomeoneElse);
                        }
                    }

                    if (artefacts.AIAgentProvider != null && !string.IsNullOrEmpty(artefacts.AIAgentProvider.Id))
                    {
                        var generativeAI = RepositoryFactory.CreateAIRepository();
                        try
                        {
                            artefacts.AIAgentProvider.Name = generativeAI.GetAIProviderName(artefacts.AIAgentProvider, true);
                        }
                        catch (UserException e)
                        {
                            // A missing AI provider gets the placeholder name, and any other user
                            // error is rethrown.
                            if (e.ErrorCode == ErrorCode.AIProviderNotFound)
                            {
                                artefacts.AIAgentProvider.Name = Strings.GetString(StringName.SomeoneElse);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return artefacts;
        }

        /// <summary>
        /// Get the category id of the given quick app id.
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException"></exception>
        public string GetCategoryId(string quickAppId)
        {
            // Returns the category of the newest version. QuickAppDoesNotExist is raised when the
            // Id has no rows, and that user exception passes the DbException catch unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppId", quickAppId);
            string categoryId = null;

            try
            {
                string sql = string.Empty;
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                sql = @"SELECT CATEGORY_ID 
                        FROM QUICK_APP AS QA
                        WHERE ID = @Id AND QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        categoryId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return categoryId;
        }

        /// <summary>
        /// Given a quick App Id find the package Id related to it
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException"></exception>
        public string GetPackageId(string quickAppId)
        {
            // Same lookup as GetCategoryId, but for the PACKAGE_ID of the newest version.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppId", quickAppId);
            string packageId = null;

            try
            {
                string sql = string.Empty;
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                sql = @"SELECT PACKAGE_ID 
                        FROM QUICK_APP AS QA
                        WHERE ID = @Id AND QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        packageId = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return packageId;
        }

        /// <summary>
        /// Checks to see if the given name is in use by another quick app.
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <param name="quickAppName"></param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException"></exception>
        public void CheckIsNameInUseByAnotherQuickApp(string quickAppId, string quickAppName)
        {
            // Throws instead of returning a result when a row of another app has the trimmed name.
            // An empty quickAppId compares against every app. For example, with quickAppId empty
            // and 'Orders' stored anywhere, the call throws; with the id of the app that owns
            // 'Orders', it does not.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppName", quickAppName);

            try
            {
                string sql = string.Empty;
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = null;
                sql = @"SELECT NAME 
                        FROM QUICK_APP 
                        WHERE NAME = @Name ";

                // The id condition and its parameter are added under the same test, so they must
                // change together.
                if (!string.IsNullOrEmpty(quickAppId))
                {
                    sql += " AND ID != @Id ";
                }

                dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, quickAppName.Trim());
                if (!string.IsNullOrEmpty(quickAppId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));
                }

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() == true)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppCanNotHaveSameNameAsProcess, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Determines whether the quick app is locked by [quick app identifier].
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public ResourceIdentity IsQuickAppLocked(QuickAppIdentity quickAppIdentity)
        {
            // Returns the locker of the newest version with only its Id filled. It returns null
            // when that row is unlocked or when no row has the Id, so the result alone does not
            // tell those two cases apart.
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

            ResourceIdentity resource = null;
            try
            {
                string sql = string.Empty;
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                sql = @"SELECT LOCKED_BY FROM QUICK_APP WHERE ID = @QuickAppId AND VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = @QuickAppId)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@QuickAppId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        resource = new ResourceIdentity();
                        resource.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return resource;
        }

        /// <summary>
        /// Determines whether the artefact is in quick workflow solution [artefact identifier].
        /// </summary>
        /// <param name="artefactType">Type of the artefact.</param>
        /// <param name="artefactId">The artefact id.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickAppIdentity IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType artefactType, string artefactId)
        {
            // Finds an app whose newest version uses the artefact. For Process, the artefact id is
            // matched against PROCESS_ID; for any other type, it is matched against the
            // DEFINITION_ID of the newest process version. Only ID, name and type are filled, and
            // Version is not read.
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);

            QuickAppIdentity quickAppIdentity = null;
            try
            {
                string sql = string.Empty;
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                if (artefactType == QuickWorkflowSolutionArtefactType.Process)
                {
                    sql = @"SELECT QA.ID, QA.NAME, QA.APP_TYPE
                            FROM QUICK_APP AS QA 
                            WHERE PROCESS_ID = @Id
                            AND QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID)";
                }
                else
                {
                    sql = @"SELECT QA.ID, QA.NAME, QA.APP_TYPE
                            FROM QUICK_APP QA
                            LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = QA.PROCESS_ID
                            WHERE QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) AND
                            (
                                BP.VERSION IS NULL OR
                                BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                            ) 
                            AND BP.DEFINITION_ID = @Id";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(artefactId));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Each row replaces the previous result, so with several matches the last row
                    // read is returned, and with none the result is null.
                    while (dataReader.Read())
                    {
                        quickAppIdentity = new QuickAppIdentity();
                        quickAppIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickAppIdentity.AppType = (QuickAppType)Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppIdentity;
        }

        /// <summary>
        /// Gets the comma separated category ids which user has access.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public string GetCommaSeparatedCategoryIdsWhichUserHasAccess(ResourceIdentity resourceIdentity)
        {
            // Builds the body of a SQL IN list from the categories that RetrieveCategoriesForUser
            // returns for the resource, called with true and an empty CategoryFilter. Each id
            // becomes a binary literal by prefixing 0x, and the entries are joined with ' , '. For
            // example, ids AB12 and CD34 give '0xAB12 , 0xCD34'.
            var categoryRepository = RepositoryFactory.CreateCategoryRepository();
            var filter = new CategoryFilter();
            var categories = categoryRepository.RetrieveCategoriesForUser(resourceIdentity, true, filter);
            var ids = new StringBuilder();

            if (categories != null && categories.Count > 0)
            {
                int i = 0;
                foreach (var category in categories)
                {
                    ids.Append("0x" + category.Identity.Id);
                    i++;
                    // The separator goes after every entry except the last, counted with i against
                    // categories.Count.
                    if (i < categories.Count)
                    {
                        ids.Append(" , ");
                    }
                }
            }

            var inClause = ids.ToString();
            // With no categories the list would be empty, and 'IN ( )' does not parse in SQL
            // Server, so a quoted blank takes its place to keep the statement valid.
            if (string.IsNullOrWhiteSpace(inClause))
            {
                inClause = "' '";
            }

            return inClause;
        }

        /// <summary>
        /// Gets the QuickApp Design Settings for a version
        /// </summary>
        /// <param name="identity">The quick app identity</param>
        /// <returns>The Quick App design settings for a version</returns>
        public QuickAppDesignSettings GetQuickAppDesignSettings(QuickAppIdentity identity)
        {
            // Reads only SETTINGS_XML, with the same version rules and category join as
            // GetQuickApp. A found row always returns a settings object, a default one when the
            // column is null, and no row raises QuickAppDoesNotExist.
            QuickAppDesignSettings settings = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT QA.SETTINGS_XML
                               FROM QUICK_APP AS QA
                               INNER JOIN CATEGORY ON QA.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                               WHERE ID = @Id AND ";

                if (identity.Version > 0)
                {
                    sql += " QA.VERSION = @Version ";
                }
                else
                {
                    sql += " QA.VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID = QA.ID) ";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                if (identity.Version > 0)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, identity.Version);
                }

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        settings = new QuickAppDesignSettings();
                        if (dataReader.GetColumnValue(0) != null)
                        {
                            settings = (QuickAppDesignSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(QuickAppDesignSettings));                            
                        }                        
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QuickAppDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return settings;
        }

        /// <summary>
        /// Gets the take activity forms node details.
        /// </summary>
        /// <param name="associatedData">The associated data.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <returns></returns>
        private ActivityNodeCollection GetTakeActivityFormsNodeDetails(QuickAppAssociations associatedData, DatabaseAccessor databaseAccessor)
        {
            // Reads the ACTIVITY rows of the process version held in associatedData and returns a
            // node for each one that names a file. As a side effect it refills
            // associatedData.TakeActivityForms with distinct form names. It reuses the caller's
            // DatabaseAccessor and needs ProcessIdentity.Version to have been filled by the
            // artefact query.
            var activityNodeCollection = new ActivityNodeCollection();
            associatedData.TakeActivityForms = new FormIdentityCollection();

            // A missing or blank process id, including one cleared because its process row was
            // missing, returns an empty collection and leaves an empty form list.
            if (associatedData.ProcessIdentity != null && !string.IsNullOrWhiteSpace(associatedData.ProcessIdentity.Id))
            {
                string sql = @"SELECT NODE_ID, ASSOCIATED_FILE FROM ACTIVITY WHERE PROCESS_ID=@ProcessId AND VERSION=@Version";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedData.ProcessIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, associatedData.ProcessIdentity.Version);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // A NULL file name converts to an empty string and is skipped by the test
                        // below.
                        string formName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrWhiteSpace(formName))
                        {
                            var node = new ActivityNode();
                            node.Identity.Id = Convert.ToInt16((dataReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                            node.AssociatedFile = formName;
                            // Every activity with a file becomes a node, even when its form is
                            // left out of TakeActivityForms below.
                            activityNodeCollection.Add(node);

                            // Replace removes every '.form' in the name, not only a trailing one,
                            // so 'Review.form' becomes 'Review'.
                            formName = formName.Replace(".form", string.Empty);

                            //we are minimizing to the distinct by name not id
                            if (!(associatedData.CreateNewJobFormIdentity != null && formName.Equals(associatedData.CreateNewJobFormIdentity.Name, StringComparison.OrdinalIgnoreCase)) && associatedData.TakeActivityForms.Find(f => f.Name.Equals(formName, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                // Names are compared ignoring case, and the create-new-job form is
                                // left out. For example, 'Review.form' and 'review.form' on two
                                // activities give one entry.
                                var formIdentity = new FormIdentity() { Name = formName };

                                try
                                {
                                    // Only a form identity with a non-empty Id is added. A
                                    // CouldNotLoadObjectNotFound error from the check or the Add
                                    // is swallowed so that the form is skipped; any other error is
                                    // rethrown.
                                    if (!string.IsNullOrEmpty(formIdentity.Id))
                                    {
                                        associatedData.TakeActivityForms.Add(formIdentity);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    var errorCode = ExceptionHandler.GetErrorCode(ex);
                                    if (errorCode != ErrorCode.CouldNotLoadObjectNotFound)
                                    {
                                        throw;
                                    }
                                    //we just catch it here cause we don't care to take to an activity here

                                }
                            }
                        }
                    }
                }
            }

            return activityNodeCollection;
        }

        /// <summary>
        /// Searches the items.
        /// </summary>
        /// <param name="searchItemFilter">The search item filter.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public QuickAppSearchItemResultCollection SearchItems(QuickAppSearchItemsFilter searchItemFilter)
        {
            // Runs up to two searches into one result list: quick app rows for the classic,
            // capture and BPMMax types, capture solution rows for CaptureSolutionApp, and both for
            // Unknown. A null filter counts as Unknown, and each search treats it as having no
            // name or lock condition.
            var searchItemResults = new QuickAppSearchItemResultCollection();

            try
            {
                var quickAppType = QuickAppType.Unknown;

                if (searchItemFilter != null)
                {
                    quickAppType = searchItemFilter.ItemType;
                }

                if (quickAppType == QuickAppType.Unknown || quickAppType == QuickAppType.ClassicQuickApp || quickAppType == QuickAppType.QuickCapture || quickAppType == QuickAppType.BPMMaxApp)
                {
                    SearchQuickApps(searchItemFilter, searchItemResults, quickAppType);
                }

                // Capture solutions are appended after the quick app results, so each group keeps
                // its own name order within the list.
                if (quickAppType == QuickAppType.Unknown || quickAppType == QuickAppType.CaptureSolutionApp)
                {
                    SearchQuickCapture(searchItemFilter, searchItemResults);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return searchItemResults;
        }

        /// <summary>
        /// Gets the number of quick apps without versioning.
        /// </summary>
        /// <param name="quickAppType">Type of the quick app.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public int GetNumberOfQuickApps(QuickAppType quickAppType)
        {
            // Counts apps of one type, not rows. DISTINCT ID counts an app stored as versions 1.0,
            // 2.0 and 3.0 only once.
            var count = 0;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT COUNT (DISTINCT ID) FROM QUICK_APP
                               WHERE APP_TYPE = @appType";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@appType", DbType.Int32, quickAppType);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        count = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return count;
        }

        /// <summary>
        /// Searches the quick apps.
        /// </summary>
        /// <param name="searchItemFilter">The search item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        /// <param name="quickAppType">Type of the quick app.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        private void SearchQuickApps(QuickAppSearchItemsFilter searchItemFilter, QuickAppSearchItemResultCollection searchItemResults, QuickAppType quickAppType)
        {
            // Lists the newest version of each quick app with its category and locker name,
            // narrowed by app type, name substring and lock state, and ordered by name. The
            // results are appended to the caller's collection.
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sql = new StringBuilder();

                // CATEGORY is joined in comma style, with its condition in the WHERE, so an app
                // whose category row is missing is left out.
                sql.Append(@"SELECT QA.ID, 
									QA.VERSION, 
									QA.NAME,
									QA.CATEGORY_ID, 
									CATEGORY.NAME,
									QA.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME FROM QUICK_APP  QA
									LEFT OUTER JOIN AW_RESOURCE ON 
									QA.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE QA.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND QA.VERSION IN (SELECT MAX(VERSION) FROM QUICK_APP QA1 WHERE QA1.ID=QA.ID)");

                bool searchTextAvailable = false;

                // (QuickAppType)(-1) skips the type condition, and the parameter is bound below
                // under the same test.
                if (quickAppType != (QuickAppType)(-1))
                {
                    sql.Append(" AND QA.APP_TYPE = @quickAppType ");
                }

                if (searchItemFilter != null && !string.IsNullOrEmpty(searchItemFilter.Name))
                {
                    sql.Append(" AND QA.NAME LIKE @quickappSearchText ");
                    searchTextAvailable = true;
                }

                // A specific locker takes precedence over LockedStatus, so at most one lock
                // condition is added.
                if (searchItemFilter != null && searchItemFilter.LockedByResource != null)
                {
                    sql.Append(" AND QA.LOCKED_BY = @LockedBy ");
                }
                else if (searchItemFilter != null && searchItemFilter.LockedStatus == SearchLockedStatus.Locked)
                {
                    sql.Append(" AND QA.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItemFilter != null && searchItemFilter.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    sql.Append(" AND QA.LOCKED_BY IS NULL ");
                }

                sql.Append(" ORDER BY QA.NAME ASC, QA.VERSION DESC ");

                var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
                if (searchTextAvailable == true)
                {
                    dbAccessor.AddInParameter(dbCommand, "@quickappSearchText", DbType.String, "%" + searchItemFilter.Name + "%");
                }

                if (searchItemFilter != null && searchItemFilter.LockedByResource != null)
                {
                    var lockedById = searchItemFilter.LockedByResource.Id;
                    // An empty locker Id binds NULL. Under default ANSI null handling, '= NULL'
                    // matches no row, so such a filter returns nothing.
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, string.IsNullOrEmpty(lockedById) ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(lockedById));
                }

                if (quickAppType != (QuickAppType)(-1))
                {
                    dbAccessor.AddInParameter(dbCommand, "@quickAppType", DbType.Int16, quickAppType);
                }

                using (var reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var process = new QuickAppSearchItemResult();
                        // Each row is tagged ClassicQuickApp; APP_TYPE is not selected by this
                        // query.
                        process.ItemType = QuickAppType.ClassicQuickApp;

                        process.QuickApp = new QuickAppSummary();
                        process.QuickApp.Id.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        process.QuickApp.Id.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        process.QuickApp.Id.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        process.Name = process.QuickApp.Id.Name;

                        process.QuickApp.Category = new CategoryIdentity();
                        process.QuickApp.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
                        process.QuickApp.Category.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        if (!reader.IsDBNull(5))
                        {
                            process.QuickApp.LockedBy = new ResourceIdentity();
                            process.QuickApp.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));

                            if (!reader.IsDBNull(6))
                            {
                                process.QuickApp.LockedBy.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        searchItemResults.Add(process);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Searches the quick capture.
        /// </summary>
        /// <param name="searchItem">The search item.</param>
        /// <param name="searchItemResults">The search item results.</param>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        private void SearchQuickCapture(QuickAppSearchItemsFilter searchItem, QuickAppSearchItemResultCollection searchItemResults)
        {
            // Applies the same name and lock filtering as SearchQuickApps to CAPTURE_SOLUTION,
            // without an app type condition. Each row becomes a CaptureSolutionSummary tagged
            // CaptureSolutionApp.
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sql = new StringBuilder();

                sql.Append(@"SELECT CS.ID, CS.VERSION, CS.NAME, CS.CATEGORY_ID, 
									CATEGORY.NAME, CS.LOCKED_BY, LOCKED_BY_RESOURCE.RESOURCE_NAME
                                     FROM CAPTURE_SOLUTION CS
                                        LEFT OUTER JOIN AW_RESOURCE LOCKED_BY_RESOURCE ON LOCKED_BY_RESOURCE.RESOURCE_ID = CS.LOCKED_BY
                                        LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = CS.LAST_MODIFIED_BY,
                                    CATEGORY   
									WHERE CS.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND
                                    CS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = CS.ID)");

                bool searchTextAvailable = false;

                // searchTextAvailable records that the LIKE was added, and the binding below
                // depends on it, so @searchText is bound only when the query uses it.
                if (searchItem != null && !string.IsNullOrEmpty(searchItem.Name))
                {
                    sql.Append(" AND CS.NAME LIKE @searchText ");
                    searchTextAvailable = true;
                }

                if (searchItem != null && searchItem.LockedByResource != null)
                {
                    sql.Append(" AND CS.LOCKED_BY = @LockedBy ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    sql.Append(" AND CS.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    sql.Append(" AND CS.LOCKED_BY IS NULL ");
                }

                sql.Append(" ORDER BY CS.NAME ASC, CS.VERSION DESC ");

                var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
                if (searchTextAvailable == true)
                {
                    dbAccessor.AddInParameter(dbCommand, "@searchText", DbType.String, "%" + searchItem.Name + "%");
                }

                if (searchItem != null && searchItem.LockedByResource != null)
                {
                    var lockedById = searchItem.LockedByResource.Id;
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, string.IsNullOrEmpty(lockedById) ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(lockedById));
                }

                using (var reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var quickAppSearchItemResult = new QuickAppSearchItemResult();
                        quickAppSearchItemResult.ItemType = QuickAppType.CaptureSolutionApp;

                        quickAppSearchItemResult.CaptureSolution = new Core.Model.CaptureSolutions.CaptureSolutionSummary();

                        quickAppSearchItemResult.CaptureSolution.Id.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        quickAppSearchItemResult.CaptureSolution.Id.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        quickAppSearchItemResult.CaptureSolution.Id.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        quickAppSearchItemResult.Name = quickAppSearchItemResult.CaptureSolution.Id.Name;

                        quickAppSearchItemResult.CaptureSolution.Category = new CategoryIdentity();
                        quickAppSearchItemResult.CaptureSolution.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
                        quickAppSearchItemResult.CaptureSolution.Category.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        if (!reader.IsDBNull(5))
                        {
                            quickAppSearchItemResult.CaptureSolution.LockedBy = new ResourceIdentity();
                            quickAppSearchItemResult.CaptureSolution.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));

                            if (!reader.IsDBNull(6))
                            {
                                quickAppSearchItemResult.CaptureSolution.LockedBy.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        searchItemResults.Add(quickAppSearchItemResult);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }
        }

        /// <summary>
        /// Gets the quick apps that have more versions than the max number of quick app versions.
        /// Will find the first quick app that meets the criteria. If an item is removed from the collection it will be checked in the next archive run.
        /// </summary>
        /// <param name="numberToRetain">The number to retain.</param>
        /// <returns>List of Quick App Ids to delete</returns>
        public QuickAppIdentityCollection GetQuickAppsToDelete(Int16 numberToRetain)
        {
            // Returns the ids of apps that have more rows than numberToRetain, one entry per app
            // with only Id set. For example, with numberToRetain 3, an app stored as versions 1.0
            // to 5.0 has five rows and is returned, while an app with three rows is not.
            QuickAppIdentityCollection quickAppsCollection = new QuickAppIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // WITH (NOLOCK) reads without waiting for row locks, so rows being written at the
                // same moment may or may not be counted.
                var sql = @"SELECT ID FROM QUICK_APP WITH (NOLOCK)
                              GROUP BY ID HAVING COUNT(ID) > @NumberToRetain";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@NumberToRetain", DbType.Int16, numberToRetain);
                
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var item = new QuickAppIdentity();
                        item.Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0));
                        quickAppsCollection.Add(item);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppsCollection;
        }

        /// <summary>
        /// Gets the quick app to delete for a specfic quick app.
        /// </summary>
        /// <param name="quickAppId">The quick app identifier.</param>
        /// <returns>The QuickAppIdentity to delete. If the version is 0 then no more to delete else the version can be used to delete all versions less than the given version</returns>
        public QuickAppIdentity GetQuickAppToDelete(string quickAppId)
        {
            // Finds the lowest version among the newest retention count plus one, taking the count
            // from NumberOfQuickAppVersions in the server retention settings. For example, with
            // versions 1 to 5 and 3 to retain, TOP (4) in descending order gives 5, 4, 3 and 2, so
            // the MIN is 2. With no rows the MIN is NULL and Version is not assigned.
            ArgumentValidator.ValidateForNotNull("processIdentity", quickAppId);
            
            QuickAppIdentity quickAppIdentity = new QuickAppIdentity();
            quickAppIdentity.Id = quickAppId;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            //We need to get the minimum version from the last n versions.  (the max number to retain in the retention settings)
            //The way to do this is to get the min of select min(version) of the top(p_MaxToRetain + 1) Order by Version Descending.
            var sql = @"SELECT MIN(VERSION) FROM QUICK_APP WITH (NOLOCK) WHERE VERSION IN  
                           (SELECT TOP (@MaxToRetain + 1) VERSION FROM QUICK_APP WITH (NOLOCK) WHERE ID = @QuickAppId
                            ORDER BY VERSION DESC)";

            // This method has no DbException handler, so a failure of this query reaches the
            // caller unconverted; GetQuickAppName, called below, converts its own.
            var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(dbCommand, "@QuickAppId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));
            databaseAccessor.AddInParameter(dbCommand, "@MaxToRetain", DbType.Int32, DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfQuickAppVersions);

            using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dataReader.Read() && !dataReader.IsDBNull(0))
                {
                    quickAppIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }

            // The name comes from a second query on the newest version and is an empty string when
            // the app has no rows.
            quickAppIdentity.Name = GetQuickAppName(quickAppId);
            return quickAppIdentity;
        }

        /// <summary>
        /// Returns name of the Quick App
        /// </summary>
        /// <param name="quickAppId">The quick App identifier.</param>
        /// <returns>The Quick App Name</returns>
        private string GetQuickAppName(string quickAppId)
        {
            // Returns the NAME of the newest version without trimming it, or an empty string when
            // nothing matches.
            ArgumentValidator.ValidateForNotNull("quickAppId", quickAppId);

            string sql = string.Empty;
            string quickAppName = string.Empty;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                sql = @"SELECT NAME	FROM QUICK_APP 
				WHERE ID = @QuickAppId AND VERSION = (SELECT MAX(VERSION) FROM QUICK_APP WHERE ID=@QuickAppId)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@QuickAppId", DbType.Binary, BinaryConverter.ConvertStringToByte(quickAppId));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        quickAppName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, dbException);
            }

            return quickAppName;
        }
        #endregion
    }
}
