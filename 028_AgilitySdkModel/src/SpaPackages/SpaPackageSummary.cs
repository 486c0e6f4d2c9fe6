namespace Agility.Sdk.Model.SpaPackages
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.ServiceModel;
	using System.Xml.Serialization;

	using Agility.Common.Validation;
	using Agility.Sdk.Model.Categories;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Sdk.Model.Resources;
	using DalsaTix.Core.Model.Enumerations;

	using Server = DalsaTix;

	/// <summary>
	/// Defines a summary of a SPA package configuration settings.
	/// </summary>
	[KnownType(typeof(SpaPackageSummary))]
	[DataContract(Name = "SpaPackageSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class SpaPackageSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageSummary>
	{
		#region Fields

		private SpaPackageIdentity spaPackageIdentity;

		private string description;

		private CategoryIdentity categoryIdentity;

		/// <summary>
		/// Its data member has EmitDefaultValue false, so DateTime.MinValue, the default, is left
		/// out of the message, and the receiver ends up with that same default.
		/// </summary>
		private DateTime lastModifiedDateTime;

		private ResourceIdentity2 lastModifiedResource;

		private string comments;

		private ResourceAccessCollection resourceAccessTokens;

		private short permissionType;

		#endregion

		#region Constructors / Destructors / Clone

		/// <summary>
		/// Initializes a new instance of the <see cref="SpaPackageSummary"/> class.
		/// </summary>
		public SpaPackageSummary()
		{
			// These defaults apply only to objects built with new. DataContractSerializer creates
			// instances without running constructors, so a deserialized summary has null for any
			// member missing from the message. Both conversion methods call into these objects and
			// need them non-null.
			this.SpaPackageIdentity = new SpaPackageIdentity();
			this.Description = string.Empty;
			this.CategoryIdentity = new CategoryIdentity();
			this.LastModifiedResource = new ResourceIdentity2();
			this.Comments = string.Empty;
			this.ResourceAccessTokens = new ResourceAccessCollection();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpaPackageSummary"/> class.
		/// This can be used as a templated object constructor.
		/// </summary>
		/// <param name="spaPackageSummary">The SPA package summary.</param>
		public SpaPackageSummary(SpaPackageSummary spaPackageSummary)
		{
			// This constructor does not chain to the default one, so a null argument leaves every
			// reference member null. Identities are shared, not cloned, so ConvertFromCoreModel on
			// the copy also updates the template's objects. ResourceAccessTokens, LockedBy, the
			// date and the short fields are not copied.
			if (spaPackageSummary != null)
			{
				this.SpaPackageIdentity = spaPackageSummary.SpaPackageIdentity;
				this.Description = spaPackageSummary.Description;
				this.CategoryIdentity = spaPackageSummary.CategoryIdentity;
				this.LastModifiedResource = spaPackageSummary.LastModifiedResource;
				// Comments are reset to empty rather than taken from the template.
				this.Comments = string.Empty;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the identity of the SPA package.
		/// </summary>
		/// <value>
		/// The SPA package identity.
		/// </value>
		[DataMember(Name = "SpaPackageIdentity", Order = 0, IsRequired = false)]
		public SpaPackageIdentity SpaPackageIdentity
		{
			get
			{
				return this.spaPackageIdentity;
			}

			set
			{
				this.spaPackageIdentity = value;
				// The event is raised on every set, even when the value is unchanged, including
				// sets made during construction and conversion.
				this.OnPropertyChanged("SpaPackageIdentity");
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[DataMember(Name = "Description", Order = 1, IsRequired = false)]
		public string Description
		{
			get
			{
				return this.description;
			}

			set
			{
				this.description = value;
				this.OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// Gets or sets the category identity.
		/// </summary>
		/// <value>
		/// The category identity.
		/// </value>
		[DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
		public CategoryIdentity CategoryIdentity
		{
			get
			{
				return this.categoryIdentity;
			}

			set
			{
				this.categoryIdentity = value;
				this.OnPropertyChanged("CategoryIdentity");
			}
		}

		/// <summary>
		/// Gets or sets the last modified date time.
		/// </summary>
		/// <value>
		/// The last modified date time.
		/// </value>
		[DataMember(Name = "LastModifiedDateTime", Order = 3, IsRequired = false, EmitDefaultValue = false)]
		public DateTime LastModifiedDateTime
		{
			get
			{
				return this.lastModifiedDateTime;
			}

			set
			{
				this.lastModifiedDateTime = value;
				this.OnPropertyChanged("LastModifiedDateTime");
			}
		}

		/// <summary>
		/// Gets or sets the last modified resource.
		/// </summary>
		/// <value>
		/// The last modified resource.
		/// </value>
		[DataMember(Name = "LastModifiedResource", Order = 4, IsRequired = false)]
		public ResourceIdentity2 LastModifiedResource
		{
			get
			{
				return this.lastModifiedResource;
			}

			set
			{
				this.lastModifiedResource = value;
				this.OnPropertyChanged("LastModifiedResource");
			}
		}

		/// <summary>
		/// Gets or sets the comments.
		/// </summary>
		/// <value>
		/// The comments.
		/// </value>
		[DataMember(Name = "Comments", Order = 5, IsRequired = false)]
		public string Comments
		{
			get
			{
				return this.comments;
			}

			set
			{
				this.comments = value;
				this.OnPropertyChanged("Comments");
			}
		}

		/// <summary>
		/// Gets or sets the resource access tokens.
		/// </summary>
		/// <value>
		/// The resource access tokens.
		/// </value>
		[DataMember(Name = "ResourceAccessTokens", Order = 6, IsRequired = false)]
		public ResourceAccessCollection ResourceAccessTokens
		{
			get
			{
				return this.resourceAccessTokens;
			}

			set
			{
				this.resourceAccessTokens = value;
				this.OnPropertyChanged("ResourceAccessTokens");
			}
		}

		/// <summary>
		/// Gets or sets the type of the permission.
		/// </summary>
		/// <value>
		/// The type of the permission.
		/// </value>
		[DataMember(Name = "PermissionType", Order = 7, IsRequired = false)]
		public short PermissionType
		{
			get
			{
				return this.permissionType;
			}

			set
			{
				this.permissionType = value;
				this.OnPropertyChanged("PermissionType");
			}
		}

		/// <summary>
		/// Gets or sets the locked by.
		/// </summary>
		/// <value>
		/// The locked by.
		/// </value>
		[DataMember(Name = "LockedBy", Order = 8, IsRequired = false)]
		public ResourceIdentity LockedBy { get; set; }

		/// <summary>
		/// Gets or sets the type of the source control status.
		/// </summary>
		/// <value>
		/// The type of the source control status.
		/// </value>
		[DataMember(Name = "SourceControlStatus", Order = 9, IsRequired = false)]
		public short SourceControlStatus { get; set; }

		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		/// <value>
		/// The extension data.
		/// </value>
		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible Members

		/// <summary>
		/// Converts to core model.
		/// </summary>
		/// <returns>The converted spa package model.</returns>
		public DalsaTix.Core.Model.SpaPackages.SpaPackageSummary ConvertToCoreModel()
		{
			var coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageSummary();
			// SpaPackageIdentity, CategoryIdentity and LastModifiedResource are dereferenced
			// without checks, so they must be non-null here. LockedBy and ResourceAccessTokens are
			// the only members treated as optional.
			coreModel.SpaPackageIdentity = this.SpaPackageIdentity.ConvertToCoreModel();
			coreModel.Description = this.Description;
			coreModel.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
			coreModel.LastModifiedDateTime = this.LastModifiedDateTime;
			coreModel.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
			coreModel.Comments = this.Comments;
			// Short-to-enum casts are not range checked, so an undefined number passes through
			// unchanged. The same applies to PermissionType below.
			coreModel.SourceControlStatus = (SourceControlItemStatus)this.SourceControlStatus;

			if (LockedBy != null)
			{
				coreModel.LockedBy = this.LockedBy.ConvertToCoreModel();
			}

			if (ResourceAccessTokens != null)
			{
				// Converted tokens are appended to the collection the new core object already
				// holds rather than replacing it.
				foreach (var resourceAccessToken in this.ResourceAccessTokens.ConvertToCoreModel())
				{
					coreModel.ResourceAccessTokens.Add(resourceAccessToken);
				}
			}

			coreModel.PermissionType = (PermissionType)this.PermissionType;

			return coreModel;
		}

		/// <summary>
		/// Converts from core model.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageSummary coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// The existing child objects are converted in place instead of being replaced, so they
			// must not be null.
			this.SpaPackageIdentity.ConvertFromCoreModel(coreModelObject.SpaPackageIdentity);
			this.Description = coreModelObject.Description;
			this.Comments = coreModelObject.Comments;
			this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
			this.LastModifiedDateTime = coreModelObject.LastModifiedDateTime;
			this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
			this.SourceControlStatus = (short)coreModelObject.SourceControlStatus;

			// A null LockedBy in the core model leaves this LockedBy unchanged rather than
			// clearing it. The same holds for ResourceAccessTokens below.
			if (coreModelObject.LockedBy != null)
			{
				if (this.LockedBy == null)
				{
					this.LockedBy = new ResourceIdentity();
				}

				this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
			}

			if (coreModelObject.ResourceAccessTokens != null)
			{
				if (this.ResourceAccessTokens == null)
				{
					this.ResourceAccessTokens = new ResourceAccessCollection();
				}

				this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
			}

			this.PermissionType = (short)coreModelObject.PermissionType;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Updates the property changed listeners.
		/// </summary>
		/// <param name="propertyName">Name of the property that was updated.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot cause a null invocation.
			var handler = this.PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		#endregion
	}
}
