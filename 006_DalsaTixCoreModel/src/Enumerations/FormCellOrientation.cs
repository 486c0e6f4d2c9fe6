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
        Height,
        Left,
        Right,
        Width,
    }
}
