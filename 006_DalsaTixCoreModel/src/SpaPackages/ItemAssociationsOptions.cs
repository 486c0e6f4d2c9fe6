using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{

	/// <summary>
	/// Options to use when querying package items and their associations.
	///
	/// </summary>
	[DataContract]
	public class ItemAssociationsOptions
	{
		/// <summary>
		/// Creates new instance.
		///
		/// </summary>
		public ItemAssociationsOptions()
		{
			// The association flags start false and the package type starts as Default.
			Initialize();
		}

		/// <summary>
		/// Gets or sets a value indicating whether form associations should be taken into account when finding associated items.
		///
		/// </summary>
		[DataMember]
		public bool ShowFormAssociations { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether process associations should be taken into account when finding associated items.
		///
		/// </summary>
		[DataMember]
		public bool ShowProcessAssociations { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether category associations should be taken into account when finding associated items.
		///
		/// </summary>
		[DataMember]
		public bool ShowCategoryAssociations { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether role member associations should be taken into account when finding associated items.
		///
		/// </summary>
		[DataMember]
		public bool IncludeRoleMembers { get; set; }

		/// <summary>
		/// Gets or sets the type of item package.
		///
		/// </summary>
		[DataMember]
		public SpaPackageType SpaPackageType { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			// Also runs during deserialization, so a payload without SpaPackageType still ends up
			// with Default.
			SpaPackageType = SpaPackageType.Default;
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer does not call the constructor, so this sets the Default package type
			// before members are read.
			Initialize();
		}
	}

}
