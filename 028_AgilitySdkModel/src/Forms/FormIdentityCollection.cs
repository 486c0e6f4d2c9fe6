namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>
    {
    }
}
