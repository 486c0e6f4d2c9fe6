namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Scope of a business event a node fires or listens to (EVENT SCOPE column).
    /// </summary>
    [DataContract]
    public enum EventScope
    {
        [EnumMember]
        Local = 0,

        [EnumMember]
        Global = 1,

        /// <summary>
        /// Not an event: what RuleFormatter.GetEventScope gives for a rule input without an event marker.
        /// </summary>
        [EnumMember]
        NotEvent = -1,

        /// <summary>
        /// An event of the same job (the instance marker of RuleFormatter, ObjectScope.Instance).
        /// </summary>
        [EnumMember]
        SameJob = 1,

        /// <summary>
        /// An event of the parent and the same job (the package marker of RuleFormatter, ObjectScope.Package).
        /// </summary>
        [EnumMember]
        ParentAndSameJob = 0,
    }
}
