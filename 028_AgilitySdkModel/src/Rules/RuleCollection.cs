/*
 * Declares RuleCollection as a collection data contract whose items pair the SDK Rule with the
 * core Rule type through BaseCollection.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Rules;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Rules
{
    [CollectionDataContract(
    Name = "RuleCollection",
    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuleCollection : BaseCollection<Rule, DalsaTix.Core.Model.Rules.Rule>
    {
    }
}
