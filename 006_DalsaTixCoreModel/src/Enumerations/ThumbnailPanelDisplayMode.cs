/*
 * Thumbnail panel modes. None, Single and Multiple are 0 to 2 and carry Description text, most
 * other names are second names for those three, and three new values, 13 to 15, follow.
 */
using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThumbnailPanelDisplayMode
    {
        [EnumMember]
        [System.ComponentModel.Description("inherit")]
        None,
        [EnumMember]
        [System.ComponentModel.Description("Single")]
        Single,
        [EnumMember]
        [System.ComponentModel.Description("Multiple")]
        Multiple,
        /// <summary>
        /// Each alias here equals None (0) or Multiple (2). For example, DisplayBoth and DualPanel
        /// are 0 while DisplayImageOnly and SHOW are 2, so comparisons cannot separate them from
        /// their base member.
        /// </summary>
        [EnumMember] AdjustableDualPanel = Multiple,
        [EnumMember] BothSeparate = Multiple,
        [EnumMember] DEFAULT_VALUE = None,
        [EnumMember] Default = None,
        [EnumMember] DisplayBoth = None,
        [EnumMember] DisplayImageOnly = Multiple,
        [EnumMember] DocumentPanelOnly = Multiple,
        [EnumMember] DualPanel = None,
        [EnumMember] Inherit = None,
        [EnumMember] SHOW = Multiple,
        [EnumMember]
        AboveDefaultWhenVerticalDocPanel = 13,
        [EnumMember]
        AllPages = 14,
        [EnumMember]
        PanelView = 15,
        [EnumMember]
        SingleView = Single,
    }
}
