/*
 * Binds an authenticated user to a device's session and keeps that binding in step with it. A user
 * session is always looked up by the string form of its device session's Session.SessionID. The
 * private GetDeviceSession finds the device session either from its own ID or, when that ID is
 * empty, from the device ID. Starting a session stores a hashed token, the user identity and
 * encrypted options. Ending one clears destination data, deletes the user session and logs off the
 * token's session. Extending only refreshes timestamps.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
	using System;

	using Galtarix.Common.Security;
	using Galtarix.Common.Utils.Encryption;
	using Galtarix.DORDALIX.DataManager.Coordinator;
	using Galtarix.DORDALIX.DataManager.Interfaces;
	using Galtarix.DORDALIX.DataModel.Common.Security;
	using Galtarix.DORDALIX.DataModel.Common.Setup;
	using Galtarix.DORDALIX.DataStorage;
	using Galtarix.DORDALIX.Mfp.Discovery;
	using Galtarix.DORDALIX.Security;

	/// <summary>
	/// Provides functionality to manage a user session for a device.
	/// </summary>
	public static class DeviceUserSession
	{
	  public static UserSession StartUserSession(string deviceSessionID, string deviceID, IAuthenticationToken token, string password)
		{
			var deviceSession = GetDeviceSession(deviceSessionID, deviceID);
			UserSession userSession = null;

			if (deviceSession != null)
			{
				var userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
				// The user session already attached to this session is reused, so a repeated start
				// overwrites its fields.
				userSession = userSessionDAO.GetUserSessionByUniqueID(deviceSession.Session.SessionID.ToString());

				if (userSession == null)
				{
					userSession = userSessionDAO.CreateNewModelObject();
				}

				// The token is the Base64 SHA-512 hash of the device session ID followed by the
				// identity. For example, "abc" and "jdoe" give the hash of "abcjdoe".
				userSession.Token = HashCalculator.CalculateSha512HashBase64(deviceSession.DeviceSessionID + token.Identity);
				userSession.Identity = token.Identity;
				userSession.UserID = token.UserID;
				userSession.Name = token.UserID;
				userSession.Created = DateTime.UtcNow;
				userSession.Updated = DateTime.UtcNow;
				userSession.Session = deviceSession.Session;
				// Destination settings from an earlier user are cleared on the shared session,
				// which is saved before the user session is saved.
				userSession.Session.DestinationID = null;
				userSession.Session.DestinationCredentials = null;

				var sessionDAO = DAOClassFactory.DefaultClassFactory.GetSessionDAO();
				sessionDAO.Update(userSession.Session);

				UserSessionOptionsXml options = new UserSessionOptionsXml();
				options.UserPassword = password;
				options.UserEmailAddress = token.EmailAddress;
				options.SessionIdFromToken = token.SessionID;
				// The password is stored only inside the encrypted options XML. EndUserSession
				// later decrypts these options to recover SessionIdFromToken.
				userSession.Options = SecureDataHelper.EncryptXmlData(options.ToXml());

				userSessionDAO.UpdateWithMerge(userSession);
			  
			}

			// The result is null when no device session matches.
			return userSession;
		}

		public static void EndUserSession(string deviceSessionID, string deviceID)
		{
			var deviceSession = GetDeviceSession(deviceSessionID, deviceID);

			if (deviceSession == null)
			{
				// There is nothing to end when the device session cannot be found.
				return;
			}

			EndUserSession(deviceSession.Session.SessionID.ToString());
		}

		public static void EndUserSession(string sessionID)
		{
			var userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
		  UserSession userSession = userSessionDAO.GetUserSessionByUniqueID(sessionID);

			if (userSession != null)
			{
				userSession.Session.DestinationID = null;
				userSession.Session.DestinationCredentials = null;

				var sessionDAO = DAOClassFactory.DefaultClassFactory.GetSessionDAO();
				sessionDAO.Update(userSession.Session);

				// The user session is deleted before log-off, and its options are then read from
				// the already loaded object.
				userSessionDAO.Delete(userSession);

				//Need to get the session ID from the user session options
				UserSessionOptionsXml options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
				
				IAuthenticator authenticator = SecurityFactory.GetAuthenticator();
				// Log-off uses the session ID the token carried at start, not the device session
				// ID.
				authenticator.LogOff(options.SessionIdFromToken);
			}
		}

		public static void ExtendUserSession(string sessionID)
		{
			var userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
			var userSession = userSessionDAO.GetUserSessionByUniqueID(sessionID);

			if (userSession != null)
			{
				userSessionDAO.UpdateTimestamp(userSession);
			}
		}

		public static void ExtendSession(string sessionID)
		{
			var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
			var deviceSession = deviceSessionDAO.GetDeviceSessionByUniqueID(sessionID);

			if (deviceSession != null)
			{
				// The device session is refreshed first, then its user session; a missing user
				// session is skipped.
				deviceSessionDAO.UpdateTimestamp(deviceSession);
				ExtendUserSession(deviceSession.Session.SessionID.ToString());
			}
		}

		public static UserSessionOptionsXml GetCurrentUserSessionOptionsByDevice(Device device)
		{
			if (device != null)
			{
				IDeviceSessionDAO deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
				DeviceSession deviceSession = deviceSessionDAO.GetDeviceSessionByDeviceID(device);

				if (deviceSession != null)
				{
					IUserSessionDAO userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
					UserSession userSession = userSessionDAO.GetUserSessionByUniqueID(deviceSession.Session.SessionID.ToString());

					if (userSession != null && !String.IsNullOrWhiteSpace(userSession.Options))
					{
						UserSessionOptionsXml userSessionOptions = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
						return userSessionOptions;
					}
				}
			}
			// Null covers a null device, no device session, no user session, or blank options.
			return null;
		}

		public static void UpdateUserSessionForDevice(Device device, UserSession userSession)
		{
			if (device != null)
			{
				var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
				DeviceSession deviceSession = deviceSessionDAO.GetDeviceSessionByDeviceID(device);

				if (deviceSession != null)
				{
					var userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
					var existingUserSession = userSessionDAO.GetUserSessionByUniqueID(deviceSession.Session.SessionID.ToString());
					if (existingUserSession != null)
					{
						// The old user session for this session ID is deleted before the supplied
						// one is saved in its place.
						userSessionDAO.Delete(existingUserSession);
					}

					var session = userSession.Session;
					userSession.Session = deviceSession.Session;

					// The supplied user session is pointed at the device's session before it is
					// saved.
					userSessionDAO.Update(userSession);
				}
			}
		}

		public static void UpdateUserSessionOptionsForDevice(Device device, UserSessionOptionsXml userSessionOptionsXml)
		{
			if (device != null)
			{
				var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
				DeviceSession deviceSession = deviceSessionDAO.GetDeviceSessionByDeviceID(device);

				if (deviceSession != null)
				{
					IUserSessionDAO userSessionDAO = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
					// As in the methods above, a missing user session leaves nothing to update.
					UserSession userSession = userSessionDAO.GetUserSessionByUniqueID(deviceSession.Session.SessionID.ToString());
					if (userSession == null)
					{
						return;
					}

					var session = userSession.Session;
					userSession.Session = deviceSession.Session;
          // The options are replaced as a whole and encrypted the same way as in StartUserSession.
          userSession.Options = SecureDataHelper.EncryptXmlData(userSessionOptionsXml.ToXml());
          userSessionDAO.Update(userSession);
				}
			}
		}

		/// <summary>
		/// Provides a <see cref="DeviceSession"/> instance from the <paramref name="deviceSessionID"/>.
		/// </summary>
		/// <param name="deviceSessionID"></param>
		/// <param name="deviceID">Used when the <paramref name="deviceSessionID"/> is empty.</param>
		/// <returns></returns>
		private static DeviceSession GetDeviceSession(string deviceSessionID, string deviceID)
		{
			var deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
			DeviceSession deviceSession = null;

			// A null or empty device session ID falls back to the device ID, and an unknown device
			// gives null.
			if (!string.IsNullOrEmpty(deviceSessionID))
			{
				deviceSession = deviceSessionDAO.GetDeviceSessionByUniqueID(deviceSessionID);
			}
			else
			{
				var deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
				var device = deviceDAO.GetDeviceByUniqueID(deviceID);
				if (device != null)
				{
					deviceSession = deviceSessionDAO.GetDeviceSessionByDeviceID(device);
				}
			}

			return deviceSession;
		}
	}
}
