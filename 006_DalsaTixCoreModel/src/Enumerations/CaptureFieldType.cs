/*
 * Lists capture field types; Text through Number take 0 to 5, and the later members either carry
 * their own number or alias an earlier one, such as Bool and CheckBox at 1 or String and Character
 * at 0.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Capture field type.
    /// </summary>
    [DataContract]
    public enum CaptureFieldType
    {
        /// <summary>
        /// Text field.
        /// </summary>
        [EnumMember]
        Text = 0,

        /// <summary>
        /// Boolean field.
        /// </summary>
        [EnumMember]
        Boolean = 1,

        /// <summary>
        /// Choice field.
        /// </summary>
        [EnumMember]
        Choice = 2,

        /// <summary>
        /// Table field.
        /// </summary>
        [EnumMember]
        Table = 3,

        /// <summary>
        /// Date field.
        /// </summary>
        [EnumMember]
        Date = 4,

        /// <summary>
        /// Number field.
        /// </summary>
        [EnumMember]
        Number = 5,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Key = 6,
        /// <summary>
        /// AutoComplete is 8, and 7 is left unassigned, as are 9, 11, 12, 14, 15, 17, 26, 28, 33
        /// and 34, so casting one of those numbers yields a value no member names.
        /// </summary>
        [EnumMember]
        AutoComplete = 8,
        [EnumMember]
        Bool = Boolean,
        [EnumMember]
        BusUnitLink = 10,
        [EnumMember]
        CheckBox = Boolean,
        [EnumMember]
        ComboBox = Choice,
        [EnumMember]
        Currency = 13,
        /// <summary>
        /// DateTime and DateTimeWithCalendar both equal Date at 4, and Double and Numeric equal
        /// Number at 5, so code that switches on the value sees them as one case.
        /// </summary>
        [EnumMember]
        DateTime = Date,
        [EnumMember]
        DateTimeWithCalendar = Date,
        [EnumMember]
        Decimal = 16,
        [EnumMember]
        Double = Number,
        [EnumMember]
        Image = 18,
        [EnumMember]
        Integer = 19,
        [EnumMember]
        KeyValueList = 20,
        [EnumMember]
        LargeText = 21,
        [EnumMember]
        List = 22,
        [EnumMember]
        Lookup = 23,
        [EnumMember]
        Memo = 24,
        [EnumMember]
        Money = 25,
        [EnumMember]
        Numeric = Number,
        [EnumMember]
        Simple = 27,
        [EnumMember]
        String = Text,
        [EnumMember]
        TextArea = 29,
        [EnumMember]
        TextBlock = 30,
        [EnumMember]
        TextBox = 31,
        [EnumMember]
        YesNoText = 32,
        [EnumMember]
        CBB = Choice,
        [EnumMember]
        Character = Text,
        [EnumMember]
        Freeform = 35,
        [EnumMember]
        Password = 36,
    }
}
