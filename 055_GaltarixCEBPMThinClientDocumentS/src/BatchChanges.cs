/*
 * Carries one batch's changes: changed folders and documents as validation containers, plus new
 * documents with their folder positions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	[DataContract]
	public class BatchChanges
	{
		[DataMember(Name = "changedFoldersAndDocuments")]
		public List<ValidationDataContainer> ChangedFoldersAndDocuments;

		[DataMember(Name = "newDocs")]
		public List<NewDocumentChange> NewDocuments;
	}
}
