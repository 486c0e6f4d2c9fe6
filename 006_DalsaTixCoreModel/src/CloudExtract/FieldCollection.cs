using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudExtract
{
    /// <summary>
    /// FieldCollection.
    /// </summary>
    [CollectionDataContract]
    public class FieldCollection : BaseCollection<Field>
    {
    }
}
