// Stands in for the device maker's panel SDK (Konica Minolta OpenAPI SDK, SequenceScanLibrary), which no registry serves.
// Only the members the KM connector (058) calls. The real ScanServer listens for the device's OpenAPI requests and raises one
// event per request; this one checks its settings on start (no device talks to it here). It answers nothing by itself.
namespace KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests
{
    using System.Collections.Generic;
    using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;
    using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls;
    using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input;
    using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Screens;

    /// <summary>A request of the device, within a device session.</summary>
    public class ScanDevRequest
    {
        public string SessionID { get; set; }
        public PanelLanguage Language { get; set; }
    }

    /// <summary>A notification of the device, within a device session.</summary>
    public class ScanDevReport
    {
        public string SessionID { get; set; }
    }

    /// <summary>The application's answer to a device request.</summary>
    public class ScanDevResponse
    {
        public bool Result { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class SessionBeginRequest : ScanDevRequest
    {
        /// <summary>The application name the device was set up with ("tenant;application node").</summary>
        public string ApplicationName { get; set; }
        public string MfpNode { get; set; }
    }

    public class ApplicationAuthenticateRequest : ScanDevRequest
    {
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string LoginID { get; set; }
        public string MfpNode { get; set; }
    }

    /// <summary>The values the user entered on the authentication screen.</summary>
    public class AuthenticationScreenValues
    {
        private readonly InputControlValueCollection _values = new InputControlValueCollection();

        public InputControlValueCollection InputControlValues { get { return _values; } }
    }

    public class ApplicationAuthenticateWithScreenRequest : ScanDevRequest
    {
        private readonly AuthenticationScreenValues _screen = new AuthenticationScreenValues();

        public AuthenticationScreenValues AuthenticationScreen { get { return _screen; } }
        public string MfpNode { get; set; }
    }

    /// <summary>A request for the items of one screen.</summary>
    public class ScreenItemsRequest : ScanDevRequest
    {
        public string ScreenID { get; set; }
    }

    public class InitialPanelScreenRequest : ScanDevRequest
    {
        public bool IsAfterAuthentication { get; set; }
    }

    /// <summary>The screen and control the user pressed.</summary>
    public class PanelEventSource
    {
        public string ScreenID { get; set; }
        public string ControlID { get; set; }
    }

    public class PanelScreenRequest : ScanDevRequest
    {
        private readonly PanelEventSource _eventSource = new PanelEventSource();

        public PanelEventSource EventSource { get { return _eventSource; } }
    }

    /// <summary>The values the user entered on a custom setting screen.</summary>
    public class CustomSettingValues
    {
        private readonly InputControlValueCollection _values = new InputControlValueCollection();

        public InputControlValueCollection InputControlValues { get { return _values; } }
    }

    public class CustomSettingValidateRequest : ScanDevRequest
    {
        private readonly CustomSettingValues _customSetting = new CustomSettingValues();

        public CustomSettingValues CustomSetting { get { return _customSetting; } }
    }

    public class InputControlValidateRequest : ScanDevRequest
    {
        private readonly InputControlValueCollection _values = new InputControlValueCollection();

        public string ControlID { get; set; }
        public InputControlValueCollection InputControlValues { get { return _values; } }
    }

    public class JobStatusReport : ScanDevReport
    {
        public string JobID { get; set; }
        public JobStatusType Status { get; set; }
    }

    public class ApplicationAuthenticateResponse : ScanDevResponse
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
    }

    public class PanelScreenResponse : ScanDevResponse
    {
        public PanelScreen PanelScreen { get; set; }
        /// <summary>Whether the device validates the screen (PanelScreenValidate) before leaving it.</summary>
        public bool Validate { get; set; }
    }

    public class ImageTransferSettingResponse : ScanDevResponse
    {
        public ImageTransferSetting ImageTransferSetting { get; set; }
    }

    public class CustomSettingScreenItemsResponse : ScanDevResponse
    {
        private readonly List<InputControl> _inputControls = new List<InputControl>();

        public List<InputControl> InputControls { get { return _inputControls; } }
    }

    public class AuthenticationScreenItemsResponse : CustomSettingScreenItemsResponse { }

    public class InputControlValidateResponse : CustomSettingScreenItemsResponse
    {
        /// <summary>The control the panel shows first (the one in error).</summary>
        public string DisplayControlID { get; set; }
    }

    public class CategoryScreenItemsResponse : ScanDevResponse
    {
        private readonly List<CategoryControl> _controls = new List<CategoryControl>();

        public List<CategoryControl> CategoryControls { get { return _controls; } }
    }

    public class JobTicketScreenItemsResponse : ScanDevResponse
    {
        private readonly List<JobTicket> _jobTickets = new List<JobTicket>();

