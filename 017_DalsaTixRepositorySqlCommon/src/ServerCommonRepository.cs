/*
 * Inserts server configuration records into the main SQL Server database: .NET assembly
 * references, import connections with their import sources, text codes, calendar time categories
 * and non-logic business rules. Each Add method validates its arguments, builds a parameterized
 * INSERT through a new DatabaseAccessor on MainDBConnectionString, and runs it. Duplicates are
 * handled after the fact by catching DbException and classifying it as a primary-key, unique or
 * foreign-key constraint error. Depending on the overwrite and import flags, the method then falls
 * back to the matching Update method, returns quietly, records the duplicate for the caller, or
 * raises a user exception. Other database errors become CommandExecutionError system exceptions.
 * Import inserts keep the incoming LastModifiedDate when it is set, and other inserts stamp the
 * current local time.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography;
using System.Transactions;
using System.Xml;

using Microsoft.Data.SqlClient;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Model.Capture.Import;

namespace DalsaTix.Repository.SqlCommon
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class",
          Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Reference Methods
        /// <summary>
        /// Inserts one REFERENCE row, with every id passed as a hex-style string and converted to
        /// binary by BinaryConverter. When raisePrimaryKeyError is false, a row that already has
        /// the same key is ignored, so repeating the same reference is a no-op. When it is true,
        /// the conflict surfaces as a CommandExecutionError.
        /// </summary>
        public void AddDotNetReference(DotNetReference dotNetReference, bool raisePrimaryKeyError, bool isImport)
        {
            try
            {
                // Only DbException is caught below, so a validation failure here reaches the
                // caller untranslated.
                ArgumentValidator.ValidateForNotNull("DotNetReference", dotNetReference);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ReferenceId", dotNetReference.ReferenceInfo.ReferenceId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ServerId", dotNetReference.ServerId);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string insertQuery = @"INSERT INTO REFERENCE(REFERENCE_ID, SERVER_ID, REFERENCE, DESCRIPTION,SERVER_REF, LAST_MODIFIED_BY, LAST_MODIFIED_DATE, CATEGORY_ID, ASSEMBLY_LOAD_TYPE, ASSEMBLY_DOTNET_VERSION)
                    VALUES(@ReferenceID, @ServerID, @Reference, @Description, @ServerRef,@LastModifiedUser,@LastModifiedDate, @CategoryId, @LoadAssemblyType, @AssemblyDotNetVersion)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);
                dbAccessor.AddInParameter(dbCommand, "@ReferenceID", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetReference.ReferenceInfo.ReferenceId));
                dbAccessor.AddInParameter(dbCommand, "@Reference", DbType.String, dotNetReference.ReferenceInfo.ReferencePath);
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String, dotNetReference.Description);
                dbAccessor.AddInParameter(dbCommand, "@ServerID", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetReference.ServerId));
                dbAccessor.AddInParameter(dbCommand, "@ServerRef", DbType.String, dotNetReference.ServerRef);
                dbAccessor.AddInParameter(dbCommand, "@AssemblyDotNetVersion", DbType.Decimal, dotNetReference.ReferenceInfo.AssemblyDotNetVersion);

                // DateTime.MinValue is the default for an unset DateTime, so an imported reference
                // without a date gets the current time instead of the minimum date. A non-import
                // insert always gets the current time.
                if (isImport)
                {
                    if (dotNetReference.LastModifiedDate != DateTime.MinValue)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, dotNetReference.LastModifiedDate);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.String, dotNetReference.LastModifiedUser);
                // Category is not validated above, so it must already be set on the reference
                // before this call.
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetReference.Category.Id));
                dbAccessor.AddInParameter(dbCommand, "@LoadAssemblyType", DbType.Int16, dotNetReference.LoadAssemblyType);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbEx)
            {
                // Only a primary-key conflict can be swallowed, and only when raisePrimaryKeyError
                // is false. Unique or foreign-key errors, and all other database errors, are
                // rethrown as system exceptions.
                if (!raisePrimaryKeyError &&
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                {
                    return;
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, dbEx);
            }
        }

        #endregion

        #region ImportConnection Methods

        /// <summary>
        /// Adds an import connection and its sources, or falls back to an update when overwrite is
        /// set and the connection already exists. Every connector URL is checked for validity
        /// before any write. The connection's settings are stored as XML with their passwords
        /// converted under the server security key. The finally block converts them back, so the
        /// caller's object ends in its original form. The returned identity carries any Id
        /// generated here. The ref parameter is only filled when the update path runs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
          Justification = "ok")]
        public ImportConnectionIdentity AddImportConnection(ImportConnection importConnection, ResourceIdentity resourceIdentity, bool overwrite, bool isImport, ref ImportConnection currentImportConnection)
        {
            // Declared outside the try so the finally block can tell whether passwords were
            // converted and need reversing. If validation or the URL checks fail, it stays false
            // and nothing is reversed.
            bool conversion = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("importConnection", importConnection);
                ArgumentValidator.ValidateForNotNull("Identity", importConnection.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", importConnection.Identity.Name);

                // The generated Id is written into the caller's identity, so both the returned
                // identity and the import sources inserted below use it.
                if (String.IsNullOrEmpty(importConnection.Identity.Id))
                {
                    importConnection.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // A single invalid URL aborts the whole call with ImportValidateUrl before the
                // database is touched.
                foreach (ImportMessageConnector connector in importConnection.Settings.MessageConnectorCollection)
                {
                    if (this.IsValidMessageConnectorUrl(connector.MessageConnectionUrl) == false)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportValidateUrl, null);
                    }
                }

                // When the URL check fails and overwrite is off, the caller gets
                // ImportConnectionNameNotUnique from the final else branch.
                if (this.IsMessageConnectorUrlUnique(importConnection) == true)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    string insertCmd = @"INSERT INTO IMPORT_CONNECTION(ID, NAME, ACTIVE, CONNECTION_SETTINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID)
                    VALUES(@ID, @Name, @Active, @ConnectionSettings, @LastModifiedDate, @LastModifiedUser)";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertCmd);

                    dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(importConnection.Identity.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, importConnection.Identity.Name);

                    // Active is stored as an Int16 flag: 1 for true, 0 for false.
                    if (importConnection.Active)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@Active", DbType.Int16, 1);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@Active", DbType.Int16, 0);
                    }

                    string securityKey = this.GetSecurityKey();
                    // Conversion is keyed on the connection Id and the security key, and it runs
                    // before XmlConverter serializes the settings. The stored XML therefore holds
                    // the converted passwords. The return value records whether the finally block
                    // must undo the conversion.
                    conversion = importConnection.Settings.ApplyPasswordConversion(importConnection.Identity.Id, true, securityKey);
                    dbAccessor.AddInParameter(dbCommand, "@ConnectionSettings", DbType.Xml, XmlConverter.ConvertToXml(importConnection.Settings));

                    // Unlike the other inserts in this class, an imported connection does not keep
                    // its incoming date. The current time is written both to the object and to the
                    // row.
                    importConnection.LastModifiedDate = DateTime.Now;
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, importConnection.LastModifiedDate);
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnection.LastModifiedResource.Id));

                    dbAccessor.ExecuteNonQuery(dbCommand);

                    // Sources are inserted only after the connection row exists, because each one
                    // is stored under this connection's Id.
                    if (importConnection.ImportSources != null && importConnection.ImportSources.Count > 0)
                    {
                        foreach (ImportSource importSource in importConnection.ImportSources)
                        {
                            this.InternalAddImportSource(importSource, importConnection.Identity.Id);
                        }
                    }
                }
                else if (overwrite)
                {
                    // The update result goes back through the ref parameter so the caller can see
                    // the stored state.
                    currentImportConnection = this.UpdateImportConnection(importConnection, resourceIdentity, overwrite, isImport, true);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionNameNotUnique, null);
                }
            }
            catch (DbException dbEx)
            {
                // With overwrite on, a primary-key conflict (same Id already stored) is turned
                // into an update. The update result is passed back the same way as on the
                // non-unique URL path.
                if (overwrite)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        currentImportConnection = this.UpdateImportConnection(importConnection, resourceIdentity, overwrite, isImport, true);
                    }
                }
                else
                {
                    // Without overwrite, a duplicate Id maps to ImportConnectionUniqueIdNotUnique,
                    // and a unique-key clash, such as on the name, maps to
                    // ImportConnectionNameNotUnique.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionUniqueIdNotUnique, dbEx);
                    }

                    if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionNameNotUnique, dbEx);
                    }

                    throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, dbEx);
                }
            }
            finally
            {
                // Runs on success and on failure, converting the passwords back with the flag set
                // to false. The null check covers a null importConnection, where validation threw
                // before conversion could happen.
                if (importConnection != null && conversion == true)
                {
                    string securityKey = this.GetSecurityKey();
                    importConnection.Settings.ApplyPasswordConversion(importConnection.Identity.Id, false, securityKey);
                }
            }

            // If the update path ran, this is still the caller's identity object. It may include
            // the Id generated above.
            return importConnection.Identity;
        }
        #endregion

        #region TextCodes Methods

        /// <summary>
        /// Inserts a TEXT_CODE row, then its "base" localization, and records the code as a new
        /// item in the rollback log when solution rollback is enabled and a log was supplied. On a
        /// primary-key or unique conflict with overwrite set, the code is updated instead and
        /// logged as a modified item. Without overwrite, the conflict becomes
        /// TextCodeNameNotUnique. rollbackLog may be null, and logging is then skipped.
        /// </summary>
        public void AddTextCode(TextCode textCode, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("textCode", textCode);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            string insertQuery = @"INSERT INTO TEXT_CODE (UNIQUE_ID, TEXT_CODE_ID, TEXT_CODE_NAME, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_BY) 
						VALUES (@Id, @TextCodeId, @TextCodeName, @Description, @LastModifiedDate, @LastModifiedUser)";

            // The setting is read once, so the insert path and the conflict path in the catch
            // follow the same rollback decision.
            bool allowSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback;

            try
            {
                // A missing UniqueID is generated and written back to the caller's text code
                // before it is used as the binary key.
                if (String.IsNullOrEmpty(textCode.UniqueID))
                {
                    textCode.UniqueID = BinaryConverter.GenerateGuid();
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertQuery);
                dbAccessor.AddInParameter(dbCommand, "@TextCodeId", DbType.String, textCode.ID);
                dbAccessor.AddInParameter(dbCommand, "@TextCodeName", DbType.String, textCode.Name);
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String, textCode.Description);
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(textCode.UniqueID));

                if (isImport)
                {
                    if (textCode.LastModifiedDate != DateTime.MinValue)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, textCode.LastModifiedDate);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                dbAccessor.ExecuteNonQuery(dbCommand);

                // The localization write sits inside the try, so a DbException from it is
                // classified by the same catch as the insert.
                this.AddOrUpdateTextCodeLocalization(textCode, "base");

                // InitializeNewItems is called before each add, so the NewItems list is ready even
                // if this is the first item logged.
                if (allowSolutionRollback && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueTextCode(textCode);
                }
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    if (overwrite)
                    {
                        // The update is asked to allow rollback only for imports on a server that
                        // permits solution rollback.
                        bool isAllowRollback = allowSolutionRollback && isImport;
                        TextCode newTextCode = this.UpdateTextCode(textCode, lastModifiedResource, overwrite, isAllowRollback);

                        if (allowSolutionRollback && rollbackLog != null)
                        {
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueTextCode(newTextCode);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TextCodeNameNotUnique, e);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, e);
                }
            }
        }

        #endregion

        #region ImportSource Methods

        /// <summary>
        /// Inserts an import source under the connection id carried on the source itself. It
        /// returns null when the plain insert succeeds. With overwrite set, any DbException leads
        /// to UpdateImportSource, and that result is returned. Without overwrite, a duplicate
        /// source id maps to ImportSourceIdNotUnique, and a foreign-key error maps to
        /// ImportConnectionIdInvalid, for example when the connection id has no stored connection.
        /// </summary>
        public ImportSource AddImportSource(ImportSource importSource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("importSource", importSource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", importSource.Identity.Name);
            ArgumentValidator.ValidateForNotNull("importSource.ImportConnectionIdentity", importSource.ImportConnectionIdentity);

            ImportSource currentImportSource = null;

            try
            {
                this.InternalAddImportSource(importSource, importSource.ImportConnectionIdentity.Id);
            }
            catch (DbException dbEx)
            {
                if (overwrite)
                {
                    currentImportSource = this.UpdateImportSource(importSource, importSource.ImportConnectionIdentity.Id, false, overwrite, isImport);
                }
                else
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportSourceIdNotUnique, dbEx);
                    }

                    if (DatabaseAccessor.IsForeignKeyConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportConnectionIdInvalid, dbEx);
                    }

                    throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, dbEx);
                }
            }

            return currentImportSource;
        }

        #endregion

        #region TimeCategories Methods

        /// <summary>
        /// Validates and inserts a calendar time category, then returns the same instance with its
        /// Id set to the identity value the database generated. A name must have 1 to 40
        /// characters; for example, a 41-character name fails with TimeCategoryNameLength.
        /// DebitOrCredit must be 0 or 1, so a value of 2 fails with
        /// TimeCategoryInvalidDebitOrCredit. A duplicate name is reported as a
        /// TimeCategoryNameNotUnique system exception.
        /// </summary>
        public TimeCategory AddTimeCategory(TimeCategory timeCategory)
        {
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
            try
            {
                // These user exceptions are thrown inside the try, but they are not DbException,
                // so they pass through the catch unchanged.
                if (timeCategory.Name == null || timeCategory.Name.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryNameRequired, null);
                }

                if (timeCategory.Name.Length > 40)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryNameLength, null);
                }

                if (timeCategory.DebitOrCredit < 0 || timeCategory.DebitOrCredit > 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryInvalidDebitOrCredit, null);
                }

                string insertStatement = String.Empty;
                // SCOPE_IDENTITY in the same batch returns the identity generated by this INSERT
                // in this scope. It yields a numeric value, so the SQL cast to int is what lets
                // the (int) unboxing of ExecuteScalar's result succeed.
                insertStatement = @"INSERT INTO CALENDAR_TIME_CATEGORY(NAME, DEBIT_OR_CREDIT, CATEGORY, 
													LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
						VALUES(@TimeCategoryName, @TimeCategoryDebitOrCredit, @Category, 
								@LastModifiedDate, @LastModifiedUser); SELECT CAST(scope_identity() AS int)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertStatement);
                dbAccessor.AddInParameter(dbCommand, "@TimeCategoryName", DbType.String, timeCategory.Name);
                dbAccessor.AddInParameter(dbCommand, "@TimeCategoryDebitOrCredit", DbType.Int16, timeCategory.DebitOrCredit);
                dbAccessor.AddInParameter(dbCommand, "@Category", DbType.Int16, timeCategory.Category);
                DateTime timeofNow = DateTime.Now;
                // Milliseconds are dropped before storing. For example, 10:15:30.987 becomes
                // 10:15:30.000.
                DateTime currentDateTime = new DateTime(timeofNow.Year, timeofNow.Month,
                    timeofNow.Day, timeofNow.Hour, timeofNow.Minute, timeofNow.Second, 0);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, currentDateTime);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(timeCategory.LastModifiedUser));

                timeCategory.Id = (int)dbAccessor.ExecuteScalar(dbCommand);
                return timeCategory;
            }
            catch (DbException e)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TimeCategoryNameNotUnique, e);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, e);
                }
            }
        }
        #endregion

        #region Business Rule Methods

        /// <summary>
        /// Inserts a business rule unless it is a Logic rule; Logic rules skip the insert and only
        /// reach the duplicate-name check at the end. Before inserting, the method fills in a
        /// default version, reuses the rule id already linked to the rule's process, ensures a
        /// usable id and category, and keeps RULE_DATA in the release slot. On import, a
        /// primary-key conflict either updates the rule (with overwrite) or records a duplicate
        /// item. A unique-name conflict renames the rule and retries. Outside import, a name clash
        /// becomes RuleNameNotUnique.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public ProcessImportItemValidationData AddBusinessRule(BusinessRule businessRule, bool isFromImport, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("Business Rule", businessRule);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Last Modified User", businessRule.LastModifiedUser);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();

            // Save rule data only if the rule is a conditional rule
            if (businessRule.RuleType != RuleType.Logic)
            {
                try
                {
                    bool processAlreadyExists = false;
                    businessRule.Identity.AutomaticallyPopulate = false;
                    // Starts as the incoming id and is replaced by the out value of
                    // DoesBusinessRuleProcessExist when a process id is present.
                    string oldRuleId = businessRule.Identity.Id;

                    // Only an unset version is defaulted: 1 for Released, 0.01 for WorkInProgress.
                    // Other statuses keep 0, and a nonzero version is left as given.
                    if (businessRule.Version == 0)
                    {
                        if (businessRule.CurrentRuleView == RuleStatus.Released)
                        {
                            businessRule.Version = 1;
                        }
                        else if (businessRule.CurrentRuleView == RuleStatus.WorkInProgress)
                        {
                            businessRule.Version = 0.01;
                        }
                    }

                    // WIP data forces the WorkInProgress view. When no release data exists, the
                    // WIP data moves into the release slot, so clearing WIPRuleData below does not
                    // lose the rule content.
                    if (businessRule.WIPRuleData != null)
                    {
                        businessRule.CurrentRuleView = RuleStatus.WorkInProgress;
                    }

                    if (businessRule.ReleaseRuleData == null)
                    {
                        businessRule.ReleaseRuleData = businessRule.WIPRuleData;
                    }

                    // Load Data
                    BusinessRuleData wipData = null;
                    BusinessRuleData releaseData = null;
                    businessRule.WIPRuleData = null;

                    // Determine if the Business Rule already exists.
                    if (!String.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                    {
                        // When the process already has a rule, its stored rule id replaces the
                        // incoming one. An insert with that id then hits the primary key if the
                        // row is still present, and the conflict path decides between update and
                        // duplicate.
                        processAlreadyExists = this.DoesBusinessRuleProcessExist(businessRule.ProcessIdentity.Id, out releaseData, out wipData, out oldRuleId);
                    }

                    if (processAlreadyExists == true)
                    {
                        businessRule.Identity.Id = oldRuleId;
                    }

                    // Create Insert Query
                    string insertRule = @"INSERT INTO BUSINESS_RULE(UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, RULE_TYPE, PROCESS_ID, VERSION) 
						    VALUES(@RuleId,@RuleName, @RuleDescription, @RuleData, @LastModifiedDate, @LastModifiedUser, @CategoryID, @Type, @ProcessID, @Version)";

                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(insertRule);

                    // Outside import, any id that is not a valid GUID is replaced with a new one.
                    // For example, "abc" becomes a generated GUID. On import, only an empty id is
                    // replaced, and a non-empty imported id is kept as given.
                    if (!isFromImport || (isFromImport == true && string.IsNullOrEmpty(businessRule.Identity.Id)))
                    {
                        if (!ValidationHelper.IsGuid(businessRule.Identity.Id))
                        {
                            businessRule.Identity.Id = BinaryConverter.GenerateGuid();
                        }
                    }

                    // An empty category id, or one that CheckCategoryIdExists cannot find, is
                    // replaced by the fixed category id assigned below.
                    CategoryCommonRepository baseCategoryManager = new CategoryCommonRepository();

                    if (string.IsNullOrEmpty(businessRule.CategoryIdentity.Id) ||
                        !baseCategoryManager.CheckCategoryIdExists(businessRule.CategoryIdentity.Id))
                    {
                        businessRule.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    dbAccessor.AddInParameter(dbCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.Identity.Id));
                    dbAccessor.AddInParameter(dbCommand, "@RuleName", DbType.String, businessRule.Identity.Name);
                    dbAccessor.AddInParameter(dbCommand, "@RuleDescription", DbType.String, businessRule.Description);

                    // The release data, filled from the WIP data above when it was empty, is
                    // serialized into RULE_DATA. With neither present, RULE_DATA is NULL.
                    if (businessRule.ReleaseRuleData != null)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@RuleData", DbType.String, SerializeBusinessRule(businessRule.ReleaseRuleData));
                    }
                    else if (businessRule.WIPRuleData != null)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@RuleData", DbType.String, SerializeBusinessRule(businessRule.WIPRuleData));
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@RuleData", DbType.String, DBNull.Value);
                    }

                    dbAccessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.CategoryIdentity.Id));
                    // The RuleType enum is stored as its Int16 value, converted with the invariant
                    // culture.
                    dbAccessor.AddInParameter(dbCommand, "@Type", DbType.Int16, Convert.ToInt16(businessRule.RuleType, CultureInfo.InvariantCulture));

                    if (!String.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.ProcessIdentity.Id));
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, DBNull.Value);
                    }

                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, businessRule.Version);

                    // An explicit date is kept. An unset one is stamped now and also written back
                    // to the caller's rule.
                    if (businessRule.LastModifiedDate == DateTime.MinValue)
                    {
                        businessRule.LastModifiedDate = DateTime.Now;
                    }

                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, businessRule.LastModifiedDate);
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.LastModifiedUser));

                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (DbException dbEx)
                {
                    // Import conflicts are resolved here rather than thrown, so a batch import can
                    // continue and report its duplicates instead.
                    if (isFromImport)
                    {
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                        {
                            if (overwrite)
                            {
                                // UpdateBusinessRule takes a ResourceIdentity, so one is built
                                // from the rule's LastModifiedUser id.
                                ResourceIdentity resourceIdentity = new ResourceIdentity();
                                resourceIdentity.Id = businessRule.LastModifiedUser;
                                this.UpdateBusinessRule(businessRule, resourceIdentity, overwrite);
                            }
                            else
                            {
                                ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                                duplicateItem.Id = businessRule.Identity.Id;
                                duplicateItem.Name = businessRule.Identity.Name;
                                validationData.DuplicateData.Add(duplicateItem);
                            }
                        }
                        else if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.SqlServer))
                        {
                            // The name comes from StringHelper.GetDuplicateName, with 1 and 100 as
                            // its counter and limit arguments. The whole method is then called
                            // again to insert the renamed rule, and any further unique conflict
                            // renames it again.
                            short by = 1;

                            businessRule.Identity.Name = StringHelper.GetDuplicateName(
                                                       businessRule.Identity.Name,
                                                       by++,
                                                       (short)100);

                            this.AddBusinessRule(businessRule, isFromImport, overwrite);
                        }
                    }
                    else
                    {
                        // Outside import, a unique-constraint clash means a name collision and
                        // becomes a user error. Everything else is a system error.
                        if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.SqlServer))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.RuleNameNotUnique, dbEx);
                        }

                        throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, dbEx);
                    }
                }
            }

            // Runs for every rule type, including Logic rules that skipped the insert, but only on
            // import and only when no primary-key duplicate was recorded. A same-name rule found
            // by IsDuplicateBusinessRuleName is reported as a name duplicate.
            if (isFromImport && validationData.DuplicateData.Count == 0 && this.IsDuplicateBusinessRuleName(businessRule.Identity, businessRule.CategoryIdentity))
            {
                ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                duplicateItem.Id = businessRule.Identity.Id;
                duplicateItem.Name = businessRule.Identity.Name;
                duplicateItem.IsDuplicateName = true;
                validationData.DuplicateData.Add(duplicateItem);
            }

            return validationData;
        }

        /// <summary>
        /// Adds each rule in order, and merges the validation results into one object. Non-logic
        /// rules go through AddBusinessRule. Logic rules go through
        /// LogicRuleConvertor.ImportLogicRule with the given resource identity. A DbException stops
        /// the loop as a system exception, and rules already added earlier in the loop remain
        /// stored.
        /// </summary>
        public ProcessImportItemValidationData AddBusinessRules(
            BusinessRuleCollection businessRules,
            bool isOverwriteRule,
            bool isFromImport,
            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitions", businessRules);
                ProcessImportItemValidationData finalValidationData = new ProcessImportItemValidationData();
                foreach (BusinessRule businessRule in businessRules)
                {
                    try
                    {
                        ProcessImportItemValidationData validationData = null;

                        if (businessRule.RuleType != RuleType.Logic)
                        {
                            validationData = this.AddBusinessRule(businessRule, isFromImport, isOverwriteRule);
                        }
                        else
                        {
                            LogicRuleConvertor logicRuleConvertor = new LogicRuleConvertor(businessRule, resourceIdentity);
                            validationData = logicRuleConvertor.ImportLogicRule();
                        }

                        // Only the first duplicate and the first modified entry of each rule's
                        // result are copied. AddBusinessRule records at most one duplicate per
                        // call, because the final name check runs only when no duplicate was
                        // recorded, so nothing is lost from that path.
                        if (validationData.DuplicateData != null && validationData.DuplicateData.Count > 0)
                        {
                            finalValidationData.DuplicateData.Add(validationData.DuplicateData[0]);
                        }

                        if (validationData.ModifiedData != null && validationData.ModifiedData.Count > 0)
                        {
                            finalValidationData.ModifiedData.Add(validationData.ModifiedData[0]);
                        }
                    }
                    catch (DbException dbEx)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.CommandExecutionError, dbEx);
                    }
                }

                // One merged entry per rule at most, in the order the rules were processed.
                return finalValidationData;
        }
        #endregion
    }
}
