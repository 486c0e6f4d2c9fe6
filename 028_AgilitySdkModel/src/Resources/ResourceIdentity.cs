namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Resource identity
    /// </summary>
    /// <remarks>
    /// This object is used to identify resource objects like groups, worker, etc.
    /// </remarks>
    [DataContract(Name="ResourceIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ResourceIdentity : INotifyPropertyChanged,
		ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceIdentity"/> class.
        /// </summary>
        public ResourceIdentity()
        {
            // Deserialization skips this constructor, so Id and Name may be null on a received
            // instance. Here Name goes through its setter before any handler can be attached.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceIdentity"/> class.
        /// </summary>
        /// <param name="resourceIdentity">Identity of the resource.</param>
        public ResourceIdentity(ResourceIdentity resourceIdentity)
            : this()
        {
            // A null source leaves the empty Id and Name and the ResourceType of 0 from the
            // default constructor.
            if (resourceIdentity != null)
            {
                this.Id = resourceIdentity.Id;
                this.Name = resourceIdentity.Name;
                this.ResourceType = resourceIdentity.ResourceType;
            }
        }

        /// <summary>
        /// Occurs when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        private string name;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set
            {
                // The string comparison is by value, so assigning an equal string raises no
                // PropertyChanged. Id and ResourceType never raise it.
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the resource.
        /// </summary>
        /// <value>The type of the resource.</value>
        [DataMember(Name = "ResourceType", Order = 3, IsRequired = false)]
        public short ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
            resourceIdentity.Id = this.Id;
            resourceIdentity.Name = this.Name;
            resourceIdentity.ResourceType = DalsaTix.Core.Model.Enumerations.Enums.ConvertToEnum<ResourceType>(this.ResourceType);
            return resourceIdentity;
		}

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // During this copy only Name can raise PropertyChanged, and only when the new name
            // differs.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // Casting back to short wraps if the enum value exceeds the short range.
            this.ResourceType = (short)coreModelObject.ResourceType;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // This returns null for an instance deserialized without a Name element.
            return this.Name;
        }

        #region Event Wrappers

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, args);
            }
        }

        #endregion
    }
}
