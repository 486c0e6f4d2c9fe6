namespace Agility.Sdk.Model.BusinessCalendars
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessCalendars.TimeCategoryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TimeCategoryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeCategoryCollection : BaseCollection<Agility.Sdk.Model.BusinessCalendars.TimeCategory, DalsaTix.Core.Model.BusinessCalendars.TimeCategory>
    {
    }
}
