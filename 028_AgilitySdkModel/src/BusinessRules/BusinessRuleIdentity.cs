/*
 * Identifies a business rule by Id, Name and Version as a WCF data contract whose setters raise
 * PropertyChanged, and converts that identity to and from the core model. All three members are
 * marked IsRequired, so deserializing a payload that lacks any of them fails.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    [DataContract(Name = "BusinessRuleIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private string name;
        private double version;
        
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        [Identity]
        public string Id
        {
            get
            {
                return id;
            }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one.
            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }
         
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        [DataMember(Name = "Version", Order = 3, IsRequired = true)]
        [Identity]
        public double Version
        {
            get
            {
                return version;
            }
            set
            {
                this.version = value;
                this.OnPropertyChanged("Version");
            }
        }



        /// <summary>
        /// Holds members from newer contract versions that this class does not declare, so
        /// DataContractSerializer can write them back out on a round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity()
            {
                Id = this.Id,

                Name = this.Name,
                Version = this.Version
            };
        }

        /// <summary>
        /// Assigns through the properties, so a subscriber receives three PropertyChanged
        /// notifications, in the order Id, Name, Version.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;

            Name = coreModelObject.Name;

            Version = coreModelObject.Version;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
