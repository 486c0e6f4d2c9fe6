/*
 * Collection of MilestoneEscalation items; beyond BaseCollection, it adds only an explicit empty
 * parameterless constructor.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Triggers;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [CollectionDataContract]
    public class MilestoneEscalationCollection : BaseCollection<MilestoneEscalation>
    {
        public MilestoneEscalationCollection()
        {

        }
    }
}
