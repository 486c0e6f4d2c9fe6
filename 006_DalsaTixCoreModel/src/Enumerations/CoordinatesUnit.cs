using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Coordinates unit
    /// </summary>
    [DataContract]
    public enum CoordinatesUnit
    {
        /// <summary>
        /// Inch
        /// </summary>
        [EnumMember]
        Inch,
        /// <summary>
        /// Pixel
        /// </summary>
        [EnumMember]
        Pixel
    }
}
