using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration of different Toolbar locations in the MAB Presentation Layer
    /// </summary>
    [DataContract]
    public enum ToolBarLocation
    {
        /// <summary>
        /// Top Toolbar
        /// </summary>
        [EnumMember]
        Top,

        /// <summary>
        /// Bottom Toolbar
        /// </summary>
        [EnumMember]
        Bottom,
    }
}
