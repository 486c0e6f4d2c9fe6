using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentField"/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentFieldCollection : BaseCollection<DocumentField>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentFieldCollection" /> class.
		/// </summary>
		public DocumentFieldCollection()
		{ }
	}
}
