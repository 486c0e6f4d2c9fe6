namespace Agility.Sdk.Model.DocumentContainer
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core.Model.DocumentContainer;
    /// <summary>
    /// A class representing a DocumentContainerIdentity.
    /// </summary>
    [DataContract(Name = "DocumentContainerIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentContainerIdentity : IExtensibleDataObject, INotifyPropertyChanged,
        ICoreModelConvertible<Core.DocumentContainerIdentity>
    {

        #region Constructor

        public DocumentContainerIdentity()
        {

        }

        #endregion

        /// <summary>
        /// A named event used to notify consumers that a data property value
        /// has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Id of the container.
        /// </summary>
        [DataMember]
        public string Id
        {
            // These are auto-properties, so changing Id, Name or Scope does not raise
            // PropertyChanged.
            get;
            set;
        }

        /// <summary>
        /// Name of the container.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Scope of the container.
        /// </summary>
        [DataMember]
        public short Scope
        {
            // Scope is copied between the models as the raw short in both directions, with no
            // range check.
            get;
            set;
        }

        /// <summary>
        /// Extension data object used for managing serialized data not defined in the schema.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Converts the object to its Core Model equivalent.
        /// </summary>
        /// <returns>Core Model equivalent of type DalsaTix.Core.Model.DocumentContainer.DocumentContainerIdentity.</returns>
        public DalsaTix.Core.Model.DocumentContainer.DocumentContainerIdentity ConvertToCoreModel()
        {
            // A plain field copy in which a null Id or Name passes through as null.
            var coreModelObject = new Core.DocumentContainerIdentity
            {
                Id = Id,
                Name = Name,
                Scope = Scope,
            };

            return coreModelObject;
        }

        /// <summary>
        /// Converts from its Core Model equivalent to the SDK model equivalent (current object).
        /// </summary>
        /// <param name="coreModelObject">The DalsaTix.Core.Model.DocumentContainer.DocumentContainerIdentity core model object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentContainer.DocumentContainerIdentity coreModelObject)
        {
            // A null argument stops the conversion before any property is assigned, so the
            // identity is left unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Unlike the rule classes, every property is overwritten, so null values from the core
            // object replace current ones.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Scope = coreModelObject.Scope;
        }


        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
    }
}
