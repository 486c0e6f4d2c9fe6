namespace Agility.Sdk.Services
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using System.ServiceModel.Channels;
	using Agility.Common.Validation;
	using Agility.Sdk.Model;
	using Agility.Sdk.Model.Management;
	using Agility.Sdk.Model.Server;
	using Agility.Sdk.Model.Tenants;
	using DalsaTix.Common;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Logging;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Services;
	using Agility.Sdk.Model.License;
	using Agility.Sdk.Model.Capture.Import;
	using DalsaTix.Common.CustomAttributes;
	using Agility.Sdk.Model.Logging;
	using StringCollection = Agility.Sdk.Model.Server.StringCollection;

	/// <summary>
	/// The TenantService acts as the service implementation for the tenant service
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class TenantService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ITenantService
	{
		/// <summary>
		/// Create method to get the Tenant.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantIdentity">The TenantIdentity.</param>
		/// <param name="validateSession">The validateSession flag.</param>
		/// <returns>Returns Tenant.</returns>
		public Tenant GetTenant(String sessionId, TenantIdentity tenantIdentity, bool validateSession)
		{
			// The new Tenant is filled from the core result and returned. On any failure the
			// method throws instead.
			var tenant = new Tenant();

			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				// A new channel factory is created per call and disposed when the using block
				// ends. No channel state is shared between calls.
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					var coreTenant = servicesChannel.GetTenant(sessionId, coreTenantIdentity, validateSession);
					tenant.ConvertFromCoreModel(coreTenant);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenant;
		}

		/// <summary>
		/// Update Tenant.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="tenant">Tenant to be updated.</param>
		/// <returns> Returns TaldeRo Host Name.</returns>
		public String UpdateTenant(string sessionId, Tenant tenant)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					servicesChannel.UpdateTenant(sessionId, coreTenant);

					// The host string is built only after the core update returns. If the update
					// fails, the caller gets a fault and no host.
					return this.GetTaldeRoHost();
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Update Tenant Environment status.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenant">the tenant.</param>
		/// <param name="tenantStatus">the tenant status.</param>
		/// <param name="environmentName">environment name.</param>
		public void UpdateTenantEnvironmentStatus(String sessionId, Tenant tenant, short tenantStatus, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					servicesChannel.UpdateTenantEnvironmentStatus(sessionId, coreTenant, tenantStatus, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Update Tenant Environment status.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenant">the tenant.</param>
		/// <param name="environmentName">environment name.</param>
		public void UpdateTenantEnvironmentSeparateDB(String sessionId, Tenant tenant, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateListForNotNullOrEmpty("environmentName", environmentName);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					servicesChannel.UpdateTenantEnvironmentSeparateDB(sessionId, coreTenant, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method starts Tenant upgrade for all or selected tenants.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantUpgradeDetails">upgrade details of tenant.</param>
		/// <returns>TenantUpgradeResultCollection.</returns>
		public TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails)
		{
			TenantUpgradeResultCollection tenantUpgradeResults = null;

			try
			{
				ArgumentValidator.ValidateForNotNull("tenantUpgradeDetails", tenantUpgradeDetails);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var tenantUpgradeDetailsCore = tenantUpgradeDetails.ConvertToCoreModel();
					var results = servicesChannel.UpgradeTenants(sessionId, tenantUpgradeDetailsCore);
					// A null core result leaves the return value null, not an empty collection.
					// Callers must handle null.
					if (results != null)
					{
						tenantUpgradeResults = new TenantUpgradeResultCollection();
						tenantUpgradeResults.ConvertFromCoreModel(results);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenantUpgradeResults;
		}

		/// <summary>
		/// Delete Tenant.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="tenantIdentity">Tenant identity.</param>
		/// <param name="tenantDBServer">tenant DB Server parameters.</param>
		/// <param name="ignoreDatabase">True if DB needs to be ignored. Database delete can happen asynchronously.</param>
		public void DeleteTenant(string sessionId, TenantIdentity tenantIdentity, TenantDBServer tenantDBServer, bool ignoreDatabase)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();

					DalsaTix.Core.Model.Tenants.TenantDBServer coreTenantDBServer = null;

					// A null DB server is forwarded as null rather than rejected.
					if (tenantDBServer != null)
					{
						coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					}

					servicesChannel.DeleteTenant(sessionId, coreTenantIdentity, coreTenantDBServer, ignoreDatabase);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Activate Tenant License.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="productLicenseSettings">product license settings.</param>
		/// <param name="tenantIdentity">Tenant Identity.</param>
		/// <param name="environmentName">environment name.</param>
		public void ActivateTenantLicense(String sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("productLicenseSettings", productLicenseSettings);
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				// Serial number and product code are required only when no activation code is
				// given. A whitespace-only code counts as missing.
				if (string.IsNullOrWhiteSpace(productLicenseSettings.ActivationCode))
				{
					ArgumentValidator.ValidateStringForNotNullOrEmpty("productLicenseSettings.SerialNumber", productLicenseSettings.SerialNumber);
					ArgumentValidator.ValidateStringForNotNullOrEmpty("productLicenseSettings.ProductCode", productLicenseSettings.ProductCode);
				}

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					var coreProductLicense = productLicenseSettings.ConvertToCoreModel();
					servicesChannel.ActivateTenantLicense(sessionId, coreProductLicense, coreTenantIdentity, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Updates the tenant DB Server i.e. DB instance and schema.
		/// </summary>
		/// <param name="sessionId">A valid sessionId.</param>
		/// <param name="tenant">Tenant to be updated.</param>
		/// <param name="newTenantDBServer">The new TenantDBServer to which the Tenant needs to be updated.</param>
		public void UpdateTenantDBServer(string sessionId, Tenant tenant, TenantDBServer newTenantDBServer)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("newTenantDBServer", newTenantDBServer);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = newTenantDBServer.ConvertToCoreModel();

					servicesChannel.UpdateTenantDBServer(sessionId, coreTenant, coreTenantDBServer);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method Delete Tenant from Console in Data Center.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">tenantIdentity of tenant.</param>
		/// <returns>TenantLicenseDataCollection.</returns>
		public TenantLicenseDataCollection DeleteTenantFromDataCenter(string sessionId, TenantIdentity tenantIdentity)
		{
			// A collection is returned even when the core returns no licenses. Its content depends
			// on ConvertFromCoreModel.
			TenantLicenseDataCollection tenantLicenseDataCollection = new TenantLicenseDataCollection();
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var tenantidentity = tenantIdentity.ConvertToCoreModel();

					var tenantLicenseCollection = servicesChannel.DeleteTenantFromDataCenter(sessionId, tenantidentity);
					tenantLicenseDataCollection.ConvertFromCoreModel(tenantLicenseCollection);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenantLicenseDataCollection;
		}

		/// <summary>
		/// Add Tenant to Console in Data Center.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenant">The tenant.</param>
		/// <param name="tenantLicenses">The tenant licenses.</param>
		public void AddTenantToDataCenter(String sessionId, Tenant tenant, TenantLicenseDataCollection tenantLicenses)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantLicenses", tenantLicenses);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.Tenant coreTenant = tenant.ConvertToCoreModel();

					DalsaTix.Core.Model.Tenants.TenantLicenseDataCollection licensesForCoreTenant = new DalsaTix.Core.Model.Tenants.TenantLicenseDataCollection();
					// Each license is converted one by one into a fresh core collection, and order
					// is kept. An empty collection is forwarded as empty.
					foreach (var tenantLicense in tenantLicenses)
					{
						DalsaTix.Core.Model.Tenants.TenantLicenseData coreLicense = tenantLicense.ConvertToCoreModel();
						licensesForCoreTenant.Add(coreLicense);
					}

					servicesChannel.AddTenantToDataCenter(sessionId, coreTenant, licensesForCoreTenant);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Update Tenant Storage Account.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">the tenant identity.</param>
		/// <param name="storageAccountConnectionString">storage account connection string.</param>
		public void UpdateTenantStorageAccount(String sessionId, TenantIdentity tenantIdentity, String storageAccountConnectionString)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantIdentity tenantCoreIdentity = tenantIdentity.ConvertToCoreModel();
					servicesChannel.UpdateTenantStorageAccount(sessionId, tenantCoreIdentity, storageAccountConnectionString);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to get server Id of sentry one server.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>serverId</returns>
		public String GetServerId(String sessionId)
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.GetServerId(sessionId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get cache settings.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <returns>the CacheSettings</returns>
		public ServerCacheSettings GetCacheSettings(String sessionId)
		{
			var settings = new ServerCacheSettings();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Server.ServerCacheSettings serverCacheSettings = servicesChannel.GetCacheSettings(sessionId);
					settings.ConvertFromCoreModel(serverCacheSettings);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return settings;
		}

		/// <summary>
		/// This method updates the License server list. 
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="licenseServers">the License Server collection.</param>
		public void UpdateLicenseServers(String sessionId, DeploymentLicenseServersCollection licenseServers)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var licenseServersCoreModel = new DalsaTix.Core.Model.Licensing.DeploymentLicenseServersCollection();
					// Each license server is converted in order into a new core collection. An
					// empty input sends an empty collection.
					foreach (var licenseServer in licenseServers)
					{
						DalsaTix.Core.Model.Licensing.DeploymentLicenseServers coreModel = licenseServer.ConvertToCoreModel();
						licenseServersCoreModel.Add(coreModel);
					}
					servicesChannel.UpdateLicenseServers(sessionId, licenseServersCoreModel);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method will return the License Server List. 
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="deployment">the deployment.</param>
		/// <returns>Returns the license server list.</returns>
		public DeploymentLicenseServers GetLicenseServers(String sessionId, String deployment)
		{
			var licenseServers = new DeploymentLicenseServers();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Licensing.DeploymentLicenseServers licenseServersCoreModel = servicesChannel.GetLicenseServers(sessionId, deployment);
					licenseServers.ConvertFromCoreModel(licenseServersCoreModel);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return licenseServers;
		}

		/// <summary>
		/// Get the Product License.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="deploymentType">deployment type.</param>
		/// <returns>Returns product license.</returns>
		public ProductLicenseSettings GetProductLicense(String sessionId, String deploymentType)
		{
			var productLicense = new ProductLicenseSettings();
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreLicenseSettings = servicesChannel.GetProductLicense(sessionId, deploymentType);
					productLicense.ConvertFromCoreModel(coreLicenseSettings);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return productLicense;
		}

		/// <summary>
		/// This method is used to get license machine id.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>the license machineId.</returns>
		public String GetLicenseMachineId(String sessionId)
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.GetLicenseMachineId(sessionId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method will return the activation code provided the license key and the machine id.
		/// NOTE: This different methods should be used for new and existing deployment. Therefore
		/// the deloyment type needs to be passed in as well.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="serialNumber">the serial number.</param>
		/// <param name="productCode">productCode.</param>
		/// <param name="machineId">machineId.</param>
		/// <param name="deploymentType">the deployment type.</param>
		/// <returns>Returns the license activation code.</returns>
		public String GetProductLicenseActivationCode(String sessionId, String serialNumber, String productCode, String machineId, String deploymentType)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", productCode);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("machineId", machineId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.GetProductLicenseActivationCode(sessionId, serialNumber, productCode, machineId, deploymentType);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method will activate the license and update the state of the deployment.
		/// NOTE: This different methods should be used for new and existing deployment. Therefore
		/// the deloyment type needs to be passed in as well.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="activationCode">activationCode.</param>
		/// <param name="deploymentType">deploymentType.</param>
		/// <param name="backupServerName">backupServerName.</param>
		public void ActivateProductLicense(String sessionId, String activationCode, String deploymentType, String backupServerName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("activationCode", activationCode);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.ActivateProductLicense(sessionId, activationCode, deploymentType, backupServerName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method activates the product license automatically. 
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="licenseDetails">license Details.</param>
		/// <param name="deploymentType">deployment Type.</param>
		/// <param name="backupServerName">backup server name.</param>
		public void ActivateProductLicenseAutomatically(String sessionId, LicenseDetails licenseDetails, String deploymentType, String backupServerName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);
				ArgumentValidator.ValidateForNotNull("licenseDetails", licenseDetails);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Licensing.LicenseDetails licenseDetailsCoreModel = licenseDetails.ConvertToCoreModel();
					servicesChannel.ActivateProductLicenseAutomatically(sessionId, licenseDetailsCoreModel, deploymentType, backupServerName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets the allocatable licenses.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="deployment">The deployment.</param>
		/// <returns>the license allocation.</returns>
		public DeploymentLicenseAllocationCollection GetAllocatableLicenses(String sessionId, String deployment)
		{
			var deploymentLicenseAllocationSdkCollection = new DeploymentLicenseAllocationCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var deploymentLicenseAllocationCoreCollection = servicesChannel.GetAllocatableLicenses(sessionId, deployment);
					deploymentLicenseAllocationSdkCollection.ConvertFromCoreModel(deploymentLicenseAllocationCoreCollection);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return deploymentLicenseAllocationSdkCollection;
		}

		/// <summary>
		/// Get the product license for all deployments.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="deployments">the deployments.</param>
		/// <returns>Returns the product licenses for all deployments.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
		public ProductLicenseServersCollection GetProductLicenseForDeployments(string sessionId, StringCollection deployments)
		{
			var productLinceseSdk = new ProductLicenseServersCollection();
			try
			{
				ArgumentValidator.ValidateForNotNull("deployments", deployments);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var deploymentsCore = new DalsaTix.Core.Model.StringCollection();
					// The deployment names are copied into the core string collection in order.
					deploymentsCore.AddRange(deployments);
					var productLicenseCore = servicesChannel.GetProductLicenseForDeployments(sessionId, deploymentsCore);
					productLinceseSdk.ConvertFromCoreModel(productLicenseCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return productLinceseSdk;
		}

		/// <summary>
		/// This method is used to get product license for virtual machine i.e. multi 
		/// deployments in Data Center environment.
		/// NOTE: This different methods should be used for new and existing deployment. Therefore
		/// the deloyment type needs to be passed in as well.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="deploymentType">deploymentType.</param>
		/// <param name="backupServerName">backupServerName.</param>
		/// <returns>Return the multiTenancy ProductLicenseServer</returns>
		public ProductLicenseServers GetMultiTenancyProductLicense(String sessionId, String deploymentType, String backupServerName)
		{
			var productLicenseServer = new ProductLicenseServers();
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("deploymentType", deploymentType);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Licensing.ProductLicenseServers productLicenseServerCore = servicesChannel.GetMultiTenancyProductLicense(sessionId, deploymentType, backupServerName);
					productLicenseServer.ConvertFromCoreModel(productLicenseServerCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return productLicenseServer;
		}

		/// <summary>
		/// This method is used to check if the License has been successfully activated or not.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>true if the license has been activated otherwise false.</returns>
		public Boolean HasLicenseBeenActivated(String sessionId)
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.HasLicenseBeenActivated(sessionId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get tenants.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>returns TenantCollection.</returns>
		public TenantCollection GetTenants(String sessionId)
		{
			var tenants = new TenantCollection();

			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var tenantCollection = servicesChannel.GetTenants(sessionId);
					tenants.ConvertFromCoreModel(tenantCollection);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return tenants;
		}

		/// <summary>
		/// This method returns license settings.
		/// </summary>
		/// <param name="sessionId">a session id.</param>
		/// <param name="deployment">the deployment.</param>
		/// <param name="getExpiredLicenses">get expired product licenses.</param>
		/// <returns>returns DeploymentLicenseSettings.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
		public DeploymentLicenseSettings GetLicenseSettings(String sessionId, String deployment, bool getExpiredLicenses = false)
		{
			DeploymentLicenseSettings deploymentLicenseSettingsSdkModel = new DeploymentLicenseSettings();

			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings deploymentLicenseSettingsCoreModel = servicesChannel.GetLicenseSettings(sessionId, deployment, getExpiredLicenses);
					deploymentLicenseSettingsSdkModel.ConvertFromCoreModel(deploymentLicenseSettingsCoreModel);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return deploymentLicenseSettingsSdkModel;
		}

		/// <summary>
		/// This method returns the license allocations for the resources in the tenant.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">The tenant Identity.</param>
		/// <param name="deployment">the deployment.</param>
		/// <returns>Returns the license allocations.</returns>
		public DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, String deployment)
		{
			var deploymentLicenseAllocationSdk = new DeploymentLicenseAllocation();
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var deploymentLicenseAllocation = servicesChannel.GetTenantLicenseAllocations(sessionId, tenantIdentity.ConvertToCoreModel(), deployment);
					deploymentLicenseAllocationSdk.ConvertFromCoreModel(deploymentLicenseAllocation);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return deploymentLicenseAllocationSdk;
		}

		/// <summary>
		/// This method is to check if current deployment type is on premise and it has a license to
		/// configure multiple tenants.
		/// </summary>
		/// <returns>yes/no</returns>
		public bool HasOnPremiseMultitenantDeploymentLicense()
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.HasOnPremiseMultitenantDeploymentLicense();
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Activates all licenses for a tenant.
		/// </summary>
		/// <param name="sessionId">A valid session id.</param>
		/// <param name="tenant">Tenant</param>
		/// <param name="isUpdate">Indicates if the tenant is updating</param>
		public void ActivateAllLicensesForTenant(String sessionId, Tenant tenant, bool isUpdate)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					servicesChannel.ActivateAllLicensesForTenant(sessionId, coreTenant, isUpdate);

					// The core tenant object is copied back into the caller's tenant after the
					// call, overwriting its fields with the core model's values.
					tenant.ConvertFromCoreModel(coreTenant);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to get Tenant connection info
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenant">Tenant details.</param>
		/// <param name="tenantDBServer">Tenant DB Server Details.</param>
		/// <returns>Returns tenant connection info.</returns>
		public TenantConnectionInfo GetTenantConnectionInfo(String sessionId, Tenant tenant, TenantDBServer tenantDBServer)
		{
			var tenantConnection = new TenantConnectionInfo();
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					var tenantConnectionInfoCore = servicesChannel.GetTenantConnectionInfo(sessionId, coreTenant, coreTenantDBServer);
					tenantConnection.ConvertFromCoreModel(tenantConnectionInfoCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantConnection;
		}

		/// <summary>
		/// This method is used to execute Tenant capture scripts
		/// </summary>
		/// <param name="sessionId">a valid sessionId</param>
		/// <param name="tenantConnectionInfo">tenant connection info.</param>
		/// <param name="tenant">tenant configuration.</param>
		/// <param name="tenantDBServer">tenant DB Server Details.</param>
		/// <param name="environmentName">environment name.</param>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
		public void ExecuteCaptureDatabaseScripts(string sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantConnectionInfo", tenantConnectionInfo);
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantConnectionInfo = tenantConnectionInfo.ConvertToCoreModel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					// The Before and After messages bracket the core call. A Before with no
					// matching After in the log marks a failed call, and the catch logs the
					// message.
					Logger.LogMessage("Before ExecuteCaptureDatabaseScripts SDK TenantService For :" + environmentName + " schema");
					servicesChannel.ExecuteCaptureDatabaseScripts(sessionId, coreTenantConnectionInfo, coreTenant, coreTenantDBServer, environmentName);
					Logger.LogMessage("After ExecuteCaptureDatabaseScripts SDK TenantService For :" + environmentName + " schema");
				}
			}
			catch (Exception ex)
			{
				Logger.LogMessage("Exception in ExecuteCaptureDatabaseScripts SDK TenantService For :" + environmentName + " schema" + ex.Message);
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Add Tenant to datacenter db 
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="tenant">tenant details.</param>
		/// <returns>Returns tenant identity.</returns>
		public TenantIdentity AddTenantToDatacenterDatabase(string sessionId, Tenant tenant)
		{
			TenantIdentity tenantIdentitySdk = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantIdentity = servicesChannel.AddTenantToDatacenterDatabase(sessionId, coreTenant);
					tenantIdentitySdk = new TenantIdentity();
					tenantIdentitySdk.ConvertFromCoreModel(coreTenantIdentity);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantIdentitySdk;
		}

		/// <summary>
		/// This method is used to get tenant action details.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">the tenant identity.</param>
		/// <returns>Returns the TenantAction.</returns>
		public TenantAction GetTenantAction(string sessionId, TenantIdentity tenantIdentity)
		{
			var sdkTenantAction = new TenantAction();
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					var coreTenantAction = servicesChannel.GetTenantAction(sessionId, coreTenantIdentity);
					sdkTenantAction.ConvertFromCoreModel(coreTenantAction);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return sdkTenantAction;
		}

		/// <summary>
		/// This method is used to add Tenant Action.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantAction">Tenant Action details.</param>
		public void AddTenantAction(string sessionId, TenantAction tenantAction)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantAction);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantAction = tenantAction.ConvertToCoreModel();
					servicesChannel.AddTenantAction(sessionId, coreTenantAction);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to update Tenant Action
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantAction">Tenant Action details.</param>
		public void UpdateTenantAction(string sessionId, TenantAction tenantAction)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantAction);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantAction = tenantAction.ConvertToCoreModel();
					servicesChannel.UpdateTenantAction(sessionId, coreTenantAction);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is to delete tenant action based on tenant identity
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">tenant identity</param>
		public void DeleteTenantAction(string sessionId, TenantIdentity tenantIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					servicesChannel.DeleteTenantAction(sessionId, coreTenantIdentity);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is to delete tenant action for deployment type based on tenant identity
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">tenant identity.</param>
		/// <param name="deploymentType">the deployment type.</param>
		public void DeleteTenantActionForDeploymentType(string sessionId, TenantIdentity tenantIdentity, short deploymentType)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					// The short is cast to the enum with no range check, so any value is
					// forwarded.
					var coreDeploymentType = (DeploymentType)deploymentType;
					servicesChannel.DeleteTenantActionForDeploymentType(sessionId, coreTenantIdentity, coreDeploymentType);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to get message connector pools from database server.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Returns MessageConnectorPoolCollection.</returns>
		public MessageConnectorPoolCollection GetMessageConnectorPools(string sessionId)
		{
			var messageConnectorPoolSdkCollection = new MessageConnectorPoolCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var messageConnectorPoolCoreCollection = servicesChannel.GetMessageConnectorPools(sessionId);

					// A null core result returns an empty SDK collection, unlike the getters that
					// return null.
					if (messageConnectorPoolCoreCollection != null)
					{
						messageConnectorPoolSdkCollection.ConvertFromCoreModel(messageConnectorPoolCoreCollection);
					}
				}

				return messageConnectorPoolSdkCollection;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to add message connector pools in database.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="messageConnectorPool">message connector pool details.</param>
		public void AddMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var messageConnectorPoolCore = messageConnectorPool.ConvertToCoreModel();
					servicesChannel.AddMessageConnectorPool(sessionId, messageConnectorPoolCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to update message connector pools in database.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="messageConnectorPool">message connector pool details.</param>
		public void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var messageConnectorPoolCore = messageConnectorPool.ConvertToCoreModel();
					servicesChannel.UpdateMessageConnectorPool(sessionId, messageConnectorPoolCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to delete message connector pool from database.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="poolIdentity">message connector pool identity.</param>
		public void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var poolIdentityCore = poolIdentity.ConvertToCoreModel();
					servicesChannel.DeleteMessageConnectorPool(sessionId, poolIdentityCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method verfies if the ImportMessageConnector is valid and connection can be established.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="importMessageConnector">ImportMessageConnector.</param>
		public void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("importMessageConnector", importMessageConnector);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var importMessageConnectorCore = importMessageConnector.ConvertToCoreModel();
					servicesChannel.TestMessageConnector(sessionId, importMessageConnectorCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method verfies if all the passed message connector pools are valid and connection can be established.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="messageConnectorPools">message connector pools.</param>
		/// <returns>Returns the MessageConnectorPoolCollection.</returns>
		public MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools)
		{
			var messageConnectorPoolSdkCollection = new MessageConnectorPoolCollection();
			try
			{
				ArgumentValidator.ValidateForNotNull("messageConnectorPools", messageConnectorPools);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var messageConnectorPoolCoreCollection = new DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolCollection();
					// The SDK pools are converted into the supplied core collection before the
					// test call. The returned collection is converted back, not the input.
					messageConnectorPools.ConvertCollectionToCoreModel(messageConnectorPoolCoreCollection);
					var responseCoreCollection = servicesChannel.TestMessageConnectorPools(sessionId, messageConnectorPoolCoreCollection);
					messageConnectorPoolSdkCollection.ConvertFromCoreModel(responseCoreCollection);
				}
				return messageConnectorPoolSdkCollection;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method will return the list of Tenants and available licenses for a deployment
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Returns deployment summary.</returns>
		public DeploymentSummary GetDeploymentSummary(String sessionId)
		{
			try
			{
				// The summary is built and returned inside the using block, so the factory is
				// disposed after conversion.
				var deploymentSummarySdk = new DeploymentSummary();
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var deploymentSummaryCore = servicesChannel.GetDeploymentSummary(sessionId);
					// Only host and port go into HostName here. The base name is sent in its own
					// field instead of being appended as GetTaldeRoHost does.
					deploymentSummaryCore.HostName = ApplicationSettings.TaldeRoHostName + GetTaldeRoHostPort();
					deploymentSummaryCore.WebsiteBaseName = ApplicationSettings.WebsiteBaseName;
					deploymentSummarySdk.ConvertFromCoreModel(deploymentSummaryCore);
					return deploymentSummarySdk;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Deletes the records in reporting staging table for the specified tenant, environment
		/// </summary>
		/// <param name="sessionId">a valid sessionId</param>
		/// <param name="tenantCode">tenant code</param>
		/// <param name="environmentName">environment</param>
		public void DeleteReportingStagingData(string sessionId, string tenantCode, string environmentName)
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.DeleteReportingStagingData(sessionId, tenantCode, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method updates notification settings
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="logonNotification">the logon notification.</param>
		public void UpdateNotificationSettings(String sessionId, LogonNotification logonNotification)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("logonNotification", logonNotification);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var logonNotificationCore = logonNotification.ConvertToCoreModel();
					servicesChannel.UpdateNotificationSettings(sessionId, logonNotificationCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method gets notification settings.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Returns the logon notification.</returns>
		public LogonNotification GetNotificationSettings(String sessionId)
		{
			var logonNotification = new LogonNotification();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					// The new instance is replaced by the call's result, so a null core result is
					// what gets converted.
					var logonNotificationModel = new DalsaTix.Core.Model.Tenants.LogonNotification();
					logonNotificationModel = servicesChannel.GetNotificationSettings(sessionId);
					logonNotification.ConvertFromCoreModel(logonNotificationModel);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return logonNotification;
		}

		/// <summary>
		/// This method saves the auto upgrade configuration.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="autoUpgradeConfiguration">the upgrade configuration.</param>
		public void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("autoUpgradeConfiguration", autoUpgradeConfiguration);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreAutoUpgradeConfiguration = autoUpgradeConfiguration.ConvertToCoreModel();
					servicesChannel.SaveAutoUpgradeConfiguration(sessionId, coreAutoUpgradeConfiguration);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method checks if the Product version is compatible witht the server.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="currentClientProductVersion">current Client version.</param>
		/// <param name="clientProductType">client productType.</param>
		/// <returns>yes/no</returns>
		public bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("currentClientProductVersion", currentClientProductVersion);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					return servicesChannel.IsProductVersionCompatible(sessionId, currentClientProductVersion, clientProductType);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// this method updates the application analytic settings.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="telemetryDataOptOut">the telemetry data opt out.</param>
		public void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("telemetryDataOptOut", telemetryDataOptOut);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateApplicationAnalyticsSettings(sessionId, telemetryDataOptOut);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Create tenant by schema.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantConnectionInfo">tenant connection info.</param>
		/// <param name="tenant">tenant.</param>
		/// <param name="tenantDBServer">tenant DB Server.</param>
		/// <param name="environmentName">environment name.</param>
		/// <returns>Returns the host name.</returns>
		public String CreateTenantEnvironment(String sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
		{
			string taldeRoHostName = string.Empty;
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantConnectionInfo", tenantConnectionInfo);
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					var coreTenantConnectionInfo = tenantConnectionInfo.ConvertToCoreModel();
					// The log pair brackets the core create call, and the catch logs the failure
					// message.
					Logger.LogMessage("Before CreateTenant " + environmentName + " Environment SDK TenantService :");
					servicesChannel.CreateTenantEnvironment(sessionId, coreTenantConnectionInfo, coreTenant, coreTenantDBServer, environmentName);
					Logger.LogMessage("After CreateTenant " + environmentName + " Environment SDK TenantService :");
				}

				// The host is computed after the channel factory is disposed. It is still inside
				// the try, so a failure here also becomes a fault after the environment was
				// already created.
				taldeRoHostName = this.GetTaldeRoHost();
			}
			catch (Exception ex)
			{
				Logger.LogMessage("Exception in CreateTenant " + environmentName + " Environment SDK TenantService :" + ex.Message);
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return taldeRoHostName;
		}

		/// <summary>
		/// This method imports the work tasks and forms if they are missing. 
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenant">the tenant.</param>
		/// <param name="tenantDBServer">the tenant DBServer.</param>
		/// <param name="environmentName">the environment name.</param>
		public void ImportFormsAndWorkerTasksForTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					servicesChannel.ImportFormsAndWorkerTasksForTenantEnvironment(sessionId, coreTenant, coreTenantDBServer, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method deletes a tenant.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenant">the tenant.</param>
		/// <param name="tenantDBServer">the tenant DBServer.</param>
		/// <param name="environmentName">the environment name.</param>
		public void DeleteTenantEnvironment(string sessionId, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("environmentName", environmentName);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					// The log pair brackets the core delete. Validation failures are logged by the
					// catch too, because they happen inside the try.
					Logger.LogMessage("Before delete " + environmentName + " Environment SDK TenantService :");
					servicesChannel.DeleteTenantEnvironment(sessionId, coreTenant, coreTenantDBServer, environmentName);
					Logger.LogMessage("After delete " + environmentName + " Environment SDK TenantService :");
				}
			}
			catch (Exception ex)
			{
				Logger.LogMessage("Exception in Delete Tenant Environment " + environmentName + " Environment SDK TenantService :" + ex.Message);
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method adds new deployment. 
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		public void AddDeployment(string sessionId)
		{
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					// The log pair brackets the core call so failures can be placed in the log.
					Logger.LogMessage("Before AddDeployment ");
					servicesChannel.AddDeployment(sessionId);
					Logger.LogMessage("After AddDeployment ");
				}
			}
			catch (Exception ex)
			{
				Logger.LogMessage("Exception in AddDeployment " + ex.Message);
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method is used to get the tenant actions.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantIdentity">the tenant identity.</param>
		/// <returns>Returns tenant action collection.</returns>
		public TenantActionCollection GetTenantActions(string sessionId, TenantIdentity tenantIdentity)
		{
			var sdkTenantActionCollection = new TenantActionCollection();
			try
			{
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					var coreTenantActionCollection = servicesChannel.GetTenantActions(sessionId, coreTenantIdentity);
					sdkTenantActionCollection.ConvertFromCoreModel(coreTenantActionCollection);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return sdkTenantActionCollection;
		}

		/// <summary>
		/// This method updates the Tenants DB Server. 
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantDBServer">the tenant DB Server.</param>
		public void UpdateTenantsDBServer(string sessionId, TenantDBServer tenantDBServer)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantDBServer = tenantDBServer.ConvertToCoreModel();
					servicesChannel.UpdateTenantsDBServer(sessionId, coreTenantDBServer);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method updates the tenant deployment data. 
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenant">the tenant.</param>
		public void UpdateTenantDeploymentData(String sessionId, Tenant tenant)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenant = tenant.ConvertToCoreModel();
					servicesChannel.UpdateTenantDeploymentData(sessionId, coreTenant);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get Environment information for a tenant.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenant">the tenant.</param>
		/// <returns>Tenant Environment.</returns>
		public TenantEnvironmentCollection GetTenantEnvironmentsAdditionalData(string sessionId, Tenant tenant)
		{
			TenantEnvironmentCollection sdkTenantEnvironments = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("tenant", tenant);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenant.ConvertToCoreModel();
					var statuses = servicesChannel.GetTenantEnvironmentsAdditionalData(sessionId, coreTenantIdentity);
					// A null core result yields null, not an empty collection.
					if (statuses != null)
					{
						sdkTenantEnvironments = new TenantEnvironmentCollection();
						sdkTenantEnvironments.ConvertFromCoreModel(statuses);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return sdkTenantEnvironments;
		}

		/// <summary>
		/// This method updates the deployment.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="deploymentSummary">the deployment summary.</param>
		public void SaveDeployment(String sessionId, DeploymentSummary deploymentSummary)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("deploymentSummary", deploymentSummary);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.SaveDeployment(sessionId, deploymentSummary.ConvertToCoreModel());
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get Tenant History Settings.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <returns>tenant history settings.</returns>
		public TenantHistorySettings GetTenantHistorySettings(String sessionId)
		{
			var settings = new TenantHistorySettings();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings = servicesChannel.GetTenantHistorySettings(sessionId);
					settings.ConvertFromCoreModel(tenantHistorySettings);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return settings;
		}

		/// <summary>
		/// Get Tenant Activity Stats.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="filter">tenant activity summary stats filter.</param>
		/// <returns>tenant stats.</returns>
		public TenantActivityStats GetTenantActivityStats(String sessionId, TenantActivityStatsFilter filter)
		{
			// These checks run outside the try block. A validation exception here reaches the
			// caller without going through ExceptionHandler.
			ArgumentValidator.ValidateForNotNull("filter", filter);
			ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("DeploymentName", filter.DeploymentName);

			TenantActivityStats tasTenantStats = null;
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter statsFilter = filter.ConvertToCoreModel();
					DalsaTix.Core.Model.Tenants.TenantActivityStats tenantStats = servicesChannel.GetTenantActivityStats(sessionId, statsFilter);
					// A null core result yields null stats rather than an empty object.
					if (tenantStats != null)
					{
						tasTenantStats = new TenantActivityStats();
						tasTenantStats.ConvertFromCoreModel(tenantStats);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tasTenantStats;
		}

		/// <summary>
		/// Get Tenant Activity Thoughput.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="filter">tenant activity throughput filter.</param>
		/// <returns>tenant activity thoughput.</returns>
		public TenantActivityThroughput GetTenantActivityThroughput(String sessionId, TenantActivityThroughputFilter filter)
		{
			// These checks are outside the try block, so their exceptions are not turned into
			// faults by ExceptionHandler.
			ArgumentValidator.ValidateForNotNull("filter", filter);
			ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
			ArgumentValidator.ValidateForNotNull("Interval", filter.Interval);
			ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

			TenantActivityThroughput tasTenantActivityThroughput = null;
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter statsFilter = filter.ConvertToCoreModel();
					DalsaTix.Core.Model.Tenants.TenantActivityThroughput tenantActivityThroughput = servicesChannel.GetTenantActivityThroughput(sessionId, statsFilter);
					if (tenantActivityThroughput != null)
					{
						tasTenantActivityThroughput = new TenantActivityThroughput();
						tasTenantActivityThroughput.ConvertFromCoreModel(tenantActivityThroughput);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tasTenantActivityThroughput;
		}

		/// <summary>
		/// Update Tenant History Settings
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantHistorySettings">tenant history settings.</param>
		public void UpdateTenantHistorySettings(String sessionId, TenantHistorySettings tenantHistorySettings)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantHistorySettings = tenantHistorySettings.ConvertToCoreModel();
					servicesChannel.UpdateTenantHistorySettings(sessionId, coreTenantHistorySettings);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// this methods does a batch process for updating Telemetry Key for all tenants.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="deploymentName">name of the deployment.</param>
		public void UpdateTelemetryKeyForAllTenants(string sessionId, string deploymentName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("DeploymentName", deploymentName);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateTelemetryKeyForAllTenants(sessionId, deploymentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// this methods does a batch process for updating Telemetry Key for all tenants.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantIdentity">tenant identity</param>
		/// <param name="deploymentName">name of the deployment.</param>
		/// <param name="environmentName">environment name.</param>
		public void UpdateTelemetryKeyForAzureTenant(string sessionId, TenantIdentity tenantIdentity, string deploymentName, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("DeploymentName", deploymentName);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("EnvironmentName", environmentName);
				ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateTelemetryKeyForAzureTenant(sessionId, tenantIdentity.ConvertToCoreModel(), deploymentName, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get Tenant logged on user count.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantLoggedOnUserCountFilter">tenant logged on user count object filter</param>
		/// <returns>tenant stats.</returns>
		public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
		{
			TenantLoggedOnUserCount tenantLoggedOnUserCount = new TenantLoggedOnUserCount();
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantLoggedOnUserCountFilter", tenantLoggedOnUserCountFilter);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var userCountFilter = tenantLoggedOnUserCountFilter.ConvertToCoreModel();
					var tenantUserCount = servicesChannel.GetTenantLoggedOnUserCount(sessionId, userCountFilter);
					tenantLoggedOnUserCount.ConvertFromCoreModel(tenantUserCount);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantLoggedOnUserCount;
		}

		/// <summary>
		/// This method gets the Tenant Document Volume Used
		/// </summary>
		/// <param name="sessionId">a session Id</param>
		/// <param name="tenantDocumentVolumeUsedFilter">the tenant document volume used filter</param>
		/// <returns>tenant document volume used</returns>
		public TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
		{
			TenantDocumentVolumeUsed tenantDocumentVolumeUsed = new TenantDocumentVolumeUsed();
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantLoggedOnUserCountFilter", tenantDocumentVolumeUsedFilter);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var volumeUsedFilter = tenantDocumentVolumeUsedFilter.ConvertToCoreModel();
					var tenantVolumeUsed = servicesChannel.GetTenantDocumentVolumeUsed(sessionId, volumeUsedFilter);
					tenantDocumentVolumeUsed.ConvertFromCoreModel(tenantVolumeUsed);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return tenantDocumentVolumeUsed;
		}

		/// <summary>
		/// This method gets the Worker Task Stats.
		/// </summary>
		/// <param name="sessionId">a session Id</param>
		/// <param name="filter">the tenant worker task filter</param>
		/// <returns>tenant worker task stats</returns>
		public TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, TenantWorkerTaskStatsFilter filter)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("DeploymentName", filter.DeploymentName);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var workerTaskStatsilter = filter.ConvertToCoreModel();
					var taskStats = servicesChannel.GetTenantWorkerTaskStats(sessionId, workerTaskStatsilter);
					var sdkTenantWorkerTaskStats = new TenantWorkerTaskStats();
					sdkTenantWorkerTaskStats.ConvertFromCoreModel(taskStats);
					return sdkTenantWorkerTaskStats;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Get Tenant Worker Thoughput.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="filter">tenant worker task throughput filter.</param>
		/// <returns>tenant worker task thoughput.</returns>
		public TenantWorkerTaskThroughput GetTenantWorkerThroughput(String sessionId, TenantWorkerTaskThroughputFilter filter)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				// The data center id must be non-blank as well as the data center being non-null.
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Id", filter.DataCenter.Id);
				ArgumentValidator.ValidateForNotNull("Interval", filter.Interval);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var workerTaskStatsilter = filter.ConvertToCoreModel();
					var taskStats = servicesChannel.GetTenantWorkerThroughput(sessionId, workerTaskStatsilter);
					var sdkTenantWorkerTaskThroughput = new TenantWorkerTaskThroughput();
					sdkTenantWorkerTaskThroughput.ConvertFromCoreModel(taskStats);
					return sdkTenantWorkerTaskThroughput;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method gets the worker task stats.
		/// </summary>
		/// <param name="sessionId">a session Id</param>
		/// <param name="filter">the worker task overview filter</param>
		/// <returns>tenant worker task status</returns>
		public TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, WorkerTaskOverviewFilter filter)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Id", filter.DataCenter.Id);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var overviewFilter = filter.ConvertToCoreModel();
					var taskStats = servicesChannel.GetTenantWorkerTaskOverview(sessionId, overviewFilter);
					var sdkTenantWorkerTaskOverview = new TenantWorkerTaskOverview();
					sdkTenantWorkerTaskOverview.ConvertFromCoreModel(taskStats);
					return sdkTenantWorkerTaskOverview;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method deletes Tenant History.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantHistorySettings">tenant history settings.</param>
		/// <param name="tenantHistoryLogType">log type.</param>
		/// <param name="deleteTenantHistoryLogs">days of log type.</param>
		public void DeleteTenantHistory(String sessionId, TenantHistorySettings tenantHistorySettings, short tenantHistoryLogType, int deleteTenantHistoryLogs)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantHistorySettings = tenantHistorySettings.ConvertToCoreModel();
					// The short is cast to the log-type enum without a range check.
					var coreHistoryLogType = (DalsaTix.Core.Model.Enumerations.TenantHistoryLogType)tenantHistoryLogType;

					// The Before and After log lines bracket the core history delete.
					Logger.LogMessage("Before SDK DeleteTenantHistory ");
					servicesChannel.DeleteTenantHistory(sessionId, coreTenantHistorySettings, coreHistoryLogType, deleteTenantHistoryLogs);
					Logger.LogMessage("After SDK DeleteTenantHistory ");
				}
			}
			catch (Exception ex)
			{
				Logger.LogMessage("Exception in DeleteTenantHistory " + ex.Message);
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method returns all the machine names on which applications have been deployed for activities
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Returns a collection of machine names.</returns>
		public StringCollection GetMachineNamesForActivities(string sessionId)
		{
			var stringCollectionSdk = new StringCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var machineNamesList = servicesChannel.GetMachineNamesForActivities(sessionId);
					// The core machine names are copied into the SDK collection in the order
					// returned.
					foreach (var machineName in machineNamesList)
					{
						stringCollectionSdk.Add(machineName);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return stringCollectionSdk;
		}

		/// <summary>
		/// Gets the service profile refresh interval.
		/// </summary>
		/// <param name="sessionId">a valid sessionId.</param>
		/// <returns>returns the sp refresh interval</returns>
		public int GetServiceProfileRefreshInterval(string sessionId)
		{
			// The value is returned as received from the core, in seconds. Zero is only the
			// placeholder before the call.
			int serviceProfileRefreshIntervalInSeconds = 0;
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					serviceProfileRefreshIntervalInSeconds = servicesChannel.GetServiceProfileRefreshInterval(sessionId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return serviceProfileRefreshIntervalInSeconds;
		}

		/// <summary>
		/// Updates the service profile refresh interval in seconds.
		/// </summary>
		/// <param name="sessionId">a valid sessionId.</param>
		/// <param name="serviceProfileRefreshInSeconds">the new interval</param>
		public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
		{
			try
			{
				// Negative intervals are rejected before any core call.
				ArgumentValidator.ValidateNumberForNegative("serviceProfileRefreshInSeconds", serviceProfileRefreshInSeconds);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateServiceProfileRefreshInterval(sessionId, serviceProfileRefreshInSeconds);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method adds the service profile
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="profile">the service profie.</param>
		/// <returns>The service profile identity.</returns>
		public ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile)
		{
			var serviceProfileIdentity = new ServiceProfileIdentity();
			try
			{
				ArgumentValidator.ValidateForNotNull("profile", profile);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreServiceIdentity = servicesChannel.AddServiceProfile(sessionId, profile.ConvertToCoreModel());
					serviceProfileIdentity.ConvertFromCoreModel(coreServiceIdentity);
				}
			}
			catch (Exception ex)
			{
				// This method uses SafeProcessExceptionAsFault, not ProcessExceptionAsFault(ex,
				// true), so faults may be shaped differently from most other methods here.
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
			return serviceProfileIdentity;
		}

		/// <summary>
		/// This method gets the service profile 
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="identity">the service profile identity.</param>
		/// <param name="serviceType">the service type.</param>
		/// <returns>the service profile.</returns>
		public MultiTenantServiceProfile GetServiceProfile(string sessionId, ServiceProfileIdentity identity, short serviceType)
		{
			MultiTenantServiceProfile multiTOServiceProfile = new MultiTenantServiceProfile();
			try
			{
				ArgumentValidator.ValidateForNotNull("identity", identity);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					// Any short value is cast to ServiceType and forwarded unchecked.
					var coreServiceType = (DalsaTix.Core.Model.Enumerations.ServiceType)serviceType;
					var serviceCoreProfile = servicesChannel.GetServiceProfile(sessionId, identity.ConvertToCoreModel(), coreServiceType);
					multiTOServiceProfile.ConvertFromCoreModel(serviceCoreProfile);
				}
			}
			catch (Exception ex)
			{
				// Uses SafeProcessExceptionAsFault like the other service-profile methods.
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}

			return multiTOServiceProfile;
		}

		/// <summary>
		/// This method updates the service profile.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="profile">the service profile.</param>
		public void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("profile", profile);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateServiceProfile(sessionId, profile.ConvertToCoreModel());
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// This method gets the list of all service profiles.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <returns>the multi tenant service profile summary collection.</returns>
		public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId)
		{
			ServiceProfileSummaryCollection multiTOServiceProfile = null;
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var serviceCoreProfile = servicesChannel.GetServiceProfiles(sessionId);
					// A null core result returns null instead of an empty summary collection.
					if (serviceCoreProfile != null)
					{
						multiTOServiceProfile = new ServiceProfileSummaryCollection();
						multiTOServiceProfile.ConvertFromCoreModel(serviceCoreProfile);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}

			return multiTOServiceProfile;
		}

		/// <summary>
		/// Deletes the service profile.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="identity">the service profile identity.</param>
		public void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("ServiceProfileIdentity", identity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.DeleteServiceProfile(sessionId, identity.ConvertToCoreModel());
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// This method add system worker tasks for tenant based on the schema position.
		/// </summary>
		/// <param name="sessionId">the session Id.</param>
		/// <param name="tenantIdentity">the tenant identity.</param>
		/// <param name="environmentName">the environment name.</param>
		public void AddTenantSystemWorkerTasksBasedOnSchema(string sessionId, TenantIdentity tenantIdentity, string environmentName)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTenantIdentity = tenantIdentity.ConvertToCoreModel();
					servicesChannel.AddTenantSystemWorkerTasksBasedOnSchema(sessionId, coreTenantIdentity, environmentName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// This method gets Tenants on Deployment with expiring License
		/// </summary>
		/// <param name="sessionId">a valid sessionId.</param>
		/// <returns>returns the tenant.</returns>
		public TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId)
		{
			var sdkTenantsLicenseExpiring = new TenantLicenseExpiringCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var serverTenantsLicenseExpiring = servicesChannel.GetTenantsWithExpiringLicense(sessionId);
					// A null core result returns an empty collection.
					if (serverTenantsLicenseExpiring != null)
					{
						sdkTenantsLicenseExpiring.ConvertFromCoreModel(serverTenantsLicenseExpiring);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return sdkTenantsLicenseExpiring;
		}

		/// <summary>
		/// This method gets the tenant system task overview stats.
		/// </summary>
		/// <param name="sessionId">a session Id</param>
		/// <param name="filter">the tenant worker task overview filter</param>
		/// <returns>system task overview stats</returns>
		public TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, TenantSystemTaskOverviewFilter filter)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("filter", filter);
				ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Id", filter.DataCenter.Id);
				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var overviewFilter = filter.ConvertToCoreModel();
					var taskStats = servicesChannel.GetTenantSystemTaskOverview(sessionId, overviewFilter);
					var sdkTenantSystemOverview = new TenantSystemTaskOverviewCollection();
					sdkTenantSystemOverview.ConvertFromCoreModel(taskStats);
					return sdkTenantSystemOverview;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method returns all the machine names of the servers on which the system task manager
		/// has been deployed.
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Returns a collection of machine names.</returns>
		public StringCollection GetMachineNamesForSystemTasks(string sessionId)
		{
			var stringCollectionSdk = new StringCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var machineNamesList = servicesChannel.GetMachineNamesForSystemTasks(sessionId);
					// The core machine names are copied into the SDK collection in order.
					foreach (var machineName in machineNamesList)
					{
						stringCollectionSdk.Add(machineName);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return stringCollectionSdk;
		}

		/// <summary>
		/// this method gets the trace logging output.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <returns>Returns the typed object for trace logging output.</returns>
		public TraceLoggingOutput GetTraceLoggingOutput(string sessionId)
		{
			var loggingOutput = new TraceLoggingOutput();

			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTraceLoggingOutput = servicesChannel.GetTraceLoggingOutput(sessionId);
					loggingOutput.ConvertFromCoreModel(coreTraceLoggingOutput);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return loggingOutput;
		}

		/// <summary>
		/// this method updates the trace logging output.
		/// </summary>
		/// <param name="sessionId">session id.</param>
		/// <param name="loggingOutput">typed object for trace logging Output.</param>
		public void UpdateTraceLoggingOutput(string sessionId, TraceLoggingOutput loggingOutput)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("loggingOutput", loggingOutput);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreTraceLoggingOutput = loggingOutput.ConvertToCoreModel();
					servicesChannel.UpdateTraceLoggingOutput(sessionId, coreTraceLoggingOutput);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets Tenant Tracelogging settings
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <returns>Tenant Trace Logging settings.</returns>
		public TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId)
		{
			var loggingCollection = new TenantTraceLoggingCollection();
			try
			{
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					var coreloggingCollection = servicesChannel.GetTenantTraceLoggingSettings(sessionId);
					loggingCollection.ConvertFromCoreModel(coreloggingCollection);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return loggingCollection;
		}

		/// <summary>
		/// Adds Tenant Traclogging settings
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="loggingSettings">Tenant Trace Logging settings.</param>
		public void AddTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.AddTenantTraceLoggingSettings(sessionId, loggingSettings.ConvertToCoreModel());
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Updates Tenant Traclogging settings
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="loggingSettings">Tenant Trace Logging settings.</param>
		public void UpdateTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);
				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();
					servicesChannel.UpdateTenantTraceLoggingSettings(sessionId, loggingSettings.ConvertToCoreModel());
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Deletes Tenant Tracelogging settings
		/// </summary>
		/// <param name="sessionId">a session Id.</param>
		/// <param name="tenantEnvironmentIdentityCollection">Tenant Trace Logging Collection.</param>
		public void DeleteTenantTraceLoggingSettings(string sessionId, TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("loggingSettings", tenantEnvironmentIdentityCollection);

				using (var serviceFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					ITenantService servicesChannel = serviceFactory.CreateChannel();

					var tenantEnvironmentIdentityCore = new DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection();
					// The identities are converted into the new core collection before the delete
					// is forwarded.
					tenantEnvironmentIdentityCollection.ConvertCollectionToCoreModel(tenantEnvironmentIdentityCore);
					servicesChannel.DeleteTenantTraceLoggingSettings(sessionId, tenantEnvironmentIdentityCore);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Get TaldeRo Host.
		/// </summary>
		/// <returns>returns the TaldeRo Host.</returns>
		private string GetTaldeRoHost()
		{
			// The result is host plus optional port plus optional base name. With host "h", port
			// ":8080" and base name "web" it is "h:8080/web". With no port and a blank base name
			// it is just "h".
			var taldeRoHostName = ApplicationSettings.TaldeRoHostName + this.GetTaldeRoHostPort();
			string websiteBaseName = ApplicationSettings.WebsiteBaseName;

			// A whitespace-only base name counts as absent, so no trailing "/" is added.
			taldeRoHostName = string.IsNullOrWhiteSpace(websiteBaseName) ? taldeRoHostName : taldeRoHostName + "/" + websiteBaseName;

			return taldeRoHostName;
		}

		/// <summary>
		/// Get TaldeRo HostName.
		/// </summary>
		/// <returns>returns the TaldeRo HostName with port.</returns>
		private string GetTaldeRoHostPort()
		{
			var taldeRoHostPort = ApplicationSettings.TaldeRoHostPort;

			// The request's own port replaces the configured one unless it is 443 or 80. A request
			// on 8080 gives ":8080". A request on 443 keeps the configured value, so an empty
			// setting gives "". HttpContext.Current is only set when the service runs with ASP.NET
			// compatibility, which the class attribute allows.
			if (System.Web.HttpContext.Current.Request.Url.Port != 443 && System.Web.HttpContext.Current.Request.Url.Port != 80)
			{
				taldeRoHostPort = System.Web.HttpContext.Current.Request.Url.Port.ToString(CultureInfo.InvariantCulture);
			}

			// The colon is added only when a port is left, so "h" + "" stays "h" and never becomes
			// "h:".
			if (!string.IsNullOrEmpty(taldeRoHostPort))
			{
				taldeRoHostPort = ":" + taldeRoHostPort;
			}

			return taldeRoHostPort;
		}
	}
}
