using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Collection data contract for DordalixFieldInput items.
    /// </summary>
    [CollectionDataContract]
    public class DordalixFieldInputCollection : BaseCollection<DordalixFieldInput>
    {
        public DordalixFieldInputCollection()
            : base()
        {
        }
    }
}
