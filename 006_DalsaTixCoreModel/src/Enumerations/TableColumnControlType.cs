/*
 * Control types for a table column, numbered by position from Text at 0 to Textbox at 12, with
 * Edit sharing Textbox's 12.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TableColumnControlType
    {
        [EnumMember]
        Text,
        /// <summary>
        /// The Description gives the display text 'Drop-down' for DropDown (1); no other member
        /// here carries one.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Drop-down")]
        DropDown,
        [EnumMember]
        CheckBox,
        [EnumMember]
        Calendar,
        [EnumMember]
        Hyperlink,
        [EnumMember]
        Image,
        [EnumMember]
        CustomActionButton,
        [EnumMember]
        Boolean,
        [EnumMember]
        Label,
        [EnumMember]
        Link,
        [EnumMember]
        RadioButton,
        [EnumMember]
        String,
        [EnumMember]
        Textbox,

        /// <summary>
        /// Edit (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Edit = Textbox,
    }
}
