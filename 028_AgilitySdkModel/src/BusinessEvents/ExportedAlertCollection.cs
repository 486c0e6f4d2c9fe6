namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.ExportedAlertCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ExportedAlertCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedAlertCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.ExportedAlert, DalsaTix.Core.Model.BusinessEvents.ExportedAlert>
    {
    }
}
