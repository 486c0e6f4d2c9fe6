namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.ExportedTargetCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ExportedTargetCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedTargetCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.ExportedTarget, DalsaTix.Core.Model.BusinessEvents.ExportedTarget>
    {
    }
}
