using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.ActionMenus
{
    /// <summary>
    /// Provides identifing data specific to sdk actionMenu.
    /// </summary>
    [DataContract(Name = "ActionMenuIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ActionMenuIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuIdentity>
    {
        /// <summary>
        /// A field used to store extended data not defined in the data contract
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The actionMenu identifier
        /// </summary>
        private string id;

        /// <summary>
        /// The actionMenu name
        /// </summary>
        private string name;

        /// <summary>
        /// Declare the PropertyChanged event for use with INotifyPropertyChanged interface
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the implementation of the IExtensibleDataObject for this data contract
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version so a round trip keeps them. It is not
            // passed to the core object.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Gets or sets the actionMenu identifier
        /// </summary>
        [DataMember(Name = "Id", Order = 0)]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                // Notifies on every assignment, including an unchanged value.
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }


        /// <summary>
        /// Gets or sets the actionMenu name
        /// </summary>
        [DataMember(Name = "Name", Order = 1)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        
        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>A Core Model instance</returns>
        public DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuIdentity ConvertToCoreModel()
        {
            // Only Id and Name cross to the core model. Either may be null and is copied as is.
            return new DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuIdentity
            {
                Id = Id,
                Name = Name
            };
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">A Core Model instance</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuIdentity coreModelObject)
        {
            // Null is rejected before Id or Name changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Id and Name are set through the properties, so two PropertyChanged events fire, Id
            // first. A listener on Id still sees the old Name.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        /// <summary>
        /// Send notification that a value has changed for given property
        /// </summary>
        /// <param name="propertyName">Name of the property to notify on has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate guards against an unsubscribe on another thread between the
            // null check and the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
