using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Agility.Sdk.Model.DocumentSet
{
	#region DocumentSetDocumentField Structure

	/// <summary>
	/// Provide document field info for the input of the documents
	/// </summary>
	[DataContract(Name = "DocumentSetDocumentField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentSetDocumentField : IExtensibleDataObject
	{
		/// <summary>
		/// Identifier of the document field
		/// </summary>
		[DataMember(Name = "Id", IsRequired = false, Order = 0)]
		public string Id { get; set; }

		/// <summary>
		/// Name of the document field
		/// </summary>
		[DataMember(Name = "Name", IsRequired = false, Order = 1)]
		public string Name { get; set; }

		/// <summary>
		/// Value of the document field
		/// </summary>
		[DataMember(Name = "Value", IsRequired = false, Order = 2)]
		public object Value { get; set; }

		/// <summary>
		/// Preserves unknown members from other contract versions across round trips.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}
	#endregion

	#region DocumentSetDocumentField Collection Structure

	/// <summary>
	/// Provide document field list for the input of the documents
	/// </summary>
	[CollectionDataContract(Name = "DocumentSetDocumentFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentSetDocumentFieldCollection : List<DocumentSetDocumentField>
	{
	}
	#endregion

	#region DocumentSetDocumentTypeIdentity Structure

	/// <summary>
	/// Specify the document type to identify
	/// </summary>
	[DataContract(Name = "DocumentSetDocumentTypeIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentSetDocumentTypeIdentity : IExtensibleDataObject
	{
		/// <summary>
		/// Identifier of the document type to identify
		/// </summary>
		[DataMember(Name = "Id", IsRequired = false, Order = 0)]
		public string Id { get; set; }

		/// <summary>
		/// Name of the document type to identify
		/// </summary>
		[DataMember(Name = "Name", IsRequired = false, Order = 1)]
		public string Name { get; set; }

		/// <summary>
		/// Preserves unknown members from other contract versions across round trips.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}
	#endregion
}
