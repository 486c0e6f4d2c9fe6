namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.InsightIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "InsightIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InsightIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.InsightIdentity, DalsaTix.Core.Model.Forms.InsightIdentity>
    {
    }
}
