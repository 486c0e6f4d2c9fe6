using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Galtarix.Transformation.Pdfium
{
	/// <summary>How the page is turned when it is rendered or its text extracted.</summary>
	public enum PageOrientation
	{
		Normal = 0
	}

	/// <summary>Flags of page rendering.</summary>
	[Flags]
	public enum RenderingFlags
	{
		None = 0,

		/// <summary>Render the annotations of the page too.</summary>
		Annotations = 0x01
	}

	/// <summary>One open page of a <see cref="PdfDocument"/>.</summary>
	public sealed class PdfPage : IDisposable
	{
		private IntPtr _handle;

		internal PdfPage(PdfDocument document, int index)
		{
			_handle = NativeMethods.FPDF_LoadPage(document.Handle, index);
			if (_handle == IntPtr.Zero)
				throw new InvalidOperationException(string.Format("Pdfium failed to load page {0} (error {1}).",
					index, NativeMethods.FPDF_GetLastError()));
		}

		/// <summary>The width and height of the page in points.</summary>
		public Tuple<float, float> Size
		{
			get { return Tuple.Create(NativeMethods.FPDF_GetPageWidthF(Handle), NativeMethods.FPDF_GetPageHeightF(Handle)); }
		}

		internal IntPtr Handle
		{
			get
			{
				if (_handle == IntPtr.Zero)
					throw new ObjectDisposedException(GetType().FullName);
				return _handle;
			}
		}

		/// <summary>
		/// Renders the page on white over the whole bitmap, which is 24 bpp RGB or 8 bpp indexed
		/// (then the pixels are gray levels).
		/// </summary>
		public void Render(Bitmap bitmap, PageOrientation orientation, RenderingFlags flags)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");

			int format;
			int renderFlags = (int)flags;
			if (bitmap.PixelFormat == PixelFormat.Format24bppRgb)
			{
				format = NativeMethods.BitmapBgr;
			}
			else if (bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
			{
				format = NativeMethods.BitmapGray;
				renderFlags |= NativeMethods.RenderGrayscale;
			}
			else
			{
				throw new ArgumentException("Only 24 bpp RGB and 8 bpp indexed bitmaps can be rendered.", "bitmap");
			}

			var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData data = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			try
			{
				IntPtr target = NativeMethods.FPDFBitmap_CreateEx(bitmap.Width, bitmap.Height, format, data.Scan0, data.Stride);
				if (target == IntPtr.Zero)
					throw new InvalidOperationException("Pdfium failed to create the bitmap.");
				try
				{
					NativeMethods.FPDFBitmap_FillRect(target, 0, 0, bitmap.Width, bitmap.Height, 0xFFFFFFFF);
					NativeMethods.FPDF_RenderPageBitmap(target, Handle, 0, 0, bitmap.Width, bitmap.Height, (int)orientation, renderFlags);
				}
				finally
				{
					NativeMethods.FPDFBitmap_Destroy(target);
				}
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
		}

		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
			{
				NativeMethods.FPDF_ClosePage(_handle);
				_handle = IntPtr.Zero;
			}
		}
	}
}
