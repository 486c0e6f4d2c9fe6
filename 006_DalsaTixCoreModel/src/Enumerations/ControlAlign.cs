using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the control alignment
    /// </summary>
    [DataContract]
    public enum ControlAlign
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
        /// <summary>
        /// Stretch
        /// </summary>
        [EnumMember]
        Stretch,
    }
}
