/*
 * Serializable identity of a variable, holding an id and a name that map to the core
 * VariableIdentity's Id and DisplayName. Property setters raise PropertyChanged for binding. The
 * KnownType and XmlInclude attributes let VariableIdentity2 instances travel wherever this type is
 * declared, under both the data contract serializer and XmlSerializer. A collection contract for
 * lists of these identities is declared alongside.
 */
namespace Agility.Sdk.Model.Variables
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Xml.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    
	[XmlInclude(typeof(VariableIdentity2))]
	[KnownType(typeof(VariableIdentity2))]
    [DataContract(Name = "VariableIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableIdentity>
    {
        private string id;
        private string name;
    
        /// <summary>
        /// Both values start as empty strings, not null.
        /// </summary>
        public VariableIdentity()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
        }
    
        /// <summary>
        /// Does not chain to the parameterless constructor, so a null argument leaves Id and Name
        /// null rather than empty.
        /// </summary>
        public VariableIdentity(VariableIdentity variableIdentity)
        {
            if (variableIdentity != null)
            {
                this.Id = variableIdentity.Id;
                this.Name = variableIdentity.Name;
            }
        }
    
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id  
        {
              get { return this.id; }
              set { this.id = value; OnPropertyChanged("Id");}
         }
            
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name  
        {
              get { return this.name; }
              set { this.name = value; OnPropertyChanged("Name");}
         }
            
        public ExtensionDataObject ExtensionData { get; set; } 
        
        #region Methods
    
        public DalsaTix.Core.Model.Variables.VariableIdentity ConvertToCoreModel()
        {
            // Name is written to the core DisplayName, and the reverse conversion reads
            // DisplayName back into Name.
            return new DalsaTix.Core.Model.Variables.VariableIdentity {Id = this.Id, DisplayName = this.Name};
        }
    
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
    
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.DisplayName;
            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            var handler = this.PropertyChanged;
            
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    
        #endregion
    }

	/// <summary>
	/// Serialized as a named list; the element type and its core counterpart are given as the
	/// BaseCollection type arguments.
	/// </summary>
	[CollectionDataContract(Name = "VariableIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableIdentityCollection: BaseCollection<VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> 
    {
    }
}
