/*
 * Actions an integration can take, numbered implicitly from CreateNewJob 0 through CreateJobInCase
 * 6.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IntegrationActionType
    {
        [EnumMember]
        CreateNewJob = 0,
        [EnumMember]
        RaiseEvent,
        [EnumMember]
        ChangeState,
        [EnumMember]
        UpdateVariable,
        [EnumMember]
        LocateAndPerformAction,
        [EnumMember]
        CreateNewCase,
        /// <summary>
        /// The SuppressMessage only silences code analysis rule CA1702 about the compound word
        /// InCase; it has no run-time effect.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "This is Valid")]
        CreateJobInCase
    }
}
