/*
 * Records a milestone escalation as a data contract: the milestone identity plus the trigger that
 * fires it. EscalationId is a view onto the trigger's identity id, not separate state.
 */
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Triggers;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [DataContract]
    public class MilestoneEscalation
    {
        public MilestoneEscalation()
        {
            Initialize();
        }

        [DataMember]
        public MilestoneIdentity Identity { get; set; }

        [DataMember]
        public Trigger Trigger { get; set; }

        [DataMember]
        public short EscalationId
        {
            // Throws NullReferenceException if Trigger has been set to null, since it dereferences
            // Trigger on both get and set.
            get { return Trigger.Identity.Id; }
            set { Trigger.Identity.Id = value; }
        }

        private void Initialize()
        {
            Identity = new MilestoneIdentity();
            Trigger = new Trigger();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
