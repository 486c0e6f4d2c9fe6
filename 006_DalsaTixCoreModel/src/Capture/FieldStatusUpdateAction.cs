namespace DalsaTix.Core.Model.Capture
{
	using System.Diagnostics.CodeAnalysis;
	using Agility.Common;
	using DalsaTix.Common;

	/// <summary>
	/// The possible ways the user can set the field status
	/// </summary>
	public enum FieldStatusUpdateAction
	{
		/// <summary>
		/// Mark the field invalid
		/// </summary>
		SetInvalid,

		/// <summary>
		/// Mark the field valid
		/// </summary>
		SetValid,

		/// <summary>
		/// Force the field valid
		/// </summary>
		ForceValid,

		/// <summary>
		/// Applies a confidence level for the field override.
		/// </summary>
		Confirm,

		/// <summary>
		/// Mark the field as 'Verified'
		/// </summary>
		SetVerified,

		/// <summary>
		/// Mark the field as 'Unverified'
		/// </summary>
		SetUnverified,

		/// <summary>
		/// Mark the field as 'Confident' after extraction.
		/// </summary>
		SetExtractionConfident,
	}
}
