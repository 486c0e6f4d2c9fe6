/*
 * Maps a navigation menu between a serializable data contract and the core NavigationMenu model,
 * and every property setter raises PropertyChanged. ConvertFromCoreModel fills this object in
 * place: each nested identity and the NavigationData tree is reused, or created if null, and then
 * converts its own core counterpart. ConvertToCoreModel goes the other way, building a fresh core
 * object and handing each non-null child to that child's own ConvertToCoreModel. The menu's node
 * tree lives under NavigationData, a TreeNodeEntity2, so converting a menu also converts its whole
 * tree.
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
	[System.Runtime.Serialization.DataContractAttribute(Name="NavigationMenu2", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class NavigationMenu2: System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.NavigationMenu>
	{
		/// <summary>
		/// Holds members of an incoming message that this contract does not define, so
		/// DataContractSerializer can write them back out on a round trip; the field itself is
		/// excluded from binary serialization.
		/// </summary>
		[System.NonSerialized()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;
		
		private Agility.Sdk.Model.Categories.CategoryIdentity category;
		
		private Agility.Sdk.Model.Navigation.NavigationMenuIdentity identity;
		
		private Agility.Sdk.Model.Navigation.NavigationControlIdentity control;
		
		private Agility.Sdk.Model.Resources.ResourceIdentity lastModifiedUser;
		
		private System.DateTime lastModifiedDate;
		
		private Agility.Sdk.Model.Navigation.TreeNodeEntity2 navigationData;
		
		private string language;
		
		private Agility.Sdk.Model.Entities.StringMappingCollection localisedStrings;
		
		/// <summary>
		/// Starts with an empty handler, so the delegate is non-null even before anyone subscribes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
		
		/// <summary>
		/// Every reference member starts non-null, so a newly built menu can be converted at once.
		/// DataContractSerializer does not run this constructor, so a deserialized menu can hold
		/// null for any member absent from the message, which is why both conversion methods test
		/// for null.
		/// </summary>
		public NavigationMenu2()
		{
			this.Identity = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
			this.Control = new Agility.Sdk.Model.Navigation.NavigationControlIdentity();
			this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
			this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
			this.localisedStrings = new Agility.Sdk.Model.Entities.StringMappingCollection();
			this.NavigationData = new Agility.Sdk.Model.Navigation.TreeNodeEntity2();
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Category", Order=0, IsRequired=false)]
		public Agility.Sdk.Model.Categories.CategoryIdentity Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
				this.OnPropertyChanged("Category");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Identity", Order=1, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.NavigationMenuIdentity Identity
		{
			get
			{
				return this.identity;
			}
			set
			{
				this.identity = value;
				this.OnPropertyChanged("Identity");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Control", Order=2, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.NavigationControlIdentity Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
				this.OnPropertyChanged("Control");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="LastModifiedUser", Order=3, IsRequired=false)]
		public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser
		{
			get
			{
				return this.lastModifiedUser;
			}
			set
			{
				this.lastModifiedUser = value;
				this.OnPropertyChanged("LastModifiedUser");
			}
		}
		
		/// <summary>
		/// A value type, so an unset date is default(DateTime), that is DateTime.MinValue, and it
		/// is copied in both directions without a null test.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name="LastModifiedDate", Order=4, IsRequired=false)]
		public System.DateTime LastModifiedDate
		{
			get
			{
				return this.lastModifiedDate;
			}
			set
			{
				this.lastModifiedDate = value;
				this.OnPropertyChanged("LastModifiedDate");
			}
		}
		
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Localised", Justification="This is a valid term for us")]
		[System.Runtime.Serialization.DataMemberAttribute(Name="LocalisedStrings", Order=6, IsRequired=false)]
		public Agility.Sdk.Model.Entities.StringMappingCollection LocalisedStrings
		{
			get
			{
				return this.localisedStrings;
			}
			set
			{
				this.localisedStrings = value;
				this.OnPropertyChanged("LocalisedStrings");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="Language", Order=7, IsRequired=false)]
		public string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				this.language = value;
				this.OnPropertyChanged("Language");
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(Name="NavigationData", Order=1, IsRequired=false)]
		public Agility.Sdk.Model.Navigation.TreeNodeEntity2 NavigationData
		{
			get
			{
				return this.navigationData;
			}
			set
			{
				this.navigationData = value;
				this.OnPropertyChanged("NavigationData");
			}
		}
		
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
		/// Nested objects follow one rule: a null source member leaves the current value in place
		/// rather than clearing it, and a non-null one is converted into the existing instance,
		/// created first if null. Example: with coreModelObject.Control null and this.Control
		/// holding an earlier value, Control keeps that earlier value after the call.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.NavigationMenu coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			if ((coreModelObject.Category != null))
			{
				if ((this.Category == null))
				{
					this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
				}
				this.Category.ConvertFromCoreModel(coreModelObject.Category);
			}
			if ((coreModelObject.Identity != null))
			{
				if ((this.Identity == null))
				{
					this.Identity = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
				}
				this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			}
			if ((coreModelObject.Control != null))
			{
				if ((this.Control == null))
				{
					this.Control = new Agility.Sdk.Model.Navigation.NavigationControlIdentity();
				}
				this.Control.ConvertFromCoreModel(coreModelObject.Control);
			}
			if ((coreModelObject.LastModifiedUser != null))
			{
				if ((this.LastModifiedUser == null))
				{
					this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
				}
				this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
			}
			this.LastModifiedDate = coreModelObject.LastModifiedDate;
			if ((coreModelObject.NavigationData != null))
			{
				if ((this.NavigationData == null))
				{
					this.NavigationData = new Agility.Sdk.Model.Navigation.TreeNodeEntity2();
				}
				this.NavigationData.ConvertFromCoreModel(coreModelObject.NavigationData);
			}
			// Unlike the nested objects, Language is copied even when null, replacing any earlier
			// value.
			this.Language = coreModelObject.Language;
			this.LocalisedStrings.ConvertFromCoreModel(coreModelObject.StringMappings);
		}
		
		/// <summary>
		/// Returns a new core object on each call and leaves this instance unchanged. A null child
		/// here leaves the matching core property as the new entity's constructor set it.
		/// </summary>
		public DalsaTix.Core.Model.Navigation.NavigationMenu ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Navigation.NavigationMenu entity = new DalsaTix.Core.Model.Navigation.NavigationMenu();
			if ((this.Category != null))
			{
				entity.Category = this.Category.ConvertToCoreModel();
			}
			if ((this.Identity != null))
			{
				entity.Identity = this.Identity.ConvertToCoreModel();
			}
			if ((this.Control != null))
			{
				entity.Control = this.Control.ConvertToCoreModel();
			}
			if ((this.LastModifiedUser != null))
			{
				entity.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
			}
			entity.LastModifiedDate = this.LastModifiedDate;
			if ((this.NavigationData != null))
			{
				entity.NavigationData = this.NavigationData.ConvertToCoreModel();
			}
			// Reads the backing field, which holds the same value the Language getter returns.
			entity.Language = this.language;
			// Fills the new entity's StringMappings in place. A null LocalisedStrings, as after
			// deserializing a message without it, leaves them untouched.
			if ((this.LocalisedStrings != null))
			{
				this.LocalisedStrings.ConvertCollectionToCoreModel(entity.StringMappings);
			}
			return entity;
		}
		
		/// <summary>
		/// Copies the delegate to a local so the null test and the call use the same handler even
		/// if another thread unsubscribes in between. Raised on every setter call, whether or not
		/// the value changed.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler eh = this.PropertyChanged;
			if ((eh != null))
			{
				eh(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
