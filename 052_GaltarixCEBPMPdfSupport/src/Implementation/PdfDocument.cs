/*
 * Wraps a Pdfium document behind IPdfDocument. The constructor loads it through
 * Guard.HandleErrors, rejects a document with no pages, and builds one PdfPage per index that
 * shares the native document and this owner. Dispose closes the native document once under
 * Guard.Synchronize.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	/// <summary>
	/// Represents pdf document opened through Pdfium.
	/// </summary>
	/// <remarks>
	/// To create instances of this object, refer to <see cref="PdfDocumentFactory"/>.
	/// </remarks>
	internal class PdfDocument : IPdfDocument
	{
		#region Private fields

		private readonly Transformation.Pdfium.PdfDocument _pdfiumDocument;
		private readonly ReadOnlyCollection<IPdfPage> _pages;
		private bool _disposed;

		#endregion

		#region Constructors

		public PdfDocument(Stream pdfStream)
			: this(pdfStream, string.Empty)
		{
		}

		public PdfDocument(Stream pdfStream, string password)
			: this(pdfStream, password, false, new char[0])
		{
		}

		public PdfDocument(Stream pdfStream, string password, bool ignoreInvisibleText, char[] wordSeparationChars)
		{
			if (pdfStream == null)
				throw new ArgumentNullException("pdfStream");
			if (password == null)
				throw new ArgumentNullException("password");

			_pdfiumDocument = Guard.HandleErrors(() => new Transformation.Pdfium.PdfDocument(pdfStream, password));
			// The native document is closed before throwing, because no caller ever receives this
			// object to dispose it.
			if (_pdfiumDocument.Pages.Count <= 0)
			{
				_pdfiumDocument.Dispose();
				throw new PdfLibraryException("Pdf document has no pages");
			}

			// The page wrappers are built eagerly; a three-page document yields wrappers for
			// indices 0, 1 and 2.
			_pages = Enumerable.Range(0, _pdfiumDocument.Pages.Count)
				.Select(i => (IPdfPage)new PdfPage(i, _pdfiumDocument, this, ignoreInvisibleText, wordSeparationChars))
				.ToList().AsReadOnly();
		}

		#endregion

		#region IPdfDocument members

		public ReadOnlyCollection<IPdfPage> Pages
		{
			get
			{
				CheckDisposed();
				return _pages;
			}
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				Guard.Synchronize(() => _pdfiumDocument.Dispose());
				// The flag is set only after the native close, so if that close throws, a later
				// Dispose tries again.
				_disposed = true;
			}
		}

		#endregion

		internal void CheckDisposed()
		{
			if (_disposed)
				throw new ObjectDisposedException(GetType().FullName);
		}
	}
}
