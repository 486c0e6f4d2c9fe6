using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;

namespace Agility.Sdk.Model.Variables
{
	/// <summary>
	/// Represents a set by name variable used to share data between Agility.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "SessionVariable")]
	public class SessionVariable : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.SessionVariable>
	{
		/// <summary>
		/// Occurs when a property changes its state
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public event PropertyChangedEventHandler PropertyChanged;

		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		String description;

		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		String value;
		
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		Boolean isLocalizable;

		Boolean isSecure;

		/// <summary>
		/// Constructor
		/// </summary>
		public SessionVariable()
        {
            // Both are created here so ConvertFromCoreModel can convert a category into the
            // existing instance. Deserialization skips this constructor, leaving either null if it
            // is absent from the message.
            this.Identity = new SessionVariableIdentity();
            this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
        }

		/// <summary>
		/// Gets or sets the session variable's identity.
		/// </summary>
		[DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public SessionVariableIdentity Identity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string for our session variable's description.
		/// </summary>
		[DataMember(Name = "Description", Order = 2, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public String Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
				// Notifies on every set, including when the value is unchanged and during
				// ConvertFromCoreModel.
				this.OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// Gets or sets a string for our session variable's value.
		/// </summary>
		[DataMember(Name = "Value", Order = 3, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public String Value
		{
			get
			{
                return this.value;
			}
			set
			{
				this.value = value;
				this.OnPropertyChanged("Value");
			}
		}

		/// <summary>
		/// Gets or sets our session variable's isLocalizable flag.
		/// </summary>
		[DataMember(Name = "IsLocalizable", Order = 4, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public Boolean IsLocalizable
		{
			get
			{
                return this.isLocalizable;
			}
			set
			{
				this.isLocalizable = value;
				this.OnPropertyChanged("IsLocalizable");
			}
		}

		/// <summary>
		/// Gets or sets the session variable's category (Category object referenced by its identity)
		/// </summary>
		[DataMember(Name = "Category", Order = 5, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public Agility.Sdk.Model.Categories.CategoryIdentity Category
		{
			// Category raises no change notification, unlike the other settable values.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets our session variable's isSecure flag.
		/// </summary>
		[DataMember(Name = "IsSecure", Order = 6, IsRequired = false)]
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
		public Boolean IsSecure
		{
			get
			{
				return isSecure;
			}
			set
			{
				isSecure = value;
				OnPropertyChanged("IsSecure");
			}
		}

        /// <summary>
        /// Extension data
        /// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
        public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts this instance to a core model session variable object.
		/// </summary>
		/// <returns>Core model session variable object.</returns>
		public DalsaTix.Core.Model.Variables.SessionVariable ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Variables.SessionVariable coreModelVariable = new DalsaTix.Core.Model.Variables.SessionVariable();

			// A null identity or category is left unset on the core object rather than converted.
			if (this.Identity != null)
			{
				coreModelVariable.Identity = this.Identity.ConvertToCoreModel();
			}

			coreModelVariable.Description = this.Description;
			coreModelVariable.Value = this.Value;
			coreModelVariable.IsLocalizable = this.IsLocalizable;
			coreModelVariable.IsSecure = this.IsSecure;

			if (this.Category != null)
			{
				coreModelVariable.Category = this.Category.ConvertToCoreModel();
			}

			return coreModelVariable;
		}

		/// <summary>
		/// Converts core model session variable object to api version.
		/// </summary>
		/// <param name="coreModelObject">Core model session variable object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.SessionVariable coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Each assignment goes through its setter, so subscribers receive Description, Value,
			// IsLocalizable and IsSecure notifications in that order. Replacing Identity raises
			// nothing. The new identity has no subscribers yet, so its Name change reaches no one.
			this.Description = coreModelObject.Description;
			this.Value = coreModelObject.Value;
			this.IsLocalizable = coreModelObject.IsLocalizable;
			this.IsSecure = coreModelObject.IsSecure;

			// A fresh identity replaces the current one, so the current identity's generated Id is
			// not kept and the core Id is used. Handlers attached to the old identity stop seeing
			// changes. When the core identity is null, the current identity is kept.
			if (coreModelObject.Identity != null)
			{
				this.Identity = new SessionVariableIdentity();
				this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			}
			if (coreModelObject.Category != null)
			{
				// Converts into the existing Category, so it must be non-null here. When the core
				// category is null, the current one is kept.
				this.Category.ConvertFromCoreModel(coreModelObject.Category);
			}
		}

		/// <summary>
		/// Invokes an event by name.
		/// </summary>
		/// <param name="propertyName">The event that you'd like to invoke.</param>
		private void OnPropertyChanged(String propertyName)
		{
			// Does nothing when no handler is attached.
			if (this.PropertyChanged != null)
			{
				PropertyChangedEventArgs eventdata = new PropertyChangedEventArgs(propertyName);
				this.PropertyChanged(this, eventdata);
			}
		}
	}

	/// <summary>
	/// defines an SessionVariable Collection implemenation
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SessionVariableCollection")]
	public class SessionVariableCollection : BaseCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>
	{ }

	/// <summary>
	/// Defines a SessionVariableIdentity
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "SessionVariableIdentity")]
	public class SessionVariableIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.SessionVariableIdentity>
	{
		/// <summary>
		/// PropertyChanged event of xml data binding
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private string name;

		/// <summary>
		/// Constructor
		/// </summary>
		public SessionVariableIdentity()
		{
			// Every new identity gets a generated Id. ConvertFromCoreModel overwrites it with the
			// core value.
			Id = GuidGenerator.GenerateGuid();
			// Name starts empty rather than null, so ToString returns a string on a default
			// instance. Deserialization skips this constructor, so a message without Name leaves
			// it null.
			Name = string.Empty;
		}

		/// <summary>
		/// Gets or sets the session variable's Identity.
		/// </summary>
		[DataMember(Name = "Id", Order = 0, IsRequired = false)]
		public string Id
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a string with our session variable's name.
		/// </summary>
		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name
		{
			get { return this.name; }
			set { name = value; OnPropertyChanged("Name"); }
		}

        /// <summary>
        /// Extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts this instance to a core model identity object.
		/// </summary>
		/// <returns>Core model identity object.</returns>
		public DalsaTix.Core.Model.Variables.SessionVariableIdentity ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Variables.SessionVariableIdentity()
			{
				Id = Id,
				Name = Name
			};
		}

		/// <summary>
		/// Converts core model identity object to api version.
		/// </summary>
		/// <param name="coreModelObject">Core model identity object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.SessionVariableIdentity coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			Id = coreModelObject.Id;
			Name = coreModelObject.Name;
		}

		/// <summary>
		/// Returns Name as is, which is null when Name was set to null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		private void OnPropertyChanged(string propertyName)
		{
			if ( PropertyChanged != null )
			{
				var eventdata = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, eventdata);
			}
		}	
	}
}
