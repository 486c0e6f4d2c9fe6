/*
 * OCR speed and accuracy modes whose Description text matches the member names: Fast is 0, Normal
 * 1 and Accurate 2.
 */
using System.Runtime.Serialization;
using System.ComponentModel;


namespace DalsaTix.Core.Model.Enumerations
{
    public enum OCRMode
    {
        [EnumMember]
        [Description("Fast")]
        Fast,

        [EnumMember]
        [Description("Normal")]
        Normal,

        [EnumMember]
        [Description("Accurate")]
        Accurate
    }
}
