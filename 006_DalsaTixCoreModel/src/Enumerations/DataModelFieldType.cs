namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies data model field type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelFieldType
    {
        /// <summary>
        /// Data model field type text.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Text,

        /// <summary>
        /// Data model field type boolean.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Boolean,

        /// <summary>
        /// Data model field type number.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Number,

        /// <summary>
        /// Data model field type date.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Date,

        /// <summary>
        /// Data model field type object.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object,

        /// <summary>
        /// Data model field type objectArray.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ObjectArray,
        [System.Runtime.Serialization.EnumMember]
        List,
        [System.Runtime.Serialization.EnumMember]
        Array,
        [System.Runtime.Serialization.EnumMember]
        ListString,
        [System.Runtime.Serialization.EnumMember]
        LongString,
        [System.Runtime.Serialization.EnumMember]
        String = Text,
        [System.Runtime.Serialization.EnumMember]
        Table = 11,
        [System.Runtime.Serialization.EnumMember]
        UnknownType,
        [System.Runtime.Serialization.EnumMember]
        Xml,
    }
}
