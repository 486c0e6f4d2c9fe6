/*
 * Answers the device's request for job ticket screen items. It sets the tenant for the request's
 * session, pushes the thread culture derived from the request's language, and hands the request to
 * JobTicketsScreen only when the screen ID is "JobTicketScr". Session state is saved for any
 * screen ID. An exception marks the response failed and carries the exception message.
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
    public class JobTicketScreenItemsHandler
    {
        public static void OnJobTicketScreenItemsRequest(object sender, JobTicketScreenItemsRequestEventArgs e)
        {
            //Login Tenant
            string previousTenant = KMUtil.SetTenant(((ScanDevRequest)e.Request).SessionID);

            try
            {
                // Apply the thread culture
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
                {
                    // The comparison is ordinal and case-sensitive; any other screen ID produces
                    // no items from this handler.
                    if (e.Request.ScreenID.Equals("JobTicketScr"))
                    {
                        JobTicketsScreen.HandleJobTicketScreenItemsRequest(sender, e);
                    }

                    SessionManager.SaveSessionState(e.Request.SessionID);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException)) //for original exception
                {
                    // The session state is fetched fresh for logging because none was loaded
                    // earlier; a MessageException skips logging but still fails the response
                    // below.
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));

                }

                e.Response.Result = false;
                e.Response.ErrorMessage = ex.Message;
            }
            finally
            {
                //Logout Tenant
                KMUtil.ResetTenant(previousTenant);

                // Cleared in finally so the next request does not inherit this session's context,
                // whether or not the handler threw.
                DordalixOperationContext.Current = null;
                DordalixSession.CurrentSession = null;
            }
        }
    }
}
