namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the collection of CustomServiceInputs
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceInputCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceInputCollection : BaseCollection<CustomServiceInput, DalsaTix.Core.Model.Activities.CustomServiceInput>
    {
    }
}
