/*
 * Exposes tenant administration as REST endpoints under services/sdk/tenants, each forwarding to a
 * tenant configuration service reached through a channel factory. The actions share one order:
 * refuse the request unless configuration reports an Azure instance, check any input, read the
 * session id from the Authorization header, create a factory and a channel, make one call, then
 * dispose the factory. Add and update first look up the tenant's country in the country list from
 * a separate SDK-side service. Any exception inside an action is turned into an error response. On
 * success an action returns either a localized message or a model object.
 */
namespace Agility.Sdk.Services.Tenants
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;

    using Agility.Common;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Rest.Tenants;
    using Agility.Sdk.Model.Tenants;
    using Agility.Sdk.Services.Rest;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Configuration;
    using Newtonsoft.Json;
    using Swashbuckle.Swagger.Annotations;
    using System.Diagnostics.CodeAnalysis;
    using Tenant = DalsaTix.Core.Model.Tenants.Tenant;
    using TenantIdentity = DalsaTix.Core.Model.Tenants.TenantIdentity;

    /// <summary>
    /// Tenant names arrive in the route and are wrapped into a TenantIdentity whose Code is the
    /// name. The controller keeps no state between requests: each action builds and disposes its
    /// own channel factory.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class TenantController : BaseApiController
    {
        /// <summary>
        /// Activates the tenant.
        /// </summary>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpPost]
        [Route("services/sdk/tenants/activate/{tenantName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant activated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant not found")]        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        public HttpResponseMessage ActivateTenant(string tenantName)
        {
            // Everything, including the Azure check, sits inside the try, so any failure, whether
            // local or remote, becomes an error response rather than an unhandled exception.
            try
            {
                // Runs first, so a non-Azure instance is refused before the header is read or any
                // service is contacted.
                this.ThrowIfRequestedFromNonAzure();
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantName", tenantName);
                // The Authorization header supplies the session id that is passed on each service
                // call below.
                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");
                CoreServiceChannelFactory<ITenantConfigurationService> factory = 
                    CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                // Disposing the factory at the end of the block also covers the exception path, so
                // it is released before the catch builds the response.
                using (factory)
                {
                    // Only Code is set; the route's tenant name is the sole identifier sent to the
                    // service.
                    TenantIdentity tenantIdentity = new TenantIdentity();
                    tenantIdentity.Code = tenantName;
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    // Activation and deactivation differ only in the status passed here: Enabled
                    // in this action, Disabled in DeactivateTenant.
                    tenantService.UpdateTenantEnvironmentStatus(sessionId, tenantIdentity, string.Empty, TenantStatus.Enabled);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            // Reached only when the status update returns without throwing; the message text comes
            // from the localized string table.
            return this.CreateResponse(Strings.GetString(StringName.statRestTenantActivateSuccess), false);
        }

        /// <summary>
        /// Deactivates the tenant.
        /// </summary>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpPost]
        [Route("services/sdk/tenants/deactivate/{tenantName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant deactivated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant not found")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public HttpResponseMessage DeactivateTenant(string tenantName)
        {
            try
            {
                this.ThrowIfRequestedFromNonAzure();

                ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantName", tenantName);
                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");
                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                    CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    TenantIdentity tenantIdentity = new TenantIdentity();
                    tenantIdentity.Code = tenantName;
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    // Same call as activation, but with TenantStatus.Disabled.
                    tenantService.UpdateTenantEnvironmentStatus(sessionId, tenantIdentity, string.Empty, TenantStatus.Disabled);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            return this.CreateResponse(Strings.GetString(StringName.statRestTenantDeactivateSuccess), false);
        }

        /// <summary>
        /// Deletes the tenant.
        /// </summary>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpDelete]
        [Route("services/sdk/tenants/{tenantName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant deleted successfully")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant not found")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public HttpResponseMessage DeleteTenant(string tenantName)
        {
            try
            {
                this.ThrowIfRequestedFromNonAzure();

                ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantName", tenantName);
                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");
                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                    CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    TenantIdentity tenantIdentity = new TenantIdentity();
                    tenantIdentity.Code = tenantName;
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    // Deletion takes only the identity; success is reported whenever this call
                    // returns, so failures surface only as exceptions.
                    tenantService.DeleteTenant(sessionId, tenantIdentity);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            return this.CreateResponse(Strings.GetString(StringName.statRestTenantDeleteSuccess), false);
        }

        /// <summary>
        /// Create new tenant.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpPost]
        [Route("services/sdk/tenants")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant created successfully")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant creation failed")]
        public HttpResponseMessage AddTenant([FromBody]NewTenant tenant)
        {
            try
            {
                this.ThrowIfRequestedFromNonAzure();

                // A null body is checked before the binding state is consulted.
                ArgumentValidator.ValidateForNotNull("tenant", tenant);

                if (!this.ModelState.IsValid)
                {
                    // Returns early with the parameterless error response when model binding
                    // reported errors; no service is contacted.
                    return this.CreateErrorResponse();
                }

                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");

                // The country check runs before the core factory is created, so an unknown country
                // stops the request without touching the core service.
                ValidateCountryNameForTenant(sessionId, tenant.Country);
                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                    CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    var updatedTenant = new Tenant();
                    // The empty Tenant created just above is replaced by the conversion result, so
                    // the body's converted fields are what get sent.
                    updatedTenant = tenant.ConvertToCoreModel();
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    tenantService.AddTenantForRest(sessionId, updatedTenant);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            // Success here means AddTenantForRest returned without throwing.
            return this.CreateResponse(Strings.GetString(StringName.statTenantCreateSuccess), false);
        }

        /// <summary>
        /// Gets the tenant.
        /// </summary>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpGet]
        [Route("services/sdk/tenants/{tenantName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant details retrieved successfully", Type = typeof(Model.Rest.Tenants.Tenant))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant not found")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        public HttpResponseMessage GetTenant(string tenantName)
        {
            // Created before the try, so when the core service returns null for the name, the
            // response still carries an empty tenant object rather than null.
            Model.Rest.Tenants.Tenant tenantDetails = new Model.Rest.Tenants.Tenant();
            try
            {
                this.ThrowIfRequestedFromNonAzure();
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantName", tenantName);
                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");
                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                    CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    TenantIdentity tenantIdentity = new TenantIdentity();
                    tenantIdentity.Code = tenantName;
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    Tenant tenant = tenantService.GetTenant(sessionId, tenantIdentity, true);
                    if (tenant != null)
                    {
                        tenantDetails = new Model.Rest.Tenants.Tenant();
                        // Conversion maps the core tenant onto the REST tenant type declared in
                        // the Swagger attribute.
                        tenantDetails.ConvertFromCoreModel(tenant);
                    }
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            // Returns either the converted tenant or the empty one built at the start.
            return this.CreateResponse(tenantDetails, false);
        }

        /// <summary>
        /// Updates the tenant.
        /// </summary>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenant">The tenant.</param>
        /// <returns>Http response message.</returns>
        [HttpPut]
        [Route("services/sdk/tenants/{tenantName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Tenant updated sucessfully")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Tenant update failed")]
        public HttpResponseMessage UpdateTenant(string tenantName, [FromBody]UpdatedTenant tenant)
        {
            try
            {
                this.ThrowIfRequestedFromNonAzure();
                ArgumentValidator.ValidateForNotNull("tenant", tenant);

                if (!this.ModelState.IsValid)
                {
                    return this.CreateErrorResponse();
                }

                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");

                // Same country check as in AddTenant, applied to the country in the body.
                ValidateCountryNameForTenant(sessionId, tenant.Country);
                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                   CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    Tenant coreTenant = new Tenant();
                    coreTenant = tenant.ConvertToCoreModel();
                    // The identity is replaced after conversion, so the tenant updated is always
                    // the one named in the route, whatever the body held.
                    coreTenant.Identity = new TenantIdentity();
                    coreTenant.Identity.Code = tenantName;
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    tenantService.UpdateTenant(sessionId, coreTenant, true);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            // Update reports the generic success string, while the other mutating actions each use
            // their own message.
            return this.CreateResponse(Strings.GetString(StringName.statGenericSuccess), false);
        }

        /// <summary>
        /// Gets the License MachineId.
        /// </summary>
        /// <returns>Http response message.</returns>
        [HttpGet]
        [Route("services/sdk/tenants/license-machine-id")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Gets the License Machine Id", Type = typeof(LicenseMachineId))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "License Machine Id not found")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public HttpResponseMessage GetLicenseMachineId()
        {
            // Created before the try; only MachineId is filled in from the service.
            LicenseMachineId result = new LicenseMachineId();
            try
            {
                this.ThrowIfRequestedFromNonAzure();
                // There is no other input: the machine id is requested with the session id alone.
                string sessionId = this.RetrieveApiKeyFromHeader("Authorization");

                CoreServiceChannelFactory<ITenantConfigurationService> factory =
                   CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory();
                
                using (factory)
                {
                    ITenantConfigurationService tenantService = factory.CreateChannel();
                    result.MachineId = tenantService.GetLicenseMachineId(sessionId);
                }
            }
            catch (Exception ex)
            {
                return this.CreateErrorResponse(ex);
            }

            return this.CreateResponse(result, false);
        }

        /// <summary>
        /// Validates the name of the country for tenant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="countryName">Name of the country.</param>
        private void ValidateCountryNameForTenant(string sessionId, string countryName)
        {
            // This empty collection is replaced by the service result below.
            CountryCollection countries = new CountryCollection();

            // Countries come from the SDK-side tenant configuration service, a different interface
            // from the core one used by the actions. It has its own factory, which is disposed
            // right after the call.
            SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ITenantConfigurationService> factory =
                    SdkServicesCommunicator.CreateSdkTenantConfigurationServiceChannelFactory();
            
            using (factory)
            {
                Agility.Sdk.Model.Interfaces.Services.ITenantConfigurationService tenantService = factory.CreateChannel();
                countries = tenantService.GetCountries(sessionId);
            }

            // Matching ignores case through invariant-culture uppercasing, e.g. a body country
            // "france" and a listed "France" both become "FRANCE" and match. Find returns null
            // when nothing matches, which includes an empty country list.
            if (countries.Find(item => item.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == countryName.ToUpper(System.Globalization.CultureInfo.InvariantCulture)) == null)
            {
                // Raised as a user exception, which the calling action's catch turns into its
                // error response.
                throw ExceptionHandler.CreateUserException(ErrorCode.ServiceTenantCountryDoesNotExist, null);
            }
        }

        /// <summary>
        /// Throws the user exception if the request is from non azure cloud managers
        /// </summary>
        private void ThrowIfRequestedFromNonAzure()
        {
            // Decided by configuration alone, not by the request. On a non-Azure instance every
            // endpoint in this controller fails with this exception.
            if (!ConfigSettings.IsAzure())
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ServiceMethodNotExecutedOnNonAzureInstance, null);
            }
        }
    }
}
