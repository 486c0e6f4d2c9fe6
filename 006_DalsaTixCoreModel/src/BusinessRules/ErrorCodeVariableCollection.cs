using System.Runtime.Serialization;

// Suppress warning as the additonal data class
// might not be defined in the same package
#pragma warning disable 1591

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Without this attribute the data contract serializer would not serialize the list as a
    /// collection in service messages.
    /// </summary>
    [CollectionDataContractAttribute]
    public class ErrorCodeVariableCollection : BaseCollection<ErrorCodeVariable>
    {
    }
}
