using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Galtarix.Transformation.Pdfium;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	/// <summary>
	/// Represents one page from Pdf document.
	/// </summary>
	/// <remarks>
	/// This object can be obtained through accessing <see cref="PdfDocument"/>, to obtain
	/// PdfPage refer to <see cref="PdfDocument.Pages"/> property.
	/// </remarks>
	internal class PdfPage : IPdfPage
	{
		#region Static constants

		private static readonly OldLogger Log =
			OldLogger.GetAssemblyLogger<PdfPage>();

		/// <summary>
		/// Default output resolution used by the parameterless Draw and ExtractTextLines overloads.
		/// </summary>
		private const float ImageDpi = 300f;
		/// <summary>
		/// Scale from 72dpi page units to 300dpi pixels, about 4.1667; a 612-point wide page gives
		/// 2550 pixels.
		/// </summary>
		private const float DpiRatio = ImageDpi / 72f;

		#endregion

		#region Private fields

		private readonly int _pageIndex;
		private readonly Transformation.Pdfium.PdfDocument _pdfiumDocument;
		private readonly PdfDocument _parentDocument;
		private readonly bool _ignoreInvisibleText;
		private readonly char[] _wordSepartionChars;
		#endregion

		#region Constructor
		/// <summary>
		/// Internal constructor because <see cref="PdfPage"/> is not creatable outside
		/// of assembly.
		/// </summary>
		/// <param name="pageIndex">Zero-based index of the page.</param>
		/// <param name="pdfiumDoc"><see cref="Transformation.Pdfium.PdfDocument"/> object representing Pdfium document.</param>
		/// <param name="parentDoc">Parent document.</param>
		/// <param name="ignoreInvisibleText"><b>True</b> to extract only visible text.</param>
		/// <param name="wordSepartionChars">Characters used to separate words.</param>
		public PdfPage(int pageIndex, Transformation.Pdfium.PdfDocument pdfiumDoc, PdfDocument parentDoc,
			bool ignoreInvisibleText, char[] wordSepartionChars)
		{
			_pageIndex = pageIndex;
			_pdfiumDocument = pdfiumDoc;
			_parentDocument = parentDoc;
			_ignoreInvisibleText = ignoreInvisibleText;
			_wordSepartionChars = wordSepartionChars;
		}
		#endregion

		#region IPdfPage members

		/// <summary>
		/// Gets pdf page's width in pixels.
		/// </summary>
		/// <seealso cref="IPdfPage.Width"/>
		public int Width
		{
			get
			{
				CheckDisposed();
				return Guard.HandleErrors(() =>
				{
					// Each access opens a fresh Pdfium page and disposes it, so reading Width and
					// then Height loads the page twice.
					using (var page = _pdfiumDocument.Pages[ _pageIndex ])
					{
						// The size is truncated to int, so a 595.3-point wide page reports 595 and
						// the rendered size loses the fraction.
						return (int)page.Size.Item1;
					}
				});
			}
		}

		/// <summary>
		/// Gets pdf page's height in pixels.
		/// </summary>
		/// <seealso cref="IPdfPage.Height"/>
		public int Height
		{
			get
			{
				CheckDisposed();
				return Guard.HandleErrors(() =>
				{
					using (var page = _pdfiumDocument.Pages[ _pageIndex ])
					{
						return (int)page.Size.Item2;
					}
				});
			}
		}
		#endregion

		#region Internal members

		internal Transformation.Pdfium.PdfPage PageObject
		{
			get
			{
				// A new Pdfium page object is returned on every call; the caller owns it and must
				// dispose it.
				return _pdfiumDocument.Pages[ _pageIndex ];
			}
		}

		internal Transformation.Pdfium.PdfDocument DocumentObject
		{
			get
			{
				return _pdfiumDocument;
			}
		}

		internal bool IgnoreInvisibleText
		{
			get { return _ignoreInvisibleText; }
		}

		internal char[] WordSeparationChars
		{
			get { return _wordSepartionChars; }
		}
		#endregion

		#region Public members
		/// <summary>
		/// Gets bitmap rendering of this pdf page at the default resolution (300dpi).
		/// </summary>
		/// <seealso cref="Draw(ColorFormat)"/>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR 24bit-per-pixel (BGR) bitmap with standard Windows
		/// pixel padding (width is always a multiple of 4 bytes).
		/// </returns>
		public Bitmap Draw()
		{
			return Draw(ColorFormat.Rgb24Bpp);
		}

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the default resolution (300dpi)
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
		public Bitmap Draw(ColorFormat format)
		{
			// Width and Height each reload the page; for a 612x792 point page this renders
			// 2550x3300 pixels.
			return Draw((int)Math.Round(DpiRatio * Width),
				(int)Math.Round(DpiRatio * Height), format, ImageDpi, ImageDpi);
		}

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the specified horizontal and
		/// vertical resolution.
		/// </summary>
		/// <param name="horizontalResolution">Horizontal resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <param name="verticalResolution">Vertical resolution (in DPI). Must
		/// be greater than zero.
		/// </param>
		/// <returns>
		/// <see cref="Bitmap"/> object which represents rendering of this pdf page.
		/// It is CLR 24-bit-per-pixel bitmap with standard Windows pixel padding (width is always a
		/// multiple of 4 bytes).
		/// </returns>
		public Bitmap Draw(float horizontalResolution, float verticalResolution)
		{
			return Draw(horizontalResolution, verticalResolution, ColorFormat.Rgb24Bpp);
		}

		/// <summary>
		/// Gets bitmap rendering of this pdf page using the specified horizontal and
		/// vertical resolution.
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
		public Bitmap Draw(float horizontalResolution, float verticalResolution,
			ColorFormat format)
		{
			// Pixel size is resolution / 72 times page size in points, so 150dpi on a 612-point
			// width gives 1275 pixels; a zero or negative resolution is rejected only after this,
			// as a non-positive width or height.
			return Draw((int)Math.Round(horizontalResolution / PdfDocumentFactory.PdfPageResolution * Width),
				(int)Math.Round(verticalResolution / PdfDocumentFactory.PdfPageResolution * Height), format,
				horizontalResolution, verticalResolution);
		}
		/// <summary>
		/// Extracts text from the page and groups words into text lines.
		/// </summary>
		/// <returns>Enumerable collection of <see cref="IPdfTextLine"/> objects.</returns>
		/// <seealso cref="IPdfPage.ExtractTextLines()"/>
		public ICollection<IPdfTextLine> ExtractTextLines()
		{
			return ExtractTextLines(ImageDpi, ImageDpi);
		}

		/// <summary>
		/// Extracts text from the page and groups words into text lines.
		/// </summary>
		/// <returns>Enumerable collection of <see cref="IPdfTextLine"/> objects.</returns>
		/// <seealso cref="IPdfPage.ExtractTextLines()"/>
		public ICollection<IPdfTextLine> ExtractTextLines(float horizontalResolution,
			float verticalResolution)
		{
			using (Log.StartNewActivity("IPdfPage.ExtractTextLines(horRes:{0}, vertRes:{1}",
				horizontalResolution, verticalResolution))
			{
				CheckDisposed();

				// Resolution is validated here because the pixel size passed to the extractor is
				// derived from it, and a non-positive value would give an empty or negative area.
				if (horizontalResolution <= 0)
					throw new ArgumentOutOfRangeException("horizontalResolution");
				if (verticalResolution <= 0)
					throw new ArgumentOutOfRangeException("verticalResolution");

				return Guard.HandleErrors( () =>
				{
					TextExtractor extractor = new TextExtractor( this );

					// The extractor receives the same pixel size that Draw would use at this
					// resolution, so word rectangles line up with the rendered bitmap.
					return extractor.ExtractTextLines(
						(int)Math.Round(horizontalResolution / PdfDocumentFactory.PdfPageResolution * Width),
						(int)Math.Round(verticalResolution / PdfDocumentFactory.PdfPageResolution * Height));
				} );
			}
		}
		#endregion

		#region Private members
		private static void FillGrayscalePalette(Bitmap bitmap)
		{
			ColorPalette palette = bitmap.Palette;
			// An 8bpp indexed bitmap has 256 entries; index i maps to gray level i so pixel values
			// read directly as brightness.
			for (int color = 0; color < 256; color++)
			{
				palette.Entries[ color ] = Color.FromArgb(255, color, color, color);
			}
			// Palette returns a copy, so the modified palette must be assigned back for the change
			// to take effect.
			bitmap.Palette = palette;
		}

		private Bitmap Draw(int width, int height, ColorFormat format,
			float horizontalResolution, float verticalResolution)
		{
			using (Log.StartNewActivity("IPdfPage.Draw(width:{0}, height:{1}, forat:{2}, horRes:{3}, vertRes:{4}",
				width, height, format, horizontalResolution, verticalResolution))
			{
				CheckDisposed();

				if (width <= 0)
					throw new ArgumentOutOfRangeException("width");
				if (height <= 0)
					throw new ArgumentOutOfRangeException("height");
				if (horizontalResolution <= 0)
					throw new ArgumentOutOfRangeException("horizontalResolution");
				if (verticalResolution <= 0)
					throw new ArgumentOutOfRangeException("verticalResolution");
				// Values cast into ColorFormat outside its members are rejected instead of
				// silently rendering as 24bpp.
				if (!Enum.IsDefined(typeof(ColorFormat), format))
					throw new ArgumentException("Invalid color format", "format");

				return Guard.HandleErrors(() =>
				{
					Log.LogInfo("Creating bitmap ...");
					PixelFormat winFormat = format == ColorFormat.Gray8Bpp ? PixelFormat.Format8bppIndexed :
						PixelFormat.Format24bppRgb;

					// create empty bitmap
					Bitmap bitmap = new Bitmap(width, height, winFormat);
					try
					{
						// fill it in synchronized way
						Guard.Synchronize(() =>
						{
							using (var page = _pdfiumDocument.Pages[ _pageIndex ])
							{
								// Rendering happens before the palette is filled, so for grayscale the
								// pixel bytes written by Pdfium are read through the palette set
								// afterwards.
								page.Render(bitmap, PageOrientation.Normal,
									RenderingFlags.Annotations);
							}
						});

						// fill palette
						if (format == ColorFormat.Gray8Bpp)
						{
							FillGrayscalePalette(bitmap);
						}

						// set resolution
						bitmap.SetResolution(horizontalResolution, verticalResolution);
						return bitmap;
					}
					catch
					{
						bitmap.Dispose();
						throw;
					}
				});
			}
		}

		private void CheckDisposed()
		{
			// Disposal state is held by the parent document, so all pages fail together once it is
			// disposed.
			_parentDocument.CheckDisposed();
		}

		#endregion
	}
}
