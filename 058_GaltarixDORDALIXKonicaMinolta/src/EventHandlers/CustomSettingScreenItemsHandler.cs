/*
 * Handles a custom setting screen items request by passing it to the index destination screen when
 * the ScreenID matches. The handler runs under the culture derived from the request's language. It
 * follows the shared pattern of setting the tenant, saving the session state, reporting failure on
 * any exception, and restoring the tenant and clearing the static context in finally.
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
	public class CustomSettingScreenItemsHandler
	{
		public static void OnCustomSettingScreenItemsRequest(object sender, CustomSettingScreenItemsRequestEventArgs e)
		{
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);
			try
			{
				using (DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
				{
					// Only the exact ID "IndexScreen" is handled. Other IDs fall through with no
					// screen call and leave the response as it arrived.
					if(e.Request.ScreenID.Equals("IndexScreen"))
					{
						IndexDestinationCustomSettingScreen.HandleCustomSettingScreenItemsRequest(sender, e);
					}
					// This save happens whether or not the ScreenID matched, as long as nothing
					// above has thrown.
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
