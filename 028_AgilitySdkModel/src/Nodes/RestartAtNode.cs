/*
 * Carries a node reference made of a short id, a name, a node type held as a short, the identity
 * of the process containing the node, and an optional parent of the same type, so one instance can
 * head a chain of ancestors. It implements IExtensibleDataObject, so DataContractSerializer keeps
 * members it does not recognise in ExtensionData. Both conversion methods follow the parent chain
 * recursively to and from the core model's restart node. Copy makes a shallow duplicate that
 * shares its parent and process identity with the source.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class is used to represent a restart at node.
    /// </summary>
    [DataContract(Name = "RestartAtNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestartAtNode : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.RestartAtNode>
    {
        #region Member variables
        /// <summary>
        /// Copy writes this field directly, bypassing the Id setter and its notification.
        /// </summary>
        private short id;
        private string name;
        private short type;
        private ProcessIdentity processIdentity = new ProcessIdentity();
        /// <summary>
        /// The conversions recurse through this chain until they reach a null parent, so the chain
        /// must end rather than loop back to an earlier node.
        /// </summary>
        private RestartAtNode parentNode;
        #endregion

        #region INotifyPropertyChanged interface

        /// <summary>
        /// Occurs when a  property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// The default constructor.
        /// </summary>
        public RestartAtNode()
        {
            // Goes through the setter, so a new instance always starts with a non-null
            // ProcessIdentity.
            this.ProcessIdentity = new ProcessIdentity();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The variable "Id"
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public short Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// The node "Name"
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The node "Type"
        /// </summary>
        [DataMember(Name = "NodeType", Order = 3, IsRequired = false)]
        public short NodeType
        {
            get { return this.type; }
            set { this.type = value; this.OnPropertyChanged("NodeType"); }
        }

        /// <summary>
        /// The name of the process the node resides in
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 4, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get { return this.processIdentity; }
            set { this.processIdentity = value; this.OnPropertyChanged("ProcessIdentity"); }
        }

        /// <summary>
        /// The parent node
        /// </summary>
        [DataMember(Name = "ParentNode", Order = 5, IsRequired = false)]
        public RestartAtNode ParentNode
        {
            get { return parentNode; }
            set { parentNode = value; OnPropertyChanged("ParentNode"); }
        }

        #endregion

        #region IExtensibleDataObject interface

        /// <summary>
        /// The extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Nodes.RestartAtNode ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.RestartAtNode coreModelObject = new DalsaTix.Core.Model.Nodes.RestartAtNode();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            // The short is widened to int and then cast to the enum; for example, 3 becomes the
            // NodeType member with value 3. A number with no matching member still converts,
            // because enum casts are not checked.
            coreModelObject.NodeType = (DalsaTix.Core.Model.Enumerations.NodeType)(int)this.NodeType;

            if (this.ProcessIdentity != null)
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();

            // Recursive: each ancestor is converted by its own nested call, so a chain of three
            // parents makes three nested calls.
            if(this.ParentNode != null)
                coreModelObject.ParentNode = this.ParentNode.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.RestartAtNode coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // In an unchecked context, an enum value above 32767 would wrap to a negative short
            // here.
            this.NodeType = (short)(int)coreModelObject.NodeType;

            // ParentNode is rebuilt before ProcessIdentity. A null core parent or process identity
            // leaves the current value untouched, including the ProcessIdentity the constructor
            // created.
            if (coreModelObject.ParentNode != null)
            {
                ParentNode = new RestartAtNode();
                ParentNode.ConvertFromCoreModel(coreModelObject.ParentNode);
            }

            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
        }
        #endregion

        #region Notification methods

        /// <summary>
        /// Notifies observers that select properties have changed by invoking PropertyChanged.
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            var tmp = PropertyChanged;
            if (tmp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                tmp(this, e);
            }
        }
        #endregion

        /// <summary> 
        /// Creates a new copy of an existing RestartAtNode object. 
        /// </summary>
        public static RestartAtNode Copy(RestartAtNode sourceRestartAtNode)
        {
            // With a null source, the result is a default instance with its own empty
            // ProcessIdentity.
            RestartAtNode restartAtNode = new RestartAtNode();

            if (sourceRestartAtNode != null)
            {
                restartAtNode.id = sourceRestartAtNode.Id;
                restartAtNode.Name = sourceRestartAtNode.Name;
                restartAtNode.NodeType = sourceRestartAtNode.NodeType;
                // Shallow copy: ParentNode and ProcessIdentity are the same objects as the
                // source's, so changing either of them through the copy also changes the source.
                // ExtensionData is not copied.
                restartAtNode.ParentNode = sourceRestartAtNode.ParentNode;
                restartAtNode.ProcessIdentity = sourceRestartAtNode.ProcessIdentity;
            }

            return restartAtNode;
        }
    }
}
