namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceOnLoanCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ResourceOnLoanCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceOnLoanCollection : BaseCollection<Agility.Sdk.Model.Resources.ResourceOnLoan, DalsaTix.Core.Model.Resources.ResourceOnLoan>
    {
    }
}
