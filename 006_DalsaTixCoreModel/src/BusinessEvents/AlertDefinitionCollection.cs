/*
 * Serializable collection of AlertDefinition items that adds no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class AlertDefinitionCollection : BaseCollection<AlertDefinition>
    {
        #region Constructors
        #endregion
    }
}
