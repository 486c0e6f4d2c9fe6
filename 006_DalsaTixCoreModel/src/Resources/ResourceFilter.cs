using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
    public class ResourceFilter
    {
        public ResourceFilter()
        {
            this.Initialize();
        }
        
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
        
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }
        
        [DataMember]
        public ServerIdentity ServerIdentity { get; set; }
        
        [DataMember]
        public bool OrderByName { get; set; }

        /// <summary>
        /// Using the original resource call that was in the Fetch Resource, meaning the FetchResourceOld method.
        /// </summary>
        [DataMember]
        public bool OldStyleResourceCall { get; set; }
        
        [DataMember]
        public bool GroupsOnly { get; set; }
        
        [DataMember]
        public Int16 SecurityLevelMax { get; set; }
        
        [DataMember]
        public Int16 SkillLevelMax { get; set; }
        
        [DataMember]
        public Int16 SkillLevelMin { get; set; }
        
        [DataMember]
        public Boolean UseSkillLevel { get; set; }
        
        [DataMember]
        public Boolean UseSecurityLevel { get; set; }
        
        [DataMember]
        public Boolean UseGroupResourceId { get; set; }
        
        [DataMember]
        public Boolean GetRuntimeResources { get; set; }
        
        [DataMember]
        public string GroupResourceId { get; set; }

        [DataMember]
        public string GroupResourceName { get; set; }
        
        [DataMember]
        public Int16 ResourceType { get; set; }
        
        [DataMember]
        public String SearchText { get; set; }

        /// <summary>
        /// Get resources in subcategories.
        /// </summary>
        /// <value>Get resources in subcategories.</value>
        [DataMember]
        public bool GetResourcesInSubcategories { get; set; }

        [DataMember]
        public String CallingResourceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to return the supervisor of groups which the CallingResourceId is a member of.
        /// These will be returned only as resources of type Worker. The CallingResourceId will be looked up in the directory to get its member of attribute.
        /// </summary>
        /// <value>
        /// <c>true</c> if get group supervisors; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public Boolean GetGroupSupervisors { get; set; }

        /// <summary>
        /// Members not assigned here keep the language defaults: ServerIdentity and
        /// CallingResourceId are null, and GetRuntimeResources and GetGroupSupervisors are false.
        /// </summary>
        private void Initialize()
        {
            this.OrderByName = true;
            this.OldStyleResourceCall = false;
            this.GroupsOnly = false;
            // The level limits default to a security maximum of 10 and a skill range of 1 to 10.
            // They are paired with Use flags that start false.
            this.SecurityLevelMax = 10;
            this.SkillLevelMax = 10;
            this.SkillLevelMin = 1;
            this.UseSecurityLevel = false;
            this.UseSkillLevel = false;
            this.UseGroupResourceId = false;
            this.GroupResourceId = string.Empty;
            this.GroupResourceName = string.Empty;
            ResourceIdentity = new ResourceIdentity();
            CategoryIdentity = new CategoryIdentity();
            // ResourceType starts at -1 rather than 0 unless the caller sets it.
            ResourceType = -1;
            SearchText = string.Empty;
            GetResourcesInSubcategories = false;
        }

        /// <summary>
        /// This runs before members are read, since the serializer skips the constructor. A payload
        /// that omits a member keeps the defaults above, for example OrderByName true and
        /// SkillLevelMin 1, instead of false and 0.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
