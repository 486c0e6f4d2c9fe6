/*
 * Serializable flags telling a dashboard export or import whether to carry categories, category
 * parentage, resources and group members, and whether to overwrite an existing dashboard.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardExportImportOptions
    {
        [DataMember]
        public bool ExportImportCategories { get; set; }

        [DataMember]
        public bool ExportImportCategoryParentage { get; set; }

        [DataMember]
        public bool ExportImportResources { get; set; }

        [DataMember]
        public bool ExportImportGroupMembers { get; set; }

        [DataMember]
        public bool OverwriteDashboard { get; set; }
    }
}
