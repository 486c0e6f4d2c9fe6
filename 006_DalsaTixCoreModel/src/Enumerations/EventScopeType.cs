using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Scope of an event (EventIdentity.Scope), as for milestones (MilestoneScope): the map or its case.
    /// </summary>
    [DataContract]
    public enum EventScopeType
    {
        [EnumMember]
        Process = 0,

        [EnumMember]
        Case = 1
    }
}
