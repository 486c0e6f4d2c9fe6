/*
 * Opens a PDF from a stream with the Datalogics PDFL library and exposes its pages as a read-only
 * list of wrappers. The constructor checks its arguments and creates a Library from resource
 * folders under PdfDocumentFactory.DatalogicsBaseFolder. It then opens the Document and builds one
 * PdfPage per page index, each holding the native document and this owner. Pages and CheckDisposed
 * refuse use after disposal. Dispose releases the document, then terminates and disposes the
 * library, inside Guard.Synchronize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

using Datalogics.PDFL;

using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    internal class PdfDocument : IPdfDocument
    {
        private static readonly Logger Log = Logger.GetAssemblyLogger<PdfDocument>();

        /// <summary>
        /// Each path is computed once, on first access, and shared by all instances. A later change
        /// to the base folder does not reach them.
        /// </summary>
        private static readonly Lazy<string> CMaplPath = new Lazy<string>(InitializeCMapPath);
        private static readonly Lazy<string> UnoicodePath = new Lazy<string>(InitializeUnicodePath);
        private static readonly Lazy<List<string>> PdflPaths = new Lazy<List<string>>(InitializePdflPaths);

        private ReadOnlyCollection<IPdfPage> _pages;

        private Document _pdflDocument;
        private Library _library;

        private bool _disposed;

        /// <summary>
        /// Delegates with an empty password and ignoreInvisibleText set to false.
        /// </summary>
        public PdfDocument(Stream pdfStream)
            : this(pdfStream, string.Empty)
        {
        }

        public PdfDocument(Stream pdfStream, string password)
            : this(pdfStream, password, false)
        {
        }

        public PdfDocument(Stream pdfStream, string password, bool ignoreInvisibleText)
        {
            using (Log.StartNewActivity("PdfDocument.ctor(stream, password)"))
            {
                if (pdfStream == null)
                {
                    throw new ArgumentNullException("pdfStream");
                }

                if (password == null)
                {
                    throw new ArgumentNullException("password");
                }

                // The steps run in a fixed order inside Guard.HandleErrors: create the library,
                // enable licensed behavior, open the document, then wrap its pages.
                Guard.HandleErrors(
                    () =>
                    {
                        Log.LogInfo("Creating Pdfl Library object...");

                        const LibraryFlags Flags =
                                LibraryFlags.InitializeWithAes | LibraryFlags.InitializeWithJavaScript | LibraryFlags.InitializeWithJbig2;
                        _library = new Library(PdflPaths.Value, CMaplPath.Value, UnoicodePath.Value, Flags);

                        // Workaround for known bug of the library.
                        if (!Library.EnableLicensedBehavior("<LICENSED_BEHAVIOR_KEY>"))
                        {
                            throw new InvalidOperationException("Licensed behavior failure");
                        }

                        Log.LogInfo("Opening pdf document...");
                        // PrintLow is the permission operation requested when the document is
                        // opened with the given password.
                        _pdflDocument = new Document(pdfStream, password, PermissionRequestOperation.PrintLow, true);

                        // Pages are wrapped eagerly. For NumPages 3 this makes wrappers for
                        // indexes 0, 1 and 2, each given the same native document, this owner and
                        // the ignoreInvisibleText flag. The list is then frozen as read-only.
                        this._pages = Enumerable.Range(0, _pdflDocument.NumPages)
                                .Select(i => new PdfPage(_pdflDocument.GetPage(i), _pdflDocument, this, ignoreInvisibleText))
                                .Cast<IPdfPage>().ToList().AsReadOnly();

                        Log.LogInfo("Document has {0} pages.", _pages.Count);
                    });
            }
        }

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
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Throws ObjectDisposedException with the full runtime type name once Dispose has run.
        /// </summary>
        internal void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Dispose is done in synchronize action.")]
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag turns repeat calls into no-ops. Native objects are released only
            // when disposing is true, in this order: document, then Terminate, then library
            // Dispose.
            if (!_disposed)
            {
                if (disposing)
                {
                    Log.LogInfo("Disposing Pdfl Library object...");

                    Guard.Synchronize(
                        () =>
                        {
                            _pdflDocument.Dispose();
                            _library.Terminate();
                            _library.Dispose();
                        });
                }

                // Set even when disposing is false, so any later read of Pages throws.
                _disposed = true;
            }
        }

        // Initializing Common Map Path property 
        private static string InitializeCMapPath()
        {
            return Path.Combine(PdfDocumentFactory.DatalogicsBaseFolder, "Resources", "CMap");
        }

        // Initializing Unicode Path property
        private static string InitializeUnicodePath()
        {
            return Path.Combine(PdfDocumentFactory.DatalogicsBaseFolder, "Resources", "Unicode");
        }

        // Initializing PDFL Paths collection
        private static List<string> InitializePdflPaths()
        {
            // The font folder is the only entry in the path list given to the Library constructor.
            return new List<string>
            {
                Path.Combine(PdfDocumentFactory.DatalogicsBaseFolder, "Resources", "Font")
            };
        }
    }
}
