namespace Galtarix.DORDALIX.Services.Implementation
{
	using System;
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using Galtarix.DORDALIX.DataManager.Coordinator;
	using Galtarix.DORDALIX.DataModel.Common.Security;
	using Galtarix.DORDALIX.DataModel.WCF.Devices;
	using Galtarix.DORDALIX.DataStorage.Settings;
	using Galtarix.DORDALIX.Services.Contracts;
	using System.Web;
	using Galtarix.DORDALIX.Utils;

	/// <summary>
	/// Contains methods for communication with the Thin Client.
	/// </summary>
	[ServiceBehavior(Name = "DeviceSessionParameterService", Namespace = "http://dordalix.example/DORDALIX/")]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class DeviceSessionParameterService : RestHtmlServiceBase, IDeviceSessionParameterService
	{
		/// <summary>
		/// Only parameter keys in this list are read from the device session; any other key gets
		/// back the server address.
		/// </summary>
		private readonly List<string> _allowedParameterList = new List<string> { "SessionParameterKonicaMinoltaAffiliatedDORDALIXServer" };

		public DeviceSessionParameterResponse GetDeviceSessionParameter(DeviceSessionParameterRequest request)
		{
			var defaultIp = SettingsManager.GetIPAddress();
			var response = new DeviceSessionParameterResponse
			{
				ParameterValue = defaultIp,
				IsSecureConnection = HttpContext.Current.Request.IsSecureConnection,
			};

			// The tenant is switched for the duration of the request and restored in the finally
			// block, even when an early return leaves the method.
			var origTenantId = DordalixEnvironment.ExplicitTenantCode;
			DordalixEnvironment.ExplicitTenantCode = request.TenantCode;
			try
			{
				// An empty or null DeviceSessionID takes the older-client path, which records the
				// default address for the device.
				if (!string.IsNullOrEmpty(request.DeviceSessionID))
				{
					// Thin Client 2.2 or greater, we receive a DeviceSessionID.
					try
					{
						var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
						var session = deviceSessionDAO.GetDeviceSessionByUniqueID(request.DeviceSessionID);

						// With no stored session, the client gets the address that was mapped for
						// its device ID, or null if no mapping was recorded.
						if (session == null)
						{
							// If there's no session ID, then we're requesting the IP address as the first request.
							response.ParameterValue = SettingsManager.Instance.KM.GetServerMapping(request.DeviceID);
							return response;
						}
						else
						{
							// Clean up the device mapping that used the IP address.
							SettingsManager.Instance.KM.DeleteServerMapping(request.DeviceID);
						}

						// The response keeps the server address unless the key is allowed and the
						// session holds a value for it.
						if (this._allowedParameterList.Contains(request.ParameterKey))
						{
							var parameters = session.GetParameters();
							if (parameters.ContainsKey(request.ParameterKey))
							{
								response.ParameterValue = parameters[request.ParameterKey];
							}
						}
					}
					catch (Exception)
					{
						throw;
					}
				}
				else
				{
					// Thin Client 2.1 or earlier that either haven't started the session, or we're requesting the IP address.
					SettingsManager.Instance.KM.SetServerMapping(request.DeviceID, defaultIp);
				}
			}
			finally
			{
				DordalixEnvironment.ExplicitTenantCode = origTenantId;
			}

			return response;
		}
	}
}
