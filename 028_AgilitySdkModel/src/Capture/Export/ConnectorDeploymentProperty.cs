/*
 * Carries one connector deployment setting across a data contract, tagged with the process,
 * document type and connector it applies to, and converts it to and from the matching core model
 * type. Each property setter stores the value and then raises PropertyChanged through
 * OnPropertyChanged, so bound views see every assignment, including those made by
 * ConvertFromCoreModel. The two conversion methods copy all thirteen values one to one.
 * ExtensionData and event subscribers stay with the SDK object and are not carried to the core
 * object.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// The serializer writes members by ascending Order and, among equal Order values, by name. The
    /// wire order is ProcessId, ProcessName, ConnectorId, DocumentTypeId, then ConnectorName,
    /// DocumentTypeName, Property, then ConnectorType, Value, then Override, PasswordChanged,
    /// Encrypted, Encrypted2. Members marked IsRequired make deserialization fail with a
    /// SerializationException when their element is absent.
    /// </summary>
    [DataContract(Name = "ConnectorDeploymentProperty", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ConnectorDeploymentProperty : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty>
    {
        #region Private Members

        /// <summary>
        /// Backing fields for the properties below. Reads and writes pass straight through with no
        /// validation or trimming, so a null string is kept as null.
        /// </summary>
        string processId;
        private string processName;
        private string documentTypeId;
        private string documentTypeName;
        private string connectorId;
        private string connectorName;
        private string connectorType;
        private string property;
        private string propertyValue;
        private bool overrride;
        private bool passwordChanged;
        private bool encrypted;
        private bool encrypted2;

        #endregion

        #region Public Members

        [DataMember(Name = "ProcessId", Order = 1, IsRequired = true)]
        public string ProcessId
        {
            get { return processId; }
            set
            {
                processId = value;
                OnPropertyChanged("ProcessId");
            }
        }

        [DataMember(Name = "ProcessName", Order = 2, IsRequired = true)]
        public string ProcessName
        {
            get { return processName; }
            set
            {
                processName = value;
                OnPropertyChanged("ProcessName");
            }
        }

        [DataMember(Name = "DocumentTypeId", Order = 3, IsRequired = true)]
        public string DocumentTypeId
        {
            get { return documentTypeId; }
            set
            {
                documentTypeId = value;
                OnPropertyChanged("DocumentTypeId");
            }
        }

        [DataMember(Name = "DocumentTypeName", Order = 4, IsRequired = true)]
        public string DocumentTypeName
        {
            get { return documentTypeName; }
            set
            {
                documentTypeName = value;
                OnPropertyChanged("DocumentTypeName");
            }
        }

        [DataMember(Name = "ConnectorId", Order = 3, IsRequired = true)]
        public string ConnectorId
        {
            get { return connectorId; }
            set
            {
                connectorId = value;
                OnPropertyChanged("ConnectorId");
            }

        }

        [DataMember(Name = "ConnectorName", Order = 4, IsRequired = true)]
        public string ConnectorName
        {
            get { return connectorName; }
            set
            {
                connectorName = value;
                OnPropertyChanged("ConnectorName");
            }
        }

        [DataMember(Name = "ConnectorType", Order = 5, IsRequired = true)]
        public string ConnectorType
        {
            get { return connectorType; }
            set
            {
                connectorType = value;
                OnPropertyChanged("ConnectorType");
            }
        }

        [DataMember(Name = "Property", Order = 4, IsRequired = true)]
        public string Property
        {
            get { return property; }
            set
            {
                property = value;
                OnPropertyChanged("Property");
            }
        }

        /// <summary>
        /// The text is stored as given. The Encrypted flags beside it are plain values, and this
        /// class does not act on them.
        /// </summary>
        [DataMember(Name = "Value", Order = 5, IsRequired = true)]
        public string Value
        {
            get { return propertyValue; }
            set
            {
                propertyValue = value;
                OnPropertyChanged("Value");

            }
        }

        [DataMember(Name = "Override", Order = 6, IsRequired = true)]
        public bool Override
        {
            get { return overrride; }
            set
            {
                overrride = value;
                OnPropertyChanged("Override");
            }
        }

        [DataMember(Name = "PasswordChanged", Order = 7, IsRequired = true)]
        public bool PasswordChanged
        {
            get { return passwordChanged; }
            set
            {
                passwordChanged = value;
                OnPropertyChanged("PasswordChanged");
            }
        }

        [DataMember(Name = "Encrypted", Order = 8, IsRequired = true)]
        public bool Encrypted
        {
            get { return encrypted; }
            set
            {
                encrypted = value;
                OnPropertyChanged("Encrypted");
            }
        }

        /// <summary>
        /// This is the only optional member, so payloads that lack it still deserialize and leave
        /// it false.
        /// </summary>
        [DataMember(Name = "Encrypted2", Order = 9, IsRequired = false)]
        public bool Encrypted2
        {
            get { return encrypted2; }
            set
            {
                encrypted2 = value;
                OnPropertyChanged("Encrypted2");
            }
        }

        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event is not a data member, so its subscribers are neither serialized nor copied by
        /// the conversion methods.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IExtensibleDataObject Implimentation

        /// <summary>
        /// Holds elements the serializer read but has no member for, so they are written back when
        /// this object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads through the public getters, so no events are raised. A null string stays null on
        /// the new core object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty
            {
                ProcessId = this.ProcessId,
                ProcessName = this.ProcessName,
                DocumentTypeId = this.DocumentTypeId,
                DocumentTypeName = this.DocumentTypeName,
                ConnectorId = this.ConnectorId,
                ConnectorName = this.ConnectorName,
                ConnectorType = this.ConnectorType,
                Property = this.Property,
                Value = this.Value,
                Override = this.Override,
                PasswordChanged = this.PasswordChanged,
                Encrypted = this.Encrypted,
                Encrypted2 = this.Encrypted2,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty coreModelObject)
        {
            // The argument is validated before the first assignment, so a rejected argument leaves
            // every property as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment goes through a setter, so a full copy raises PropertyChanged
            // thirteen times, once per property and in this order, even where the new value equals
            // the old one.
            this.ProcessId = coreModelObject.ProcessId;
            this.ProcessName = coreModelObject.ProcessName;
            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            this.DocumentTypeName = coreModelObject.DocumentTypeName;
            this.ConnectorId = coreModelObject.ConnectorId;
            this.ConnectorName = coreModelObject.ConnectorName;
            this.ConnectorType = coreModelObject.ConnectorType;
            this.Property = coreModelObject.Property;
            this.Value = coreModelObject.Value;
            this.Override = coreModelObject.Override;
            this.PasswordChanged = coreModelObject.PasswordChanged;
            this.Encrypted = coreModelObject.Encrypted;
            this.Encrypted2 = coreModelObject.Encrypted2;
        }



        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // delegate, even if the last handler unsubscribes on another thread in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
