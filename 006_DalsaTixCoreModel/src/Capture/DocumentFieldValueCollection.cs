using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentFieldValue"/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentFieldValueCollection : BaseCollection<DocumentFieldValue>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentFieldValueCollection" /> class.
		/// </summary>
		public DocumentFieldValueCollection()
		{ }
	}
}
