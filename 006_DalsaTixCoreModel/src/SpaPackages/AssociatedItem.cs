using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents details of a package item that is associated with another item, that may or may
	/// not be included in the package itself.
	///
	/// </summary>
	[DataContract]
	public class AssociatedItem
	{

		/// <summary>
		/// Creates new instance of associated item.
		///
		/// </summary>
		public AssociatedItem()
		{
			// Only Id gets a default. Name stays null and ItemType is zero until set.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the associated item Id.
		///
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the type of item.
		///
		/// </summary>
		[DataMember]
		public short ItemType { get; set; }

		/// <summary>
		/// Gets or sets the associated item name.
		///
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			Id = string.Empty;
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Rebuilds the Id default because the serializer skips the constructor, so a payload
			// without Id leaves it empty, not null.
			Initialize();
		}

	}
}
