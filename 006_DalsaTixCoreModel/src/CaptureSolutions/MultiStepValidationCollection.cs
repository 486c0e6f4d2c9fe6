/*
 * Typed BaseCollection of MultiStepValidation steps; the suppressions only silence naming analysis
 * on the class name.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ok")]
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
	public class MultiStepValidationCollection : BaseCollection<MultiStepValidation>
	{
	}
}
