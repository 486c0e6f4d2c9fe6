using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="ImportOptionsDisplayData" /> objects.
    /// </summary>
    [CollectionDataContract]
    public class ImportOptionsDisplayDataCollection : BaseCollection<ImportOptionsDisplayData>
    {
    }
}
