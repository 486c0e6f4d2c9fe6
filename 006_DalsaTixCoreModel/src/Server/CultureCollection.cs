namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    ///  Represents a collection of Cultures
    /// </summary>
    [CollectionDataContract]
    public class CultureCollection : BaseCollection<Culture>
    {
    }
}
