/*
 * Page wraps one PageEntity and the Document that owns it, and exposes the page's attributes,
 * source image, OCR text lines, annotations, barcodes, classification results, extensions and
 * renditions. Almost every read and write goes through _sync, a SynchronizationScope built in the
 * constructor from a read-only test on the owning document and a deleted test on the entity.
 * Binary content such as the source image, the serialized text lines and extension blobs lives in
 * the repository's binary storage and is attached to the entity through BinaryAttachment.Replace.
 * Text lines are edited in memory on the entity, written to storage by UpdateTextLines, and read
 * back lazily by EnsureTextLinesLoaded the first time TextLines is read. The repository context is
 * resolved on each use from the entity's parent or, failing that, from the document.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Implementation.Collection;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;
    using Galtarix.CEBPM.DataLayer.Properties;

    /// <summary>
    /// Page object implementation over a <see cref="Domain.PageEntity"/>.
    /// </summary>
    internal class Page : IPage, IContextObject
    {
        /// <summary>
        /// Each rendition is stored as two internal extensions under the same name: this category
        /// holds the serialized rendition description, and its names are the ones Renditions
        /// enumerates.
        /// </summary>
        private const string RenditionInfoCategory = "RenditionInfo";
        /// <summary>
        /// This category holds the rendition's binary data, under the same name as its description
        /// in RenditionInfoCategory.
        /// </summary>
        private const string RenditionDataCategory = "RenditionData";
        /// <summary>
        /// MIME type given to binary storage when UpdateTextLines stores the serialized text lines.
        /// </summary>
        private const string TextLinesMimeType = "text/xml";

        private static readonly Logger Logger = Logger.GetAssemblyLogger<Page>();

        /// <summary>
        /// The entity is not readonly because SetPageEntity swaps it for another instance.
        /// </summary>
        private PageEntity _entity;
        private Document _document;
        /// <summary>
        /// Built once in the constructor; property accessors and mutators run their bodies through
        /// its Read, ExclusiveRead or Write.
        /// </summary>
        private SynchronizationScope _sync;

        public Page(PageEntity entity, Document document)
        {
            // Only the entity is required; the document may be null, and members that use it then
            // fall back to null or to the entity's parent.
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            _entity = entity;
            _document = document;

            // In-memory repositories have no database to assign an id, so one is generated here.
            if (Context != null && Context.Repository.InMemory)
            {
                _entity.GenerateId();
            }

            // The first callback reports read-only from the owning document and is false when
            // there is none; the second throws RepositoryException once the entity is marked
            // deleted.
            _sync = SynchronizationScope.Create(() => _document != null && _document.IsReadOnly, () =>
            {
                if (_entity.IsDeleted)
                {
                    throw new RepositoryException(Resources.ObjectIsDeleted);
                }
            });
        }

        internal PageEntity PageEntity
        {
            get { return _entity; }
        }

        /// <summary>
        /// Gets the barcodes kept by the page entity.
        /// </summary>
        internal IList<Barcode> InternalBarcodes
        {
            get { return _entity.Barcodes; }
        }

        public RepositoryContext Context
        {
            get
            {
                // The parent's context wins when it is set; otherwise the document entity's
                // context is used, and null comes back when neither is available.
                var parent = _entity.Parent;
                return parent != null && parent.Context != null ? parent.Context : (_document != null ? _document.DocumentEntity.Context : null);
            }
        }

        public IDocument Document
        {
            get { return _document; }
            // The value is stored with an as cast, so an IDocument that is not a Document is
            // stored as null.
            internal set { _document = value as Document; }
        }

        public string Id
        {
            get { return _entity.GetIdAsString(); }
        }

        public string DocumentId
        {
            get { return _document != null ? _document.Id : null; }
        }

        public RotationType Rotation
        {
            get { return _sync.Read(() => (RotationType)_entity.Rotation); }
            set { _sync.Write(() => _entity.Rotation = (int)value); }
        }

        public bool SplitPage
        {
            get { return _sync.Read(() => _entity.SplitPage); }
            set { _sync.Write(() => _entity.SplitPage = value); }
        }

        public bool SuppressOcr
        {
            get { return _sync.Read(() => _entity.SuppressOcr); }
            set { _sync.Write(() => _entity.SuppressOcr = value); }
        }

        public bool Rejected
        {
            get { return _sync.Read(() => _entity.Rejected); }
            set { _sync.Write(() => _entity.Rejected = value); }
        }

        public string RejectionReason
        {
            get { return _sync.Read(() => _entity.RejectionReason); }
            set { _sync.Write(() => _entity.RejectionReason = value); }
        }

        public bool RejectedByFailure
        {
            get { return _sync.Read(() => _entity.RejectedByFailure); }
            set { _sync.Write(() => _entity.RejectedByFailure = value); }
        }

        public bool RightToLeft
        {
            get { return _sync.Read(() => _entity.RightToLeft); }
        }

        [Obsolete("IPage.OriginalId property will be removed soon. Do not use it.")]
        public string OriginalId
        {
            // Returns null when no original id is set, otherwise the GUID's default string form.
            get { return _sync.Read(() => _entity.OriginalId.HasValue ? _entity.OriginalId.ToString() : null); }
            // Null or empty text clears the id; any other text must parse as a GUID, or Guid.Parse
            // throws a FormatException.
            set { _sync.Write(() => _entity.OriginalId = string.IsNullOrEmpty(value) ? (Guid?)null : Guid.Parse(value)); }
        }

        public PageSide Side
        {
            get { return _sync.Read(() => (PageSide)_entity.Side); }
            set { _sync.Write(() => _entity.Side = (int)value); }
        }

        public string SheetId
        {
            get { return _sync.Read(() => _entity.SheetId); }
            set { _sync.Write(() => _entity.SheetId = value); }
        }

        public Size Size
        {
            // Size is not stored as a unit; it is rebuilt from the separate width and height
            // fields on each read.
            get { return _sync.Read(() => new Size(_entity.Width, _entity.Height)); }
            set
            {
                _sync.Write(() =>
                {
                    _entity.Width = value.Width;
                    _entity.Height = value.Height;
                });
            }
        }

        public float HorizontalResolution
        {
            get { return _sync.Read(() => _entity.HorizontalResolution); }
            set { _sync.Write(() => _entity.HorizontalResolution = value); }
        }

        public float VerticalResolution
        {
            get { return _sync.Read(() => _entity.VerticalResolution); }
            set { _sync.Write(() => _entity.VerticalResolution = value); }
        }

        public IBinaryData SourceFile
        {
            // A new BinaryData wrapper is created on every read, so two reads do not return the
            // same instance.
            get { return _sync.Read(() => _entity.ImageFile != null ? new BinaryData(_entity.ImageFile, Context, _entity) : null); }
            // Replace receives the current attachment and the new value, and its result becomes
            // the entity's image file.
            set { _sync.Write(() => _entity.ImageFile = BinaryAttachment.Replace(_entity.ImageFile, value, Context, _entity)); }
        }

        public IBinaryData TextData
        {
            get { return _sync.Read(() => _entity.TextLinesBinaryDataEntity != null ? new BinaryData(_entity.TextLinesBinaryDataEntity, Context, _entity) : null); }
        }

        public Api.IReadOnlyCollection<ITextLine> TextLines
        {
            get
            {
                // Uses ExclusiveRead rather than Read because EnsureTextLinesLoaded may write
                // deserialized lines into the entity during the read.
                return _sync.ExclusiveRead(() =>
                {
                    EnsureTextLinesLoaded();
                    return new Collection.ReadOnlyCollection<ITextLine>(_entity.TextLines.Cast<ITextLine>());
                });
            }
        }

        public IList<IAnnotation> Annotations
        {
            // A new collection over the entity is returned on each call, and this getter does not
            // go through _sync.
            get { return new AnnotationsCollection(_entity); }
        }

        public IList<IBarcode> Barcodes
        {
            get { return new BarcodesCollection(_entity); }
        }

        public Api.IReadOnlyCollection<ClassificationResult> ContentClassificationResults
        {
            get { return _sync.Read(() => new Collection.ReadOnlyCollection<ClassificationResult>(_entity.ContentClassificationResults)); }
        }

        public Api.IReadOnlyCollection<ClassificationResult> LayoutClassificationResults
        {
            get { return _sync.Read(() => new Collection.ReadOnlyCollection<ClassificationResult>(_entity.LayoutClassificationResults)); }
        }

        public Api.IReadOnlyCollection<ClassificationResult> TdsResults
        {
            get { return _sync.Read(() => new Collection.ReadOnlyCollection<ClassificationResult>(_entity.TdsResults)); }
        }

        public IReadOnlyDictionary<string, IRendition> Renditions
        {
            get
            {
                // Names come from the info category only; for each name the serialized description
                // and the binary data of the same name are read and combined by
                // Rendition.Deserialize.
                return _sync.Read(() => (IReadOnlyDictionary<string, IRendition>)ExtensionManager
                    .InternalExtensionNames(RenditionInfoCategory, _entity)
                    .ToDictionary(name => name, name => (IRendition)Rendition.Deserialize(
                        ExtensionManager.GetInternalTextExtension(RenditionInfoCategory, name, _entity),
                        ExtensionManager.GetInternalBinaryDataExtension(RenditionDataCategory, name, _entity, Context))));
            }
        }

        public Api.IReadOnlyCollection<string> ExtensionNames
        {
            get { return _sync.Read(() => ExtensionManager.ExtensionNames(_entity)); }
        }

        public void DeleteExtension(string name)
        {
            _sync.Write(() => ExtensionManager.DeleteExtension(name, _entity));
        }

        public string GetTextExtension(string name)
        {
            return _sync.Read(() => ExtensionManager.GetTextExtension(name, _entity));
        }

        public void SetTextExtension(string name, string value)
        {
            _sync.Write(() => ExtensionManager.SetTextExtension(name, value, _entity, Context));
        }

        public IBinaryData GetBinaryDataExtension(string name)
        {
            return _sync.Read(() => ExtensionManager.GetBinaryDataExtension(name, _entity, Context));
        }

        public Stream GetBinaryExtension(string name)
        {
            return _sync.Read(() => ExtensionManager.GetBinaryExtension(name, _entity, Context));
        }

        public void SetBinaryExtension(string name, Stream stream)
        {
            _sync.Write(() => ExtensionManager.SetBinaryExtension(name, stream, _entity, Context));
        }

        public void SetBinaryExtension(string name, IBinaryData data)
        {
            // Data that is not a BinaryData reaches the extension manager as null because of the
            // as cast.
            _sync.Write(() => ExtensionManager.SetBinaryExtension(name, data as BinaryData, _entity, Context));
        }

        public Stream RenderImage(int maxWidth, int maxHeight)
        {
            using (Logger.StartNewActivity("[{0}] IPage.RenderImage(maxWidth:{1}, maxHeight:{2})", Id, maxWidth, maxHeight))
            {
                // Reading SourceFile goes through the synchronization scope, so a deleted page
                // fails here before any image work.
                var source = SourceFile;
                if (source == null)
                {
                    throw new RepositoryException(string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, Id));
                }

                using (var sourceStream = source.Download())
                using (var image = Image.FromStream(sourceStream))
                {
                    // Rotation is applied before scaling, so maxWidth and maxHeight limit the
                    // rotated image's dimensions.
                    image.RotateFlip(GetRotateFlipType(Rotation));
                    // The scale is capped at 1 so images are never enlarged; for example a
                    // 2000x1000 image with limits 500x500 gives min(1, min(0.25, 0.5)) = 0.25 and
                    // a 500x250 result.
                    double scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
                    // The Max keeps each side at least one pixel, so limits of zero still give a
                    // 1x1 bitmap instead of failing.
                    int width = Math.Max(1, (int)(image.Width * scale));
                    int height = Math.Max(1, (int)(image.Height * scale));
                    using (var rendered = new Bitmap(image, width, height))
                    {
                        // The stream is rewound so the caller can read it from the start; the
                        // caller owns it and must dispose it.
                        var result = new MemoryStream();
                        rendered.Save(result, ImageFormat.Png);
                        result.Seek(0, SeekOrigin.Begin);
                        return result;
                    }
                }
            }
        }

        public void RotatePage(RotationType rot)
        {
            RotatePage(rot, false);
        }

        public void RotatePage(RotationType rot, bool preserveOcrData)
        {
            using (Logger.StartNewActivity("[{0}] IPage.RotatePage(rot:{1}, preserveOcrData:{2})", Id, rot, preserveOcrData))
            {
                _sync.Write(() =>
                {
                    // An unknown rotation (-1) counts as none.
                    _entity.Rotation = ((Math.Max(_entity.Rotation, 0) + (int)rot) % 360 + 360) % 360;

                    // Text found on the unrotated image no longer matches the page.
                    if (!preserveOcrData)
                    {
                        // Both the in-memory lines and the stored serialized copy are cleared;
                        // otherwise EnsureTextLinesLoaded would reload the old lines from storage
                        // on the next read.
                        _entity.SetTextLines(new List<TextLine>());
                        _entity.TextLinesBinaryDataEntity = BinaryAttachment.Replace(_entity.TextLinesBinaryDataEntity, null, Context, _entity);
                    }
                });
            }
        }

        public IAnnotation CreateAnnotation()
        {
            return _sync.Write(() =>
            {
                // The annotation is bound to this entity when created and then added to the
                // entity's collection inside the same write.
                var annotation = new Annotation(_entity);
                _entity.AddAnnotation(annotation);
                return annotation;
            });
        }

        public IBarcode CreateBarcode()
        {
            return _sync.Write(() =>
            {
                var barcode = new Barcode(_entity);
                _entity.AddBarcode(barcode);
                return barcode;
            });
        }

        public void SetTextLines(IEnumerable<ITextLine> textLines)
        {
            if (textLines == null)
            {
                throw new ArgumentNullException("textLines");
            }

            // Lines that already belong to a page are cloned so that page keeps its own objects;
            // each line must be a TextLine, or Cast throws an InvalidCastException.
            _sync.Write(() => _entity.SetTextLines(textLines.Cast<TextLine>().Select(line => line.Page == null ? line : line.Clone()).ToList()));
        }

        public void SetContentClassificationResults(IEnumerable<ClassificationResult> results)
        {
            SetResults(_entity.ContentClassificationResults, results);
        }

        public void SetLayoutClassificationResults(IEnumerable<ClassificationResult> results)
        {
            SetResults(_entity.LayoutClassificationResults, results);
        }

        public void SetTdsResults(IEnumerable<ClassificationResult> results)
        {
            SetResults(_entity.TdsResults, results);
        }

        /// <summary>
        /// Stores the text lines of the page in the binary storage.
        /// </summary>
        public void UpdateTextLines()
        {
            using (Logger.StartNewActivity("[{0}] IPage.UpdateTextLines()", Id))
            {
                _sync.Write(() =>
                {
                    // Serializes the lines currently in memory; a new blob is stored on each call
                    // and replaces the previous attachment, and Context must be available here.
                    using (var stream = ListSerializer.SerializeToStream(_entity.TextLines.ToList()))
                    {
                        var data = Context.Repository.BinaryStorage.Store(stream, TextLinesMimeType);
                        _entity.TextLinesBinaryDataEntity = BinaryAttachment.Replace(_entity.TextLinesBinaryDataEntity, data, Context, _entity);
                    }
                });
            }
        }

        public IRendition SetRendition(string name, IBinaryData data, Size size, float horizontalResolution, float verticalResolution)
        {
            return _sync.Write(() =>
            {
                var rendition = new Rendition(name, data, size, horizontalResolution, verticalResolution);
                // The binary data is stored before the description, and both live in the internal
                // categories so they stay out of ExtensionNames.
                ExtensionManager.SetInternalBinaryExtension(RenditionDataCategory, name, data as BinaryData, _entity, Context);
                ExtensionManager.SetInternalTextExtension(RenditionInfoCategory, name, Rendition.Serialize(rendition), _entity, Context);
                return (IRendition)rendition;
            });
        }

        public void DeleteRendition(string name)
        {
            _sync.Write(() =>
            {
                // Both halves of the rendition are removed under one write, so Renditions never
                // sees a description without its data.
                ExtensionManager.DeleteInternalExtension(RenditionDataCategory, name, _entity);
                ExtensionManager.DeleteInternalExtension(RenditionInfoCategory, name, _entity);
            });
        }

        public override bool Equals(object obj)
        {
            var page = obj as Page;
            // Two Page wrappers are equal when they wrap equal entities, regardless of which
            // document object each holds.
            return page != null && _entity.Equals(page._entity);
        }

        public override int GetHashCode()
        {
            return _entity.GetHashCode();
        }

        internal void SetPageEntity(PageEntity entity, RepositoryContext context)
        {
            // The in-memory state of the current entity is copied onto the replacement before the
            // swap, so unsaved changes carry over.
            entity.CopyMemoryState(_entity);
            _entity = entity;
        }

        /// <summary>
        /// Copies the page, with its source image, into a new page of the given document.
        /// </summary>
        internal Page Clone(Document document)
        {
            return _sync.Read(() =>
            {
                var clone = _entity.Clone();
                // The new Page is created before the clone's parent is set, so during its
                // constructor Context may resolve through the document rather than the parent.
                var page = new Page(clone, document);
                clone.Parent = document != null ? document.DocumentEntity : null;
                if (_entity.ImageFile != null)
                {
                    // The image is copied in binary storage, so the clone owns a separate blob and
                    // deleting one page's image leaves the other's intact.
                    page.SourceFile = Context.Repository.BinaryStorage.Copy(new BinaryData(_entity.ImageFile, Context, _entity));
                }

                // Only the lines already in memory are cloned; EnsureTextLinesLoaded is not called
                // first, so lines that exist only in storage are not copied here.
                clone.SetTextLines(_entity.TextLines.Select(line => line.Clone()).ToList());
                return page;
            });
        }

        /// <summary>
        /// Appends to the caller's list every blob the page references: the source image, the
        /// serialized text lines and any extension blobs; it does not go through _sync.
        /// </summary>
        internal void AggregateBinaries(List<IBinaryData> seed)
        {
            if (_entity.ImageFile != null)
            {
                seed.Add(new BinaryData(_entity.ImageFile, Context, _entity));
            }

            if (_entity.TextLinesBinaryDataEntity != null)
            {
                seed.Add(new BinaryData(_entity.TextLinesBinaryDataEntity, Context, _entity));
            }

            seed.AddRange(ExtensionManager.FindBinaryObjects(_entity, Context));
        }

        /// <summary>
        /// Maps the page rotation to a GDI+ RotateFlipType; None and any unlisted value fall to the
        /// default and render the image unrotated.
        /// </summary>
        private static RotateFlipType GetRotateFlipType(RotationType rotation)
        {
            // The page rotation is kept in degrees clockwise.
            switch (rotation)
            {
                case RotationType.Left90:
                    return RotateFlipType.Rotate90FlipNone;
                case RotationType.Rotate180:
                    return RotateFlipType.Rotate180FlipNone;
                case RotationType.Right90:
                    return RotateFlipType.Rotate270FlipNone;
                default:
                    return RotateFlipType.RotateNoneFlipNone;
            }
        }

        private void SetResults(IList<ClassificationResult> target, IEnumerable<ClassificationResult> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            _sync.Write(() =>
            {
                // The results are copied to a list before the target is cleared, so passing the
                // target collection itself does not empty the input mid-loop.
                var list = results.ToList();
                target.Clear();
                foreach (var result in list)
                {
                    // Each result is repointed at this page's entity before it is added, even when
                    // it came from another page.
                    result.PageEntity = _entity;
                    target.Add(result);
                }
            });
        }

        private void EnsureTextLinesLoaded()
        {
            // Text lines are kept in the binary storage; they are read back on first access.
            if (_entity.TextLines.Count == 0 && _entity.TextLinesBinaryDataEntity != null && Context != null)
            {
                using (var stream = new BinaryData(_entity.TextLinesBinaryDataEntity, Context, _entity).Download())
                {
                    var lines = ListSerializer.Deserialize<TextLine>(stream);
                    // A null deserialization result is stored as an empty list instead of null.
                    _entity.SetTextLines(lines ?? new List<TextLine>());
                }
            }
        }
    }
}
