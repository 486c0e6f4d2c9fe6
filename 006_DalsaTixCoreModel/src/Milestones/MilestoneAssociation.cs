/*
 * Data contract for a milestone association. It carries the association's own id and name, its
 * association type and usage, the milestone identity, a parent milestone identity and a node
 * identity. It has no logic: the constructor and the OnDeserializing callback both call an empty
 * Initialize.
 */
#region using

using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Common.Xml;
using Galtarix.CEBPM.DataLayer;

#endregion

namespace DalsaTix.Core.Model.Milestones
{
    [DataContract]
    public class MilestoneAssociation
    {
        #region public functions

        public MilestoneAssociation()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public AssociationType AssociationType { get; set; }

        [DataMember]
        public Usage Usage { get; set; }

        [DataMember]
        public MilestoneIdentity Identity { get; set; }

        [DataMember]
        public MilestoneIdentity ParentMilestone { get; set; }

        [DataMember]
        public NodeIdentity NodeIdentity { get; set; }

        #endregion

        #region private functions

        /// <summary>
        /// Left empty, so Identity, ParentMilestone and NodeIdentity stay null until assigned,
        /// unlike MilestoneSummary, whose Initialize creates its Identity.
        /// </summary>
        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
