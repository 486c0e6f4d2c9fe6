using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represent the status of the rule log
    /// </summary>
    [DataContract]
    public enum RuleLoggingStatus
    {
        /// <summary>
        /// To represent none
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// To represent synchronous logging
        /// </summary>
        [EnumMember]
        SynchronousLogging = 1,

        /// <summary>
        /// To represent asynchronous logging
        /// </summary>
        [EnumMember]
        AsynchronousLogging = 2,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Disabled = None,
        [EnumMember]
        EnableLogging = 4,
        [EnumMember]
        Enabled = 5,
        [EnumMember]
        FailedLogging = 6,
        [EnumMember]
        LogAll = 7,
        [EnumMember]
        SynchronousMode = SynchronousLogging,
    }
}
