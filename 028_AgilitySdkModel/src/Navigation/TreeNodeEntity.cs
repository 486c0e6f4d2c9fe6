namespace Agility.Sdk.Model.Navigation
{
    #region Namespaces
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;
    #endregion

    /// <summary>
    /// Represent a navigation menu tab.
    /// </summary>
    [DataContract(Name = TreeNodeEntity.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TreeNodeEntity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.treenodeentity>
    {
        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeEntity"/> class.
        /// </summary>		
        public TreeNodeEntity()
        {
            // Both members are created here because ConvertFromCoreModel fills them without null
            // checks. Replacing either with null makes that call throw NullReferenceException.
            this.Properties = new MenuProperties();
            this.TreeNode = new TreeNodeCollection();
        }

        #endregion

        #region Constants.

        /// <summary>
        /// The DataContractName of the TreeNodeEntity class.
        /// </summary>
        private const string DataContractName = "TreeNodeEntity";

        #endregion

        #region Members.

        /// <summary>
        /// An object that can hold unknown data.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// Contain the value of the TreeNodeEntity.Properties property.
        /// </summary>
        private MenuProperties properties;

        /// <summary>
        /// Contain the value of the TreeNodeEntity.TreeNode property.
        /// </summary>
        private TreeNodeCollection treeNode;

        #endregion

        #region Events.

        /// <summary>
        /// This event will fire whenever a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties.

        public ExtensionDataObject ExtensionData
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

        #region PropertiesProperties

        /// <summary>
        /// Gets or sets Properties value.
        /// </summary>
        [DataMember(Name = "Properties", Order = 1, IsRequired = false)]
        public MenuProperties Properties
        {
            get
            {
                return this.properties;
            }

            set
            {
                this.properties = value;
                this.OnPropertyChanged("Properties");
            }
        }
        #endregion

        #region TreeNodeProperties

        /// <summary>
        /// Gets or sets TreeNode value.
        /// </summary>
        [DataMember(Name = "TreeNode", Order = 2, IsRequired = false)]
        public TreeNodeCollection TreeNode
        {
            get
            {
                return this.treeNode;
            }

            set
            {
                this.treeNode = value;
                this.OnPropertyChanged("TreeNode");
            }
        }

        #endregion
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// Converts an object of type TreeNodeEntity that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Navigation.treenodeentity ConvertToCoreModel()
        {
            // A null Properties or TreeNode is skipped, leaving the server object's own initial
            // value. Nodes are appended, so this assumes treenode on the new object is non-null.
            var returnValue = new DalsaTix.Core.Model.Navigation.treenodeentity();
            
            if (this.Properties != null)
            {
                returnValue.properties = this.Properties.ConvertToCoreModel();
            }

            if (this.TreeNode != null)
            {
                // Each TreeNode converts its whole subtree, so one call produces the full menu
                // tree for this tab. A null entry throws here.
                foreach (var item in this.TreeNode)
                {
                    returnValue.treenode.Add(item.ConvertToCoreModel());
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type TreeNodeEntity that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.treenodeentity coreModelObject)
        {
            // Properties and TreeNode are filled in place rather than replaced. No PropertyChanged
            // fires from this object during the call.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Properties.ConvertFromCoreModel(coreModelObject.properties);
            this.TreeNode.ConvertFromCoreModel(coreModelObject.treenode);
        }
        #endregion

        #region Protected Methods.

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">
        /// The changed property name.
        /// </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local, so a handler removed concurrently after the check
            // cannot lead to a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
