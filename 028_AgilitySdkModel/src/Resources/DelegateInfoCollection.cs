namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.DelegateInfoCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DelegateInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DelegateInfoCollection : BaseCollection<Agility.Sdk.Model.Resources.DelegateInfo, DalsaTix.Core.Model.Resources.DelegateInfo>
    {
    }
}
