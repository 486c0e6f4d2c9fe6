/*
 * Serializable collection of TargetDefinitionSummary items that adds no members to BaseCollection.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class TargetDefinitionSummaryCollection : BaseCollection<TargetDefinitionSummary>
    {
        #region Constructors
        #endregion
    }
}
