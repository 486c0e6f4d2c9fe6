namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ResourceProcessSkillLevel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceProcessSkillLevel : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 3, IsRequired = false)]
        public int SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the skill level name.
        /// </summary>
        [DataMember(Name = "SkillLevelName", Order = 4, IsRequired = false)]
        public string SkillLevelName { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember(Name = "Comment", Order = 5, IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the last modified date time.
        /// </summary>
        [DataMember(Name = "LastModifiedDateTime", Order = 6, IsRequired = false)]
        public System.DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.SkillLevel = this.SkillLevel;
            coreModelObject.SkillLevelName = this.SkillLevelName;
            coreModelObject.Comment = this.Comment;
            coreModelObject.LastModifiedDateTime = this.LastModifiedDateTime;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceProcessSkillLevel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            this.SkillLevel = coreModelObject.SkillLevel;
            this.SkillLevelName = coreModelObject.SkillLevelName;
            this.Comment = coreModelObject.Comment;
            this.LastModifiedDateTime = coreModelObject.LastModifiedDateTime;
        }
    }
}
