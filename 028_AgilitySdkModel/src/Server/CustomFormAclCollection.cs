namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CustomFormAclCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CustomFormAclCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomFormAclCollection : BaseCollection<Agility.Sdk.Model.Server.CustomFormAcl, DalsaTix.Core.Model.Server.CustomFormAcl>
    {
    }
}
