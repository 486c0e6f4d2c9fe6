namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Integration;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The contract name is set explicitly, so the wire name stays "KapowRobotIdentity" even if the
    /// class is renamed.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [DataContract(Name = "KapowRobotIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KapowRobotIdentity :
        IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity>
    {
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="KapowRobotIdentity"/> class.
        /// </summary>
        public KapowRobotIdentity()
        {
            // A robot built in code starts with an empty project and an empty name. The data
            // contract serializer does not run this constructor, so a received robot whose message
            // omits Project has a null Project.
            this.Project = new KapowProjectIdentity();
            this.name = string.Empty;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        [DataMember(Name = "Project", IsRequired = false, Order = 2)]
        public KapowProjectIdentity Project { get; set; }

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
        public DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity kapowRobotIdentity = new DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity();

            // When Project is null, the core robot's Project is left at whatever the core
            // constructor gives it.
            if (this.Project != null)
            {
                kapowRobotIdentity.Project = new DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity();
                kapowRobotIdentity.Project = this.Project.ConvertToCoreModel();
            }

            // Name is copied as-is, including null.
            kapowRobotIdentity.Name = this.Name;
            return kapowRobotIdentity;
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity coreModelObject)
        {
            // Rejects a null source before anything is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core project leaves the current Project untouched rather than clearing it.
            if (coreModelObject.Project != null)
            {
                // An existing Project instance is reused. Anything else holding a reference to it
                // sees the new name.
                if (this.Project == null)
                {
                    this.Project = new KapowProjectIdentity();
                }

                Project.ConvertFromCoreModel(coreModelObject.Project);
            }

            // Overwrites the empty-string default, even with null.
            this.Name = coreModelObject.Name;
        }
        #endregion

        /// <summary>
        /// This method is used to update the property value.
        /// </summary>        
        /// <param name="propertyName">Name of the Property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
