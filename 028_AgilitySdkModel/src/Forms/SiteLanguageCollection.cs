namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SiteLanguageCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SiteLanguageCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SiteLanguageCollection : BaseCollection<Agility.Sdk.Model.Forms.SiteLanguage, DalsaTix.Core.Model.Forms.SiteLanguage>
    {
    }
}
