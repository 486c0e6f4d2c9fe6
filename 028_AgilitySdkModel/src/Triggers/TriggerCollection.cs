namespace Agility.Sdk.Model.Triggers
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Triggers.TriggerCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TriggerCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TriggerCollection : BaseCollection<Agility.Sdk.Model.Triggers.Trigger, DalsaTix.Core.Model.Triggers.Trigger>
    {
    }
}
