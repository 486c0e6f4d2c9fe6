/*
 * Provides service operations for tenant system administration: the database-server settings,
 * licence activation, tenant upgrades, the online help address, tenant resources (user accounts),
 * data centers and storage accounts. Nearly every operation follows the same sequence. It
 * validates its arguments and the session through TenantSessionValidator, gates the work on
 * TenantConfigurationReader.IsAdminUser, reads through TenantConfigurationReader or writes through
 * TenantConfigurationWriter, and turns any exception into a service fault with
 * ExceptionHandler.SafeProcessExceptionAsFault. Secrets cross the service boundary in a reduced
 * form, and the matching Get and Update or Add methods depend on that shared convention.
 * Database-server passwords go out as a fixed mask and are restored on update. Storage accounts
 * are sent as a bare account key, and the full connection string is rebuilt around it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Azure.Common.Storage;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Security;
using DalsaTix.Core.Tenants;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
    /// <summary>
    /// This service is used to perform configuration-related tasks for a tenant
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {
        #region DB Server Configuration Tasks
        /// <summary>
        /// Updates the database server.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        public void UpdateDBServer(string sessionId, TenantDBServer tenantDBServer)
        {
            try
            {
                // The argument check runs before the session check, so a null server is rejected
                // even with a valid session. Either failure ends up as a fault through the catch
                // below.
                ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
                // The returned identity's Id is the only piece of the session used here, and it
                // drives the admin check that follows.
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                TenantDBServer databaseServerInDB = null;

                // Only administrators may change server credentials. Any other caller gets the
                // invalid-operation user exception raised in the else branch.
                if (tenantConfigurationReader.IsAdminUser(resourceIdentity.Id))
                {
                    // A password equal to the mask is the value GetDBServer hands out for an
                    // existing password, so it means "unchanged". The stored record is read only
                    // when at least one of the two fields still carries the mask.
                    if ((tenantDBServer.LoginCreatorPassword == "***************") ||
                        (tenantDBServer.DBCreatorPassword == "***************"))
                    {
                        databaseServerInDB = tenantConfigurationReader.GetDBServer(tenantDBServer.TenantServerIdentity);

                        // The stored passwords were encrypted with a salt tied to this server's
                        // identity Id, so the same Id yields the salt needed to decrypt them.
                        string saltValue = PasswordEncryption.GetAesSaltValue(tenantDBServer.TenantServerIdentity.Id);

                        // This restores the stored plaintext for a masked login-creator password.
                        // If the stored value is empty, the mask text itself stays in the field
                        // and flows on into validation.
                        if (tenantDBServer.LoginCreatorPassword == "***************" &&
                           (!string.IsNullOrEmpty(databaseServerInDB.LoginCreatorPassword)))
                        {
                            tenantDBServer.LoginCreatorPassword = PasswordEncryption.Decrypt(databaseServerInDB.LoginCreatorPassword,
                                                                              saltValue,
                                                                              ApplicationSettings.AesKey);
                        }
                        // This follows the same rule for the database-creator password. Each field
                        // is handled on its own, so a client can change one password while leaving
                        // the other masked.
                        if (tenantDBServer.DBCreatorPassword == "***************"
                            && (!string.IsNullOrEmpty(databaseServerInDB.DBCreatorPassword)))
                        {
                            tenantDBServer.DBCreatorPassword = PasswordEncryption.Decrypt(databaseServerInDB.DBCreatorPassword,
                                                                           saltValue,
                                                                           ApplicationSettings.AesKey);
                        }
                    }

                    // The connection check runs on plaintext passwords, after any masks have been
                    // replaced. When it returns false, nothing is written and the method returns
                    // without raising an error.
                    if (IsValidTenantDBConnectionStrring(tenantDBServer))
                    {
                        // The copy is built before the encryption below reassigns the password
                        // properties. It is the object later handed to the per-tenant propagation.
                        var tempTenantDBServer = new TenantDBServer(tenantDBServer);
                        if (!string.IsNullOrEmpty(tenantDBServer.DBCreatorPassword))
                        {
                            // The passwords are encrypted in place just before persisting, keyed
                            // by the server identity Id and the application AES key, so the writer
                            // only receives encrypted values. Empty passwords are stored as they
                            // are.
                            tenantDBServer.DBCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.DBCreatorPassword,
                                                                           tenantDBServer.TenantServerIdentity.Id,
                                                                           ApplicationSettings.AesKey);
                        }
                        if (!string.IsNullOrEmpty(tenantDBServer.LoginCreatorPassword))
                        {
                            tenantDBServer.LoginCreatorPassword = PasswordEncryption.Encrypt(tenantDBServer.LoginCreatorPassword,
                                                                              tenantDBServer.TenantServerIdentity.Id,
                                                                              ApplicationSettings.AesKey);
                        }

                        // The master configuration is updated first. The per-tenant details are
                        // changed only after this write has succeeded.
                        new TenantConfigurationWriter().UpdateDBServer(tenantDBServer);

                        // Only on-premise multitenant deployments copy the server details into
                        // each tenant, and they use the copy taken before encryption.
                        if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
                        {
                            UpdateDBServerDetailsInEachTenant(tempTenantDBServer);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the user exceptions thrown above, is passed through
                // SafeProcessExceptionAsFault before it reaches the client.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the DB server.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="tenantDBServerIdentity">The tenant database server identity.</param>
        /// <returns>
        /// The tenant database server.
        /// </returns>
        public TenantDBServer GetDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity)
        {
            try
            {
                // Both the identity and its Id are required, because the Id selects the stored
                // server record.
                ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);
                ArgumentValidator.ValidateForNotNull("tenantDBServerId", tenantDBServerIdentity.Id);
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                if (tenantConfigurationReader.IsAdminUser(resourceIdentity.Id))
                {

                    // Non-empty passwords are replaced with the same mask literal that
                    // UpdateDBServer checks for, so the two literals must stay identical. Empty
                    // passwords stay empty, which lets a client tell "not set" apart from "set but
                    // hidden".
                    TenantDBServer dbServer = tenantConfigurationReader.GetDBServer(tenantDBServerIdentity);
                    if (!string.IsNullOrEmpty(dbServer.DBCreatorPassword))
                    {
                        dbServer.DBCreatorPassword = "***************";
                    }
                    if (!string.IsNullOrEmpty(dbServer.LoginCreatorPassword))
                    {
                        dbServer.LoginCreatorPassword = "***************";
                    }
                    return dbServer;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        #endregion

        #region License and Tenant Sync
        /// <summary>
        /// Activates the license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="productLicenseSettings">The product license settings.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentName">Name of the environment.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is needed")]
        public void ActivateTenantLicense(string sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                // Both arguments are checked before the session, so a missing argument is reported
                // even for an expired session.
                ArgumentValidator.ValidateForNotNull("productLicenseSettings", productLicenseSettings);
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                //validate the session
                TenantSessionValidator.Validate(sessionId);

                // Only session validity is checked here. The tenant's own data center then
                // determines where the activation request is sent.
                var reader = new TenantConfigurationReader();
                var tenant = reader.GetTenant(tenantIdentity);

                // The data center's additional information is loaded before the latest deployment
                // host name is read from the same DataCenter object. The host name then builds the
                // URL of the remote SDK tenant service.
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);
                string latestHostName = GetLatestDeploymentHostName(tenant.DataCenter);
                // The channel factory is disposed when the block ends, so the channel created from
                // it is used only within this block.
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestHostName)))
                {
                    ITenantService client = factory.CreateChannel();

                    // The core tenant identity and licence settings are converted into the SDK
                    // model types, because the remote contract accepts only those types.
                    Agility.Sdk.Model.Tenants.TenantIdentity newTenantIdentity = new Agility.Sdk.Model.Tenants.TenantIdentity();
                    newTenantIdentity.ConvertFromCoreModel(tenantIdentity);
                    Agility.Sdk.Model.License.ProductLicenseSettings newProductLicenseSettings = new Agility.Sdk.Model.License.ProductLicenseSettings();
                    newProductLicenseSettings.ConvertFromCoreModel(productLicenseSettings);
                    // The remote call authenticates with the data center's own system session id
                    // rather than the caller's sessionId.
                    client.ActivateTenantLicense(tenant.DataCenter.SystemSessionId, newProductLicenseSettings, newTenantIdentity, environmentName);
                }
                // Generate and Update Telemetry key only for AzureTenant
                UpdateTelemetryKeyForAzureTenant(tenant, environmentName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            finally
            {
                //Clear the headers used in HttpContext, because unable to do through attributes
                HttpContext.Current.Items["Tenant Code"] = null;
                // The finally block runs whether activation succeeds or fails, so these
                // per-request items never outlive the call.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Deployment Name"] = null;
            }
        }
        #endregion

        #region Upgrade Tasks

        /// <summary>
        /// Upgrades the tenants.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantUpgradeDetails">The tenant collection.</param>
        /// <returns>The updated tenant list.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails)
        {
            // The results collection is created before the try, so an empty collection exists even
            // before any tenant is processed.
            TenantUpgradeResultCollection tenantUpgradeResults = new TenantUpgradeResultCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantUpgradeDetails", tenantUpgradeDetails);
                var tenantConfigurationReader = new TenantConfigurationReader();
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                if (tenantConfigurationReader.IsAdminUser(resourceIdentity.Id))
                {
                    // Servers and data centers are loaded once, up front, instead of once per
                    // tenant.
                    var tenantDBServers = tenantConfigurationReader.GetTenantDatabaseServers();
                    var dataCenterCollection = tenantConfigurationReader.GetDataCenters();
                    foreach (TenantUpgradeData tenantUpgradeData in tenantUpgradeDetails.TenantUpgradeDataCollection)
                    {
                        // Each caller-supplied server is replaced by the stored one with the same
                        // identity Id, so only stored server details are used for the upgrade. An
                        // Id with no match leaves null, and two or more matches make
                        // SingleOrDefault throw.
                        var tenantDBServer = tenantDBServers.SingleOrDefault(item => item.TenantServerIdentity.Id == tenantUpgradeData.TenantDBServer.TenantServerIdentity.Id);
                        tenantUpgradeData.TenantDBServer = tenantDBServer;
                    }
                    // The deployment name is taken from the first entry alone, so an empty upgrade
                    // collection throws here and is returned as a fault.
                    var deploymentName = tenantUpgradeDetails.TenantUpgradeDataCollection[0].DeploymentName;
                    tenantUpgradeResults.AddRange(UpgradeTenantBasedOnUpgradeOption(tenantUpgradeDetails, dataCenterCollection, deploymentName));
                    // Tenant statuses are written to the master database only after every upgrade
                    // result has been collected.
                    UpdateTenantStatusInMasterDatabase(tenantUpgradeResults, resourceIdentity, deploymentName);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantUpgradeResults;
        }

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <returns>The online help URL.</returns>
        public string GetHelpURL()
        {
            // If no online help URL is configured, the empty string is returned.
            var strUrl = string.Empty;
            try
            {
                var helpUrlString = ApplicationSettings.OnlineHelpURL;
                var currentVersionString = GetAssemblyVersion();
                var currentVersion = new string[] { };
                currentVersion = currentVersionString.Split('.');
                var productVersion = OnlineHelp.GetProductVersionForURL(currentVersion[0] + "." + currentVersion[1]);
                if (!string.IsNullOrWhiteSpace(helpUrlString))
                {
                    // The mapped product version is appended after the configured help URL and the
                    // fixed "/TaldeRo/" segment.
                    strUrl = helpUrlString + "/TaldeRo/" + productVersion;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return strUrl;
        }
        #endregion

        #region Resource Tasks

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <returns>
        /// List of tenant resources.
        /// </returns>
        public TenantResourceCollection GetResources(string sessionId)
        {
            // The collection starts empty, but a non-admin caller gets a fault rather than this
            // empty list.
            TenantResourceCollection tenantResourcCollection = new TenantResourceCollection();

            try
            {
                //validate the session and get its details
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    // The reader is called with false. The result is returned to the caller as it
                    // is.
                    tenantResourcCollection = reader.GetResources(false);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantResourcCollection;
        }

        /// <summary>
        /// Get the resource
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="resource">TenantResourceIdentity</param>
        /// <returns>TenantResource</returns>
        public TenantResource GetResource(string sessionId, TenantResourceIdentity resource)
        {
            // This stays null unless an admin caller gets a result from the reader.
            TenantResource tenantResource = null;
            try
            {
                //validate the session
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var resourceManager = new TenantConfigurationReader();
                if (resourceManager.IsAdminUser(resourceIdentity.Id))
                {
                    tenantResource = resourceManager.GetTenantResource(resource);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantResource;
        }

        /// <summary>
        /// Adds the resource.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="tenantResource">The resource.</param>
        /// <returns>The tenant resource identity.</returns>
        public TenantResourceIdentity AddTenantResource(string sessionId, TenantResource tenantResource)
        {
            try
            {
                // Here the session is validated before the arguments, unlike UpdateDBServer. Name
                // and UserName are limited to 40 characters and must not contain any of
                // CommonConstants.IllegalNameCharacters.
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                ArgumentValidator.ValidateForNotNull("TenantResource", tenantResource);
                ArgumentValidator.ValidateStringLength("UserName", tenantResource.UserName, 40);
                // A null Identity makes this line throw, and that exception is turned into a
                // fault.
                ArgumentValidator.ValidateStringLength("Name", tenantResource.Identity.Name, 40);
                ValidationHelper.ValidateEscapeCharacters("Name", tenantResource.Identity.Name, CommonConstants.IllegalNameCharacters);
                ValidationHelper.ValidateEscapeCharacters("UserName", tenantResource.UserName, CommonConstants.IllegalNameCharacters);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    // The calling administrator's Id and Name are passed to the writer as the
                    // acting user.
                    var user = new TenantResourceIdentity();
                    user.Id = resourceIdentity.Id;
                    user.Name = resourceIdentity.Name;
                    // Password rules are enforced only for a non-empty password, but the hash
                    // below is computed whether or not a password was supplied.
                    if (!string.IsNullOrEmpty(tenantResource.Password))
                    {
                        ValidatePassword(tenantResource.Password);
                    }
                    // The resource Id is upper-cased with the invariant culture before it keys the
                    // hash. For example, "ab12" and "AB12" produce the same hash input, whatever
                    // the server locale.
                    var resourceId = tenantResource.Identity.Id.ToUpper(CultureInfo.InvariantCulture);
                    tenantResource.Password =
                        new SecurityReader().HashPasswordUsingLatestHashingAlgorithmWithAesKey(
                            tenantResource.Password, resourceId);
                    // The writer receives the hashed password, never the plaintext.
                    return new TenantConfigurationWriter().AddTenantResource(tenantResource, user);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update tenant resource
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="tenantResource">Tenant resource</param>
        /// <param name="updatePassword">Update Password</param>
        public void UpdateTenantResource(string sessionId, TenantResource tenantResource, bool updatePassword)
        {
            try
            {
                var resourceIdentity = new ResourceIdentity();
                // Validate2 takes the session id by ref, and the possibly updated value is passed
                // on to the writer later. Only the Id of resourceIdentity is filled in from the
                // session, so user.Name below gets whatever Name a new ResourceIdentity has.
                resourceIdentity.Id = TenantSessionValidator.Validate2(ref sessionId).ResourceId;
                ArgumentValidator.ValidateForNotNull("TenantResource", tenantResource);
                ArgumentValidator.ValidateStringLength("UserName", tenantResource.UserName, 40);
                ArgumentValidator.ValidateStringLength("Name", tenantResource.Identity.Name, 40);
                // These are the same name rules as AddTenantResource: at most 40 characters and
                // none of the illegal name characters.
                ValidationHelper.ValidateEscapeCharacters("Name", tenantResource.Identity.Name, CommonConstants.IllegalNameCharacters);
                ValidationHelper.ValidateEscapeCharacters("UserName", tenantResource.UserName, CommonConstants.IllegalNameCharacters);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    var user = new TenantResourceIdentity();
                    user.Id = resourceIdentity.Id;
                    user.Name = resourceIdentity.Name;
                    var resourceId = tenantResource.Identity.Id.ToUpper(CultureInfo.InvariantCulture);
                    // The password is re-hashed only when a change is requested and a new password
                    // is given. The caller's current password is verified first, then the new
                    // password's rules, and only then is it hashed with the upper-cased resource
                    // Id.
                    if (updatePassword && !string.IsNullOrEmpty(tenantResource.Password))
                    {
                        ValidateCurrentUserPassword(resourceIdentity, tenantResource.CurrentUserPassword);
                        ValidatePassword(tenantResource.Password);
                        tenantResource.Password =
                            new SecurityReader().
                                HashPasswordUsingLatestHashingAlgorithmWithAesKey(tenantResource.Password, resourceId);
                    }
                    // The writer receives the updatePassword flag and the session id, and it
                    // decides on that flag whether the password column changes.
                    new TenantConfigurationWriter().UpdateTenantResource(tenantResource, user, updatePassword, sessionId);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// Delete a tenant resource.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="tenantResource">The tenant resource.</param>
        public void DeleteTenantResource(string sessionId, TenantResourceIdentity tenantResource)
        {
            // This check sits outside the try, so a null identity raises the validator's exception
            // directly instead of a converted fault.
            ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", tenantResource);
            try
            {
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    new TenantConfigurationWriter().DeleteTenantResource(tenantResource);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region DataCenter Tasks
        /// <summary>
        /// Adds the datacenter.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="datacenter">The datacenter.</param>
        /// <returns>The datacenter identity from id.</returns>
        public DataCenterIdentity AddDataCenter(string sessionId, DataCenter datacenter)
        {
            // The null check sits outside the try, as in the other data-center methods, so it is
            // not converted to a fault.
            ArgumentValidator.ValidateForNotNull("DataCenter", datacenter);
            DataCenterIdentity datacenterIdentity = null;
            try
            {
                var resourceIdentitiy = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentitiy.Id))
                {
                    // The data center is validated before anything is written. Its deployments are
                    // added only after the writer has stored the data center and returned its
                    // identity.
                    ValidateDataCenter(datacenter);
                    datacenterIdentity = new TenantConfigurationWriter().AddDataCenter(datacenter);
                    AddDeployments(sessionId, datacenter);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return datacenterIdentity;
        }

        /// <summary>
        /// Get the datacenter
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>Datacenter</returns>
        public DataCenterCollection GetDataCenters(string sessionId)
        {
            DataCenterCollection dataCenterCollection = null;
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // Any validated session may list data centers, because no admin check is made
                // here.
                dataCenterCollection = InternalGetDatacenters();

                if (dataCenterCollection != null && dataCenterCollection.Count > 0)
                {
                    foreach (var datacenter in dataCenterCollection)
                    {
                        // Each data center is enriched inside its own try. A failure is logged
                        // through ProcessException and the loop moves on, so one failing data
                        // center still comes back, just without the additional information, and
                        // does not fail the whole list.
                        try
                        {
                            GetDataCenterAdditionalInfo(datacenter, false);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.ProcessException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            // The collection is returned as the reader produced it, including a null or empty
            // result.
            return dataCenterCollection;
        }

        /// <summary>
        /// Updates the datacenter.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="datacenter">The datacenter.</param>
        public void UpdateDataCenter(string sessionId, DataCenter datacenter)
        {
            ArgumentValidator.ValidateForNotNull("DataCenter", datacenter);
            try
            {
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    ValidateDataCenter(datacenter);
                    // Unlike AddDataCenter, an update must also pass ValidateIsEnvironmentInUse
                    // before the writer is called.
                    ValidateIsEnvironmentInUse(datacenter);
                    new TenantConfigurationWriter().UpdateDataCenter(datacenter);
                    // Deployments are added after the update, using the same session id the caller
                    // supplied.
                    AddDeployments(sessionId, datacenter);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes the datacenter.
        /// </summary>
        /// <param name="sessionId">The ticket generated at login.</param>
        /// <param name="datacenterIdentity">The datacenter identity.</param>
        public void DeleteDataCenter(string sessionId, DataCenterIdentity datacenterIdentity)
        {
            ArgumentValidator.ValidateForNotNull("DataCenterIdentity", datacenterIdentity);
            try
            {
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    // Only the identity is needed here, and the writer performs the deletion.
                    new TenantConfigurationWriter().DeleteDataCenter(datacenterIdentity);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the datacenter
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="datacenterIdentity">DataCenterIdentity</param>
        /// <returns>Datacenter</returns>
        public DataCenter GetDataCenter(string sessionId, DataCenterIdentity datacenterIdentity)
        {
            DataCenter datacenter = null;
            try
            {
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    // The stored data center is returned even when its enrichment (called here
                    // with true) throws. That failure is only logged.
                    datacenter = reader.GetDataCenter(datacenterIdentity);
                    try
                    {
                        GetDataCenterAdditionalInfo(datacenter, true);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.ProcessException(ex);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return datacenter;
        }
        #endregion

        #region Storage Accounts

        /// <summary>
        /// Adds the storage account.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="storageAccount">The storage account.</param>
        /// <returns>The storage account identity.</returns>
        public StorageAccountIdentity AddStorageAccount(string sessionId, StorageAccount storageAccount)
        {
            StorageAccountIdentity storageAccountIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);
                // The ConnectionString field holds just the account key as input, and the full
                // connection string is assembled from it below.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ConnectionString", storageAccount.ConnectionString);
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    var configurationWriter = new TenantConfigurationWriter();
                    // For example, account name "acct1" with key "k1" becomes
                    // "DefaultEndpointsProtocol=https;AccountName=acct1;AccountKey=k1".
                    var connectionString = string.Format(CultureInfo.InvariantCulture, "DefaultEndpointsProtocol=https;AccountName={0};AccountKey={1}",
                        storageAccount.Identity.Name,
                        storageAccount.ConnectionString);

                    // If the key field contained "UseDevelopmentStorage=true", the whole string
                    // becomes exactly that, so the development storage setting is used instead of
                    // an account.
                    if (connectionString.Contains("UseDevelopmentStorage=true"))
                    {
                        connectionString = "UseDevelopmentStorage=true";
                    }
                    // A connection is attempted before anything is saved. Only a connection string
                    // that validates is written back into the account and stored.
                    var validStorageConnection = new BlobStorageHelper().ValidateStorageConnection(connectionString);
                    if (validStorageConnection)
                    {
                        storageAccount.ConnectionString = connectionString;
                        storageAccountIdentity = configurationWriter.AddStorageAccount(storageAccount);
                    }
                    else
                    {
                        // A string that fails validation produces a user-facing connection error,
                        // and nothing is stored.
                        throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_UnableToConnectWithSpecifiedConnectionString, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return storageAccountIdentity;
        }

        /// <summary>
        /// Updates the storage account.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="storageAccount">The storage account.</param>
        public void UpdateStorageAccount(string sessionId, StorageAccount storageAccount)
        {
            try
            {
                // The update builds the connection string exactly as AddStorageAccount does,
                // except that an empty key is not rejected up front.
                ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    var configurationWriter = new TenantConfigurationWriter();
                    var connectionString = string.Format(CultureInfo.InvariantCulture, "DefaultEndpointsProtocol=https;AccountName={0};AccountKey={1}",
                        storageAccount.Identity.Name,
                        storageAccount.ConnectionString);
                    if (connectionString.Contains("UseDevelopmentStorage=true"))
                    {
                        connectionString = "UseDevelopmentStorage=true";
                    }
                    var validStorageConnection = new BlobStorageHelper().ValidateStorageConnection(connectionString);
                    if (validStorageConnection)
                    {
                        storageAccount.ConnectionString = connectionString;
                        configurationWriter.UpdateStorageAccount(storageAccount);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_UnableToConnectWithSpecifiedConnectionString, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the storage account
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="storageAccountIdentity">StorageAccountIdentity</param>
        /// <returns>StorageAccount</returns>
        public StorageAccount GetStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity)
        {
            StorageAccount storageAccount = null;
            try
            {
                var resourceIdentity = TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(resourceIdentity.Id))
                {
                    storageAccount = reader.GetStorageAccount(storageAccountIdentity);
                    if (!string.IsNullOrEmpty(storageAccount.ConnectionString))
                    {
                        // The stored string is cut to the text after "AccountKey=", matched
                        // without regard to case, so the caller gets back the bare key that Add
                        // and Update expect as input. For example,
                        // "...;AccountName=acct1;AccountKey=k1" returns "k1", and a development
                        // storage string with no AccountKey is returned unchanged.
                        var connectionStringStartPosition = storageAccount.ConnectionString.IndexOf("AccountKey=", StringComparison.OrdinalIgnoreCase);
                        if (connectionStringStartPosition >= 0)
                        {
                            var offset = "AccountKey=".Length;
                            var updatedString = storageAccount.ConnectionString.Substring(connectionStringStartPosition + offset);
                            storageAccount.ConnectionString = updatedString;
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SystemManagement_InvalidOperationForCurrentUser, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return storageAccount;
        }
        /// <summary>
        /// Get storage account identity collections
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>The storage account identities.</returns>
        public StorageAccountIdentityCollection GetStorageAccounts(string sessionId)
        {
            StorageAccountIdentityCollection storageAccountIdentityCollection = null;
            try
            {
                // Any validated session may list storage account identities, because no admin
                // check is made here.
                TenantSessionValidator.Validate(sessionId);
                var reader = new TenantConfigurationReader();
                storageAccountIdentityCollection = reader.GetStorageAccounts();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return storageAccountIdentityCollection;
        }
        #endregion
    }
}
