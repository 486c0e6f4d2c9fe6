/*
 * Serializable collection of ValidationResult entries, built on the shared BaseCollection base
 * type.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region ValidationResultCollection

	[CollectionDataContract]
	public class ValidationResultCollection : BaseCollection<ValidationResult>
	{
	}

	#endregion
}
