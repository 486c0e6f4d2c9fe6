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
        Table = 7,
        // Members the repositories (017, 037, 054) name.
        DataModel = 8,
        CEDataModel = 9,
        Context = 10,
        DataField = 11,
        GlobalDataModel = 12,
        Integer = 13,
        Qualification = 14,
        Text = 15,
        Number = 16,
    }
}
