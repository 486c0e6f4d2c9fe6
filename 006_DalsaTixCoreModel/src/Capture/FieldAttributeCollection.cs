using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Class for collection of field attributes.
    /// </summary>
    [CollectionDataContract]
    public class FieldAttributeCollection : BaseCollection<FieldAttribute>
    {
    }
}
