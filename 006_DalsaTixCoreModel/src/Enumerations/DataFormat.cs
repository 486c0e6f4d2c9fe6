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
        BusinessFormat,
        Default,
        Full,
        Identity,
        Internal,
        JsonExpression,
        NonXml,
        None,
        Normal,
        Normalized,
        NotSet,
        Server,
        Specified,
        String,
        Text,
        Undefined,
        XMLAndVariableProperties,
        Binary,
        CDONT,
        Canonical,
        DataContract,
        File,
        JSONObject,
        JsonEncoded,
        JsonString,
        Legacy,
        Native,
        Soap,
        Typed,
        Unknown,
        XmlEncoded,
        XmlString,
        Batch,
        Compressed,
        DataBase64,
        DataDictionary,
        DotNet,
        Dotnet,
        Export,
        Flat,
        Local,
        Plain,
        Unspecified,
        Invalid,
        Object,
        Application,
    }
}
