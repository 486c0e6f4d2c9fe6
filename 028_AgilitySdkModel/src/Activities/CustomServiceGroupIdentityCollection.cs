namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold collections of custom service group identity 
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceGroupIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceGroupIdentityCollection : BaseCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>
    {
    }
}
