namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.ThemeIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ThemeIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ThemeIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>
    {
    }
}
