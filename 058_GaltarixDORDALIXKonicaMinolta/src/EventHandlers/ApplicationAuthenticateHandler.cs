/*
 * Handles three authentication events from the device SDK by passing each to AuthenticationScreen
 * and then saving the session state for the request's session ID. Each handler has the same shape.
 * It sets the tenant from the session ID, runs the screen logic, and turns any exception into a
 * failed response carrying the exception's message. The second and third handlers run the screen
 * logic under a culture taken from the request. The finally block hands the value SetTenant
 * returned back to ResetTenant and clears DordalixOperationContext.Current and
 * DordalixSession.CurrentSession, so they do not carry over into the next event.
 */
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using Galtarix.Common.Destinations;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.KonicaMinolta.Screens;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.WCF;
using Galtarix.DORDALIX.DataModel.Common.Process;
using System;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
	public class ApplicationAuthenticateHandler
	{
		public static void OnApplicationAuthenticate(object sender, ApplicationAuthenticateEventArgs e)
		{
			SessionState sessionState = null;
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);

			try
			{

				AuthenticationScreen.HandleApplicationAuthenticationRequest(sender, e);
				// The session state is saved only after the screen handler returns normally; if
				// that handler throws, nothing is saved for this event.
				SessionManager.SaveSessionState(e.Request.SessionID);
			}
			catch (Exception ex)
			{
				// A MessageException is kept out of the error log, but its message still reaches
				// the device through ErrorMessage like any other exception.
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

		public static void OnApplicationAuthenticateWithScreen(object sender, ApplicationAuthenticateWithScreenEventArgs e)
		{
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);
			try
			{
				string languageKey = "Language";
				// The culture comes from the Language input control of the submitted screen; if
				// reading that value throws, the catch below reports a failed response.
				using (DordalixThreadCultureSwitch.PushCulture(e.Request.AuthenticationScreen.InputControlValues[languageKey].Value))
				{
					AuthenticationScreen.HandleApplicationAuthenticateWithScreenRequest(sender, e);
					SessionManager.SaveSessionState(e.Request.SessionID);
				}
			}
			catch (Exception ex)
			{
				if (!(ex is MessageException))
				{
					KMUtil.LogMessage(GaltarixLogLevel.GaltarixLogLevel_Error, ex.ToString(), SessionManager.GetSessionState(e.Request.SessionID));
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

		public static void OnAuthenticationScreenItemsRequest(object sender, AuthenticationScreenItemsRequestEventArgs e)
		{
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);
			try
			{
				// Here the language is resolved by LanguageUtil from the session ID and the
				// request's language, not from a screen control.
				string language = LanguageUtil.GetMfpLanguage(e.Request.SessionID, e.Request.Language);
				
				using (DordalixThreadCultureSwitch.PushCulture(language))
				{
					AuthenticationScreen.HandleAuthenticationScreenItemsRequest(sender, e);
					SessionManager.SaveSessionState(e.Request.SessionID);
				}
			}
			catch (Exception ex)
			{
				if (!(ex is MessageException))
				{
					KMUtil.LogMessage(GaltarixLogLevel.GaltarixLogLevel_Error, ex.ToString(), SessionManager.GetSessionState(e.Request.SessionID));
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
	}
}
