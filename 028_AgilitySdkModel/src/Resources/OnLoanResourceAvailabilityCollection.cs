namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.OnLoanResourceAvailabilityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "OnLoanResourceAvailabilityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OnLoanResourceAvailabilityCollection : BaseCollection<Agility.Sdk.Model.Resources.OnLoanResourceAvailability, DalsaTix.Core.Model.Resources.OnLoanResourceAvailability>
    {
    }
}
