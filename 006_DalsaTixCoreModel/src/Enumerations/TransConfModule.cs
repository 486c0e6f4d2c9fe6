using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for module code values used in vTransProdConf table
    /// </summary>
    [DataContract]
    public enum TransConfModule
    {
        /// <summary>
        /// none
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// taldero designer
        /// </summary>
        [EnumMember]
        TaldeRoDesigner,
        /// <summary>
        /// CaptureProjectBuilder
        /// </summary>
        [EnumMember]
        CaptureProjectBuilder,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Capture,
        [EnumMember]
        Cebpm,
        [EnumMember]
        Config,
        [EnumMember]
        ConfigurationServer,
        [EnumMember]
        NULL = None,
        [EnumMember]
        RestApi = 9,
        [EnumMember]
        Unknown = None,
        [EnumMember]
        ViewEditor = 11,
        [EnumMember]
        External = 12,
        [EnumMember]
        CaptureSolution = 13,
        [EnumMember]
        TcScript = 14,
        [EnumMember]
        Undefined = 15,
    }
}
