/*
 * Supplies no-op handlers with the same names and signatures as the SDK events, so they can be
 * wired in wherever an event needs an answer but no work. Every method except OnSessionEnd and
 * OnJobStatusNotify only sets Response.Result to true. None of them sets a tenant, reads or saves
 * session state, or clears the static context that the other handlers clean up.
 */
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;

namespace Galtarix.DORDALIX.KonicaMinolta.EventHandlers
{
	public class EmptyEventHandlers
	{
		/// <summary>
		/// This accepts the session without doing any setup, so later handlers that look up session
		/// state must not depend on anything this method would have stored.
		/// </summary>
		public static void OnSessionBegin(object sender, SessionBeginEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnApplicationAuthenticate(object sender, ApplicationAuthenticateEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnInitialPanelScreenRequest(object sender, InitialPanelScreenRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnPanelScreenRequest(object sender, PanelScreenRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnImageTransferSettingRequest(object sender, ImageTransferSettingRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		/// <summary>
		/// The body is empty, so nothing is done when a session ends.
		/// </summary>
		public static void OnSessionEnd(object sender, SessionEndEventArgs e)
		{
		}

		/// <summary>
		/// Job status notifications are ignored. There is no response to set here.
		/// </summary>
		public static void OnJobStatusNotify(object sender, JobStatusNotifyEventArgs e)
		{
		}

		public static void OnInputControlValidate(object sender, InputControlValidateEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnCustomSettingValidate(object sender, CustomSettingValidateEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnPanelScreenValidate(object sender, PanelScreenValidateEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnCategoryScreenItemsRequest(object sender, CategoryScreenItemsEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnJobTicketScreenItemsRequest(object sender, JobTicketScreenItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnAuthenticationScreenItemsRequest(object sender, AuthenticationScreenItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnCustomSettingScreenItemsRequest(object sender, CustomSettingScreenItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnPanelDialogRequest(object sender, PanelDialogRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnSelectionListItemsRequest(object sender, SelectionListItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnMessageScreenItemsRequest(object sender, MessageScreenItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnApplicationAuthenticateWithScreen(object sender, ApplicationAuthenticateWithScreenEventArgs e)
		{
			e.Response.Result = true;
		}

		public static void OnPanelDialogItemsRequest(object sender, PanelDialogItemsRequestEventArgs e)
		{
			e.Response.Result = true;
		}
	}
}
