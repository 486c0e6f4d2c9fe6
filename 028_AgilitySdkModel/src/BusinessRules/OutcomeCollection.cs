/*
 * Gives a list of Outcome items the WCF collection contract OutcomeCollection, paired with core
 * outcomes through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{ 
    [CollectionDataContract(Name = "OutcomeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OutcomeCollection : BaseCollection<Outcome, DalsaTix.Core.Model.BusinessRules.Outcome>
    { 
    }
}
