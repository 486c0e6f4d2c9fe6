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
        Capture,
        External,
    }
}
