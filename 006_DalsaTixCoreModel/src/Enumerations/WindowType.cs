using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for determining if form should be opened in popup window or same window
    /// </summary>
    [DataContract]
    public enum WindowType
    {
        /// <summary>
        /// New Window
        /// </summary>
        [EnumMember]
        NewWindow,

        /// <summary>
        /// Popup Window
        /// </summary>
        [EnumMember]
        PopupWindow,

        /// <summary>
        /// Same Window
        /// </summary>
        [EnumMember]
        SameWindow
    }
}
