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
        Multiple
    }
}
