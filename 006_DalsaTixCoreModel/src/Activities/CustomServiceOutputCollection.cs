using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    
    /// <summary>
    /// DataContract class for CustomServiceOutputCollection
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceOutputCollection : BaseCollection<CustomServiceOutput>
    {
    }
}
