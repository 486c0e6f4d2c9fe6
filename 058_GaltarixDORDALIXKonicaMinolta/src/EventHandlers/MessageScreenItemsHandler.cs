/*
 * Answers the device's request for message screen items on help screens. It sets the tenant and
 * the request's culture, then routes by screen ID to the matching screen class: authentication,
 * job tickets, index destination settings, scan history category, main menu, or any scan history
 * detail screen. Session state is saved afterwards. Any exception fails the response with the
 * exception's message, and only non-MessageException errors are logged.
 */
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.KonicaMinolta.Screens;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.DataModel.Common.Process;
using System;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
    public class MessageScreenItemsHandler
    {
        public static void OnMessageScreenItemsRequest(object sender, MessageScreenItemsRequestEventArgs e)
        {
            //Login Tenant
            string previousTenant = KMUtil.SetTenant(((ScanDevRequest)e.Request).SessionID);

            try
            {
                // Apply the thread culture
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
                {
                    // Exact, case-sensitive matches; an unknown screen ID leaves the response
                    // untouched but still saves the session state.
                    if (e.Request.ScreenID.Equals("AuthScrnHlp"))
                    {
                        AuthenticationScreen.HandleMessageScreenItemsRequest(sender, e);
                    }
                    else if (e.Request.ScreenID.Equals("DestsScrnHlp"))
                    {
                        JobTicketsScreen.HandleMessageScreenItemsRequest(sender, e);
                    }
                    else if (e.Request.ScreenID.Equals("IndexScrnHlp"))
                    {
                        IndexDestinationCustomSettingScreen.HandleMessageScreenItemsRequest(sender, e);
                    }
                    else if (e.Request.ScreenID.Equals("SHCatScrnHlp"))
                    {
                        ScanHistoryCategoryScreen.HandleMessageScreenItemsRequest(sender, e);
                    }
                    else if (e.Request.ScreenID.Equals("MainScrnHlp"))
                    {
                        MainMenuCategoryScreen.HandleMessageScreenItemsRequest(sender, e);
                    }
                    // A separate if, not part of the chain above. None of the earlier IDs start
                    // with "SHDetail", so at most one handler runs. The prefix match covers every
                    // detail screen ID, such as "SHDetail1".
                    if (e.Request.ScreenID.StartsWith("SHDetail"))
                    {
                        ScanHistoryDetailScreen.HandleMessageScreenItemsRequest(sender, e);
                    }

                    SessionManager.SaveSessionState(e.Request.SessionID);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException)) //for original exception
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));

                }

                // The response is failed for every exception, including a MessageException that
                // was not logged.
                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                //Logout Tenant
                KMUtil.ResetTenant(previousTenant);

                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }
    }
}
