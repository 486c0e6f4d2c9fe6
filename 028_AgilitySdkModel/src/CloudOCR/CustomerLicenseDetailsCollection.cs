using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudOCR
{
    /// <summary>
    /// The API key licences of a customer.
    /// </summary>
    [CollectionDataContract(Name = "CustomerLicenseDetailsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomerLicenseDetailsCollection : BaseCollection<CustomerLicenseDetails, DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails>
    {
    }
}
