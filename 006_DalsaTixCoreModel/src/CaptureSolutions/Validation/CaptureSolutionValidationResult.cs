/*
 * Serializable outcome of validating a capture solution: a validity flag and the artefact types
 * that matched.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.CaptureSolutions;

namespace DalsaTix.Core.Model.CaptureSolutions.Validation
{
	[DataContract]
	public class CaptureSolutionValidationResult
	{
		/// <summary>
		/// Deserialization skips this constructor and the class has no OnDeserializing hook, so a
		/// payload without IsValid yields false.
		/// </summary>
		public CaptureSolutionValidationResult()
		{
			IsValid = true;
		}

		/// <summary>
		/// Null until assigned.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This should be an array")]
		public CaptureSolutionArtefactType[] MatchingArtefactTypes { get; set; }

		[DataMember]
		public bool IsValid { get; set; }
	}
}
