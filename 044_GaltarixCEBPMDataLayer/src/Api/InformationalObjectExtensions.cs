using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Loads the parts of a document, folder or page that its information object does not hold
    /// itself: fields, documents, pages, text lines, renditions and extensions. Most information
    /// objects handed out here are the full objects, so the parts are read from them; the fields and text extensions
    /// of the repository's document information are read from its repository; an object of another kind has none.
    /// </summary>
    public static class InformationalObjectExtensions
    {
        public static IReadOnlyCollection<IField> LoadFields(this IDocumentInfo documentInfo)
        {
            // The repository's document information (DocumentInfo) holds no fields: they are read from its repository.
            var info = documentInfo as Implementation.DocumentInfo;
            var document = documentInfo as IDocument;
            return new ReadOnlyCollection<IField>(document != null ? document.Fields : info != null ? info.Context.Repository.GetDocumentFields(info.Id) : Enumerable.Empty<IField>());
        }

        public static IReadOnlyCollection<IField> LoadFields(this IFolderInfo folderInfo)
        {
            var folder = folderInfo as IFolder;
            return new ReadOnlyCollection<IField>(folder != null ? folder.Fields : Enumerable.Empty<IField>());
        }

        public static IReadOnlyCollection<IPageInfo> LoadPages(this IDocumentInfo documentInfo)
        {
            var document = documentInfo as IDocument;
            return new ReadOnlyCollection<IPageInfo>(document != null ? document.Pages.Cast<IPageInfo>() : Enumerable.Empty<IPageInfo>());
        }

        public static IReadOnlyCollection<IDocumentInfo> LoadDocuments(this IFolderInfo folderInfo)
        {
            var folder = folderInfo as IFolder;
            return new ReadOnlyCollection<IDocumentInfo>(folder != null ? folder.Documents.Cast<IDocumentInfo>() : Enumerable.Empty<IDocumentInfo>());
        }

        public static IReadOnlyCollection<ITextLine> LoadTextLines(this IPageInfo pageInfo)
        {
            var page = pageInfo as IPage;
            return page != null ? page.TextLines : new ReadOnlyCollection<ITextLine>(Enumerable.Empty<ITextLine>());
        }

        public static IReadOnlyDictionary<string, IRendition> LoadRenditions(this IPageInfo pageInfo)
        {
            var page = pageInfo as IPage;
            return page != null ? page.Renditions : new Dictionary<string, IRendition>();
        }

        public static IReadOnlyCollection<string> LoadExtensionNames(this IDocumentInfo documentInfo)
        {
            var data = documentInfo as IExtendedData;
            return data != null ? data.ExtensionNames : new ReadOnlyCollection<string>(Enumerable.Empty<string>());
        }

        public static string LoadTextExtension(this IDocumentInfo documentInfo, string name)
        {
            // The repository's document information (DocumentInfo) holds no extensions: they are read from its repository.
            var info = documentInfo as Implementation.DocumentInfo;
            return info != null ? info.Context.Repository.GetDocumentTextExtension(info.Id, name) : LoadTextExtension(documentInfo as IExtendedData, name);
        }

        public static string LoadTextExtension(this IFolderInfo folderInfo, string name)
        {
            return LoadTextExtension(folderInfo as IExtendedData, name);
        }

        public static string LoadTextExtension(this IPageInfo pageInfo, string name)
        {
            return LoadTextExtension(pageInfo as IExtendedData, name);
        }

        public static IBinaryData LoadBinaryExtension(this IDocumentInfo documentInfo, string name)
        {
            return LoadBinaryExtension(documentInfo as IExtendedData, name);
        }

        public static IBinaryData LoadBinaryExtension(this IPageInfo pageInfo, string name)
        {
            return LoadBinaryExtension(pageInfo as IExtendedData, name);
        }

        /// <summary>
        /// Null when the object holds no extension of that name.
        /// </summary>
        private static string LoadTextExtension(IExtendedData data, string name)
        {
            return data != null && data.ExtensionNames.Contains(name) ? data.GetTextExtension(name) : null;
        }

        private static IBinaryData LoadBinaryExtension(IExtendedData data, string name)
        {
            return data != null && data.ExtensionNames.Contains(name) ? data.GetBinaryDataExtension(name) : null;
        }
    }
}
