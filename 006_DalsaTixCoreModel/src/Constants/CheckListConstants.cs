namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Fixed value constants for TaldeRo CheckList.
	/// </summary>
	public static class ChecklistConstants
	{
		/// <summary>
		/// Field details for Checklist Id variable type
		/// </summary>
		public const string ChecklistTemplateId = "5E0BB535023D46CB975D0B5912E3E54D";

		/// <summary>
		/// Field details for ChecklistItem Id variable type
		/// </summary>
		public const string ChecklistItemId = "D55AF1F4F5AF499AA34B2B3C53FD08D6";

		/// <summary>
		/// Field details for Checklist Response Id variable type
		/// </summary>
		public const string ChecklistResponseId = "BFF3A2F8E89247428812581A52F68746";

		/// <summary>
		/// Field details for Efficient Solutions extension Id
		/// </summary>
		public const string AdaptorGUID = "F233D12DC60844EC833C82711FC0A752";
	}
}
