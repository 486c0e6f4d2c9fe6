namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of addins
    /// </summary>
    [CollectionDataContract]
    public class AddInCollection : BaseCollection<AddIn>
    {
    }
}
