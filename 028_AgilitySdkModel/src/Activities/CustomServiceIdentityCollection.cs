namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold collection of custom service identity
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceIdentityCollection : BaseCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>
    {
    }
}
