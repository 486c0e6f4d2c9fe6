namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Type names of the content parts of a chat message, as the model APIs read them.
	/// </summary>
	public static class MessageContentType
	{
		public static readonly string MessageText = "text";
		public static readonly string MessageImageUrl = "image_url";
	}
}
