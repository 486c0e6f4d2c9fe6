using System;
using System.Collections.ObjectModel;


namespace Galtarix.CEBPM.PdfSupport
{
	/// <summary>
	/// Presents top-level object of the library, represents Pdf document.
	/// To create instances of this object, refer to <see cref="PdfDocumentFactory"/>.
	/// </summary>
	/// <seealso cref="PdfDocumentFactory"/>
	public interface IPdfDocument : IDisposable
	{
		/// <summary>
		/// Collection of pages in document order, indexed from zero.
		/// </summary>
		ReadOnlyCollection<IPdfPage> Pages
		{
			get;
		}
	}
}
