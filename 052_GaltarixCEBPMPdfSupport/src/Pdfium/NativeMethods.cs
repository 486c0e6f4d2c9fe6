/*
 * Declares P/Invoke entry points into the native pdfium library, plus constants for bitmap
 * formats, the grayscale render flag and the invisible text render mode. EnsureInitialized calls
 * FPDF_InitLibrary at most once per process, under a lock, and must run before the other calls.
 * Documents, pages, bitmaps and text pages each have an open call and a matching close or destroy
 * call, which the caller must pair.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.Transformation.Pdfium
{
	/// <summary>
	/// The calls into the native pdfium library (libpdfium.so, pdfium.dll).
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// The runtime adds the platform prefix and extension to this bare name, so one declaration
		/// can load both pdfium.dll and libpdfium.so.
		/// </summary>
		private const string Pdfium = "pdfium";

		internal const int BitmapGray = 1;
		internal const int BitmapBgr = 2;
		internal const int RenderGrayscale = 0x08;
		internal const int TextRenderModeInvisible = 3;

		private static readonly object InitLock = new object();
		/// <summary>
		/// Read and written only inside the lock, so two threads racing into EnsureInitialized
		/// still initialize once.
		/// </summary>
		private static bool _initialized;

		/// <summary>Initializes the library once per process.</summary>
		internal static void EnsureInitialized()
		{
			lock (InitLock)
			{
				if (!_initialized)
				{
					FPDF_InitLibrary();
					_initialized = true;
				}
			}
		}

		[DllImport(Pdfium)]
		private static extern void FPDF_InitLibrary();

		/// <summary>
		/// The data pointer must stay valid for as long as the document is open; the password is
		/// marshalled as an ANSI string.
		/// </summary>
		[DllImport(Pdfium)]
		internal static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, [MarshalAs(UnmanagedType.LPStr)] string password);

		[DllImport(Pdfium)]
		internal static extern int FPDF_GetLastError();

		[DllImport(Pdfium)]
		internal static extern void FPDF_CloseDocument(IntPtr document);

		[DllImport(Pdfium)]
		internal static extern int FPDF_GetPageCount(IntPtr document);

		[DllImport(Pdfium)]
		internal static extern IntPtr FPDF_LoadPage(IntPtr document, int pageIndex);

		[DllImport(Pdfium)]
		internal static extern void FPDF_ClosePage(IntPtr page);

		[DllImport(Pdfium)]
		internal static extern float FPDF_GetPageWidthF(IntPtr page);

		[DllImport(Pdfium)]
		internal static extern float FPDF_GetPageHeightF(IntPtr page);

		[DllImport(Pdfium)]
		internal static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

		/// <summary>
		/// MarshalAs Bool maps the native 4-byte int result to a managed bool.
		/// </summary>
		[DllImport(Pdfium)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);

		[DllImport(Pdfium)]
		internal static extern void FPDFBitmap_Destroy(IntPtr bitmap);

		[DllImport(Pdfium)]
		internal static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

		/// <summary>
		/// Maps a point in page coordinates to pixel coordinates within the given device rectangle
		/// and rotation.
		/// </summary>
		[DllImport(Pdfium)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FPDF_PageToDevice(IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate,
			double pageX, double pageY, out int deviceX, out int deviceY);

		[DllImport(Pdfium)]
		internal static extern IntPtr FPDFText_LoadPage(IntPtr page);

		[DllImport(Pdfium)]
		internal static extern void FPDFText_ClosePage(IntPtr textPage);

		[DllImport(Pdfium)]
		internal static extern int FPDFText_CountChars(IntPtr textPage);

		[DllImport(Pdfium)]
		internal static extern uint FPDFText_GetUnicode(IntPtr textPage, int index);

		[DllImport(Pdfium)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FPDFText_GetCharBox(IntPtr textPage, int index, out double left, out double right, out double bottom, out double top);

		[DllImport(Pdfium)]
		internal static extern IntPtr FPDFText_GetTextObject(IntPtr textPage, int index);

		[DllImport(Pdfium)]
		internal static extern int FPDFTextObj_GetTextRenderMode(IntPtr textObject);
	}
}
