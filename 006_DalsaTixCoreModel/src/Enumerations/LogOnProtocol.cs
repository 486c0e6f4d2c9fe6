namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract]
    public enum LogOnProtocol
    {
        /// <summary>
        /// These values are numbered by position. Push is 0 and is therefore the default, while
        /// NotSet is 6.
        /// </summary>
        [EnumMember]
        [Description("Push")]
        Push,
        [EnumMember]
        [Description("Pull")]
        Pull,
        [EnumMember]
        [Description("PushPull")]
        PushPull,
        [EnumMember]
        [Description("Admin")]
        Admin,
        [EnumMember]
        [Description("Mis")]
        Mis,
        [EnumMember]
        [Description("Ide")]
        Ide,
        [EnumMember]
        [Description("NotSet")]
        NotSet,
        /// <summary>
        /// Internet is 7. The members after it continue up to Device at 10.
        /// </summary>
        [EnumMember]
        [Description("Internet")]
        Internet,
        [EnumMember]
        [Description("TransformationIde")]
        TransformationIde,
        [EnumMember]
        [Description("LimitedUser")]
        LimitedUser,
        [EnumMember]
        [Description("Device")]
        Device,
        // Members the repositories (017, 037, 054) name.
        Basic,
        JWT,
        KCD,
        Kerberos,
        LWA,
        NTLM,
        OAuth,
        OpenId,
        Token,
        [EnumMember]
        Default,
        [EnumMember]
        FormsManagerPortal,
        [EnumMember]
        IntegrationProcessEngine,
        [EnumMember]
        OAuth2,
        [EnumMember]
        PIV,
        [EnumMember]
        Refresh,
        [EnumMember]
        VirtualAgility,
        [EnumMember]
        WAUTH,
        [EnumMember]
        WindowsTaskForMulti,
        [EnumMember]
        WorkServices,
        [EnumMember]
        WorkflowServices,
        [EnumMember]
        Http,
        [EnumMember]
        Internal,
        [EnumMember]
        LocalObject,
        [EnumMember]
        Web,
        [EnumMember]
        All,
        [EnumMember]
        [Description("SDK")]
        SDK,
        // Members 007's OCRService, ProcessService and IntegrationConfigurationService name.
        [EnumMember]
        UserCredentials,
        [EnumMember]
        System,
        [EnumMember]
        MobileApp,
        [EnumMember]
        Silent,
        [EnumMember]
        Guest,
        [EnumMember]
        Sharepoint,
        [EnumMember]
        Native,
        [EnumMember]
        Forms,
        [EnumMember]
        CEWA,
        // Members 007's JobService, CategoryService, QueryService and the services beside them name.
        [EnumMember]
        Anonymous,
        [EnumMember]
        BridgeUser,
        [EnumMember]
        CMIS,
        [EnumMember]
        CSF,
        [EnumMember]
        Capture,
        [EnumMember]
        Card,
        [EnumMember]
        ClientServices,
        [EnumMember]
        Command,
        [EnumMember]
        Designer,
        [EnumMember]
        Form,
        [EnumMember]
        InProcess,
        [EnumMember]
        InactiveBridge,
        [EnumMember]
        KapSidConfig,
        [EnumMember]
        KapSidConsole,
        [EnumMember]
        KerberosToken,
        [EnumMember]
        LiveCapture,
        [EnumMember]
        Ntlm,
        [EnumMember]
        SmartLogin,
        [EnumMember]
        Sso,
        [EnumMember]
        Windows,
        [EnumMember]
        WorkFlowSite,
    }
}
