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
        Capture,
        Cebpm,
        Config,
        ConfigurationServer,
        NULL,
        RestApi = 9,
        Unknown,
        ViewEditor,
        External,
        [EnumMember]
        CaptureSolution,
        [EnumMember]
        TcScript,
        [EnumMember]
        Undefined,
    }
}
