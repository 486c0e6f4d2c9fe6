/*
 * Typed list of ConditionValidationResult items, serialized under the model namespace with each
 * element named ConditionValidationResult.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(ConditionValidationResult))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "ConditionValidationResult")]
    [KnownType(typeof(ConditionValidationResult))]
    public class ConditionValidationResultCollection : BaseCollection<ConditionValidationResult>
    {
        /// <summary>
        /// Public parameterless constructor, which XmlSerializer needs to create the collection
        /// before filling it.
        /// </summary>
        public ConditionValidationResultCollection()
        {
        }
    }
}
