using System.IO;
using Galtarix.CEBPM.PdfSupport.Implementation;

namespace Galtarix.CEBPM.PdfSupport
{
	/// <summary>
	/// Defines static methods for pdf document creation.
	/// </summary>
	public static class PdfDocumentFactory
	{
		#region Constants

		/// <summary>
		/// Pdf rendering resolution - it's 72dpi regardless the target resolution for rendered image.
		/// </summary>
		internal const float PdfPageResolution = 72f;

		#endregion

		#region Public members

		/// <overloads>
		/// Opens pdf document.
		/// </overloads>
		/// 
		/// <summary>
		/// Opens pdf document from the given stream.
		/// </summary>
		/// <param name="pdfData">
		/// Stream which contains pdf document data. The stream
		/// can be <b>UNSEEKABLE</b>!
		/// </param>
		/// <exception cref="PdfLibraryException">
		/// One of these are true:
		///    - file is not specified
		///    - password is not specified. It's potentially a bug, because
		///    passwords are optional parameter in Pdfium
		///    - file is not found
		///    - pdf document has zero or negative number of pages
		///    - loaded file is not a valid pdf document
		///    - one of the pdfium api calls has failed
		/// </exception>
		/// <returns>
		/// Pdf document object (<see cref="IPdfDocument"/>).
		/// </returns>
		public static IPdfDocument OpenDocument(Stream pdfData)
		{
			// The single-argument constructor of PdfDocument is used here, so its defaults for
			// password, invisible text and separators apply rather than the values passed by the
			// other overloads.
			return new PdfDocument(pdfData);
		}

		/// <summary>
		/// Opens pdf document from the given stream.
		/// </summary>
		/// <param name="pdfData">
		/// Stream which contains pdf document data. The stream
		/// can be <b>UNSEEKABLE</b>!
		/// </param>
		/// <param name="ignoreInvisibleText">
		/// <b>False</b> to extract text which is invisible anyway - this is typically
		/// some clever way to conceal hoax or false information, or text used for full-text
		/// search functions; <b>true</b> to extract only visible text.
		/// </param>
		/// <param name="wordSeparationChars">
		/// This allows caller to set his own separator symbols. Please mind this is array
		/// of single characters, so it cannot be used for joining of several symbols together.
		/// </param>
		/// <exception cref="PdfLibraryException">
		/// One of these are true:
		///    - file is not specified
		///    - password is not specified. It's potentially a bug, because
		///    passwords are optional parameter in Pdfium
		///    - file is not found
		///    - pdf document has zero or negative number of pages
		///    - loaded file is not a valid pdf document
		///    - one of the pdfium api calls has failed
		/// </exception>
		/// <returns>
		/// Pdf document object (<see cref="IPdfDocument"/>).
		/// </returns>
		public static IPdfDocument OpenDocument(Stream pdfData, bool ignoreInvisibleText,
			char[] wordSeparationChars)
		{
			// An empty password is passed, so this overload opens only documents that need no
			// password.
			return new PdfDocument(pdfData, string.Empty, ignoreInvisibleText, wordSeparationChars);
		}

		/// <summary>
		/// Opens pdf document from the given stream.
		/// </summary>
		/// <param name="pdfData">
		/// Stream which contains pdf document data. The stream
		/// can be <b>UNSEEKABLE</b>!
		/// </param>
		/// <param name="password">
		/// To open password-protected pdf, this is the protection password that
		/// document is protected with. For other pdfs, just pass empty string.
		/// </param>
		/// <param name="ignoreInvisibleText">
		/// <b>False</b> to extract text which is invisible anyway - this is typically
		/// some clever way to conceal hoax or false information, or text used for full-text
		/// search functions; <b>true</b> to extract only visible text.
		/// </param>
		/// <param name="wordSeparationChars">
		/// This allows caller to set his own separator symbols. Please mind this is array
		/// of single characters, so it cannot be used for joining of several symbols together.
		/// </param>
		/// <exception cref="PdfLibraryException">
		/// One of these are true:
		///    - file is not specified
		///    - password is not specified. It's potentially a bug, because
		///    passwords are optional parameter in Pdfium
		///    - file is not found
		///    - pdf document has zero or negative number of pages
		///    - loaded file is not a valid pdf document
		///    - one of the pdfium api calls has failed
		/// </exception>
		/// <returns>
		/// Pdf document object (<see cref="IPdfDocument"/>).
		/// </returns>
		public static IPdfDocument OpenDocument(Stream pdfData, string password,
			bool ignoreInvisibleText, char[] wordSeparationChars)
		{
			// The separator array is later turned into a string for Pdfium, so each character acts
			// as a separator on its own.
			return new PdfDocument(pdfData, password, ignoreInvisibleText, wordSeparationChars);
		}

		/// <summary>
		/// Opens pdf document from the given stream.
		/// </summary>
		/// <param name="pdfData">
		/// Stream which contains pdf document data. The stream
		/// can be <b>UNSEEKABLE</b>!
		/// </param>
		/// <param name="password">
		/// To open password-protected pdf, this is the protection password that
		/// document is protected with. For other pdfs, just pass empty string.
		/// </param>
		/// <exception cref="PdfLibraryException">
		/// One of these are true:
		///    - file is not specified
		///    - password is not specified. It's potentially a bug, because
		///    passwords are optional parameter in Pdfium
		///    - file is not found
		///    - pdf document has zero or negative number of pages
		///    - loaded file is not a valid pdf document
		///    - one of the pdfium api calls has failed
		/// </exception>
		/// <returns>
		/// Pdf document object (<see cref="IPdfDocument"/>).
		/// </returns>
		public static IPdfDocument OpenDocument(Stream pdfData, string password)
		{
			// Text options are left to the PdfDocument defaults; only the password differs from
			// the one-argument overload.
			return new PdfDocument(pdfData, password);
		}

		#endregion
	}
}
