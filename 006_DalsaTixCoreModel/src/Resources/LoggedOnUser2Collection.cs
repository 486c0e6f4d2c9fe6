namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The collection of LoggedOnUser2
    /// </summary>
    [CollectionDataContract]
    public class LoggedOnUser2Collection : BaseCollection<LoggedOnUser2>
    {
    }
}
