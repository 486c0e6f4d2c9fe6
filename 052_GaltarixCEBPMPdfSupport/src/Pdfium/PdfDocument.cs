using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galtarix.Transformation.Pdfium
{
	/// <summary>
	/// A pdf document loaded into pdfium. The document data is copied to unmanaged memory, which
	/// pdfium reads for as long as the document is open.
	/// </summary>
	public sealed class PdfDocument : IDisposable
	{
		private IntPtr _data;
		private IntPtr _handle;

		/// <summary>Loads the document from the stream, which need not be seekable.</summary>
		/// <param name="pdfData">The pdf data.</param>
		/// <param name="password">The password of a protected document, else empty.</param>
		public PdfDocument(Stream pdfData, string password)
		{
			if (pdfData == null)
				throw new ArgumentNullException("pdfData");

			NativeMethods.EnsureInitialized();

			byte[] bytes;
			using (var memory = new MemoryStream())
			{
				pdfData.CopyTo(memory);
				bytes = memory.ToArray();
			}

			_data = Marshal.AllocHGlobal(Math.Max(bytes.Length, 1));
			Marshal.Copy(bytes, 0, _data, bytes.Length);
			_handle = NativeMethods.FPDF_LoadMemDocument(_data, bytes.Length, password);
			if (_handle == IntPtr.Zero)
			{
				int error = NativeMethods.FPDF_GetLastError();
				Dispose();
				throw new InvalidDataException(string.Format("Pdfium failed to load the document (error {0}: {1}).",
					error, DescribeError(error)));
			}

			Pages = new PdfPageCollection(this, NativeMethods.FPDF_GetPageCount(_handle));
		}

		/// <summary>The pages; each access to a page opens it anew, and the caller disposes it.</summary>
		public PdfPageCollection Pages { get; private set; }

		internal IntPtr Handle
		{
			get
			{
				if (_handle == IntPtr.Zero)
					throw new ObjectDisposedException(GetType().FullName);
				return _handle;
			}
		}

		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
			{
				NativeMethods.FPDF_CloseDocument(_handle);
				_handle = IntPtr.Zero;
			}

			if (_data != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_data);
				_data = IntPtr.Zero;
			}
		}

		private static string DescribeError(int error)
		{
			switch (error)
			{
				case 2: return "file not found or could not be opened";
				case 3: return "not a pdf file or corrupted";
				case 4: return "password required or incorrect password";
				case 5: return "unsupported security scheme";
				case 6: return "page not found or content error";
				default: return "unknown error";
			}
		}
	}

	/// <summary>The pages of a <see cref="PdfDocument"/>.</summary>
	public sealed class PdfPageCollection
	{
		private readonly PdfDocument _document;

		internal PdfPageCollection(PdfDocument document, int count)
		{
			_document = document;
			Count = count;
		}

		public int Count { get; private set; }

		/// <summary>Opens the page with the zero-based index.</summary>
		public PdfPage this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				return new PdfPage(_document, index);
			}
		}
	}
}
