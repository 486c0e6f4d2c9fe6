/*
 * Routes panel screen events from the device to the screen classes. OnInitialPanelScreenRequest
 * picks the first screen: the main menu for an authenticated session, the authentication screen
 * otherwise. OnPanelScreenRequest dispatches button presses by the source screen ID and control
 * ID. Both handlers set the tenant from the session ID, push a culture, and save session state
 * after routing. On an exception they fail the response with its message and reset the tenant and
 * ambient context in finally.
 */
using System;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.KonicaMinolta.Screens;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.DataModel.Common.Process;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
    public class PanelScreenHandler
    {
        public static void OnInitialPanelScreenRequest(object sender, InitialPanelScreenRequestEventArgs e)
        {
            //Login Tenant
            string previousTenant = KMUtil.SetTenant(((ScanDevRequest)e.Request).SessionID);

            try
            {
                // Unlike the other handlers, the culture comes from GetMfpLanguage with both the
                // session ID and the request language, not from GetCultureCode alone.
                string previousLanguage = LanguageUtil.GetMfpLanguage(((ScanDevRequest)e.Request).SessionID, e.Request.Language);

                // Set and store culture code from device data                
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(previousLanguage))
                {
                    // Runs before any screen is built; if it throws, the catch block fails the
                    // response and no screen is shown.
                    KMUtil.CheckServerDiskSpace();

                    SessionState ss = SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID);
                    // The main menu follows a fresh authentication or an already authenticated
                    // stored token. A missing session state counts as not authenticated and leads
                    // to the authentication screen.
                    if (e.Request.IsAfterAuthentication ||
                        (ss != null && ss.SessionAuthenticationToken.IsAuthenticated))
                    {
                        MainMenuCategoryScreen.HandleInitialPanelScreenRequest(sender, e);
                    }
                    else
                    {
                        AuthenticationScreen.HandleInitialPanelScreenRequest(sender, e);
                    }

                    SessionManager.SaveSessionState(((ScanDevRequest)e.Request).SessionID);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException)) //for original exception
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));
                }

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

        public static void OnPanelScreenRequest(object sender, PanelScreenRequestEventArgs e)
        {
            //Login Tenant
            string previousTenant = KMUtil.SetTenant(((ScanDevRequest)e.Request).SessionID);

            try
            {                
                // Set culture code from device data
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(LanguageUtil.GetCultureCode(e.Request.Language)))
                {
                    // Routing is by exact, case-sensitive screen ID then control ID; a pair that
                    // matches no branch does nothing except save session state.
                    if (e.Request.EventSource.ScreenID.Equals("MainMenuScreen"))
                    {
                        if (e.Request.EventSource.ControlID.Equals("MainMenuDest"))
                        {
                            JobTicketsScreen.HandlePanelScreenRequest(sender, e);
                        }
                        else if (e.Request.EventSource.ControlID.Equals("MainMenuSH"))
                        {
                            ScanHistoryCategoryScreen.HandlePanelScreenRequest(sender, e);
                        }
                        else if (e.Request.EventSource.ControlID.Equals("MainBtnHlp"))
                        {
                            MainMenuCategoryScreen.HandlePanelScreenRequestHelp(sender, e);
                        }
                    }
                    else if (e.Request.EventSource.ScreenID.Equals("SHCatScrn"))
                    {
                        // On the scan history category screen, every control except the help
                        // button opens a detail screen.
                        if (e.Request.EventSource.ControlID.Equals("SHCatHlpBtn"))
                        {
                            ScanHistoryCategoryScreen.HandlePanelScreenRequestHelp(sender, e);
                        }
                        else
                        {
                            ScanHistoryDetailScreen.HandlePanelScreenRequest(sender, e);
                        }
                    }
                    else if (e.Request.EventSource.ScreenID.Equals("JobTicketScr"))
                    {
                        string controlID = e.Request.EventSource.ControlID;
                        // Any control on the job ticket screen other than the help button opens
                        // the index destination custom setting screen.
                        if (controlID.Equals("DestsBtnHlp"))
                        {
                            JobTicketsScreen.HandlePanelScreenRequestHelp(sender, e);
                        }
                        else
                        {
                            IndexDestinationCustomSettingScreen.HandlePanelScreenRequest(sender, e);
                        }
                    }
                    else if (e.Request.EventSource.ScreenID.Equals("AuthScreen"))
                    {
                        // Only the help button is handled, through HandlePanelScreenRequest rather
                        // than a Help method; other controls on this screen do nothing here.
                        if (e.Request.EventSource.ControlID.Equals("AuthBtnHlp"))
                        {
                            AuthenticationScreen.HandlePanelScreenRequest(sender, e);
                        }
                    }
                    else if (e.Request.EventSource.ScreenID.Equals("IndexScreen") &&
                        e.Request.EventSource.ControlID.Equals("IndexBtnHlp"))
                    {
                        // Both screen and control must match; other controls on IndexScreen fall
                        // through to the save.
                        IndexDestinationCustomSettingScreen.HandlePanelScreenRequestHelp(sender, e);
                    }

                    // Saved even when no branch matched.
                    SessionManager.SaveSessionState(((ScanDevRequest)e.Request).SessionID);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is MessageException)) //for original exception
                {
                    KMUtil.LogMessage(GaltarixLogLevel.Error, ex.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));
                }

                // Every exception fails the response, including a MessageException that was not
                // logged.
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
