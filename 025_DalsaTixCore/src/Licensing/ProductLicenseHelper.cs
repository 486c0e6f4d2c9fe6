#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Galtarix.SAL.Client;
using Galtarix.SAL.Inf;
using Galtarix.Licensing.Activation;
using Galtarix.SAL.Client.Constants;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Server;
using Galtarix.Licensing.SharedData;
using ActivationLicenseTypes = Galtarix.Licensing.Activation.LicenseTypes;
using GlobalSettings = DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.Licensing
{
    using Exception = global::System.Exception;
    using SystemException = global::DalsaTix.Common.ErrorHandling.SystemException;

    /// <summary>
    /// Exposed methods to manage License
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public partial class ProductLicenseHelper
    {
        /// <summary>
        /// Text form of the field delimiter used in decrypted license strings. Within this class
        /// the decryption splits with elementSeperator instead, so changing this value alone has no
        /// effect on parsing.
        /// </summary>
        private string seperator = "|||";

        /// <summary>
        /// String.Split with a char array splits at every single '|', so a plain text such as
        /// "50|||1" first yields "50", "", "", "1". RemoveEmptyEntries in DecryptLicenseSettings
        /// then drops the empty pieces and leaves "50" and "1". A field value that itself held a
        /// '|' would be cut in two and shift every later field by one position.
        /// </summary>
        private char[] elementSeperator = new char[] { '|', '|', '|' };

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ProductLicenseHelper()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the Licensed User Count.
        /// </summary>
        /// <returns>The number of licensed users.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This needs to be a method")]
        public int GetLicensedUserCount()
        {
            // Reads the stored license through GetLicenseSettings, so it throws the same user or
            // system exceptions when the license is missing or cannot be decrypted. The count is
            // only returned; it is not compared with the users that exist.
            return GetLicenseSettings().NumberOfUsers;
        }

        /// <summary>
        /// Determine if the license is valid.
        /// </summary>
        /// <param name="dateToCompare">The date to be compared with.</param>
        /// <returns>True if it is valid, false if is not.</returns>
        public bool IsLicenseDateValid(DateTime dateToCompare)
        {
            // A license with no start date counts as valid for any date, and one with a start date
            // is valid up to its start plus ValidityPeriodInMonths. Reading the settings here
            // skips the expiry check, so an expired license is still loaded and then judged by
            // ValidateLicenseDate.
            ProductLicenseSettings licenseSetting = GetLicenseSettings();
            return ValidateLicenseDate(dateToCompare, licenseSetting);
        }

        /// <summary>
        /// Gets the license.
        /// </summary>
        /// <returns>The license.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this needs to be a method")]
        public ProductLicenseSettings GetLicenseSettings()
        {
            // This empty instance is never returned: the try either replaces it with the decrypted
            // settings or the catch throws.
            ProductLicenseSettings productLicenseSettings = new ProductLicenseSettings();
            try
            {
                // The repository returns the encrypted license string stored for the server. A
                // null result is stopped by the not-null check in DecryptLicenseSettings, and a
                // malformed one fails while decrypting or parsing, which the inner overload
                // reports as a system exception.
                string productLicense = RepositoryFactory.CreateServerRepository().GetLicense();
                LicenseValidationOptions options = new LicenseValidationOptions();
                // Reading only decodes the license: expiry and user count are switched off, so an
                // expired or over-used license can still be read and shown, and the checks are
                // left to UpdateLicenseSettings and ValidateTenantLicense.
                options.ValidateExpiry = false;
                options.ValidateResources = false;
                productLicenseSettings = this.GetLicenseSettings(productLicense, options);
            }
            catch (Exception ex)
            {
                // User and system exceptions from the inner overload are rethrown unchanged so
                // their error codes survive. Anything else, such as a repository failure, is
                // wrapped with the database retrieval error code and kept as the inner exception.
                if (ex is UserException || ex is SystemException)
                {
                    throw;
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromDatabase, ex);
            }

            return productLicenseSettings;
        }

        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="options">The validation options.</param>
        /// <returns>The license setting</returns>
        public ProductLicenseSettings GetLicenseSettings(string licenseKey, LicenseValidationOptions options)
        {
            ProductLicenseSettings productLicenseSettings = null;
            try
            {
                // Decryption runs before the options check, so a null or malformed key fails first
                // even when options is also null.
                productLicenseSettings = this.DecryptLicenseSettings(licenseKey);
                ArgumentValidator.ValidateForNotNull("options", options);
                // The caller's options object is changed: resource validation is forced off
                // whatever was passed, so only the expiry flag takes effect here. An empty
                // connection string is passed because no resources are counted on this path.
                options.ValidateResources = false;
                this.ValidateLicenseSetting(productLicenseSettings, options, string.Empty);
            }
            catch (UserException)
            {
                throw;
            }
            catch (Exception)
            {
                // Every failure other than a user exception, including a decryption or
                // number-parsing error from a malformed key and the expired-license system
                // exception, is reported as the same database retrieval system exception with no
                // inner exception, so the original cause is not attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromDatabase, null);
            }

            return productLicenseSettings;
        }

        /// <summary>
        /// Update License Settings.
        /// </summary>
        /// <param name="productLicenseSettings">The product license settings.</param>
        public void UpdateLicenseSettings(ProductLicenseSettings productLicenseSettings)
        {
            // A null settings object is rejected before the try, so that failure keeps its own
            // argument error rather than being turned into the database error code.
            ArgumentValidator.ValidateForNotNull("ProductLicenseSettings", productLicenseSettings);
            try
            {
                // The key is made before validation. GenerateLicenseKey hands the settings to
                // EncryptLicenseSettings, which throws NotSupportedException, and the catch below
                // reports that as a system exception.
                var encryptedLicenseKey = this.GenerateLicenseKey(productLicenseSettings);
                IServerRepository svrRepository = RepositoryFactory.CreateServerRepository();
                LicenseValidationOptions options = new LicenseValidationOptions();
                // Unlike reading, saving checks expiry against the current time and compares users
                // plus external users with NumberOfUsers, counted with an empty connection string.
                options.ValidateExpiry = true;
                options.ValidateResources = true;
                this.ValidateLicenseSetting(productLicenseSettings, options, string.Empty);
                // The license is written only after key generation and validation both pass, so a
                // rejected license leaves the stored one as it was.
                svrRepository.SaveLicense(encryptedLicenseKey);
            }
            catch (Exception)
            {
                // Every failure, including the expired-license and user-count system exceptions
                // raised by validation, is replaced by the same database retrieval error with no
                // inner exception, so callers cannot tell the causes apart from the code alone.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromDatabase, null);
            }
        }

        /// <summary>
        /// Generates the license key.
        /// </summary>
        /// <param name="productLicenseSettings">The product license settings.</param>
        /// <returns>The encrypted license key</returns>
        public string GenerateLicenseKey(ProductLicenseSettings productLicenseSettings)
        {
            // Keys are not produced here: EncryptLicenseSettings throws NotSupportedException for
            // any input, so every caller of this method gets that exception.
            return this.EncryptLicenseSettings(productLicenseSettings);
        }

        /// <summary>
        /// Validates the tenant license.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        public void ValidateTenantLicense(Tenant tenant)
        {
            ProductLicenseSettings productLicenseSettings = null;
            try
            {
                // Unlike GetLicenseSettings, this checks the tenant's own encrypted license rather
                // than the server's, and counts users in the tenant's database through the
                // tenant's connection string. Both expiry and user count are enforced, so an
                // expired license or too many users throws a system exception.
                ArgumentValidator.ValidateForNotNull("Tenant", tenant);
                productLicenseSettings = this.DecryptLicenseSettings(tenant.License);
                LicenseValidationOptions options = new LicenseValidationOptions();
                options.ValidateExpiry = true;
                options.ValidateResources = true;
                this.ValidateLicenseSetting(productLicenseSettings, options, tenant.ConnectionString);
            }
            catch (Exception ex)
            {
                if (ex is UserException || ex is SystemException)
                {
                    throw;
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromDatabase, ex);
            }
        }

        /// <summary>
        /// Gets the license servers.
        /// </summary>
        /// <returns>The license servers</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "need this ToolBarLocation raise inner Exception")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "need this for testing")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public LicenseServers GetLicenseServers()
        {
            // Returned with no primary or backup entry on Azure, where the server list is not
            // loaded, and when the client reports error 7004.
            LicenseServers licenseServerSettings = new LicenseServers();
            SALicServerInfoArray serverInfoArray = null;
            try
            {
                // The connection is used only to read the saved server list and is disposed before
                // the list is copied into the result.
                using (SALicClientConnection client = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    client.Init(opts);

                    // On Azure no server list is read, so serverInfoArray stays null and the
                    // result keeps both server properties unset.
                    if (!ConfigSettings.IsAzure())
                        serverInfoArray = client.LoadServerInfoList();
                }

                if (serverInfoArray != null)
                {
                    LicenseServer primaryLicenseServer = new LicenseServer();
                    LicenseServer backupLicenseServer = new LicenseServer();
                    // Name, port and HTTPS flag are copied into plain LicenseServer objects. The
                    // backup entry is copied the same way as the primary, and callers such as
                    // GetOnPremiseLicenseSettings and SaveLicenseServers test the backup name for
                    // emptiness before using it.
                    SALicServerInfo serverInfo = serverInfoArray.GetPrimaryServer();
                    primaryLicenseServer.Name = serverInfo.Name;
                    primaryLicenseServer.PortNumber = serverInfo.PortNumber;
                    primaryLicenseServer.EnableHttps = serverInfo.EnableHttps;
                    licenseServerSettings.PrimaryLicenseServer = primaryLicenseServer;

                    serverInfo = serverInfoArray.GetBackupServer();
                    backupLicenseServer.Name = serverInfo.Name;
                    backupLicenseServer.PortNumber = serverInfo.PortNumber;
                    backupLicenseServer.EnableHttps = serverInfo.EnableHttps;
                    licenseServerSettings.BackupLicenseServer = backupLicenseServer;
                }
            }
            catch (SALicClientException ex)
            {
                // Error 7004 is not fatal here: it is logged as a fault and the still-empty
                // settings are returned instead of throwing.
                if (ex != null && ex.Error == 7004)
                {
                    ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    return licenseServerSettings;
                }

                //We could not connect with license server and can't retrieve information
                ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseServers, ex);
                // The thrown exception carries the retrieval error text and, when there is an
                // inner exception, its message joined after " : ", giving "message : inner
                // message". The client exception itself is not attached to what is thrown.
                string message = ErrorStrings.GetErrorString(ErrorCode.FailedToRetrieveProductLicenseServers);

                if (ex.InnerException != null)
                {
                    throw new Exception(message + " : " + ex.InnerException.Message);
                }

                throw new Exception(message);
            }
            catch (Exception ex)
            {
                //We could not connect with license server and can't retrieve information
                ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseServers, ex);
                string message = ErrorStrings.GetErrorString(ErrorCode.FailedToRetrieveProductLicenseServers);

                if (ex.InnerException != null)
                {
                    throw new Exception(message + " : " + ex.InnerException.Message);
                }

                throw new Exception(message);
            }

            return licenseServerSettings;
        }

        /// <summary>
        /// Saves the license servers.
        /// </summary>
        /// <param name="licenseServers">The license servers.</param>
        public void SaveLicenseServers(LicenseServers licenseServers)
        {
            // Both server entries must be present, although the backup may have an empty name,
            // which makes it be left out below.
            ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);
            ArgumentValidator.ValidateForNotNull("PrimaryLicenseServer", licenseServers.PrimaryLicenseServer);
            ArgumentValidator.ValidateForNotNull("BackupLicenseServer", licenseServers.BackupLicenseServer);

            SALicServerInfoArray serverInfoArray;
            LicenseServer primaryServer = licenseServers.PrimaryLicenseServer;
            LicenseServer backupServer = licenseServers.BackupLicenseServer;

            try
            {
                using (SALicClientConnection client = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;

                    // The list is built from scratch from the two entries passed in, not from the
                    // list already saved, and the constructor values are passed as given.
                    serverInfoArray = new SALicServerInfoArray(30, 300, false);
                    serverInfoArray.SetPrimaryServer(new SALicServerInfo(primaryServer.Name, primaryServer.PortNumber, false, primaryServer.EnableHttps));
                    // A backup with a null or empty name is not added, so the saved list then
                    // holds only the primary.
                    if (!string.IsNullOrEmpty(backupServer.Name))
                    {
                        serverInfoArray.SetBackupServer(new SALicServerInfo(backupServer.Name, backupServer.PortNumber, false, backupServer.EnableHttps));
                    }
                    // The list is saved on a connection that has not been initialised; the check
                    // that the new list can be used comes after, in ValidateExistingLicenseServer.
                    client.SaveServerInfoList(serverInfoArray);
                }

                // A fresh stateless connection is initialised against the new list, and a failure
                // there is reported with the save-settings error code.
                ValidateExistingLicenseServer();
            }
            catch (Exception ex)
            {
                // Only user exceptions pass through unchanged. A system exception from the
                // validation step is wrapped a second time with the update error code, so the
                // save-settings code becomes the inner exception.
                if (ex is UserException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToUpdateProductLicenseServers, ex);
            }
        }

        /// <summary>
        /// Requests the shared feature licenses.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="licenseType">Type of the license.</param>
        /// <param name="numberOfLicenseRequested">The number of license requested.</param>
        /// <param name="challenge">The challenge.</param>
        /// <returns>LicenseInfo Information</returns>
        public LicenseInfo RequestSharedFeatureLicenses(string connectionString, int licenseType, long numberOfLicenseRequested, int challenge)
        {
            LicenseInfo licenseInfo = new LicenseInfo();
            try
            {
                // LicenseInfo makes the request itself; this method only translates client errors.
                // Error 8001 becomes the can't-connect error and every other client error the
                // check-license error, both carrying the client's message, while exceptions of
                // other types reach the caller unwrapped.
                licenseInfo.RequestSharedFeatureLicenses(connectionString, licenseType, numberOfLicenseRequested, challenge);
            }
            catch (SALicClientException ex)
            {
                if (ex.Error == 8001)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.CantConnectToServer, ex, ex.Message);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToCheckLicense, ex, ex.Message);
            }

            return licenseInfo;
        }

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="serverName">The server name.</param>
        public void ActivateProductLicense(string activationCode, string serverName)
        {
            // Only null is rejected; an empty activation code reaches Activate unchanged.
            ArgumentValidator.ValidateForNotNull("activationCode", activationCode);

            // The given server is saved into the stored list before activating, and in a
            // single-tenant deployment a name whose host matches the backup updates the backup's
            // port. A null or empty serverName skips this step.
            this.ConstructLicenseServers(serverName);

            string testServerName = string.Empty;
            Int32 testServerPort;
            // serverName must not be null at this point, because ExtractServerNameAndPort splits
            // it at ':'. The port is parsed but only the host part is used, so a non-numeric port
            // still throws.
            this.ExtractServerNameAndPort(serverName, out testServerName, out testServerPort);
            using (SALicClientConnection client = new SALicClientConnection())
            {
                // Outside Azure the host from serverName is pinned with SetExplicitServerName
                // before Init; on Azure, or when the host is empty, the client's default server is
                // used.
                if (!ConfigSettings.IsAzure())
                {
                    if (!string.IsNullOrEmpty(testServerName))
                    {
                        client.SetExplicitServerName(testServerName);
                    }
                }

                SALicClientOptions option = new SALicClientOptions();
                option.DebugName = "TaldeRo License Server";
                option.Stateless = true;
                client.Init(option);
                // Retry is switched off after Init and before Activate. Activation errors are not
                // caught in this method and reach the caller as the client raised them.
                client.Retry = false;
                client.Activate(activationCode);
            }
        }

        /// <summary>
        /// Checks the system license for REST service.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <param name="challenge">The challenge.</param>
        /// <returns>license result</returns>
        public LicenseResult CheckSystemLicenseForRESTService(int licenseId, int challenge)
        {
            // Starts as a plain Exception so the ref argument is not null. If the client leaves it
            // untouched, ErrorMessage gets that default message; it ends without an ErrorMessage
            // only when the client sets it to null.
            Exception exception = new Exception();
            LicenseResult licenseResult = new LicenseResult();

            using (SALicClientConnection client = new SALicClientConnection())
            {
                SALicClientOptions option = new SALicClientOptions();
                option.DebugName = "TaldeRo License Server";
                option.Stateless = true;
                client.Init(option);

                // The challenge goes in by reference and the value the client writes back is
                // copied into the result together with the availability flag.
                licenseResult.Available = client.IsFeatureLicenseAvailable(licenseId, ref challenge, ref exception);
                licenseResult.Challenge = challenge;

                if (exception != null)
                {
                    licenseResult.ErrorMessage = exception.Message;
                }

                return licenseResult;
            }
        }

        /// <summary>
        /// Gets the license statistics.
        /// </summary>
        /// <returns>License Statistics</returns>
        public LicenseStatistics GetLicenseStatisticsForREST()
        {
            LicenseStatistics licenseStatistics = new LicenseStatistics();
            // Servers must exist before GetLicenseStatistics runs, because each call appends one
            // server summary to it.
            licenseStatistics.Servers = new LicenseServerSummaryCollection();

            // The primary pass also loads the saved server list and fills PrimaryServer and
            // BackupServer, so the backup pass below depends on it running first.
            this.GetLicenseStatistics(licenseStatistics, true);

            // A second summary is added only when a backup name was found. On Azure the list is
            // not loaded, BackupServer stays unset and only the primary summary is returned.
            if (!string.IsNullOrEmpty(licenseStatistics.BackupServer))
            {
                this.GetLicenseStatistics(licenseStatistics, false);
            }

            return licenseStatistics;
        }

        /// <summary>
        /// Sets the name of the license.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <param name="name">The name.</param>
        public void SetLicenseName(int licenseId, string name)
        {
            try
            {
                // Uses SALicClientSimple, initialised without the Stateless option that most calls
                // here set. Any exception from Init or SetLicenseName is rethrown as it is.
                using (var client = new SALicClientSimple())
                {
                    var opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    client.Init(opts);

                    client.SetLicenseName(licenseId, name);
                }
            }
            catch
            {
                throw;
            }            
        }

        /// <summary>
        /// Activates the azure product license manually.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        public void ActivateAzureProductLicenseManually(string activationCode)
        {
            ArgumentValidator.ValidateForNotNull("activationCode", activationCode);
            // Same sequence as ActivateProductLicense but without saving server settings or
            // pinning a server name, so the code goes to the client's default server.
            using (SALicClientConnection client = new SALicClientConnection())
            {
                SALicClientOptions option = new SALicClientOptions();
                option.DebugName = "TaldeRo License Server";
                option.Stateless = true;
                client.Init(option);
                client.Retry = false;
                client.Activate(activationCode);
            }
        }

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="serverName">The server name.</param>
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "OK")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public void ActivateProductLicenseAutomatically(string serialNumber, string productCode, string machineId, string serverName)
        {
            // machineId and serverName may be null; each choice changes the path below.
            ArgumentValidator.ValidateForNotNull("serialNumber", serialNumber);
            ArgumentValidator.ValidateForNotNull("productCode", productCode);

            try
            {
                // Stores the server first, which does nothing for a null or empty serverName. When
                // a name is set outside a multitenant deployment, only its host before ':' is
                // pinned, so "lic01:4000" pins "lic01".
                this.ConstructLicenseServers(serverName);
                using (SALicClientConnection client = new SALicClientConnection())
                {
                    //In case of Multi tenant, server name will be null and there will be no explicit server
                    if (!ApplicationSettings.IsMultitenantDeployment && !string.IsNullOrEmpty(serverName))
                        client.SetExplicitServerName(serverName.Split(':')[0]);

                    // The explicit server, when set above, is applied before Init, as in the other
                    // methods that pin a server.
                    SALicClientOptions option = new SALicClientOptions();
                    option.DebugName = "TaldeRo License Server";
                    option.Stateless = true;
                    client.Init(option);

                    // The server version must be a version string that System.Version can parse,
                    // for example "5.1"; an empty or malformed value makes new Version throw
                    // before any code is requested.
                    string serverVersion = client.GetActivationCodeVersion();
                    SALicAutoActivator autoActivator = new SALicAutoActivator();
                    // These retry settings apply to each RequestActivationCode2 call in the loop
                    // below, so a machine id that keeps failing uses its full set of retries
                    // before the next id is tried.
                    autoActivator.Retries = 3;
                    autoActivator.TimeBetweenRetries = 1000;  //1 Second

                    string activationCode = string.Empty;
                    // The single slot holds the supplied id. It is replaced by the client's full
                    // list only when no id was given and the deployment is not multitenant, so a
                    // multitenant call without an id tries a single null id.
                    string[] machineIds = new string[1];

                    if (machineId == null && !ApplicationSettings.IsMultitenantDeployment)
                        machineIds = client.GetMachineIDs();
                    else
                        machineIds[0] = machineId;

                    Exception lastException = null;
                    // Machine ids are tried in order and the first one that returns a code ends
                    // the loop; failures are remembered rather than thrown until every id has been
                    // tried.
                    foreach (var id in machineIds)
                    {
                        try
                        {
                            activationCode = autoActivator.RequestActivationCode2(serialNumber, productCode, id, false, new Version(serverVersion));
                            break;
                        }
                        catch (Exception ex)
                        {
                            lastException = ex;
                        }
                    }

                    // Only the last failure is rethrown, and only when no id produced a code; the
                    // exceptions from earlier ids are not kept.
                    if (string.IsNullOrEmpty(activationCode) && lastException != null)
                        throw lastException;

                    Logger.LogMessage("Before ActivateProductLicenseAutomatically() ::client.Activate : ", LogCategory.Debug);

                    // With retries off, the server is pinged right before the code is applied, and
                    // exceptions from either call go to the handlers below.
                    client.Retry = false;
                    client.Ping();
                    client.Activate(activationCode);

                    Logger.LogMessage("After ActivateProductLicenseAutomatically() ::client.Activate : ", LogCategory.Debug);

                }
            }
            catch (SALicClientException ex)
            {
                Logger.LogMessage("Activation failed for serial number: " + serialNumber, LogCategory.Debug);
                // A client error 5000 whose message contains the name of error code 6003 becomes
                // the inactive-component error carrying the serial number. Any other client error
                // is rethrown with throw ex, which restarts its stack trace at this line.
                if (ex.Error == 5000)
                {
                    if (ex.Message.Contains(((SALicErrorCodes)6003).ToString()))
                        throw ExceptionHandler.CreateSystemException(ErrorCode.CantConnectToServerInactiveComponent, ex, serialNumber);
                }
                throw ex;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        public string GetProductLicenseActivationCode(string serialNumber, string productCode, string machineId)
        {
            ArgumentValidator.ValidateForNotNull("serialNumber", serialNumber);
            ArgumentValidator.ValidateForNotNull("productCode", productCode);
            // All three inputs are required here, unlike the automatic activation path, which can
            // look up machine ids itself.
            ArgumentValidator.ValidateForNotNull("machineId", machineId);

            using (SALicClientConnection client = new SALicClientConnection())
            {
                SALicClientOptions option = new SALicClientOptions();
                option.DebugName = "TaldeRo License Server";
                option.Stateless = true;
                client.Init(option);
                SALicAutoActivator autoActivator = new SALicAutoActivator();
                autoActivator.Retries = 3;
                autoActivator.TimeBetweenRetries = 1000;  //1 Second

                // The version is read from the default server after Init. The code is only
                // requested and returned, not applied, so nothing on the license server changes.
                string serverVersion = client.GetActivationCodeVersion();

                return autoActivator.RequestActivationCode2(serialNumber, productCode, machineId, false, new Version(serverVersion));
            }
        }

        /// <summary>
        /// Gets the machine id.
        /// </summary>
        /// <returns>The machine id</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is Ok")]
        public string GetMachineId()
        {
            using (SALicClientConnection client = new SALicClientConnection())
            {
                // The connection is not initialised before the machine id is read, unlike the
                // calls that talk to a chosen server.
                return client.GetMachineID();
            }
        }

        /// <summary>
        /// Gets the License Server Version.
        /// </summary>
        /// <returns>The License Server Version.</returns>
        public string GetLicenseServerVersion()
        {
            using (var client = new SALicClientConnection())
            {
                return client.GetActivationCodeVersion();
            }
        }

        /// <summary>
        /// Gets the azure license machine id.
        /// </summary>
        /// <returns>azure product license machine id</returns>
        public string GetAzureLicenseMachineId()
        {
            // Reads a static value from the licensing library without opening any connection.
            return LicStaticInfo.GaltarixMachineId;
        }

        /// <summary>
        /// Gets the product licenses.
        /// </summary>
        /// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">The optional parameter to check for expired licenses</param>
        /// <returns>The product licenses</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public ProductLicenses GetProductLicenses(LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            // The three collections are filled from one server snapshot and attached to the result
            // only after the connection is disposed.
            ProductLicenses productLicenses = new ProductLicenses();
            SystemLicenseCollection systemLicenses = new SystemLicenseCollection();
            StationLicenseCollection stationLicenses = new StationLicenseCollection();
            VolumeLicenseCollection volumeLicenses = new VolumeLicenseCollection();
            string explicitServerName = string.Empty;
            try
            {
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    // On Azure or with a null licenseServer, explicitServerName stays empty and
                    // the info call below uses the client's default server.
                    if (!ConfigSettings.IsAzure() && licenseServer != null)
                    {
                        licClient.SetExplicitServerName(licenseServer.Name);
                        explicitServerName = licenseServer.Name;
                    }

                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    licClient.Init(opts);
                    // The session count is reported as license type 99 for this server unless this
                    // is a multitenant deployment without a tenant code. The condition reduces to:
                    // not multitenant, or the tenant code is set.
                    if (!ApplicationSettings.IsMultitenantDeployment || (ApplicationSettings.IsMultitenantDeployment && !string.IsNullOrEmpty(ApplicationSettings.TenantCode)))
                    {
                        try
                        {
                            ServerReader serverReader = new ServerReader();
                            int licenseCount = serverReader.GetLoggedOnUserSessionCount();
                            LicenseInfo licenseInfo = new LicenseInfo();

                            licenseInfo.RequestSharedFeatureLicenses(GlobalSettings.ServerId, 99, licenseCount, 0);
                        }
                        //Printing exception to log file so the activation process can continue even when the server is not activated
                        catch (Exception e)
                        {
                            ExceptionHandler.ProcessException(e);
                        }
                    }

                    // Server info is read through a second connection opened by
                    // GetServerInfoUsingClientConnection; only the server name chosen above is
                    // shared with licClient.
                    LicenseServerInfo serverInfo = this.GetServerInfoUsingClientConnection(explicitServerName, getExpiredLicenses);
                    // getExpiredLicenses decides inside PopulateLicenseClientInfo whether expired
                    // entries reach this sorting step at all.
                    this.PopulateLicenseCollection(serverInfo.LicensesInformation, systemLicenses, volumeLicenses, stationLicenses);
                }

                productLicenses.SystemLicenseCollection = systemLicenses;
                productLicenses.StationLicenseCollection = stationLicenses;
                productLicenses.VolumeLicenseCollection = volumeLicenses;
                // LicenseDetails comes from yet another connection to the same server through
                // GetProductLicense. Any failure in these steps, including one already wrapped
                // there, is wrapped again as a license retrieval failure.
                productLicenses.LicenseDetails = this.GetProductLicense(licenseServer);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetriveLicense, ex);
            }

            return productLicenses;
        }

        /// <summary>
        /// Gets the volume licenses.
        /// </summary>
        /// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">if set to <c>true</c> [get expired licenses].</param>
        /// <returns>The volume licenses</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public VolumeLicenseCollection GetVolumeLicenses(LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            VolumeLicenseCollection volumeLicenses = new VolumeLicenseCollection();
            string explicitServerName = string.Empty;
            try
            {
                // The name chosen here takes effect only through explicitServerName, because
                // GetServerInfoUsingClientConnection opens its own connection. Unlike
                // GetProductLicenses, no session count is reported first and only volume rows are
                // built.
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    if (!ConfigSettings.IsAzure() && licenseServer != null)
                    {
                        licClient.SetExplicitServerName(licenseServer.Name);
                        explicitServerName = licenseServer.Name;
                    }

                    LicenseServerInfo serverInfo = this.GetServerInfoUsingClientConnection(explicitServerName, getExpiredLicenses);
                    this.PopulateVolumeLicenseCollection(serverInfo.LicensesInformation, volumeLicenses);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetriveLicense, ex);
            }

            return volumeLicenses;
        }

        /// <summary>
        /// Determines whether [has license activated].
        /// </summary>
        /// <returns>returns true/false</returns>
        public bool HasLicenseActivated()
        {
            try
            {
                using (var client = new SALicClientTenantManagement())
                {
                    // Activation is judged only by whether tenant management reports both a
                    // product code and a serial number; if either is null or empty the result is
                    // false.
                    string productCode = client.ProductCode;
                    string serialNumber = client.SerialNumber;

                    if (string.IsNullOrEmpty(productCode) || string.IsNullOrEmpty(serialNumber))
                        return false;
                }
            }
            catch (SALicClientException ex)
            {
                // Client error 8081 is also read as not activated; every other client error
                // reaches the caller.
                if (ex.Error == 8081)
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }

            return true;
        }

        /// <summary>
        /// Allocates the licenses for on premises tenant.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        /// <param name="deploymentAllocation">The deployment allocation.</param>
        public void AllocateLicensesForOnPremisesTenant(string tenantCode, DeploymentLicenseAllocation deploymentAllocation)
        {
            ArgumentValidator.ValidateForNotNull("deploymentAllocation", deploymentAllocation);
            // Station and volume allocations are merged into one list, stations first, and sent in
            // a single ActivateTenant call.
            List<ActivationLicenseTypes.LicenseType> allocationList = new List<ActivationLicenseTypes.LicenseType>();
            foreach (StationLicenseAllocation stationLicenseAllocation in deploymentAllocation.StationLicenses)
            {
                // Maximum is narrowed with Convert.ToInt32, which throws OverflowException rather
                // than wrapping when the value is outside the int range, so such an allocation
                // fails before anything is sent.
                allocationList.Add(new ActivationLicenseTypes.StationLicense(stationLicenseAllocation.LicenseId, Convert.ToInt32(stationLicenseAllocation.Maximum)));
            }

            foreach (VolumeLicenseAllocation volumeLicenseAllocation in deploymentAllocation.VolumeLicenses)
            {
                // PeriodicVolumeTime is cast by number to the library's PeriodEnum, so the two
                // enumerations must use the same numeric values; the last constructor argument is
                // passed as 0.
                allocationList.Add(new ActivationLicenseTypes.VolumeLicense(volumeLicenseAllocation.LicenseId, (ActivationLicenseTypes.VolumeLicense.PeriodEnum)volumeLicenseAllocation.PeriodicVolumeTime, Convert.ToInt32(volumeLicenseAllocation.Maximum), 0));
            }

            using (SALicClientTenantManagement client = new SALicClientTenantManagement())
            {
                client.ActivateTenant(allocationList, tenantCode, deploymentAllocation.DeploymentType);
            }
        }

        /// <summary>
        /// Gets the on premises tenant license allocations.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <returns>The tenant license allocation</returns>
        public DeploymentLicenseAllocation GetOnPremisesTenantLicenseAllocations(string tenantCode, string deploymentType)
        {
            DeploymentLicenseAllocation deploymentAllocation = null;
            // Tenant code and deployment type are compared case-insensitively through
            // ToUpperInvariant, and the first match wins. Both arguments must be non-null, since
            // each is upper-cased inside the predicate.
            TenantLicenseAllocation tenantLicenseAllocation = SALicClientTenantManagement.GetAllTenantAllocations(ApplicationSettings.TenantDBConnectionString, deploymentType).FirstOrDefault(a => a.GetTenantCode().ToUpperInvariant() == tenantCode.ToUpperInvariant() && a.GetDeploymentType().ToUpperInvariant() == deploymentType.ToUpperInvariant());
            // With no matching allocation the method returns null, not an empty allocation.
            if (tenantLicenseAllocation != null)
            {
                deploymentAllocation = this.ConvertLicenseTypeCollectionToDeploymentLicenseAllocation(tenantLicenseAllocation.AllocatedLicenses, deploymentType);
            }

            return deploymentAllocation;
        }

        /// <summary>
        /// Ons the premises activate product license automatically.
        /// </summary>
        /// <param name="licenseDetails">The license details.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        public void OnPremisesActivateProductLicenseAutomatically(LicenseDetails licenseDetails, string deploymentType, string backupServerName)
        {
            ArgumentValidator.ValidateForNotNull("LicenseDetails", licenseDetails);

            //Get the activation code automatically if MachineId is null
            SALicAutoActivator autoActivator = new SALicAutoActivator();
            autoActivator.Retries = 3;
            autoActivator.TimeBetweenRetries = 1000;  //1 Second
            string activationCode;

            // Machine id and server version are fetched only when no machine id was supplied. A
            // caller that supplies the id must also supply ServerVersion, which new Version parses
            // below.
            if (string.IsNullOrEmpty(licenseDetails.MachineId))
            {
                using (SALicClientConnection client = new SALicClientConnection())
                {
                    // With a backup name, the connection is pinned to that server and initialised
                    // before the reads; without one, the reads go through the connection as
                    // constructed.
                    if (!string.IsNullOrEmpty(backupServerName))
                    {
                        client.SetExplicitServerName(backupServerName);
                        SALicClientOptions option = new SALicClientOptions();
                        option.DebugName = "TaldeRo License Server";
                        option.Stateless = true;
                        client.Init(option);
                    }

                    licenseDetails.MachineId = client.GetMachineID();
                    licenseDetails.ServerVersion = client.GetActivationCodeVersion();
                }
            }

            // The code is requested with the retry settings above; with a supplied machine id this
            // is the only call made to the activation service.
            activationCode = autoActivator.RequestActivationCode2(licenseDetails.SerialNumber, licenseDetails.ProductCode, licenseDetails.MachineId, false, new Version(licenseDetails.ServerVersion));

            // The code is applied to the backup server when backupServerName is set, otherwise to
            // the license server through tenant management.
            this.OnPremisesActivateProductLicense(activationCode, deploymentType, backupServerName);
        }

        /// <summary>
        /// Ons the premises activate product license.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        public void OnPremisesActivateProductLicense(string activationCode, string deploymentType, string backupServerName)
        {
            // An empty backup name sends the code to ActivateLicenseServer along with the
            // deployment type; a named backup ignores deploymentType and activates that server
            // directly.
            if (string.IsNullOrEmpty(backupServerName))
            {
                using (SALicClientTenantManagement client = new SALicClientTenantManagement())
                {
                    client.ActivateLicenseServer(activationCode, deploymentType);
                }
            }
            else
            {
                this.ActivateBackupServerLicense(activationCode, backupServerName);
            }
        }

        /// <summary>
        /// Activates the backup server license.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="backupServerName">Name of the backup server.</param>
        public void ActivateBackupServerLicense(string activationCode, string backupServerName)
        {
            // Unlike ActivateProductLicense, empty strings are rejected here and the saved server
            // list is not changed.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("activationCode", activationCode);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("backupServerName", backupServerName);

            string testServerName = string.Empty;
            Int32 testServerPort;
            // The port is parsed but not used; a non-numeric port such as in "lic01:abc" still
            // makes Int32.Parse throw FormatException before any connection is opened.
            this.ExtractServerNameAndPort(backupServerName, out testServerName, out testServerPort);
            using (SALicClientConnection client = new SALicClientConnection())
            {
                // The host part is pinned on every deployment, Azure included, before Init.
                client.SetExplicitServerName(testServerName);
                SALicClientOptions option = new SALicClientOptions();
                option.DebugName = "TaldeRo License Server";
                option.Stateless = true;
                client.Init(option);
                client.Retry = false;
                client.Activate(activationCode);
            }
        }

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <returns>The product license</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method")]
        public ProductLicenseSettings GetProductLicense()
        {
            // A null server lets GetProductLicense use the client's default server.
            return this.GetProductLicense(null);
        }

        /// <summary>
        /// Gets TaldeRo Shared Feature License Summary.
        /// </summary>
        /// <returns>Returns TaldeRo Shared Feature License Summary</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public LicenseInfoCollection GetSharedFeatureLicenseSummary()
        {
            // Filled with one entry per licensed user or volume type; the collection stays empty
            // when none of those types is licensed.
            LicenseInfoCollection licenseInfoCollection = new LicenseInfoCollection();
            using (SALicClientConnection client = new SALicClientConnection())
            {
                SALicClientOptions opts = new SALicClientOptions();
                opts.DebugName = "TaldeRo";
                opts.Stateless = true;
                client.Init(opts);

                // Thresholds come from the global server settings and are copied into each entry;
                // ProcessLicenseVolumeEscalations compares them with usage.
                LicenseVolumeThresholdSettings licenseVolumeThresholdSettings = GlobalSettings.ServerSettings.ServerEntity.LicenseThresholdSettings;

                // The serial number and, outside Azure, the primary server name are read once and
                // stamped on every entry; on Azure ServerName stays empty.
                string Sno = client.GetDisplayProductSerialNumber();
                string primaryServer = string.Empty;
                if (!ConfigSettings.IsAzure())
                {
                    primaryServer = client.LoadServerInfoList().GetPrimaryServer().Name;
                }

                // Each LicenseType value is visited once, with Distinct dropping repeats where two
                // enum names share a value. Id 3001 and the two reserve volume types are skipped
                // here because they are read alongside their main license below.
                foreach (LicenseType featureType in Enum.GetValues(typeof(LicenseType)).Cast<LicenseType>().Distinct())
                {
                    if ((int)featureType != 3001
                        && featureType != LicenseType.TaldeRoFeatureLicenses_PageVolumeReserveLicense 
                        && featureType != LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeReserveLicense)
                    {
                        int rs = 0;
                        long license_remaining = 0;
                        long resv_license_remaining = 0;
                        long threshold_value = 0;
                        long reserved_threshold_value = 0;
                        long total_licenses = 0;
                        long total_reserve_licenses = 0;
                        // HasLicense is called with the value narrowed to short; only licensed
                        // types go on to be measured.
                        if (client.HasLicense((short)featureType))
                        {
                            if (featureType == LicenseType.TaldeRoFeatureLicenses_SystemUser)
                            {
                                // For the user license, total is FeatureCountMax and remaining is
                                // max minus current, e.g. 50 max and 12 in use give 38. The pool
                                // under id 3001 is measured the same way and supplies the reserve
                                // totals, threshold and ReserveId.
                                SALicClientInfo salInfo = client.GetLicenseInfoFromID((int)featureType);
                                total_licenses = salInfo.FeatureCountMax;
                                license_remaining = salInfo.FeatureCountMax - salInfo.FeatureCountCurrent;
                                threshold_value = licenseVolumeThresholdSettings.FullUserCount;
                                if (client.HasLicense(3001))
                                {
                                    salInfo = client.GetLicenseInfoFromID(3001);
                                    total_reserve_licenses = salInfo.FeatureCountMax;
                                    resv_license_remaining = salInfo.FeatureCountMax - salInfo.FeatureCountCurrent;
                                    reserved_threshold_value = licenseVolumeThresholdSettings.FullUserReserveCount;
                                    rs = salInfo.ReserveId;
                                }
                            }
                            else if (featureType == LicenseType.TaldeRoFeatureLicenses_PageVolumeLicense
                                || featureType == LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeLicense
                                || featureType == LicenseType.TaldeRoFeatureLicenses_LLMPageVolumeLicense)
                            {
                                // Volume totals add the periodic and absolute pools, treating a
                                // periodic value of -1 as 0. E.g. periodic max 1000 with 200 used
                                // and absolute max 500 with 50 used give total 1500 and remaining
                                // 1500 - 250 = 1250; with periodic max and current of -1 the total
                                // is just 500.
                                SALicClientInfo salInfo = client.GetLicenseInfoFromID((int)featureType);
                                long periodVolMax = salInfo.PeriodicVolumeMax == -1 ? 0 : salInfo.PeriodicVolumeMax;
                                long periodVolCurrent = salInfo.PeriodicVolumeCurrent == -1 ? 0 : salInfo.PeriodicVolumeCurrent;
                                total_licenses = periodVolMax + salInfo.AbsoluteVolumeMax;
                                license_remaining = total_licenses - (periodVolCurrent + salInfo.AbsoluteVolumeCurrent);
                                if (featureType == LicenseType.TaldeRoFeatureLicenses_PageVolumeLicense)
                                {
                                    threshold_value = licenseVolumeThresholdSettings.PageVolumeCount;
                                    if (client.HasLicense((int)LicenseType.TaldeRoFeatureLicenses_PageVolumeReserveLicense))
                                    {
                                        // rs takes the reserve license's ReserveId and stays 0
                                        // when no reserve is licensed.
                                        salInfo = client.GetLicenseInfoFromID((int)LicenseType.TaldeRoFeatureLicenses_PageVolumeReserveLicense);
                                        total_reserve_licenses = periodVolMax + salInfo.AbsoluteVolumeMax;
                                        resv_license_remaining = total_reserve_licenses - (periodVolCurrent + salInfo.AbsoluteVolumeCurrent);                                        
                                        reserved_threshold_value = licenseVolumeThresholdSettings.PageVolumeReserveCount;
                                        rs = salInfo.ReserveId;
                                    }
                                }
                                else if (featureType == LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeLicense)
                                {
                                    threshold_value = licenseVolumeThresholdSettings.TransformationPageVolumeCount;
                                    if (client.HasLicense((int)LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeReserveLicense))
                                    {
                                        salInfo = client.GetLicenseInfoFromID((int)LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeReserveLicense);
                                        // The transformation reserve applies the same -1-to-0 rule
                                        // to its own periodic values before adding its absolute
                                        // pool.
                                        long reservedPeriodVolMax = salInfo.PeriodicVolumeMax == -1 ? 0 : salInfo.PeriodicVolumeMax;
                                        long reservedPeriodVolCurrent = salInfo.PeriodicVolumeCurrent == -1 ? 0 : salInfo.PeriodicVolumeCurrent;
                                        total_reserve_licenses = reservedPeriodVolMax + salInfo.AbsoluteVolumeMax;
                                        resv_license_remaining = total_reserve_licenses - (reservedPeriodVolCurrent + salInfo.AbsoluteVolumeCurrent);
                                        reserved_threshold_value = licenseVolumeThresholdSettings.TransformationPageVolumeReserveCount;
                                        rs = salInfo.ReserveId;
                                    }
                                }
                                else if (featureType == LicenseType.TaldeRoFeatureLicenses_LLMPageVolumeLicense)
                                {
                                    // The LLM volume license gets a threshold but no reserve pool,
                                    // so its reserve totals, reserve threshold and rs stay 0.
                                    threshold_value = licenseVolumeThresholdSettings.LLMTokenVolumeCount;
                                }
                            }

                            // Only these four types produce entries; any other licensed type is
                            // checked with HasLicense but dropped, so it never appears in the
                            // summary.
                            switch (featureType)
                            {
                                case LicenseType.TaldeRoFeatureLicenses_SystemUser:
                                case LicenseType.TaldeRoFeatureLicenses_PageVolumeLicense:
                                case LicenseType.TaldeRoFeatureLicenses_TransformationPageVolumeLicense:                                                                    
                                case LicenseType.TaldeRoFeatureLicenses_LLMPageVolumeLicense:
                                    licenseInfoCollection.Add(new LicenseInfo()
                                    {
                                        LicenseType = featureType,
                                        LicenseRemaining = license_remaining,
                                        ReserveId = rs,
                                        ReservedLicenseRemaining = resv_license_remaining,
                                        SerialNumber = Sno,
                                        ServerName = primaryServer,
                                        ThresholdValue = threshold_value,
                                        ReservedThresholdValue = reserved_threshold_value,
                                        TotalLicenses = total_licenses,
                                        TotalReserveLicenses = total_reserve_licenses
                                    });
                                    break;
                            }
                        }
                    }
                }
            }

            return licenseInfoCollection;
        }

        /// <summary>
        /// Validates the license.
        /// </summary>
        /// <returns>licenseInfo</returns>
        public LicenseInfo ValidateLicense()
        {
            ServerReader serverReader = new ServerReader();
            // The request is the logged-on session count plus one, e.g. 4 sessions request 5 units
            // of type 99. ReleaseLicense sends the count without the extra one.
            int licenseCount = serverReader.GetLoggedOnUserSessionCount() + 1;

            return this.RequestSharedFeatureLicenses(GlobalSettings.ServerId, 99, licenseCount, 0);
        }

        /// <summary>
        /// Resets the license count on regeneration.
        /// </summary>
        /// <param name="licenseAPIKey">The license API key.</param>
        public void ResetLicenseCountOnRegeneration(LicenseAPIKey licenseAPIKey)
        {
            ArgumentValidator.ValidateForNotNull("licenseAPIKey", licenseAPIKey);
            using (SALicClientConnection licenseClientConn = new SALicClientConnection())
            {
                SALicClientOptions options = new SALicClientOptions();
                options.DebugName = "TaldeRo License Server";
                options.Stateless = true;

                licenseClientConn.Init(options);
                // Every feature license on the server is requested again with zero units under the
                // API key's value, and other license kinds are skipped.
                int count = licenseClientConn.GetLicenseCount();
                for (int i = 0; i < count; i++)
                {
                    SALicClientInfo licenseInfo = licenseClientConn.GetLicenseInfoFromIndex(i);
                    if (licenseInfo.IsFeatureLicense())
                    {
                        // An error on one license leaves the loop, because the exception
                        // translated by RequestSharedFeatureLicenses is not caught here, so later
                        // licenses are not requested.
                        this.RequestSharedFeatureLicenses(licenseAPIKey.Value, licenseInfo.ID, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Requests the station license.
        /// </summary>
        /// <param name="licenseAPIKey">The license API key.</param>
        /// <param name="licenseId">The license id.</param>
        /// <param name="numberOfLicenseRequested">The number of licenses.</param>
        /// <param name="challenge">The challenge.</param>
        /// <returns>license Info</returns>
        public StationLicenseInfo RequestStationLicense(string licenseAPIKey, int licenseId, long numberOfLicenseRequested, int challenge)
        {
            StationLicenseInfo licenseInfo = new StationLicenseInfo();

            try
            {
                LicenseInfo info = this.RequestSharedFeatureLicenses(licenseAPIKey, licenseId, numberOfLicenseRequested, challenge);
                // The total adds the reserve pool only when it is positive, e.g. 10 specific and 5
                // reserved give 15, while 10 and 0 give 10. A reserve of zero or less is reported
                // as -1.
                licenseInfo.TotalRemaining = info.ReservedLicenseRemaining > 0 ? info.LicenseRemaining + info.ReservedLicenseRemaining : info.LicenseRemaining;
                licenseInfo.SpecificRemaining = info.LicenseRemaining;
                licenseInfo.ReserveId = info.ReserveId;
                licenseInfo.ReserveRemaining = info.ReservedLicenseRemaining > 0 ? info.ReservedLicenseRemaining : -1;
                licenseInfo.Challenge = info.ChallengeResponse;
            }
            catch (Exception ex)
            {
                // Errors already translated by RequestSharedFeatureLicenses are caught here as
                // well and wrapped again with the check-license code, with the earlier system
                // exception as the inner one.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToCheckLicense, ex, ex.Message);
            }

            return licenseInfo;
        }

        /// <summary>
        /// Requests the volume license.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <param name="units">The units.</param>
        /// <param name="challenge">The challenge.</param>
        /// <returns>VolumeLicense Info</returns>
        public VolumeLicenseInfo RequestVolumeLicense(int licenseId, long units, int challenge)
        {
            VolumeLicenseInfo licenseInfo = new VolumeLicenseInfo();

            try
            {
                using (SALicClientConnection licenseClient = new SALicClientConnection())
                {
                    int rolloverId;
                    long rolloverRemaining;
                    // The client uses the units and returns the amount left on the license;
                    // rollover id and rollover remaining come back as out parameters and the
                    // challenge by reference.
                    long specificRemaining = licenseClient.UseVolumeLicenseWithRollover2(licenseId, units, out rolloverId, out rolloverRemaining, ref challenge);

                    licenseInfo.RolloverId = rolloverId;
                    licenseInfo.SpecificRemaining = specificRemaining;
                    // Rollover is added only when positive, e.g. 300 specific and 200 rollover
                    // give 500. A rollover of zero or less leaves the total at 300, but its value
                    // is still reported as it is, unlike the -1 used for station reserves.
                    licenseInfo.TotalRemaining = rolloverRemaining > 0 ? specificRemaining + rolloverRemaining : specificRemaining;
                    licenseInfo.RolloverRemaining = rolloverRemaining;
                    licenseInfo.Challenge = challenge;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToCheckLicense, ex, ex.Message);
            }

            return licenseInfo;
        }

        /// <summary>
        /// Releases the license.
        /// </summary>
        public void ReleaseLicense()
        {
            ServerReader serverReader = new ServerReader();
            // The count is reported without the extra unit that ValidateLicense adds.
            int licenseCount = serverReader.GetLoggedOnUserSessionCount();

            this.RequestSharedFeatureLicenses(GlobalSettings.ServerId, 99, licenseCount, 0);
        }

        /// <summary>
        /// Uns the register tenant license.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns> license data </returns>
        public TenantLicenseData UnregisterTenantLicense(string tenantCode, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("tenantCode", tenantCode);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("environmentName", environmentName);
            // tenantCode may be empty but not null, while environmentName must be non-empty; the
            // data returned by the deletion is wrapped as it is.
            return new TenantLicenseData() { LicenseData = SALicClientTenantManagement.DeleteLicenseActivation(tenantCode, environmentName) };
        }

        /// <summary>
        /// Moves the tenant license.
        /// </summary>
        /// <param name="licenseData">The license data.</param>
        public void MoveTenantLicense(byte[] licenseData)
        {
            ArgumentValidator.ValidateForNotNull("licenseData", licenseData);
            // Only null is rejected; an empty array is passed on to the library.
            SALicClientTenantManagement.MoveLicenseActivation(licenseData);
        }

        /// <summary>
        /// Un registered the premises tenant license.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="environmentName">Name of the environment.</param>
        public void UNRegisterOnPremisesTenantLicense(TenantIdentity tenant, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenant);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("environmentName", environmentName);
            // Runs the same deletion as UnregisterTenantLicense but discards the data it returns.
            SALicClientTenantManagement.DeleteLicenseActivation(tenant.Code, environmentName);
        }

        /// <summary>
        /// Determines whether the specified license is available.
        /// </summary>
        /// <param name="licenseType">Type of the license.</param>
        /// <returns>True if available, false it's not.</returns>
        public bool IsFeatureLicenseAvailable(LicenseType licenseType)
        {
            // Returns false instead of throwing when the check fails, because
            // CheckFeatureLicenseAvailable logs and swallows its own errors.
            return this.CheckFeatureLicenseAvailable((int)licenseType);
        }

        /// <summary>
        /// Determines whether the specified license is available.
        /// </summary>
        /// <param name="licenseId">Id of the license.</param>
        /// <returns>True if available, false it's not.</returns>
        public bool IsFeatureLicenseAvailable(int licenseId)
        {
            return this.CheckFeatureLicenseAvailable(licenseId);
        }

        /// <summary>
        /// Gets the allocatable licenses.
        /// </summary>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <returns>The license allocation</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Allocateable", Justification = "This is Ok")]
        public DeploymentLicenseAllocation GetAllocateableLicenses(string deploymentType)
        {
            DeploymentLicenseAllocation deploymentAllocation = null;
            try
            {
                IEnumerable<ActivationLicenseTypes.LicenseType> licenseTypes = null;
                using (SALicClientTenantManagement client = new SALicClientTenantManagement())
                {
                    // The list is taken inside the using block and converted after the client is
                    // disposed; a null list gives a null allocation.
                    licenseTypes = client.GetAllocateableLicenses();
                }

                if (licenseTypes != null)
                {
                    deploymentAllocation = this.ConvertLicenseTypeCollectionToDeploymentLicenseAllocation(licenseTypes, deploymentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetriveLicense, ex);
            }

            return deploymentAllocation;
        }

        /// <summary>
        /// Gets the on premise license settings.
        /// </summary>
        /// <param name="deploymentType">Type of the deployment.</param>
        /// <param name="getExpiredLicenses">if set to <c>true</c> [get expired licenses].</param>
        /// <returns>the deployed license settings</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public DeploymentLicenseSettings GetOnPremiseLicenseSettings(string deploymentType, bool getExpiredLicenses = false)
        {
            DeploymentLicenseSettings deploymentLicenseSettings = new DeploymentLicenseSettings();
            deploymentLicenseSettings.DeploymentType = deploymentType;

            // GetLicenseServers may throw when the server list cannot be read, and that exception
            // reaches the caller, while failures for the single servers below are only logged.
            LicenseServers licenseServers = this.GetLicenseServers();
            if (licenseServers != null)
            {
                // A server whose name is null or blank is skipped, and its property on
                // LicenseSettings stays unset.
                if (licenseServers.BackupLicenseServer != null && !string.IsNullOrWhiteSpace(licenseServers.BackupLicenseServer.Name))
                {
                    this.SetBackupLicenseservers(licenseServers.BackupLicenseServer, deploymentLicenseSettings, getExpiredLicenses);
                }

                if (licenseServers.PrimaryLicenseServer != null && !string.IsNullOrWhiteSpace(licenseServers.PrimaryLicenseServer.Name))
                {
                    this.SetPrimaryLicenseservers(licenseServers.PrimaryLicenseServer, deploymentLicenseSettings, getExpiredLicenses);
                }
            }

            return deploymentLicenseSettings;
        }

        /// <summary>
        /// Gets the multi tenancy product license.
        /// </summary>
        /// <param name="backupServerName">Name of the backup server.</param>
        /// <returns>multi tenancy product license</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        public ProductLicenseServers GetMultiTenancyProductLicense(string backupServerName)
        {
            ProductLicenseServers productLicenseServers = new ProductLicenseServers();
            try
            {
                string serverVersion = string.Empty;
                // The version comes from the default server over a connection that is closed
                // before the tenant-management client is opened.
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    licClient.Init(opts);
                    serverVersion = licClient.GetActivationCodeVersion();
                }

                using (SALicClientTenantManagement client = new SALicClientTenantManagement())
                {
                    productLicenseServers.PrimaryLicenseServer = new LicenseDetails();
                    // Primary details come from tenant management, while the backup's come from a
                    // direct connection to the named server through GetProductLicense.
                    productLicenseServers.PrimaryLicenseServer.MachineId = client.MachineId;
                    productLicenseServers.PrimaryLicenseServer.ProductCode = client.ProductCode;
                    productLicenseServers.PrimaryLicenseServer.SerialNumber = client.SerialNumber;
                    productLicenseServers.PrimaryLicenseServer.ServerVersion = serverVersion;
                }

                if (!string.IsNullOrEmpty(backupServerName))
                {
                    LicenseServer primaryLicenseServer = new LicenseServer();
                    // Holds the backup name passed in; GetProductLicense pins its connection to
                    // this name outside Azure.
                    primaryLicenseServer.Name = backupServerName;
                    ProductLicenseSettings backupServerLicenseSettings = this.GetProductLicense(primaryLicenseServer);
                    if (backupServerLicenseSettings != null)
                    {
                        productLicenseServers.BackupLicenseServer = new LicenseDetails();
                        productLicenseServers.BackupLicenseServer.MachineId = backupServerLicenseSettings.MachineId;
                        productLicenseServers.BackupLicenseServer.ProductCode = backupServerLicenseSettings.ProductCode;
                        productLicenseServers.BackupLicenseServer.SerialNumber = backupServerLicenseSettings.SerialNumber;
                        productLicenseServers.BackupLicenseServer.ServerVersion = backupServerLicenseSettings.ServerVersion;
                    }

                    // When the backup reports the same machine id, product code and serial number
                    // as the primary, the primary's details are blanked, so only the backup entry
                    // carries them.
                    if (productLicenseServers.PrimaryLicenseServer.MachineId == productLicenseServers.BackupLicenseServer.MachineId
                        && productLicenseServers.PrimaryLicenseServer.ProductCode == productLicenseServers.BackupLicenseServer.ProductCode
                        && productLicenseServers.PrimaryLicenseServer.SerialNumber == productLicenseServers.BackupLicenseServer.SerialNumber)
                    {
                        productLicenseServers.PrimaryLicenseServer.MachineId = string.Empty;
                        productLicenseServers.PrimaryLicenseServer.ProductCode = string.Empty;
                        productLicenseServers.PrimaryLicenseServer.SerialNumber = string.Empty;
                        productLicenseServers.PrimaryLicenseServer.ServerVersion = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // GetProductLicense wraps client errors, so an error 7001 from the backup server
                // arrives here as the inner exception. That case is logged as a fault and the
                // partly filled result is returned; every other failure becomes a server retrieval
                // error.
                if (ex != null && ex.InnerException != null)
                {
                    SALicClientException saii = ex.InnerException as SALicClientException;
                    if (saii != null && saii.Error == 7001)
                    {
                        ExceptionHandler.ProcessExceptionAsFault(saii, true);
                        return productLicenseServers;
                    }
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromServer, ex);
            }
            return productLicenseServers;
        }

        /// <summary>
        /// Determines whether [has on premise multitenant deployment license] [the specified ignore error].
        /// </summary>
        /// <param name="ignoreError">if set to <c>true</c> [ignore error].</param>
        /// <param name="sendAlert">if set to <c>true</c> a missing license is logged as an error.</param>
        /// <returns>returns true/false</returns>
        public bool HasOnPremiseMultitenantDeploymentLicense(bool ignoreError = true, bool sendAlert = false)
        {
            // With the default arguments a missing license just returns false; sendAlert adds an
            // error log entry and ignoreError false turns the result into a licensing system
            // exception. Since the availability check swallows its own errors, an unreachable
            // server also counts as missing.
            if (!this.IsFeatureLicenseAvailable(LicenseType.TaldeRoFeatureLicenses_MultitenantIdSystem))
            {
                if (sendAlert)
                    Logger.LogMessage("The on-premise multitenant deployment license is not available.", LogCategory.Error);

                if (!ignoreError)
                    throw ExceptionHandler.CreateSystemException(ErrorCode.LicensingError, null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the server availability.
        /// </summary>
        public void CheckServerAvailability()
        {
            using (SALicClientConnection licenseClientConn = new SALicClientConnection())
            {
                SALicClientOptions options = new SALicClientOptions();
                options.DebugName = "TaldeRo License Server";
                licenseClientConn.Init(options);
                // Any failure from Init or the availability call reaches the caller unwrapped.
                licenseClientConn.CheckServerAvailability();
            }
        }

        /// <summary>
        /// Gets the server information using client connection.
        /// </summary>
        /// <param name="serverName">The explicit server name.</param>
        /// <param name="getExpiredLicenses">if set to <c>true</c> [get expired licenses].</param>
        /// <returns>return license server info</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        public LicenseServerInfo GetServerInfoUsingClientConnection(string serverName = null, bool getExpiredLicenses = false)
        {
            LicenseServerInfo licenseServerInfo = new LicenseServerInfo();
            try
            {
                ServerData<DateTime> serverDate;
                ServerData<int> version;
                ServerData<bool> isEvaluationMode;
                ServerData<int> serialNumber;
                ServerData<string> displaySerialNumber;
                ServerData<string> realDisplaySerialNumber;
                ServerData<string> machineId;
                ServerData<string> productCode;
                ServerData<int> activationChecksum;
                ServerData<List<SALicClientInfo>> licensesInfos;
                ServerData<Dictionary<int, string>> licenseNames;
                Exception backgroundException;
                ServerData<string> expireSoonWarning;
                ServerData<int> lastUnlockCode;
                ServerData<List<string>> hosts;
                // All fifteen values come from one GetServerInfo call. Each ServerData can carry
                // its own exception, so one field that could not be read does not fail the others.
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    // A null or empty name leaves the client on its default server.
                    if (!string.IsNullOrEmpty(serverName))
                    {
                        licClient.SetExplicitServerName(serverName);
                    }

                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    licClient.Init(opts);

                    licClient.GetServerInfo(out serverDate, out version, out isEvaluationMode, out serialNumber, out displaySerialNumber, out realDisplaySerialNumber, out machineId, out productCode, out activationChecksum, out licensesInfos, out licenseNames, out backgroundException, out expireSoonWarning, out lastUnlockCode, out hosts);
                    licenseServerInfo = this.PopulateLicenseServerInfo(serverDate, version, isEvaluationMode, serialNumber, displaySerialNumber, realDisplaySerialNumber, machineId, productCode, activationChecksum, licensesInfos, licenseNames, expireSoonWarning, lastUnlockCode, hosts, backgroundException, getExpiredLicenses);
                }
            }
            catch
            {
                throw;
            }

            return licenseServerInfo;
        }

        /// <summary>
        /// Processes the license volume escalations.
        /// </summary>
        public void ProcessLicenseVolumeEscalations()
        {
            ProductLicenseHelper licenseServer = new ProductLicenseHelper();
            CustomExceptionProcessor exceptionProcessor = new CustomExceptionProcessor();

            // Nothing is raised unless the server-level exception map for EXP0035 exists and has a
            // MapId.
            CustomExceptionSummary customExceptionSummary = exceptionProcessor.GetServerLevelExceptionMapDetails("EXP0035");
            if (customExceptionSummary != null && !string.IsNullOrEmpty(customExceptionSummary.MapId))
            {
                // The summary is read through a second helper instance; the class keeps no
                // per-instance license data, so it reads the same default server.
                LicenseInfoCollection sharedLicenseCollection = licenseServer.GetSharedFeatureLicenseSummary();
                if (sharedLicenseCollection != null && sharedLicenseCollection.Count > 0)
                {
                    foreach (LicenseInfo licenseInfo in sharedLicenseCollection)
                    {
                        // A job is raised when units in use reach the threshold, e.g. total 100
                        // and remaining 15 give 85 in use, which meets a threshold of 80; a
                        // threshold of 0 turns the check off. The reserve pool is tested
                        // separately, so one license can raise two jobs.
                        if (licenseInfo.ThresholdValue > 0 && (licenseInfo.TotalLicenses - licenseInfo.LicenseRemaining) >= licenseInfo.ThresholdValue)
                        {
                            RaiseExceptionJob(licenseInfo, false, customExceptionSummary, exceptionProcessor);
                        }

                        if (licenseInfo.ReservedThresholdValue > 0 && (licenseInfo.TotalReserveLicenses - licenseInfo.ReservedLicenseRemaining) >= licenseInfo.ReservedThresholdValue)
                        {
                            RaiseExceptionJob(licenseInfo, true, customExceptionSummary, exceptionProcessor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes the license expiration escalations.
        /// </summary>
        public void ProcessLicenseExpirationEscalations()
        {
            ProductLicenseHelper licenseServer = new ProductLicenseHelper();
            CustomExceptionProcessor exceptionProcessor = new CustomExceptionProcessor();
            LicenseVolumeThresholdSettings licenseVolumeThresholdSettings = GlobalSettings.ServerSettings.ServerEntity.LicenseThresholdSettings;

            CustomExceptionSummary customExceptionSummary = exceptionProcessor.GetServerLevelExceptionMapDetails("EXP0039");
            // Requires the EXP0039 map and a warning-day setting above 0, which is passed to the
            // library as the day window for expiring licenses.
            if (customExceptionSummary != null && !string.IsNullOrEmpty(customExceptionSummary.MapId) && licenseVolumeThresholdSettings.SystemLicenseExpirationWarningDays > 0)
            {
                ExpiryInfo[] licensesToExpire = licenseServer.GetExpiryLicenses(licenseVolumeThresholdSettings.SystemLicenseExpirationWarningDays);
                if (licensesToExpire != null && licensesToExpire.Count() > 0)
                {
                    foreach (ExpiryInfo expiryInfo in licensesToExpire)
                    {
                        // One job is created per expiring license; each call refills the same
                        // summary object before creating its job.
                        this.RaiseExceptionJobForLicenseExpiry(customExceptionSummary, expiryInfo, exceptionProcessor);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the expiry parameters into the summary in a fixed order, name, expiry, units
        /// expiring and total units, then creates one job on the map. Errors are logged, not
        /// rethrown, so one failing license does not stop the others.
        /// </summary>
        private void RaiseExceptionJobForLicenseExpiry(CustomExceptionSummary customServerExceptionSummary, ExpiryInfo expiryInfo, CustomExceptionProcessor exceptionReader)
        {
            try
            {
                customServerExceptionSummary.ExceptionCode = "EXP0039";
                customServerExceptionSummary.ServerLevel = true;
                customServerExceptionSummary.ExceptionParameters = new VariableValueCollection();
                customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, expiryInfo.Name);
                customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, expiryInfo.Expires);
                customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, expiryInfo.UnitsExpiring);
                customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, expiryInfo.TotalUnits);

                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = customServerExceptionSummary.MapId;
                jobIdentity.EmbeddedProcessCount = 0;

                exceptionReader.CreateExceptionJob(jobIdentity, customServerExceptionSummary);
            }
            catch (Exception e)
            {
                ExceptionHandler.ProcessException(true, e);
            }
        }

        /// <summary>
        /// Failures are logged through ProcessException and not rethrown, so the loop in
        /// ProcessLicenseVolumeEscalations goes on with the next license.
        /// </summary>
        private void RaiseExceptionJob(LicenseInfo licenseInfo, bool reserved, CustomExceptionSummary customServerExceptionSummary, CustomExceptionProcessor exceptionReader)
        {
            try
            {
                // As for expiry: the shared summary is overwritten for each license. The parameters
                // are the license type, the units in use, the total and the threshold, of the
                // reserve when reserved is set.
                customServerExceptionSummary.ExceptionCode = "EXP0035";
                customServerExceptionSummary.ServerLevel = true;
                customServerExceptionSummary.ExceptionParameters = new VariableValueCollection();
                customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.LicenseType.ToString());
                if (reserved)
                {
                    // Units in use are total minus remaining, e.g. 20 reserve units with 4
                    // remaining pass 16 as the second parameter.
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.TotalReserveLicenses - licenseInfo.ReservedLicenseRemaining);
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.TotalReserveLicenses);
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.ReservedThresholdValue);
                }
                else
                {
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.TotalLicenses - licenseInfo.LicenseRemaining);
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.TotalLicenses);
                    customServerExceptionSummary.ExceptionParameters.AddVariable(string.Empty, licenseInfo.ThresholdValue);
                }

                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = customServerExceptionSummary.MapId;
                jobIdentity.EmbeddedProcessCount = 0;

                exceptionReader.CreateExceptionJob(jobIdentity, customServerExceptionSummary);
            }
            catch (Exception e)
            {
                ExceptionHandler.ProcessException(true, e);
            }
        }

        /// <summary>
        /// License keys are issued by the product's maker: this server holds no key writer, so it
        /// makes none and refuses.
        /// </summary>
        private string EncryptLicenseSettings(ProductLicenseSettings productLicenseSettings)
        {
            throw new NotSupportedException("License keys are not made by this server.");
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        private LicenseServerInfo PopulateLicenseServerInfo(ServerData<DateTime> serverDate, ServerData<int> version, ServerData<bool> isEvaluationMode, ServerData<int> serialNumber, ServerData<string> displaySerialNumber, ServerData<string> realDisplaySerialNumber, ServerData<string> machineId, ServerData<string> productCode, ServerData<int> activationChecksum, ServerData<List<SALicClientInfo>> licensesInfos, ServerData<Dictionary<int, string>> licenseNames, ServerData<string> expireSoonWarning, ServerData<int> lastUnlockCode, ServerData<List<string>> hosts, Exception backgroundException, bool getExpiredLicenses = false)
        {
            // Each ServerData value is copied to its data property when present without error;
            // otherwise its exception goes into the matching Exception property, so the result can
            // hold a mix of values and errors.
            LicenseServerInfo licenseServerInfo = new LicenseServerInfo();
            Logger.LogMessage("Entered PopulateLicenseServerInfo()", LogCategory.Debug);

            if (serverDate != null && serverDate.Exception == null)
            {
                licenseServerInfo.ServerDate = serverDate.Data;
            }
            else
            {
                licenseServerInfo.ServerDateException = serverDate.Exception;
            }

            if (version != null && version.Exception == null)
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() version is : " + version.Data.ToString(), LogCategory.Debug);
                licenseServerInfo.Version = version.Data;
            }
            else
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() version exception : " + version.Exception.ToString(), LogCategory.Debug);
                licenseServerInfo.VersionException = version.Exception;
            }

            if (isEvaluationMode != null && isEvaluationMode.Exception == null)
            {
                licenseServerInfo.IsEvaluationMode = isEvaluationMode.Data;
            }
            else
            {
                licenseServerInfo.IsEvaluationModeException = isEvaluationMode.Exception;
            }

            if (serialNumber != null && serialNumber.Exception == null)
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() serialNumber is : " + serialNumber.Data.ToString(), LogCategory.Debug);
                licenseServerInfo.SerialNumber = serialNumber.Data;
            }
            else
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() serialNumber exception : " + serialNumber.Exception.ToString(), LogCategory.Debug);
                licenseServerInfo.SerialNumberException = serialNumber.Exception;
            }

            if (displaySerialNumber != null && displaySerialNumber.Exception == null)
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() displaySerialNumber is : " + displaySerialNumber.Data, LogCategory.Debug);
                licenseServerInfo.DisplaySerialNumber = displaySerialNumber.Data;
            }
            else
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() displaySerialNumber Exception  is : " + displaySerialNumber.Exception.ToString(), LogCategory.Debug);
                licenseServerInfo.DisplaySerialNumberException = displaySerialNumber.Exception;
            }

            if (realDisplaySerialNumber != null && realDisplaySerialNumber.Exception == null)
            {
                licenseServerInfo.RealDisplaySerialNumber = realDisplaySerialNumber.Data;
            }
            else
            {
                licenseServerInfo.RealDisplaySerialNumberException = realDisplaySerialNumber.Exception;
            }

            if (machineId != null && machineId.Exception == null)
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() machineId is : " + machineId.Data, LogCategory.Debug);
                licenseServerInfo.MachineId = machineId.Data;
            }
            else
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() machineId Exception is : " + machineId.Exception.ToString(), LogCategory.Debug);
                licenseServerInfo.MachineIdException = machineId.Exception;
            }

            if (productCode != null && productCode.Exception == null)
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() productCode is : " + productCode.Data, LogCategory.Debug);
                licenseServerInfo.ProductCode = productCode.Data;
            }
            else
            {
                Logger.LogMessage(" PopulateLicenseServerInfo() productCode Exception is : " + productCode.Exception.ToString(), LogCategory.Debug);
                licenseServerInfo.ProductCodeException = productCode.Exception;
            }

            if (activationChecksum != null && activationChecksum.Exception == null)
            {
                licenseServerInfo.ActivationChecksum = activationChecksum.Data;
            }
            else
            {
                licenseServerInfo.ActivationChecksumException = activationChecksum.Exception;
            }

            // The license list goes through PopulateLicenseClientInfo one entry at a time, which
            // drops expired entries unless getExpiredLicenses is set.
            if (licensesInfos != null && licensesInfos.Exception == null)
            {
                List<LicenseClientInfo> licenseClientInfoCollection = new List<LicenseClientInfo>();
                foreach (SALicClientInfo licenseInfo in licensesInfos.Data)
                {
                    this.PopulateLicenseClientInfo(licenseInfo, licenseClientInfoCollection, getExpiredLicenses);
                }

                licenseServerInfo.LicensesInformation = licenseClientInfoCollection;
            }
            else
            {
                if (licensesInfos == null)
                {
                    Logger.LogMessage("Entered else block of license Info details", LogCategory.Debug);
                    Logger.LogMessage("licenses Infos details are null", LogCategory.Debug);

                }
                else if (licensesInfos.Exception == null)
                {
                    Logger.LogMessage("licenses Infos exception is null", LogCategory.Debug);
                }
                else
                {
                    Logger.LogMessage("licenses Infos exception is : " + licensesInfos.Exception.ToString(), LogCategory.Debug);
                }

                licenseServerInfo.LicensesInformationException = licensesInfos.Exception;
            }

            if (licenseNames != null && licenseNames.Exception == null)
            {
                licenseServerInfo.LicenseNames = licenseNames.Data;
            }
            else
            {
                licenseServerInfo.LicenseNamesException = licenseNames.Exception;
            }

            // The background exception is passed through as it is, with no data counterpart.
            licenseServerInfo.BackgroundException = backgroundException;

            if (expireSoonWarning != null && expireSoonWarning.Exception == null)
            {
                licenseServerInfo.ExpireSoonWarning = expireSoonWarning.Data;
            }
            else
            {
                licenseServerInfo.ExpireSoonWarningException = expireSoonWarning.Exception;
            }

            if (lastUnlockCode != null && lastUnlockCode.Exception == null)
            {
                licenseServerInfo.LastUnlockCode = lastUnlockCode.Data;
            }
            else
            {
                licenseServerInfo.LastUnlockCodeException = lastUnlockCode.Exception;
            }

            if (hosts != null && hosts.Exception == null)
            {
                licenseServerInfo.Hosts = hosts.Data;
            }
            else
            {
                // For the hosts pair the exception branch also checks for null, so HostsException
                // stays null when no hosts data came back.
                licenseServerInfo.HostsException = hosts != null ? hosts.Exception : null;
            }

            return licenseServerInfo;
        }

        private ProductLicenseSettings DecryptLicenseSettings(string productLicense)
        {
            ArgumentValidator.ValidateForNotNull("ProductLicense", productLicense);
            ProductLicenseSettings productLicenseSettings = new ProductLicenseSettings();
            // The last 32 characters are a trailer that is dropped; only the leading part is
            // decrypted, e.g. a 96-character license yields a 64-character cipher text. A license
            // shorter than 32 characters makes Substring throw.
            int licenseKeyLength = productLicense.Length - 32;
            string encryptedLicenseKey = productLicense.Substring(0, licenseKeyLength);
            // The initial vector is a fixed 32-character constant, used with the configured AES
            // key from ApplicationSettings.
            string initialVector = "C2C2FCD16C7311d3806A00104B71BD07".Substring(0, 32);

            // The plain text holds fields in a fixed order: user count, installation type,
            // development flag, validity months and an optional start date, all converted with the
            // invariant culture. Fewer than four fields makes the indexing throw.
            string[] licenseDetails = PasswordEncryption.Decrypt(encryptedLicenseKey, initialVector, ApplicationSettings.AesKey).Split(this.elementSeperator, StringSplitOptions.RemoveEmptyEntries);
            productLicenseSettings.NumberOfUsers = Convert.ToInt32(licenseDetails[0], CultureInfo.InvariantCulture);
            productLicenseSettings.InstallationType = (InstallationType)Convert.ToInt32(licenseDetails[1], CultureInfo.InvariantCulture);
            productLicenseSettings.DevelopmentLicense = Convert.ToBoolean(licenseDetails[2], CultureInfo.InvariantCulture);
            productLicenseSettings.ValidityPeriodInMonths = Convert.ToInt32(licenseDetails[3], CultureInfo.InvariantCulture);
            // A string with only four fields leaves StartDate unset, which ValidateLicenseDate
            // treats as valid for any date.
            if (licenseDetails.Length > 4)
            {
                productLicenseSettings.StartDate = Convert.ToDateTime(licenseDetails[4], CultureInfo.InvariantCulture);
            }

            return productLicenseSettings;
        }

        private bool ValidateLicenseDate(DateTime dateToCompare, ProductLicenseSettings licenseSetting)
        {
            bool status = false;
            if (licenseSetting.StartDate.HasValue)
            {
                DateTime dtm = Convert.ToDateTime(licenseSetting.StartDate, CultureInfo.InvariantCulture);
                // Valid up to and including the start plus the validity months, with time of day
                // counted. AddMonths clamps the day, so a start on the 31st plus one month lands
                // on the last day of a shorter month. A validity of 0 months leaves only moments
                // up to the start itself valid.
                if (dtm.AddMonths(licenseSetting.ValidityPeriodInMonths).CompareTo(dateToCompare) >= 0)
                {
                    status = true;
                }
            }
            else
            {
                status = true;
            }

            return status;
        }

        private void ValidateLicenseSetting(ProductLicenseSettings licenseSetting, LicenseValidationOptions options, string connectionString)
        {
            // Expiry is judged against the local clock through DateTime.Now.
            if (options.ValidateExpiry && !this.ValidateLicenseDate(DateTime.Now, licenseSetting))
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ProductLicenseExpired, null);
            }

            int numberOfUsers = licenseSetting.NumberOfUsers;
            // A NumberOfUsers of -1 skips the count. Otherwise users and external users are added,
            // e.g. 45 users plus 6 external against a 50-user license gives 51, which exceeds it
            // and throws.
            if (options.ValidateResources && numberOfUsers != -1)
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                if (resourceRepository.GetResourceCount(ResourceType.User, connectionString) + resourceRepository.GetResourceCount(ResourceType.ExternalUser, connectionString) > numberOfUsers)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.LicensedUserCountExceeded, null);
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        private void PopulateLicenseCollection(List<LicenseClientInfo> licenses, SystemLicenseCollection systemLicenses, VolumeLicenseCollection volumelicenses, StationLicenseCollection stationLicenses)
        {
            /*
             * For system licenses:
             * The more expensive licenses have version that include 50 users, 300 users, 3000 users, unlimited users. In this case show only the latest license.             
             * We are doing this because if the key type allowed more than one license to be issued, trial versions expiring would count as full versions.
             * We only want to show the main license, not trials, if both are present
             */
            LicenseClientInfo latestCaptureSystemLicenseSoFar = null;

            Logger.LogMessage("Entered PopulateLicenseCollection ", LogCategory.Debug);
            if (licenses != null) Logger.LogMessage("Licenses count :  " + licenses.Count.ToString(), LogCategory.Debug);
            else
            {
                Logger.LogMessage("Licenses are null  ", LogCategory.Debug);
            }

            // Entries are sorted by kind: volume licenses into volume rows, system licenses into
            // system rows and every other entry into station rows. One entry can yield several
            // rows.
            for (int i = 0; i < licenses.Count; i++)
            {
                LicenseClientInfo info = licenses[i];

                Logger.LogMessage(string.Format("Entered loop: featureInfo : {0}  ", i), LogCategory.Debug);
                if (info.IsVolumeLicense)
                {
                    //Appears with "One Time Use license"
                    if (info.Id != 103)
                    {
                        //Periodic Pages Used
                        if (info.PeriodicVolumeTime != -1)
                        {
                            // Renewal is one period after PeriodStart: code 2 adds a month, 3 adds
                            // a year, and any other code keeps PeriodStart and is labelled
                            // "Unknown(n)", e.g. "Unknown(5)".
                            DateTime nextRenewalDate = info.PeriodStart;
                            string periodDescription;
                            switch (info.PeriodicVolumeTime)
                            {
                                case 2:
                                    periodDescription = "Monthly";
                                    nextRenewalDate = nextRenewalDate.AddMonths(1);
                                    break;
                                case 3:
                                    periodDescription = "Annual";
                                    nextRenewalDate = nextRenewalDate.AddYears(1);
                                    break;
                                default:
                                    periodDescription = "Unknown" + "(" + info.PeriodicVolumeTime.ToString(CultureInfo.InvariantCulture) + ")";
                                    break;
                            }

                            VolumeLicense volumeLicense = new VolumeLicense();
                            volumeLicense.LicenseId = info.Id;
                            Logger.LogMessage(string.Format("Processing VolumeLicense with Id: {0}", volumeLicense.LicenseId), LogCategory.Debug);
                            volumeLicense.Name = info.Name + " " + periodDescription;
                            Logger.LogMessage("Processing VolumeLicense with Name: " + volumeLicense.Name, LogCategory.Debug);
                            // Remaining and used come from the periodic pool only, e.g. max 1000
                            // and current 250 give remaining 750 and used 250.
                            volumeLicense.Remaining = info.PeriodicVolumeMax - info.PeriodicVolumeCurrent;
                            Logger.LogMessage(string.Format("Processing VolumeLicense with Remaining: {0}", volumeLicense.Remaining), LogCategory.Debug);
                            volumeLicense.FullCount = info.PeriodicVolumeMax;
                            Logger.LogMessage(string.Format("Processing VolumeLicense with FullCount: {0}", volumeLicense.FullCount), LogCategory.Debug);
                            volumeLicense.StartDate = this.ConvertDateTimeToNullable(info.PeriodStart);
                            Logger.LogMessage(string.Format("Processing VolumeLicense with StartDate: {0}", volumeLicense.StartDate), LogCategory.Debug);
                            volumeLicense.ExpirationDate = null;
                            volumeLicense.RenewalDate = this.ConvertDateTimeToNullable(nextRenewalDate);
                            Logger.LogMessage(string.Format("Processing VolumeLicense with RenewalDate: {0}", volumeLicense.RenewalDate), LogCategory.Debug);
                            volumeLicense.Used = volumeLicense.FullCount - volumeLicense.Remaining;
                            Logger.LogMessage(string.Format("Processing VolumeLicense with Used: {0}", volumeLicense.Used), LogCategory.Debug);
                            volumelicenses.Add(volumeLicense);
                        }

                        //Absolute Pages Used
                        if (info.AbsoluteVolumeMax >= 0)
                        {
                            // Absolute rows are built only when AbsoluteVolumeMax is not negative;
                            // the non-expirable pool adds one undated "One Time Use" row when its
                            // maximum is positive.
                            if (info.NonExpirableAbsoluteVolumeMax > 0)
                            {
                                VolumeLicense expirableVolume = new VolumeLicense();
                                expirableVolume.LicenseId = info.Id;

                                Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                                expirableVolume.Name = info.Name + " One Time Use";
                                Logger.LogMessage("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Name: " + expirableVolume.Name, LogCategory.Debug);
                                expirableVolume.Remaining = info.NonExpirableAbsoluteVolumeMax - info.NonExpirableAbsoluteVolumeCurrent;
                                Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Remaining: {0}", expirableVolume.Remaining), LogCategory.Debug);
                                expirableVolume.FullCount = info.NonExpirableAbsoluteVolumeMax;
                                Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with FullCount: {0}", expirableVolume.FullCount), LogCategory.Debug);
                                expirableVolume.StartDate = null;
                                expirableVolume.ExpirationDate = null;
                                expirableVolume.RenewalDate = null;
                                expirableVolume.Used = expirableVolume.FullCount - expirableVolume.Remaining;
                                Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Used: {0}", expirableVolume.Used), LogCategory.Debug);
                                volumelicenses.Add(expirableVolume);
                                Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Added VolumeLicense with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                            }

                            // Each expirable volume and each term license of the entry adds its
                            // own row named after the entry with a suffix. Term rows take units,
                            // usages and remaining straight from the term.
                            foreach (LicenseClientExpirableVolume oneTimeVolume in info.ExpirableVolumes)
                            {
                                VolumeLicense expirableVolume = new VolumeLicense();
                                expirableVolume.LicenseId = info.Id;

                                Logger.LogMessage(string.Format("Processing ExpirableVolume with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                                expirableVolume.Name = info.Name + " One Time Use";
                                Logger.LogMessage("Processing ExpirableVolume with Name: " + expirableVolume.Name, LogCategory.Debug);
                                expirableVolume.Remaining = oneTimeVolume.VolumeMax - oneTimeVolume.VolumeCurrent;
                                Logger.LogMessage(string.Format("Processing ExpirableVolume with Remaining: {0}", expirableVolume.Remaining), LogCategory.Debug);
                                expirableVolume.FullCount = oneTimeVolume.VolumeMax;
                                Logger.LogMessage(string.Format("Processing ExpirableVolume with FullCount: {0}", expirableVolume.FullCount), LogCategory.Debug);
                                expirableVolume.StartDate = null;
                                expirableVolume.ExpirationDate = this.ConvertDateTimeToNullable(oneTimeVolume.Expires);
                                Logger.LogMessage(string.Format("Processing ExpirableVolume with ExpirationDate: {0}", expirableVolume.ExpirationDate), LogCategory.Debug);
                                expirableVolume.RenewalDate = null;
                                expirableVolume.Used = expirableVolume.FullCount - expirableVolume.Remaining;
                                Logger.LogMessage(string.Format("Processing ExpirableVolume with Used: {0}", expirableVolume.Used), LogCategory.Debug);
                                volumelicenses.Add(expirableVolume);
                                Logger.LogMessage(string.Format("Added VolumeLicense with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                            }

                            foreach (LicenseClientTermLicense item in info.TermLicenses)
                            {
                                VolumeLicense volLicense = new VolumeLicense();
                                volLicense.LicenseId = info.Id;
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with Id: {0}", volLicense.LicenseId), LogCategory.Debug);
                                volLicense.Name = info.Name + " - Term";
                                Logger.LogMessage("Processing Volume License :: TermLicense with Name: " + volLicense.Name, LogCategory.Debug);
                                volLicense.Remaining = item.Remaining;
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with Remaining: {0}", volLicense.Remaining), LogCategory.Debug);
                                volLicense.FullCount = item.Units;
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with FullCount: {0}", volLicense.FullCount), LogCategory.Debug);
                                volLicense.Used = item.Usages;
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with Used: {0}", volLicense.Used), LogCategory.Debug);
                                volLicense.ExpirationDate = this.ConvertDateTimeToNullable(item.EndDate);
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with ExpirationDate: {0}", volLicense.ExpirationDate), LogCategory.Debug);
                                volLicense.StartDate = this.ConvertDateTimeToNullable(item.StartDate);
                                Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with StartDate: {0}", volLicense.StartDate), LogCategory.Debug);
                                volLicense.RenewalDate = null;
                                volumelicenses.Add(volLicense);
                                Logger.LogMessage(string.Format("Added VolumeLicense :: TermLicense with Id: {0}", volLicense.LicenseId), LogCategory.Debug);
                            }
                        }
                    }
                }
                else if (info.IsSystemLicense)
                {
                    // The system row is built before deciding whether to keep it; term-only
                    // licenses never add it, but their term rows below are still added.
                    SystemLicense sysLicense = new SystemLicense();
                    sysLicense.Name = info.Name;
                    sysLicense.LicenseId = info.Id;
                    sysLicense.ExpirationDate = this.ConvertDateTimeToNullable(info.Expires);

                    if (!info.TermOnly)
                    {
                        //Capture System Licenses
                        if (info.Id >= 1070 
                            && info.Id <= 1499)
                        {
                            // Within ids 1070 to 1499 only the highest id is kept: ids 1080 then
                            // 1095 leave just 1095, and 1095 then 1080 also leave 1095. The older
                            // row is found by name, and First throws if no row carries that name.
                            if (latestCaptureSystemLicenseSoFar == null)
                            {
                                //This is the first capture system license so far
                                latestCaptureSystemLicenseSoFar = info;
                                systemLicenses.Add(sysLicense);
                                Logger.LogMessage(string.Format("latestCaptureSystemLicenseSoFar Added SystemLicense with Id: {0}", info.Id), LogCategory.Debug);
                            }
                            else if (info.Id > latestCaptureSystemLicenseSoFar.Id)
                            {
                                // if the current license is newer than the previous one, replace with the new version                            
                                systemLicenses.Remove(systemLicenses.First(x => x.Name == latestCaptureSystemLicenseSoFar.Name));
                                latestCaptureSystemLicenseSoFar = info;
                                systemLicenses.Add(sysLicense);
                                Logger.LogMessage(string.Format(" if the current license is newer than the previous one, replace with the new version: Replaced SystemLicense with Id: {0}", info.Id), LogCategory.Debug);
                            }

                            //If the current license is older or the same, ignore it.                         
                        }
                        else
                        {
                            systemLicenses.Add(sysLicense);
                            Logger.LogMessage(string.Format("Added SystemLicense with else Id: {0}", info.Id), LogCategory.Debug);
                        }
                    }

                    //The term licenses associated with the system license
                    if (info.TermLicenses.Count > 0)
                    {
                        // One row per term, named with a " - Term" suffix and dated from the
                        // term's start and end.
                        foreach (LicenseClientTermLicense item in info.TermLicenses)
                        {
                            sysLicense = new SystemLicense();
                            sysLicense.LicenseId = info.Id;
                            sysLicense.Name = info.Name + " - Term";
                            Logger.LogMessage("Processing SystemLicense TermLicense with Name: " + info.Name, LogCategory.Debug);
                            sysLicense.ExpirationDate = this.ConvertDateTimeToNullable(item.EndDate);
                            Logger.LogMessage(string.Format("Processing SystemLicense TermLicense with ExpirationDate: {0}", sysLicense.ExpirationDate), LogCategory.Debug);
                            sysLicense.StartDate = this.ConvertDateTimeToNullable(item.StartDate);
                            Logger.LogMessage(string.Format("Processing SystemLicense TermLicense with StartDate: {0}", sysLicense.StartDate), LogCategory.Debug);
                            systemLicenses.Add(sysLicense);
                            Logger.LogMessage(string.Format("Added Term SystemLicense with Id: {0}", info.Id), LogCategory.Debug);
                        }
                    }
                }
                else
                {
                    // A negative FeatureCountMax leaves available at -1; otherwise available is
                    // max minus current, e.g. 10 and 3 give 7.
                    long fullCount = info.FeatureCountMax;
                    long remainingAvailableToClaim = -1;
                    if (fullCount >= 0)
                        remainingAvailableToClaim = fullCount - info.FeatureCountCurrent;

                    // With reserve features there is one row per reserve, and available is the
                    // full count minus that reserve's own current count, e.g. max 10 and reserve
                    // current 2 give 8.
                    if (info.ReserveFeatures.Count > 0)
                    {
                        foreach (LicenseClientReserveFeature item in info.ReserveFeatures)
                        {
                            StationLicense stationLicense = new StationLicense();
                            stationLicense.LicenseId = info.Id;
                            Logger.LogMessage(string.Format("Processing ReserveFeature with Id: {0}", stationLicense.LicenseId), LogCategory.Debug);
                            stationLicense.Name = info.Name;
                            Logger.LogMessage("Processing ReserveFeature with Name: " + stationLicense.Name, LogCategory.Debug);
                            stationLicense.Available = fullCount - item.FeatureCountCurrent;
                            Logger.LogMessage(string.Format("Processing ReserveFeature with Available: {0}", stationLicense.Available), LogCategory.Debug);
                            stationLicense.Maximum = fullCount;
                            Logger.LogMessage(string.Format("Processing ReserveFeature with Maximum: {0}", stationLicense.Maximum), LogCategory.Debug);
                            stationLicense.ExpirationDate = this.ConvertDateTimeToNullable(item.Expires);
                            Logger.LogMessage(string.Format("Processing ReserveFeature with ExpirationDate: {0}", stationLicense.ExpirationDate), LogCategory.Debug);
                            // Term-only licenses add no base station rows but still add their term
                            // rows below.
                            if (!info.TermOnly)
                            {
                                stationLicenses.Add(stationLicense);
                                Logger.LogMessage(string.Format("Added Reserve StationLicense with Id: {0}", info.Id), LogCategory.Debug);
                            }
                        }
                    }
                    else
                    {
                        StationLicense stationLicense = new StationLicense();
                        stationLicense.LicenseId = info.Id;
                        Logger.LogMessage(string.Format("Processing StationLicense with Id: {0}", stationLicense.LicenseId), LogCategory.Debug);
                        stationLicense.Name = info.Name;
                        Logger.LogMessage("Processing StationLicense with Name: " + stationLicense.Name, LogCategory.Debug);
                        stationLicense.Available = remainingAvailableToClaim;
                        Logger.LogMessage(string.Format("Processing StationLicense with Available: {0}", stationLicense.Available), LogCategory.Debug);
                        stationLicense.Maximum = fullCount;
                        stationLicense.ExpirationDate = this.ConvertDateTimeToNullable(info.Expires);
                        if (!info.TermOnly)
                        {
                            stationLicenses.Add(stationLicense);
                            Logger.LogMessage(string.Format("Added StationLicense with Id: {0}", info.Id), LogCategory.Debug);
                        }
                    }

                    //for licenses with terms
                    if (info.TermLicenses.Count > 0)
                    {
                        // Term rows use the term's units as maximum and its remaining count as
                        // available, independent of the base pool.
                        foreach (LicenseClientTermLicense item in info.TermLicenses)
                        {
                            Logger.LogMessage(string.Format("Processing Station :: TermLicense with Id: {0}", info.Id), LogCategory.Debug);
                            StationLicense stationLicense = new StationLicense();
                            stationLicense.LicenseId = info.Id;
                            Logger.LogMessage(string.Format("Added Term StationLicense with Id: {0}", stationLicense.LicenseId), LogCategory.Debug);
                            stationLicense.Name = info.Name + " - Term";
                            Logger.LogMessage("Added Term StationLicense with Name: " + stationLicense.Name, LogCategory.Debug);
                            stationLicense.Available = item.Remaining;
                            Logger.LogMessage(string.Format("Added Term StationLicense with Available: {0}", stationLicense.Available), LogCategory.Debug);
                            stationLicense.Maximum = item.Units;
                            Logger.LogMessage(string.Format("Added Term StationLicense with Maximum: {0}", stationLicense.Maximum), LogCategory.Debug);
                            stationLicense.ExpirationDate = this.ConvertDateTimeToNullable(item.EndDate);
                            Logger.LogMessage(string.Format("Added Term StationLicense with ExpirationDate: {0}", stationLicense.ExpirationDate), LogCategory.Debug);
                            stationLicense.StartDate = this.ConvertDateTimeToNullable(item.StartDate);
                            Logger.LogMessage(string.Format("Added Term StationLicense with StartDate: {0}", stationLicense.StartDate), LogCategory.Debug);
                            stationLicenses.Add(stationLicense);
                            Logger.LogMessage(string.Format("Added Term StationLicense with Id: {0}", info.Id), LogCategory.Debug);
                        }
                    }
                }
            }

            Logger.LogMessage("Ended PopulateLicenseCollection ", LogCategory.Debug);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        private void PopulateVolumeLicenseCollection(List<LicenseClientInfo> licenses, VolumeLicenseCollection volumelicenses)
        {
            Logger.LogMessage("Entered PopulateVolumeLicenseCollection ", LogCategory.Debug);
            if (licenses != null) Logger.LogMessage("Licenses count :  " + licenses.Count.ToString(), LogCategory.Debug);
            else
            {
                Logger.LogMessage("Licenses are null  ", LogCategory.Debug);
            }

            for (int i = 0; i < licenses.Count; i++)
            {
                LicenseClientInfo info = licenses[i];
                Logger.LogMessage(string.Format("Entered loop: featureInfo : {0}  ", i), LogCategory.Debug);
                // Follows the volume branch of PopulateLicenseCollection; system and station
                // licenses are ignored.
                if (info.IsVolumeLicense && info.Id != 103) //Ignore the 'One Time Use license'
                {
                    //Periodic Pages Used
                    if (info.PeriodicVolumeTime != -1)
                    {
                        DateTime nextRenewalDate = info.PeriodStart;
                        string periodDescription;
                        switch (info.PeriodicVolumeTime)
                        {
                            case 2:
                                periodDescription = "Monthly";
                                nextRenewalDate = nextRenewalDate.AddMonths(1);
                                break;
                            case 3:
                                periodDescription = "Annual";
                                nextRenewalDate = nextRenewalDate.AddYears(1);
                                break;
                            default:
                                periodDescription = "Unknown" + "(" + info.PeriodicVolumeTime.ToString(CultureInfo.InvariantCulture) + ")";
                                break;
                        }

                        VolumeLicense volumeLicense = new VolumeLicense();
                        volumeLicense.LicenseId = info.Id;
                        Logger.LogMessage(string.Format("Processing VolumeLicense with Id: {0}", volumeLicense.LicenseId), LogCategory.Debug);
                        volumeLicense.Name = info.Name + " " + periodDescription;
                        Logger.LogMessage("Processing VolumeLicense with Name: " + volumeLicense.Name, LogCategory.Debug);
                        volumeLicense.Remaining = info.PeriodicVolumeMax - info.PeriodicVolumeCurrent;
                        Logger.LogMessage(string.Format("Processing VolumeLicense with Remaining: {0}", volumeLicense.Remaining), LogCategory.Debug);
                        volumeLicense.FullCount = info.PeriodicVolumeMax;
                        Logger.LogMessage(string.Format("Processing VolumeLicense with FullCount: {0}", volumeLicense.FullCount), LogCategory.Debug);
                        volumeLicense.StartDate = this.ConvertDateTimeToNullable(info.PeriodStart);
                        Logger.LogMessage(string.Format("Processing VolumeLicense with StartDate: {0}", volumeLicense.StartDate), LogCategory.Debug);
                        volumeLicense.ExpirationDate = null;
                        volumeLicense.RenewalDate = this.ConvertDateTimeToNullable(nextRenewalDate);
                        Logger.LogMessage(string.Format("Processing VolumeLicense with RenewalDate: {0}", volumeLicense.RenewalDate), LogCategory.Debug);
                        // Used here adds absolute and periodic current counts, e.g. absolute 40
                        // and periodic 250 give 290, whereas PopulateLicenseCollection reports
                        // only the periodic 250 for the same row.
                        volumeLicense.Used = info.AbsoluteVolumeCurrent + info.PeriodicVolumeCurrent;
                        Logger.LogMessage(string.Format("Processing VolumeLicense with Used: {0}", volumeLicense.Used), LogCategory.Debug);
                        volumelicenses.Add(volumeLicense);
                    }

                    //Absolute Pages Used
                    if (info.AbsoluteVolumeMax >= 0)
                    {
                        if (info.NonExpirableAbsoluteVolumeMax > 0)
                        {
                            VolumeLicense expirableVolume = new VolumeLicense();
                            expirableVolume.LicenseId = info.Id;

                            Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                            expirableVolume.Name = info.Name + " One Time Use";
                            Logger.LogMessage("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Name: " + expirableVolume.Name, LogCategory.Debug);
                            expirableVolume.Remaining = info.NonExpirableAbsoluteVolumeMax - info.NonExpirableAbsoluteVolumeCurrent;
                            Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Remaining: {0}", expirableVolume.Remaining), LogCategory.Debug);
                            expirableVolume.FullCount = info.NonExpirableAbsoluteVolumeMax;
                            Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with FullCount: {0}", expirableVolume.FullCount), LogCategory.Debug);
                            expirableVolume.StartDate = null;
                            expirableVolume.ExpirationDate = null;
                            expirableVolume.RenewalDate = null;
                            expirableVolume.Used = expirableVolume.FullCount - expirableVolume.Remaining;
                            Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Processing ExpirableVolume with Used: {0}", expirableVolume.Used), LogCategory.Debug);
                            volumelicenses.Add(expirableVolume);
                            Logger.LogMessage(string.Format("NonExpirableAbsoluteVolumeMax::Added VolumeLicense with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                        }

                        foreach (LicenseClientExpirableVolume oneTimeVolume in info.ExpirableVolumes)
                        {
                            VolumeLicense expirableVolume = new VolumeLicense();
                            expirableVolume.LicenseId = info.Id;

                            Logger.LogMessage(string.Format("Processing ExpirableVolume with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                            expirableVolume.Name = info.Name + " One Time Use";
                            Logger.LogMessage("Processing ExpirableVolume with Name: " + expirableVolume.Name, LogCategory.Debug);
                            expirableVolume.Remaining = oneTimeVolume.VolumeMax - oneTimeVolume.VolumeCurrent;
                            Logger.LogMessage(string.Format("Processing ExpirableVolume with Remaining: {0}", expirableVolume.Remaining), LogCategory.Debug);
                            expirableVolume.FullCount = oneTimeVolume.VolumeMax;
                            Logger.LogMessage(string.Format("Processing ExpirableVolume with FullCount: {0}", expirableVolume.FullCount), LogCategory.Debug);
                            expirableVolume.StartDate = null;
                            expirableVolume.ExpirationDate = this.ConvertDateTimeToNullable(oneTimeVolume.Expires);
                            Logger.LogMessage(string.Format("Processing ExpirableVolume with ExpirationDate: {0}", expirableVolume.ExpirationDate), LogCategory.Debug);
                            expirableVolume.RenewalDate = null;
                            expirableVolume.Used = expirableVolume.FullCount - expirableVolume.Remaining;
                            Logger.LogMessage(string.Format("Processing ExpirableVolume with Used: {0}", expirableVolume.Used), LogCategory.Debug);
                            volumelicenses.Add(expirableVolume);
                            Logger.LogMessage(string.Format("Added VolumeLicense with Id: {0}", expirableVolume.LicenseId), LogCategory.Debug);
                        }

                        foreach (LicenseClientTermLicense item in info.TermLicenses)
                        {
                            VolumeLicense volLicense = new VolumeLicense();
                            volLicense.LicenseId = info.Id;
                            Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with Id: {0}", volLicense.LicenseId), LogCategory.Debug);
                            volLicense.Name = info.Name + " - Term";
                            Logger.LogMessage("Processing Volume License :: TermLicense with Name: " + volLicense.Name, LogCategory.Debug);
                            volLicense.Remaining = item.Remaining;
                            Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with Remaining: {0}", volLicense.Remaining), LogCategory.Debug);
                            volLicense.FullCount = item.Units;
                            Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with FullCount: {0}", volLicense.FullCount), LogCategory.Debug);
                            volLicense.ExpirationDate = this.ConvertDateTimeToNullable(item.EndDate);
                            Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with ExpirationDate: {0}", volLicense.ExpirationDate), LogCategory.Debug);
                            volLicense.StartDate = this.ConvertDateTimeToNullable(item.StartDate);
                            Logger.LogMessage(string.Format("Processing Volume License :: TermLicense with StartDate: {0}", volLicense.StartDate), LogCategory.Debug);
                            volLicense.RenewalDate = null;
                            volumelicenses.Add(volLicense);
                            Logger.LogMessage(string.Format("Added VolumeLicense :: TermLicense with Id: {0}", volLicense.LicenseId), LogCategory.Debug);
                        }
                    }
                }
            }

            Logger.LogMessage("Ended PopulateLicenseCollection ", LogCategory.Debug);
        }

        private DateTime? ConvertDateTimeToNullable(DateTime dtmDate)
        {
            DateTime? returnDate;
            // Any date in the year 1899 becomes null, whatever its month or day; every other value
            // is kept, including DateTime.MinValue.
            if (dtmDate.Year.ToString(CultureInfo.InvariantCulture) == "1899")
            {
                returnDate = null;
            }
            else
            {
                returnDate = dtmDate;
            }

            return returnDate;
        }

        private void ValidateExistingLicenseServer()
        {
            try
            {
                // Initialising a stateless connection is the whole check, and a failure is
                // reported with the save-settings error code.
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    licClient.Init(opts);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToSaveProductLicenseServerSettings, ex);
            }
        }

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <returns>The product license</returns>
        public ProductLicenseSettings GetProductLicense(LicenseServer server)
        {
            ProductLicenseSettings productLicenseSettings = new ProductLicenseSettings();
            try
            {
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;
                    // On Azure a supplied server is ignored and the default server is read.
                    if (server != null && !ConfigSettings.IsAzure())
                    {
                        licClient.SetExplicitServerName(server.Name);
                    }

                    licClient.Init(opts);

                    // Each value is read live from the server, and ServerBootGuid is taken from
                    // the connection property.
                    productLicenseSettings.MachineId = licClient.GetMachineID();
                    productLicenseSettings.ProductCode = licClient.GetProductCode();
                    productLicenseSettings.SerialNumber = licClient.GetDisplayProductSerialNumber();
                    productLicenseSettings.ServerVersion = licClient.GetActivationCodeVersion();
                    productLicenseSettings.ServerBootGuid = licClient.ServerBootGuid;
                    productLicenseSettings.ServerVersion = licClient.GetActivationCodeVersion();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromServer, ex);
            }

            return productLicenseSettings;
        }

        /// <summary>
        /// Gets the expiry licenses.
        /// </summary>
        /// <param name="daysUntilExpiration">The days until expiration.</param>
        /// <returns>Returns expiry date</returns>
        public ExpiryInfo[] GetExpiryLicenses(int daysUntilExpiration)
        {
            ExpiryInfo[] expiryLicenses = null;
            try
            {
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;

                    licClient.Init(opts);
                    // The day count is passed to the library unchanged; within this class it is
                    // called only with a positive setting.
                    expiryLicenses = licClient.GetExpiryLicenses(daysUntilExpiration);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetrieveProductLicenseFromServer, ex);
            }

            return expiryLicenses;
        }

        /// <summary>
        /// Gets the product volume licenses.
        /// </summary>
        /// <returns>The product volume licenses</returns>
        public VolumeLicenseCollection GetProductVolumeLicenses()
        {
            SystemLicenseCollection systemLicenses = new SystemLicenseCollection();
            StationLicenseCollection stationLicenses = new StationLicenseCollection();
            VolumeLicenseCollection volumeLicenses = new VolumeLicenseCollection();
            string explicitServerName = string.Empty;
            try
            {
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;

                    licClient.Init(opts);
                    // The empty name makes GetServerInfoUsingClientConnection use the default
                    // server. All kinds are sorted, but only the volume rows are returned, without
                    // expired entries.
                    LicenseServerInfo serverInfo = this.GetServerInfoUsingClientConnection(explicitServerName, false);
                    this.PopulateLicenseCollection(serverInfo.LicensesInformation, systemLicenses, volumeLicenses, stationLicenses);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetriveLicense, ex);
            }

            return volumeLicenses;
        }

        /// <summary>
        /// Checks for LLM license.
        /// </summary>
        /// <returns>count</returns>
        public long CheckForLLMLicense()
        {
            long volumeRemainingCount = 0;
            // Rows are matched by GeneralConstants.LLMLicenseID, so periodic, one-time and term
            // rows of that license are all summed.
            IEnumerable<VolumeLicense> volumeLicenses = this.GetProductVolumeLicenses().Where(x => x.LicenseId == GeneralConstants.LLMLicenseID);
            if (volumeLicenses == null || volumeLicenses.Count() <= 0)
            {
                // No matching row throws the not-found user error; a sum of 0 or less throws the
                // exhausted error, e.g. rows with 0 and -5 remaining give -5.
                throw ExceptionHandler.CreateUserException(ErrorCode.MachineLearningLicenceNotFound, null);
            }

            foreach (VolumeLicense oneVolLic in volumeLicenses)
            {
                volumeRemainingCount += oneVolLic.Remaining;
            }

            if (volumeRemainingCount <= 0)
                throw ExceptionHandler.CreateUserException(ErrorCode.MachineLearningLicenceExhausted, null);

            return volumeRemainingCount;
        }

        /// <summary>
        /// Checks for taldero indexing license.
        /// </summary>
        public void CheckForTaldeRoIndexingPageCount()
        {
            // Same summing as CheckForLLMLicense, using the indexing page-count id and its own
            // not-found and exhausted errors; nothing is returned when enough remains.
            IEnumerable<VolumeLicense> volumeLicenses = this.GetProductVolumeLicenses().Where(x => x.LicenseId == GeneralConstants.TaldeRoIndexingPageCountLicenseID);
            if (volumeLicenses == null || volumeLicenses.Count() <= 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TaldeRoIndexingLicenceNotFound, null);
            }

            long volumeRemainingCount = 0;
            foreach (VolumeLicense oneVolLic in volumeLicenses)
            {
                volumeRemainingCount += oneVolLic.Remaining;
            }

            if (volumeRemainingCount <= 0)
                throw ExceptionHandler.CreateUserException(ErrorCode.TaldeRoIndexingLicenceExhausted, null);
        }

        /// <summary>
        /// Returns the tier Largest, Medium or Small.
        /// </summary>
        /// <returns>tier</returns>
        public string GetLicenseTier()
        {
            SystemLicenseCollection systemLicenses = new SystemLicenseCollection();
            StationLicenseCollection stationLicenses = new StationLicenseCollection();
            VolumeLicenseCollection volumeLicenses = new VolumeLicenseCollection();
            string explicitServerName = string.Empty;
            
            const string smallModule = "7B2DFC15DBF84F318B926F46F0EB1E42"; //Based on VSO 5298 : 7B2DFC15-DBF8-4F31-8B92-6F46F0EB1E42-Small
            const string mediumModule = "BF3AD84646EA48A7BED9017CD8830949"; //Based on VSO 5298 : BF3AD846-46EA-48A7-BED9-017CD8830949-Medium module ID
            const string largeModule = "8B8827AA1E0D4E95B73C1C4472564F8D";//Based on VSO 5298 : 8B8827AA-1E0D-4E95-B73C-1C4472564F8D-Large module ID
            
            // The medium module id is also returned when none of the three tier licenses is
            // present.
            string moduleId = mediumModule;
            try
            {
                using (SALicClientConnection licClient = new SALicClientConnection())
                {
                    SALicClientOptions opts = new SALicClientOptions();
                    opts.DebugName = "TaldeRo License Server";
                    opts.Stateless = true;

                    licClient.Init(opts);
                    LicenseServerInfo serverInfo = this.GetServerInfoUsingClientConnection(explicitServerName, false);
                    this.PopulateLicenseCollection(serverInfo.LicensesInformation, systemLicenses, volumeLicenses, stationLicenses);                    
                    
                    // Precedence is large, then medium, then small, so a server holding ids 13037
                    // and 13038 returns the large module id. Expired licenses are already filtered
                    // out, so an expired tier license does not count.
                    var smallLicense = systemLicenses.Where(x => x.LicenseId == 13037).FirstOrDefault();
                    var largeLicense = systemLicenses.Where(x => x.LicenseId == 13038).FirstOrDefault();
                    var mediumLicense = systemLicenses.Where(x => x.LicenseId == 13039).FirstOrDefault();
                    
                    if (largeLicense != null)
                    {
                        moduleId = largeModule;
                    }
                    else if (mediumLicense != null)
                    {
                        moduleId = mediumModule;
                    }
                    else if (smallLicense != null)
                    {
                        moduleId = smallModule;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToRetriveLicense, ex);
            }

            return moduleId;
        }

        private void ExtractServerNameAndPort(string licenseServer, out string name, out Int32 port)
        {
            // The port defaults to 3581: "lic01" gives ("lic01", 3581) and "lic01:4000" gives
            // ("lic01", 4000). Anything after a second colon is ignored, and a non-numeric port
            // throws FormatException.
            port = 3581;
            string[] servers = licenseServer.Split(':');
            name = servers[0];
            if (servers.Length > 1)
            {
                port = Int32.Parse(servers[1], CultureInfo.InvariantCulture);
            }
        }

        private void ConstructLicenseServers(string licenseServerName)
        {
            // A null or empty name does nothing, so no server settings are saved.
            if (!string.IsNullOrEmpty(licenseServerName))
            {
                LicenseServer backupServerToUpdate = new LicenseServer();
                LicenseServer primaryServerToUpdate = new LicenseServer();
                string serverName = string.Empty;
                int portNumber = 3581;
                // Single-tenant: the saved list is read and saved again. Only when the name's host
                // matches the backup, case-insensitively, are the backup's name and port replaced,
                // e.g. "BAK01:4000" with backup "bak01" sets port 4000; otherwise both entries are
                // saved back unchanged.
                if (ApplicationSettings.IsMultitenantDeployment == false)
                {
                    LicenseServers adminConfigSettings = this.GetLicenseServers();
                    primaryServerToUpdate = adminConfigSettings.PrimaryLicenseServer;
                    backupServerToUpdate = adminConfigSettings.BackupLicenseServer;
                    if (backupServerToUpdate.Name.Equals(licenseServerName.Split(':')[0], StringComparison.OrdinalIgnoreCase))
                    {
                        this.ExtractServerNameAndPort(licenseServerName, out serverName, out portNumber);
                        backupServerToUpdate.Name = serverName;
                        backupServerToUpdate.PortNumber = portNumber;
                    }
                }
                else
                {
                    // Multitenant: a new primary is built from the argument, and the backup is a
                    // new LicenseServer with no name assigned here, which SaveLicenseServers
                    // leaves out when its name is null or empty.
                    this.ExtractServerNameAndPort(licenseServerName, out serverName, out portNumber);
                    primaryServerToUpdate.Name = licenseServerName;
                    primaryServerToUpdate.PortNumber = portNumber;
                }

                LicenseServers licenseServers = new LicenseServers() { BackupLicenseServer = backupServerToUpdate, PrimaryLicenseServer = primaryServerToUpdate };
                // Saving also initialises a connection against the new list, so an unusable server
                // stops the calling activation at this point.
                this.SaveLicenseServers(licenseServers);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void SetBackupLicenseservers(LicenseServer backupLicenseServer, DeploymentLicenseSettings deploymentLicenseSettings, bool getExpiredLicenses = false)
        {
            ProductLicenses backupProductLicenses = null;
            try
            {
                // Failures are logged and swallowed, so one unreachable server leaves only its own
                // property unset; the primary is handled the same way.
                backupProductLicenses = this.GetProductLicenses(backupLicenseServer, getExpiredLicenses);
                if (backupProductLicenses != null)
                {
                    deploymentLicenseSettings.LicenseSettings.BackupProductLicenses = backupProductLicenses;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }           
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void SetPrimaryLicenseservers(LicenseServer primaryLicenseServer, DeploymentLicenseSettings deploymentLicenseSettings, bool getExpiredLicenses = false)
        {
            ProductLicenses primaryProductLicenses = null;
            try
            {
                primaryProductLicenses = this.GetProductLicenses(primaryLicenseServer, getExpiredLicenses);
                if (primaryProductLicenses != null)
                {
                    deploymentLicenseSettings.LicenseSettings.PrimaryProductLicenses = primaryProductLicenses;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>
        /// Checks the feature license available.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <returns>returns true/false</returns>
        private bool CheckFeatureLicenseAvailable(int licenseId)
        {
            bool isLicenseAvailable = false;
            try
            {
                using (SALicClientConnection client = new SALicClientConnection())
                {
                    SALicClientOptions option = new SALicClientOptions();
                    option.DebugName = "TaldeRo License Server";
                    // Init runs without the Stateless option. The challenge starts at 0 and, like
                    // the exception out parameter, its returned value is discarded.
                    client.Init(option);
                    int challenge = 0;
                    Exception exception = null;
                    isLicenseAvailable = client.IsFeatureLicenseAvailable(licenseId, ref challenge, ref exception);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as not available.
                ExceptionHandler.ProcessException(true, ex);
            }

            return isLicenseAvailable;
        }

        private LicenseServerSummary PopulateLicenseSummary(SALicClientConnection licClient)
        {
            ServerData<DateTime> serverDate;
            ServerData<int> version;
            ServerData<bool> isEvaluationMode;
            ServerData<int> serialNumber;
            ServerData<string> displaySerialNumber;
            ServerData<string> realDisplaySerialNumber;
            ServerData<string> machineId;
            ServerData<string> productCode;
            ServerData<int> activationChecksum;
            ServerData<List<SALicClientInfo>> licensesInfos;
            ServerData<Dictionary<int, string>> licenseNames;
            Exception backgroundException;
            ServerData<string> expireSoonWarning;
            ServerData<int> lastUnlockCode;
            ServerData<List<string>> hosts;
            // Only seven of the returned values are used; a field whose ServerData carries an
            // exception keeps its default in the summary.
            licClient.GetServerInfo(out serverDate, out version, out isEvaluationMode, out serialNumber, out displaySerialNumber, out realDisplaySerialNumber, out machineId, out productCode, out activationChecksum, out licensesInfos, out licenseNames, out backgroundException, out expireSoonWarning, out lastUnlockCode, out hosts);

            LicenseServerSummary summary = new LicenseServerSummary();

            if (version != null && version.Exception == null)
            {
                summary.Version = version.Data;
            }

            if (activationChecksum != null && activationChecksum.Exception == null)
            {
                summary.ActivationChecksum = activationChecksum.Data;
            }

            if (lastUnlockCode != null && lastUnlockCode.Exception == null)
            {
                summary.LastUnlockCode = lastUnlockCode.Data;
            }

            if (isEvaluationMode != null && isEvaluationMode.Exception == null)
            {
                summary.IsEvaluationMode = isEvaluationMode.Data;
            }

            if (displaySerialNumber != null && displaySerialNumber.Exception == null)
            {
                summary.SerialNumber = displaySerialNumber.Data;
            }

            if (expireSoonWarning != null && expireSoonWarning.Exception == null)
            {
                summary.ExpireSoonWarning = expireSoonWarning.Data;
            }

            if (productCode != null && productCode.Exception == null)
            {
                summary.ProductCode = productCode.Data;
            }

            // Boot GUID, server name and port come from the connection itself, so the caller must
            // have initialised it against the intended server.
            summary.BootGuid = licClient.ServerBootGuid;
            summary.ServerName = licClient.Server.Name;
            summary.Port = licClient.Server.PortNumber;
            return summary;
        }

        private void GetLicenseStatistics(LicenseStatistics licenseStatistics, bool isPrimaryServerStatistics)
        {
            SALicServerInfoArray serverInfoArray = null;
            using (SALicClientConnection licClient = new SALicClientConnection())
            {
                SALicClientOptions opts = new SALicClientOptions();
                opts.DebugName = "TaldeRo License Server";
                opts.Stateless = true;
                // The saved list is read only on the primary pass outside Azure; the backup pass
                // uses the names already stored in licenseStatistics.
                if (!ConfigSettings.IsAzure() & isPrimaryServerStatistics == true)
                {
                    serverInfoArray = licClient.LoadServerInfoList();
                }

                if (serverInfoArray != null)
                {
                    licenseStatistics.PrimaryServer = serverInfoArray.GetPrimaryServer().Name;
                    licenseStatistics.BackupServer = serverInfoArray.GetBackupServer().Name;
                    licenseStatistics.DelaySeconds = serverInfoArray.DelaySeconds;
                    licenseStatistics.TotalTimeoutSeconds = serverInfoArray.TotalTimeoutSeconds;
                    licenseStatistics.UseDefaultWebProxy = serverInfoArray.UseDefaultWebProxy;
                }

                // The explicit name is set after the list is loaded and before Init, so Init
                // connects to the server chosen for this pass.
                if (isPrimaryServerStatistics)
                {
                    licClient.SetExplicitServerName(licenseStatistics.PrimaryServer);
                }
                else
                {
                    licClient.SetExplicitServerName(licenseStatistics.BackupServer);
                }

                licClient.Init(opts);

                // Licenses are read by index instead of through GetServerInfo, and expired ones
                // are dropped because getExpiredLicenses is false.
                int n = licClient.GetLicenseCount();
                List<LicenseClientInfo> licensesInfos = new List<LicenseClientInfo>();
                for (int i = 0; i < n; i++)
                {
                    SALicClientInfo info = licClient.GetLicenseInfoFromIndex(i);
                    this.PopulateLicenseClientInfo(info, licensesInfos, false);
                }

                LicenseServerSummary summary = this.PopulateLicenseSummary(licClient);
                summary.Licenses = licensesInfos;
                licenseStatistics.Servers.Add(summary);
            }
        }

        /// <summary>
        /// An Expires of DateTime.MinValue counts as no expiry; other values are compared with the
        /// local clock, so a license that expired an hour ago is dropped.
        /// </summary>
        internal void PopulateLicenseClientInfo(SALicClientInfo licenseInfo, List<LicenseClientInfo> licenseClientInfoCollection, bool getExpiredLicenses)
        {
            // An expired license is listed only when expired licenses are asked for.
            if (!getExpiredLicenses && licenseInfo.Expires != DateTime.MinValue && licenseInfo.Expires < DateTime.Now)
            {
                return;
            }

            LicenseClientInfo clientInfo = new LicenseClientInfo();
            clientInfo.Id = licenseInfo.ID;
            clientInfo.Name = licenseInfo.Name;
            clientInfo.Expires = licenseInfo.Expires;
            clientInfo.FeatureCountMax = licenseInfo.FeatureCountMax;
            clientInfo.FeatureCountCurrent = licenseInfo.FeatureCountCurrent;
            clientInfo.ReserveId = licenseInfo.ReserveId;
            clientInfo.PeriodicVolumeMax = licenseInfo.PeriodicVolumeMax;
            clientInfo.PeriodicVolumeCurrent = licenseInfo.PeriodicVolumeCurrent;
            clientInfo.PeriodicVolumeTime = licenseInfo.PeriodicVolumeTime;
            clientInfo.PeriodStart = licenseInfo.PeriodStart;
            clientInfo.AbsoluteVolumeMax = licenseInfo.AbsoluteVolumeMax;
            clientInfo.AbsoluteVolumeCurrent = licenseInfo.AbsoluteVolumeCurrent;
            clientInfo.NonExpirableAbsoluteVolumeMax = licenseInfo.AbsoluteVolumeMax;
            clientInfo.NonExpirableAbsoluteVolumeCurrent = licenseInfo.AbsoluteVolumeCurrent;
            clientInfo.IsVolumeLicense = licenseInfo.IsVolumeLicense();
            clientInfo.IsFeatureLicense = licenseInfo.IsFeatureLicense();
            clientInfo.IsSystemLicense = licenseInfo.IsSystemLicense();
            // The expirable, reserve and term lists start empty and are not filled in this method.
            clientInfo.ExpirableVolumes = new List<LicenseClientExpirableVolume>();
            clientInfo.ReserveFeatures = new List<LicenseClientReserveFeature>();
            clientInfo.TermLicenses = new List<LicenseClientTermLicense>();
            licenseClientInfoCollection.Add(clientInfo);
        }

        private DeploymentLicenseAllocation ConvertLicenseTypeCollectionToDeploymentLicenseAllocation(IEnumerable<ActivationLicenseTypes.LicenseType> licenseTypes, string deploymentType)
        {
            DeploymentLicenseAllocation deploymentAllocation = new DeploymentLicenseAllocation();
            deploymentAllocation.DeploymentType = deploymentType;
            foreach (ActivationLicenseTypes.LicenseType licenseType in licenseTypes)
            {
                // Each entry is tested as a station and as a volume license, and entries of other
                // types are skipped. Station allocations report Available equal to Count, while
                // volume allocations report Maximum minus Current, e.g. 1000 and 300 give 700.
                ActivationLicenseTypes.StationLicense stationLicense = licenseType as ActivationLicenseTypes.StationLicense;
                if (stationLicense != null)
                {
                    deploymentAllocation.StationLicenses.Add(new StationLicenseAllocation() { LicenseId = stationLicense.Id, Maximum = stationLicense.Count, Available = stationLicense.Count });
                }

                ActivationLicenseTypes.VolumeLicense volumeLicense = licenseType as ActivationLicenseTypes.VolumeLicense;
                if (volumeLicense != null)
                {
                    // The library's period is cast to short for PeriodicVolumeTime, the reverse of
                    // the cast used when allocating.
                    deploymentAllocation.VolumeLicenses.Add(new VolumeLicenseAllocation() { LicenseId = volumeLicense.Id, Maximum = volumeLicense.Maximum, Available = volumeLicense.Maximum - volumeLicense.Current, PeriodicVolumeTime = (short)volumeLicense.Period });
                }
            }

            return deploymentAllocation;
        }

        #endregion
    }
}
