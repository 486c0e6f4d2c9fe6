/*
 * Reads and writes server-level data through DatabaseAccessor commands with named parameters, and
 * wraps database failures in system exceptions built by ExceptionHandler. Server settings are
 * written by filling the parameters of one shared UPDATE statement on SERVER_DATA, with the entity
 * part serialized to XML, while a separate sequence updates the related settings areas in a fixed
 * order. Navigation menus are walked recursively, so tree nodes that name a solution form get a
 * form id, and form references are rebuilt from those ids. Other private helpers read variables,
 * text codes, currency codes, localisation strings and scheduler lock owners by column position.
 */
#define CODE_ANALYSIS

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Configuration;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Forms;

#region Server Extensionability
#endregion Server Extensionability
using System.Xml.Serialization;
using DalsaTix.Core.Model.Client;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Server Settings Methods

        /// <summary>
        /// Replaces the capture access tokens of a profile: the profile's existing tokens are
        /// deleted first, then one ACCESS_TOKEN row is inserted per entry, each with its own
        /// command. Every row gets AccessType.Capture, version 0 and the current
        /// GlobalSettings.ServerId. An empty collection therefore leaves the profile with no
        /// capture tokens. Only the collection is validated; a null collection throws before
        /// anything is deleted. Database errors are rethrown as DatabaseError system exceptions.
        /// </summary>
        public void AddCaptureProfileAccessTokens(string profileId, ResourceAccessCollection resourceAccessTokens)
        {
            ArgumentValidator.ValidateForNotNull("resourceAccessTokens", resourceAccessTokens);

            try
            {
                // Deletion must come before the inserts, or old and new tokens for the same
                // profile would exist side by side.
                DeleteCaptureProfileResourceAccessTokens(profileId);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string databaseSql = @"INSERT INTO ACCESS_TOKEN 
                                    (OWNER_ID, ACCESS_TYPE, VERSION, RESOURCE_ID, SERVER_ID, PERMISSION_TYPE)
			    			       VALUES 
                                    (@Profile_Id, @AccessType, @Version, @ResourceId, @ServerId, @PermissionType)";

                databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                foreach (ResourceAccess access in resourceAccessTokens)
                {
                    // A fresh command is built per token, so parameters from the previous
                    // iteration are not carried over.
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseSql);
                    databaseAccessor.AddInParameter(databaseCommand, "@Profile_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(profileId));
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, (short)AccessType.Capture);
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0);
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(access.ResourceIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                    databaseAccessor.AddInParameter(databaseCommand, "@PermissionType", DbType.Int16, (short)access.PermissionType);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Fills a VariableSummary from the first row only and ignores any further rows. If the
        /// reader has no row, an empty summary with its default values is returned. Columns are
        /// read by position: 0 type, 1 dynamic flag, 2 name, 3 rule id, 4 category id, 5 secure
        /// flag, 6 value. The query behind the command must select them in this order.
        /// </summary>
        private VariableSummary ExecuteVariableReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            VariableSummary variableSummary = new VariableSummary();

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (databaseReader.Read())
                {
                    ProcessSummary processSummary = new ProcessSummary();
                    variableSummary.Dynamic = Convert.ToBoolean(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    variableSummary.VariableType = (VariableType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); //VT short
                    if (!databaseReader.IsDBNull(2))
                    {
                        variableSummary.Identity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Name and DisplayName are both taken from the same column, so they always
                        // match after loading.
                        variableSummary.Identity.Name = variableSummary.Identity.DisplayName;
                    }
                    variableSummary.Entity = new EntityRef();
                    if (!databaseReader.IsDBNull(3))
                    {
                        variableSummary.Entity.ID = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3)); //RULE_ID
                        // Only this fixed identifier gets a display name here; for any other rule
                        // id, Entity.Name is left unset.
                        if (variableSummary.Entity.ID == "4FEE4E069417475DAC5D2C2E5C95CA49")
                        {
                            variableSummary.Entity.Name = "Default Data Grouping";
                        }
                    }
                    variableSummary.Category = new CategoryIdentity();
                    if (!databaseReader.IsDBNull(4))
                    {
                        variableSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4)); //CATEGORY_ID
                    }
                    variableSummary.IsSecure = Convert.ToBoolean(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                    // Column 6 is turned into a value in one of four ways: Json text is parsed,
                    // JsonExpression text is deserialized from XML, other types are converted by
                    // VariableConverter, and a null column gets the type's default.
                    if (!databaseReader.IsDBNull(6))
                    {
                        if (variableSummary.VariableType == VariableType.Json)
                        {
                            string jsonVariableValue = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            variableSummary.Value = JsonConverter.ConvertToJson(jsonVariableValue);
                        }
                        else if (variableSummary.VariableType == VariableType.JsonExpression)
                        {
                            string jsonVariableValue = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            variableSummary.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(jsonVariableValue);
                        }
                        else
                        {
                            variableSummary.Value = databaseReader.GetColumnValue(6);
                            // processSummary is newly created just above and never loaded, so its
                            // identity name is whatever a new ProcessSummary holds.
                            variableSummary.Value = VariableConverter.ConvertVariableValue(variableSummary.Value, variableSummary.VariableType, processSummary.Identity.Name, variableSummary.Identity.DisplayName, false, false, false, false, true, false, false);

                            // Secure values are stored as encrypted hex strings and are decrypted
                            // after conversion. An empty value is left as it is. Json and
                            // JsonExpression values take the other branches and are never
                            // decrypted.
                            if (variableSummary.IsSecure && !string.IsNullOrEmpty(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture)))
                            {
                                variableSummary.Value = CryptoHelper.DecryptFromHexString(Convert.ToString(variableSummary.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                            }
                        }
                    }
                    else
                    {
                        variableSummary.Value = VariableConverter.GetDefaultValueForStringVariable((short)variableSummary.VariableType, variableSummary.Value); //VT short
                    }
                }
            }

            return variableSummary;
        }

        /// <summary>
        /// Stores the capture (CEBPM) settings text. The UPDATE has no WHERE clause, so every row
        /// of SERVER_DATA receives the value. Unlike most methods here, any exception, not only
        /// DbException, is wrapped as a DatabaseError.
        /// </summary>
        public void UpdateCEBPMSettings(string cebpmSettings)
        {
            string databaseSql = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand databaseCommand = null;
                databaseSql = "UPDATE SERVER_DATA SET CEBPM_SETTINGS = @settings";

                databaseCommand = databaseAccessor.GetSqlStringCommand(databaseSql);
                databaseCommand.CommandTimeout = 0;
                databaseAccessor.AddInParameter(databaseCommand, "@settings", DbType.String, cebpmSettings);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Copies each row into the one TextCode passed in, so with several rows the last row's
        /// values win. The returned row count lets the caller tell a missing code (0) from a unique
        /// match (1) or duplicates. Expected column order: TEXT_CD, NAME, DESCRIPTN,
        /// LAST_MODIFIED_DATE, LAST_MODIFIED_BY.
        /// </summary>
        private int ExecuteTextCodeDataReaderForUpdate(TextCode currentTextCode, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int count = 0;

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    currentTextCode.ID = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); //TEXT_CD
                    currentTextCode.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture); //NAME
                    currentTextCode.Description = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture); //DESCRIPTN
                    currentTextCode.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture); //LAST_MODIFIED_DATE
                    currentTextCode.LastModifiedUser = new ResourceIdentity();
                    // LAST_MODIFIED_BY is cast straight to byte[], so a NULL in that column cannot
                    // be loaded here.
                    currentTextCode.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4)); //LAST_MODIFIED_BY

                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Works like the text-code reader: every row overwrites the same CurrencyCode and the row
        /// count is returned. Expected column order: NAME, SYMBOL, LAST_MODIFIED_DATE,
        /// LAST_MODIFIED_BY.
        /// </summary>
        private int ExecuteCurrencyCodeDataReaderForUpdate(CurrencyCode currentCurrencyCode, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int count = 0;

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    currentCurrencyCode.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); //NAME
                    currentCurrencyCode.Symbol = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture); //SYMBOL
                    currentCurrencyCode.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture); //LAST_MODIFIED_DATE
                    currentCurrencyCode.LastModifiedUser = new ResourceIdentity();
                    currentCurrencyCode.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3)); //LAST_MODIFIED_BY
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Writes only the SERVER_SETTINGS XML column, for all rows of SERVER_DATA. The XML is
        /// built the same way as in ServerSettingsUpdateCommandCommon. DbExceptions are not wrapped
        /// here and reach the caller unchanged.
        /// </summary>
        private void InternalUpdateServerSettings(ServerSettingsServerEntity serverSettings)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

            string databaseSql = @"UPDATE SERVER_DATA SET SERVER_SETTINGS = @SrvSettings";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseSql);
            string srvSettingsInXML = XmlConverter.ConvertToXml(serverSettings);
            StringBuilder sbSrvSettings = new StringBuilder();
            sbSrvSettings.Append("<ServerSettingsServerEntity>");
            // XmlConverter output carries a utf-16 XML declaration. That exact text is removed so
            // the serialized entity can be nested inside the outer wrapper element. A declaration
            // written in any other form would stay in the text.
            srvSettingsInXML = srvSettingsInXML.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
            sbSrvSettings.Append(srvSettingsInXML);
            sbSrvSettings.Append("</ServerSettingsServerEntity>");

            databaseAccessor.AddInParameter(databaseCommand, "@SrvSettings", DbType.String, sbSrvSettings.ToString());

            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "byteOut", Justification = "ok")]
        private void ServerSettingsUpdateCommandCommon(ref DatabaseAccessor databaseAccessor, ref DatabaseCommand databaseCommand, ref ServerSettings serverSettings)
        {
            databaseAccessor.AddInParameter(databaseCommand, "@UseResourceSkill", DbType.Int16, serverSettings.ResourceSkillUsage);
            databaseAccessor.AddInParameter(databaseCommand, "@DatabaseRetryCount", DbType.Int16, serverSettings.DatabaseRetryCount);
            databaseAccessor.AddInParameter(databaseCommand, "@JobThreadPoolSize", DbType.Int16, serverSettings.JobThreadPoolSize);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcActsThrdPoolSize", DbType.Int16, serverSettings.ProcActsThresholdPoolSize);
            databaseAccessor.AddInParameter(databaseCommand, "@PushActsThrdPoolSize", DbType.Int16, serverSettings.PushActsThresholdPoolSize);
            databaseAccessor.AddInParameter(databaseCommand, "@ApplyDataLevelAccessRights", DbType.Int16, serverSettings.ApplyDataLevelAccessRights);
            databaseAccessor.AddInParameter(databaseCommand, "@ReportExecutionLog", DbType.Int16, serverSettings.ReportAuditLog);
            databaseAccessor.AddInParameter(databaseCommand, "@SystemSessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverSettings.SystemSessionId));
            databaseAccessor.AddInParameter(databaseCommand, "@BAMSessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverSettings.BamSystemSessionId));
            databaseAccessor.AddInParameter(databaseCommand, "@PasswordEncProg", DbType.String, serverSettings.PasswordEncryptionProgId);
            databaseAccessor.AddInParameter(databaseCommand, "@UsedefaultScript", DbType.Int16, serverSettings.ScriptSettings.UseDefaultPreloadScript);
            databaseAccessor.AddInParameter(databaseCommand, "@DefaultScriptEngineName", DbType.String, serverSettings.ScriptSettings.DefaultScriptEngineName);
            databaseAccessor.AddInParameter(databaseCommand, "@SubordinateDataACLS", DbType.Int16, serverSettings.SubordinateDataLevelAccessRights);
            databaseAccessor.AddInParameter(databaseCommand, "@JobAccess", DbType.Int16, serverSettings.JobAccess);
            databaseAccessor.AddInParameter(databaseCommand, "@MultipleLogon", DbType.Int16, serverSettings.MultipleLogOn);
            databaseAccessor.AddInParameter(databaseCommand, "@UseFederatedAuthentication", DbType.Int16, serverSettings.UseFederatedSecurity);
            databaseAccessor.AddInParameter(databaseCommand, "@ArchiveFinishedJobs", DbType.Int16, serverSettings.ArchiveFinishedJobs);
            databaseAccessor.AddInParameter(databaseCommand, "@AuditLogFlag", DbType.Int16, serverSettings.AuditLog);

            // The SMTP password is encrypted only when EmailPasswordChanged is set. Otherwise the
            // stored value is written unchanged. The salt is derived from the server id, so the
            // same password gives a different value on another server.
            if (serverSettings.ServerEntity.Email != null && serverSettings.ServerEntity.Email.SmtpCredentials != null && serverSettings.EmailPasswordChanged)
            {
                string passwordSalt = PasswordEncryption.GetAesSaltValue(serverSettings.ServerId);
                string securityKey = GetSecurityKey();
                serverSettings.ServerEntity.Email.SmtpCredentials.Password = PasswordEncryption.EncryptPassword(serverSettings.ServerEntity.Email.SmtpCredentials.Password, passwordSalt, securityKey);
            }

            // The internal security key is placed on the entity before serialization so that it is
            // included in the stored XML.
            serverSettings.ServerEntity.SecurityKey = GetInternalSecurityKey();
            
            string srvSettingsInXML = XmlConverter.ConvertToXml(serverSettings.ServerEntity);
            StringBuilder sbSrvSettings = new StringBuilder();
            sbSrvSettings.Append("<ServerSettingsServerEntity>");
            srvSettingsInXML = srvSettingsInXML.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
            sbSrvSettings.Append(srvSettingsInXML);
            sbSrvSettings.Append("</ServerSettingsServerEntity>");

            byte[] selfServiceSessionId = BinaryConverter.ConvertStringToByte(serverSettings.ServerEntity.LimitedUserSessionId);
            databaseAccessor.AddInParameter(databaseCommand, "@SrvSettings", DbType.String, sbSrvSettings.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(serverSettings.LastModifiedBy));

            // Empty capture settings fall back to the ones currently in GlobalSettings. If those
            // are empty too, the column is set to NULL rather than an empty string.
            if (string.IsNullOrEmpty(serverSettings.CaptureSettings))
            {
                serverSettings.CaptureSettings =  GlobalSettings.ServerSettings.CaptureSettings;
            }

            if (!string.IsNullOrEmpty(serverSettings.CaptureSettings))
            {
                // Capture settings are completed from the reporting settings before they are
                // bound, so the bound text includes those values.
                PopulateCaptureSettingsFromReportingSettings(serverSettings);
                databaseAccessor.AddInParameter(databaseCommand, "@CaptureSettings", DbType.String, serverSettings.CaptureSettings);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CaptureSettings", DbType.String, DBNull.Value);
            }
        }

        /// <summary>
        /// Runs the per-area updates in a fixed order, from cached data through to exception data.
        /// Each call handles its own slice of the settings, and thread pools receive only
        /// serverSettings.ThreadPool.
        /// </summary>
        private void ServerSettingsUpdateCommon(ServerSettings serverSettings)
        {
            UpdateServerCachedData(serverSettings);
            UpdateServerWorkQueueData(serverSettings);
            UpdateServerTimeframeData(serverSettings);
            UpdateWorkAllocationGeneralData(serverSettings);
            UpdateThreadPools(serverSettings.ThreadPool);
            UpdateServerScriptData(serverSettings);
            UpdateServerData(serverSettings);
            UpdateServerPIData(serverSettings);
            UpdateServerExceptionData(serverSettings);
        }

        private string ServerSettingsUpdateSqlCommon()
        {
            return @"UPDATE SERVER_DATA 
                            SET  RES_SKILL_LEVEL_USAGE = @UseResourceSkill,                                   
                                DATABASE_RETRY_COUNT = @DatabaseRetryCount,
                                JOB_THREADPOOL_SIZE = @JobThreadPoolSize,
                                PROC_ACTS_THRDPOOL_SIZE = @ProcActsThrdPoolSize,
                                PUSH_ACTS_THRDPOOL_SIZE = @PushActsThrdPoolSize,                                    
                                APPLY_REPORT_DATA_ACL = @ApplyDataLevelAccessRights,
                                REPORT_AUDIT_LOG_FLAG = @ReportExecutionLog,
                                SYSTEM_SESSION_ID = @SystemSessionId,
                                BAM_SYSTEM_SESSION_ID  = @BAMSessionId,
                                PASSWORD_ENC_VAL_PROGID = @PasswordEncProg,
                                USE_DEFAULT_PRELOAD_SCRIPT =@UsedefaultScript,
                                USE_FEDERATED_AUTHENTICATION =@UseFederatedAuthentication,                            
                                DEFAULT_SCRIPT_ENGINE_NAME =@DefaultScriptEngineName,
                                REPORT_DATA_ACL_SUBORDINATE = @SubordinateDataACLS,
                                JOB_ACCESS_FLAG = @JobAccess,
                                MULTIPLE_LOGON = @MultipleLogon,
                                SERVER_SETTINGS = @SrvSettings,
                                ARCHIVE_FINISHED_JOBS = @ArchiveFinishedJobs,
                                AUDIT_LOG_FLAG = @AuditLogFlag,
                                LAST_MODIFIED_BY = @LastModifiedBy,
                                LAST_MODIFIED_DATE = @LastModifiedDate,
                                CEBPM_SETTINGS = @CaptureSettings ";
        }


        #endregion Server Settings Methods


        /// <summary>
        /// Entry point for filling form ids: each top-level tree node is handed to the recursive
        /// node walker, which updates the menu's nodes in place.
        /// </summary>
        private void UpdateNavigationWithFormIDs(NavigationMenu navigationMenu, string navigationMenuid, FormIdentityCollection forms)
        {
            foreach (treenode treeNode in navigationMenu.NavigationData.treenode)
            {
                UpdateTreeNodeWithFormIDs(treeNode, navigationMenuid, forms);
            }
        }

        /// <summary>
        /// Recursive and depth-first. A node is updated only if it names a solution form, has no
        /// custom JavaScript file for that name, and has an empty formid. An existing formid is
        /// never overwritten. Child nodes are visited whatever the outcome for the parent.
        /// </summary>
        private void UpdateTreeNodeWithFormIDs(treenode treenode, string navigationMenuid, FormIdentityCollection forms)
        {
            IFormRepository rep = RepositoryFactory.CreateFormRepository();

            if (!string.IsNullOrEmpty(treenode.solutionform) && !HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, treenode.solutionform))
            {
                if (string.IsNullOrEmpty(treenode.formid))
                {
                    FormIdentity formidentity = null;
                    // The database is consulted first. The forms collection passed in serves only
                    // when the database has no form or returns one with a blank Id.
                    formidentity = GetFromIdentityFromDB(treenode, rep);
                    if (formidentity == null || string.IsNullOrWhiteSpace(formidentity.Id))
                    {
                        if (forms != null)
                        {
                            // The match is by name and ignores case: a node naming "orderform"
                            // matches a form called "OrderForm". Find returns the first match
                            // only.
                            formidentity = forms.Find(x => string.Compare(x.Name, treenode.solutionform, StringComparison.OrdinalIgnoreCase) == 0);
                        }
                    }
                    // A fallback form from the collection is assigned even if its Id is blank. If
                    // no form is found at all, formid stays empty.
                    if (formidentity != null)
                    {
                        treenode.formid = formidentity.Id;
                    }
                }
            }
            if (treenode.nodes != null)
            {
                foreach (var item in treenode.nodes)
                {
                    UpdateTreeNodeWithFormIDs(item, navigationMenuid, forms);
                }
            }
        }

        /// <summary>
        /// Looks up a form by the node's solution form name. It returns null when the repository
        /// reports FormDoesNotExist. Any other UserException is rethrown with a bare throw, which
        /// keeps its original stack trace.
        /// </summary>
        private FormIdentity GetFromIdentityFromDB(treenode treenode, IFormRepository formrepository) 
        {
            FormIdentity formidentity = null;
            try
            {
                formidentity = formrepository.GetFormIdentity(new FormIdentity { Name = treenode.solutionform });
            }
            catch (Common.ErrorHandling.UserException applicationException)
            {
                var errorCode = applicationException.ErrorCode;
                if (errorCode != ErrorCode.FormDoesNotExist)
                {
                    throw;
                }
            }

            return formidentity;
        }

        /// <summary>
        /// Rebuilds the navigation's form references: existing redirect references are deleted
        /// first, then each tree is walked to add new ones. Reversing the order would delete the
        /// references just added.
        /// </summary>
        private void UpdateFormReferenceForNavMenu(NavigationMenu navMenu, string navigationId)
        {
            DeleteNavigationRedirectReferences(navigationId);
            foreach (treenode treeNode in navMenu.NavigationData.treenode)
            {
                UpdateFormReferenceForNavMenu(treeNode, navigationId);
            }
        }

        /// <summary>
        /// For each node with a formid, a Navigation reference for the Desktop target is added
        /// under the navigation id. Children are then visited recursively, so references are added
        /// for nodes at every depth.
        /// </summary>
        private void UpdateFormReferenceForNavMenu(treenode treenode, string navId)
        {
            IFormRepository rep = RepositoryFactory.CreateFormRepository();

            if (!string.IsNullOrEmpty(treenode.formid))
            {
                rep.AddFormReference(new FormIdentity { Id = treenode.formid }, navId, FormReferenceType.Navigation, string.Empty, false, string.Empty, FormTargetDevice.Desktop);
            }

            if (treenode.nodes != null)
            {
                foreach (var item in treenode.nodes)
                {
                    UpdateFormReferenceForNavMenu(item, navId);
                }
            }
        }

        #region Form Localisation Utilities

        /// <summary>
        /// Returns the localised strings for every language except "base", but only for rows whose
        /// VERSION equals the highest version among the owner's non-base rows. For example, rows fr
        /// v1, fr v2 and de v2 return fr v2 and de v2. With no non-base rows, MAX gives NULL and
        /// the result is an empty collection.
        /// </summary>
        private LocalisationStringsCollection GetSupportingLanguageLocalisationStringsForForm(LocalisationIdentity localisationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
            // The id must be non-empty because it is converted into the binary OWNER_ID used in
            // both the outer query and the subquery.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", localisationIdentity.Id);

            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string databaseSql = @"SELECT LANGUAGE, LOCALISED_STRINGS FROM UI_LOCALISATION " +
                                      "WHERE OWNER_ID = @OwnerId AND LANGUAGE NOT LIKE @Language AND " +
                                      "VERSION = (SELECT MAX(VERSION) FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId " +
                                      "AND LANGUAGE NOT LIKE @Language)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseSql);
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, localisationIdentity.Version);
                // "base" has no wildcard characters, so NOT LIKE works as a not-equal test, under
                // the database's collation rules.
                databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, "base");

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        LocalisationStrings localisationStrings = new LocalisationStrings();
                        localisationStrings.Language = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); //LANGUAGE
                        var localisationStringsXML = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture); //LOCALISED_STRINGS
                        // Each row's LOCALISED_STRINGS column holds XML that is parsed into
                        // LocalisedString entries.
                        localisationStrings.LocalisedStrings = ResXDataGenerator.GetLocalisedStringsFromXml(localisationStringsXML);

                        localisationStringsCollection.Add(localisationStrings);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return localisationStringsCollection;
        }
        #endregion Form Localisation Utilities

        #region Localisation Related Methods
        /// <summary>
        /// Aligns a language's strings with the form's current string ids. The result follows the
        /// order of the form collection. Ids missing from the language get an entry with only the
        /// Id set, and strings the language has for ids no longer on the form are dropped. For
        /// example, form ids A,B,C and language strings B,D give the result [A (empty), B (the
        /// language's B), C (empty)].
        /// </summary>
        private LocalisedStringCollection UpdateLocalisedStrings(LocalisedStringCollection formLocalisedStringCollection, LocalisedStringCollection languageLocalisedStringCollection)
        {
            LocalisedStringCollection updatedLocalisedStringCollection = new LocalisedStringCollection();
            foreach (LocalisedString localisedString in formLocalisedStringCollection)
            {
                LocalisedString updatedLocalisedString = languageLocalisedStringCollection.FindLocalisedStringBasedOnId(localisedString.Id);
                if (updatedLocalisedString != null)
                {
                    // The language's own LocalisedString object goes into the result, not a copy
                    // made here.
                    updatedLocalisedStringCollection.Add(updatedLocalisedString);
                }
                else
                {
                    updatedLocalisedString = new LocalisedString();
                    updatedLocalisedString.Id = localisedString.Id;
                    updatedLocalisedStringCollection.Add(updatedLocalisedString);
                }
            }
            return updatedLocalisedStringCollection;
        }
        #endregion Localisation Related Methods

        #region Job Creation Resource Methods

        /// <summary>
        /// Returns the trimmed NT name of the resource that has locked the schedule, through
        /// LOCKED_BY joined to RESOURCE_ID. With no lock, no matching schedule or an empty name, it
        /// returns an empty string. Only the first row is read.
        /// </summary>
        private string GetSchedulerResourceName(string scheduleId)
        {
            string schedulerResourceName = string.Empty;
            string databaseSql = string.Empty;

            try
            {
                // The schedule id filter sits in the ON clause of an inner join, so it limits the
                // result just as a WHERE clause would.
                databaseSql = @"SELECT R.NT_NAME FROM NT_RESOURCE R INNER JOIN
                        JOB_CREATION_SCHEDULE S ON S.LOCKED_BY = R.RESOURCE_ID AND S.UNIQUE_ID=@scheduleId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseSql);
                databaseAccessor.AddInParameter(databaseCommand, "@scheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        schedulerResourceName = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); //NT_RESOURCE - NT_NAME
                        // The name is trimmed because it may carry trailing spaces, for example
                        // from a fixed-width column. Null or empty names are returned unchanged.
                        schedulerResourceName = string.IsNullOrEmpty(schedulerResourceName) ? schedulerResourceName : schedulerResourceName.Trim();
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return schedulerResourceName;
        }
        #endregion Job Creation Resource Methods
    }
}
