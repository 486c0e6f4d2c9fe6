namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.ExportedEventCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ExportedEventCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedEventCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.ExportedEvent, DalsaTix.Core.Model.BusinessEvents.ExportedEvent>
    {
    }
}
