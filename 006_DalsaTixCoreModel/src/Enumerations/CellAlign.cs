using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the cell alignment
    /// </summary>
    [DataContract]
    public enum CellAlign
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Center
        /// </summary>
        [EnumMember]
        Center,
        /// <summary>
        /// Left
        /// </summary>
        [EnumMember]
        Left,
        /// <summary>
        /// Right
        /// </summary>
        [EnumMember]
        Right,
        [EnumMember]
        Auto,
        [EnumMember]
        RightOrBottom,
    }
}
