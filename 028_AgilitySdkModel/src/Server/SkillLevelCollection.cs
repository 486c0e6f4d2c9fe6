/*
 * Declares a serializable collection whose list behavior comes entirely from BaseCollection over
 * contract and core SkillLevel.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core;

    [CollectionDataContract(Name = "SkillLevelCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkillLevelCollection : BaseCollection<SkillLevel, DalsaTix.Core.Model.Server.SkillLevel>
    {
    }
}
