namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// List of available data formats.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataFormat
    {
        /// <summary>
        /// Data exchange format is Xml data format.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Xml,

        /// <summary>
        /// Data exchange format is Json data format.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Json,
        Binary,
        CDONT,
        Canonical,
        DataContract,
        Default,
        File,
        Full,
        JSON,
        JSONObject,
        JsonEncoded,
        JsonString,
        Legacy,
        Native,
        None,
        Normal,
        Soap,
        String,
        Text,
        Typed,
        Unknown,
        XML,
        XmlEncoded,
        XmlString,
    }
}
