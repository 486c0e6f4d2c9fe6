/*
 * Serializable list of target definitions. All list behaviour is inherited from BaseCollection.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for TargetDefinitionCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class TargetDefinitionCollection : BaseCollection<TargetDefinition>
    {
        public TargetDefinitionCollection()
        {
        }
    }
}
