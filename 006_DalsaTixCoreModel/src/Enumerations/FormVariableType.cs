/*
 * Declares the data types a form variable can have. Each type has an explicit number from 0 to 16,
 * so reordering the members leaves their values unchanged. No two members share a value, so every
 * name round-trips to itself.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents a supported Form variable's data type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormVariableType
    {
        /// <summary>
        /// Array.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Array = 0,
        /// <summary>
        /// Boolean.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Boolean = 1,
        /// <summary>
        /// Date.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Date = 2,
        /// <summary>
        /// Decimal.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Decimal = 3,
        /// <summary>
        /// Numeric.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Numeric = 4,
        /// <summary>
        /// String.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        String = 5,
        /// <summary>
        /// Data object.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DataObject = 6,
        /// <summary>
        /// Table (7) comes directly after DataObject; the members below go on from 8 without gaps
        /// up to 16.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Table = 7,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        DataModel = 8,
        [System.Runtime.Serialization.EnumMember]
        CEDataModel = 9,
        [System.Runtime.Serialization.EnumMember]
        Context = 10,
        [System.Runtime.Serialization.EnumMember]
        DataField = 11,
        [System.Runtime.Serialization.EnumMember]
        GlobalDataModel = 12,
        /// <summary>
        /// Integer (13) is separate from Numeric (4) and Decimal (3), so a Numeric variable does
        /// not compare equal to Integer.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Integer = 13,
        [System.Runtime.Serialization.EnumMember]
        Qualification = 14,
        /// <summary>
        /// Text (15) is distinct from String (5).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Text = 15,
        /// <summary>
        /// Number (16) is distinct from Numeric (4); unlike the other form enums here, this one has
        /// no alias members.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Number = 16,
    }
}
