/*
 * Data-contract collection of ValidatorSummary items that adds no behaviour to its base
 * collection.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class ValidatorSummaryCollection : BaseCollection<ValidatorSummary>
    {

    }
}
