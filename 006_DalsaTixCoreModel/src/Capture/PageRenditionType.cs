namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page rendition ids that stand for no rendition of the process.
	/// </summary>
	public static class PageRenditionType
	{
		/// <summary>
		/// No page rendition configured (renditions are numbered from 1).
		/// </summary>
		public const short None = 0;
	}
}
