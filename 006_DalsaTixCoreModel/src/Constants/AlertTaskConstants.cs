namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Fixed value constants for TaldeRo Alert tasks.
	/// </summary>
	public static class AlertTaskConstants
	{
		/// <summary>
		/// The default task name.
		/// </summary>
		public const string DefaultTaskName = "Task";
	}
}
