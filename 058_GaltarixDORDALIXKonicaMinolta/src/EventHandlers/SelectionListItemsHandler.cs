/*
 * Trace-logs selection list item requests with the session state for the request's session ID; no
 * tenant is set and the response is not touched.
 */
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
	public class SelectionListItemsHandler
	{
		public static void OnSelectionListItemsRequest(object sender, SelectionListItemsRequestEventArgs e)
		{
			KMUtil.LogMessage(GaltarixLogLevel.Trace, e.ToString(), SessionManager.GetSessionState(((ScanDevRequest)e.Request).SessionID));
		}
	}
}
