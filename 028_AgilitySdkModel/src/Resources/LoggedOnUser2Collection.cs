namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.LoggedOnUser2Collection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LoggedOnUser2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LoggedOnUser2Collection : BaseCollection<Agility.Sdk.Model.Resources.LoggedOnUser2, DalsaTix.Core.Model.Resources.LoggedOnUser2>
    {
    }
}
