using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentTypeXml"/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentTypeXmlCollection : BaseCollection<DocumentTypeXml>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentTypeXmlCollection" /> class.
		/// </summary>
		public DocumentTypeXmlCollection()
		{ }
	}
}
