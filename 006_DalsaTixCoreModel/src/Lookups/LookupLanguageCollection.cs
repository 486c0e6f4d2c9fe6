using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Collection class to hold the <see> LookupLanguage</see>
    /// </summary>
    [CollectionDataContract]
    public class LookupLanguageCollection : BaseCollection<LookupLanguage>
    {
    }
}
