/*
 * Describes a dashboard view: its data type, a field filter, static filter settings, a view
 * reference and a resource reference. The parameterless constructor and the deserialization hook
 * both run Initialize, which creates MetaData, DashboardViewRefEntity and StaticFilterData but
 * leaves ResourceRefEntity null; the copy constructor instead takes all five values from another
 * view.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Resources;


namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardViewEntity
    {
        public DashboardViewEntity()
        {
            Initialize();
        }

        /// <summary>
        /// Assigns the source's five property values directly and does not call Initialize, so any
        /// member that is null on the source stays null here. ArgumentValidator checks
        /// dashboardView before any of it is read.
        /// </summary>
        public DashboardViewEntity(DashboardViewEntity dashboardView)
        {
            ArgumentValidator.ValidateForNotNull("dashboardView", dashboardView);
            DashboardViewRefEntity = dashboardView.DashboardViewRefEntity;
            DataType = dashboardView.DataType;
            MetaData = dashboardView.MetaData;
            StaticFilterData = dashboardView.StaticFilterData;
            this.ResourceRefEntity = dashboardView.ResourceRefEntity;

        }

        [DataMember]
        public DataType DataType
        {
            get;
            set;
        }
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MetaData", Justification = "This is a valid term for us")]
        public FieldFilter MetaData
        {
            get;
            set;
        }

        [DataMember]
        public FilterConfigCollection StaticFilterData
        {
            get;
            set;
        }

        [DataMember]
        public DashboardViewRefEntity DashboardViewRefEntity
        {
            get;
            set;
        }

        [DataMember]
        public ResourceIdentity ResourceRefEntity
        {
            get;
            set;
        }
        private void Initialize()
        {
            MetaData = new FieldFilter();
            DashboardViewRefEntity = new DashboardViewRefEntity();
            StaticFilterData = new FilterConfigCollection();
            // DO NOT USE PROPERTIES UNLESS ALL PROPERTIES INSIDE HAVE BEEN INITIALIZED
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
