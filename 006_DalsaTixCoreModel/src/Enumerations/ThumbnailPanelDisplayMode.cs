using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Implicit values with None as 0; its Description "inherit" is the label used in place of the
    /// member name.
    /// </summary>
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
        [EnumMember] AdjustableDualPanel = 3,
        [EnumMember] BothSeparate = 4,
        [EnumMember] DEFAULT_VALUE = 5,
        [EnumMember] Default = 6,
        [EnumMember] DisplayBoth = 7,
        [EnumMember] DisplayImageOnly = 8,
        [EnumMember] DocumentPanelOnly = 9,
        [EnumMember] DualPanel = 10,
        [EnumMember] Inherit = 11,
        [EnumMember] SHOW = 12,
        [EnumMember]
        AboveDefaultWhenVerticalDocPanel = 13,
        [EnumMember]
        AllPages = 14,
        [EnumMember]
        PanelView = 15,
        [EnumMember]
        SingleView = 16,
    }
}
