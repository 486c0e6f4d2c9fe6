using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.DataModel.Common.Process;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using System;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
    /// <summary>
    /// Static handlers for the device's session begin and end events; every request runs under the
    /// tenant mapped to its session ID.
    /// </summary>
    public class SessionHandler
    {
        /// <summary>
        /// Static, so it holds the language of whichever session began most recently, shared across
        /// all devices.
        /// </summary>
        public static string MfpLanguage { get; private set; }

        /// <summary>
        /// This event is triggered from the Konica MFP device when the session has begun.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The arguments that were passed by the MFP dispatcher.</param>
        public static void OnSessionBegin(Object sender, SessionBeginEventArgs e)
        {
            // The session mapping must be stored before SetTenant, which resolves the tenant from
            // this session ID.
            KMUtil.SetSessionMapping(e.Request.SessionID, e.Request.ApplicationName);
            string oldTenant = KMUtil.SetTenant(e.Request.SessionID);
            SessionState sessionState = null;

            // Used for storing the MFP language that is current on the device.
            MfpLanguage = null;
            // Any exception, including from saving, reports the session as refused with the
            // exception's message.
            try
            {
                // Prepare the DeviceConfigurationRequest for the GetAllFieldsForDevice WCF method.
                DeviceConfigurationRequest request = new DeviceConfigurationRequest();
                request.DeviceInfo = new DataModel.Common.Setup.ClientDevice();
                request.DeviceInfo.ClientVersion = e.FunctionVersion.ToString();
                request.DeviceInfo.DeviceID = e.MacAddress;
                // IP, model and hostname are sent as empty strings; the MAC address serves as
                // device ID, MAC and name.
                request.DeviceInfo.DeviceIP = "";
                request.DeviceInfo.DeviceModel = "";
                request.DeviceInfo.DeviceVendor = "Konica Minolta";
                request.DeviceInfo.LicenseModel = Galtarix.DORDALIX.DataModel.Common.Setup.DeviceLicenseType.Pro;
                request.DeviceInfo.DeviceHostname = "";
                request.DeviceInfo.DeviceMac = e.MacAddress;
                request.DeviceInfo.DeviceName = e.MacAddress;
                request.DeviceSessionID = e.Request.SessionID;
                // The device session ID also serves as the session token.
                request.SessionToken = e.Request.SessionID;
                request.Language = LanguageUtil.GetCultureCode(e.Request.Language);
                // Auto-registration is allowed only when the system does not require
                // authentication to register a device.
                request.AllowAutoRegistration = !SettingsManager.Instance.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled;

                sessionState = SessionManager.CreateSessionState(request);
                sessionState.AddSessionParameter("SessionParameterKonicaMinoltaApplicationNode", e.Request.MfpNode);
                sessionState.AddSessionParameter("SessionParameterKonicaMinoltaAffiliatedDORDALIXServer", SettingsManager.GetIPAddress());
                // Result is set before saving, so a failing save still lands in the catch and
                // flips it back to false.
                e.Response.Result = true;
                SessionManager.SaveSessionState(request.DeviceSessionID);

                // Set only after a successful save; on failure MfpLanguage stays null.
                MfpLanguage = request.Language;
                KMUtil.LogMessage(GaltarixLogLevel.Info, "Session started, SessionID = " + e.Request.SessionID, sessionState);
            }
            catch (Exception ex)
            {
                // MessageException carries a message for the panel and is not logged as an error;
                // everything else is.
                if (!(ex is MessageException))
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), sessionState);
                }

                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                // Restoring the tenant and clearing the thread's context run even on failure, so a
                // pooled thread starts the next event clean.
                KMUtil.ResetTenant(oldTenant);

                // Clear out any lingering DORDALIX session state information.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }

        /// <summary>
        /// This event is triggered from the Konica MFP device when the session has ended.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The arguments that were passed by the MFP dispatcher.</param>
        public static void OnSessionEnd(Object sender, SessionEndEventArgs e)
        {
            // Log the session end information to the trace source.
            KMUtil.LogMessage(GaltarixLogLevel.Info, e.ToString(), SessionManager.GetSessionState(e.Report.SessionID));
            // Tenant is set after the log call above, so that lookup runs under the previous
            // tenant.
            string oldTenant = KMUtil.SetTenant(e.Report.SessionID);
            try
            {
                SessionState sessionState = SessionManager.GetSessionState(e.Report.SessionID);

                // A session that was never saved or already removed is skipped rather than failing
                // the end event.
                if (sessionState != null)
                {
                    sessionState.Logout();
                }
            }
            finally
            {
                KMUtil.ResetTenant(oldTenant);
                // The mapping is cleared last, after logout has used it to resolve the tenant.
                KMUtil.ClearSessionMapping(e.Report.SessionID);
            }
        }
    }
}
