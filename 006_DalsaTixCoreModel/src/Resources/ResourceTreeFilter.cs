namespace DalsaTix.Core.Model.Resources
{
    using Categories;
    using Processes;
    using Roles;
    using System;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// The Filters for resources
    /// </summary>
    [DataContract]
    public class ResourceTreeFilter
    {
        /// <summary>
        /// Gets or sets the resource filter.
        /// </summary>
        /// <value>The Filter of resources to show</value>
        [DataMember]
        public ResourceFilter ResourceFilter { get; set; }

        /// <summary>
        /// Gets or sets the role filter.
        /// </summary>
        /// <value>The Filter of roles to show</value>
        [DataMember]
        public RoleFilter RoleFilter { get; set; }

        /// <summary>
        /// Gets or sets the subordinate filter.
        /// </summary>
        /// <value>The Filter of Subordinates </value>
        [DataMember]
        public SubordinateFilter SubordinateFilter { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to show External resources.
        /// </summary>
        /// <value>Boolean property to show or hide external resources</value>
        [DataMember]
        public bool ShowExternalResources { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to show Resources From Groups.
        /// </summary>
        /// <value>Boolean property to show or hide Resources From Groups</value>
        [DataMember]
        public bool ShowGroupResources { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to show Categories.
        /// </summary>
        /// <value>Boolean property to show or hide Categories</value>
        [DataMember]
        public bool ShowCategories { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to show Roles.
        /// </summary>
        /// <value>Boolean property to show or hide Roles</value>
        [DataMember]
        public bool ShowRoles { get; set; }

        /// <summary>
        /// Gets or sets the process identity based on which subordinates or supervisors are being fetched
        /// </summary>
        /// <value>The process identity.</value>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Show Subordinates only if true
        /// </summary>
        [DataMember]
        public bool ShowSubordinatesOnly { get; set; }

        /// <summary>
        /// Show Supervisors only if true
        /// </summary>
        [DataMember]
        public bool ShowSupervisorsOnly { get; set; }

        /// <summary>
        /// return resources from ResourceFilter - both users and groups
        /// </summary>
        [DataMember]
        public bool ShowResources { get; set; }

        /// <summary>
        /// Managerial Levels  
        /// </summary>
        [DataMember]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Supervisor Level
        /// </summary>
        [DataMember]
        public ResourceIdentity Supervisor { get; set; }

        /// <summary>
        /// Gets or sets the category Identity.
        /// </summary>        
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Show Only supervisors from groups as level 0
        /// </summary>
        [DataMember]
        public bool ShowGroupSupervisorsOnly { get; set; }
    }
}
