using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Defines Redirect target
    /// </summary>
    [DataContract]
    public enum RedirectEventTarget
    {
        /// <summary>
        /// Redirect the URL to default HTML window.
        /// </summary>
        [EnumMember]
        SameBrowser = 0,

        /// <summary>
        /// Redirect the URL to new popup window.
        /// </summary>
        [EnumMember]
        PopupWindow = 1,

        /// <summary>
        /// Redirect the URL to new HTML window.
        /// </summary>
        [EnumMember]
        NewWindow = 2,

        /// <summary>
        /// Redirect the URL to Same View
        /// </summary>
        [EnumMember]
        CurrentView = 3,
        [EnumMember] Browser = 4,
        [EnumMember] CurrentForm = CurrentView,
        [EnumMember] SameWindow = SameBrowser,
    }
}
