using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Galtarix.TaldeRo.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="FolderTypeSummary"/>.
	/// </summary>
	[CollectionDataContract]
	public class FolderTypeSummaryCollection : BaseCollection<FolderTypeSummary>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderTypeSummaryCollection" /> class.
		/// </summary>
		public FolderTypeSummaryCollection()
		{ }
	}
}
