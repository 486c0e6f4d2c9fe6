namespace Galtarix.CEBPM.PdfSupport
{
	/// <summary>
	/// Specifies color format of output bitmaps.
	/// </summary>
	public enum ColorFormat
	{
		/// <summary>
		/// Render as RGB image with 24 bits per pixel.
		/// </summary>
		Rgb24Bpp,

		/// <summary>
		/// Render as grayscale image with 8 bits per pixel.
		/// </summary>
		Gray8Bpp
	}
}
