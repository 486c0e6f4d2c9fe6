/*
 * Represents one node of a navigation menu tree as a serializable data contract and converts it to
 * and from the core treenode model. Each node carries display and target settings, parameter
 * mappings, an access list, an optional parent menu identity, an insight identity and a
 * TreeNode2Collection of child nodes, so a node and its descendants form a tree.
 * ConvertFromCoreModel copies values into this instance and converts nested objects in place,
 * while ConvertToCoreModel builds a new core treenode and recurses into every child node.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Navigation
{
	//Class to represent the TreeNode.
	[System.Runtime.Serialization.DataContractAttribute(Name="TreeNode2", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class TreeNode2: System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.treenode>
	{
		/// <summary>
		/// Keeps unknown members of an incoming message for round trips through
		/// DataContractSerializer; excluded from binary serialization.
		/// </summary>
		[System.NonSerialized()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;
		
		private string id;
		
		private string name;

	    private string formid;

		/// <summary>
		/// Stored as a short, and converted to and from the core WindowType enumeration by plain
		/// casts in the two conversion methods.
		/// </summary>
		private short target;
		
		private bool isModal;
		
		private string redirect;
		
		private bool sectionBreak;
		
		private string image;
		
		private string solutionForm;
		
		private string externalForm;
		
		private string accessKey;
		
		private int width;
		
		private int height;
		
		private Agility.Sdk.Model.Navigation.ParamMappingCollection mappings;
		
		private Agility.Sdk.Model.Navigation.UserAccess accessList;
		
		private Agility.Sdk.Model.Navigation.TreeNode2Collection nodes;
		
		private Agility.Sdk.Model.Navigation.NavigationMenuIdentity parent;

	    /// <summary>
	    /// Like target, a short that the conversion methods cast to and from the core LoadType
	    /// enumeration.
	    /// </summary>
	    private short loadType;

        private bool refreshContent;

        /// <summary>
        /// Initialized by a field initializer, which DataContractSerializer skips just as it skips
        /// the constructor, so after deserialization this can be null.
        /// </summary>
        private Forms.InsightIdentity insightIdentity = new Forms.InsightIdentity();

	    private bool loadImageFromStore;

	    /// <summary>
	    /// Mappings, AccessList and Nodes start non-null, so a new node converts without further
	    /// setup. Parent starts null and stays so until set or filled from a core node that has a
	    /// parent.
	    /// </summary>
	    public TreeNode2()
		{
			this.mappings = new Agility.Sdk.Model.Navigation.ParamMappingCollection();
			this.accessList = new Agility.Sdk.Model.Navigation.UserAccess();
			this.Nodes = new Agility.Sdk.Model.Navigation.TreeNode2Collection();
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Id", Order=1, IsRequired=false)]
		public string Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
				this.OnPropertyChanged("Id");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Name", Order=2, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Target", Order=3, IsRequired=false)]
		public short Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
				this.OnPropertyChanged("Target");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="IsModal", Order=4, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Redirect", Order=5, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="SectionBreak", Order=6, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Image", Order=7, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="SolutionForm", Order=8, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="ExternalForm", Order=9, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="AccessKey", Order=10, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Width", Order=11, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Height", Order=12, IsRequired=false)]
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Mappings", Order=13, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.ParamMappingCollection Mappings
		{
			get
			{
				return this.mappings;
			}
			set
			{
				this.mappings = value;
				this.OnPropertyChanged("Mappings");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="AccessList", Order=14, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.UserAccess AccessList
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Nodes", Order=15, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.TreeNode2Collection Nodes
		{
			get
			{
				return this.nodes;
			}
			set
			{
				this.nodes = value;
				this.OnPropertyChanged("Nodes");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Parent", Order=16, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.NavigationMenuIdentity Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
				this.OnPropertyChanged("Parent");
			}
		}
						
		/// <summary>
		/// The setter raises PropertyChanged, but ConvertFromCoreModel writes the formid field
		/// directly, so no event fires for it there.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name="FormId", Order=17, IsRequired=false)]
		public string FormId
		{
			get { return this.formid; }
			set { this.formid = value; this.OnPropertyChanged("FormId"); }
		}

	    [System.Runtime.Serialization.DataMemberAttribute(Name="LoadType", Order=2, IsRequired=false)]
		public short LoadType
	    {
	        get { return this.loadType; }
            set { this.loadType = value; this.OnPropertyChanged("LoadType"); }
	    }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "RefreshContent", Order = 3, IsRequired = false)]
        public bool RefreshContent
        {
            get { return this.refreshContent; }
            set { this.refreshContent = value; this.OnPropertyChanged("RefreshContent"); }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "InsightIdentity", Order = 18, IsRequired = false)]
        public Forms.InsightIdentity InsightIdentity
        {
            get { return this.insightIdentity; }
            set { this.insightIdentity = value; this.OnPropertyChanged("InsightIdentity"); }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes; the other setters here
        /// raise it on every assignment, same value or not.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "LoadImageFromStore", Order = 19, IsRequired = false)]
        public bool LoadImageFromStore
        {
            get { return this.loadImageFromStore; }
            set
            {
                if (this.loadImageFromStore != value)
                {
                    this.loadImageFromStore = value;
                    this.OnPropertyChanged("LoadImageFromStore");
                }
            }
        }

	    #region PropertyChanged Members

        /// <summary>
        /// Not initialized, so it is null until a handler subscribes, and OnPropertyChanged must
        /// test it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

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
		
		/// <summary>
		/// Scalars and strings are copied unconditionally, so null strings in the source overwrite
		/// current values. Nested objects follow a different rule: a null accesslist, nodes, parent
		/// or InsightIdentity in the source leaves the current value unchanged, while a non-null
		/// one is converted into the existing instance, created first if null. Example: a core node
		/// whose parent is null keeps whatever Parent this node already had.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.treenode coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Id = coreModelObject.id;
			this.Name = coreModelObject.name;
			// Narrowing cast; in the default unchecked context a value outside the short range
			// wraps instead of throwing.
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
			this.Mappings.ConvertFromCoreModel(coreModelObject.mappings);
		    // Written to the field, bypassing the setter, so no PropertyChanged is raised for
		    // LoadImageFromStore during conversion.
		    this.loadImageFromStore = coreModelObject.LoadImageFromStore;
			if ((coreModelObject.accesslist != null))
			{
				if ((this.AccessList == null))
				{
					this.AccessList = new Agility.Sdk.Model.Navigation.UserAccess();
				}
				this.AccessList.ConvertFromCoreModel(coreModelObject.accesslist);
			}
			if ((coreModelObject.nodes != null))
			{
				if ((this.Nodes == null))
				{
					this.Nodes = new Agility.Sdk.Model.Navigation.TreeNode2Collection();
				}
				// Child conversion is left to the collection's own ConvertFromCoreModel, whereas
				// ConvertToCoreModel below walks the children itself.
				this.Nodes.ConvertFromCoreModel(coreModelObject.nodes);
			}
			if ((coreModelObject.parent != null))
			{
				if ((this.Parent == null))
				{
					this.Parent = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
				}
				this.Parent.ConvertFromCoreModel(coreModelObject.parent);
			}
		    this.LoadType = (short) coreModelObject.loadtype;
		    this.RefreshContent = coreModelObject.refreshcontent;
            this.formid = coreModelObject.formid;
            if (coreModelObject.InsightIdentity != null)
            {
                if (this.InsightIdentity == null)
                {
                    this.InsightIdentity = new Agility.Sdk.Model.Forms.InsightIdentity();
                }
                this.InsightIdentity.ConvertFromCoreModel(coreModelObject.InsightIdentity);
            }


        }
		
		/// <summary>
		/// Builds a new core treenode without changing this instance. Null strings are skipped,
		/// leaving those fields as the new entity has them, while value-type members are always
		/// copied. The casts to WindowType and LoadType accept any short, including values with no
		/// named enum member.
		/// </summary>
		public DalsaTix.Core.Model.Navigation.treenode ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Navigation.treenode entity = new DalsaTix.Core.Model.Navigation.treenode();
			if ((this.Id != null))
			{
				entity.id = this.Id;
			}
			if ((this.Name != null))
			{
				entity.name = this.Name;
			}
			entity.target = (DalsaTix.Core.Model.Enumerations.WindowType)this.Target;
			entity.ismodal = this.IsModal;
			if ((this.Redirect != null))
			{
				entity.redirect = this.Redirect;
			}
			entity.sectionbreak = this.SectionBreak;
			if ((this.Image != null))
			{
				entity.image = this.Image;
			}
			if ((this.SolutionForm != null))
			{
				entity.solutionform = this.SolutionForm;
			}
			if ((this.ExternalForm != null))
			{
				entity.externalform = this.ExternalForm;
			}
			if ((this.AccessKey != null))
			{
				entity.accesskey = this.AccessKey;
			}
			entity.width = this.Width;
			entity.height = this.Height;
			if ((this.AccessList != null))
			{
				entity.accesslist = this.AccessList.ConvertToCoreModel();
			}
			// Each child calls ConvertToCoreModel on its own children, so the whole subtree is
			// converted and call depth grows with tree depth. Example: a node with two children,
			// one of which has a child, makes four ConvertToCoreModel calls counting this one. An
			// empty Nodes yields an empty core collection, not a missing one.
			if ((this.Nodes != null))
			{
				entity.nodes = new DalsaTix.Core.Model.Navigation.treenodecollection();
				foreach (TreeNode2 item in this.Nodes)
				{
					entity.nodes.Add(item.ConvertToCoreModel());
				}
			}
			if ((this.Parent != null))
			{
				entity.parent = this.Parent.ConvertToCoreModel();
			}
			// Items are added to entity.mappings as the new core treenode provides it; no
			// collection is assigned here, unlike nodes above.
			if ((this.Mappings != null))
			{
				foreach (var item in this.Mappings)
				{
					entity.mappings.Add(item.ConvertToCoreModel());
				}
			}
            entity.loadtype = (DalsaTix.Core.Model.Enumerations.LoadType)this.loadType;
            entity.refreshcontent = this.refreshContent;
            entity.LoadImageFromStore = this.loadImageFromStore;
            entity.formid = this.formid;

		    if (this.InsightIdentity != null)
		    {
                entity.InsightIdentity = this.InsightIdentity.ConvertToCoreModel();
		    }

			return entity;
		}

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local so the null test and the call use the same delegate
            // even if it is removed concurrently.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
