/*
 * Column styles for a table capture control. Text to Date take 0 to 4 by position, the rest have
 * explicit numbers up to 11, and the *Column members are second names for the first five.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TableCaptureControlColumnStyle
    {
        [EnumMember]
        Text,
        [EnumMember]
        Choice,
        [EnumMember]
        Boolean,
        [EnumMember]
        Number,
        [EnumMember]
        Date,
        [EnumMember] Button = 5,
        [EnumMember] Checkbox = 6,
        [EnumMember] Dropdown = 7,
        [EnumMember] Label = 8,
        [EnumMember] Textbox = 9,
        [EnumMember]
        ComboBox = 10,
        [EnumMember]
        Memo = 11,
        [EnumMember]
        TextColumn = Text,
        [EnumMember]
        DateColumn = Date,
        /// <summary>
        /// CheckBoxColumn equals Boolean (2), not Checkbox (6).
        /// </summary>
        [EnumMember]
        CheckBoxColumn = Boolean,
        [EnumMember]
        ChoiceColumn = Choice,
        [EnumMember]
        NumberColumn = Number,
    }
}
