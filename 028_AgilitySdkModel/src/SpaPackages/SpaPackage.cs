/*
 * Holds a SPA package for the service contract, raising PropertyChanged on most property sets so
 * bound views update, and converts the package to and from the core model. The default constructor
 * creates every nested object, and both conversion methods depend on that. ConvertToCoreModel
 * calls conversion methods on the identity, category, last-modified resource and data without null
 * checks. ConvertFromCoreModel fills those existing objects in place rather than replacing them.
 * LockedBy and SpaPackageType are plain auto-properties and raise no change notification.
 */
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using SpaPackageCoreModel = DalsaTix.Core.Model.SpaPackages.SpaPackage;

namespace Agility.Sdk.Model.SpaPackages
{
	[DataContract(Name = "SpaPackage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	[KnownType(typeof(SpaPackage))]
	public class SpaPackage : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<SpaPackageCoreModel>
	{
		#region Fields

		private SpaPackageIdentity spaPackageIdentity;
		private string description;
		private CategoryIdentity categoryIdentity;
		private DateTime lastModifiedDateTime;
		private ResourceIdentity2 lastModifiedResource;
		private SpaPackageData data;
		private string comments;
		private ResourceAccessCollection resourceAccessTokens;
		private Int16 permissionType;

		#endregion

		#region Constructor

		/// <summary>
		/// LockedBy starts null and PermissionType and SpaPackageType start at 0; only the other
		/// members get non-null defaults here.
		/// </summary>
		public SpaPackage()
		{
			this.SpaPackageIdentity = new SpaPackageIdentity();
			Description = string.Empty;
			CategoryIdentity = new CategoryIdentity();
			LastModifiedResource = new ResourceIdentity2();
			Data = new SpaPackageData();
			Comments = string.Empty;
			ResourceAccessTokens = new ResourceAccessCollection();
		}              

		/// <summary>
		/// Copies by reference: the identity, category, last-modified resource and data objects are
		/// shared with the source, so changing one package's nested object changes both. Comments
		/// and access tokens start fresh, and the date, permission type, package type and LockedBy
		/// are not copied. A null argument leaves every reference member null.
		/// </summary>
		public SpaPackage(SpaPackage spaPackage)
		{
			if (spaPackage != null)
			{
				this.SpaPackageIdentity = spaPackage.SpaPackageIdentity;
				Description = spaPackage.Description;
				CategoryIdentity = spaPackage.CategoryIdentity;
				LastModifiedResource = spaPackage.LastModifiedResource;
				Data = spaPackage.Data;
				Comments = string.Empty;
				ResourceAccessTokens = new ResourceAccessCollection();
			}
		}

		#endregion

		#region Properties

		[DataMember(Name = "SpaPackageIdentity", Order = 0, IsRequired = false)]
		public SpaPackageIdentity SpaPackageIdentity
		{
			get { return spaPackageIdentity; }
			set { spaPackageIdentity = value; OnPropertyChanged("SpaPackageIdentity"); }
		}

		[DataMember(Name = "Description", Order = 1, IsRequired = false)]
		public string Description
		{
			get { return description; }
			set { description = value; OnPropertyChanged("Description"); }
		}

		[DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
		public CategoryIdentity CategoryIdentity
		{
			get { return categoryIdentity; }
			set { categoryIdentity = value; OnPropertyChanged("CategoryIdentity"); }
		}

		[DataMember(Name = "LastModifiedDateTime", Order = 3, IsRequired = false)]
		public DateTime LastModifiedDateTime
		{
			get { return lastModifiedDateTime; }
			set { lastModifiedDateTime = value; OnPropertyChanged("LastModifiedDateTime"); }
		}

		[DataMember(Name = "LastModifiedResource", Order = 4, IsRequired = false)]
		public ResourceIdentity2 LastModifiedResource
		{
			get { return lastModifiedResource; }
			set { lastModifiedResource = value; OnPropertyChanged("LastModifiedResource"); }
		}

		[DataMember(Name = "Data", Order = 5, IsRequired = false)]
		public SpaPackageData Data
		{
			get { return data; }
			set { data = value; OnPropertyChanged("Data"); }
		}

		[DataMember(Name = "Comments", Order = 6, IsRequired = false)]
		public string Comments
		{
			get { return comments; }
			set { comments = value; OnPropertyChanged("Comments"); }
		}

		[DataMember(Name = "ResourceAccessTokens", Order = 7, IsRequired = false)]
		public ResourceAccessCollection ResourceAccessTokens
		{
			get { return resourceAccessTokens; }
			set { resourceAccessTokens = value; OnPropertyChanged("ResourceAccessTokens"); }
		}

		[DataMember(Name = "PermissionType", Order = 8, IsRequired = false)]
		public Int16 PermissionType
		{
			get { return permissionType; }
			set { permissionType = value; OnPropertyChanged("PermissionType"); }
		}

		[DataMember(Name = "LockedBy", Order = 9, IsRequired = false)]
		public ResourceIdentity LockedBy { get; set; }

		[DataMember(Name = "SpaPackageType", Order = 10, IsRequired = false)]
		public Int16 SpaPackageType { get; set; }
		#endregion

		#region Event Handling

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// Reads the event into a local first, so a handler removed on another thread between
			// the check and the call cannot lead to a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region ICoreModelConvertible Members

		public SpaPackageCoreModel ConvertToCoreModel()
		{
			var spaPackageCoreModel = new SpaPackageCoreModel();
			// This line and the three nested conversions below need their source objects to be
			// non-null, as the default constructor leaves them.
			spaPackageCoreModel.SpaPackageIdentity = SpaPackageIdentity.ConvertToCoreModel();
			spaPackageCoreModel.Description = Description;
			spaPackageCoreModel.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
			spaPackageCoreModel.LastModifiedDateTime = LastModifiedDateTime;
			spaPackageCoreModel.LastModifiedResource = LastModifiedResource.ConvertToCoreModel();
			spaPackageCoreModel.Data = Data.ConvertToCoreModel();
			spaPackageCoreModel.Comments = Comments;
			// The Int16 is cast straight to the core enumeration with no check, so an undefined
			// number is passed on as is.
			spaPackageCoreModel.SpaPackageType = (SpaPackageType)SpaPackageType;
			if (ResourceAccessTokens != null)
			{
				// Each converted token is appended to the core object's own collection rather than
				// assigned, so the target keeps any tokens it already held.
				foreach (var accessToken in ResourceAccessTokens.ConvertToCoreModel())
				{
					spaPackageCoreModel.ResourceAccessTokens.Add(accessToken);
				}
			}
			spaPackageCoreModel.PermissionType = (PermissionType)PermissionType;
			if(LockedBy != null)
			{
				spaPackageCoreModel.LockedBy = LockedBy.ConvertToCoreModel();
			}
            return spaPackageCoreModel;
		}

		public void ConvertFromCoreModel(SpaPackageCoreModel coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Nested objects are updated in place, so references handed out earlier, including
			// ones shared through the copy constructor, see the new values.
			SpaPackageIdentity.ConvertFromCoreModel(coreModelObject.SpaPackageIdentity);
			Description = coreModelObject.Description;
			CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
			LastModifiedDateTime = coreModelObject.LastModifiedDateTime;
			LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
			Data.ConvertFromCoreModel(coreModelObject.Data);
			Comments = coreModelObject.Comments;
			SpaPackageType = (Int16)coreModelObject.SpaPackageType;
			if (coreModelObject.ResourceAccessTokens != null)
			{
				// When the core token list is null, the current tokens are left as they were.
				ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
			}
			PermissionType = (Int16)coreModelObject.PermissionType;
			// LockedBy is replaced with a fresh instance only when the core object has one;
			// otherwise the earlier value stays.
			if(coreModelObject.LockedBy != null)
			{
				LockedBy = new ResourceIdentity();
				LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
			}
        }

		#endregion
	}
}
