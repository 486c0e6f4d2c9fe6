/*
 * Serializable team-level productivity totals: completed activity count, actual and target
 * durations of completed activities, allocated activity duration, and a category and a resource
 * identity. It shares several members with ResourceProductivityInfo, but has
 * AllocatedActivitiesDuration in place of TotalActivitiesDuration and adds a category. Initialize
 * is empty, so every reference member starts null.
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
using DalsaTix.Core.Model.Categories;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

#endregion

namespace DalsaTix.Core.Model.Productivity
{
    [DataContract]
    public class TeamProductivitySummaryInfo
    {
        #region constructors and destructors

        public TeamProductivitySummaryInfo()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public TimePeriod ActivitiesCompletedActualDuration { get; set; }

        [DataMember]
        public TimePeriod ActivitiesCompletedTargetDuration { get; set; }

        /// <summary>
        /// Plain count that defaults to 0.
        /// </summary>
        [DataMember]
        public int TotalActivitiesCompleted { get; set; }

        [DataMember]
        public TimePeriod AllocatedActivitiesDuration { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ResourceIdentity Resource { get; set; }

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
