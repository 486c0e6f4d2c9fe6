using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration of different collaboration Trace logging mthod.
    /// </summary>
    [DataContract]
    public enum TraceLoggingType
    {
        /// <summary>
        /// Filebased logging
        /// </summary>
        [EnumMember]
        File,

        /// <summary>
        /// Application Analytics logging.
        /// </summary>
        [EnumMember]
        ApplicationAnalytics,
    }
}
