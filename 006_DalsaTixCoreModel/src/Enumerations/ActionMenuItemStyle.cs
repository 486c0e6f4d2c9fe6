namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies style for items on action menus.
    /// </summary>
    [DataContract]
    public enum ActionMenuItemStyle
    {
        /// <summary>
        /// Normal style
        /// </summary>
        [EnumMember]
        Normal,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Back,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Forward,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Round,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Action,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Decline,
        /// <summary>
        /// A <see cref="ActionMenuItemStyle"/>
        /// </summary>
        [EnumMember]
        Confirm,
    }
}
