/*
 * Holds the lowercase role strings that label chat messages: user, system, assistant and tool.
 */
namespace DalsaTix.Core.Model.Constants
{
	public static class AIChatRole
	{
		public static readonly string User = "user";
		public static readonly string System = "system";
		public static readonly string Assistant = "assistant";
		public static readonly string Tool = "tool";
	}
}
