/*
 * Holds a dashboard's serializable state: its identity, title, description, status, category,
 * layouts, template, access lists and display options. Three constructors build it: a fresh
 * instance with a generated Id, a shallow copy of another dashboard, or a named instance with
 * empty collections. Identity lives in a DashboardRefEntity, whose Id is looked up by name when it
 * is empty.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;

    [DataContract]
    public class DashboardEntity
    {
        DateTime lastModifiedDate;
        ResourceAccessCollection resourceAccess;

        /// <summary>
        /// Creates the ref entity with an Id from BinaryConverter.GenerateGuid. Layouts,
        /// AccessRights and ResourceAccess stay null here, so callers of this constructor must
        /// create them before adding items.
        /// </summary>
        public DashboardEntity()
        {
            this.DashboardRefEntity = new DashboardRefEntity();
            this.DashboardRefEntity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
        }

        /// <summary>
        /// Copies member by member. Reference-typed members such as the ref entity and the
        /// collections are shared with the source, so a layout changed through either object shows
        /// in both.
        /// </summary>
        public DashboardEntity(DashboardEntity dashboard)
        {
            ArgumentValidator.ValidateForNotNull("dashboard", dashboard);

            this.DashboardRefEntity = dashboard.DashboardRefEntity;
            this.Category = dashboard.Category;
            this.AccessRights = dashboard.AccessRights;
            this.Description = dashboard.Description;
            this.Layouts = dashboard.Layouts;
            this.LayoutTemplate = dashboard.LayoutTemplate;
            this.LastModifiedDate = dashboard.LastModifiedDate;
            this.MobileFriendly = dashboard.MobileFriendly;
            this.Orientation = dashboard.Orientation;
            this.ResourceRefEntity = dashboard.ResourceRefEntity;
            this.Status = dashboard.Status;
            this.Title = dashboard.Title;
            this.ResourceAccess = dashboard.ResourceAccess;
        }

        /// <summary>
        /// Runs this() first, then replaces its ref entity with one holding only the name, so the
        /// generated Id goes with it. Reading DashboardRefEntity.Id afterwards looks the Id up by
        /// name. The three collections start empty here.
        /// </summary>
        public DashboardEntity(string name)
            : this()
        {
            this.DashboardRefEntity = new DashboardRefEntity(name);

            this.Layouts = new LayoutCollection();
            this.AccessRights = new DashboardResourceCollection();
            this.ResourceAccess = new ResourceAccessCollection();
        }

        [DataMember]
        public DashboardRefEntity DashboardRefEntity { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DashboardStatus Status { get; set; }
        [DataMember]
        public CategoryIdentity Category { get; set; }
        [DataMember]
        public LayoutCollection Layouts { get; set; }
        [DataMember]
        public LayoutTemplateRefEntity LayoutTemplate { get; set; }
        [DataMember]
        public ResourceIdentity ResourceRefEntity { get; set; }
        [DataMember]
        public DashboardResourceCollection AccessRights { get; set; }
        [DataMember]
        public bool MobileFriendly { get; set; }
        [DataMember]
        public FormFactor Orientation { get; set; }

        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }
            set
            {
                this.lastModifiedDate = value;
            }
        }

        [DataMember]
        public ResourceAccessCollection ResourceAccess
        {
            get
            {
                return this.resourceAccess;
            }
            set
            {
                this.resourceAccess = value;
            }
        }
    }
}
