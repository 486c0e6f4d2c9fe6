using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Milestones
{
    // @@PROTOGEN Collection<MilestoneAssociation>
    /// <summary>
    /// A collection of MilestoneAssociation
    /// </summary>
    [Serializable]
    [CollectionDataContract(Name = "ArrayOfAssociation", Namespace = Constants.Namespaces.Entities)]
    public class MilestoneAssociationCollection : BaseCollection<MilestoneAssociation>
    {
    }
}
