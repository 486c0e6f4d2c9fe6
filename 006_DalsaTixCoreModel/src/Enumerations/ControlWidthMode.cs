using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for control width modes
    /// </summary>
    [DataContract]
    public enum ControlWidthMode
    {
        /// <summary>
        /// Control has a fix width
        /// </summary>
        [EnumMember]
        Fixed,
        /// <summary>
        /// Control can flow
        /// </summary>
        [EnumMember]
        Flow,
        /// <summary>
        /// Control autosizes
        /// </summary>
        [EnumMember]
        Auto
    }
}
