namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;


    /// <summary>
    /// Represents the SkillLevel class.
    /// </summary>
   [DataContract(Name = "SkillLevel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class SkillLevel : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SkillLevel>
   {
      private short level;

      private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillLevel"/> class.
        /// </summary>
        public SkillLevel()
        {
            // Starting with an empty identity lets ConvertFromCoreModel fill it in place. A null
            // here, which a caller or deserialization can leave, is covered by the checks in both
            // conversions.
            this.LastModifiedResource = new ResourceIdentity();
        }

        /// <summary>
        /// Gets or sets the Level.
        /// </summary>
        /// <value>
        /// The Level.
        /// </value>
        [DataMember(Name = "Level", Order = 1, IsRequired = false)]
        public short Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>
        /// The Name.
        /// </value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        /// <value>
        /// The last modified date.
        /// </value>
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        /// <value>
        /// The last modified resource.
        /// </value>
        [DataMember(Name = "LastModifiedResource", Order = 2, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.SkillLevel ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.SkillLevel coreModelSkillLevel =
                new DalsaTix.Core.Model.Server.SkillLevel();
            coreModelSkillLevel.Level = this.Level;
            coreModelSkillLevel.Name = this.Name;
            // The date is copied with its Kind unchanged. An unset date on either side travels as
            // DateTime.MinValue rather than as an absent value.
            coreModelSkillLevel.LastModifiedDate = this.LastModifiedDate;
            // A null LastModifiedResource leaves the core model's own value for that property
            // untouched rather than forcing null.
            if(this.LastModifiedResource != null)
            {
                coreModelSkillLevel.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }
            return coreModelSkillLevel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SkillLevel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Level = coreModelObject.Level;
            this.Name = coreModelObject.Name;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            // When the core model carries no resource, whatever identity this object already holds
            // is kept, so a reused instance can keep a stale modifier.
            if (coreModelObject.LastModifiedResource != null)
            {
                // Deserialization does not run the constructor, so the property can be null here
                // even though the constructor always sets it.
                if (this.LastModifiedResource == null)
                {
                    this.LastModifiedResource = new ResourceIdentity();
                }
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
            
        }
   }
}
