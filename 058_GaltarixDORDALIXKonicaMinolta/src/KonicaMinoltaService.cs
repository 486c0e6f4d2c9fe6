/*
 * Hosts the SDK ScanServer for the device panel. StartService creates a new server and wires it,
 * applies the SSL and port values from ScanTypeDServerSettings, then starts it. StopService stops
 * and disposes that same instance, so it expects StartService to have run first. Wiring sets SDK
 * trace logging to the application base directory, loads application setting infos from an
 * optional ScanTypeD folder, and sets the certificate path. It then subscribes static handlers to
 * the server's session, authentication, screen, validation and job events.
 */
using System;
using System.IO;
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using Galtarix.DORDALIX.KonicaMinolta.EventHandlers;
using Galtarix.DORDALIX.KonicaMinolta.Settings;

namespace Galtarix.DORDALIX.KonicaMinolta
{
    public class KonicaMinoltaService
    {
        /// <summary>
        /// Holds the server that StartService creates and StopService shuts down; each StartService
        /// call replaces it with a new instance.
        /// </summary>
        ScanServer _scanTypeDServer;

        public void StartService()
        {
            // Must come first: it creates the server that the following lines configure and
            // subscribes every handler before StartService.
            CreateScanTypeDServiceManager();
            _scanTypeDServer.Ssl = ScanTypeDServerSettings.Ssl;
            _scanTypeDServer.Port = ScanTypeDServerSettings.Port;
            _scanTypeDServer.StartService();
        }

        public void StopService()
        {
            // Stops the server before disposing it; a later StartService builds a fresh instance
            // rather than reusing this one.
            _scanTypeDServer.StopService();
            _scanTypeDServer.Dispose();
        }

        private void CreateScanTypeDServiceManager()
        {
            _scanTypeDServer = new ScanServer();

            // TraceLog setting
            SDKServicePointManager.Log.OutputDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Starts from All and clears KLOG_LEVEL_PARAMETER_T, so every level except that one is
            // logged.
            SDKServicePointManager.Log.LogLevel = (SDKLogLevel.All & ~SDKLogLevel.KLOG_LEVEL_PARAMETER_T);

            // BaseDirectory normally ends with a separator, so plain concatenation gives a
            // subfolder path; if the folder is absent, no setting infos are loaded and setup
            // continues.
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"ScanTypeD"))
            {
                _scanTypeDServer.LoadApplicationSettingInfos(AppDomain.CurrentDomain.BaseDirectory + @"ScanTypeD");
            }

            // The certificate is expected beside the executable; this line only records the path
            // and does not check that the file exists.
            _scanTypeDServer.CertificateFilePath = AppDomain.CurrentDomain.BaseDirectory + @"syoumei.p12";
            // Session begin and end, both kinds of authentication, and the authentication screen
            // items each go to a shared handler class.
            _scanTypeDServer.SessionBegin += new SessionBeginEventHandler(SessionHandler.OnSessionBegin);
            _scanTypeDServer.ApplicationAuthenticate += new ApplicationAuthenticateEventHandler(ApplicationAuthenticateHandler.OnApplicationAuthenticate);


            _scanTypeDServer.InitialPanelScreenRequest += new InitialPanelScreenRequestEventHandler(PanelScreenHandler.OnInitialPanelScreenRequest);
            _scanTypeDServer.PanelScreenRequest += new PanelScreenRequestEventHandler(PanelScreenHandler.OnPanelScreenRequest);
            _scanTypeDServer.ImageTransferSettingRequest += new ImageTransferSettingRequestEventHandler(ImageTransferSettingHandler.OnImageTransferSettingRequest);


            _scanTypeDServer.SessionEnd += new SessionEndEventHandler(SessionHandler.OnSessionEnd);
            _scanTypeDServer.JobStatusNotify += new JobStatusNotifyEventHandler(JobStatusNotifyHandler.OnJobStatusNotify);

            // Validation for custom settings, input controls and panel screens is routed to the
            // static methods of ValidationHandler.
            _scanTypeDServer.CustomSettingValidate += new CustomSettingValidateEventArgsEventHandler(ValidationHandler.OnCustomSettingValidate);
            _scanTypeDServer.InputControlValidate += new InputControlValidateEventHandler(ValidationHandler.OnInputControlValidate);
            _scanTypeDServer.PanelScreenValidate += new PanelScreenValidateEventHandler(ValidationHandler.OnPanelScreenValidate);


            // Each screen-items request type gets its own handler; the device calls these to fill
            // screens that were handed out earlier.
            _scanTypeDServer.CategoryScreenItemsRequest +=new CategoryScreenItemsRequestEventHandler(CategoryScreenItemsHandler.OnCategoryScreenItemsRequest);
            _scanTypeDServer.JobTicketScreenItemsRequest +=new JobTicketScreenItemsRequestEventHandler(JobTicketScreenItemsHandler.OnJobTicketScreenItemsRequest);
            _scanTypeDServer.AuthenticationScreenItemsRequest += new AuthenticationScreenItemsRequestEventHandler(ApplicationAuthenticateHandler.OnAuthenticationScreenItemsRequest);
            _scanTypeDServer.CustomSettingScreenItemsRequest +=new CustomSettingScreenItemsRequestEventHandler(CustomSettingScreenItemsHandler.OnCustomSettingScreenItemsRequest);
            _scanTypeDServer.PanelDialogRequest += new PanelDialogRequestEventHandler(PanelDialogHandler.OnPanelDialogRequest);
            _scanTypeDServer.SelectionListItemsRequest += new SelectionListItemsRequestEventHandler(SelectionListItemsHandler.OnSelectionListItemsRequest);
            _scanTypeDServer.MessageScreenItemsRequest +=new MessageScreenItemsRequestEventHandler(MessageScreenItemsHandler.OnMessageScreenItemsRequest);
            _scanTypeDServer.ApplicationAuthenticateWithScreen += new ApplicationAuthenticateWithScreenEventHandler(ApplicationAuthenticateHandler.OnApplicationAuthenticateWithScreen);

            _scanTypeDServer.PanelDialogItemsRequest += new PanelDialogItemsRequestEventHandler(PanelDialogHandler.OnPanelDialogItemsRequest);
        }
    }
}
