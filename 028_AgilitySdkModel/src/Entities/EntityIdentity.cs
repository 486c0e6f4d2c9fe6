namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Entities;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Identity Definition for  Entity.
    /// </summary>
    [DataContract(Name = "EntityIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityIdentity : IExtensibleDataObject, ICoreModelConvertible<EntityRef>
    {
        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// Backing field for Name, needed because its setter raises PropertyChanged.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityIdentity" /> class.
        /// </summary>
        public EntityIdentity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityIdentity" /> class.
        /// </summary>
        /// <param name="entityIdentity">The instance of SDK Model EntityIdentity from which the 
        /// SDK Model EntityIdentity is to be initialized.</param>
        public EntityIdentity(EntityIdentity entityIdentity)
            : this()
        {
            // Unlike the other copy constructors here, a null source is accepted and leaves Id and
            // Name null.
            if (entityIdentity != null)
            {
                this.Id = entityIdentity.Id;
                // Name is assigned through its setter, but no handler can be attached yet, so the
                // event reaches no one.
                this.Name = entityIdentity.Name;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The identifier.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // The event is raised on every assignment, even when the value is the same. Id
                // raises nothing.
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }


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
        /// <returns>EntityRef.</returns>
        public EntityRef ConvertToCoreModel()
        {
            EntityRef entityRef = new EntityRef();
            // The SDK Id corresponds to EntityRef.ID.
            entityRef.ID = this.Id;
            entityRef.Name = this.Name;
            return entityRef;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(EntityRef coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.ID;
            // Assigning through the Name setter raises PropertyChanged to any listener.
            this.Name = coreModelObject.Name;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot leave a null
            // delegate between the test and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
