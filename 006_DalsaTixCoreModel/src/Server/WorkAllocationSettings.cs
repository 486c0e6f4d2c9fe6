/*
 * Data contract of work allocation switches: flags for automatic and assigned allocation, required
 * resources and business calendar use, plus enumerated skill usage, algorithm and protocol
 * choices.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using Enumerations;

    [DataContract]
    public class WorkAllocationSettings
    {
        [DataMember] public bool AutoWorkAllocation { get; set; }
        [DataMember] public bool AssignWorkAllocation { get; set; }
        [DataMember] public bool UseRequiredResources { get; set; }
        [DataMember] public bool UseBusinessCalendar { get; set; }
        [DataMember] public SkillUsage SkillLevel { get; set; }
        [DataMember] public AllocationAlgorithm AllocationAlgorithm { get; set; }
        [DataMember] public AllocationProtocol Protocol { get; set; }
    }
}
