using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Milestones
{
    // @@PROTOGEN Collection<MilestoneIdentity>
    /// <summary>
    /// A collection of MilestoneIdentity
    /// </summary>
    [Serializable]
    [CollectionDataContract(Name = "ArrayOfMilestone", Namespace = Constants.Namespaces.Entities)]
    public class MilestoneIdentityCollection : BaseCollection<MilestoneIdentity>
    {
    }
}