        public List<JobTicket> JobTicketObjects { get { return _jobTickets; } }
        public int TotalLength { get; set; }
    }

    public class MessageScreenItemsResponse : ScanDevResponse
    {
        public string Text { get; set; }
    }
}

namespace KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade
{
    using System;
    using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;

    /// <summary>Arguments of an event raised for a device request.</summary>
    public abstract class ScanDevRequestEventArgs : EventArgs
    {
        /// <summary>MAC address of the device.</summary>
        public string MacAddress { get; set; }
        /// <summary>OpenAPI function version of the device.</summary>
        public int FunctionVersion { get; set; }
    }

    /// <summary>A request and the response the handler fills in.</summary>
    public abstract class ScanDevRequestEventArgs<TRequest, TResponse> : ScanDevRequestEventArgs
        where TResponse : ScanDevResponse, new()
    {
        private readonly TResponse _response = new TResponse();

        protected ScanDevRequestEventArgs(TRequest request)
        {
            Request = request;
        }

        public TRequest Request { get; private set; }
        public TResponse Response { get { return _response; } }

        public override string ToString()
        {
            return GetType().Name + ": " + Request;
        }
    }

    /// <summary>A notification of the device; no response.</summary>
    public abstract class ScanDevReportEventArgs<TReport> : EventArgs
    {
        protected ScanDevReportEventArgs(TReport report)
        {
            Report = report;
        }

        public TReport Report { get; private set; }

        public override string ToString()
        {
            return GetType().Name + ": " + Report;
        }
    }

    public class SessionBeginEventArgs : ScanDevRequestEventArgs<SessionBeginRequest, ScanDevResponse>
    {
        public SessionBeginEventArgs(SessionBeginRequest request) : base(request) { }
    }

    public class SessionEndEventArgs : ScanDevReportEventArgs<ScanDevReport>
    {
        public SessionEndEventArgs(ScanDevReport report) : base(report) { }
    }

    public class ApplicationAuthenticateEventArgs : ScanDevRequestEventArgs<ApplicationAuthenticateRequest, ApplicationAuthenticateResponse>
    {
        public ApplicationAuthenticateEventArgs(ApplicationAuthenticateRequest request) : base(request) { }
    }

    public class ApplicationAuthenticateWithScreenEventArgs : ScanDevRequestEventArgs<ApplicationAuthenticateWithScreenRequest, ApplicationAuthenticateResponse>
    {
        public ApplicationAuthenticateWithScreenEventArgs(ApplicationAuthenticateWithScreenRequest request) : base(request) { }
    }

    public class AuthenticationScreenItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, AuthenticationScreenItemsResponse>
    {
        public AuthenticationScreenItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class InitialPanelScreenRequestEventArgs : ScanDevRequestEventArgs<InitialPanelScreenRequest, PanelScreenResponse>
    {
        public InitialPanelScreenRequestEventArgs(InitialPanelScreenRequest request) : base(request) { }
    }

    public class PanelScreenRequestEventArgs : ScanDevRequestEventArgs<PanelScreenRequest, PanelScreenResponse>
    {
        public PanelScreenRequestEventArgs(PanelScreenRequest request) : base(request) { }
    }

    public class ImageTransferSettingRequestEventArgs : ScanDevRequestEventArgs<ScanDevRequest, ImageTransferSettingResponse>
    {
        public ImageTransferSettingRequestEventArgs(ScanDevRequest request) : base(request) { }
    }

    public class JobStatusNotifyEventArgs : ScanDevReportEventArgs<JobStatusReport>
    {
        public JobStatusNotifyEventArgs(JobStatusReport report) : base(report) { }
    }

    public class CustomSettingValidateEventArgs : ScanDevRequestEventArgs<CustomSettingValidateRequest, ScanDevResponse>
    {
        public CustomSettingValidateEventArgs(CustomSettingValidateRequest request) : base(request) { }
    }

    public class InputControlValidateEventArgs : ScanDevRequestEventArgs<InputControlValidateRequest, InputControlValidateResponse>
    {
        public InputControlValidateEventArgs(InputControlValidateRequest request) : base(request) { }
    }

