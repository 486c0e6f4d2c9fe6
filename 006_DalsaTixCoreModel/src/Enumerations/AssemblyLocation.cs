namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of <see cref="AssemblyLocation"/> types
    /// </summary>
    [DataContract]
    public enum AssemblyLocation
    {
        /// <summary>
        /// File assembly location
        /// </summary>
        [EnumMember]
        File,

        /// <summary>
        /// GAC assembly location
        /// </summary>
        [EnumMember]
        Gac,

        /// <summary>
        /// Web service assembly location
        /// </summary>
        [EnumMember]
        WebService,
        
        /// <summary>
        /// Store
        /// </summary>
        [EnumMember]
        Store,

        /// <summary>
        /// Open API proxy
        /// </summary>
        [EnumMember]
        OpenAPIProxy,
        [EnumMember] LocalCache = 5,
        [EnumMember]
        GacOnly = 6,
        [EnumMember]
        GacPath = 7,
    }
}
