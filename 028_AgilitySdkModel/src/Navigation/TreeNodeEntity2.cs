/*
 * Wraps a navigation menu's tree, menu-level MenuProperties plus the TreeNode2Collection of
 * top-level nodes, and converts it to and from the core treenodeentity. NavigationMenu2 holds one
 * as its NavigationData, and ConvertToCoreModel walks the top-level nodes, each of which recurses
 * into its children.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Navigation
{
	[System.Runtime.Serialization.DataContractAttribute(Name="TreeNodeEntity2", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class TreeNodeEntity2: System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.treenodeentity>
	{
		[System.NonSerialized()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;
		
		private Agility.Sdk.Model.Navigation.MenuProperties properties;
		
		private Agility.Sdk.Model.Navigation.TreeNode2Collection treeNode;
		
		/// <summary>
		/// ConvertFromCoreModel converts into Properties and TreeNode directly without creating
		/// them, so it relies on these instances being present.
		/// </summary>
		public TreeNodeEntity2()
		{
			this.Properties = new Agility.Sdk.Model.Navigation.MenuProperties();
			this.TreeNode = new Agility.Sdk.Model.Navigation.TreeNode2Collection();
		}
		
		/// <summary>
		/// Serialized after Properties, Order=2 against Order=1, though declared first.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name="TreeNode", Order=2, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.TreeNode2Collection TreeNode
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
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Properties", Order=1, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.MenuProperties Properties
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

        /// <summary>
        /// Null until a handler subscribes; OnPropertyChanged tests for that.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
	
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.treenodeentity coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Properties.ConvertFromCoreModel(coreModelObject.properties);
			this.TreeNode.ConvertFromCoreModel(coreModelObject.treenode);
		}
		
        /// <summary>
        /// Returns a new core treenodeentity holding the whole tree, since each top-level node
        /// converts its own subtree. An empty TreeNode gives an empty core collection; a null one
        /// leaves treenode as the new entity had it.
        /// </summary>
        public DalsaTix.Core.Model.Navigation.treenodeentity ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Navigation.treenodeentity entity = new DalsaTix.Core.Model.Navigation.treenodeentity();
			if ((this.Properties != null))
			{
				entity.properties = this.Properties.ConvertToCoreModel();
			}
			if ((this.TreeNode != null))
			{
				entity.treenode = new DalsaTix.Core.Model.Navigation.treenodecollection();
				foreach (TreeNode2 item in this.TreeNode)
				{
					entity.treenode.Add(item.ConvertToCoreModel());
				}
			}
			return entity;
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null test and the call on the same delegate.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }    
    }
}
