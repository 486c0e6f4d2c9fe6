using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// View state mode for the webcontrols
    /// </summary>
    [DataContract]
    public enum ViewStateMode
    {
        /// <summary>
        /// Inherit from parent container
        /// </summary>
        [EnumMember]
        Inherit,

        /// <summary>
        /// Force it on.
        /// </summary>
        [EnumMember]
        Enabled,

        /// <summary>
        /// Force it off.
        /// </summary>
        [EnumMember]
        Disabled,
    }
}
