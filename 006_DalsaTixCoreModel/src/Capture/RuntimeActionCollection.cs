using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of RuntimeAction
    /// </summary>
    [CollectionDataContract]
    public class RuntimeActionCollection : BaseCollection<RuntimeAction>
    {
    }
}
