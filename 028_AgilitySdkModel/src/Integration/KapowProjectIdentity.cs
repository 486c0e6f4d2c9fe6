namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The contract name is set explicitly, so the wire name stays "KapowProjectIdentity" even if
    /// the class is renamed.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [DataContract(Name = "KapowProjectIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KapowProjectIdentity :
        IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity>
    {
        /// <summary>
        /// Starts as null. The robot identity, by contrast, starts its name as an empty string.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="KapowProjectIdentity"/> class.
        /// </summary>
        public KapowProjectIdentity()
        {
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Name is the only data member. It is optional on the wire, so a message without it leaves
        /// Name null.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        #region IExtensibleDataObject

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>  
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Convert to Core Model

        /// <summary>
        /// Convert To Core Model method is used to convert SDK Model to CoreModel
        /// This method converts input from Data Contract Model(SDK Object) 
        /// to Core Model Model (Server side Object)
        /// </summary>
        /// <returns>Instance of C# Model</returns>
        public DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity ConvertToCoreModel()
        {
            // Builds a new core object on every call and leaves this object unchanged.
            return new DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity()
            {
                Name = this.Name
            };
        }
        #endregion

        #region Convert from Core Model

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity coreModelObject)
        {
            // Rejects a null source before the name is copied. A null name on the core object is
            // copied as null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
        #endregion

        /// <summary>
        /// This method is used to update the property value.
        /// </summary>        
        /// <param name="propertyName">Name of the Property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
