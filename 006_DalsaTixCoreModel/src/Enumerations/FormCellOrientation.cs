/*
 * Declares the form cell orientation enum: Horizontal is 0, Vertical is 1, and every later name is
 * an alias of one of those two values.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the cell orientation.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormCellOrientation
    {
        /// <summary>
        /// Horizontal.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Horizontal,
        /// <summary>
        /// Vertical.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Vertical,
        /// <summary>
        /// Height equals Vertical (1), while Left, Right and Width below all equal Horizontal (0).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Height = Vertical,
        [System.Runtime.Serialization.EnumMember]
        Left = Horizontal,
        [System.Runtime.Serialization.EnumMember]
        Right = Horizontal,
        [System.Runtime.Serialization.EnumMember]
        Width = Horizontal,
    }
}
