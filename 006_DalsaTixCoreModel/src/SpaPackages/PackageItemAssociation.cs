using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents details about a package item, and items that are associated to it.
	///
	/// </summary>
	[DataContract]
	public class PackageItemAssociation
	{

		/// <summary>
		/// Creates new instance of package item association.
		///
		/// </summary>
		public PackageItemAssociation()
		{
			// Id and Name start empty and AssociatedItems starts as an empty collection. ItemType
			// is zero until set.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the package item's Id.
		///
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the package item's name.
		///
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type of item.
		///
		/// </summary>
		[DataMember]
		public short ItemType { get; set; }

		/// <summary>
		/// Gets or sets the collection of associated items for the package item.
		///
		/// </summary>
		[DataMember]
		public AssociatedItemCollection AssociatedItems { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			Id = string.Empty;
			Name = string.Empty;
			// An item with no associations has an empty collection, not null.
			AssociatedItems = new AssociatedItemCollection();
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read because the constructor is skipped, so absent members
			// keep these defaults.
			Initialize();
		}


	}
}
