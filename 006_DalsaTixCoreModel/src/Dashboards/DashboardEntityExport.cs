/*
 * Bundles one dashboard entity with its controls, views, categories, worker group resources and
 * worker resources into one data contract, so they can be serialized and read back together.
 * Initialize gives every member an empty instance, both from the constructor and from the
 * OnDeserializing hook, so a reader finds no null member even when the data leaves one out.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Dashboards
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [DataContract]
    public class DashboardEntityExport
    {
        public DashboardEntityExport()
        {
            Initialize();
        }


        [DataMember]
        public DashboardEntity DEntity { get; set; }

        [DataMember]
        public DashboardControlCollection Controls { get; set; }

        [DataMember]
        public DashboardViewCollection Views { get; set; }

        [DataMember]
        public CategoryCollection EntityCategories { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Resources.WorkerGroupResourceCollection EntityGroupResources { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Resources.WorkerResourceCollection EntityWorkerResources { get; set; }
        private void Initialize()
        {
            Controls = new DashboardControlCollection();
            DEntity = new DashboardEntity();
            EntityCategories = new CategoryCollection();
            EntityGroupResources = new DalsaTix.Core.Model.Resources.WorkerGroupResourceCollection();
            EntityWorkerResources = new DalsaTix.Core.Model.Resources.WorkerResourceCollection();
            Views = new DashboardViewCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook is where a deserialized
        /// object gets its defaults; members present in the data then replace them.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
