using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Collection of FuzzyDatabaseFieldMapping.
    /// </summary>
    [CollectionDataContract()]
    public class FuzzyDatabaseFieldMappingCollection : BaseCollection<FuzzyDatabaseFieldMapping>
    {

    }
}
