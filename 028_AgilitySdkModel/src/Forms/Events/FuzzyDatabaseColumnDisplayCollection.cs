/*
 * Serialized list of SDK FuzzyDatabaseColumnDisplay items; all conversion comes from
 * BaseCollection, and this class only fixes the element types and contract name.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System.Linq.Expressions;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using CoreModels = DalsaTix.Core.Model;

[CollectionDataContract(Name = "FuzzyDatabaseColumnDisplayCollection", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class FuzzyDatabaseColumnDisplayCollection : BaseCollection<FuzzyDatabaseColumnDisplay, DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseColumnDisplay>
{
    public FuzzyDatabaseColumnDisplayCollection() :base()
    {
    }
}
