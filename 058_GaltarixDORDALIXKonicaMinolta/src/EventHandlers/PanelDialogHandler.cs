/*
 * Trace-logs panel dialog requests and dialog item requests, each with the session state for the
 * request's session ID; neither method sets a tenant or touches the response.
 */
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
	public class PanelDialogHandler
	{
		/// <summary>
		/// Logs the event arguments' text at Trace level only; nothing is routed to a screen.
		/// </summary>
		public static void OnPanelDialogRequest(object sender, PanelDialogRequestEventArgs e)
		{
			KMUtil.LogMessage(GaltarixLogLevel.Trace, e.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));
		}

		public static void OnPanelDialogItemsRequest(object sender, PanelDialogItemsRequestEventArgs e)
		{
			KMUtil.LogMessage(GaltarixLogLevel.Trace, e.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));
		}
	}
}
