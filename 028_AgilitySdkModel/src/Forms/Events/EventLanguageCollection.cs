namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.EventLanguageCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventLanguageCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventLanguageCollection : BaseCollection<Agility.Sdk.Model.Forms.Events.EventLanguage, DalsaTix.Core.Model.Forms.Events.EventLanguage>
    {
    }
}
