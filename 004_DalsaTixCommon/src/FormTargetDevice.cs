namespace DalsaTix.Common
{
    /// <summary>
    /// FormTargetDevice
    /// </summary>
    public enum FormTargetDevice
    {
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop,
        /// <summary>
        /// Phone
        /// </summary>
        Phone,
        /// <summary>
        /// Tablet
        /// </summary>
        Tablet,
        All,
        Android,
        Both,
        Browser = Desktop,
        Default = 7,
        DotNet,
        Generic,
        HTML5,
        LargeScreen,
        MFP,
        MFPTabletApp,
        None,
        NotSpecified,
        Portrait,
        Regular,
        Server,
        Standard,
        TabletOrMFP,
        TabletOrScreenViewer,
        Touch,
        Unknown,
        Web,
        iOS,
        Scanner,
        Windows,
    }
}
