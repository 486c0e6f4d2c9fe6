namespace Agility.Sdk.Model.Lookups
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Lookups.LookupLanguageCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LookupLanguageCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupLanguageCollection : BaseCollection<Agility.Sdk.Model.Lookups.LookupLanguage, DalsaTix.Core.Model.Lookups.LookupLanguage>
    {
    }
}
