/*
 * Short reference to a milestone: its identity, a short scope code and a display name. Milestone
 * uses it for RelativeToMilestone and exports its name and scope. Initialize runs from the
 * constructor and again before deserialization, and creates an empty Identity. Identity is
 * therefore present even when a payload omits it.
 */
#region using

using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Reports;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Agility.Common.Validation;

#endregion

namespace DalsaTix.Core.Model.Milestones
{
    [DataContract]
    public class MilestoneSummary
    {
        #region public functions

        public MilestoneSummary()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public MilestoneIdentity Identity { get; set; }

        [DataMember]
        public short Scope { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        #endregion

        #region public overrides

        /// <summary>
        /// Returns DisplayName unchanged, which is null until set.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion

        #region private functions

        private void Initialize()
        {
            Identity = new MilestoneIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
