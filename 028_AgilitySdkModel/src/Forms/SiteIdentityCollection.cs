namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SiteIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SiteIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SiteIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>
    {
    }
}
