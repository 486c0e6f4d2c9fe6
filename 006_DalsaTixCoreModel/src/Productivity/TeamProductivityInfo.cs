/*
 * Serializable bundle of team productivity data. It holds figures for the team's own resources and
 * for loaned resources in two collections of the same type, plus a team-level summary. Initialize
 * does nothing, yet the constructor and the deserialization callback both call it, so both
 * collections and the summary are null until assigned.
 */
#region using

using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Reports;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

#endregion

namespace DalsaTix.Core.Model.Productivity
{
    [DataContract]
    public class TeamProductivityInfo
    {
        #region constructors and destructors

        public TeamProductivityInfo()
        {
            Initialize();
        }

        #endregion

        #region properties

        /// <summary>
        /// Same collection type as TeamResourcesInfo, kept as a separate list.
        /// </summary>
        [DataMember]
        public ResourceProductivityInfoCollection LoanedResourcesInfo { get; set; }

        [DataMember]
        public ResourceProductivityInfoCollection TeamResourcesInfo { get; set; }

        [DataMember]
        public TeamProductivitySummaryInfo TeamSummaryInfo { get; set; }

        #endregion

        #region private functions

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
