/*
 * Pairs a newly created document with its index within its folder.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	[DataContract]
	public class NewDocumentChange
	{
		[DataMember(Name = "docObj")]
		public Document Document;

		[DataMember(Name = "indexInFolder")]
		public int IndexInFolder;
	}
}
