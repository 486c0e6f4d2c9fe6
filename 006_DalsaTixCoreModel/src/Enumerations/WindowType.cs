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
        SameWindow,
        [EnumMember] Forms = 3,
        [EnumMember] IFrame = 4,
        [EnumMember] New = 5,
        [EnumMember] NewTab = 6,
        [EnumMember] PopUp = 7,
        [EnumMember] Popup = 8,
        [EnumMember] Self = 9,
        [EnumMember] embedded = 10,
        [EnumMember] popup = 12,
        [EnumMember]
        ModalDialog100Percent = 13,
    }
}
