/*
 * Presents a session's scan history as a category list. The panel request returns a category
 * screen with a help link button. The items request turns the JobHistoryLogs stored in the
 * session's SessionState into one entry per log, and fails with a message when the logs report an
 * error or are empty. The help handlers return a message screen and its resource text. Each
 * entry's control ID is the log's ID as a string, and ScanHistoryDetailScreen later uses the
 * pressed control's ID to find the log again.
 */
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;

namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{
    public class ScanHistoryCategoryScreen
    {
        /// <summary>
        /// Screen and help IDs for this screen, separate from the main menu's IDs so that requests
        /// for each screen can be told apart.
        /// </summary>
        public const string ScreenID = "SHCatScrn";
        public const string HelpButtonID = "SHCatHlpBtn";
        public const string HelpScreenID = "SHCatScrnHlp";
        public const string ScanHistoryCategoryControlPrefix = "ScanHist";

        public static void HandlePanelScreenRequest(
            object sender,
            PanelScreenRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // Built the same way as the main menu screen: a resource title, a help link button
            // whose NextScreenID is this screen's own ID, and large buttons.
            CategoryScreen screen = new CategoryScreen(ScanHistoryCategoryScreen.ScreenID, ResourceSet.KonicaMinoltaResources.ScanHistoryCategoryScreenTitle, true);
            screen.LinkButton.ID = ScanHistoryCategoryScreen.HelpButtonID;
            screen.LinkButton.Name = ResourceSet.KonicaMinoltaResources.HelpButtonLabel;
            screen.LinkButton.NextScreenID = ScanHistoryCategoryScreen.ScreenID;
            screen.ButtonSize = ButtonSize.Large;
            e.Response.PanelScreen = screen;

            e.Response.Result = true;
        }

        public static void HandleCategoryScreenItemsRequest(
            object sender,
            CategoryScreenItemsEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // The logs are read from the session rather than fetched here, so they must already be
            // stored in SessionState when the items are requested.
            GetJobHistoryLogsResponse scanHistory = sessionDataItems.JobHistoryLogs;
            // A nonzero ErrorCode makes the whole request fail with the log response's own
            // message, and no entries are added.
            if (scanHistory.ErrorCode != 0)
            {
                e.Response.Result = false;
                e.Response.ErrorMessage = scanHistory.ErrorMessage;
                return;
            }

            // An empty log list is also reported as a failure, with a resource message, instead of
            // returning an empty category list.
            if (scanHistory.Logs.Count == 0)
            {
                e.Response.Result = false;
                e.Response.ErrorMessage = ResourceSet.KonicaMinoltaResources.ErrorMsgNoScanHistoryRecords;
                return;
            }

            // One entry per log, in list order; for example, logs with IDs 7 and 12 give controls
            // "7" and "12", each named by its LogItemLabel.
            foreach (JobHistoryLogItem jobHistory in scanHistory.Logs)
            {
                // The control ID must match what SessionState.GetLogItem expects, because the
                // detail screen passes the pressed control's ID straight to it.
                CategoryControl scanHistoryOption = new CategoryControl(jobHistory.ID.ToString(), jobHistory.LogItemLabel);
                e.Response.CategoryControls.Add(scanHistoryOption);
            }

            e.Response.Result = true;
        }

        public static void HandleMessageScreenItemsRequest(
            object sender, 
            MessageScreenItemsRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // The help text comes from a fixed resource, not from the history data.
            e.Response.Text = ResourceSet.KonicaMinoltaResources.ScanHistoryCategoryScreenHelpScreenContent;
            e.Response.Result = true;
        }

        public static void HandlePanelScreenRequestHelp(
            object sender,
            PanelScreenRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // Only the ID and title are set here; HandleMessageScreenItemsRequest supplies the
            // body text.
            MessageScreen screen = new MessageScreen(ScanHistoryCategoryScreen.HelpScreenID, ResourceSet.KonicaMinoltaResources.HelpScreenTitle);
            e.Response.PanelScreen = screen;

            e.Response.Result = true;
        }
    }
}
