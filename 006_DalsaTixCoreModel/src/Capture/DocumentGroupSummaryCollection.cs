using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentGroupSummary"/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentGroupSummaryCollection : BaseCollection<DocumentGroupSummary>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentGroupSummaryCollection" /> class.
		/// </summary>
		public DocumentGroupSummaryCollection()
		{ }
	}
}
