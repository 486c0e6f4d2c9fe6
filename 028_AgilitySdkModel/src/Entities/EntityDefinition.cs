namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an Entity Definition
    /// </summary>
    [DataContract(Name = "EntityDefinition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityDefinition : IExtensibleDataObject, INotifyPropertyChanged
        , ICoreModelConvertible<SPPEntityDefinition>
    {
        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Identity of the Category the Enitity Definition belogs to
        /// </summary>
        private CategoryIdentity categoryIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDefinition" /> class.
        /// </summary>
        public EntityDefinition()
        {
            // Every nested object is created up front because ConvertToCoreModel and
            // ConvertFromCoreModel call into them without null checks.
            this.EntityDefinitionIdentity = new EntityDefinitionIdentity();
            this.Category = new CategoryIdentity();
            this.EventProcess = new ProcessIdentity();
            this.Entity = new Entity();
            // DateTime.Now is local time. This value is sent as it stands unless
            // ConvertFromCoreModel overwrites it.
            LastModifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the entity definition identity.
        /// </summary>
        /// <value>The entity definition identity.</value>
        [DataMember(Name = "EntityDefinitionIdentity", Order = 1, IsRequired = false)]
        public EntityDefinitionIdentity EntityDefinitionIdentity { get; set; }

        /// <summary>
        /// Gets or sets the CategoryIdentity identity..
        /// </summary>
        /// <value>The given category where the Enitity Definition belogs to.</value>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category
        {
            get
            {
                return this.categoryIdentity;
            }
            set
            {
                // PropertyChanged is raised only when the != test sees a different value, so
                // assigning the same reference is silent. Category is the only property here that
                // raises the event.
                if (this.categoryIdentity != value)
                {
                    this.categoryIdentity = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// Gets or sets the entity definition name.
        /// </summary>
        /// <value>The entity definition name.</value>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the entity definition description.
        /// </summary>
        /// <value>The entity definition description.</value>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>The entity.</value>
        [DataMember(Name = "Entity", Order = 5, IsRequired = false)]
        public Entity Entity { get; set; }

        /// <summary>
        /// Gets or sets the last modified date (ReadOnly)
        /// </summary>
        /// <value>The LastModified date.</value>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        /// <value>The LastModified user.</value>
        [DataMember(Name = "LastModifiedUser", Order = 7, IsRequired = false)]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this EntityDefinition has entity instances.
        /// This is read only. Setting this will be ignored on add & update EntityDefinition.
        /// </summary>
        [DataMember(Name = "HasInstances", Order = 8, IsRequired = false)]
        public bool? HasInstances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EntityDefinition"/> is audit logging.
        /// </summary>
        /// <value><c>true</c> if [audit log]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AuditLog", Order = 9, IsRequired = false)]
        public bool AuditLog { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the type: Behavior(true) or Persistent(false).
        /// </summary>
        [DataMember(Name = "EntityType", Order = 10, IsRequired = false)]
        public bool EntityType { get; set; }

        /// <summary>
        /// Gets or sets the EventProcess.
        /// </summary>
        /// <value>The event process.</value>
        [DataMember(Name = "EventProcess", Order = 11, IsRequired = false)]
        public ProcessIdentity EventProcess { get; set; }

        /// <summary>
        /// Gets or sets the EventProcess name or creates one if Identity is empty.
        /// </summary>
        /// <value>The event process.</value>
        [DataMember(Name = "EventProcessName", Order = 12, IsRequired = false)]
        public string EventProcessName { get; set; }

        /// <summary>
        /// Gets or sets the GroupName.
        /// </summary>
        /// <value>The GroupName.</value>
        [DataMember(Name = "GroupName", Order = 13, IsRequired = false)]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the GroupId.
        /// </summary>
        /// <value>The GroupId.</value>
        [DataMember(Name = "GroupId", Order = 14, IsRequired = false)]
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [create new case type].
        /// </summary>
        /// <value><c>true</c> if [create new case type]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "CreateNewEventProcess", Order = 15, IsRequired = false)]
        public bool CreateNewEventProcess { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The instance of ExtensionDataObject.</value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>SPPEntityDefinition.</returns>
        public SPPEntityDefinition ConvertToCoreModel()
        {
            SPPEntityDefinition sppEntityDefinition = new DalsaTix.Core.Model.Entities.SPPEntityDefinition();
            sppEntityDefinition.AuditLog = this.AuditLog;
            // Category, Entity and EntityDefinitionIdentity are dereferenced without a check.
            // Setting any of them to null before converting makes this method fail.
            sppEntityDefinition.Category = this.Category.ConvertToCoreModel();
            sppEntityDefinition.CreateNewEventProcess = this.CreateNewEventProcess;
            sppEntityDefinition.Description = this.Description;
            sppEntityDefinition.Entity = this.Entity.ConvertToCoreModel();
            sppEntityDefinition.Identity = this.EntityDefinitionIdentity.ConvertToCoreModel();
            // CreateNewEventProcess takes precedence. When it is true, the identity in
            // EventProcess is ignored, and only the name is written into the EventProcess the core
            // object already holds. AutomaticallyPopulate is cleared only on this path.
            if (this.CreateNewEventProcess)
            {
                sppEntityDefinition.EventProcess.Name = this.EventProcessName;
                sppEntityDefinition.EventProcess.AutomaticallyPopulate = false;
            }
            else if (this.EventProcess != null)
            {
                // When the flag is false and EventProcess is null, the core EventProcess stays as
                // the core type created it.
                sppEntityDefinition.EventProcess = this.EventProcess.ConvertToCoreModel();
            }

            sppEntityDefinition.HasInstances = this.HasInstances;
            sppEntityDefinition.LastModifiedDate = this.LastModifiedDate;
            sppEntityDefinition.LastModifiedUser = this.LastModifiedUser;
            sppEntityDefinition.EntityType = this.EntityType;
            return sppEntityDefinition;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(SPPEntityDefinition coreModelObject)
        {
            // A null core object leaves this instance unchanged and raises nothing. The other
            // converters in these classes validate the argument instead.
            if (coreModelObject != null)
            {
                this.AuditLog = coreModelObject.AuditLog;
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
                this.CreateNewEventProcess = coreModelObject.CreateNewEventProcess;
                this.Description = coreModelObject.Description;
                // When the core Entity is null, the current Entity is kept instead of being
                // cleared.
                if (coreModelObject.Entity != null)
                {
                    this.Entity.ConvertFromCoreModel(coreModelObject.Entity);
                }

                // The core Identity is passed on unchecked.
                // EntityDefinitionIdentity.ConvertFromCoreModel validates it.
                this.EntityDefinitionIdentity.ConvertFromCoreModel(coreModelObject.Identity);
                this.HasInstances = coreModelObject.HasInstances;
                this.LastModifiedDate = coreModelObject.LastModifiedDate;
                this.LastModifiedUser = coreModelObject.LastModifiedUser;
                this.EntityType = coreModelObject.EntityType;
                // EventProcessName is taken from the core event process so that a later
                // ConvertToCoreModel with CreateNewEventProcess set sends the same name. When the
                // core EventProcess is null, both properties keep their previous values.
                if (coreModelObject.EventProcess != null)
                {
                    this.EventProcess.ConvertFromCoreModel(coreModelObject.EventProcess);
                    this.EventProcessName = coreModelObject.EventProcess.Name;
                }
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null test and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
