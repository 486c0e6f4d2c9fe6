/*
 * Parses a JSON description of documents and their pages, where each page names stored image,
 * thumbnail and original-image ids, and writes those references onto data-layer documents. setJson
 * must run first: it fills the document map and id list that GetPageCount, GetDocumentIds and the
 * Update methods read, and those fields stay null until then. UpdateFolder walks a folder tree and
 * UpdateDocument handles one document, and both end in UpdateDataLayerDocument. That method binds
 * images to pages that have no source file yet and can drop pages the JSON does not mention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using BindingFlags = System.Reflection.BindingFlags;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand
{
    /// <summary>
    /// One page entry of the JSON; the DataMember names give the JSON keys, which differ from the
    /// property names.
    /// </summary>
    [DataContract]
    internal class ImageMappedPage
    {
        [DataMember(Name = "pageId")]
        public String Id { get; set; }
        [DataMember(Name = "imageId")]
        public String ImageId { get; set; }
        [DataMember(Name = "thumbnailId")]
        public String ThumbnailId { get; set; }
        [DataMember(Name = "originalImageId")]
        public String OriginalImageId { get; set; }
    }

    /// <summary>
    /// One document entry: its id, an optional source binary id and its pages.
    /// </summary>
    [DataContract]
    internal class ImageMappedPageDocument
    {
        [DataMember(Name = "docId")]
        public String Id { get; set; }
        [DataMember(Name = "srcId")]
        public String SourceId { get; set; }
        private ImageMappedPage[] _pages;
        [DataMember(Name = "pages")]
        public ImageMappedPage[] Pages
        {
            get
            {
                return _pages;
            }
            // Besides storing the array, this rebuilds PageMap keyed by page id; a duplicate or
            // null page id makes Dictionary.Add throw. A null array leaves PageMap as it was.
            set
            {
                _pages = value;
                if (value != null)
                {
                    PageMap = new Dictionary<string, ImageMappedPage>();
                    foreach (var p in value)
                    {
                        PageMap.Add(p.Id, p);
                    }
                }
            }
        }

        /// <summary>
        /// Null until Pages is set to a non-null array; UpdateDataLayerDocument falls back to an
        /// empty map in that case.
        /// </summary>
        public IDictionary<string, ImageMappedPage> PageMap {get; private set;}

        /// <summary>
        /// Shows the document ids, the page count and each page's id and image id; thumbnail and
        /// original ids are left out.
        /// </summary>
        public override String ToString()
        {
            var builder = new StringBuilder()
                .Append("docId=").Append(Id)
                .Append(", srcId=").Append(SourceId)
                .Append("pages(")
                .Append(Pages != null ? Pages.Count() : 0)
                .Append(")=[");
            if (Pages != null)
            {
                foreach (var page in Pages)
                {
                    builder.Append("{id=").Append(page.Id).Append(", imageId=").Append(page.ImageId).Append("}");
                }
            }
            builder.Append("]");

            return builder.ToString();
        }

    }

    internal class PageImageMapper : IJsonCommand
    {
        private readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Used for any data-layer document with no entry in the JSON; its null SourceId and null
        /// PageMap mean no source file is set and no page is matched, so with removeOrphans every
        /// unbound page is removed.
        /// </summary>
        private static readonly ImageMappedPageDocument EmptyMappedDoc = new ImageMappedPageDocument();
        /// <summary>
        /// Shared empty map that is only read through TryGetValue.
        /// </summary>
        private static readonly IDictionary<string, ImageMappedPage> EmptyPageMap = new Dictionary<string, ImageMappedPage>();
        private readonly IRepository _repository;
        /// <summary>
        /// Rendition name for original images; the one-argument constructor leaves it null, which
        /// turns off rendition updates.
        /// </summary>
        private readonly String _originalImageRendition;

        private IList<String> _docIds;
        /// <summary>
        /// Mapped documents keyed by docId, with _docIds keeping JSON order; setJson replaces both
        /// collections on each call.
        /// </summary>
        private IDictionary<String, ImageMappedPageDocument> _docMap;

        public PageImageMapper(IRepository repository) : this(repository, null)
        {
        }

        public PageImageMapper(IRepository repository, String originalImageRendition)
        {
            _repository = repository;
            _originalImageRendition = originalImageRendition;
        }

        public void setJson(string json)
        {
            Logger.LogWarning("BEGIN PageImageMapper.setJson => " + json);
            _docMap = new Dictionary<string, ImageMappedPageDocument>();
            _docIds = new List<string>();
            // Null, empty or the literal "[]" leaves both collections empty, so every later update
            // treats all documents as unmapped.
            if (!String.IsNullOrEmpty(json) && !"[]".Equals(json))
            {
                IList<ImageMappedPageDocument> imageMap;

                // A JSON array is read as a list; anything else, including text with whitespace
                // before "[", is read as one document and wrapped in a one-item list.
                if (json.StartsWith("["))
                {
                    imageMap = SerializationHelper.FromJson<IList<ImageMappedPageDocument>>(json);
                }
                else
                {
                    ImageMappedPageDocument imageDoc = SerializationHelper.FromJson<ImageMappedPageDocument>(json);
                    imageMap = new List<ImageMappedPageDocument>{imageDoc};
                }
                foreach (var mappedDoc in imageMap)
                {
                    Logger.LogWarning("mappedDoc = " + mappedDoc);
                    // A repeated docId makes Add throw, leaving the entries added before it in
                    // both collections.
                    _docMap.Add(mappedDoc.Id, mappedDoc);
                    _docIds.Add(mappedDoc.Id);
                }
            }
            Logger.LogWarning("END PageImageMapper.setJson");
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes a caller makes to it show up here
        /// until the next setJson replaces it.
        /// </summary>
        public IEnumerable<String> GetDocumentIds()
        {
            return _docIds;
        }

        /// <summary>
        /// Sums page counts over all mapped documents, counting a null page array as zero;
        /// documents with 3 pages and with none give 3.
        /// </summary>
        public Int32 GetPageCount()
        {
            Int32 count = 0;
            foreach (var pair in _docMap)
            {
                var doc = pair.Value;
                if (doc.Pages != null)
                {
                    count += doc.Pages.Count();
                }
            }
            return count;
        }


        public void UpdateFolder(SessionData sessionData, IFolder dlFolder)
        {
            UpdateFolder(sessionData, dlFolder, true);
        }

        public void UpdateFolder(SessionData sessionData, IFolder dlFolder, Boolean removeOrphans)
        {
            Logger.LogWarning("BEGIN PageImageMapper.UpdateFolder: " + dlFolder.Id);
            UpdateDataLayerFolder(sessionData, dlFolder, _docMap, removeOrphans);
            Logger.LogWarning("END PageImageMapper.UpdateFolder: " + dlFolder.Id);
        }

        public void UpdateDocument(SessionData sessionData, IDocument dlDocument)
        {
            UpdateDocument(sessionData, dlDocument, true);
        }

        public void UpdateDocument(SessionData sessionData, IDocument dlDocument, Boolean removeOrphans)
        {
            Logger.LogWarning("BEGIN PageImageMapper.UpdateDocument: " + dlDocument.Id);
            ImageMappedPageDocument mappedDoc;
            _docMap.TryGetValue(dlDocument.Id, out mappedDoc);
            UpdateDataLayerDocument(sessionData, dlDocument, mappedDoc ?? EmptyMappedDoc, removeOrphans);
            Logger.LogWarning("END PageImageMapper.UpdateDocument: " + dlDocument.Id);
        }


        private void UpdateDataLayerFolder(SessionData sessionData, IFolder dlFolder, IDictionary<String, ImageMappedPageDocument> docMap, Boolean removeOrphans)
        {
            Logger.LogWarning("BEGIN PageImageMapper.UpdateDataLayerFolder: " + dlFolder.Id);
            // Read-only and partial documents are skipped and left unchanged.
            foreach (var dlDoc in dlFolder.Documents.Where(d => !d.IsReadOnly && ! d.IsPartial))
            {
                ImageMappedPageDocument mappedDoc;
                docMap.TryGetValue(dlDoc.Id, out mappedDoc);
                UpdateDataLayerDocument(sessionData, dlDoc, mappedDoc ?? EmptyMappedDoc, removeOrphans);
            }
            // Recurses depth first into subfolders with the same map, so documents at any depth
            // are looked up the same way.
            foreach (var dlSubfolder in dlFolder.Subfolders)
            {
                UpdateDataLayerFolder(sessionData, dlSubfolder, docMap, removeOrphans);
            }
            Logger.LogWarning("END PageImageMapper.UpdateDataLayerFolder: " + dlFolder.Id);
        }

        private void UpdateDataLayerDocument(SessionData sessionData, IDocument dlDoc, ImageMappedPageDocument mappedDoc, Boolean removeOrphans)
        {
            Logger.LogWarning("BEGIN PageImageMapper.UpdateDataLayerDocument: " + dlDoc.Id);

            var mappedPageMap = mappedDoc.PageMap ?? EmptyPageMap;
            
            // The source file is replaced only when a non-blank source id is given.
            if (!string.IsNullOrWhiteSpace(mappedDoc.SourceId))
            {
                dlDoc.SourceFile = _repository.BinaryStorage.Find(mappedDoc.SourceId);
            }

            // Walks pages from last to first so RemoveAt only shifts pages already visited; for
            // pages A, B, C, removing C at index 2 leaves A and B at 0 and 1, still to be checked.
            for (int pp = dlDoc.Pages.Count-1; pp >= 0; pp--)
            {
                IPage dlPage = dlDoc.Pages[pp];
                // Pages that already have a source file are left alone, so a second run neither
                // rebinds nor removes them.
                if (dlPage.SourceFile == null)
                {
                    ImageMappedPage mappedPage;
                    mappedPageMap.TryGetValue(dlPage.Id, out mappedPage);
                    if (mappedPage != null)
                    {
                        dlPage.SourceFile = _repository.BinaryStorage.Find(mappedPage.ImageId);
                        // The thumbnail is set only when the JSON gives one; an empty string still
                        // passes this check.
                        if (mappedPage.ThumbnailId != null)
                        {
                            ThinClient.DocumentServices.Page.SetDataLayerThumbnail(dlPage, _repository, mappedPage.ThumbnailId);
                        }
                        // The rendition is updated only when both the rendition name and the
                        // original image id are non-empty.
                        if (!String.IsNullOrEmpty(_originalImageRendition) && !String.IsNullOrEmpty(mappedPage.OriginalImageId))
                        {
                            ThinClient.DocumentServices.Page.UpdatePageRendition(dlPage, _repository, _originalImageRendition, mappedPage.OriginalImageId);
                        }
                        
                    }
                    else
                    {
                        // With removeOrphans false, an unmapped page keeps its place and stays
                        // without a source file.
                        if (removeOrphans)
                        {
                            Logger.LogWarning("No image found for page '" + dlPage.Id + "' in doc '" + dlDoc.Id + "'. Removing from the document");
                            dlDoc.Pages.RemoveAt(pp);
                        }
                    }
                }
            }
            Logger.LogWarning("END PageImageMapper.UpdateDataLayerDocument: " + dlDoc.Id);
        }
    }
}
