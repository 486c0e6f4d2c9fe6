/*
 * Shows the details of one scan history entry. The panel request maps the pressed control's ID to
 * a log item through SessionState.GetLogItem, stores the item as SelectedJobHistoryLogItem, and
 * returns a message screen built with its detail. The message items request then reads the stored
 * item back to fill the text. In a session, the panel request must therefore run before the
 * message items request.
 */
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;

namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{
    public class ScanHistoryDetailScreen
    {
        public const string ScreenID = "SHDetail";

        public static void HandlePanelScreenRequest(
            object sender,
            PanelScreenRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // EventSource.ControlID is the ID of the control that raised the request; for a
            // history entry, that is the log ID string set by ScanHistoryCategoryScreen.
            Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem selectedLogItem = sessionDataItems.GetLogItem(e.Request.EventSource.ControlID);
            // Saved in the session so that the later message items request uses the same item
            // without looking it up again.
            sessionDataItems.SelectedJobHistoryLogItem = selectedLogItem;

            // The log's detail text is passed where the other screens pass a resource title.
            MessageScreen screen = new MessageScreen(ScanHistoryDetailScreen.ScreenID, selectedLogItem.LogItemDetail);
            e.Response.PanelScreen = screen;

            e.Response.Result = true;
        }

        public static void HandleMessageScreenItemsRequest(
            object sender,
            MessageScreenItemsRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // Depends on HandlePanelScreenRequest having stored the selection earlier in this
            // session.
            e.Response.Text = sessionDataItems.SelectedJobHistoryLogItem.LogItemDetail;
            e.Response.Result = true;
        }
    }
}
