using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// How far the self-documentation of a map follows the maps it depends on
    /// (IProcessRepository.GetMapDependenciesForSelfDoc, passed as a short).
    /// </summary>
    [DataContract]
    public enum SelfDocSearchDepth
    {
        /// <summary>
        /// The map only; no dependent maps.
        /// </summary>
        [EnumMember]
        OnlyMap = 0,

        /// <summary>
        /// The new-job and exception-handler maps only.
        /// </summary>
        [EnumMember]
        Detailed = 1
    }
}
