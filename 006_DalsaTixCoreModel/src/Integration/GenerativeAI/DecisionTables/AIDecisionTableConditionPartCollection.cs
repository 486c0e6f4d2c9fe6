namespace DalsaTix.Core.Model.Integration.GenerativeAI.DecisionTables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A Collection of AIDecisionTableConditionPart objects
    /// </summary>
    [CollectionDataContract]
    public class AIDecisionTableConditionPartCollection : BaseCollection<AIDecisionTableConditionPart>
    {
    }
}
