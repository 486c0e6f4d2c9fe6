namespace Agility.Sdk.Model.GroupArtifacts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.GroupArtifacts.GroupArtifactCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "GroupArtifactCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GroupArtifactCollection : BaseCollection<Agility.Sdk.Model.GroupArtifacts.GroupArtifact, DalsaTix.Core.Model.GroupArtifacts.GroupArtifact>
    {
    }
}
