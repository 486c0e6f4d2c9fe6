/*
 * Exposes the device-facing service calls that identify a printer or mobile client, check and
 * count its license, keep its stored record and device session current, and build the list of
 * buttons it should show. GetDeviceConfigurationInternal is the main path: DeviceLookup finds or
 * auto-registers the device, CheckLicense verifies license counts, UpdateDeviceInfoFromRequest
 * merges request data, the device is inserted or updated, CreateDeviceSession returns a session
 * ID, and visible destinations and shortcuts become buttons. CheckLicense caches its result as a
 * timestamp in the device session parameters, so verification is skipped for 30 minutes after a
 * recorded check. It also sets the instance field _hasLimitedUserLicense, which later steps in the
 * same call read, so CheckLicense must run before session creation and shortcut loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers.Converters;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.Mfp.Discovery;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;

namespace Galtarix.DORDALIX.Services.Implementation
{
	/// <summary>
	/// This class exposes methods available through device services.
	/// </summary>
	[ServiceBehavior(Name = "DeviceService", Namespace = "http://www.galtarix.com/DORDALIX/")]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class DeviceService : RestHtmlServiceBase, IDeviceService
	{
		private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(DeviceService));

		/// <summary>
		/// Key in the device session parameters holding the UTC time of the last license
		/// verification, written with the invariant culture and read back by CheckLicense.
		/// </summary>
		private const string LicenseCheckTimeStamp = "LicenseCheckedTimeStamp";
        /// <summary>
        /// Presence-only flag in the session parameters: its value is always an empty string, and
        /// only whether the key exists matters.
        /// </summary>
        private const string HasLimitedUserLicenseKey = "HasLimitedUserLicense";

        /// <summary>
        /// Static, so it is shared by all instances, yet every constructor call assigns it again
        /// from MfpDiscoveryManager.GetInstance.
        /// </summary>
        private static IMfpDiscoveryManager _mfpDiscoveryManager;

		/// <summary>
		/// Set only by CheckLicense, either from the cached session flag or from the license
		/// manager, and read afterwards by the same instance when it creates the session and
		/// chooses shortcuts.
		/// </summary>
		private bool _hasLimitedUserLicense;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceService"/> class.
		/// </summary>
		public DeviceService()
		{
			_mfpDiscoveryManager = MfpDiscoveryManager.GetInstance();
		}

		/// <summary>
		/// Returns true if a license check earlier in the request reported a limited user license.
		/// </summary>
		public bool HasLimitedUserLicense
		{
			get { return _hasLimitedUserLicense; }
		}

		/// <summary>
		/// Returns the profile associated with the specified device, or null if the device is unknown.
		/// </summary>
		/// <param name="request">detials of the device requesting</param>
		/// <returns>the device profile</returns>
		public Profile GetDeviceProfile(DeviceConfigurationRequest request)
		{
			// The request's language is pushed as the thread culture for the lookup and is
			// restored when the using block disposes the switch.
			using (DordalixThreadCultureSwitch.PushCulture(request.Language))
			{
				var deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
				var device = DeviceLookup(deviceDAO, request.DeviceInfo);
				return device == null
                    ? null
                    : device.Profile;
			}
		}

		/// <summary>
		/// Returns the configuration of the specified device, allowing a new device session to be created.
		/// </summary>
		/// <param name="request">detials of the device requesting</param>
		public DeviceConfigurationResponse GetDeviceConfiguration(DeviceConfigurationRequest request)
		{
			using (DordalixThreadCultureSwitch.PushCulture(request.Language))
			{
				// Passing true lets CreateDeviceSession create a new session when none is found
				// for the device.
				return GetDeviceConfigurationInternal(request, true);
			}
		}

		/// <summary>
		/// Looks up or registers the requesting device, checks its license and returns its configuration and buttons.
		/// </summary>
		/// <param name="request">detials of the device requesting</param>
		/// <param name="allowNewSession">Specifies whether a new device session may be created.</param>
		public DeviceConfigurationResponse GetDeviceConfigurationInternal(DeviceConfigurationRequest request, bool allowNewSession)
		{
			var deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
			var currentDevice = DeviceLookup(deviceDao, request.DeviceInfo);

			var isNewDevice = false;
			var activationType = ActivationType.NoChange;
            DateTime timestamp = DateTime.UtcNow;
            // An unknown device is only built in memory here; it is inserted further down, after
            // the license check has passed.
            if (currentDevice == null)
			{
                // check to see if unregistered devices are allowed
                bool unregMsg = Galtarix.DORDALIX.DataStorage.Settings.SettingsManager.Instance.DordalixSystem.IsAutomaticMfpRegistrationEnabled;
                // All three must hold: device info was sent, the system setting allows automatic
                // registration, and the client asked for it. A new device gets the default profile
                // and is treated as Activating, so it is counted against the license limits.
                if (request.DeviceInfo != null && unregMsg != false && request.AllowAutoRegistration)
				{
					currentDevice = DeviceConverter.Convert(request.DeviceInfo);

					var profileDAO = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
					currentDevice.Profile = profileDAO.GetDefaultProfile();
					currentDevice.ActivatedTime = timestamp;
                    isNewDevice = true;
                    activationType = ActivationType.Activating;
				}
				else
				{
                    Logger.Debug("Unregistered device with settingsManager.IsAutomaticMfpRegistrationEnabled={0} and request.AllowAutoRegistration={1}", unregMsg, request.AllowAutoRegistration);
                    // Rejected unregistered device: no logon and no buttons. IsRegistered runs a
                    // second lookup on the same device info.
                    return new DeviceConfigurationResponse
                    {
                        DeviceInfo = request.DeviceInfo,
                        AllowLogon = false,
                        Buttons = new List<ClientButton>(),
                        IsLicensed = false,
                        IsRegistered = DeviceExists(request.DeviceInfo),
                        ErrorMessage = ServiceResources.ErrorMsgClientIsNotLicensed
                    };
				}
			}

			bool counted;
			try
			{
				// Throws when the license limits are exceeded. The return value is true when a
				// verification actually ran in this call, and it decides whether the session
				// timestamp is refreshed.
				counted = CheckLicense(deviceDao, currentDevice, activationType);
				// Only a newly activated device, or any device on TaldeRo, is marked licensed
				// here; otherwise the stored Licensed value is kept.
				switch (activationType)
				{
					case ActivationType.Activating:
						currentDevice.Licensed = true;
						break;
					case ActivationType.Deactivating:
						break;
					case ActivationType.NoChange:
						if (DordalixEnvironment.IsTaldeRo)
						{
							currentDevice.Licensed = true;
						}
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.Debug("Device license check failed: " + ex.Message);

				// Error code 5 marks a failed license check. License exceptions are shown with the
				// generic not-licensed text, while other exceptions pass their own message
				// through.
				return new DeviceConfigurationResponse
				{
                    DeviceInfo = request.DeviceInfo,
					AllowLogon = false,
					Buttons = new List<ClientButton>(),
					IsLicensed = false,
					IsRegistered = DeviceExists(request.DeviceInfo),
					ErrorMessage = ex is DordalixLicenseException ? ServiceResources.ErrorMsgClientIsNotLicensed : ex.Message,
					ErrorCode = 5
				};
			}

			// Computed before UpdateDeviceInfoFromRequest can fill Model or Vendor, so it reflects
			// whether the stored record lacked a make.
			bool hasFriendlyMake = false;
			if (DordalixEnvironment.IsTaldeRo)
			{
				if(String.IsNullOrEmpty(currentDevice.Model) || String.IsNullOrEmpty(currentDevice.Vendor))
				{
					hasFriendlyMake = true;
				}
			}
            // Returns true for every Activating call and whenever a stored field differs from the
            // request.
            bool requestUpdated = UpdateDeviceInfoFromRequest(currentDevice, request, deviceDao, activationType);

            // Exactly one write happens: insert for a new device (and Insert's result replaces the
            // local object), a full update when fields changed, or only the accessed time
            // otherwise.
            if (isNewDevice)
			{
				currentDevice = deviceDao.Insert(currentDevice);
                
                // Discovery can fill fields the new record still lacks; DiscoveryException is
                // swallowed inside, so a failed discovery does not fail the call.
                DoBonjourLookupForDevice(currentDevice);
			}
            else if (requestUpdated)
			{
				currentDevice = deviceDao.Update(currentDevice);
			}
			else
			{
				deviceDao.UpdateAccessedTime(currentDevice);
			}

			var profile = currentDevice.Profile;
			// With no profile or no options, the response falls back to 300 for auto logout and
			// LoginMethod.None.
			var profileOptions = profile == null ? null : XmlSerializerUtil.FromXmlDataContract<ProfileOptionsXml>(profile.ProfileOptionsXml);

			// counted tells CreateDeviceSession to store a fresh license timestamp and the
			// limited-license flag found by CheckLicense.
			var newSessionID = CreateDeviceSession(currentDevice, request.DeviceSessionID, allowNewSession, counted, _hasLimitedUserLicense);
			var response = new DeviceConfigurationResponse
			{
				DeviceInfo = DeviceConverter.Convert(currentDevice),
				AllowLogon = profile != null && profile.AllowLogon,
				IsLicensed = currentDevice.Licensed,
				ErrorMessage = currentDevice.Licensed ? string.Empty : ServiceResources.ErrorMsgClientIsNotLicensed,
				IsRegistered = DeviceExists(request.DeviceInfo),
				SessionID = newSessionID,
				AutoLogoutTime = profileOptions != null ? profileOptions.AutoLogoutTime : 300,
				LoginMethod = profileOptions != null ? profileOptions.LoginMethod : LoginMethod.None
			};

			if (profile != null)
			{
                var userSession = DestinationCredentials.GetUserSession(currentDevice);

                if (DordalixEnvironment.IsTaldeRo)
                {
                    // Applies on TaldeRo only, for a device that is new or lacked a make, has a
                    // valid manufacturer, uses basic authentication and has a stored user session.
                    // When a password is stored in the decrypted options, it is replaced with a
                    // fixed value and saved back for the device.
                    if ((hasFriendlyMake || isNewDevice) && TaldeRoScanActivityDestination.IsValidManufacturer(response.DeviceInfo) &&  response.LoginMethod == LoginMethod.BasicAuthentication && userSession != null)
                    {
                        var options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
                        if (options.UserPassword != null)
                        {
                            options.UserPassword = "CDE5429A-C1F3-49DB-96BE-96A4884D9441";

                            DeviceUserSession.UpdateUserSessionOptionsForDevice(currentDevice, options);
                        }
                    }
                }

				// The request's user ID wins over the one in the stored user session. With
				// neither, the destination context stays null.
				string userId = null;
				if (!string.IsNullOrEmpty(request.UserID))
				{
					userId = request.UserID;
				}
				else if (userSession != null && !string.IsNullOrEmpty(userSession.UserID))
				{
					userId = userSession.UserID;
				}
				var dordalixDestinationContext = userId == null ? null : new DordalixDestinationContext { UserID = userId };

				var destinations = profile.AssociatedDestinations;
				var shortcuts = new List<Shortcut>();
				IList<Category> categories = new List<Category>();
				var categoryPath = request.CategoryPath;
				// On TaldeRo the destination list is emptied and only shortcuts become buttons,
				// and only when a limited user license was reported; otherwise the device gets no
				// buttons.
				if (DordalixEnvironment.IsTaldeRo)
				{
					destinations.Clear();
					if (_hasLimitedUserLicense)
					{
						var settingsManager = SettingsManager.Instance;
						var rootCategories = settingsManager.DordalixSystem.GetAdvancedSettingsValue("mfp.ricoh.properties", "mfp.root.category");
						// With no root categories configured, the category path is dropped, so
						// every shortcut is returned as for older clients.
						if (string.IsNullOrEmpty(rootCategories))
						{
							categoryPath = null;
						}
						if (categoryPath == null)
						{
							// This request came from a pre-8.0 build.  For backwards compatibility, just return
							// all of the shortcuts.
							shortcuts.AddRange(LoadTaldeRoShortcuts(dordalixDestinationContext, profile));
						}
						else if (categoryPath.Count() == 0)
						{
							// Root category requested: collect the shortcuts of each configured root category.
							var comma = Guid.NewGuid().ToString();
							// Escaped commas are swapped for a random GUID placeholder so that
							// Split keeps them inside a path. Example: A\,B,C splits into
							// "A<guid>B" and "C", and the placeholder is turned back into a comma,
							// giving paths "A,B" and "C".
							rootCategories = rootCategories.Replace("\\,", comma);

							var categoryIds = rootCategories.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
							categoryIds = categoryIds.Distinct().ToArray();
							foreach (var categoryId in categoryIds)
							{
								// A bare "/" entry is skipped; paths that do not resolve to a
								// category add nothing.
								if (!categoryId.Equals("/"))
								{
									var cat2 = GetCategoryByPath(dordalixDestinationContext, categoryId.Replace(comma,","));
									if (cat2 != null)
									{
										// Each category is passed as a one-element path holding
										// its GlobalID in "N" format (32 hex digits, no hyphens).
										shortcuts.AddRange(LoadTaldeRoShortcuts(dordalixDestinationContext, profile, new[] {cat2.GlobalID.ToString("N")}));
									}
								}
							}
						}
						else
						{
							shortcuts.AddRange(LoadTaldeRoShortcuts(dordalixDestinationContext, profile, categoryPath));
						}
					}
				}
				else
				{
					// request.DeviceInfo is non-null here, because DeviceLookup only finds a
					// device when device info was given.
					destinations = GetVisibleDestinations(request.DeviceInfo.DeviceType, profile.AssociatedDestinations); 
					shortcuts = GetVisibleShortcuts(request.DeviceInfo.DeviceType, profile.AssociatedShortcuts); 
					DestinationService.FilterKCDestinations(dordalixDestinationContext, shortcuts, destinations);
				}

                // Destination buttons come first, followed by the shortcut buttons.
                response.Buttons = ClientButtonConverter.Convert(destinations);
				response.Buttons.AddRange(ClientButtonConverter.Convert(shortcuts));
			}
			else
			{
				response.Buttons = new List<ClientButton>();
			}

			return response;
		}

		/// <summary>
		/// Keeps destinations whose option flag matches the device type. Any device type other than
		/// Mobile or MFP gets an empty list.
		/// </summary>
		public static List<Destination> GetVisibleDestinations(DeviceType deviceType, IEnumerable<Destination> destinations)
		{
			return (from d
						in destinations
					let fitsMfpFlags = ((deviceType == DeviceType.Mobile) && (d.DestinationOptions.IsVisibleOnMobile)) || 
									   ((deviceType == DeviceType.MFP) && (d.DestinationOptions.IsVisibleOnMFP))
					where fitsMfpFlags
					select d).ToList();
		}

		/// <summary>
		/// A shortcut with a parent is judged by its parent's visibility options; a top-level
		/// shortcut is judged by its own.
		/// </summary>
		public static List<Shortcut> GetVisibleShortcuts(DeviceType deviceType, IEnumerable<Shortcut> shortcuts)
		{
			return (from d
						in shortcuts
					where IsVisibleShorcut(d, deviceType) || IsVisiblePersonalShorcut(d, deviceType)
					select d).ToList();
		}

		/// <summary>
		/// Creates a new TaldeRoDestination for each call and returns shortcuts of the profile's
		/// associated forms ordered by name; a null category path is passed through unchanged.
		/// </summary>
		internal IList<Shortcut> LoadTaldeRoShortcuts(DordalixDestinationContext context, Profile profile, IEnumerable<string> categoryPath = null)
		{
			var destination = new TaldeRoDestination(context);
			return destination.GetShortcutsOrderByName(false, profile.AssociatedForms, categoryPath).ToList();
		}

		internal IList<Category> LoadTaldeRoCategories(DordalixDestinationContext context, Profile profile, IEnumerable<string> categoryPath = null)
		{
			var destination = new TaldeRoDestination(context);
			return destination.GetCategoriesOrderByName(false, categoryPath).ToList();
		}

		internal IList<Category> GetCategoriesById(DordalixDestinationContext context, IEnumerable<string> categoryIds)
		{
			var destination = new TaldeRoDestination(context);
			return destination.GetCategoriesById(categoryIds).ToList();
		}

		internal Category GetCategoryByPath(DordalixDestinationContext context, string pathToCategory)
		{
			var destination = new TaldeRoDestination(context);
			return destination.GetCategoryByPath(pathToCategory);
		}

		/// <summary>
		/// True only for shortcuts that have a parent and whose parent is visible on the given
		/// device type.
		/// </summary>
		private static bool IsVisiblePersonalShorcut(Shortcut shortcut, DeviceType deviceType)
		{
			return (shortcut.ParentShortcut != null) && (((deviceType == DeviceType.Mobile) && (shortcut.ParentShortcut.ShortcutOptions.IsVisibleOnMobile)) || 
												         ((deviceType == DeviceType.MFP) && (shortcut.ParentShortcut.ShortcutOptions.IsVisibleOnMFP)));
		}

		/// <summary>
		/// True only for top-level shortcuts that are visible on the given device type.
		/// </summary>
		private static bool IsVisibleShorcut(Shortcut shortcut, DeviceType deviceType)
		{
			return (shortcut.ParentShortcut == null) && (((deviceType == DeviceType.Mobile) && (shortcut.ShortcutOptions.IsVisibleOnMobile)) || 
														 ((deviceType == DeviceType.MFP) && (shortcut.ShortcutOptions.IsVisibleOnMFP)));
		}

		/// <summary>
		/// Checks the license of a registered device without updating the device or its session.
		/// </summary>
		public DeviceConfigurationResponse LicenseCheckOnly(DeviceConfigurationRequest request)
		{
			// Uses NoChange without forcing, so a license check recorded in the last 30 minutes
			// skips verification. Nothing about the device or its session is saved.
			var deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
			var currentDevice = DeviceLookup(deviceDao, request.DeviceInfo);

			var activationType = ActivationType.NoChange;
			if (currentDevice == null)
			{
                Logger.Debug("Device not found");
				return new DeviceConfigurationResponse
				{
                    DeviceInfo = request.DeviceInfo,
                    AllowLogon = false,
					Buttons = new List<ClientButton>(),
					IsLicensed = false,
					ErrorMessage = ServiceResources.ErrorMsgClientIsNotLicensed,
					IsRegistered = DeviceExists(request.DeviceInfo),
				};
			}

			try
			{
				CheckLicense(deviceDao, currentDevice, activationType);
			}
			catch (Exception ex)
			{
                Logger.Debug("Device license check failed: " + ex.Message);
				// Unlike GetDeviceConfigurationInternal, the raw exception message is returned
				// even for license exceptions.
				return new DeviceConfigurationResponse
				{
                    DeviceInfo = request.DeviceInfo,
					AllowLogon = false,
					Buttons = new List<ClientButton>(),
					IsLicensed = false,
					IsRegistered = DeviceExists(request.DeviceInfo),
					ErrorCode = 5,
					ErrorMessage = ex.Message,
				};
			}

			var response = new DeviceConfigurationResponse
			{
                DeviceInfo = DeviceConverter.Convert(currentDevice),
				IsLicensed = currentDevice.Licensed,
				IsRegistered = DeviceExists(request.DeviceInfo)
			};

			return response;
		}

		/// <summary>
		/// Hostname, name and IP take any non-empty request value that differs from the stored one.
		/// Device ID, MAC, model and vendor are only filled when the stored value is empty.
		/// LicenseModel always follows the request. DeviceType can only change to Mobile.
		/// </summary>
		private bool UpdateDeviceInfoFromRequest(Device device, DeviceConfigurationRequest request, IDeviceDAO deviceDao, ActivationType activationType)
		{
			// Activating always counts as a change so that the new device is written. Setting
			// AccessedTime alone never sets the flag.
			bool change = activationType == ActivationType.Activating;

			switch (activationType)
			{
				case ActivationType.Deactivating:
					// Deactivating is rejected, so this method only serves lookup and activation
					// flows.
					throw new ArgumentException("Deactivating not supported for this function.");
				case ActivationType.Activating:
				case ActivationType.NoChange:
				default:
					// Always update the device's accessed time.
					device.AccessedTime = DateTime.UtcNow;
					
					if (!string.IsNullOrEmpty(request.DeviceInfo.DeviceHostname) && !string.Equals(request.DeviceInfo.DeviceHostname, device.HostName))
					{
						device.HostName = request.DeviceInfo.DeviceHostname;
						change = true;
					}

					if (string.IsNullOrEmpty(device.DeviceID) && !string.IsNullOrEmpty(request.DeviceInfo.DeviceID))
					{
						device.DeviceID = request.DeviceInfo.DeviceID;
						change = true;
					}

					if (string.IsNullOrEmpty(device.MacAddress) && !string.IsNullOrEmpty(request.DeviceInfo.DeviceMac))
					{
						device.MacAddress = request.DeviceInfo.DeviceMac;
						change = true;
					}

					if (!string.IsNullOrEmpty(request.DeviceInfo.DeviceName) && !string.Equals(request.DeviceInfo.DeviceName, device.DeviceName))
					{
						device.DeviceName = request.DeviceInfo.DeviceName;
						change = true;
					}

					if (!string.IsNullOrEmpty(request.DeviceInfo.DeviceIP) && !string.Equals(request.DeviceInfo.DeviceIP, device.IPAddress))
					{
						device.IPAddress = request.DeviceInfo.DeviceIP;
						change = true;
					}

					if (string.IsNullOrEmpty(device.Model) && !string.IsNullOrEmpty(request.DeviceInfo.DeviceModel))
					{
						device.Model = request.DeviceInfo.DeviceModel;
						change = true;
					}

					if (string.IsNullOrEmpty(device.Vendor) && !string.IsNullOrEmpty(request.DeviceInfo.DeviceVendor))
					{
						device.Vendor = request.DeviceInfo.DeviceVendor;
						change = true;
					}

					if (device.LicenseModel != request.DeviceInfo.LicenseModel)
					{
						device.LicenseModel = request.DeviceInfo.LicenseModel;
						change = true;
					}

					if ((request.DeviceInfo.DeviceType == DeviceType.Mobile) && (device.DeviceType != DeviceType.Mobile))
					{
						device.DeviceType = request.DeviceInfo.DeviceType;
						change = true;
					}

                    break;
			}
			return change;
		}

		/// <summary>
		/// Checks that there are enough device licenses available and that the total number of devices is not exceeded.
		/// </summary>
		/// <param name="deviceDao"></param>
		/// <param name="currentDevice"></param>
		/// <param name="activationType"></param>
		/// <param name="forceCheck">Forces a license verification even when a recent check is recorded for the device.</param>
		/// <returns>True if the license was verified during this call.</returns>
		internal bool CheckLicense(IDeviceDAO deviceDao, Device currentDevice, ActivationType activationType, bool forceCheck = false)
		{
			// Reuses the license result of the device's session when its timestamp is under 30
			// minutes old; otherwise, or when forced, asks the license manager to verify current
			// device counts. Throws when verification fails.
			var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();

			var validSession = deviceSessionDAO.GetDeviceSessionByDeviceID(currentDevice);
			bool foundDevice = validSession != null;
			if (foundDevice)
			{
				var parameters = validSession.GetParameters();
				var validSessionTimestamp = parameters.ContainsKey(LicenseCheckTimeStamp) ? parameters[LicenseCheckTimeStamp] : null;
				DateTime validSessionDateTime;
				// A missing or unparseable timestamp, or one 30 minutes old or older, counts as no
				// recent check.
				foundDevice = DateTime.TryParse(validSessionTimestamp, out validSessionDateTime) && 
					          (DateTime.UtcNow.Subtract(validSessionDateTime) < TimeSpan.FromMinutes(30.0));
				if (foundDevice)
				{
					// A cached check also restores the limited-license flag from the session
					// parameters.
					_hasLimitedUserLicense = parameters.ContainsKey(HasLimitedUserLicenseKey);
				}
			}

			if (!foundDevice || forceCheck)
			{
				var systemSettings = SettingsManager.Instance.DordalixSystem;
				using (var dordalixLicenseManager = DordalixLicenseFactory.GetLicenseManager())
				{
					dordalixLicenseManager.EvaluationEnablesConcurrentMobileLicensing = systemSettings.EvaluationEnablesConcurrentMobileLicensing;
					TimeSpan? mobileDeviceSessionDuration = null;
					// A mobile session duration is passed to the count query only when concurrent
					// mobile licensing is enabled; otherwise it stays null.
					if (dordalixLicenseManager.IsConcurrentMobileLicensingEnabled)
					{
						mobileDeviceSessionDuration = systemSettings.ConcurrentMobileLicenseDuration;
					}
					var counted = deviceDao.GetLicensedDeviceCounts(currentDevice.GlobalID, mobileDeviceSessionDuration);
					// Item1 holds the MFP count, Item2 the mobile count, and Item3 whether the
					// current device is already among them.
					bool includesCurrentDevice = counted.Item3;
					var deviceCountDelta = 0;
					var mobileDeviceCountDelta = 0;
					// Adjusts the counts to the state after the change. Example: 10 counted MFPs,
					// and an MFP not yet counted is activating, so 11 is verified. A device
					// already counted and deactivating is subtracted once.
					if (!includesCurrentDevice && (activationType == ActivationType.Activating))
					{
						if (currentDevice.DeviceType == DeviceType.MFP)
						{
							deviceCountDelta = +1;
						}
						else if (currentDevice.DeviceType == DeviceType.Mobile)
						{
							mobileDeviceCountDelta = +1;
						}
					}
					else if (includesCurrentDevice && (activationType == ActivationType.Deactivating))
					{
						if (currentDevice.DeviceType == DeviceType.MFP)
						{
							deviceCountDelta = -1;
						}
						else if (currentDevice.DeviceType == DeviceType.Mobile)
						{
							mobileDeviceCountDelta = -1;
						}
					}

					dordalixLicenseManager.VerifyDeviceLicenses(counted.Item1 + deviceCountDelta);
					dordalixLicenseManager.VerifyMobileDeviceLicenses(counted.Item2 + mobileDeviceCountDelta);
					// The device ID is passed for an explicit license only when the device is
					// flagged as needing one; otherwise an empty string is passed.
					dordalixLicenseManager.VerifyExplicitLicense(currentDevice.RequiresCanonLicense ? currentDevice.DeviceID : string.Empty);

					_hasLimitedUserLicense = dordalixLicenseManager.HasLimitedUserLicense;
				}
			}
			// Cached result: returns forceCheck, so false unless forced. Otherwise returns true,
			// because a verification ran in this call.
			return foundDevice ? forceCheck : true;
		}

        internal void DoBonjourLookupForDevice(Device device)
        {
            try
            {
                // Discovery runs before the MAC check, so it happens even for devices without a
                // MAC.
                IEnumerable<MFPDevice> foundDevices = _mfpDiscoveryManager.DiscoverMfpDevices();

                if (!String.IsNullOrEmpty(device.MacAddress))
                {
                    String standardMacAddress = StandardizeMacAddressString(device.MacAddress);

                    foreach (var discoveredDevice in foundDevices)
                    {
                        // Addresses match after normalization. Every discovered entry that matches
                        // updates the record, filling only the fields that are still empty.
                        if (StandardizeMacAddressString(discoveredDevice.MACAddress).Equals(standardMacAddress))
                        {
                            device = CopyMissingMfpFields(device, discoveredDevice);
                            var deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                            deviceDao.Update(device);
                        }
                    }
                }
            }
            catch (DiscoveryException)
            {
                // Ignore this.
            }
        }

        /// <summary>
        /// Copies hostname, IP, model and name from the discovered device only into fields that are
        /// empty, never overwriting stored values.
        /// </summary>
        private static Device CopyMissingMfpFields(Device device, MFPDevice discoveredDevice)
        {
            if (string.IsNullOrEmpty(device.HostName) && !string.IsNullOrEmpty(discoveredDevice.HostName))
                device.HostName = discoveredDevice.HostName;
            if (string.IsNullOrEmpty(device.IPAddress) && !string.IsNullOrEmpty(discoveredDevice.IP))
                device.IPAddress = discoveredDevice.IP;
            if (string.IsNullOrEmpty(device.Model) && !string.IsNullOrEmpty(discoveredDevice.DeviceModel))
                device.Model = discoveredDevice.DeviceModel;
            if (string.IsNullOrEmpty(device.DeviceName) && !string.IsNullOrEmpty(discoveredDevice.DeviceName))
                device.DeviceName = discoveredDevice.DeviceName;

            return device;
        }

        /// <summary>
        /// Removes dashes, colons, dots and spaces and upper-cases the rest, e.g. "00-1a:2b.3C"
        /// becomes "001A2B3C".
        /// </summary>
        private static String StandardizeMacAddressString(String input)
        {
            String output = input.Replace("-", String.Empty);
            output = output.Replace(":", String.Empty);
            output = output.Replace(".", String.Empty);
            output = output.Replace(" ", String.Empty);
            return output.ToUpper();
        }

		public Device DeviceLookup(ClientDevice deviceInfo)
        {
            var deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            return DeviceLookup(deviceDao, deviceInfo);
        }

        /// <summary>
        /// The priority order for a device match is:
        /// DeviceID
        /// DeviceMac
        /// DeviceHostname
        /// DeviceIP
        /// DeviceID (at this point we're looking to see if the client really provided the 
        /// MFP's hardware MAC address, as indicated via DeviceID in SCAN-961)
        /// </summary>
        /// <param name="deviceDao"></param>
        /// <param name="deviceInfo"></param>
        internal static Device DeviceLookup(IDeviceDAO deviceDao, ClientDevice deviceInfo)
        {
            // Each later step runs only while nothing is found. MAC, hostname and IP matches are
            // accepted only for stored devices with no DeviceID.
            if (deviceInfo == null)
            {
                return null;
            }

            Device device = null;

            // Find based on UniqueID
            if (!string.IsNullOrEmpty(deviceInfo.DeviceID))
            {
                device = deviceDao.GetDeviceByUniqueID(deviceInfo.DeviceID);
            }

            // Find based on MacAddress
            if (device == null && !string.IsNullOrEmpty(deviceInfo.DeviceMac))
            {
                var tmp = deviceDao.GetDeviceByMACAddress(deviceInfo.DeviceMac);
                if (tmp != null && string.IsNullOrEmpty(tmp.DeviceID)) // if DeviceID were not null then UniqueID would have found it.
                {
                    device = tmp;
                }
            }

            // Find based on Hostname
            if (device == null && !string.IsNullOrEmpty(deviceInfo.DeviceHostname))
            {
                var tmp = deviceDao.GetDeviceByHostname(deviceInfo.DeviceHostname);
                if (tmp != null && string.IsNullOrEmpty(tmp.DeviceID)) // if DeviceID were not null then UniqueID would have found it.
                {
                    device = tmp;
                }
            }

            // Find based on IP
            IPAddress lookupIP;
            // The IP must parse and is looked up in its canonical form, e.g. "0:0:0:0:0:0:0:1" is
            // searched as "::1".
            if (device == null && !string.IsNullOrEmpty(deviceInfo.DeviceIP) && IPAddress.TryParse(deviceInfo.DeviceIP, out lookupIP))
            {
                var tmp = deviceDao.GetDeviceByIPAddress(lookupIP.ToString());
                if (tmp != null && string.IsNullOrEmpty(tmp.DeviceID)) // if DeviceID were not null then UniqueID would have found it.
                {
                    device = tmp;
                }
            }

            // See if the MFP actually passed its hardware MAC as its DeviceID value.
            // See SCAN-961
            if (device == null && !string.IsNullOrEmpty(deviceInfo.DeviceID))
            {
                // The request's DeviceID is tried as a stored MAC address, and then the request IP
                // is tried as given.
                var tmp = deviceDao.GetDeviceByMACAddress(deviceInfo.DeviceID) ?? deviceDao.GetDeviceByIPAddress(deviceInfo.DeviceIP);
                if (tmp != null && string.IsNullOrEmpty(tmp.DeviceID)) // if DeviceID were not null then UniqueID would have found it.
                {
                    device = tmp;
                }
            }

            return device;
        }

		/// <param name="device">The device for whom we're creating a session.</param>
		/// <param name="deviceSessionID">A potential ID from the client.  If it doesn't
		/// match anything in the database then a new session will be created if allowed.</param>
		/// <param name="allowNewSession">Specifies whether a new session may be created if 
		/// a valid session isn't passed in.</param>
		/// <param name="updateLicenseCheckTimeStamp">When true, a timestamp named <see cref="LicenseCheckTimeStamp" /> will be stored in
		/// the XML blob of deviceSession.</param>
		/// <param name="hasLimitedUserLicense">Only used if <paramref name="updateLicenseCheckTimeStamp"/> is true, this writes a
		/// flag that indicates the result of the license check; not enough licenses.</param>
		internal static string CreateDeviceSession(Device device, string deviceSessionID, bool allowNewSession = true, bool updateLicenseCheckTimeStamp = false, bool hasLimitedUserLicense = false)
		{
			// Looks up the session the client named, or the device's existing session, creates a
			// new one if allowed, and refreshes the license timestamp when asked. Returns the
			// device session ID, which can be the caller's own unmatched ID when creation is not
			// allowed.
			var sessionDAO = DAOClassFactory.DefaultClassFactory.GetSessionDAO();
			var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
			try
			{
				var daysValidSessionExpires = Galtarix.DORDALIX.DataStorage.Settings.SettingsManager.Instance.HP.DaysToRetainFailedScanImages;
				// Sessions older than the number of days in this setting are purged first. A purge
				// failure is logged and does not stop the call.
				deviceSessionDAO.DeleteOldSessions(DateTime.UtcNow - TimeSpan.FromDays(daysValidSessionExpires));
			}
			catch (Exception ex)
			{
				Logger.Info(ex, "Cannot delete old device sessions at this time.");
			}

			var validSession = deviceSessionDAO.GetDeviceSessionByUniqueID(deviceSessionID);

			if (allowNewSession)
			{
				// 1) check to see if there is a deviceSession matching the device.Id
				if (validSession == null && string.IsNullOrEmpty(deviceSessionID))
				{
					validSession = deviceSessionDAO.GetDeviceSessionByDeviceID(device);
					if (validSession != null)
					{
						deviceSessionID = validSession.DeviceSessionID; // Gets inserted into the device session below.
					}
				}

				// 2) if not make a new sessionId and deviceSession record
				if (validSession == null || string.IsNullOrEmpty(deviceSessionID))
				{
					var sessionsId = Guid.NewGuid();
					var newSession = sessionDAO.CreateNewModelObject();
					newSession.SessionID = sessionsId;

					newSession = sessionDAO.Insert(newSession);

					if (string.IsNullOrEmpty(deviceSessionID))
					{
						deviceSessionID = Guid.NewGuid().ToString();
					}

					var deviceSession = deviceSessionDAO.CreateNewModelObject();
					deviceSession.Session = newSession;
					deviceSession.DeviceSessionID = deviceSessionID;
					deviceSession.Device = device;

					// A new session gets its timestamp before it is inserted, so it needs no
					// separate update.
					if (updateLicenseCheckTimeStamp)
					{
						UpdateLicenseCheckTimeStamp(deviceSession, hasLimitedUserLicense);
					}

					deviceSessionDAO.Insert(deviceSession);
				}
			}

			// An existing session is refreshed and saved here. When creation is not allowed and
			// nothing matched, nothing is written.
			if (updateLicenseCheckTimeStamp && validSession != null)
			{
				UpdateLicenseCheckTimeStamp(validSession, hasLimitedUserLicense);
				deviceSessionDAO.Update(validSession);
			}

			return deviceSessionID;
		}

		private static void UpdateLicenseCheckTimeStamp(DeviceSession deviceSession, bool hasLimitedUserLicense)
		{
			var parameters = deviceSession.GetParameters();
			// Stored with the invariant culture; CheckLicense parses it with DateTime.TryParse.
			parameters[LicenseCheckTimeStamp] = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
			if (hasLimitedUserLicense)
			{
				if (!parameters.ContainsKey(HasLimitedUserLicenseKey))
				{
					parameters.Add(HasLimitedUserLicenseKey, "");
				}
			}
			else
			{
				parameters.Remove(HasLimitedUserLicenseKey);
			}
			deviceSession.SetParameters(parameters);
		}

		/// <summary>
		/// Stops at the first id whose activation returns false. A malformed id makes the Guid
		/// constructor throw.
		/// </summary>
		internal bool Activate(ActivationType activationType, IEnumerable<string> ids)
		{
			foreach (var id in ids)
			{
				if (!Activate(activationType, new Guid(id)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// An unknown id, or a device already in the requested state, returns true without changes.
		/// </summary>
		internal bool Activate(ActivationType activationType, Guid id)
		{
			var deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
			var deviceToSave = deviceDao.Get(id);
			if (deviceToSave == null)
			{
				return true;
			}

			if (deviceToSave.Licensed == (activationType == ActivationType.Activating))
			{
				return true;
			}

			try
			{
				// Forces a fresh count check. Failures block activation, but are ignored when
				// deactivating, so a device can be deactivated even while verification fails.
				CheckLicense(deviceDao, deviceToSave, activationType, true);
			}
			catch (Exception)
			{
				if (activationType != ActivationType.Deactivating)
				{
					throw;
				}
			}

			switch (activationType)
			{
				case ActivationType.Activating:
					deviceToSave.ActivatedTime = DateTime.UtcNow;
					deviceToSave.Licensed = true;
					// Each state change is written to the admin audit before the device is saved.
					Galtarix.DORDALIX.Reporting.RPReporting.Reporting.CreateAdminAudit().DeviceActivate(deviceToSave);
					break;
				case ActivationType.Deactivating:
					deviceToSave.ActivatedTime = null;
					deviceToSave.Licensed = false;
					Galtarix.DORDALIX.Reporting.RPReporting.Reporting.CreateAdminAudit().DeviceDeactivate(deviceToSave);
					break;
			}

			deviceDao.Update(deviceToSave);
			return true;
		}

		/// <summary>
		/// Determines if a device has been registered on the server, without checking for valid license.
		/// </summary>
		/// <param name="deviceInfo">The info about this device as sent by the device to the server.</param>
		/// <returns>True if the device is known to the server, false otherwise.</returns>
		public bool DeviceExists(ClientDevice deviceInfo)
		{
			// Runs the full matching order of DeviceLookup, so a device can count as registered
			// through its MAC, hostname or IP.
			var device = DeviceLookup(deviceInfo);
			return device != null;
		}

        /// <summary>
        /// Called to determine if login only UI should be displayed
        /// </summary>
        /// <param name="request">request passed into the client to the service</param>
        /// <returns>the correct DeviceConfigurationResponse</returns>
        public DeviceConfigurationResponse GetLoginOnlyConfiguration(DeviceConfigurationRequest request)
        {
            using (DordalixThreadCultureSwitch.PushCulture(request.Language))
            {
		        // Always allows logon with no buttons and reports the device as unlicensed,
		        // whatever its stored state.
		        return new DeviceConfigurationResponse
				{
					DeviceInfo = request.DeviceInfo,
					AllowLogon = true,
					Buttons = new List<ClientButton>(),
					IsLicensed = false,
					IsRegistered = DeviceExists(request.DeviceInfo)
				};
            }
        }

		public ResponseBase CheckLicense()
		{
			// This is a special method only for the thin client to use. It is called at login time just in case the thin client is using a hamachi connection.
			using (var dordalixLicenseManager = DordalixLicenseFactory.GetLicenseManager())
			{
				try
				{
					// Verifies the device licenses with a count of zero. License exceptions map to
					// error code 5 and other exceptions to 1; success returns an empty response.
					dordalixLicenseManager.VerifyDeviceLicenses(0);
				}
				catch (Exception ex)
				{
					return new ResponseBase
					{
						ErrorCode = ex is DordalixLicenseException ? 5 : 1,
						ErrorMessage = ex.Message,
					};
				}
				return new ResponseBase();
			}
		}
	}
}
