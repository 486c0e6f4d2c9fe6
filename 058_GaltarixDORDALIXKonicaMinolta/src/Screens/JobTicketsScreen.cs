using System.Collections.Generic;
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.ScanSettings;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using ScanSetting = KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.ScanSettings.ScanSetting;
using DordalixScanSetting = Galtarix.DORDALIX.MFP.Server.Common.DataModel.ScanSetting;

namespace Galtarix.DORDALIX.KonicaMinolta.Screens
{

    /// <summary>
    ///     This screen will provide a list of available job tickets to select.
    /// </summary>
    public class JobTicketsScreen
    {
        #region Public constants

        #region Screen IDs

        /// <summary>
        ///     Screen ID for Job Ticket list screen.
        /// </summary>
        public const string ScreenID = "JobTicketScr";

        /// <summary>
        ///     Help button ID.
        /// </summary>
        public const string HelpButtonID = "DestsBtnHlp";

        /// <summary>
        ///     Help screen ID
        /// </summary>
        public const string HelpScreenID = "DestsScrnHlp";

        #endregion

        #endregion

        /// <summary>
        ///     Handles the PanelScreenRequest event. This event is called before screen displayed.
        /// </summary>
        /// <param name="sender">
        ///     Object that raises this event.
        /// </param>
        /// <param name="e">
        ///     Event arguments.
        /// </param>
        public static void HandlePanelScreenRequest(object sender, PanelScreenRequestEventArgs e)
        {
            // The panel screen is built the same way for every session.
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);

            //create screen
            var jobTicketSrcn = new JobTicketScreen(ScreenID,
                KonicaMinoltaResources.JobTicketsScreenTitle, true);

            //add help button
            jobTicketSrcn.LinkButton.ID = HelpButtonID;
            // The help link reuses the shared help label and points back to this screen's ID.
            jobTicketSrcn.LinkButton.Name = KonicaMinoltaResources.HelpButtonLabel;
            jobTicketSrcn.LinkButton.NextScreenID = ScreenID;
            // Medium buttons apply to every job ticket on this screen.
            jobTicketSrcn.ButtonSize = ButtonSize.Medium;

            //set to the response
            e.Response.PanelScreen = jobTicketSrcn;

            //return SendScreen event.
            e.Response.Result = true;
        }

        ///<summary>
        ///Handles the HandleJobTicketScreenItemsRequest event. This event is called when setting a job ticket button for the device.
        ///</summary>
        /// <param name="sender">
        ///     Object that raises the event.
        /// </param>
        /// <param name="e">
        ///     Event arguments.
        /// </param> 
        public static void HandleJobTicketScreenItemsRequest(object sender, JobTicketScreenItemsRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);

            IList<ClientButtonWrapper> buttonsList = sessionState.Buttons;
            sessionState.RetrieveDeviceConfiguration();

