namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold collections of custom service group
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceGroupCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceGroupCollection : BaseCollection<CustomServiceGroup, DalsaTix.Core.Model.Activities.CustomServiceGroup>
    {
    }
}
