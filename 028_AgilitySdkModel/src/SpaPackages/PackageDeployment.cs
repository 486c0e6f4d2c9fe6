/*
 * Serializable SDK form of a package deployment, made up of an identity, a description and its
 * deployment items, with PropertyChanged raised on each property set. ConvertToCoreModel builds a
 * new core object and hands the identity and items to their own ConvertToCoreModel.
 * ConvertFromCoreModel instead copies into the existing Identity and PackageDeploymentItems
 * instances, so both must be non-null for either conversion to work.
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
    [KnownType(typeof (PackageDeployment))]
    [DataContract(Name = "PackageDeployment", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeployment : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageDeployment>
    {
        private PackageDeploymentIdentity identity;
        private string description;
        private PackageDeploymentItems packageDeploymentItems;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates both child objects so that conversions have instances to work on;
        /// DataContractSerializer does not run constructors, so a deserialized object keeps only
        /// what the payload supplies.
        /// </summary>
        public PackageDeployment()
        {
            Identity = new PackageDeploymentIdentity();
            PackageDeploymentItems = new PackageDeploymentItems();
        }

        /// <summary>
        /// Order fixes the element sequence in the serialized form, and IsRequired = false lets the
        /// member be absent.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public PackageDeploymentIdentity Identity
        {
            get { return identity; }
            set
            {
                identity = value;
                OnPropertyChanged("Identity");
            }
        }

        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        [DataMember(Name = "PackageDeploymentItems", Order = 2, IsRequired = false)]
        public PackageDeploymentItems PackageDeploymentItems
        {
            get { return packageDeploymentItems; }
            set
            {
                packageDeploymentItems = value;
                OnPropertyChanged("PackageDeploymentItems");
            }
        }

        public DalsaTix.Core.Model.SpaPackages.PackageDeployment ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.SpaPackages.PackageDeployment();
            result.Identity = Identity.ConvertToCoreModel();
            result.Description = Description;
            result.PackageDeploymentItems = PackageDeploymentItems.ConvertToCoreModel();
            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageDeployment coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The existing child is updated in place, so the Identity and PackageDeploymentItems
            // setters are not called and only Description raises PropertyChanged on this object.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            Description = coreModelObject.Description;
            PackageDeploymentItems.ConvertFromCoreModel(coreModelObject.PackageDeploymentItems);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null handler.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds members the serializer did not recognise, so they are written back out when the
        /// object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