            // An empty profile ends the request with an error message rather than showing an empty
            // list.
            if (buttonsList.Count == 0)
            {
                e.Response.Result = false;
                e.Response.ErrorMessage = KonicaMinoltaResources.ErrorMsgEmptyProfile;
                return;
            }
            // Prepares the scan settings and adds each Job Ticket button to the device.
            foreach (ClientButtonWrapper button in buttonsList)
            {
                string buttonName = button.Label;
                // Labels longer than 32 characters are cut to the first 32, so a 40-character
                // label keeps characters 0 to 31.
                if (buttonName.Length > 32)
                {
                    buttonName = buttonName.Substring(0, 32);
                }
                // The same control ID is used for the ticket, its custom setting button and the
                // next screen, so selecting the button leads to the screen registered under that
                // ID.
                var jobTicket = new JobTicket(sessionState.GetControlIDForButton(button), buttonName);
                jobTicket.CustomSetting = new CustomSettingButton(sessionState.GetControlIDForButton(button), buttonName);
                jobTicket.CustomSetting.Enabled = true;
                jobTicket.CustomSetting.NextScreenID = sessionState.GetControlIDForButton(button);
                jobTicket.CustomSetting.LinkCustomSettingScreen = true;
                // The device is treated as color only when the session parameter value starts with
                // "GaltarixC"; any other value gives the monochrome mapping below.
                bool isColorDevice = sessionState.GetSessionParameter("SessionParameterKonicaMinoltaApplicationNode").StartsWith("GaltarixC");
                try
                {
                    // A button whose settings fail to convert is still added, keeping the device's
                    // default scan settings instead of failing the whole list.
                    ScanSetting scanSetting = CreateKmScanSetting(button.ButtonScanSetting, isColorDevice);
                    jobTicket.ScanSetting = scanSetting;
                }
                catch (System.Exception)
                {
                }
                e.Response.JobTicketObjects.Add(jobTicket);
            }
            // The total equals the number of buttons sent, because every button is added whether
            // or not its scan settings converted.
            e.Response.TotalLength = buttonsList.Count;
            e.Response.Result = true;
        }

        ///<summary>
        ///Handles the HandleMessageScreenItemsRequest event. This event is called when setting a help content about the help button.
        ///</summary>
        /// <param name="sender">
        ///     Object that raises the event.
        /// </param>
        /// <param name="e">
        ///     Event arguments.
        /// </param>
        public static void HandleMessageScreenItemsRequest(object sender, MessageScreenItemsRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);
            // The help text is the same fixed resource for every session.
            e.Response.Text = KonicaMinoltaResources.JobTicketsScreenHelpScreenContent;
            e.Response.Result = true;
            
        }

        /// <summary>
        ///     Handles the PanelScreenRequest event for help screen. This event is called before screen displayed.
        /// </summary>
        /// <param name="sender">
        ///     Object that raises this event
        /// </param>
        /// <param name="e">
        ///     Event arguments
        /// </param>
        public static void HandlePanelScreenRequestHelp(object sender, PanelScreenRequestEventArgs e)
        {
            SessionState sessionState = SessionManager.GetSessionState(e.Request.SessionID);
            // The help screen uses its own ID so it can be requested separately from the list
            // screen.
            var helpScreen = new MessageScreen(HelpScreenID,
                KonicaMinoltaResources.HelpScreenTitle);

            //set to the response
            e.Response.PanelScreen = helpScreen;

            //return PanelScreenRequest event.
            e.Response.Result = true;
        }

        /// <summary>
        /// This method changes the DORDALIX Scan setting to the KM Scan setting
        /// </summary>
        /// <param name="dordalixSetting">
        ///     Galtarix Scan settings.
        /// </param>
        /// <param name="isColorDevice">
        ///     Color device true/false.
        /// </param>
        /// <returns>
        ///     KM Scan settings.
        /// </returns>
        private static ScanSetting CreateKmScanSetting(DORDALIX.MFP.Server.Common.DataModel.ScanSetting dordalixSetting, bool isColorDevice)
        {
            var kmSetting = new ScanSetting();
            // Initializes the color and file type settings. The Color settings are
            // dependent upon the Color device type. Note: CompactPDF and PDF are not selectable.

            kmSetting.Color.AllowEdit = false;
            kmSetting.FileType.AllowEdit = false;

            // Only a color device honours the server's color choice; otherwise every button scans
            // black with CompactPdf.
            if (isColorDevice)
            {
                switch (dordalixSetting.Color)
                {
                    case DordalixScanSetting.ColorType.FullColor:
                        kmSetting.Color.Default = ScanColorType.FullColor;
                        kmSetting.FileType.Default = ScanFileType.Tiff;
                        break;
                    case DordalixScanSetting.ColorType.Grayscale:
                        kmSetting.Color.Default = ScanColorType.GrayScale;
                        kmSetting.FileType.Default = ScanFileType.Tiff;
                        break;
                    case DordalixScanSetting.ColorType.Monochrome:
                        kmSetting.Color.Default = ScanColorType.Black;
                        kmSetting.FileType.Default = ScanFileType.CompactPdf;
                        break;
                    // Auto color starts as black with CompactPdf but lets the user pick full color
                    // or gray scale, with the PDF file types blocked.
                    case DordalixScanSetting.ColorType.AutoColor:
                        kmSetting.Color.Default = ScanColorType.Black;
                        kmSetting.FileType.Default = ScanFileType.CompactPdf;

                        kmSetting.Color.AllowEdit = true;
                        kmSetting.Color.Selectable.FullColor = true;
                        kmSetting.Color.Selectable.GrayScale = true;
                        kmSetting.FileType.AllowEdit = true;
                        kmSetting.FileType.Selectable.CompactPdf = false;
                        kmSetting.FileType.Selectable.Pdf = false;
                        break;
                    // An unrecognised color value falls back to the same black and CompactPdf pair
                    // as monochrome.
                    default:
                        kmSetting.Color.Default = ScanColorType.Black;
                        kmSetting.FileType.Default = ScanFileType.CompactPdf;
                        break;
                }
            }
            else
            {
                kmSetting.Color.Default = ScanColorType.Black;
                kmSetting.FileType.Default = ScanFileType.CompactPdf;
            }

            kmSetting.Color.Visible = true;
            // This runs after the color switch, so it can only widen what is editable, never take
            // back the choices opened for auto color.
            if (dordalixSetting.ColorModeUserChangeable)
            {
                kmSetting.Color.AllowEdit = true;
                kmSetting.FileType.AllowEdit = true;
                kmSetting.Color.Selectable.Black = true;
                kmSetting.FileType.Selectable.Tiff = true;
                // CompactPdf and Pdf stay unselectable even when the user may change color mode,
                // although black defaults to CompactPdf.
                kmSetting.FileType.Selectable.CompactPdf = false;
                kmSetting.FileType.Selectable.Pdf = false;

                // Full color, gray scale and Jpeg are offered only on a color device.
                if (isColorDevice)
                {
                    kmSetting.Color.Selectable.FullColor = true;
                    kmSetting.Color.Selectable.GrayScale = true;
                    kmSetting.FileType.Selectable.Jpeg = true;
                }
            }

            kmSetting.FileType.Visible = true;

            // Initializes the resolution settings: Dpi200x100, Dpi200x200, Dpi300x300, Dpi400x400, Dpi600x600
            kmSetting.Resolution.AllowEdit = false;
            switch (dordalixSetting.Resolution)
            {
                // The device has no 100 or 150 dpi setting, so both map to the lowest available,
                // 200x100.
                case DordalixScanSetting.ResolutionSetting.Res100Dpi:
                case DordalixScanSetting.ResolutionSetting.Res150Dpi:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi200x100;
                    break;
                // 240 dpi rounds down to 200x200, the nearest device resolution not above it.
                case DordalixScanSetting.ResolutionSetting.Res200Dpi:
                case DordalixScanSetting.ResolutionSetting.Res240Dpi:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi200x200;
                    break;
                case DordalixScanSetting.ResolutionSetting.Res300Dpi:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi300x300;
                    break;
                case DordalixScanSetting.ResolutionSetting.Res400Dpi:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi400x400;
                    break;
                case DordalixScanSetting.ResolutionSetting.Res600Dpi:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi600x600;
                    break;
                // As-scanned has no fixed device value, so 200x100 is only a starting point that
                // the user may change.
                case DordalixScanSetting.ResolutionSetting.AsScanned:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi200x100;
                    // Allow editing to show user the correct resolution value based on what device was used to scan
                    kmSetting.Resolution.AllowEdit = true;
                    break;
                // Any other resolution value falls back to 200x100 and stays locked unless the
                // server marks resolution as changeable.
                default:
                    kmSetting.Resolution.Default = ScanResolutionType.Dpi200x100;
                    break;
            }

            kmSetting.Resolution.Visible = true;
            // When resolution is changeable, all five device resolutions are offered regardless of
            // the default.
            if (dordalixSetting.ResolutionUserChangeable)
            {
                kmSetting.Resolution.AllowEdit = true;
                kmSetting.Resolution.Selectable.Dpi200x100 = true;
                kmSetting.Resolution.Selectable.Dpi200x200 = true;
                kmSetting.Resolution.Selectable.Dpi300x300 = true;
                kmSetting.Resolution.Selectable.Dpi400x400 = true;
                kmSetting.Resolution.Selectable.Dpi600x600 = true;
            }

            // Initializes the duplex settings
            switch (dordalixSetting.Side)
            {
                case DordalixScanSetting.SideType.ShortEdgeDuplex:
                    kmSetting.Duplex.Default = ScanDuplexType.TwosidedOriginal;
                    break;
                case DordalixScanSetting.SideType.LongEdgeDuplex:
                    kmSetting.Duplex.Default = ScanDuplexType.TwosidedOriginal;
                    break;
                // Simplex and any unrecognised side value scan the front side only.
                case DordalixScanSetting.SideType.Simplex:
                default:
                    kmSetting.Duplex.Default = ScanDuplexType.FrontSideOnly;
                    break;
            }
            // The setting is enabled only after every group has its default, visibility and edit
            // rules.
            kmSetting.Enabled = true;

            return kmSetting;
        }
    }
}
