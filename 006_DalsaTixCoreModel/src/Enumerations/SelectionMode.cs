namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides selection mode
    /// </summary>
    [DataContract]
    public enum SelectionMode
    {
        /// <summary>
        /// Value representing no selection at all
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Value representing only the currently active node
        /// </summary>
        [EnumMember]
        Active,

        /// <summary>
        /// Value representing only the currently selected nodes
        /// </summary>
        [EnumMember]
        Selected,

        /// <summary>
        /// Value representing all the nodes in the data object backbone
        /// </summary>
        [EnumMember]
        All,
        [EnumMember] LastSelection = 4,
        [EnumMember] SingleRow = 5,
        [EnumMember] Unspecified = 6,
    }
}
