/*
 * Builds the image transfer setting that tells the device where and how to send scanned images,
 * using either FTP or WebDAV from the KM settings. It also sets up optional encryption. When
 * encryption is on, it creates a random IV and key as hex strings, puts them into the response,
 * and records them as session parameters so later code that reads the session can use the same
 * values. The session state is fetched first so the catch can log with it. On an exception the
 * response is marked as failed, and finally restores the tenant and clears the static context.
 */
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using Galtarix.Common.Destinations;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.WCF;
using Galtarix.DORDALIX.DataModel.Common.Process;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
	public class ImageTransferSettingHandler
	{
		public const string KonicaMinoltaEncryptionKey = "KonicaMinoltaEncryptionKey";
		public const string KonicaMinoltaEncryptionIV = "KonicaMinoltaEncryptionIV";

		public static void OnImageTransferSettingRequest(object sender, ImageTransferSettingRequestEventArgs e)
		{
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);
			SessionState sessionState = null;
			try
			{
				sessionState = SessionManager.GetSessionState(e.Request.SessionID);
				ImageTransferSetting sessionConfiguration = null;
				// The comparison is case-insensitive, so "ftp" or "Ftp" selects FTP. Any other
				// value, including an empty string, selects WebDAV. A null setting throws, and the
				// catch reports that as a failure.
				if (!SettingsManager.Instance.KM.ImageTransferMethod.ToUpper().Equals("FTP"))
				{
					string webDavDomain = SettingsManager.Instance.KM.WebDavDomain;
					string webDavUserName = SettingsManager.Instance.KM.WebDavUserName;
					// This qualifies a bare user name with the domain. For example, domain "CORP"
					// and user "scan" give "CORP\scan". A name that already contains a backslash
					// or slash is left unchanged, and so is any name when the domain or user name
					// is empty.
					if (!string.IsNullOrEmpty(webDavDomain) && !string.IsNullOrEmpty(webDavUserName) && !webDavUserName.Contains("\\") && !webDavUserName.Contains("/"))
					{
						webDavUserName = string.Format("{0}\\{1}", webDavDomain, webDavUserName);
					}

					sessionConfiguration = new WebDavImageTransferSetting
					{
						Address = SettingsManager.Instance.KM.WebDavServer,
						Directory = SettingsManager.Instance.KM.WebDavPath,
						Protocol = ScanTransferProtocolType.WebDAV,
						UserName = webDavUserName,
						UserPassword = SettingsManager.Instance.KM.WebDavUserPassword,
						UseProxy = false,
						PortNo = SettingsManager.Instance.KM.WebDavPortNo,
						UseSsl = SettingsManager.Instance.KM.WebDavProtocol.ToUpper().Equals("HTTPS")
					};
				}
				else
				{
					sessionConfiguration = new FtpImageTransferSetting
					{
						Address = SettingsManager.Instance.KM.Address,
						PortNo = SettingsManager.Instance.KM.PortNo,
						Directory = SettingsManager.Instance.KM.Directory,
						UserName = SettingsManager.Instance.KM.FtpUserName,
						UserPassword = SettingsManager.Instance.KM.FtpUserPassword,
						AllowAnonymous = SettingsManager.Instance.KM.AllowAnonymous,
						UseProxy = SettingsManager.Instance.KM.UseProxy,
						UsePassive = SettingsManager.Instance.KM.UsePassive
					};
				}
				
                // The flag is set on whichever setting object was built above, so both FTP and
                // WebDAV follow the same encryption switch.
                bool encryptionEnable = SettingsManager.Instance.KM.EncryptionEnable;
                sessionConfiguration.Encryption.Enable = encryptionEnable;

                IDeviceSessionDAO deviceSessionDAO = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                deviceSessionDAO.GetDeviceSessionByUniqueID(sessionState.DeviceProvidedSessionID);

                if (encryptionEnable)
                {
					sessionState.AddSessionParameter("SessionParameterKonicaMinoltaUseEncryption", "true");

					// A request for 32 hex digits draws 16 random bytes. The key below asks for 64
					// digits and draws 32 bytes. The same strings go both into the session
					// parameters and into the response, so both sides hold identical values.
					string encryptionIV = GetRandomHexNumber(32);
                    sessionState.AddSessionParameter("SessionParameterKonicaMinoltaEncryptionIV", encryptionIV);
                    sessionConfiguration.Encryption.Iv = encryptionIV;
                    string encryptionKey = GetRandomHexNumber(64);
                    sessionState.AddSessionParameter("SessionParameterKonicaMinoltaEncryptionKey", encryptionKey);
                    sessionConfiguration.Encryption.Key = encryptionKey;
                }
                else
                {
					// The flag is stored explicitly as "false", so later session reads find a
					// value in either case.
					sessionState.AddSessionParameter("SessionParameterKonicaMinoltaUseEncryption", "false");
				}

                e.Response.ImageTransferSetting = sessionConfiguration;
                // Result is set before the session is saved. If the save throws, the catch resets
                // Result to false.
                e.Response.Result = true;
				SessionManager.SaveSessionState(e.Request.SessionID);

            }
			catch (Exception ex)
			{
				if (!(ex is MessageException))
				{
					KMUtil.LogMessage(GaltarixLogLevel.GaltarixLogLevel_Error, ex.ToString(), sessionState);
				}

				e.Response.Result = false;
				e.Response.ErrorMessage = ex.Message;
			}
			finally
			{
				KMUtil.ResetTenant(currentTenant);
				DordalixOperationContext.Current = null;
				DordalixSession.CurrentSession = null;
			}
		}

		/// <summary>
		/// A single generator is created once and shared by every call to GetRandomHexNumber.
		/// </summary>
		static RandomNumberGenerator random = RandomNumberGenerator.Create();

		/// <summary>
		/// Returns exactly the requested number of uppercase hex digits. Whole bytes supply the
		/// digits in pairs, and one more random nibble supplies the last digit when the count is
		/// odd.
		/// </summary>
		private static string GetRandomHexNumber(int digits)
		{
			byte[] buffer = new byte[digits / 2];

			random.GetBytes(buffer);
			// Each byte becomes two uppercase digits, so a byte of 0x0A becomes "0A" and 16 bytes
			// become 32 characters.
			string result = String.Join(string.Empty, buffer.ToArray<byte>().Select<byte, string>(x => x.ToString("X2")));

			// An even count is already complete. For example, a count of 0 returns an empty
			// string, because the buffer has no bytes.
			if (digits % 2 == 0)
			{
				return result;
			}

			// For an odd count such as 5, the buffer holds 2 bytes and gives 4 digits. The low
			// four bits of one more random byte then add a single digit from 0 to F, giving 5 in
			// total.
			byte[] extra = new byte[1];
			random.GetBytes(extra);
			return result + (extra[0] & 0x0F).ToString("X");
		}
	}
}
