using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents the Language Collection
    /// </summary>
    [CollectionDataContract]
    public class LanguageCollection : BaseCollection<Language>
    {
    }
}
