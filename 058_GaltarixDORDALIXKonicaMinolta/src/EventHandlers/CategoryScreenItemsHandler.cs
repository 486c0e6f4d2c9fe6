/*
 * Routes a category screen items request to the category screen that matches the request's
 * ScreenID, running it under the culture derived from the request's language. It sets the tenant
 * first and saves the session state afterwards. On an exception it marks the response as failed,
 * and its finally block restores the tenant and clears the static operation context and current
 * session, in the same way as the authentication handlers.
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
	public class CategoryScreenItemsHandler
	{
		public static void OnCategoryScreenItemsRequest(object sender, CategoryScreenItemsEventArgs e)
		{
			string currentTenant = KMUtil.SetTenant(e.Request.SessionID);
			try
			{
				using (DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
				{
					// Only "MainMenuScreen" and "SHCatScrn" are dispatched, and the match is an
					// exact, case-sensitive string comparison. Any other ID calls no screen and
					// leaves Response.Result as it was. A null ScreenID throws, and the catch
					// turns that into a failed response.
					if(e.Request.ScreenID.Equals("MainMenuScreen"))
					{
						MainMenuCategoryScreen.HandleCategoryScreenItemsRequest(sender, e);
					}
					else if(e.Request.ScreenID.Equals("SHCatScrn"))
					{
						ScanHistoryCategoryScreen.HandleCategoryScreenItemsRequest(sender, e);
					}
					// This line runs even when no screen matched, so the session state is still
					// saved for unknown screen IDs.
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
