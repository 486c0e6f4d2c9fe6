namespace Agility.Sdk.Model.Nodes
{
    using System.ComponentModel;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;
    using NodeEntity = DalsaTix.Core.Model.Nodes;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the identity of a node in the SDK. Contains an ID and NodeType
    /// member used to uniquely identify a given node in a process.
    /// </summary>
    [DataContract(
    Name = "NodeIdentity",
    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<NodeEntity.NodeIdentity>
    {
        /// <summary>
        /// This holds members the contract does not know, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private short id;
        private string name;
        private short nodeType;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Id of an sdk node.
        /// </summary>
        /// <value>The Id of an Sdk node.</value>
        [DataMember(
        Name = "Id",
        Order = 1,
        IsRequired = false)]
        public short Id 
        {
            get
            {
                return this.id;
            }

            set
            {
                // Every set raises PropertyChanged whether or not the value changed, so
                // ConvertFromCoreModel raises three events per call.
                id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the Name of an sdk node.
        /// </summary>
        /// <value>The Name of an Sdk node.</value>
        [DataMember(
        Name = "Name",
        Order = 2,
        IsRequired = false)]
        public string Name 
        { 
            get
            {
                return name; 
            }

            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the type of node this identity represents.
        /// </summary>
        /// <value>The type of node this identity represents.</value>
        [DataMember(
        Name = "NodeType",
        Order = 3,
        IsRequired = false)]
        public short NodeType 
        { 
            get
            {
                return nodeType;
            }

            set
            {
                nodeType = value;
                this.OnPropertyChanged("NodeType");
            }
        } 

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>returns <see cref="NodeEntity.NodeIdentity" /></returns>
        public NodeEntity.NodeIdentity ConvertToCoreModel()
        {
            // NodeType is cast to the core enum without a range check, so any short passes
            // through. Id and Name are copied as is.
            return new NodeEntity.NodeIdentity { Id = this.Id, Name = this.Name, NodeType = (DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">if the input parameter is null.</exception>
        public void ConvertFromCoreModel(NodeEntity.NodeIdentity coreModelObject)
        {
            // Null is rejected before any member is touched, so a failed call raises no events.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // Casting the enum to short is unchecked by default, so only enum values within short
            // range round-trip.
            this.NodeType = (short)coreModelObject.NodeType;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that one removed by another thread between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
