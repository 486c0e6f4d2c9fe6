/*
 * Serializable SDK identity of a package deployment: an Id and Name pair, each raising
 * PropertyChanged when set. ConvertToCoreModel returns a new core identity with both strings
 * copied. ConvertFromCoreModel overwrites this instance's values in place, which is how
 * PackageDeployment.ConvertFromCoreModel refreshes its existing Identity.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;

namespace Agility.Sdk.Model.SpaPackages
{
    [KnownType(typeof(PackageDeploymentIdentity))]
    [DataContract(Name = "PackageDeploymentIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeploymentIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity>
    {
        private string id;
        private string name;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts with empty strings so a fresh identity never holds null values; the setters raise
        /// PropertyChanged here, but no handler can be attached yet.
        /// </summary>
        public PackageDeploymentIdentity()
        {
            Id = string.Empty;
            Name = string.Empty;
        }
        
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity();
            result.Id = Id;
            result.Name = Name;
            return result;
        }

        /// <summary>
        /// Raises PropertyChanged for Id and then Name even when the values are unchanged, and null
        /// strings on the core object are copied as they are.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the handler from turning null between the check and the call if
            // a subscriber detaches.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
