#region

using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaTix.Common.Rules
{
	/// <summary>
	/// Stores information about a parameter that either gets passed to a rule or is returned from a rule.
	/// </summary>
	public class RuleInputInfo
	{
		#region Properties

		/// <summary>
		/// The field may be null.
		/// </summary>
		public bool Nullable { get; set; }
		/// <summary>
		/// Date fields are in a special format that needs to be applied.
		/// </summary>
		public bool ApplyDateFormat { get; set; }
		/// <summary>
		/// DocumentSet fields are in a special format that needs to be applied.
		/// </summary>
		public bool ApplyDocumentSetFormat { get; set; }

		#endregion
	}
}
