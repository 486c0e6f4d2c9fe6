/*
 * Lists the data exchange formats as a data-contract enum, serialized by member name since no
 * EnumMember sets a Value. Xml and Json are 0 and 1, and the rest take ascending values from their
 * position except where two members set one, so inserting a member renumbers those after it up to
 * the next explicit value.
 */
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
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        BusinessFormat,
        /// <summary>
        /// Default is 3, not 0; the zero value of this enum is Xml, which is what an unset
        /// DataFormat field holds.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Default,
        [System.Runtime.Serialization.EnumMember]
        Full,
        [System.Runtime.Serialization.EnumMember]
        Identity,
        [System.Runtime.Serialization.EnumMember]
        Internal,
        [System.Runtime.Serialization.EnumMember]
        JsonExpression,
        [System.Runtime.Serialization.EnumMember]
        NonXml,
        [System.Runtime.Serialization.EnumMember]
        None,
        [System.Runtime.Serialization.EnumMember]
        Normal,
        [System.Runtime.Serialization.EnumMember]
        Normalized,
        [System.Runtime.Serialization.EnumMember]
        NotSet,
        [System.Runtime.Serialization.EnumMember]
        Server,
        [System.Runtime.Serialization.EnumMember]
        Specified,
        [System.Runtime.Serialization.EnumMember]
        String,
        [System.Runtime.Serialization.EnumMember]
        Text,
        [System.Runtime.Serialization.EnumMember]
        Undefined,
        [System.Runtime.Serialization.EnumMember]
        XMLAndVariableProperties,
        [System.Runtime.Serialization.EnumMember]
        Binary,
        [System.Runtime.Serialization.EnumMember]
        CDONT,
        [System.Runtime.Serialization.EnumMember]
        Canonical,
        [System.Runtime.Serialization.EnumMember]
        DataContract,
        [System.Runtime.Serialization.EnumMember]
        File,
        /// <summary>
        /// JSONObject equals Json (1), so it is a second name for the same value rather than a new
        /// format, and ToString on 1 may return either name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JSONObject = Json,
        /// <summary>
        /// The explicit 25 is needed because a member after JSONObject would otherwise take Json
        /// plus one, 2, the value of BusinessFormat. 24 is left without a name, and numbering
        /// continues from 25 up to Application at 47.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JsonEncoded = 25,
        [System.Runtime.Serialization.EnumMember]
        JsonString,
        [System.Runtime.Serialization.EnumMember]
        Legacy,
        [System.Runtime.Serialization.EnumMember]
        Native,
        [System.Runtime.Serialization.EnumMember]
        Soap,
        [System.Runtime.Serialization.EnumMember]
        Typed,
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        [System.Runtime.Serialization.EnumMember]
        XmlEncoded,
        [System.Runtime.Serialization.EnumMember]
        XmlString,
        [System.Runtime.Serialization.EnumMember]
        Batch,
        [System.Runtime.Serialization.EnumMember]
        Compressed,
        [System.Runtime.Serialization.EnumMember]
        DataBase64,
        [System.Runtime.Serialization.EnumMember]
        DataDictionary,
        /// <summary>
        /// DotNet (38) and Dotnet (39) differ only by case, so they round-trip as separate names
        /// but cannot be told apart by a case-insensitive parse.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DotNet,
        [System.Runtime.Serialization.EnumMember]
        Dotnet,
        [System.Runtime.Serialization.EnumMember]
        Export,
        [System.Runtime.Serialization.EnumMember]
        Flat,
        [System.Runtime.Serialization.EnumMember]
        Local,
        [System.Runtime.Serialization.EnumMember]
        Plain,
        [System.Runtime.Serialization.EnumMember]
        Unspecified,
        [System.Runtime.Serialization.EnumMember]
        Invalid,
        [System.Runtime.Serialization.EnumMember]
        Object,
        [System.Runtime.Serialization.EnumMember]
        Application,
    }
}
