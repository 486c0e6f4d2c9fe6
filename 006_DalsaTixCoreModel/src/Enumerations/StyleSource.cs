/*
 * Style origins as a data contract enumeration. Theme, Inline and Class take 0 to 2 by position,
 * and Agility's explicit 3 continues that run up to userdefined at 45 with no gaps or aliases.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum StyleSource
    {
        /// <summary>
        /// Theme is 0, so an unset field reads as Theme, not Default (14).
        /// </summary>
        [EnumMember]
        Theme,
        [EnumMember]
        Inline,
        [EnumMember]
        Class,
        [EnumMember] Agility = 3,
        [EnumMember] Application = 4,
        /// <summary>
        /// CSS (5) and Css (11), and likewise CSSClass (6) and CssClass (12), differ only in letter
        /// case yet are separate values, so a case-insensitive name match cannot choose between
        /// them.
        /// </summary>
        [EnumMember] CSS = 5,
        [EnumMember] CSSClass = 6,
        [EnumMember] Cascaded = 7,
        [EnumMember] Client = 8,
        [EnumMember] Component = 9,
        [EnumMember] Control = 10,
        [EnumMember] Css = 11,
        [EnumMember] CssClass = 12,
        [EnumMember] Custom = 13,
        [EnumMember] Default = 14,
        [EnumMember] Designer = 15,
        [EnumMember] Font = 16,
        [EnumMember] FontAttributes = 17,
        [EnumMember] FormDesigner = 18,
        [EnumMember] FormStyle = 19,
        [EnumMember] Library = 20,
        [EnumMember] Local = 21,
        [EnumMember] MasterStyle = 22,
        [EnumMember] Name = 23,
        [EnumMember] Primary = 24,
        [EnumMember] Properties = 25,
        [EnumMember] ReferencedClass = 26,
        [EnumMember] Resource = 27,
        [EnumMember] Secondary = 28,
        [EnumMember] Server = 29,
        [EnumMember] SitePlanner = 30,
        [EnumMember] Skin = 31,
        [EnumMember] Specific = 32,
        [EnumMember] Standard = 33,
        [EnumMember] Style = 34,
        [EnumMember] StyleGuide = 35,
        [EnumMember] Stylesheet = 36,
        [EnumMember] ThemeStyle = 37,
        [EnumMember] WidgetSpecific = 38,
        [EnumMember]
        Cell = 39,
        [EnumMember]
        CustomStyle = 40,
        [EnumMember]
        Form = 41,
        [EnumMember]
        FormCell = 42,
        [EnumMember]
        FromFormControl = 43,
        [EnumMember]
        User = 44,
        /// <summary>
        /// userdefined is lowercase and distinct from User (44).
        /// </summary>
        [EnumMember]
        userdefined = 45,
    }
}
