/*
 * Serializable collection of AlertDefinitionCriteria items that adds no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class AlertDefinitionCriteriaCollection : BaseCollection<AlertDefinitionCriteria>
    {
        #region Constructors
        #endregion
    }
}
