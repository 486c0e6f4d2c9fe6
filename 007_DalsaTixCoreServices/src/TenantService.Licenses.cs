using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class TenantService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantService
    {
        /// <summary>
        /// Deletes a tenant from the data center.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenant whose license we want to delete.</param>
        public TenantLicenseDataCollection DeleteTenantFromDataCenter(string sessionId, TenantIdentity tenantIdentity)
        {
            // The null check sits outside the try, so a null identity reaches the caller as the
            // validator's own exception rather than as a fault from SafeProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // Read tenant information from service.
                var tenantReader = new TenantReader();
                // The tenant is read before anything is deleted because its code and additional
                // environments are needed to release licences, and they cannot be read once the
                // tenant row is gone.
                Tenant originalTenant = tenantReader.GetTenant(tenantIdentity);

                // Before we delete the tenant from the data center, we need to remove the tenant deployment license(s)
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // Each licence released below is added here and returned, so the caller can hand
                // the collection to AddTenantToDataCenter when the tenant is added again.
                TenantLicenseDataCollection tenantLicenses = new TenantLicenseDataCollection();

                // remove live environment license even though it hasn't been added.
                var liveTenantLicense = productLicenseHelper.UnregisterTenantLicense(originalTenant.Identity.Code, "live");
                
                // The live licence is always released and added to the result, so the returned
                // collection has at least one entry even for a tenant with no additional
                // environments.
                tenantLicenses.Add(liveTenantLicense);

                // Two environments give at most three entries: live first, then each environment
                // that has no named licence, in the order they are stored on the tenant.
                foreach(TenantEnvironment environment in originalTenant.TenantData.AdditionalEnvironments)
                {
                    // An environment whose LicenseToUse has a non-blank name is skipped and
                    // nothing is released for it here. Only a null LicenseToUse or a blank name
                    // leads to a release.
                    if ((environment.LicenseToUse == null) || (String.IsNullOrWhiteSpace(environment.LicenseToUse.Name)))
                    {
                        // Remove the tenant license for the tenant's environment
                        var tenantLicenseData = productLicenseHelper.UnregisterTenantLicense(originalTenant.Identity.Code, environment.EnvironmentIdentity.Name);
                        tenantLicenses.Add(tenantLicenseData);
                    }
                }

                // Delete tenant in data center.
                var tenantWriter = new TenantWriter();
                // The tenant row is deleted only after every licence has been released. If any
                // release throws, the tenant is left in place and nothing is returned.
                tenantWriter.DeleteTenant(tenantIdentity);

                // Caches are only cleared in a multitenant deployment. originalTenant is passed
                // because it still holds the data of the deleted tenant.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    RemoveCachesForMultiTenantDeployment(originalTenant);
                }

                return tenantLicenses;
            }
            catch (Exception e)
            {
                // Every failure, including an invalid session, leaves as a fault built by
                // SafeProcessExceptionAsFault.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Adds a tenant record to the data center.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenant">The tenant to add to the data center.</param>
        /// <param name="tenantLicenses">The tenant licenses that orchestration uses to get move these tenant licenses from cache into table storage.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not required")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public void AddTenantToDataCenter(string sessionId, Tenant tenant, TenantLicenseDataCollection tenantLicenses)
        {
            // The parameter name given for a null tenant is "tenantIdentity". Both checks run
            // outside the try, so their exceptions are not turned into faults.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenant);
            ArgumentValidator.ValidateForNotNull("tenantLicenses", tenantLicenses);
            try
            {
                // This log line runs before the session is checked, so the tenant code is logged
                // even for a call that is then rejected.
                Logger.LogMessage("AddTenantToDataCenter() :: Call Started .... for Code : " + tenant.Identity.Code);
                // Validate the session.
                ResourceIdentity sessionIdentity = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The Name of the identity returned by the session validator is overwritten, and
                // that identity is passed to AddTenant as the actor of the add.
                sessionIdentity.Name = "TaldeRo";

                //try to move the licenses and then the tenant.  If something fails, cleanup the licenses.
                try
                {

                    // Ensure the license file is updated for the tenant.
                    ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                    // Licences are moved one at a time in collection order. An empty collection
                    // moves nothing and the tenant is still added.
                    foreach (TenantLicenseData tenantLicense in tenantLicenses)
                    {
                        // If one move throws, the loop stops there, so licences already moved stay
                        // moved and later ones are not tried.
                        productLicenseHelper.MoveTenantLicense(tenantLicense.LicenseData);
                    }
                }
                catch (Exception e)
                {
                    // A failed licence move is logged and passed to ProcessException, but it is
                    // not rethrown here, and control goes on to add the tenant.
                    Logger.LogMessage("AddTenantToDataCenter Exception " + e.Message + tenant.Identity.Code);
                    ExceptionHandler.ProcessException(e);
                }
                Logger.LogMessage("AddTenantToDataCenter() :: before AddTenant : " + tenant.Identity.Code);

                var tenantWriter = new TenantWriter();
                // The tenant is added whether or not the licence moves succeeded. A failure here
                // goes to the outer catch and becomes a fault.
                tenantWriter.AddTenant(tenant, sessionIdentity);


                Logger.LogMessage("AddTenantToDataCenter() :: After AddTenant : " + tenant.Identity.Code);
            }
            catch (Exception e)
            {
                // Only failures outside the inner try reach this catch, such as an invalid session
                // or AddTenant throwing.
                Logger.LogMessage("AddTenantToDataCenter Outer Exception " + e.Message + tenant.Identity.Code);
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }
    

        /// <summary>
        /// This method is used to check weather the license has been activated or not.
        /// </summary>
        /// <param name="sessionId">an guid to identify the current session</param> 
        public bool HasLicenseBeenActivated(string sessionId)
        {
            // This returns true only when both "dev" and "live" report an activated licence. The
            // first one that is not activated ends the check with false.
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // An empty tenant code, unlike null, is what ProductLicenseHelper is given here to
                // work on the data-center licence instead of a tenant licence.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                // The order only decides which environment is checked first. Either one not being
                // activated gives false.
                string[] deployments = { "dev", "live" };
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                foreach (string deployment in deployments)
                {
                    // The helper reads the environment from the request items, so the item must be
                    // set again before each check.
                    HttpContext.Current.Items["Environment Name"] = deployment;
                    if (!productLicenseHelper.HasLicenseActivated())
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // The finally block below still clears both items before this fault reaches the
                // caller.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                // Both items are cleared on every path, including the early return of false, so
                // later work on the same request does not see the data-center context.
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }

            // This is reached only when no deployment returned false and nothing threw.
            return true;
        }

        /// <summary>
        /// Updates the license servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseServers">The license servers collection.</param>
        public void UpdateLicenseServers(string sessionId, DeploymentLicenseServersCollection licenseServers)
        {
            try
            {
                // The null check sits inside the try, so a null collection also comes back as a
                // fault.
                ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);

                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // a little goofy but set it as an empty string instead of null to hit the license file directly.

                if (HttpContext.Current.Items != null)
                {
                    // Outside a request, the same context is set on TenantWorkerSettings instead.
                    // This method picks between the two by whether Items is null.
                    HttpContext.Current.Items["Tenant Code"] = string.Empty;
                }
                else
                {
                    // This branch only runs if HttpContext.Current exists but has null Items. With
                    // no current context at all, the check above would throw first.
                    TenantWorkerSettings.TenantCode = String.Empty;
                }

                // Ensure the license file is updated with the new license servers.
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // The tenants are read once, before the loop, with the same session, and reused
                // for each deployment's telemetry update.
                var tenants = GetTenants(sessionId);
                // An empty collection saves nothing and updates no telemetry keys, but the context
                // is still set and then cleared.
                foreach (var licenseServer in licenseServers)
                {

                    if (HttpContext.Current.Items != null)
                    {
                        // The environment must be set before SaveLicenseServers, because the
                        // helper picks the licence for this deployment type from it.
                        HttpContext.Current.Items["Environment Name"] = licenseServer.DeploymentType;
                    }
                    else
                    {
                        TenantWorkerSettings.EnvironmentName = licenseServer.DeploymentType;
                    }

                    // The servers of one deployment are saved before the next is handled. If a
                    // save throws, earlier deployments stay saved and later ones are not touched.
                    productLicenseHelper.SaveLicenseServers(licenseServer.LicenseServers);
                    //the telemetry key is also stored in the license so updating it whenever the license server an be updated to handle existing
                    //tenants and license server scenarios.
                    InternalUpdateTelemetryKeyForValidTenants(tenants, licenseServer.DeploymentType);

                }
            }

            catch (Exception e)
            {
                // The finally block clears whichever context store was set, the request items or
                // TenantWorkerSettings, using the same check as above.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = null;
                    HttpContext.Current.Items["Environment Name"] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
        }
        
        /// <summary>
        /// Gets the license servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">Deployment i.e. Dev/Live</param>
        public DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment)
        {
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The helper is created before the context items are set. It is only used after
                // they are set.
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // NOTE: Not a tenant-specific method - do NOT allow
                //       tenant calls to succeed.
                
                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                // deployment is not checked here. It names the environment whose licence servers
                // are read.
                HttpContext.Current.Items["Environment Name"] = deployment;
                
                // The DeploymentType sent back is the deployment string the caller passed in,
                // unchanged.
                return new DeploymentLicenseServers { DeploymentType = deployment, LicenseServers = productLicenseHelper.GetLicenseServers() };
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Gets the license settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">Deployment i.e. Dev/Live</param>
        /// <param name="getExpiredLicenses">This flag indicates whether to include the expired license in the return value.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
        public DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false)
        {
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The empty tenant code is set before the helper reads the settings, so the
                // data-center licence for this deployment is read and not a tenant licence.
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // NOTE: Not a tenant-specific method - do NOT allow
                //       tenant calls to succeed.

                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                HttpContext.Current.Items["Environment Name"] = deployment;

                // Expired licences are left out unless getExpiredLicenses is true.
                return productLicenseHelper.GetOnPremiseLicenseSettings(deployment, getExpiredLicenses);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deploymentType">Deployment type i.e. Dev/Live</param>
        public ProductLicenseSettings GetProductLicense(string sessionId, string deploymentType)
        {
            // Validate the session.
            TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
            // The session is checked before the try, so an invalid session is not turned into a
            // fault here.
            ProductLicenseSettings productLicenseSettings = null;
            try
            {
                // NOTE: Not a tenant-specific method - do NOT allow
                //       tenant calls to succeed.
                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = string.Empty;
                    HttpContext.Current.Items["Environment Name"] = deploymentType;
                }
                else
                {
                    // The same data-center context as the request items, set on the worker
                    // settings when Items is null.
                    TenantWorkerSettings.TenantCode = String.Empty; ;
                    TenantWorkerSettings.EnvironmentName = deploymentType;
                }

                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                productLicenseSettings = productLicenseHelper.GetProductLicense();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = null;
                    HttpContext.Current.Items["Environment Name"] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }

            // When the helper returns null, null is returned. A failure never gets here because
            // the catch always throws.
            return productLicenseSettings;

        }

        /// <summary>
        /// Gets the license machine id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public string GetLicenseMachineId(string sessionId)
        {
            // If the call fails, the catch throws, so the empty starting value is never returned
            // on an error.
            var serialId = string.Empty;
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // No tenant or environment is set before this read, but the finally block still
                // clears both.
                serialId = productLicenseHelper.GetAzureLicenseMachineId();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = null;
                    HttpContext.Current.Items["Environment Name"] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }

            return serialId;
        }

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        public string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode,
                                                      string machineId, string deploymentType)
        {
            // The empty starting value is only returned if the helper call returns it. Failures
            // leave as faults.
            var activationCode = string.Empty;
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = string.Empty;
                    HttpContext.Current.Items["Environment Name"] = deploymentType;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = String.Empty;
                    TenantWorkerSettings.EnvironmentName = deploymentType;
                }

                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // The values are passed on unchanged. The deployment type only chooses the
                // environment context.
                activationCode = productLicenseHelper.GetProductLicenseActivationCode(serialNumber, productCode,
                                                                                      machineId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                if (HttpContext.Current.Items != null)
                {
                    HttpContext.Current.Items["Tenant Code"] = null;
                    HttpContext.Current.Items["Environment Name"] = null;
                }
                else
                {
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
            return activationCode;
        }

        /// <summary>
        /// This method activate the product license.
        /// </summary>
        /// <param name="sessionId">an guid to identify the current session</param>
        /// <param name="activationCode">the activation code to activate the current server</param>
        /// <param name="deploymentType">the deployment type of activation code</param>
        public void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // These calls set Items with no null check, unlike some other methods in this
                // class, so they need an HTTP request context.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                HttpContext.Current.Items["Environment Name"] = deploymentType;
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // The deployment type is given to the helper both as an argument and through the
                // environment item.
                productLicenseHelper.OnPremisesActivateProductLicense(activationCode, deploymentType, backupServerName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// This method activate the license automatically.
        /// </summary>
        /// <param name="sessionId">an guid to identify the current session</param>
        /// <param name="licenseDetails">the license details</param>
        /// <param name="deploymentType">the deployment type of activation code</param>
        public void ActivateProductLicenseAutomatically(string sessionId, LicenseDetails licenseDetails, string deploymentType, string backupServerName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                HttpContext.Current.Items["Environment Name"] = deploymentType;
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // The licence details are passed on without a null check in this method.
                productLicenseHelper.OnPremisesActivateProductLicenseAutomatically(licenseDetails, deploymentType, backupServerName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Lists the licences that can be allocated for one deployment. This needs that
        /// deployment's data-center licence to be activated.
        /// </summary>
        public DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment)
        {
            // The collection is created up front so that a successful call always returns a
            // non-null collection.
            DeploymentLicenseAllocationCollection productLicenseAllocationCollection = new DeploymentLicenseAllocationCollection();
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // NOTE: Not a tenant-specific method - do NOT allow
                //       tenant calls to succeed.

                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                HttpContext.Current.Items["Environment Name"] = deployment;

                // The activation check must come after the environment item is set, because the
                // helper reads which environment to check from it.
                if (!productLicenseHelper.HasLicenseActivated())
                {
					// "live" is shown to users as "Production". Any other deployment name is shown
					// as it stands.
					var environmentName = deployment == "live" ? "Production" : deployment;

                    // This user exception is thrown inside the try, so the catch below also turns
                    // it into a fault.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotPerformActionWhenLicenseNotActivated, null, environmentName);
                }

                var licenseAllocations = productLicenseHelper.GetAllocateableLicenses(deployment);
                // All allocations for the deployment are added as one entry.
                productLicenseAllocationCollection.Add(licenseAllocations);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }

            return productLicenseAllocationCollection;
        }
        /// <summary>
        /// Builds one entry per deployment, in the order given. An empty list gives an empty
        /// collection.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        public ProductLicenseServersCollection GetProductLicenseForDeployments(string sessionId, StringCollection deployments)
        {
            ProductLicenseServersCollection productLicenseServersCollection = new ProductLicenseServersCollection();
            try
            {
                // The null check sits inside the try, so a null list comes back as a fault built
                // by ProcessExceptionAsFault.
                ArgumentValidator.ValidateForNotNull("deployments", deployments);

                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                ProductLicenseHelper productLicenseHelper;
                foreach (var deployment in deployments)
                {
                    // The environment must be set before the helper is created and used, so each
                    // pass reads the licence of its own deployment.
                    HttpContext.Current.Items["Environment Name"] = deployment;
                    productLicenseHelper = new ProductLicenseHelper();
                    ProductLicenseServers productLicenseServers = new ProductLicenseServers();

                    // The new ProductLicenseServers made on the line above is replaced right away
                    // by the object the helper returns.
                    productLicenseServers = productLicenseHelper.GetMultiTenancyProductLicense(string.Empty);
                    // The helper's object is tagged with the deployment it was read for, so
                    // entries can be told apart in the result.
                    productLicenseServers.Deployment = deployment;
                    productLicenseServersCollection.Add(productLicenseServers);
                }
            }
            catch (Exception e)
            {
                // Unlike the other methods, failures here go through ProcessExceptionAsFault with
                // true and not through SafeProcessExceptionAsFault.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
            return productLicenseServersCollection;
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        public ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName)
        {
            ProductLicenseServers productLicenseAllocation = new ProductLicenseServers();
            try
            {
                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // A little goofy but set it as an empty string is telling the GetFilePath to
                // get the directory for License and not for unique tenant.
                HttpContext.Current.Items["Tenant Code"] = string.Empty;
                HttpContext.Current.Items["Environment Name"] = deploymentType;
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                // backupServerName is passed straight to the helper. Elsewhere in this class, an
                // empty string is passed for it.
                productLicenseAllocation = productLicenseHelper.GetMultiTenancyProductLicense(backupServerName);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }

            return productLicenseAllocation;
        }


        /// <summary>
        /// Reads one tenant's allocation for a deployment. The tenant code is set, not the empty
        /// data-center code.
        /// </summary>
        public DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, string deployment)
        {
            DeploymentLicenseAllocation productLicenseAllocation = new DeploymentLicenseAllocation();
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                // Validate the session.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The environment item is not set here. GetDeploymentAllocation gets the
                // deployment as a plain argument.
                HttpContext.Current.Items["Tenant Code"] = tenantIdentity.Code;

                // The default allocation created above is replaced by the result on success. On
                // failure the catch throws.
                productLicenseAllocation = GetDeploymentAllocation(deployment);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }

            return productLicenseAllocation;
        }

        /// <summary>
        /// Gets the server identifier.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public string GetServerId(string sessionId)
        {
            string serverId = string.Empty;

            try
            {
                // No tenant or environment context is set. The server id is read without any of
                // it.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);


                var tenantReader = new TenantReader();
                serverId = tenantReader.GetServerId();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return serverId;
        }

        /// <summary>
        /// Gets the cache settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "this is ok")]
        public ServerCacheSettings GetCacheSettings(string sessionId)
        {
            ServerCacheSettings serverCacheSettings = null;
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // Get the settings from the current cache.
                string hostName = string.Empty;
                string cacheName = string.Empty;
                int port = 0;
                short cacheType = 0;
                // The four locals start at empty or zero, but the out parameters mean CacheFactory
                // must assign every one of them.
                CacheFactory.GetCacheSettings(out hostName, out cacheName, out port, out cacheType);

                // cacheType is cast to CacheType directly. A number with no matching member still
                // gets through the cast unchanged.
                serverCacheSettings = new ServerCacheSettings { HostName = hostName, Port = port, CacheName = cacheName, CacheType = (CacheType)cacheType };
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return serverCacheSettings;
        }

        /// <summary>
        /// Determines whether this instance has on premise multitenant deployment license.
        /// </summary>
        public bool HasOnPremiseMultitenantDeploymentLicense()
        {
            try
            {
                var productLicenseHelper = new ProductLicenseHelper();
                // No session is checked here. sendAlert is set to true on each call.
                return productLicenseHelper.HasOnPremiseMultitenantDeploymentLicense(sendAlert: true);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the tenant actions for certain tenant
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The associated Tenant.</param>
        /// <returns></returns>
        public TenantAction GetTenantAction(string sessionId, TenantIdentity tenantIdentity)
        {
            // The new TenantAction is only kept if reading fails, and a failure always throws, so
            // on success the reader's result is returned.
            TenantAction tenantAction = new TenantAction();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // Here the session is checked before the null check, the reverse of the order used
                // in DeleteTenantFromDataCenter.
                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

                var tenantActionReader = new TenantActionReader();
                tenantAction = tenantActionReader.GetTenantAction(tenantIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantAction;
        }

        /// <summary>
        /// Adds a tenant action to the data center
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantAction">The tenantAction to add to the data center</param>
        public void AddTenantAction(string sessionId, TenantAction tenantAction)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Tenant", tenantAction);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                var tenantActionWriter = new TenantActionWriter();
                // Any DeploymentType on the incoming action is overwritten, so every action added
                // through this service is stored as Live.
                tenantAction.DeploymentType = Model.Enumerations.DeploymentType.Live;
                tenantActionWriter.AddTenantAction(tenantAction);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Updates a tenant action in the data center
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantAction">The tenantAction to update in the data center</param>
        public void UpdateTenantAction(string sessionId, TenantAction tenantAction)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantAction", tenantAction);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                var tenantActionWriter = new TenantActionWriter();
                // As when adding, an update always stores the action as Live, whatever type the
                // caller sent.
                tenantAction.DeploymentType = Model.Enumerations.DeploymentType.Live;
                tenantActionWriter.UpdateTenantAction(tenantAction);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

        }

        /// <summary>
        /// Deletes a tenant action from the data center
        /// </summary> 
        /// <param name="sessionId">The session id.</param> 
        /// <param name="tenantIdentity">The tenantIdentity to associated the taum</param>
        public void DeleteTenantAction(string sessionId, TenantIdentity tenantIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                var tenantActionWriter = new TenantActionWriter();
                tenantActionWriter.DeleteTenantAction(tenantIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

        }

        /// <summary>
        /// Deletes a tenant action from the data center
        /// </summary> 
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantIdentity">The tenantIdentity to associated the taum</param>
        /// <param name="deploymentType">The deployment type of the tenant</param>
        public void DeleteTenantActionForDeploymentType(string sessionId, TenantIdentity tenantIdentity, Model.Enumerations.DeploymentType deploymentType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                var tenantActionWriter = new TenantActionWriter();
                // deploymentType is not used. The call is the same as DeleteTenantAction with only
                // the tenant identity.
                tenantActionWriter.DeleteTenantAction(tenantIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

        }

        /// <summary>
        /// Gets the Capture storage settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public CaptureStorageSettings GetCaptureStorageSettings(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                var tenantReader = new TenantReader();
                return tenantReader.GetCaptureStorageSettings();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the message connector pools for a tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>MessageConnectorPoolCollection.</returns>
        public MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                var tenantReader = new TenantReader();
                return tenantReader.GetMessageConnectorPools();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        ///  Adds the message connector pool to the tenant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="messageConnectorPool">The message connector pool to associated with the tenant.</param>
        public void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            // The null check sits outside the try, so a null pool is not turned into a fault.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // A pool is refused if its connector list is null or has no active connector. An
                // empty list is refused too.
                if (messageConnectorPool.MessageConnectorCollection == null || messageConnectorPool.MessageConnectorCollection.FirstOrDefault(item => item.Active) == null)
                {
                    // This user exception is thrown inside the try, so the catch turns it into a
                    // fault like any other error.
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorPoolMustHaveAtLeastOneActiveMessageConnector, null);
                }

                var tenantWriter = new TenantWriter();
                tenantWriter.AddMessageConnectorPool(messageConnectorPool);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }

}
