/*
 * Serializable collection of .NET parameters with no members beyond its base class.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [CollectionDataContract]
    public class DotNetParameterCollection : BaseCollection<DotNetParameter>
    {
    }
}
