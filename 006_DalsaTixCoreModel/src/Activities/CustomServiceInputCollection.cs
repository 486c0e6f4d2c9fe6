using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceInputCollection
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceInputCollection : BaseCollection<CustomServiceInput>
    {

    }
}
