using System.Collections.Generic;
using System.Drawing;


namespace Galtarix.CEBPM.PdfSupport
{
	/// <summary>
	/// Represents one page from pdf file.
	/// </summary>
	/// <remarks>
	/// This can be obtained through accessing <see cref="IPdfDocument"/> object.
	/// </remarks>
	public interface IPdfPage
	{
		/// <summary>
		/// Gets pdf page's width in pixels. By default, pdf page is 72dpi, so this
		/// actually corresponds to page's size in points.
		/// </summary>
		int Width
		{
			// Value is the page size in points truncated to a whole number.
			get;
		}

		/// <summary>
		/// Gets pdf page's height in pixels. By default, pdf page is 72dpi, so this
		/// actually corresponds to page's size in points.
		/// </summary>
		int Height
		{
			get;
		}

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the default resolution (300 dpi) and 24bits RGB color format.
		/// </summary>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR 24bit-per-pixel (BGR) bitmap with standard Windows pixel padding
		/// (width is always a multiple of 4 bytes).
		/// </returns>
		Bitmap Draw();

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the default resolution (300 dpi)
		/// and the specified color format.
		/// </summary>
		/// <param name="format">
		/// The format of output color; default value of <see cref="ColorFormat.Rgb24Bpp"/>
		/// returns 24bpp color bitmap and <see cref="ColorFormat.Gray8Bpp"/> returns 8bpp
		/// indexed bitmap with grayscale palette.
		/// </param>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR bitmap with standard Windows pixel padding (width is always a
		/// multiple of 4 bytes).
		/// </returns>
		Bitmap Draw(ColorFormat format);

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the specified horizontal and
		/// vertical resolution and 24 bits pet pixel RGB color format.
		/// </summary>
		/// <param name="horizontalResolution">Horizontal resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <param name="verticalResolution">Vertical resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR 24 bit-per-pixel bitmap with standard Windows pixel padding
		/// (width is always a
		/// multiple of 4 bytes).
		/// </returns>
		Bitmap Draw(float horizontalResolution, float verticalResolution);

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the specified horizontal and
		/// vertical resolution and the specified color format.
		/// </summary>
		/// <param name="horizontalResolution">Horizontal resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <param name="verticalResolution">Vertical resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <param name="format">
		/// The format of output color; default value of <see cref="ColorFormat.Rgb24Bpp"/>
		/// return 24bpp color bitmap and <see cref="ColorFormat.Gray8Bpp"/> returns 8bpp
		/// indexed bitmap with grayscale palette.
		/// </param>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR bitmap with standard Windows pixel padding (width is always a
		/// multiple of 4 bytes).
		/// </returns>
		Bitmap Draw(float horizontalResolution, float verticalResolution, ColorFormat format);

		/// <summary>
		/// Extracts text from the page and groups words into text lines using the default resolution (300dpi).
		/// </summary>
		/// <returns>Enumerable collection of <see cref="IPdfTextLine"/> objects.</returns>
		ICollection<IPdfTextLine> ExtractTextLines();

		/// <summary>
		/// Extracts text from the page and groups words into text lines using the specified horizontal and vertical resolution.
		/// </summary>
		/// <returns>Enumerable collection of <see cref="IPdfTextLine"/> objects.</returns>
		ICollection<IPdfTextLine> ExtractTextLines(float horizontalResolution, float verticalResolution);
	}
}
