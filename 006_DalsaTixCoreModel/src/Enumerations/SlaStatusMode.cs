namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// SLA status mode
    /// </summary>
    [DataContract]
    public enum SlaStatusMode
    {
        /// <summary>
        /// Value representing sla status 1
        /// </summary>
        [EnumMember]
        SlaStatus1,

        /// <summary>
        /// Value representing sla status 2
        /// </summary>
        [EnumMember]
        SlaStatus2,

        /// <summary>
        /// Value representing sla status 3
        /// </summary>
        [EnumMember]
        SlaStatus3,

        /// <summary>
        /// Value representing sla status 4
        /// </summary>
        [EnumMember]
        SlaStatus4,

        /// <summary>
        /// Value representing sla status 5
        /// </summary>
        [EnumMember]
        SlaStatus5,
        [EnumMember]
        NONE,
    }
}
