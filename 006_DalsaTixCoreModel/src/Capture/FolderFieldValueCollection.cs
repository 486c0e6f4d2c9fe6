using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="FolderFieldValue"/>.
	/// </summary>
	[CollectionDataContract]
	public class FolderFieldValueCollection : BaseCollection<FolderFieldValue>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderFieldValueCollection" /> class.
		/// </summary>
		public FolderFieldValueCollection()
		{ }
	}
}
