/*
 * Builds the main menu panel for a scan session. The initial panel request returns a category
 * screen with a help link button, and the category items request fills it with two entries: scan
 * history and destinations. A separate pair of handlers supplies the help message screen and its
 * text. Each handler casts the request to ScanDevRequest, looks up the session's SessionState by
 * its session ID, fills the response and sets Result to true. The constants are the screen and
 * control IDs that these responses carry.
 */
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using System.Collections.Generic;

namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{
    /// <summary>
    /// A list of helper methods for displaying the Category List screen.
    /// </summary>
    public class MainMenuCategoryScreen
    {
        /// <summary>
        /// ID of the main menu category screen; it is also used as the NextScreenID of that
        /// screen's help link button.
        /// </summary>
        public const string ScreenID = "MainMenuScreen";
        /// <summary>
        /// IDs of the two category entries added by HandleCategoryScreenItemsRequest; the
        /// destinations entry is labelled with the shortcuts resource string.
        /// </summary>
        public const string DestinationsCategoryID = "MainMenuDest";
        public const string ScanHistoryCategoryID = "MainMenuSH";
        /// <summary>
        /// The link button ID and the help MessageScreen ID are kept distinct from the menu's own
        /// ScreenID.
        /// </summary>
        public const string HelpButtonID = "MainBtnHlp";
        public const string HelpScreenID = "MainScrnHlp";

        /// <summary>
        /// Helper method to create the Category List and use the response object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void HandleInitialPanelScreenRequest(
            object sender, 
            InitialPanelScreenRequestEventArgs e)
        {
            // An explicit cast: if the request is not a ScanDevRequest, an InvalidCastException is
            // thrown before any response field is set.
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            #region Main menu screen

            #region Help Button Panel Screen

            // Uses ScreenID and a resource title; the link button is fully configured before the
            // screen is attached to the response.
            CategoryScreen screen = new CategoryScreen(MainMenuCategoryScreen.ScreenID, ResourceSet.KonicaMinoltaResources.MainMenuScreenTitle, true);
            screen.LinkButton.ID = MainMenuCategoryScreen.HelpButtonID;
            screen.LinkButton.Name = ResourceSet.KonicaMinoltaResources.HelpButtonLabel;
            screen.LinkButton.NextScreenID = MainMenuCategoryScreen.ScreenID;
            screen.ButtonSize = ButtonSize.Large;
            // Result is set only after PanelScreen is filled, so a success never goes out with an
            // empty screen.
            e.Response.PanelScreen = screen;

            #endregion
            e.Response.Result = true;
        }

        /// <summary>
        /// Category Screen Items request, Request for List information for the upper style category list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void HandleCategoryScreenItemsRequest(
            object sender,
            CategoryScreenItemsEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // Scan history is added before destinations, so it is first in CategoryControls; both
            // take their labels from the resource set.
            CategoryControl scanHistoryOption = new CategoryControl(MainMenuCategoryScreen.ScanHistoryCategoryID, ResourceSet.KonicaMinoltaResources.MainMenuScanHistoryButtonLabel);
            e.Response.CategoryControls.Add(scanHistoryOption);

            CategoryControl destinationOption = new CategoryControl(MainMenuCategoryScreen.DestinationsCategoryID, ResourceSet.KonicaMinoltaResources.MainMenuShortcutsButtonLabel);
            e.Response.CategoryControls.Add(destinationOption);

            // Always succeeds, because both entries are fixed and do not depend on session data.
            e.Response.Result = true;
        }

        /// <summary>
        /// Message Screen Items Request, Request for help screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void HandleMessageScreenItemsRequest(
            object sender, 
            MessageScreenItemsRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // The help body is a single resource string and does not vary by session.
            e.Response.Text = ResourceSet.KonicaMinoltaResources.MainMenuScreenHelpScreenContent;
            e.Response.Result = true;
        }

        /// <summary>
        /// Create the help screen based on the ID provided.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void HandlePanelScreenRequestHelp(
            object sender,
            PanelScreenRequestEventArgs e)
        {
            KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest scanDevRequest = (KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests.ScanDevRequest)e.Request;
            SessionState sessionDataItems = SessionManager.GetSessionState(scanDevRequest.SessionID);

            // The screen carries only its ID and title; the help text itself is returned by
            // HandleMessageScreenItemsRequest.
            MessageScreen screen = new MessageScreen(MainMenuCategoryScreen.HelpScreenID, ResourceSet.KonicaMinoltaResources.HelpScreenTitle);
            e.Response.PanelScreen = screen;

            e.Response.Result = true;
        }
        #endregion
    }
}
