namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Constants for AI Node Types
	/// </summary>
	public static class AINodeType
	{
		/// <summary>
		/// Constant value for human
		/// </summary>
		public const string Human = "human";

		/// <summary>
		/// Constant value for machine
		/// </summary>
		public const string Machine = "machine";

		/// <summary>
		/// Constant value for decision
		/// </summary>
		public const string Decision = "decision";
	}
}
