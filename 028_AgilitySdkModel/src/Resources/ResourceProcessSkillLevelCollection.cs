namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceProcessSkillLevelCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ResourceProcessSkillLevelCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceProcessSkillLevelCollection : BaseCollection<Agility.Sdk.Model.Resources.ResourceProcessSkillLevel, DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel>
    {
    }
}
