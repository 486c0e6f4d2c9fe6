/*
 * Serializable collection of Validator instances; polymorphic members rely on the base class's
 * known-type registrations.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region ValidatorCollection

	[CollectionDataContract]
	public class ValidatorCollection : BaseCollection<Validator>
	{
	}

	#endregion
}
