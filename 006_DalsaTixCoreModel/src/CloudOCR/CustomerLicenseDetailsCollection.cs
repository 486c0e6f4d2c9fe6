using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// CustomerLicenseDetailsCollection to collect objects of type CustomerLicenseDetails.
    /// </summary>
    [CollectionDataContract()]
    public class CustomerLicenseDetailsCollection : BaseCollection<CustomerLicenseDetails>
    {
    }
}
