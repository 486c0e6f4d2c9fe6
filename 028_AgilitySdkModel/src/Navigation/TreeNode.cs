namespace Agility.Sdk.Model.Navigation
{
    #region Namespaces
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Resources;
    #endregion

    /// <summary>
    /// Represent a treenode in the navigation tree.
    /// </summary>
    [DataContract(Name = TreeNode.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TreeNode : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.treenode>
    {
        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNode"/> class.
        /// </summary>		
        public TreeNode()
        {
            // The constructor creates all three collections so a new node starts with empty
            // collections. DataContractSerializer does not run constructors, so
            // on a deserialized instance a collection missing from the message stays null.
            mappings = new ParamMappingCollection();
            accessList = new UserAccess();
            nodes = new TreeNodeCollection();
        }

        #endregion

        #region Constants.

        /// <summary>
        /// The DataContractName of the TreeNode class.
        /// </summary>
        private const string DataContractName = "TreeNode";

        #endregion

        #region Members.

        /// <summary>
        /// An object that can hold unknown data.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Contain the value of the TreeNode.Id property.
        /// </summary>
        private string id;

        /// <summary>
        /// Contain the value of the TreeNode.Name property.
        /// </summary>
        private string name;

        /// <summary>
        /// Contain the value of the TreeNode.Target property.
        /// </summary>
        private short target;

        /// <summary>
        /// Contain the value of the TreeNode.IsModal property.
        /// </summary>
        private bool isModal;

        /// <summary>
        /// Contain the value of the TreeNode.Redirect property.
        /// </summary>
        private string redirect;

        /// <summary>
        /// Contain the value of the TreeNode.SectionBreak property.
        /// </summary>
        private bool sectionBreak;

        /// <summary>
        /// Contain the value of the TreeNode.Image property.
        /// </summary>
        private string image;

        /// <summary>
        /// Contain the value of the TreeNode.SolutionForm property.
        /// </summary>
        private string solutionForm;

        /// <summary>
        /// Contain the value of the TreeNode.ExternalForm property.
        /// </summary>
        private string externalForm;

        /// <summary>
        /// Contain the value of the TreeNode.AccessKey property.
        /// </summary>
        private string accessKey;

        /// <summary>
        /// Contain the value of the TreeNode.Width property.
        /// </summary>
        private int width;

        /// <summary>
        /// Contain the value of the TreeNode.Height property.
        /// </summary>
        private int height;

        /// <summary>
        /// Contain the value of the TreeNode.Mappings property.
        /// </summary>
        private ParamMappingCollection mappings;

        /// <summary>
        /// Contain the value of the TreeNode.AccessList property.
        /// </summary>
        private UserAccess accessList;

        /// <summary>
        /// Contain the value of the TreeNode.Nodes property.
        /// </summary>
        private TreeNodeCollection nodes;

        /// <summary>
        /// Contain the value of the TreeNode.Parent property.
        /// </summary>
        private NavigationMenuIdentity parent;

        #endregion

        #region Events.

        /// <summary>
        /// This event will fire whenever a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties.

        /// <summary>
        /// Holds message elements this contract does not declare, so a round trip through the SDK
        /// writes them back out. Setting it raises no PropertyChanged.
        /// </summary>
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

        #region TopProperties

        /// <summary>
        /// Gets or sets Id value.
        /// </summary>
        [DataMember(Name = "Top", Order = 1, IsRequired = false)]
        public string Id
        {
            get
            {
                return this.id;
            }

            // On the wire this member is named "Top", and the change notification uses the same
            // name, so listeners must watch "Top", not "Id". Renaming the DataMember breaks peers
            // that send or expect "Top".
            set
            {
                this.id = value;
                this.OnPropertyChanged("Top");
            }
        }

        #endregion

        #region NameProperties

        /// <summary>
        /// Gets or sets Name value.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        #endregion

        #region TargetProperties

        /// <summary>
        /// Gets or sets Target value.
        /// </summary>
        [DataMember(Name = "Target", Order = 3, IsRequired = false)]
        public short Target
        {
            get
            {
                return this.target;
            }

            // Target travels as a short and is cast to WindowType on conversion. Any short value
            // is accepted here, including values WindowType does not define.
            set
            {
                this.target = value;
                this.OnPropertyChanged("Target");
            }
        }

        #endregion

        #region IsModalProperties

        /// <summary>
        /// Gets or sets IsModal value.
        /// </summary>
        [DataMember(Name = "IsModal", Order = 4, IsRequired = false)]
        public bool IsModal
        {
            get
            {
                return this.isModal;
            }

            set
            {
                this.isModal = value;
                this.OnPropertyChanged("IsModal");
            }
        }

        #endregion

        #region RedirectProperties

        /// <summary>
        /// Gets or sets Redirect value.
        /// </summary>
        [DataMember(Name = "Redirect", Order = 5, IsRequired = false)]
        public string Redirect
        {
            get
            {
                return this.redirect;
            }

            set
            {
                this.redirect = value;
                this.OnPropertyChanged("Redirect");
            }
        }

        #endregion

        #region SectionBreakProperties

        /// <summary>
        /// Gets or sets SectionBreak value.
        /// </summary>
        [DataMember(Name = "SectionBreak", Order = 6, IsRequired = false)]
        public bool SectionBreak
        {
            get
            {
                return this.sectionBreak;
            }

            set
            {
                this.sectionBreak = value;
                this.OnPropertyChanged("SectionBreak");
            }
        }

        #endregion

        #region ImageProperties

        /// <summary>
        /// Gets or sets Image value.
        /// </summary>
        [DataMember(Name = "Image", Order = 7, IsRequired = false)]
        public string Image
        {
            get
            {
                return this.image;
            }

            set
            {
                this.image = value;
                this.OnPropertyChanged("Image");
            }
        }

        #endregion

        #region SolutionFormProperties

        /// <summary>
        /// Gets or sets SolutionForm value.
        /// </summary>
        [DataMember(Name = "SolutionForm", Order = 8, IsRequired = false)]
        public string SolutionForm
        {
            get
            {
                return this.solutionForm;
            }

            set
            {
                this.solutionForm = value;
                this.OnPropertyChanged("SolutionForm");
            }
        }

        #endregion

        #region ExternalFormProperties

        /// <summary>
        /// Gets or sets ExternalForm value.
        /// </summary>
        [DataMember(Name = "ExternalForm", Order = 9, IsRequired = false)]
        public string ExternalForm
        {
            get
            {
                return this.externalForm;
            }

            set
            {
                this.externalForm = value;
                this.OnPropertyChanged("ExternalForm");
            }
        }

        #endregion

        #region AccessKeyProperties

        /// <summary>
        /// Gets or sets AccessKey value.
        /// </summary>
        [DataMember(Name = "AccessKey", Order = 10, IsRequired = false)]
        public string AccessKey
        {
            get
            {
                return this.accessKey;
            }

            set
            {
                this.accessKey = value;
                this.OnPropertyChanged("AccessKey");
            }
        }

        #endregion

        #region WidthProperties

        /// <summary>
        /// Gets or sets Width value.
        /// </summary>
        [DataMember(Name = "Width", Order = 11, IsRequired = false)]
        public int Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
                this.OnPropertyChanged("Width");
            }
        }

        #endregion

        #region HeightProperties

        /// <summary>
        /// Gets or sets Height value.
        /// </summary>
        [DataMember(Name = "Height", Order = 12, IsRequired = false)]
        public int Height
        {
            get
            {
                return this.height;
            }

            set
            {
                this.height = value;
                this.OnPropertyChanged("Height");
            }
        }

        #endregion

        #region MappingsProperties

        /// <summary>
        /// Gets or sets Mappings value.
        /// </summary>
        [DataMember(Name = "Mappings", Order = 13, IsRequired = false)]
        public ParamMappingCollection Mappings
        {
            get
            {
                return this.mappings;
            }

            // Null may be assigned. ConvertToCoreModel then skips mappings, and
            // ConvertFromCoreModel creates a new collection.
            set
            {
                this.mappings = value;
                this.OnPropertyChanged("Mappings");
            }
        }

        #endregion

        #region AccessListProperties

        /// <summary>
        /// Gets or sets AccessList value.
        /// </summary>
        [DataMember(Name = "AccessList", Order = 14, IsRequired = false)]
        public UserAccess AccessList
        {
            get
            {
                return this.accessList;
            }

            set
            {
                this.accessList = value;
                this.OnPropertyChanged("AccessList");
            }
        }

        #endregion

        #region NodesProperties

        /// <summary>
        /// Gets or sets Nodes value.
        /// </summary>
        [DataMember(Name = "Nodes", Order = 15, IsRequired = false)]
        public TreeNodeCollection Nodes
        {
            get
            {
                return this.nodes;
            }

            // Nodes may be null. ConvertFromCoreModel creates a new collection only when the
            // server object carries nodes.
            set
            {
                this.nodes = value;
                this.OnPropertyChanged("Nodes");
            }
        }

        #endregion

        #region ParentProperties

        /// <summary>
        /// Gets or sets Parent value.
        /// </summary>
        [DataMember(Name = "Parent", Order = 16, IsRequired = false)]
        public NavigationMenuIdentity Parent
        {
            get
            {
                return this.parent;
            }

            // Parent is a NavigationMenuIdentity, not a TreeNode, so converting a node never walks
            // back up the tree.
            set
            {
                this.parent = value;
                this.OnPropertyChanged("Parent");
            }
        }

        #endregion

        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// Converts an object of type TreeNode that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Navigation.treenode ConvertToCoreModel()
        {
            // Null strings and null collections are skipped, which leaves whatever the new
            // treenode starts with. Value fields (target, ismodal, sectionbreak, width, height)
            // are always copied, so a default 0 or false is sent as is.
            var returnValue = new DalsaTix.Core.Model.Navigation.treenode();

            if (this.Id != null)
            {
                returnValue.id = this.Id;
            }
                        
            if (this.Name != null)
            {
                returnValue.name = this.Name;
            }

            // C# enum casts do not check range, so an undefined Target value reaches the server
            // unchanged.
            returnValue.target = (WindowType)this.Target;            
            returnValue.ismodal = this.IsModal;

            if (this.Redirect != null)
            {
                returnValue.redirect = this.Redirect;
            }
            
            returnValue.sectionbreak = this.SectionBreak;
            
            if (this.Image != null)
            {
                returnValue.image = this.Image;
            }
            
            if (this.SolutionForm != null)
            {
                returnValue.solutionform = this.SolutionForm;
            }

            if (this.ExternalForm != null)
            {
                returnValue.externalform = this.ExternalForm;
            }

            if (this.AccessKey != null)
            {
                returnValue.accesskey = this.AccessKey;
            }

            returnValue.width = this.Width;
            returnValue.height = this.Height;
            
            if (this.AccessList != null)
            {
                returnValue.accesslist = this.AccessList.ConvertToCoreModel();
            }

            if (this.Nodes != null)
            {
                // Each child converts its own Nodes in turn, so recursion depth equals tree depth.
                // A node that appears among its own descendants would recurse until the stack
                // overflows. A null entry in Nodes throws NullReferenceException here.
                foreach (var item in this.Nodes)
                {
                    // Children are appended to returnValue.nodes, so this assumes the new
                    // treenode's nodes list is non-null. The same holds for mappings below.
                    returnValue.nodes.Add(item.ConvertToCoreModel());
                }
            }
            
            if (this.Parent != null)
            {
                returnValue.parent = this.Parent.ConvertToCoreModel();
            }
            
            if (this.Mappings != null)
            {
                foreach (var item in this.Mappings)
                {
                    returnValue.mappings.Add(item.ConvertToCoreModel());
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts an object of type TreeNode that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.treenode coreModelObject)
        {
            // A null argument is rejected before any property changes. A failure after this point
            // leaves the node partly updated.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Unlike ConvertToCoreModel, values are copied even when null and overwrite what this
            // node held. Each setter raises PropertyChanged, so one call fires an event for every
            // scalar property.
            this.Id = coreModelObject.id;
            this.Name = coreModelObject.name;
            // In the default unchecked context, a value outside the short range wraps instead of
            // throwing.
            this.Target = (short)coreModelObject.target;           
            this.IsModal = coreModelObject.ismodal;           
            this.Redirect = coreModelObject.redirect;            
            this.SectionBreak = coreModelObject.sectionbreak;            
            this.Image = coreModelObject.image;           
            this.SolutionForm = coreModelObject.solutionform;           
            this.ExternalForm = coreModelObject.externalform;           
            this.AccessKey = coreModelObject.accesskey;            
            this.Width = coreModelObject.width;            
            this.Height = coreModelObject.height;           
            // The constructor sets Mappings, but the setter or deserialization can leave it null.
            if (this.Mappings == null)
            {
                this.Mappings = new ParamMappingCollection();
            }

            this.Mappings.ConvertFromCoreModel(coreModelObject.mappings);
            
            // The existing AccessList, Nodes and Parent instances are reused and filled in place,
            // so references held elsewhere see the new values. When the server side is null, the
            // current SDK value is kept rather than cleared.
            if (coreModelObject.accesslist != null)
            {
                if (this.AccessList == null)
                {
                    this.AccessList = new UserAccess();
                }
                
                this.AccessList.ConvertFromCoreModel(coreModelObject.accesslist);
            }

            if (coreModelObject.nodes != null)
            {
                if (this.Nodes == null)
                {
                    this.Nodes = new TreeNodeCollection();
                }

                this.Nodes.ConvertFromCoreModel(coreModelObject.nodes);
            }
            
            if (coreModelObject.parent != null)
            {
                if (this.Parent == null)
                {
                    this.Parent = new NavigationMenuIdentity();
                }
                
                this.Parent.ConvertFromCoreModel(coreModelObject.parent);
            }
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
            // The delegate is copied to a local, so a handler removed on another thread between
            // the check and the call cannot cause a null invocation.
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