    public class PanelScreenValidateEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, ScanDevResponse>
    {
        public PanelScreenValidateEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class CategoryScreenItemsEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, CategoryScreenItemsResponse>
    {
        public CategoryScreenItemsEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class JobTicketScreenItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, JobTicketScreenItemsResponse>
    {
        public JobTicketScreenItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class CustomSettingScreenItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, CustomSettingScreenItemsResponse>
    {
        public CustomSettingScreenItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class PanelDialogRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, ScanDevResponse>
    {
        public PanelDialogRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class PanelDialogItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, ScanDevResponse>
    {
        public PanelDialogItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class SelectionListItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, ScanDevResponse>
    {
        public SelectionListItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public class MessageScreenItemsRequestEventArgs : ScanDevRequestEventArgs<ScreenItemsRequest, MessageScreenItemsResponse>
    {
        public MessageScreenItemsRequestEventArgs(ScreenItemsRequest request) : base(request) { }
    }

    public delegate void SessionBeginEventHandler(object sender, SessionBeginEventArgs e);
    public delegate void SessionEndEventHandler(object sender, SessionEndEventArgs e);
    public delegate void ApplicationAuthenticateEventHandler(object sender, ApplicationAuthenticateEventArgs e);
    public delegate void ApplicationAuthenticateWithScreenEventHandler(object sender, ApplicationAuthenticateWithScreenEventArgs e);
    public delegate void AuthenticationScreenItemsRequestEventHandler(object sender, AuthenticationScreenItemsRequestEventArgs e);
    public delegate void InitialPanelScreenRequestEventHandler(object sender, InitialPanelScreenRequestEventArgs e);
    public delegate void PanelScreenRequestEventHandler(object sender, PanelScreenRequestEventArgs e);
    public delegate void ImageTransferSettingRequestEventHandler(object sender, ImageTransferSettingRequestEventArgs e);
    public delegate void JobStatusNotifyEventHandler(object sender, JobStatusNotifyEventArgs e);
    public delegate void CustomSettingValidateEventArgsEventHandler(object sender, CustomSettingValidateEventArgs e);
    public delegate void InputControlValidateEventHandler(object sender, InputControlValidateEventArgs e);
    public delegate void PanelScreenValidateEventHandler(object sender, PanelScreenValidateEventArgs e);
    public delegate void CategoryScreenItemsRequestEventHandler(object sender, CategoryScreenItemsEventArgs e);
    public delegate void JobTicketScreenItemsRequestEventHandler(object sender, JobTicketScreenItemsRequestEventArgs e);
    public delegate void CustomSettingScreenItemsRequestEventHandler(object sender, CustomSettingScreenItemsRequestEventArgs e);
    public delegate void PanelDialogRequestEventHandler(object sender, PanelDialogRequestEventArgs e);
    public delegate void PanelDialogItemsRequestEventHandler(object sender, PanelDialogItemsRequestEventArgs e);
    public delegate void SelectionListItemsRequestEventHandler(object sender, SelectionListItemsRequestEventArgs e);
    public delegate void MessageScreenItemsRequestEventHandler(object sender, MessageScreenItemsRequestEventArgs e);

    /// <summary>
    /// The OpenAPI "ScanTypeD" server the device talks to. Stand-in: StartService checks the port; no device talks to it here.
    /// </summary>
    public class ScanServer : IDisposable
    {
        public bool Ssl { get; set; }
        public int Port { get; set; }
        public string CertificateFilePath { get; set; }

        public event SessionBeginEventHandler SessionBegin;
        public event SessionEndEventHandler SessionEnd;
        public event ApplicationAuthenticateEventHandler ApplicationAuthenticate;
        public event ApplicationAuthenticateWithScreenEventHandler ApplicationAuthenticateWithScreen;
        public event AuthenticationScreenItemsRequestEventHandler AuthenticationScreenItemsRequest;
        public event InitialPanelScreenRequestEventHandler InitialPanelScreenRequest;
        public event PanelScreenRequestEventHandler PanelScreenRequest;
        public event ImageTransferSettingRequestEventHandler ImageTransferSettingRequest;
        public event JobStatusNotifyEventHandler JobStatusNotify;
        public event CustomSettingValidateEventArgsEventHandler CustomSettingValidate;
        public event InputControlValidateEventHandler InputControlValidate;
        public event PanelScreenValidateEventHandler PanelScreenValidate;
        public event CategoryScreenItemsRequestEventHandler CategoryScreenItemsRequest;
        public event JobTicketScreenItemsRequestEventHandler JobTicketScreenItemsRequest;
        public event CustomSettingScreenItemsRequestEventHandler CustomSettingScreenItemsRequest;
        public event PanelDialogRequestEventHandler PanelDialogRequest;
        public event PanelDialogItemsRequestEventHandler PanelDialogItemsRequest;
        public event SelectionListItemsRequestEventHandler SelectionListItemsRequest;
        public event MessageScreenItemsRequestEventHandler MessageScreenItemsRequest;

        public void LoadApplicationSettingInfos(string directory)
        {
            if (!System.IO.Directory.Exists(directory))
                throw new System.IO.DirectoryNotFoundException(directory);
        }

        public void StartService()
        {
            if (Port <= 0 || Port > 65535)
                throw new InvalidOperationException("The port " + Port + " is not valid.");
        }

        public void StopService()
        {
        }

        public void Dispose()
        {
        }
    }
}
