/*
 * Groups a dashboard with its control and view collections as a data contract; both collections
 * start empty rather than null, while DashboardEntity stays null until set.
 */
#region using

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardControlViewEntity
    {
        public DashboardControlViewEntity()
        {
            this.Initialize();
        }

        [DataMember]
        public DashboardEntity DashboardEntity { get; set; }

        [DataMember]
        public DashboardControlCollection DashboardControls { get; set; }

        [DataMember]
        public DashboardViewCollection DashboardViews { get; set; }

        private void Initialize()
        {
            DashboardControls = new DashboardControlCollection();
            DashboardViews = new DashboardViewCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook creates the empty collections
        /// before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
