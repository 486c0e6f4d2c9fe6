/*
 * Serializable productivity figures for one resource: the number of completed activities and the
 * actual, target and total durations as TimePeriod values. It has no behavior. Initialize is
 * empty, so the resource and period members stay null until a producer fills them, both after
 * construction and after deserialization.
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
    public class ResourceProductivityInfo
    {
        #region constructors and destructors

        public ResourceProductivityInfo()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public TimePeriod ActivitiesCompletedActualDuration { get; set; }

        [DataMember]
        public ResourceIdentity Resource { get; set; }

        [DataMember]
        public TimePeriod ActivitiesCompletedTargetDuration { get; set; }

        /// <summary>
        /// Plain count that defaults to 0.
        /// </summary>
        [DataMember]
        public int TotalActivitiesCompleted { get; set; }

        [DataMember]
        public TimePeriod TotalActivitiesDuration { get; set; }

        #endregion

        #region private functions

        /// <summary>
        /// Empty, though both the constructor and OnDeserializing call it.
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
