using System.Runtime.Serialization;

namespace DalsaTix.Common
{
    /// <summary>
    /// FormMinificationType
    /// </summary>
    [DataContract]
    public enum FormMinificationType
    {
        /// <summary>
        /// Faster Runtime - Form minification will ensures good browser performance for users.
        /// </summary>
        [EnumMember]
        FasterRuntime,
        
        /// <summary>
        /// Faster Build  - Form minification will ensures less NuGet package size
        /// </summary>
        [EnumMember]
        FasterDeploy,

        [EnumMember]
        Normal,
    }
}
