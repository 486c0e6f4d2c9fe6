using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{

	/// <summary>
	/// Represents the import results for a specific package item.
	///
	/// </summary>
	[DataContract]
	public class ImportItemResult
	{

		/// <summary>
		/// Creates new instance of import item result.
		///
		/// </summary>
		public ImportItemResult()
		{
			// The strings start empty. ItemType and ResultType are left at each enum's zero value,
			// whichever member that is.
			Initialize();
		}
		/// <summary>
		/// Gets or sets the deployed item's Id.
		///
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the version of the item imported.
		///
		/// </summary>
		[DataMember]
		public double Version { get; set; }

		/// <summary>
		/// Gets or sets the name of the item.
		///
		/// </summary>
		[DataMember]
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the message indicating the result of the import operation.
		///
		/// </summary>
		[DataMember]
		public string Message { get; set; }

		/// <summary>
		/// Gets or sets the type of item.
		///
		/// </summary>
		[DataMember]
		public SpaPackageArtifactType ItemType { get; set; }


		/// <summary>
		/// Gets or sets the result of the import operation.
		///
		/// </summary>
		[DataMember]
		public ImportResultType ResultType { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			Id = string.Empty;
			Name = string.Empty;
			// Message is empty rather than null, so a result can be shown without a null check.
			Message = string.Empty;
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read, since the serializer does not call the constructor.
			// Strings absent from the payload stay empty.
			Initialize();
		}

	}
}
