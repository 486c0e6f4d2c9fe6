/*
 * Serializable list of target definition criteria. It has no members beyond what BaseCollection
 * provides.
 */
namespace DalsaTix.Core.Model.BusinessEvents {

    /// <summary>
    /// Summary description for TargetDefinitionCriteriaCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract()]
    public class TargetDefinitionCriteriaCollection : BaseCollection<TargetDefinitionCriteria> {
        public TargetDefinitionCriteriaCollection() {
        }
    }
}
