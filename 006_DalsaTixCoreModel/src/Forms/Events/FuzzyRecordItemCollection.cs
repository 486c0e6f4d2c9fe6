using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Collection of FuzzyRecordItem.
    /// </summary>
    [CollectionDataContract()]
    public class FuzzyRecordItemCollection : BaseCollection<FuzzyRecordItem>
    {

    }
}
