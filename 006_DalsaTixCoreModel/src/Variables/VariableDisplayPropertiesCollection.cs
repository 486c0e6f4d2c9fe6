/*
 * Serializable collection of VariableDisplayProperties that adds nothing to its base.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class VariableDisplayPropertiesCollection : BaseCollection<VariableDisplayProperties>
    {
    }
}
