/*
 * Wraps a volume-licensing client. Initialize starts the background license processing once; after
 * that, CheckVolumeAvailability and DecreaseVolume query the license server through a fresh
 * connection opened inside a tenant scope. Both methods use the same client call and differ only
 * in the units they pass, which is zero for a check. The two numbers returned are turned into a
 * LicensingVolume, and any failure during the exchange is logged and rethrown as
 * CPUServerException.
 */
using System;
using System.Globalization;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.SAL.Client;

namespace Galtarix.CEBPM.CPUServer.Core.Licensing
{
	public sealed class GaltarixLicensing : Singleton<GaltarixLicensing>
	{
		private bool _initialized;

		private static readonly Logger Logger = Logger.GetAssemblyLogger<GaltarixLicensing>();

		private GaltarixLicensing()
		{ }

		/// <summary>
		/// This method is static and does not depend on Initialize; it opens its own connection
		/// only to log that connection's state.
		/// </summary>
		public static void LogConnectionInfo()
		{
			using (SALicClientConnection conn = GetLicenseConnection())
			{
				Logger.LogVerbose("SAL Recently connected to license server: {0}", conn.IsConnected);
				Logger.LogVerbose("SAL License Server Name: {0}", conn.Server.Name);
				Logger.LogVerbose("SAL License Server Port: {0}", conn.Server.PortNumber);
				Logger.LogVerbose("SAL License Server IsEnterprise: {0}", conn.Server.Enterprise);
				Logger.LogVerbose("SAL License Expiration Warning: {0}", conn.GetExpireSoonWarning());
			}
		}

		/// <summary>
		/// A second call without Uninitialize in between throws, whereas Uninitialize can be called
		/// any number of times.
		/// </summary>
		public void Initialize()
		{
			if (this._initialized)
				throw new InvalidOperationException("Licensing is already initilized");

			using (Logger.StartNewActivity("Initializing Galtarix Licensing"))
			{
				LicenseBackgroundProcessing.Start();
				this._initialized = true;
			}
		}

		public void Uninitialize()
		{
			if (this._initialized)
			{
				LicenseBackgroundProcessing.Stop();
				this._initialized = false;
				Logger.LogInfo("Licensing is deinitialized");
			}
		}

		public LicensingVolume CheckVolumeAvailability(LicenseCode code, TenantInformation tenantInfo)
		{
			return CheckVolumeAvailabilityCore(code, 0, tenantInfo);
		}

		public LicensingVolume DecreaseVolume(LicenseCode code, int numberPagesToDecrease, TenantInformation tenantInfo)
		{
			return CheckVolumeAvailabilityCore(code, numberPagesToDecrease, tenantInfo);
		}

		/// <summary>
		/// Each call builds and initializes a new stateless connection that the caller must
		/// dispose; both callers here do so with using.
		/// </summary>
		private static SALicClientConnection GetLicenseConnection()
		{
			var conn = new SALicClientConnection();
			var clientOptions = new SALicClientOptions
			{
				DebugName = "TransformationServer",
				Stateless = true
			};
			conn.Init(clientOptions);
			return conn;
		}

		private LicensingVolume CheckVolumeAvailabilityCore(LicenseCode code, int units, TenantInformation tenantInfo)
		{
			// This check comes before the try, so it surfaces as InvalidOperationException rather
			// than CPUServerException.
			if (!this._initialized)
				throw new InvalidOperationException("Licensing must be initilized first");

			using (Logger.StartNewActivity("CheckVolumeAvailabilityCore: LicenseCode {0}, units {1}, Tenant '{2}'", code, units, tenantInfo))
			{
				try
				{
					using (new TenantSpecificScope(tenantInfo))
					using (var conn = GetLicenseConnection())
					{
						// Passed by ref with a starting value of zero; its updated value is not
						// read afterwards.
						int rolloverId = 0;

						Logger.LogVerbose(string.Format("1. ServerName:{0}, LastServerName:{1})", conn.ServerName, conn.LastServerName));

						int resultRolloverId;
						long resultRollover;
						long result = conn.UseVolumeLicenseWithRollover2((int) code, units, out resultRolloverId, out resultRollover, ref rolloverId);

						Logger.LogVerbose(string.Format("2. ServerName:{0}, LastServerName:{1})", conn.ServerName, conn.LastServerName));
						Logger.LogVerbose(string.Format("3. Code:{0}, Units:{1}, Result:{2}, RolloverId:{3}, ResultRollover:{4})", code, units, result, resultRolloverId, resultRollover));

						// An unrecognized pair of numbers makes the constructor throw
						// ArgumentException, which the catch below also wraps.
						var licensingVolume = new LicensingVolume(result, resultRollover);
						return licensingVolume;
					}
				}
				catch (Exception e)
				{
					var msg = string.Format(CultureInfo.CurrentCulture, "Error occurred during accessing volume licensing: {0}", e.Message);
					Logger.LogError(msg);
					throw new CPUServerException(msg, e);
				}
			}
		}
	}
}
