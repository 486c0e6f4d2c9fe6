/*
 * Groups the processes and forms linked to a custom service as two serializable collections. The
 * constructor and the deserializing callback both call Initialize, so each collection starts empty
 * instead of null, even when a payload omits it.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract()]
    public class CustomServiceAssociations
    {
        ProcessAssociationCollection associatedProcesses;
        FormIdentityCollection associatedForms;

        public CustomServiceAssociations()
        {
            Initialize();
        }

        [DataMember()]
        public ProcessAssociationCollection AssociatedProcesses
        {
            get
            {
                return associatedProcesses;
            }
            // There is no null check, so assigning null here replaces the empty collection that
            // Initialize created.
            set
            {
                associatedProcesses = value;
            }
        }

        [DataMember()]
        public FormIdentityCollection AssociatedForms
        {
            get
            {
                return associatedForms;
            }
            set
            {
                associatedForms = value;
            }
        }

        void Initialize()
        {
            AssociatedForms = new FormIdentityCollection();
            AssociatedProcesses = new ProcessAssociationCollection();
        }

        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
