/*
 * Forwards tenant-management requests from SDK clients to the core tenant configuration service,
 * translating between the SDK model and the core model in both directions. Nearly every public
 * method keeps one order: check arguments, build a channel factory from CoreServicesCommunicator,
 * convert SDK inputs with ConvertToCoreModel, call the matching core operation, convert any result
 * back with ConvertFromCoreModel, and turn any exception into a fault through ExceptionHandler.
 * The class declares no fields, so calls share no instance state. Only the logon methods write
 * cookies, and only GetCountries builds its answer from .NET culture data instead of calling the
 * core service. Defining CODE_ANALYSIS keeps the SuppressMessage attributes in the compiled
 * output, because that attribute type is conditional on this symbol.
 */
#define CODE_ANALYSIS

#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Integration.Common.Utilities;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.License;
using Agility.Sdk.Model.Logging;
using Agility.Sdk.Model.Management;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Tenants;
using Agility.Sdk.Model.Users;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;
using WorkerTaskTypeCollection = Agility.Sdk.Model.Server.WorkerTaskTypeCollection;

#endregion

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Tenant Configuration Service implementation
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = " This is ok")]
	public class TenantConfigurationService : DefaultSdkServiceBehavior, ITenantConfigurationService
	{
        /// <summary>
        /// Authenticates a user identity through the core service and returns the session it
        /// creates, converted to the SDK type. Unlike LogOnWithPassword, a successful logon here
        /// writes only the token cookie and does not store the session id in a cookie.
        /// </summary>
        public TenantSession LogOn(UserIdentity userIdentity)
        {
            // Created before the try so there is an object to fill. It is never returned on
            // failure, because the catch always rethrows.
            TenantSession tenantSession = new TenantSession();

            DalsaTix.Core.Model.Users.UserIdentity userIdentityCoreModel = null;
            try
            {
                // The null check sits inside the try, so a null identity is caught below and
                // leaves the method as a fault from ExceptionHandler, like any other error.
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // A new channel factory is built for every call and disposed when the using block
                // ends, also when the core call throws. Because the using sits inside the try,
                // disposal runs before the catch block sees the exception.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    //Convert the SDK Model to CORE Model object.
                    userIdentityCoreModel = userIdentity.ConvertToCoreModel();

                    // The core result is read on the next line with no null check, so this code
                    // expects the core LogOn to return a session object even when authentication
                    // does not yield a session id.
                    DalsaTix.Core.Model.Users.TenantSession tenantSessionCoreModel = tenantConfigurationServiceClient.LogOn(userIdentityCoreModel);

                    // A non-empty session id is what counts as a successful logon here. With a
                    // null or empty id no cookie is written, but the core session is still
                    // converted and returned to the caller.
                    if (!string.IsNullOrEmpty(tenantSessionCoreModel.SessionId))
                    {
                        // The cookie value is a fresh GUID from BinaryConverter, so each
                        // successful logon replaces any earlier CSRFGenericToken value with a new
                        // one.
                        CookieHelper.AddCookie("CSRFGenericToken", BinaryConverter.GenerateGuid());
                    }

                    //Convert the CORE Model object to return back as SDK Model object.
                    tenantSession.ConvertFromCoreModel(tenantSessionCoreModel);
                }
            }
            catch (Exception ex)
            {
                // Every exception from this method, whether from validation, conversion or the
                // remote call, is handed to ExceptionHandler, and the exception object it returns
                // is what gets thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tenantSession;
        }

        /// <summary>
        /// Same flow as LogOn, but for an identity that carries a password. On success it writes
        /// two cookies, the generated token and the session id, where LogOn writes only the token.
        /// </summary>
        public TenantSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            TenantSession tenantSession = new TenantSession();

            DalsaTix.Core.Model.Users.UserIdentityWithPassword userIdentityCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    //Convert the SDK Model to CORE Model object.
                    userIdentityCoreModel = userIdentityWithPassword.ConvertToCoreModel();

                    DalsaTix.Core.Model.Users.TenantSession tenantSessionCoreModel = tenantConfigurationServiceClient.LogOnWithPassword(userIdentityCoreModel);
                    // Both cookies depend on this test: an empty or null session id from the core
                    // service means neither the token nor the session cookie is written, while the
                    // returned session is still converted.
                    if (!string.IsNullOrEmpty(tenantSessionCoreModel.SessionId))
                    {
                        // The token cookie is written before the session cookie, and both are
                        // added before conversion runs, so if ConvertFromCoreModel throws, both
                        // cookies have already been added when the fault is raised.
                        CookieHelper.AddCookie("CSRFGenericToken", BinaryConverter.GenerateGuid());
                        //Save the session-id in a cookie for further use
                        CookieHelper.AddWebOrAppServerCookie("TMS_SESSION_ID", tenantSessionCoreModel.SessionId, true);
                    }

                    //Convert the CORE Model object to return back as SDK Model object.
                    tenantSession.ConvertFromCoreModel(tenantSessionCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tenantSession;
        }

		/// <summary>
        /// Log Off from tenant server
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
        public void LogOff(string sessionId)
		{
			// Logging off takes only the session id, with no identity object to convert, so this
			// is the shortest path through the class.
			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// The session id goes to the core service without any check here, so a null or
					// empty id reaches the core LogOff as given. This method does not touch the
					// cookies written at logon.
					tenantConfigurationServiceClient.LogOff(sessionId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Delete Staging Data for passed Tenant
		/// </summary>
		/// <param name="sessionId">current session Id</param>
        /// <param name="tenantIdentity">identity of the tenant for which the staging data needs to be deleted</param>
        /// <param name="environmentName">environment for which the staging data needs to be deleted</param>
        /// <param name="dataCenterId">data center id for which the staging data needs to be deleted</param>
		public void DeleteReportingStagingData(string sessionId, TenantIdentity tenantIdentity, string dataCenterId, string environmentName)
		{
			try
			{
                // Only the tenant identity is checked; dataCenterId and environmentName may be
                // null or empty when they reach the core service.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // Both strings pass through untouched, dataCenterId before environmentName, in
                    // the same order as this method's own parameters.
                    tenantConfigurationServiceClient.DeleteReportingStagingData(sessionId, tenantIdentityCore, dataCenterId, environmentName);
                }
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get the list of Tenants stored in the Manage Tenants database
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <returns>TenantCollection</returns>
		public TenantCollection GetTenants(string sessionId)
		{
			// Never reassigned, so when no exception occurs the caller always receives a
			// TenantCollection object, however many tenants the core service reported.
			TenantCollection tenantCollection = new TenantCollection();

			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// The core collection goes to ConvertFromCoreModel without a null check,
					// unlike GetDataCenters, which returns null when the core service returns
					// null.
					DalsaTix.Core.Model.Tenants.TenantCollection tenantCollectionCoreModel = tenantConfigurationServiceClient.GetTenants(sessionId);

					//Convert the CORE Model object to return back as SDK Model object.
					tenantCollection.ConvertFromCoreModel(tenantCollectionCoreModel);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantCollection;
		}


		/// <summary>
		/// Adds the provided tenant in  the Manage Tenants database
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenant">Tenant to add</param>
		/// <returns>TenantIdentity</returns>
		public TenantIdentity AddTenant(string sessionId, Tenant tenant)
		{
			// Stays null until the core AddTenant returns, so the method either returns a
			// converted identity or throws; a null return is not produced on the success path
			// shown here.
			TenantIdentity tenantIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    //Convert the SDK Model to CORE Model object.
                    DalsaTix.Core.Model.Tenants.Tenant tenantCore = tenant.ConvertToCoreModel();
                    // The tenant is converted to the core model first, so an exception from
                    // conversion stops the call before anything is sent to the core service.
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCoreModel = tenantConfigurationServiceClient.AddTenant(sessionId, tenantCore);

                    //Convert the CORE Model object to return back as SDK Model object.
                    tenantIdentity = new TenantIdentity();
                    // The identity returned by the core AddTenant is converted with no null check;
                    // what happens for a null result is decided by ConvertFromCoreModel.
                    tenantIdentity.ConvertFromCoreModel(tenantIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

			return tenantIdentity;
		}

		/// <summary>
		/// Used to get Complete information about a tenant including environment etc
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantIdentity">tenant identity</param>
		/// <returns>Tenant</returns>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
		public Tenant GetTenant(string sessionId, TenantIdentity tenantIdentity)
		{
			// Created up front and filled after the call, so a successful call always returns this
			// same Tenant instance.
			Tenant tenant = new Tenant();
            try
            {
                // Without a tenant identity there is nothing to look up, so a null argument is
                // rejected before any channel factory is created.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // The third argument is fixed to true for every SDK caller, so SDK clients
                    // cannot request the core GetTenant behaviour selected by false.
                    DalsaTix.Core.Model.Tenants.Tenant tenantCoreModel = tenantConfigurationServiceClient.GetTenant(sessionId, tenantIdentityCore, true);
                    tenant.ConvertFromCoreModel(tenantCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

			return tenant;
		}

		/// <summary>
		/// Update tenant information
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenant">tenant</param>
		public void UpdateTenant(string sessionId, Tenant tenant)
		{
			try
			{
                ArgumentValidator.ValidateForNotNull("tenant", tenant);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.Tenant tenantCore = tenant.ConvertToCoreModel();
					// The third argument is fixed to false here, while GetTenant passes true for
					// its own flag; neither flag is exposed to SDK callers.
					tenantConfigurationServiceClient.UpdateTenant(sessionId, tenantCore, false);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        /// <summary>
        /// Sends an email to one or more tenants
        /// </summary>
        /// <param name="sessionId">SessionId returned after Logon</param>
        /// <param name="tenants">Collection of tenants to whom email is to be sent</param>
        /// <param name="subject">Email subject</param>
        /// <param name="body">Email body</param>
        public void SendEmailToTenants(string sessionId, TenantIdentityCollection tenants, string subject, string body)
        {
            try
            {
                // Only the collection reference is checked. An empty collection passes and is
                // forwarded as an empty core collection, and subject and body are not checked at
                // all.
                ArgumentValidator.ValidateForNotNull("tenants", tenants);  

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    // The core collection is created empty and then filled by
                    // ConvertCollectionToCoreModel, which writes into the target passed to it
                    // rather than returning a new collection.
                    DalsaTix.Core.Model.Tenants.TenantIdentityCollection tenantsCore = new DalsaTix.Core.Model.Tenants.TenantIdentityCollection();
                    tenants.ConvertCollectionToCoreModel(tenantsCore);
                    // Subject and body reach the core service exactly as the caller passed them,
                    // including null or empty strings.
                    tenantConfigurationServiceClient.SendEmailToTenants(sessionId,tenantsCore, subject, body);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update environment level tenant status
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="tenantIdentity">Tenant identity</param>
        /// <param name="environmentName">environment for which status is to be updated</param>
        /// <param name="tenantStatus">new tenant status</param>
        public void UpdateTenantEnvironmentStatus(string sessionId, TenantIdentity tenantIdentity, string environmentName,short tenantStatus)
        {
            try
            {
                // The status update needs a tenant, so a null identity is rejected;
                // environmentName is not checked and may be null or empty.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // A C# cast from short to an enum does not check that the value is defined, so
                    // any short reaches the core service unchanged; for example, 99 is sent as
                    // (TenantStatus)99 even if no member has that value.
                    DalsaTix.Core.Model.Enumerations.TenantStatus tenantStatusCore = (DalsaTix.Core.Model.Enumerations.TenantStatus) tenantStatus;
                    tenantConfigurationServiceClient.UpdateTenantEnvironmentStatus(sessionId, tenantIdentityCore, environmentName,tenantStatusCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update environment level tenant database
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="tenantIdentity">Tenant identity</param>
        /// <param name="environmentName">environment for which the database is separated</param>
        public void UpdateTenantEnvironmentSeparateDB(string sessionId, TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                // Only the tenant identity is checked; the environment name is forwarded as given.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // No value comes back, so a caller learns of a failure only through the fault
                    // thrown from the catch block.
                    tenantConfigurationServiceClient.UpdateTenantEnvironmentSeparateDB(sessionId, tenantIdentityCore, environmentName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		/// <summary>
		/// Update status in classic tables
		/// </summary>
		/// <param name="sessionId">SessionId</param>
		/// <param name="deploymentName">Deployment Name</param>
		public void UpdateTenantStatuses(string sessionId, string deploymentName)
		{
			try
			{
				// No argument is checked before the call, so a null or empty deploymentName
				// reaches the core service as given.
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// Works on a whole deployment by name rather than on one tenant, so no tenant
					// identity is converted here.
					tenantConfigurationServiceClient.UpdateTenantStatuses(sessionId, deploymentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
        /// <summary>
        /// Update status in classic tables
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="tenantEnvironmentOption">tenantEnvironmentOption value</param>
        /// <param name="newTenantStatus">newTenantStatus value</param>
        public void UpdateTenantStatuses2(string sessionId, short tenantEnvironmentOption, short newTenantStatus)
        {
            try
            {
                // No argument is checked; both shorts are cast and forwarded whatever their
                // values.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The short parameter becomes a TenantUpgradeOption by a plain cast, which
                    // accepts undefined values; for example, 7 becomes (TenantUpgradeOption)7 with
                    // no error raised here.
                    DalsaTix.Core.Model.Enumerations.TenantUpgradeOption upgradeOption = (DalsaTix.Core.Model.Enumerations.TenantUpgradeOption)tenantEnvironmentOption;
                    // The same unchecked cast applies to the new status, so both enum values reach
                    // the core service exactly as the numbers the caller sent.
                    DalsaTix.Core.Model.Enumerations.TenantStatus status = (DalsaTix.Core.Model.Enumerations.TenantStatus)newTenantStatus;
                    tenantConfigurationServiceClient.UpdateTenantStatuses2(sessionId, upgradeOption,status);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		/// <summary>
		/// Delete the tenant with the passed id
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantIdentity">tenant identity</param>
		public void DeleteTenant(string sessionId, TenantIdentity tenantIdentity)
		{
			try
			{
                // Deletion needs a tenant identity, so null is rejected before a channel factory
                // is built.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
					// Returns nothing; success means the core call completed without throwing.
					tenantConfigurationServiceClient.DeleteTenant(sessionId, tenantIdentityCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets all the database servers configured in the system.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <returns>TenantDBServerIdentityCollection</returns>
		public TenantDBServerIdentityCollection GetTenantDBServers(string sessionId)
		{
			// Created before the call and never reassigned, so a successful call always returns
			// this instance, filled from the core list.
			TenantDBServerIdentityCollection tenantDBServerdentityCollection = new TenantDBServerIdentityCollection();

			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// The core list is converted with no null check, so a null core result is
					// handled by ConvertFromCoreModel.
					DalsaTix.Core.Model.Tenants.TenantDBServerIdentityCollection tenantDBServerIdentityCollectionCore = tenantConfigurationServiceClient.GetTenantDBServers(sessionId);
					tenantDBServerdentityCollection.ConvertFromCoreModel(tenantDBServerIdentityCollectionCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantDBServerdentityCollection;
		}

        /// <summary>
        /// Returns the no. of tenants configured for a given Tenant DB Server
        /// </summary>
        /// <param name="sessionId">SessionId</param>
		/// <param name="tenantDBServerIdentity">Tenant DB server identity</param>
        /// <returns>No of tenants configured for the DB Server</returns>
        public int GetNoOfTenantsForDBServer(string sessionId , TenantDBServerIdentity tenantDBServerIdentity)
        {
            // Starts at zero but is only returned after the core call succeeds, so a returned zero
            // is the count the core service reported, not a sign of failure; a failure throws
            // instead.
            int noOfTenantsForDBServer = 0;
			try
			{
                // The identity object must be present; its Id is not checked here, unlike in
                // GetDBServer.
                ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantDBServerIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantDBServerIdentity tenantDBServerIdentityCore = tenantDBServerIdentity.ConvertToCoreModel();
                    // The count comes straight from the core service with no conversion, since it
                    // is a plain int.
                    noOfTenantsForDBServer = tenantConfigurationServiceClient.GetNoOfTenantsForDBServer(sessionId,tenantDBServerIdentityCore);
                }
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

            return noOfTenantsForDBServer;
        }

		/// <summary>
		/// Deletes a database server.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantDBServerIdentity">Tenant server  identity</param>
		public void DeleteDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity)
		{
			try
			{
                // Only the identity object is checked; an identity with an empty Id is forwarded
                // to the core service.
                ArgumentValidator.ValidateForNotNull("tenantServerIdentity", tenantDBServerIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantDBServerIdentity tenanatDBServerIdentityCore = tenantDBServerIdentity.ConvertToCoreModel();
					// Returns nothing, so whether the server was found and removed is known only
					// by the absence of a fault.
					tenantConfigurationServiceClient.DeleteDBServer(sessionId, tenanatDBServerIdentityCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Add a database server .
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantDBServer">Tenant Server  information</param>
		public void AddDBServer(string sessionId, TenantDBServer tenantDBServer)
		{
			try
			{
                // The whole server description must be present; its individual fields are not
                // checked in this layer.
                ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServerCore = tenantDBServer.ConvertToCoreModel();
					// Unlike AddTenant and AddDataCenter, this add returns nothing, so a caller
					// that needs the stored server's identity must look it up afterwards, for
					// example through GetTenantDBServers.
					tenantConfigurationServiceClient.AddDBServer(sessionId, tenantDBServerCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Update a database server
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantDBServer">Tenant server update information</param>
		public void UpdateDBServer(string sessionId, TenantDBServer tenantDBServer)
		{
			try
			{
                // The same check as AddDBServer; the update and add paths differ only in which
                // core operation they call.
                ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					var tenantDBServerCore = tenantDBServer.ConvertToCoreModel();
					// The converted server is sent as a whole; this layer does not merge it with
					// any stored values.
					tenantConfigurationServiceClient.UpdateDBServer(sessionId, tenantDBServerCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		///Get Database Server information
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="tenantDBServerIdentity">Tenant Server  identity</param>
		public TenantDBServer GetDBServer(string sessionId, TenantDBServerIdentity tenantDBServerIdentity)
		{
			// Filled after the call and returned as this same instance on success.
			TenantDBServer tenantDBServer = new TenantDBServer();

			try
			{
				// Both the identity and its Id are required here, while the other DB-server
				// methods check only that the identity object exists.
				ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);
				// A null or empty Id is rejected, but an Id made only of spaces passes this check,
				// since this validator does not test for white space.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantDBServerId", tenantDBServerIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantDBServerIdentity tenantDBServerIdentityCore = tenantDBServerIdentity.ConvertToCoreModel();

					// The core server object is converted without a null check; a null result is
					// left to ConvertFromCoreModel.
					DalsaTix.Core.Model.Tenants.TenantDBServer tenantDBServerCore = tenantConfigurationServiceClient.GetDBServer(sessionId, tenantDBServerIdentityCore);
					tenantDBServer.ConvertFromCoreModel(tenantDBServerCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenantDBServer;
		}

		/// <summary>
		/// Returns a Collection of <see cref="CountryCollection">CountryCollection</see>.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <returns><see cref="CountryCollection">CountryCollection</see></returns>
		public CountryCollection GetCountries(string sessionId)
		{
			// Built locally from the .NET culture list, so no channel factory or core service is
			// involved in this method.
			CountryCollection countryCollection = new CountryCollection();
			try
			{

				// SpecificCultures are those tied to a region, such as en-US, which is why each
				// one can be turned into a RegionInfo below; neutral cultures such as en are not
				// in this list.
				foreach (System.Globalization.CultureInfo culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
				{
					// A Country is created for every culture, but it is only added when its region
					// code has not been seen yet.
					Country newCountry = new Country();
					// Several cultures share one region; en-US and es-US both give the region
					// whose ThreeLetterWindowsRegionName is USA. An exception from this
					// constructor ends the whole loop and becomes a fault.
					System.Globalization.RegionInfo region = new System.Globalization.RegionInfo(culture.Name);
					//Avoid duplicate region codes
					if (countryCollection.FirstOrDefault(item => item.Code == region.ThreeLetterWindowsRegionName) == null)
					{
						// DisplayName is localized by .NET according to the current UI culture, so
						// the country names, and therefore their sort order, depend on the culture
						// of the thread serving the request.
						newCountry.Name = region.DisplayName;
						// The three-letter Windows region name is the key used for de-duplication,
						// so the first culture seen for a region decides its Name.
						newCountry.Code = region.ThreeLetterWindowsRegionName;
						// The duplicate test is a linear search over the collection, so building
						// the list compares each new region with every one already added.
						countryCollection.Add(newCountry);
					}
				}

				//Sort the collection by name
				List<Country> tempCountries = countryCollection.ToList().Cast<Country>().OrderBy(country => country.Name).ToList();
				// The sorted copy is made by ToList before Clear runs, so clearing the collection
				// does not lose the items that are then added back.
				countryCollection.Clear();
				// After this step the collection holds the same unique countries, ordered by Name
				// with the default string comparer.
				countryCollection.AddRange(tempCountries);

				// Returning inside the try means the only way out of the method besides this
				// return is a fault from the catch.
				return countryCollection;
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Returns a Collection of <see cref="TenantResourceCollection">TenantResourceCollection</see>.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <returns><see cref="TenantResourceCollection">TenantResourceCollection</see></returns>
		public TenantResourceCollection GetTenantResources(string sessionId)
		{
			// Never reassigned, so on success the caller always gets this object, filled from the
			// core list.
			TenantResourceCollection tenantResourceCollection = new TenantResourceCollection();

			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// The core operation is named GetResources, while this SDK method is
					// GetTenantResources; the call takes only the session id.
					DalsaTix.Core.Model.Tenants.TenantResourceCollection tenantResourceCollectionCoreModel = tenantConfigurationServiceClient.GetResources(sessionId);

					//Convert the CORE Model object to return back as SDK Model object.
					tenantResourceCollection.ConvertFromCoreModel(tenantResourceCollectionCoreModel);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantResourceCollection;
		}

		/// <summary>
		/// Returns the details of a Tenant Resource
		/// </summary>
		public TenantResource GetTenantResource(string sessionId, TenantResourceIdentity resource)
		{
			TenantResource tenantResource = new TenantResource();

			try
			{
                // A null resource identity is rejected before the channel factory is built.
                ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantResourceIdentity tenantResourceId = resource.ConvertToCoreModel();

					// The single resource comes back from the core GetResource and is converted
					// without a null check.
					DalsaTix.Core.Model.Tenants.TenantResource tenantResourceCoreModel = tenantConfigurationServiceClient.GetResource(sessionId, tenantResourceId);
					tenantResource.ConvertFromCoreModel(tenantResourceCoreModel);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenantResource;
		}

		/// <summary>
		/// Add a Tenant Resource.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="resource">Tenant Resource information</param>
		public void AddTenantResource(string sessionId, TenantResource resource)
		{
			try
			{
				// Only the resource object is checked, not its fields.
				ArgumentValidator.ValidateForNotNull("TenantResource", resource);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantResource tenantResourceCore = resource.ConvertToCoreModel();

					// Returns nothing, so the caller does not receive an identity for the new
					// resource from this method.
					tenantConfigurationServiceClient.AddTenantResource(sessionId, tenantResourceCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Update an existing Tenant Resource
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="resource">Tenant Resource  update information</param>
		public void UpdateTenantResource(string sessionId, TenantResource resource, bool updatePassword)
		{
			try
			{
				// The resource object must be present; updatePassword, being a bool, always has a
				// value.
				ArgumentValidator.ValidateForNotNull("TenantResource", resource);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantResource tenantResourceCore = resource.ConvertToCoreModel();

					// updatePassword is forwarded unchanged, so the caller decides per call
					// whether the core update uses it; the SDK resource itself carries no such
					// choice.
					tenantConfigurationServiceClient.UpdateTenantResource(sessionId, tenantResourceCore, updatePassword);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Deletes a Tennat Resource
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="resource">Tenant Resource identity</param>
		public void DeleteTenantResource(string sessionId, TenantResourceIdentity resource)
		{
			try
			{
				// A null identity is rejected; an identity with empty content is forwarded.
				ArgumentValidator.ValidateForNotNull("TenantResourceIdentity", resource);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
					DalsaTix.Core.Model.Tenants.TenantResourceIdentity tenantResourceCore = resource.ConvertToCoreModel();

					// Returns nothing; success is the absence of a fault.
					tenantConfigurationServiceClient.DeleteTenantResource(sessionId, tenantResourceCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
		/// <summary>
		/// Adds the provided data center in the Manage Tenants Server
		/// </summary>
		public DataCenterIdentity AddDataCenter(string sessionId, DataCenter datacenter)
		{
			// Stays null until the core AddDataCenter returns, so on success a converted identity
			// is always returned.
			DataCenterIdentity dataCenterIdentity = null;

			try
			{
				// The label passed to the validator is dataCenter, while the parameter itself is
				// datacenter; the check is on the parameter.
				ArgumentValidator.ValidateForNotNull("dataCenter", datacenter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.DataCenter dataCenterCore = datacenter.ConvertToCoreModel();
					// The data center is converted before the call, so a conversion error stops
					// the add before the core service is reached.
					DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCoreModel = tenantConfigurationServiceClient.AddDataCenter(sessionId, dataCenterCore);
					// A new identity object is created only after the core call succeeds, then
					// filled from the core result without a null check.
					dataCenterIdentity = new DataCenterIdentity();
					dataCenterIdentity.ConvertFromCoreModel(dataCenterIdentityCoreModel);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return dataCenterIdentity;
		}

		/// <summary>
		/// Returns a Collection of <see cref="DataCenterCollection">DataCenterCollection</see>.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <returns><see cref="DataCenterCollection">DataCenterCollection</see></returns>
		public DataCenterCollection GetDataCenters(string sessionId)
		{
			// Starts null and stays null if the core service returns null, so callers must handle
			// a null result here, unlike GetTenants, which always returns an object.
			DataCenterCollection dataCenterCollection = null;

			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// The core list is checked before conversion in this method, which is what
					// makes the null return possible.
					DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollectionCoreModel = tenantConfigurationServiceClient.GetDataCenters(sessionId);

					//Convert the CORE Model object to return back as SDK Model object.
					if (dataCenterCollectionCoreModel != null)
					{
						// The SDK collection is created only for a non-null core list, so an empty
						// core list still gives an empty, non-null collection.
						dataCenterCollection = new DataCenterCollection();
						dataCenterCollection.ConvertFromCoreModel(dataCenterCollectionCoreModel);
					}
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return dataCenterCollection;
		}

		/// <summary>
		/// Update a dataCenter
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="datacenter">datacenter to update</param>
		public void UpdateDataCenter(string sessionId, DataCenter datacenter)
		{
			try
			{
				// Only the data center object is checked before conversion.
				ArgumentValidator.ValidateForNotNull("dataCenter", datacenter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.DataCenter dataCenterCore = datacenter.ConvertToCoreModel();
					// The whole converted data center is sent; this method returns nothing.
					tenantConfigurationServiceClient.UpdateDataCenter(sessionId, dataCenterCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Deletes a dataCenter by the dataCenter Id
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="datacenterIdentity">identity of the datacenter to delete</param>
		public void DeleteDataCenter(string sessionId, DataCenterIdentity datacenterIdentity)
		{
			try
			{
				// A null identity is rejected before anything is sent.
				ArgumentValidator.ValidateForNotNull("dataCenterIdentity", datacenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCore = datacenterIdentity.ConvertToCoreModel();
					// Returns nothing; a failure arrives only as a fault.
					tenantConfigurationServiceClient.DeleteDataCenter(sessionId, dataCenterIdentityCore);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Returns the data center with the specified identity
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		/// <param name="datacenterIdentity">dataCenter identity specified</param>
		/// <returns>Datacenter</returns>
		public DataCenter GetDataCenter(string sessionId, DataCenterIdentity datacenterIdentity)
		{
			// Created up front and returned as this same instance on success.
			DataCenter dataCenter = new DataCenter();

			try
			{
				ArgumentValidator.ValidateForNotNull("dataCenterIdentity", datacenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCore = datacenterIdentity.ConvertToCoreModel();
					// The core data center is converted without a null check, unlike
					// GetDataCenters, which guards its core result.
					DalsaTix.Core.Model.Tenants.DataCenter dataCenterCoreModel = tenantConfigurationServiceClient.GetDataCenter(sessionId, dataCenterIdentityCore);
					dataCenter.ConvertFromCoreModel(dataCenterCoreModel);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return dataCenter;
		}


		/// <summary>
		/// Upgrades all the database servers configure in the system.
		/// </summary>
		/// <param name="sessionId">SessionId returned after Logon</param>
		public void UpgradeTenantDBServers(string sessionId)
		{
			try
			{
				// Takes no argument besides the session id, so there is nothing to validate or
				// convert before the call.
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// Returns nothing, so the outcome of the upgrade is not reported to the caller
					// by this method except through a fault.
					tenantConfigurationServiceClient.UpgradeTenantDBServers(sessionId);
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        /// <summary>
        /// Activate tenant license for the passed tenant.
        /// </summary>
        /// <param name="productLicenseSettings">product license settings</param>
        /// <param name="sessionId">session id</param>
        /// <param name="tenantIdentity">tenant identity</param>
        public void ActivateTenantLicense(string sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string deployment)
        {
            try
            {
                // Both objects must be present; the deployment string is not checked and may be
                // null or empty.
                ArgumentValidator.ValidateForNotNull("productLicenseSettings", productLicenseSettings);
                // The tenant identity is checked after the license settings, so when both are null
                // the failure names the license settings.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    //Convert the SDK Model to CORE Model object.
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();

                    //Convert to core object for License Object
                    DalsaTix.Core.Model.Licensing.ProductLicenseSettings productLicenseSettingsCoreModel = productLicenseSettings.ConvertToCoreModel();

                    // Both converted objects go to the core service together with the deployment
                    // string, in the order session, settings, tenant, deployment.
                    tenantConfigurationServiceClient.ActivateTenantLicense(sessionId, productLicenseSettingsCoreModel, tenantIdentityCore, deployment);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		/// <summary>
		/// Upgrades all the security resources in the tenant servers configure in the system.
		/// </summary>
		/// <param name="sessionId">session id</param>
		/// <param name="tenantUpgradeDetails">tenant upgrade details</param>
		/// <returns>TenantUpgradeResultCollection</returns>
		public TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails)
		{
            // Stays null unless the core service returns results, so a null return means the core
            // UpgradeTenants returned null.
            TenantUpgradeResultCollection tenantUpgradeResultCollection = null;
			try
			{
				// The upgrade details must be present; their contents are passed on without
				// checks.
				ArgumentValidator.ValidateForNotNull("tenantUpgradeDetails", tenantUpgradeDetails);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

					//Convert the SDK Model to CORE Model object.
                    var tenantUpgradeDetailsCore = tenantUpgradeDetails.ConvertToCoreModel();

					// The call returns a result collection rather than throwing per tenant, so
					// per-tenant outcomes are read from the collection.
					DalsaTix.Core.Model.Tenants.TenantUpgradeResultCollection tenantUpgradeResultCollectionCoreModel =
						tenantConfigurationServiceClient.UpgradeTenants(sessionId, tenantUpgradeDetailsCore);

                    // Guarding the core result is what lets this method return null; an empty core
                    // collection gives an empty SDK collection.
                    if (tenantUpgradeResultCollectionCoreModel != null)
                    {
                        tenantUpgradeResultCollection = new TenantUpgradeResultCollection();
                        tenantUpgradeResultCollection.ConvertFromCoreModel(tenantUpgradeResultCollectionCoreModel);
                    }
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
            return tenantUpgradeResultCollection;
		}

		/// <summary>
		/// Gets the custom help URL, if any
		/// </summary>
		/// <returns></returns>
		public string GetHelpURL()
		{
			// Starts as an empty string, but it is replaced by whatever the core service returns,
			// which may itself be null or empty.
			string url = string.Empty;

			try
			{
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					// This is the only core call in the class made without a session id.
					url = tenantConfigurationServiceClient.GetHelpURL();
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return url;
		}

        /// <summary>
        /// Add BlacklistedEmailDomain
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="emailDomain"></param>
        public void AddBlacklistedEmailDomain(string sessionId, EmailDomain emailDomain)
        {
            try
            {
                // The domain object must be present before its DomainName is read on the next
                // line; without this check that read would fail first.
                ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
                // The domain name must contain more than white space; for example, "  " is
                // rejected here, while GetDBServer's Id check would let it through.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.EmailDomain emailDomainCore = emailDomain.ConvertToCoreModel();
                    // Returns nothing, so the caller does not receive an id for the new entry from
                    // this method.
                    tenantConfigurationServiceClient.AddBlacklistedEmailDomain(sessionId, emailDomainCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update Blacklisted email domain
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="emailDomain"></param>
        /// <returns></returns>
        public void UpdateBlacklistedEmailDomain(string sessionId, EmailDomain emailDomain)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("emailDomain", emailDomain);
                // The same two checks as AddBlacklistedEmailDomain, so an update cannot send an
                // empty or blank domain name.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("emailDomain.DomainName", emailDomain.DomainName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.EmailDomain emailDomainCore = emailDomain.ConvertToCoreModel();
                    // The converted domain is sent as a whole; which stored entry it replaces is
                    // decided by the core service.
                    tenantConfigurationServiceClient.UpdateBlacklistedEmailDomain(sessionId, emailDomainCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete Blacklisted email domain
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="domainId"></param>
        /// <returns></returns>
        public void DeleteBlacklistedEmailDomain(string sessionId, string domainId)
        {
            try
            {
                // The id is a plain string, so it is checked directly for null, empty or
                // white-space-only values.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("domainId", domainId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // No conversion is needed, since only the string id is sent.
                    tenantConfigurationServiceClient.DeleteBlacklistedEmailDomain(sessionId, domainId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get all Blacklisted email domains
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public EmailDomainCollection GetBlacklistedEmailDomains(string sessionId)
        {
            // Stays null if the core service returns null, so callers must handle a null result as
            // well as an empty collection.
            EmailDomainCollection domains = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.EmailDomainCollection emailDomainCollectionCoreModel = tenantConfigurationServiceClient.GetBlacklistedEmailDomains(sessionId);
                    
                    // Only a non-null core collection is converted; a null one leaves the method
                    // returning null.
                    if(emailDomainCollectionCoreModel!=null)
                    {
                        domains = new EmailDomainCollection();
                        domains.ConvertFromCoreModel(emailDomainCollectionCoreModel);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return domains;
        }

        /// <summary>
        /// Add storage account
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="storageAccount"></param>
        /// <returns></returns>
        public StorageAccountIdentity AddStorageAccount(string sessionId, StorageAccount storageAccount)
        {
            // Stays null unless the core service returns an identity, so a null return means the
            // core AddStorageAccount returned null.
            StorageAccountIdentity storageAccountIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.StorageAccount storageAccountCore = storageAccount.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.StorageAccountIdentity storageAccountIdentityCoreModel = tenantConfigurationServiceClient.AddStorageAccount(sessionId, storageAccountCore);
                    // Unlike AddTenant and AddDataCenter, this add guards the returned identity
                    // before converting it.
                    if (storageAccountIdentityCoreModel != null)
                    {
                        storageAccountIdentity = new StorageAccountIdentity();
                        storageAccountIdentity.ConvertFromCoreModel(storageAccountIdentityCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return storageAccountIdentity;
        }

        /// <summary>
        /// Update storage account
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="storageAccount"></param>
        /// <returns></returns>
        public void UpdateStorageAccount(string sessionId, StorageAccount storageAccount)
        {
            try
            {
                // Only the storage account object is checked, not its fields.
                ArgumentValidator.ValidateForNotNull("storageAccount", storageAccount);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.StorageAccount storageAccountCore = storageAccount.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.UpdateStorageAccount(sessionId, storageAccountCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get Storage account
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="storageAccountIdentity"></param>
        /// <returns></returns>
        public StorageAccount GetStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity)
        {
            // Stays null when the core service finds nothing to return, so callers must check for
            // null.
            StorageAccount account = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.StorageAccountIdentity storageAccountIdentityCoreModel = storageAccountIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.StorageAccount storageAccountOut = tenantConfigurationServiceClient.GetStorageAccount(sessionId, storageAccountIdentityCoreModel);
                    
                    // Conversion happens only for a non-null core account, which makes a null
                    // return possible.
                    if (storageAccountOut != null)
                    {
                        account = new StorageAccount();
                        account.ConvertFromCoreModel(storageAccountOut);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return account;
        }

        /// <summary>
        /// Get storage accounts
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public StorageAccountIdentityCollection GetStorageAccounts(string sessionId)
        {
            // Stays null if the core list is null; an empty core list gives an empty collection
            // instead.
            StorageAccountIdentityCollection storageAccountIdentityCollection = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.StorageAccountIdentityCollection storageAccountIdentityCollectionCoreModel = tenantConfigurationServiceClient.GetStorageAccounts(sessionId);
                    
                    // The guard mirrors GetBlacklistedEmailDomains, so both listing methods can
                    // return null.
                    if (storageAccountIdentityCollectionCoreModel != null)
                    {
                        storageAccountIdentityCollection = new StorageAccountIdentityCollection();
                        storageAccountIdentityCollection.ConvertFromCoreModel(storageAccountIdentityCollectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return storageAccountIdentityCollection;
        }

        /// <summary>
        /// Delete storage account
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="storageAccountIdentity"></param>
        /// <returns></returns>
        public void DeleteStorageAccount(string sessionId, StorageAccountIdentity storageAccountIdentity)
        {
            try
            {
                // A null identity is rejected before the channel factory is built.
                ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.StorageAccountIdentity storageAccountIdentityCoreModel = storageAccountIdentity.ConvertToCoreModel();
                    // Returns nothing; a failure arrives only as a fault.
                    tenantConfigurationServiceClient.DeleteStorageAccount(sessionId, storageAccountIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update tenant database server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantDBServerIdentity"></param>
        /// <returns></returns>
        public void UpdateTenantDBServer(string sessionId, TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity)
        {
            try
            {
                // Both identities are required, since the call links one tenant with one DB
                // server.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.TenantDBServerIdentity tenantDBServerIdentityCoreModel = tenantDBServerIdentity.ConvertToCoreModel();
                    // The tenant identity comes first and the DB server identity second in the
                    // core call, matching this method's parameters.
                    tenantConfigurationServiceClient.UpdateTenantDBServer(sessionId, tenantIdentityCore,tenantDBServerIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		/// <summary>
		/// Update tenant dataCenter
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="tenantIdentity"></param>
		/// <param name="tenantDataCenterIdentity"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
		public void UpdateTenantDataCenter(string sessionId, TenantIdentity tenantIdentity, DataCenterIdentity tenantDataCenterIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                // Both identities are required; the second check applies to the data center
                // identity.
                ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.DataCenterIdentity tenantDataCenterIdentityCoreModel = tenantDataCenterIdentity.ConvertToCoreModel();
                    // The tenant and data center identities are converted separately and sent
                    // together in one call.
                    tenantConfigurationServiceClient.UpdateTenantDataCenter(sessionId, tenantIdentityCore, tenantDataCenterIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update tenant storage account
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantIdentity"></param>
        /// <param name="storageAccountIdentity"></param>
        /// <returns></returns>
        public void UpdateTenantStorageAccount(string sessionId, TenantIdentity tenantIdentity, StorageAccountIdentity storageAccountIdentity)
        {
            try
            {
                // Both identities are required, since the call links one tenant with one storage
                // account.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("storageAccountIdentity", storageAccountIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.StorageAccountIdentity storageAccountIdentityCoreModel = storageAccountIdentity.ConvertToCoreModel();
                    // The tenant identity comes first and the storage account identity second,
                    // matching this method's parameters.
                    tenantConfigurationServiceClient.UpdateTenantStorageAccount(sessionId, tenantIdentityCore, storageAccountIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get all tenants' summary info
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantSummaryCollection GetTenantSummaries(string sessionId)
        {
            // Created before the call and never reassigned, so this method returns an empty
            // collection, not null, when the core service returns null.
            TenantSummaryCollection tenantSummaryCollection = new TenantSummaryCollection();
             try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantSummaryCollection coreTenantSummaryCollection = tenantConfigurationServiceClient.GetTenantSummaries(sessionId);
                    
                    // The guard skips conversion for a null core result but still returns the
                    // empty collection created above.
                    if (coreTenantSummaryCollection != null)
                    {
                        tenantSummaryCollection.ConvertFromCoreModel(coreTenantSummaryCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tenantSummaryCollection;
        }

        #region License

        /// <summary>
        /// Replaces the license server settings for the given deployments; the SDK collection is
        /// converted item by item instead of through ConvertCollectionToCoreModel.
        /// </summary>
        public void UpdateLicenseServers(string sessionId, DeploymentLicenseServersCollection licenseServers)
        {
            try
            {
                // Only the collection reference is checked; an empty collection passes and results
                // in an empty core collection being sent.
                ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    // The core collection starts empty and receives one converted entry per SDK
                    // entry below.
                    DalsaTix.Core.Model.Licensing.DeploymentLicenseServersCollection licenseServersCollectionCore = new DalsaTix.Core.Model.Licensing.DeploymentLicenseServersCollection();

                    // Items keep their order, since each one is converted and added in the order
                    // the SDK collection yields them.
                    foreach (DeploymentLicenseServers deploymentLicenseServersModel in licenseServers)
                    {
                        // Each entry is converted on its own, so a conversion error on one item
                        // stops the loop and nothing is sent.
                        licenseServersCollectionCore.Add(deploymentLicenseServersModel.ConvertToCoreModel());
                    }

                    tenantConfigurationServiceClient.UpdateLicenseServers(sessionId, licenseServersCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

        }

        /// <summary>
        /// Get license servers
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment)
        {
            // Created before the call and returned as this same instance on success.
            DeploymentLicenseServers licenseServers = new DeploymentLicenseServers();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The deployment string is forwarded without a check; a null or empty value
                    // reaches the core service as given.
                    DalsaTix.Core.Model.Licensing.DeploymentLicenseServers licenseServerCore = tenantConfigurationServiceClient.GetLicenseServers(sessionId, deployment);
                    licenseServers.ConvertFromCoreModel(licenseServerCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return licenseServers;
        }

        /// <summary>
        /// Get all license settings records stored in the license manager table
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="deployment">deployment</param>
        /// <param name="getExpiredLicenses">whether to get all expired licenses or all active license</param>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
		public DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false)
        {
            // Created before the call and returned as this same instance on success.
            DeploymentLicenseSettings licenseSettings = new DeploymentLicenseSettings();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // When the caller omits getExpiredLicenses it is false, so the core call
                    // receives false unless true is passed explicitly.
                    DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings licenseSettingsCore = tenantConfigurationServiceClient.GetLicenseSettings(sessionId,deployment,getExpiredLicenses);
                    licenseSettings.ConvertFromCoreModel(licenseSettingsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return licenseSettings;
        }

        /// <summary>
        /// Activate product activation license
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="activationCode"></param>
        /// <param name="deploymentType"></param>
        /// <param name="backupServerName"></param>
        public void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName)
        {
            try
            {
                // A null check only: an empty activation code such as "" passes here and reaches
                // the core service.
                ArgumentValidator.ValidateForNotNull("activationCode", activationCode);
                // The deployment type is checked the same way, so "" passes, unlike
                // ActivateProductLicenseAutomatically, which rejects an empty deployment type.
                ArgumentValidator.ValidateForNotNull("deploymentType", deploymentType);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // backupServerName is forwarded without any check and may be null.
                    tenantConfigurationServiceClient.ActivateProductLicense(sessionId, activationCode, deploymentType, backupServerName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Activate product activation license automatically by validating with Activation WebSite
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="licenseDetails"></param>
        /// <param name="deploymentType"></param>
        /// <param name="backupServerName"></param>
        public void ActivateProductLicenseAutomatically(string sessionId, LicenseDetails licenseDetails, string deploymentType, string backupServerName)
        {
            try
            {
                // The license details object must be present before it is converted.
                ArgumentValidator.ValidateForNotNull("licenseDetails", licenseDetails);
            	// The deployment type must be neither null nor empty; white space alone still
            	// passes this check.
            	ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Licensing.LicenseDetails licenseDetailsCore = licenseDetails.ConvertToCoreModel();
                    // backupServerName is forwarded unchecked here too, as in
                    // ActivateProductLicense.
                    tenantConfigurationServiceClient.ActivateProductLicenseAutomatically(sessionId, licenseDetailsCore, deploymentType, backupServerName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get allocatable license information.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deployment"></param>
        /// <returns></returns>
        public DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment)
        {
            // Created before the call and returned as this same instance on success.
            DeploymentLicenseAllocationCollection allocationCollectionModel = new DeploymentLicenseAllocationCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The core collection is converted without a null check; the deployment string
                    // is forwarded unchecked.
                    DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocationCollection allocationCollectionCore = tenantConfigurationServiceClient.GetAllocatableLicenses(sessionId,deployment);
                    allocationCollectionModel.ConvertFromCoreModel(allocationCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return allocationCollectionModel;
        }

        /// <summary>
        /// Get product license information.
        /// </summary>
        public ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName)
        {
            // Created before the call and returned as this same instance on success.
            ProductLicenseServers productLicenseModel = new ProductLicenseServers();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Both strings reach the core service without checks, deploymentType before
                    // backupServerName.
                    DalsaTix.Core.Model.Licensing.ProductLicenseServers productLicenseCore = tenantConfigurationServiceClient.GetMultiTenancyProductLicense(sessionId, deploymentType, backupServerName);
                    productLicenseModel.ConvertFromCoreModel(productLicenseCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return productLicenseModel;
        }

        #endregion License


        #region System Settings


        /// <summary>
        /// Update system settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="systemSettings"></param>
        public void UpdateSystemSettings(string sessionId, MultiTenancySystemSettings systemSettings)
        {
            try
            {
                // Only the settings object is checked, not its fields.
                ArgumentValidator.ValidateForNotNull("systemSettings", systemSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.MultiTenancySystemSettings systemSettingsCore = systemSettings.ConvertToCoreModel();
                    // The whole converted settings object is sent; this method returns nothing.
                    tenantConfigurationServiceClient.UpdateSystemSettings(sessionId, systemSettingsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update login notification
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="logonNotification"></param>
        /// <returns></returns>
        public void UpdateNotificationSettings(string sessionId, LogonNotification logonNotification)
        {
            try
            {
                // Only the notification object is checked before conversion.
                ArgumentValidator.ValidateForNotNull("logonNotification", logonNotification);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.LogonNotification logonNotificationCore = logonNotification.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.UpdateNotificationSettings(sessionId, logonNotificationCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get login notification settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public LogonNotification GetNotificationSettings(string sessionId)
        {
            // Created before the call; this is the instance returned on success.
            LogonNotification notification = new LogonNotification();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.LogonNotification logonNotificationCore = notification.ConvertToCoreModel();
                    logonNotificationCore = tenantConfigurationServiceClient.GetNotificationSettings(sessionId);
                    // The SDK object created at the top is filled from the settings the core
                    // service returned.
                    notification.ConvertFromCoreModel(logonNotificationCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return notification;
        }


        /// <summary>
        /// Update auto upgrade settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="autoUpgradeConfiguration"></param>
        public void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration)
        {
            try
            {
                // Only the configuration object is checked before conversion.
                ArgumentValidator.ValidateForNotNull("autoUpgradeConfiguration", autoUpgradeConfiguration);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration autoUpgradeConfigurationCore = autoUpgradeConfiguration.ConvertToCoreModel();
                    // The converted configuration is sent as a whole; this method returns nothing.
                    tenantConfigurationServiceClient.SaveAutoUpgradeConfiguration(sessionId, autoUpgradeConfigurationCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update application analytics settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="telemetryDataOptOut"></param>
        public void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("recordTelemetryData", telemetryDataOptOut);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The flag passes to the core service unchanged, so both true and false are
                    // forwarded as given.
                    tenantConfigurationServiceClient.UpdateApplicationAnalyticsSettings(sessionId, telemetryDataOptOut);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get system settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public MultiTenancySystemSettings GetSystemSettings(string sessionId)
        {
            // Holds the SDK settings object that is filled from the core result and returned on
            // success.
            MultiTenancySystemSettings coreModel = new MultiTenancySystemSettings();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The core settings are converted on the next line without a null check.
                    DalsaTix.Core.Model.Tenants.MultiTenancySystemSettings systemSettingsCore = tenantConfigurationServiceClient.GetSystemSettings(sessionId);
                    coreModel.ConvertFromCoreModel(systemSettingsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return coreModel;
        }


        #endregion System Settings


        #region Multi Tenancy Management

        /// <summary>
        /// Get product license information.
        /// </summary>
        public DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, string deployment)
        {
            // Holds one allocation object, not a collection, even though the name speaks of a
            // collection; it is returned as this same instance on success.
            DeploymentLicenseAllocation allocationCollectionModel = new DeploymentLicenseAllocation();
            try
            {
                // The tenant identity must be present before it is converted inline in the call
                // below.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The identity is converted inside the argument list, so a conversion error is
                    // thrown before the core call is made and is caught below like any other
                    // error.
                    var allocationsCore = tenantConfigurationServiceClient.GetTenantLicenseAllocations(sessionId,tenantIdentity.ConvertToCoreModel(), deployment);
                    allocationCollectionModel.ConvertFromCoreModel(allocationsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return allocationCollectionModel;
        }

        /// <summary>
        /// Retry tenant action
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantIdentity"></param>
        public void RetryTenantAction(string sessionId, TenantIdentity tenantIdentity)
        {
            try
            {
                // A null identity is rejected before the channel factory is built.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // Only the tenant identity is sent; which action is retried is decided by the
                    // core service.
                    tenantConfigurationServiceClient.RetryTenantAction(sessionId, tenantIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Recover tenant
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantIdentity"></param>
        public void RecoverTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            try
            {
                // A null identity is rejected before the channel factory is built.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.RecoverTenant(sessionId, tenantIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion Multi Tenancy Management

        #region Message Connector Pool

        /// <summary>
        /// Lists message connector pools; a null core result gives an empty collection, not null,
        /// because the result object is created before the call.
        /// </summary>
        public MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId)
        {
            MessageConnectorPoolCollection connectorPools = new MessageConnectorPoolCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection messageConnectorPoolCollectionCore = tenantConfigurationServiceClient.GetMessageConnectorPools(sessionId);
                    // The guard skips conversion for a null core result while the empty collection
                    // is still returned.
                    if (messageConnectorPoolCollectionCore != null)
                    {
                        connectorPools.ConvertFromCoreModel(messageConnectorPoolCollectionCore);
                    }
                }
                // The return sits inside the try after the using block, so the factory is already
                // disposed when the value is returned.
                return connectorPools;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a message connector pool; only the pool object is checked, and nothing is returned.
        /// </summary>
        public void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPool messageConnectorPoolCore = messageConnectorPool.ConvertToCoreModel();
                    // Returns nothing, so the caller does not receive an identity for the new pool
                    // from this method.
                    tenantConfigurationServiceClient.AddMessageConnectorPool(sessionId, messageConnectorPoolCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a message connector pool; the flow matches AddMessageConnectorPool except for
        /// the core operation called.
        /// </summary>
        public void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPool messageConnectorPoolCore = messageConnectorPool.ConvertToCoreModel();
                    // The converted pool is sent as a whole; this method returns nothing.
                    tenantConfigurationServiceClient.UpdateMessageConnectorPool(sessionId, messageConnectorPoolCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a pool within a data center; both identities are required, since a pool is
        /// addressed together with its data center.
        /// </summary>
        public void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity, DataCenterIdentity dataCenterIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenanatConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentity poolIdentityCore = poolIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCore = dataCenterIdentity.ConvertToCoreModel();
                    // The pool identity comes first and the data center identity second, matching
                    // this method's parameters.
                    tenanatConfigurationServiceClient.DeleteMessageConnectorPool(sessionId, poolIdentityCore, dataCenterIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Tests one import message connector against a data center; both the connector and the
        /// data center identity are required.
        /// </summary>
        public void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, DataCenterIdentity dataCenterIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("importMessageConnector", importMessageConnector);
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportMessageConnector importMessageConnectorCore = importMessageConnector.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCore = dataCenterIdentity.ConvertToCoreModel();
                    // Returns nothing, so a failed test can reach the caller only as a fault.
                    tenantConfigurationServiceClient.TestMessageConnector(sessionId, importMessageConnectorCore, dataCenterIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Tests several pools at once and returns the pools as the core service sends them back.
        /// </summary>
        public MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools)
        {
            MessageConnectorPoolCollection messageConnectorPoolsModel = new MessageConnectorPoolCollection();
            try
            {
                // Only the collection reference is checked; an empty collection passes and is sent
                // as an empty core collection.
                ArgumentValidator.ValidateForNotNull("messageConnectorPools", messageConnectorPools);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection messageConnectorPoolsCore = new DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection();
                    // As in SendEmailToTenants, the target core collection is created empty and
                    // filled by ConvertCollectionToCoreModel.
                    messageConnectorPools.ConvertCollectionToCoreModel(messageConnectorPoolsCore);
                    // The core service returns its own collection, so the caller receives what the
                    // core service reported, not the input collection.
                    DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection messageConnectorPoolCore = tenantConfigurationServiceClient.TestMessageConnectorPools(sessionId, messageConnectorPoolsCore);
                    // The result is converted without a null check, unlike
                    // GetMessageConnectorPools.
                    messageConnectorPoolsModel.ConvertFromCoreModel(messageConnectorPoolCore);
                }
                return messageConnectorPoolsModel;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        /// <summary>
        /// Returns a summary of a deployment; none of the three strings is checked before they
        /// reach the core service.
        /// </summary>
        public DeploymentSummary GetDeploymentSummary(string sessionId, string host, string datacenterSystemSessionId)
        {
            try
            {
                // Created inside the try, so it exists only for a call that gets past this point.
                DeploymentSummary deploymentSummaryModel = new DeploymentSummary();
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.DeploymentSummary deploymentSummaryCore = tenantConfigurationServiceClient.GetDeploymentSummary(sessionId, host, datacenterSystemSessionId);
                    deploymentSummaryModel.ConvertFromCoreModel(deploymentSummaryCore);
                    // Returning inside the using block disposes the channel factory before the
                    // value reaches the caller.
                    return deploymentSummaryModel;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Lists tenant summaries for a data center and a set of environments; it returns null when
        /// the core service returns null.
        /// </summary>
        public TenantSummaryCollection GetTenantsAssociatedWithEnvironments(string sessionId, DataCenterIdentity dataCenterIdentity, EnvironmentIdentityCollection environmentIdentities)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
                // The environment list must be non-null and non-empty, so a call with zero
                // environments is rejected before any factory is built.
                ArgumentValidator.ValidateListForNotNullOrEmpty("environmentIdentities", environmentIdentities);

                // Declared null so the method can return null when the core result is null, unlike
                // GetTenantSummaries, which returns an empty collection.
                TenantSummaryCollection tenants = null;
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.DataCenterIdentity dataCenterIdentityCoreModel = dataCenterIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.EnvironmentIdentityCollection environmentIdentitiesCoreModel = new DalsaTix.Core.Model.Tenants.EnvironmentIdentityCollection();
                    // Each environment identity is converted on its own and added in order, so a
                    // conversion error on one item stops the method before the core call.
                    foreach (Agility.Sdk.Model.Tenants.EnvironmentIdentity environmentIdentity in environmentIdentities)
                    {
                        environmentIdentitiesCoreModel.Add(environmentIdentity.ConvertToCoreModel());
                    }

                    // The data center and the converted environments go together in one call.
                    DalsaTix.Core.Model.Tenants.TenantSummaryCollection tenantSummaryCollectionCoreModel = tenantConfigurationServiceClient.GetTenantsAssociatedWithEnvironments(sessionId, dataCenterIdentityCoreModel, environmentIdentitiesCoreModel);
                    if (tenantSummaryCollectionCoreModel != null)
                    {
                        tenants = new TenantSummaryCollection();
                        tenants.ConvertFromCoreModel(tenantSummaryCollectionCoreModel);
                    }

                    // Returning inside the using block disposes the channel factory before the
                    // value reaches the caller.
                    return tenants;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get machine id from License Resource
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public string GetLicenseMachineId(string sessionId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The string from the core service is returned as is, including null or empty
                    // values; the factory is disposed before it reaches the caller.
                    return tenantConfigurationServiceClient.GetLicenseMachineId(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete tenant environment
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantIdentity"></param>
        /// <param name="environmentIdentity"></param>
        public void DeleteTenantEnvironment(string sessionId, TenantIdentity tenantIdentity, EnvironmentIdentity environmentIdentity)
        {
            try
            {
                // Both identities are required, since an environment is deleted within a given
                // tenant.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("environmentIdentity", environmentIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentityCore = tenantIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Tenants.EnvironmentIdentity environmentIdentityCore = environmentIdentity.ConvertToCoreModel();
                    // The tenant identity comes first and the environment identity second,
                    // matching this method's parameters.
                    tenantConfigurationServiceClient.DeleteTenantEnvironment(sessionId, tenantIdentityCore, environmentIdentityCore);
                }
            }
            catch (Exception ex)
            {
                // From here on several methods use SafeProcessExceptionAsFault with only the
                // exception, where earlier methods call ProcessExceptionAsFault with a second
                // argument of true.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Reads a refresh interval in seconds for one data center.
        /// </summary>
        public int GetServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity)
        {
            // Declared without a value; the compiler accepts the later return because every path
            // that skips the assignment ends in the throw in the catch block.
            int seconds;
            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The data center identity is converted inside the argument list, so a
                    // conversion error is thrown before the call and caught below.
                    seconds = tenantConfigurationServiceClient.GetServiceProfileRefreshInterval(sessionId, dataCenterIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return seconds;
        }

        /// <summary>
        /// Stores a new refresh interval in seconds for one data center.
        /// </summary>
        public void UpdateServiceProfileRefreshInterval(string sessionId, DataCenterIdentity dataCenterIdentity, int serviceProfileRefreshInSeconds)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The number of seconds is not range-checked here, so zero or a negative value
                    // such as -5 reaches the core service as given.
                    tenantConfigurationServiceClient.UpdateServiceProfileRefreshInterval(sessionId, dataCenterIdentity.ConvertToCoreModel(), serviceProfileRefreshInSeconds);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds a service profile and returns the identity the core service assigns to it.
        /// </summary>
        public ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            ServiceProfileIdentity identity = new ServiceProfileIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);
                // The profile must carry a data center identity; it is checked here, though only
                // the whole profile is converted and sent below.
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", profile.DataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The profile is converted inside the argument list, and the core identity is
                    // converted into the object created at the top without a null check.
                    DalsaTix.Core.Model.Management.ServiceProfileIdentity identityCore = tenantConfigurationServiceClient.AddServiceProfile(sessionId, profile.ConvertToCoreModel());
                    identity.ConvertFromCoreModel(identityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return identity;
        }

        /// <summary>
        /// Reads one service profile; the serviceType value is passed through as a short, not cast
        /// to an enum.
        /// </summary>
        public MultiTenantServiceProfile GetServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity, short serviceType)
        {
            MultiTenantServiceProfile profile = new MultiTenantServiceProfile();

            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
                // Both identities are required; serviceType has no check because any short value
                // is accepted.
                ArgumentValidator.ValidateForNotNull("identity", identity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Both identities are converted inside the argument list, in the order data
                    // center, then profile.
                    var profileCore = tenantConfigurationServiceClient.GetServiceProfile(sessionId, dataCenterIdentity.ConvertToCoreModel(), identity.ConvertToCoreModel(), serviceType);
                    profile.ConvertFromCoreModel(profileCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return profile;
        }

        /// <summary>
        /// Updates a service profile; the same two checks as AddServiceProfile apply.
        /// </summary>
        public void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);
                // The profile's data center identity must be present before the profile is sent.
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", profile.DataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.UpdateServiceProfile(sessionId, profile.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Lists service profile summaries for one data center; a null core result gives a null
        /// return.
        /// </summary>
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, DataCenterIdentity dataCenterIdentity)
        {
            ServiceProfileSummaryCollection collection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Management.ServiceProfileSummaryCollection collectionCore = tenantConfigurationServiceClient.GetServiceProfiles(sessionId, dataCenterIdentity.ConvertToCoreModel());
                    // Only a non-null core collection is converted, so callers must handle null as
                    // well as an empty collection.
                    if (collectionCore != null)
                    {
                        collection = new ServiceProfileSummaryCollection();
                        collection.ConvertFromCoreModel(collectionCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return collection;
        }

        /// <summary>
        /// Deletes one service profile within a data center; both identities are required.
        /// </summary>
        public void DeleteServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
                ArgumentValidator.ValidateForNotNull("ServiceProfileIdentity", identity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Both identities are converted inside the argument list, data center first,
                    // then profile.
                    tenantConfigurationServiceClient.DeleteServiceProfile(sessionId, dataCenterIdentity.ConvertToCoreModel(), identity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get Tenant History Settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantHistorySettings GetTenantHistorySettings(string sessionId)
        {
            // Created before the call, so a null core result still gives an SDK object with its
            // default values.
            TenantHistorySettings tenantHistorySettings = new TenantHistorySettings();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettingsCore = tenantConfigurationServiceClient.GetTenantHistorySettings(sessionId);

                    // The guard skips conversion for a null core result while the default object
                    // is still returned.
                    if (tenantHistorySettingsCore != null)
                    {
                        tenantHistorySettings.ConvertFromCoreModel(tenantHistorySettingsCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenantHistorySettings;
        }

        /// <summary>
        /// Get Tenant Activity Stats
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantActivityStats GetTenantActivityStats(string sessionId, TenantActivityStatsFilter filter)
        {
            // These checks sit before the try, so any exception they throw leaves the method as
            // is, without passing through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

            // Stays null when the core service returns null, so callers must check for null.
            TenantActivityStats tenantActicityStats = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantActivityStats tenantActicityStatsCore = tenantConfigurationServiceClient.GetTenantActivityStats(sessionId, filter.ConvertToCoreModel());

                    // Only a non-null core result is converted.
                    if (tenantActicityStatsCore != null)
                    {
                        tenantActicityStats = new TenantActivityStats();
                        tenantActicityStats.ConvertFromCoreModel(tenantActicityStatsCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenantActicityStats;
        }

        /// <summary>
        /// Get Tenant Activity Throughput
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantActivityThroughput GetTenantActivityThroughput(string sessionId, TenantActivityThroughputFilter filter)
        {
            // As in GetTenantActivityStats, these checks run before the try, so their exceptions
            // are not converted by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
            // The deployment name must contain more than white space; for example, "  " is
            // rejected.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

            TenantActivityThroughput tenantActicityThroughput = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.TenantActivityThroughput tenantActicityThroughputCore = tenantConfigurationServiceClient.GetTenantActivityThroughput(sessionId, filter.ConvertToCoreModel());

                    // Only a non-null core result is converted; otherwise null is returned.
                    if (tenantActicityThroughputCore != null)
                    {
                        tenantActicityThroughput = new TenantActivityThroughput();
                        tenantActicityThroughput.ConvertFromCoreModel(tenantActicityThroughputCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenantActicityThroughput;
        }

        /// <summary>
        /// Update Tenant History Settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantHistorySettings"></param>
        public void UpdateTenantHistorySettings(string sessionId, TenantHistorySettings tenantHistorySettings)
        {
            try
            {
                // Only the settings object is checked before it is converted inline below.
                ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The settings are converted inside the argument list, so a conversion error
                    // is thrown before the core call.
                    tenantConfigurationServiceClient.UpdateTenantHistorySettings(sessionId, tenantHistorySettings.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get tenant server tasks
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public WorkerTaskTypeCollection GetWorkerTaskTypes(string sessionId)
        {
            // The type here is the Server.WorkerTaskTypeCollection named by the alias at the top
            // of the file.
            WorkerTaskTypeCollection tasks = new WorkerTaskTypeCollection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The core service returns a CoreWorkerTaskTypeCollection, which is converted
                    // without a null check into the SDK collection created above.
                    DalsaTix.Core.Model.Server.CoreWorkerTaskTypeCollection coreTaskList = tenantConfigurationServiceClient.GetWorkerTaskTypes(sessionId);
                    tasks.ConvertFromCoreModel(coreTaskList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tasks;
        }

        /// <summary>
        /// Get system tasks
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public WorkerTaskTypeCollection GetSystemTaskTypes(string sessionId)
        {
            WorkerTaskTypeCollection tasks = new WorkerTaskTypeCollection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Same flow as GetWorkerTaskTypes, but through the core GetSystemTaskTypes
                    // operation.
                    DalsaTix.Core.Model.Server.CoreWorkerTaskTypeCollection coreTaskList = tenantConfigurationServiceClient.GetSystemTaskTypes(sessionId);
                    tasks.ConvertFromCoreModel(coreTaskList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tasks;
        }

        /// <summary>
        /// Get Tenant Logged On User Count
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantLoggedOnUserCountFilter"></param>
        /// <returns></returns>
        public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
        {
            TenantLoggedOnUserCount loggedOnUserCount = new TenantLoggedOnUserCount();
            try
            {
                // Only the filter object is checked; its fields are not checked here, unlike the
                // activity and worker task filters.
                ArgumentValidator.ValidateForNotNull("tenantLoggedOnUserCountFilter", tenantLoggedOnUserCountFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The filter is converted inside the argument list, and the core count is
                    // converted without a null check.
                    DalsaTix.Core.Model.Tenants.TenantLoggedOnUserCount coreUserCount = tenantConfigurationServiceClient.GetTenantLoggedOnUserCount(sessionId, tenantLoggedOnUserCountFilter.ConvertToCoreModel());
                    loggedOnUserCount.ConvertFromCoreModel(coreUserCount);
                }
            }
            catch (Exception ex)
            {
                // This method goes back to ProcessExceptionAsFault with true, unlike the methods
                // just above it.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return loggedOnUserCount;
        }

        /// <summary>
        /// Get Tenant Document Volume Used
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantDocumentVolumeUsedFilter"></param>
        /// <returns></returns>
        public TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            TenantDocumentVolumeUsed documentVolumeUsed = new TenantDocumentVolumeUsed();
            try
            {
                // Only the filter object is checked, not its fields.
                ArgumentValidator.ValidateForNotNull("tenantDocumentVolumeUsedFilter", tenantDocumentVolumeUsedFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The filter is converted inside the argument list, and the core result is
                    // converted without a null check.
                    DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsed coreDocumentVolumeUsed = tenantConfigurationServiceClient.GetTenantDocumentVolumeUsed(sessionId, tenantDocumentVolumeUsedFilter.ConvertToCoreModel());
                    documentVolumeUsed.ConvertFromCoreModel(coreDocumentVolumeUsed);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentVolumeUsed;
        }

		/// <summary>
		/// Get Tenant Worker Task Stats
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="filter"></param>
		/// <returns></returns>
		public TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, TenantWorkerTaskStatsFilter filter)
		{
			try
            {
				// These checks sit inside the try, so unlike GetTenantActivityStats their
				// exceptions do pass through ExceptionHandler.
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				// The deployment name must contain more than white space.
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter coreFilter = filter.ConvertToCoreModel();
					// The converted filter is sent and the core stats come back for conversion
					// into a new SDK object.
					DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats workerTaskStats = tenantConfigurationServiceClient.GetTenantWorkerTaskStats(sessionId, coreFilter);

					//Convert From Core
					TenantWorkerTaskStats stats = new TenantWorkerTaskStats();
					stats.ConvertFromCoreModel(workerTaskStats);
					
					// Returning inside the using block disposes the channel factory before the
					// value reaches the caller.
					return stats;
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
        /// Get machine names
		/// </summary>
		/// <param name="sessionId">sessionid</param>
		/// <param name="dataCenter">datacenter</param>
		/// <returns>list of machine names</returns>
		public StringCollection GetMachineNamesForActivities(string sessionId, DataCenterIdentity dataCenter)
		{
			// The type is the Server.StringCollection named by the alias at the top of the file.
			StringCollection machineNames = new StringCollection();
			try
			{
				// A null data center identity is rejected before it is converted inline below.
				ArgumentValidator.ValidateForNotNull("dataCenter", dataCenter);

				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					var machinesNamesCore = tenantConfigurationServiceClient.GetMachineNamesForActivities(sessionId, dataCenter.ConvertToCoreModel());
					// Iterating a null result would throw a NullReferenceException, which the
					// catch below turns into a fault like any other error.
					foreach (string name in machinesNamesCore)
					{
						// Names are copied one by one in the order the core service returns them,
						// duplicates included.
						machineNames.Add(name);
					}
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return machineNames;
		}

		/// <summary>
		/// Get Tenant Worker Task throughput
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="filter"></param>
		/// <returns></returns>
		public TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, TenantWorkerTaskThroughputFilter filter)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				// The data center's Id must also be set and not blank, a check the other filter
				// methods here do not make.
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Id", filter.DataCenter.Id);
				// The interval must be present as well; its value is not checked here.
				ArgumentValidator.ValidateForNotNull("Interval", filter.Interval);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
					var coreFilter = filter.ConvertToCoreModel();
					var workerTaskThroughput = tenantConfigurationServiceClient.GetTenantWorkerThroughput(sessionId, coreFilter);

					//Convert From Core
					var throuput = new TenantWorkerTaskThroughput();
					// The core throughput is converted without a null check into the new SDK
					// object.
					throuput.ConvertFromCoreModel(workerTaskThroughput);

					return throuput;
				}
			}
			catch (Exception ex)
			{
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        /// <summary>
        /// Get Worker Task Overvies
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, WorkerTaskOverviewFilter filter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("filter", filter);
                ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
                // The deployment name must contain more than white space.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    var coreFilter = filter.ConvertToCoreModel();
                    // The converted filter is sent and the core overview is converted below
                    // without a null check.
                    var tenantWorkerTaskOverview = tenantConfigurationServiceClient.GetTenantWorkerTaskOverview(sessionId, coreFilter);

                    //Convert From Core
                    var overviewList = new TenantWorkerTaskOverview();
                    overviewList.ConvertFromCoreModel(tenantWorkerTaskOverview);

                    return overviewList;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update the license notification settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="licenseNotificationSettings"></param>
        public void UpdateLicenseNotificationSettings(string sessionId, LicenseNotificationSettings licenseNotificationSettings)
        {
            try
            {
                // Only the settings object is checked before it is converted inline below.
                ArgumentValidator.ValidateForNotNull("tenantHistorySettings", licenseNotificationSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // The settings are converted inside the argument list, so a conversion error
                    // is thrown before the core call.
                    tenantConfigurationServiceClient.UpdateLicenseNotificationSettings(sessionId, licenseNotificationSettings.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the license notification settings
        /// </summary>
        /// <param name="sessionId"></param>
        public LicenseNotificationSettings GetLicenseNotificationSettings(string sessionId)
        {
            try
            {
                // Created before the call, so a null core result still gives an SDK object with
                // its default values.
                var licenseNotificationSettings = new LicenseNotificationSettings();
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.LicenseNotificationSettings licenseNotificationSettingsCore = tenantConfigurationServiceClient.GetLicenseNotificationSettings(sessionId);
                    // Only a non-null core result is converted; otherwise the default object is
                    // returned.
                    if (licenseNotificationSettingsCore != null)
                        licenseNotificationSettings.ConvertFromCoreModel(licenseNotificationSettingsCore);

                    // Returning inside the using block disposes the channel factory before the
                    // value reaches the caller.
                    return licenseNotificationSettings;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get all the tenants whose license is about to expire
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // Takes only the session id; no argument needs checking or converting.
                    DalsaTix.Core.Model.Tenants.TenantLicenseExpiringCollection tenantLicenseExpiringCollectionCore = tenantConfigurationServiceClient.GetTenantsWithExpiringLicense(sessionId);

                    //Convert the CORE Model object to return back as SDK Model object.
                    var tenantLicenseExpiringCollection = new TenantLicenseExpiringCollection();
                    // The core collection is converted without a null check into the new SDK
                    // collection.
                    tenantLicenseExpiringCollection.ConvertFromCoreModel(tenantLicenseExpiringCollectionCore);
                    return tenantLicenseExpiringCollection;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get System Task Overview
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, TenantSystemTaskOverviewFilter filter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("filter", filter );
                ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
                // The deployment name must contain more than white space.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    var coreFilter = filter.ConvertToCoreModel();
                    // The converted filter is sent and the core result is converted below without
                    // a null check.
                    var workerTaskOverview = tenantConfigurationServiceClient.GetTenantSystemTaskOverview(sessionId, coreFilter);

                    //Convert From Core
                    var overviewList = new TenantSystemTaskOverviewCollection();
                    overviewList.ConvertFromCoreModel(workerTaskOverview);

                    return overviewList;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get machine names
        /// </summary>
        /// <param name="sessionId">sessionid</param>
        /// <param name="dataCenter">datacenter</param>
        /// <returns>list of machine names</returns>
        public StringCollection GetMachineNamesForSystemTasks(string sessionId, DataCenterIdentity dataCenter)
        {
            var machineNames = new StringCollection();
            try
            {
                // A null data center identity is rejected before it is converted inline below.
                ArgumentValidator.ValidateForNotNull("dataCenter", dataCenter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    var machinesNamesCore = tenantConfigurationServiceClient.GetMachineNamesForSystemTasks(sessionId, dataCenter.ConvertToCoreModel());
                    // As in GetMachineNamesForActivities, a null result from the core service
                    // makes this loop throw, and the error leaves as a fault.
                    foreach (string name in machinesNamesCore)
                    {
                        machineNames.Add(name);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return machineNames;
        }

        /// <summary>
        /// Add a self service license
        /// </summary>
        public void AddSelfServiceLicense(string sessionId, SelfServiceLicense selfServiceLicense)
        {
            try
            {
                // The license object must be present before its fields are read on the next lines.
                ArgumentValidator.ValidateForNotNull("selfServiceLicense", selfServiceLicense);
                // Product code and serial number must both be non-empty; white space alone still
                // passes these checks.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", selfServiceLicense.ProductCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", selfServiceLicense.SerialNumber);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    var selfServiceLicenseCore = selfServiceLicense.ConvertToCoreModel();
                    // Returns nothing, so the caller does not receive an identity for the new
                    // license.
                    tenantConfigurationServiceClient.AddSelfServiceLicense(sessionId, selfServiceLicenseCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update an existing self service license
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="existingProductCode">existing product code</param>
        /// <param name="existingSerialNumber">existing serail number</param>
        /// <param name="updatedSelfServiceLicense">updated self service license</param>
        public void UpdateSelfServiceLicense(string sessionId, string existingProductCode, string existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense)
        {
            try
            {
                // The existing product code and serial number locate the license to change, so
                // both must be non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("existingProductCode", existingProductCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("existingSerialNumber", existingSerialNumber);
                // The replacement license is checked only for null, not for an empty product code
                // or serial number.
                ArgumentValidator.ValidateForNotNull("updatedSelfServiceLicense", updatedSelfServiceLicense);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    var updatedSelfServiceLicenseCore = updatedSelfServiceLicense.ConvertToCoreModel();
                    // The existing key and the converted replacement go together, so the update
                    // can also change the license's own key fields.
                    tenantConfigurationServiceClient.UpdateSelfServiceLicense(sessionId, existingProductCode, existingSerialNumber, updatedSelfServiceLicenseCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete an existing self service license
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="productCode">product code</param>
        /// <param name="serialNumber">serial number</param>
        public void DeleteSelfServiceLicense(string sessionId, string productCode, string serialNumber)
        {
            try
            {
                // Both key fields must be non-empty; white space alone still passes.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", productCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    // No conversion is needed, since only the two strings are sent.
                    tenantConfigurationServiceClient.DeleteSelfServiceLicense(sessionId, productCode, serialNumber);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get all the self service licenses
        /// </summary>
        public SelfServiceLicenseCollection GetSelfServiceLicenses(string sessionId)
        {
            // Stays null when the core service returns null, so callers must check for null.
            SelfServiceLicenseCollection selfServiceLicenses = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.SelfServiceLicenseCollection selfServiceLicensesCore = tenantConfigurationServiceClient.GetSelfServiceLicenses(sessionId);
                    // Only a non-null core collection is converted.
                    if (selfServiceLicensesCore != null)
                    {
                        selfServiceLicenses = new SelfServiceLicenseCollection();
                        selfServiceLicenses.ConvertFromCoreModel(selfServiceLicensesCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return selfServiceLicenses;
        }

        /// <summary>
        /// Get trace logging settigns
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TraceLoggingOutput GetTraceLoggingOutput(string sessionId)
        {
            // Created before the call and returned as this same instance on success.
            TraceLoggingOutput traceLoggingOuput = new TraceLoggingOutput();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Logging.TraceLoggingOutput traceLoggingOuputCore = tenantConfigurationServiceClient.GetTraceLoggingOutput(sessionId);
                    // The core settings are converted without a null check.
                    traceLoggingOuput.ConvertFromCoreModel(traceLoggingOuputCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return traceLoggingOuput;
        }

        /// <summary>
        /// Update trace logging settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="loggingOutput"></param>
        public void UpdateTraceLoggingOutput(string sessionId, TraceLoggingOutput loggingOutput)
        {
            try
            {
                // Only the settings object is checked before conversion.
                ArgumentValidator.ValidateForNotNull("loggingOutput", loggingOutput);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Logging.TraceLoggingOutput loggingOutputCore = loggingOutput.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.UpdateTraceLoggingOutput(sessionId, loggingOutputCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get tenant trace logging settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId)
        {
            // Created before the call and returned as this same instance on success.
            TenantTraceLoggingCollection TenantTraceLoggingCollection = new TenantTraceLoggingCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Logging.TenantTraceLoggingCollection TenantTraceLoggingCollectionCore = tenantConfigurationServiceClient.GetTenantTraceLoggingSettings(sessionId);
                    // The core collection is converted without a null check.
                    TenantTraceLoggingCollection.ConvertFromCoreModel(TenantTraceLoggingCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return TenantTraceLoggingCollection;
        }

        /// <summary>
        /// Add tenant trace logging settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="loggingSettings"></param>
        public void AddTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
        {
            try
            {
                // Only the settings object is checked before conversion.
                ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Logging.TenantTraceLogging tenantTraceLoggingCore = loggingSettings.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.AddTenantTraceLoggingSettings(sessionId, tenantTraceLoggingCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update tenant trace logging settigns
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="loggingSettings"></param>
        public void UpdateTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
        {
            try
            {
                // Same check as AddTenantTraceLoggingSettings.
                ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Logging.TenantTraceLogging tenantTraceLoggingCore = loggingSettings.ConvertToCoreModel();
                    // Returns nothing; success is the absence of a fault.
                    tenantConfigurationServiceClient.UpdateTenantTraceLoggingSettings(sessionId, tenantTraceLoggingCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Delete tenant trace logging settings
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tenantEnvironmentIdentityCollection"></param>
        public void DeleteTenantTraceLoggingSettings(string sessionId, TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            try
            {
                // Only the collection reference is checked; an empty collection passes and is sent
                // as an empty core collection.
                ArgumentValidator.ValidateForNotNull("loggingSettings", tenantEnvironmentIdentityCollection);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreTenantConfigurationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService tenantConfigurationServiceClient = channelFactory.CreateChannel();

                    // The core collection is created empty and filled by
                    // ConvertCollectionToCoreModel, which writes into the target passed to it.
                    DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollectionCore = new DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection();
                    // Items are converted into the target before the call, so a conversion error
                    // stops the delete before anything is sent.
                    tenantEnvironmentIdentityCollection.ConvertCollectionToCoreModel(tenantEnvironmentIdentityCollectionCore);

                    tenantConfigurationServiceClient.DeleteTenantTraceLoggingSettings(sessionId, tenantEnvironmentIdentityCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

    }
}
