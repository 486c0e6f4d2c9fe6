using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	/// <summary>
	/// Document save location type.
	/// </summary>
	[DataContract]
	public enum DocumentSaveLocationType
	{
		/// <summary>
		/// Save document to the path.
		/// </summary>
		[EnumMember]
		FilePath = 0,

		/// <summary>
		/// Save document to document repository.
		/// </summary>
		[EnumMember]
		DocumentRepository = 1
	}
}
