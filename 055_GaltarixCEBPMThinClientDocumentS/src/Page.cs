using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Practices.ObjectBuilder2;
using DataServices = Galtarix.CEBPM.ThinClient.DocumentServices;

using DL = Galtarix.CEBPM.DataLayer.Api;
using DLImaging = Galtarix.CEBPM.DataLayer.Imaging;
using DLE = Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A document page.
    /// </summary>
    [Serializable, DataContract]
    public class Page
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Logger Logger = Logger.GetInstance();

        #region System properties

        #region Imprinted text

        private const string ImprintedTextExt = "Galtarix.CEBPM.ImprintedText";

        #endregion

        #region VRS processed

        /// <summary>
        /// The vrs processed
        /// </summary>
        private const string PageVrsProcessed = "Galtarix.CEBPM.Page.VrsProcessed";

        #endregion

        #region SetDataLayerThumbnail

        /// <summary>
        /// Identifier for the page thumbnail.
        /// Required for retrieval of the thumbnail when no image server is used.
        /// </summary>
        public const string ThumbnailIdentifier = "ThumbnailId";

        #endregion

        #region Static dictionary of getters

        /// <summary>
        /// The page getters.
        /// </summary>
        private static readonly Dictionary<string, Func<DL.IPage, object>> PageGetters =
            new Dictionary<string, Func<DL.IPage, object>>
            {
                { "F938266C4CC640FC8C289D1FE732CD3E", p => p.Id },
                { "D576DDE6FE3649CEB32DFD28845487C3", p => p.SourceFile == null ? null : p.SourceFile.Id },
                { "9290D05F7D0F4F2786DA3DE0BBCBF891", p => p.SheetId },
                { "EDDA201B9E9C46BD8121F24B2E72A1CE", p => p.SourceFile == null ? null : p.SourceFile.MimeType },
                { "01FBA6D5EE40411FA435644376D8C316", p => p.Side == PageSide.FrontSide },
                { "05D0FE805F6A4D53A7538816084C2A9E", p => p.HorizontalResolution },
                { "D101F18AF1FC4E848E0F08B8384066DC", p => p.VerticalResolution },
                { "D4E9F5534C484840A56CC20F0730AA92", p => Convert.ToInt16(p.Rotation) },
                { "C7091EE3F1764D9B830A2DCCDDE3BC66", p => ToBarcodes(p.Barcodes, p.Document.Pages.IndexOf(p)) },
                { "D81F2877289147E4915D9168F2E53020", p => ToWords(p.LoadTextLines(), p.Document.Pages.IndexOf(p)) },
                { "4F8BF8ABF72844AFB601D79F01FCD172", p => ToAnnotations(p.Annotations, p.Document.Pages.IndexOf(p)) },
                { "0D5434EA13E643D19E84881202A74271", p => p.Size.Height },
                { "57491C9612194E639DBF85ECD794ECB2", p => p.Size.Width },
                { "C669842EA20A47F0A0F6D48EB0F3FBEE", p => p.LoadTextExtension(ImprintedTextExt) },
                { "9F36442A45814F48A5A140D05D7072C4", p => IsVrsProcessed(p) },
                { "CD0F9328210B4DE4B9B8A306B20BF8FC", p => p.Rejected },
                { "56840E9FF63F47BD83EF726E9B989A0A", p => p.RejectionReason },
                { "57958466808145E0BD47603B0606B0E4", p => p.Document.Pages.IndexOf(p) },
                { "392BB1F05CA64276BA89B3D7F69C11A7", p => ToClassificationResults(p.ContentClassificationResults) },
                { "0E28C018E3294BE0A89789078EB0DE23", p => ToClassificationResults(p.LayoutClassificationResults) },
                { "A1EA890B8FF042BC8FD7970F0DFD2E6F", p => p.RightToLeft },
                { "E60063B1FD624F9D989023916E21BEE8", p => p.SourceFile == null ? null : Utils.ToBytes(p.SourceFile.Download(), true) },
                { "1187BF2F5A2E4ADEB6ACD483296ED2DE", p => p.SplitPage },
                { "0EBAEBB3DC3F468694D2A49E623D63C2", p => ToClassificationResults(p.TdsResults) },
                { "7816A234B4234181B93F9E134B79C6EE", p => ToTextLines(p.LoadTextLines(), p.Document.Pages.IndexOf(p)) },
                { "260A3F338640445FB35F41A778C54518", GetThumbnailId },
                { "E98B7081499C4DF1A3CD89288FEF376B", p => GetIsRejectedByFailure(p) }
            };

        #endregion

        #region Static dictionary of DL setters

        /// <summary>
        /// The DL setters.
        /// </summary>
        private static readonly Dictionary<string, Action<DL.IPage, object>> DLSetters =
            new Dictionary<string, Action<DL.IPage, object>>
            {
                { "9290D05F7D0F4F2786DA3DE0BBCBF891", (p, v) => p.SheetId = v == null ? null : Convert.ToString(v) },
                { "01FBA6D5EE40411FA435644376D8C316", (p, v) => p.Side = Convert.ToBoolean(v) ? PageSide.FrontSide : PageSide.BackSide },
                { "05D0FE805F6A4D53A7538816084C2A9E", (p, v) => p.HorizontalResolution = Convert.ToSingle(v) },
                { "D101F18AF1FC4E848E0F08B8384066DC", (p, v) => p.VerticalResolution = Convert.ToSingle(v) },
                { "D4E9F5534C484840A56CC20F0730AA92", (p, v) => p.Rotation = Utils.GetEnumValue<DL.RotationType>(v) },
                { "C7091EE3F1764D9B830A2DCCDDE3BC66", (p, v) => SetDataLayerBarcodes(p, (IEnumerable<Barcode>) v) },
                { "0D5434EA13E643D19E84881202A74271", (p, v) => p.Size = new Size(p.Size.Width, Convert.ToInt16(v)) },
                { "57491C9612194E639DBF85ECD794ECB2", (p, v) => p.Size = new Size(Convert.ToInt16(v), p.Size.Height) },
                { "C669842EA20A47F0A0F6D48EB0F3FBEE", (p, v) => SetDataLayerImprintedText(p, (string) v) },
                { "9F36442A45814F48A5A140D05D7072C4", (p, v) => SetDataLayerVrsProcessed(p, Convert.ToBoolean(v)) },
                { "CD0F9328210B4DE4B9B8A306B20BF8FC", (p, v) => p.Rejected = Convert.ToBoolean(v) },
                { "56840E9FF63F47BD83EF726E9B989A0A", (p, v) => p.RejectionReason = (string) v }
            };

        #endregion

        #region Static dictionary of setters

        /// <summary>
        /// Setters indexed by the system property name in the uppercase invariant form.
        /// </summary>
        private static readonly Dictionary<string, Action<Page, object>> Setters =
            new Dictionary<string, Action<Page, object>>
            {
                { "D576DDE6FE3649CEB32DFD28845487C3", (p, v) => p.ImageId = v == null ? null : Convert.ToString(v) },
                { "260A3F338640445FB35F41A778C54518", (p, v) => p.ThumbnailId = v == null ? null : Convert.ToString(v) },
                { "9290D05F7D0F4F2786DA3DE0BBCBF891", (p, v) => p.SheetId = v == null ? null : Convert.ToString(v) },
                { "EDDA201B9E9C46BD8121F24B2E72A1CE", (p, v) => p.MimeType = (string) v },
                { "01FBA6D5EE40411FA435644376D8C316", (p, v) => p.Front = Convert.ToBoolean(v) },
                { "05D0FE805F6A4D53A7538816084C2A9E", (p, v) => p.HorizontalResolution = Convert.ToSingle(v) },
                { "D101F18AF1FC4E848E0F08B8384066DC", (p, v) => p.VerticalResolution = Convert.ToSingle(v) },
                { "D4E9F5534C484840A56CC20F0730AA92", (p, v) => p.Rotation = Utils.GetEnumValue<DL.RotationType>(v) },
                { "C7091EE3F1764D9B830A2DCCDDE3BC66", (p, v) => p.Barcodes = (IList<Barcode>) v },
                { "D81F2877289147E4915D9168F2E53020", (p, v) => p.Words = (IList<Word>) v },
                { "4F8BF8ABF72844AFB601D79F01FCD172", (p, v) => p.Annotations = (IList<StickyNote>) v },
                { "0D5434EA13E643D19E84881202A74271", (p, v) => p.Size = new Size(p.Size.Width, Convert.ToInt16(v)) },
                { "57491C9612194E639DBF85ECD794ECB2", (p, v) => p.Size = new Size(Convert.ToInt16(v), p.Size.Height) },
                { "C669842EA20A47F0A0F6D48EB0F3FBEE", (p, v) => p.ImprintedText = (string) v },
                { "9F36442A45814F48A5A140D05D7072C4", (p, v) => p.VrsProcessed = Convert.ToBoolean(v) },
                { "CD0F9328210B4DE4B9B8A306B20BF8FC", (p, v) => p.Rejected = Convert.ToBoolean(v) },
                { "56840E9FF63F47BD83EF726E9B989A0A", (p, v) => p.RejectionNote = (string) v }
            };

        #endregion

        #endregion

        #region Instance fields

        private readonly IPageInfo _dlPage;

        #endregion

        #region Renditions (private field)

        private List<Rendition> _renditions = new List<Rendition>();

        #endregion

        #region Constructors

        /// <summary>
        /// Internal constructor. Only for creation of service template
        /// </summary>
        private Page()
        {
            // The template starts with -1 for rotation and resolutions and an empty size.
            // SetProperties then overwrites only the fields that appear in the property list.
            Rotation = (DL.RotationType) (-1);
            Rejected = false;
            RejectionNote = string.Empty;

            Size = Size.Empty;
            HorizontalResolution = -1;
            VerticalResolution = -1;
            Words = new List<Word>();
            Annotations = new List<StickyNote>();
            Barcodes = new List<Barcode>();
        }

        /// <summary>
        /// Every public constructor except Page(ImageIdentifier) ends up here, which is what
        /// creates the Words, Annotations and Barcodes lists.
        /// </summary>
        private Page(string mimeType, string sheetId, DL.RotationType rotation, bool rejected
            , string rejectionReason, bool front, Size size, float hres, float vres)
        {
            SheetId = sheetId;

            MimeType = mimeType;
            Front = front;

            Size = size;
            HorizontalResolution = hres;
            VerticalResolution = vres;
            Rotation = rotation;

            Rejected = rejected;
            RejectionNote = rejectionReason;

            Words = new List<Word>();
            Annotations = new List<StickyNote>();
            Barcodes = new List<Barcode>();
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="imageIdentifier">Image identifier.</param>
        /// <param name="sheetId">Sheet identifier.</param>
        /// <param name="front">The value indicating whether the image is a front side.</param>
        public Page(string mimeType, ImageIdentifier imageIdentifier, string sheetId = null, bool front = true)
            : this(mimeType, sheetId, front, Size.Empty, -1, -1)
        {
            ImageId = imageIdentifier.ImageId;
            ThumbnailId = imageIdentifier.ThumbnailId;
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="imageIdentifier">Image identifier.</param>
        public Page(ImageIdentifier imageIdentifier)
        {
            // This constructor does not chain, so Words, Annotations and Barcodes stay null.
            ImageId = imageIdentifier.ImageId;
            ThumbnailId = imageIdentifier.ThumbnailId;
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="sheetId">Sheet identifier.</param>
        /// <param name="front">The value indicating whether the image is a front side.</param>
        /// <param name="size">The image size.</param>
        /// <param name="hres">Horizontal resolution in dpi.</param>
        /// <param name="vres">Vertical resolution in dpi.</param>
        public Page(string mimeType, string sheetId, bool front, Size size, float hres, float vres)
            : this(mimeType, sheetId, (DL.RotationType) (-1), false, string.Empty, front, size, hres, vres)
        {
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="sheetId">Sheet identifier.</param>
        /// <param name="rotation">Rotation of page</param>
        /// <param name="rejected">Rejected</param>
        /// <param name="rejectionReason">Rejection reason</param>
        /// <param name="front">The value indicating whether the image is a front side.</param>
        /// <param name="barcodes">The barcode collection</param>
        /// <param name="size">The image size.</param>
        /// <param name="hres">Horizontal resolution in dpi.</param>
        /// <param name="vres">Vertical resolution in dpi.</param>
        public Page(string fileName, string mimeType, string sheetId, DL.RotationType rotation, bool rejected
            , string rejectionReason, bool front, IList<Barcode> barcodes, Size size, float hres, float vres)
            : this(mimeType, sheetId, rotation, rejected, rejectionReason, front, size, hres, vres)
        {
            FileName = fileName;

            // A null or empty list keeps the fresh empty list from the chained constructor, so
            // Barcodes is never null here.
            if (barcodes != null && barcodes.Count > 0)
                Barcodes = barcodes;
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="properties">
        /// The page properties.
        /// </param>
        internal Page(IEnumerable<FieldIdentityValuePair> properties)
            : this()
        {
            SetProperties(properties);
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="dlPage">
        /// The underlying Data Layer page.
        /// </param>
        internal Page(IPageInfo dlPage)
            : this(/* mimeType */ dlPage.SourceFile == null ? null : dlPage.SourceFile.MimeType, /* sheetId */ dlPage.SheetId, /* rotation */ dlPage.Rotation, /* rejected */ dlPage.Rejected, /* rejectionReason */ dlPage.RejectionReason, /* front */ dlPage.Side == PageSide.FrontSide, /* size */ dlPage.Size, /* hres */ dlPage.HorizontalResolution, /* vres */ dlPage.VerticalResolution)
        {
            // _dlPage must be set before the loops below, and it is kept for LoadData, which reads
            // text lines lazily.
            _dlPage = dlPage;
            Id = dlPage.Id;

            if (dlPage.SourceFile != null)
            {
                ImageId = dlPage.SourceFile.Id;
            }
            // The thumbnail id comes from the binary extension, not from the source file. A page
            // without that extension keeps ThumbnailId null.
            var thumbnailData = GetThumbnailData(dlPage);
            if (thumbnailData != null)
            {
                ThumbnailId = thumbnailData.Id;
            }

            // Barcodes
            foreach (IBarcode dlBarcode in _dlPage.Barcodes)
            {
                Barcodes.Add(new Barcode(dlBarcode) { PageId = Id });
            }

            // Annotations
            foreach (IAnnotation dlAnnotation in _dlPage.Annotations)
            {
                Annotations.Add(new StickyNote(dlAnnotation));
            }

            // Renditions
            foreach (IRendition dlRendition in _dlPage.LoadRenditions().Values)
            {
                Renditions.Add(new Rendition(dlRendition));
            }

            VrsProcessed = IsVrsProcessed(dlPage);

            ImprintedText = _dlPage.LoadTextExtension(ImprintedTextExt);

            // Words are not loaded here; only the buffer id and length are kept. With no text data
            // there is nothing to load, so the page is marked loaded at once.
            IBinaryData documentText = dlPage.TextData;
            if (documentText != null)
            {
                WordsID = documentText.Id;
                WordBufferSize = documentText.Length;
            }
            else
            {
                WordsLoaded = true;
            }
        }
        #endregion

        #region Properties

        #region Id

        /// <summary>
        /// Gets or sets the page identifier.
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        #endregion

        #region ImageId

        /// <summary>
        /// The ID of the image.
        /// </summary>
        /// <value>
        /// The ID of the image.
        /// </value>
        [DataMember(Name = "imageId")]
        public string ImageId { get; set; }

        #endregion

        #region ThumbnailId

        /// <summary>
        /// The ID of the thumbnail image.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember(Name = "thumbnailId")]
        public string ThumbnailId { get; set; }

        #endregion

        #region SheetId

        /// <summary>
        /// Gets or sets the sheet identifier.
        /// </summary>
        [DataMember(Name = "sheetId")]
        public string SheetId { get; set; }

        #endregion

        #region MimeType

        /// <summary>
        /// Gets or sets the page MIME type.
        /// </summary>
        [DataMember(Name = "mimeType")]
        public string MimeType { get; set; }

        #endregion

        #region FileName

        /// <summary>
        /// Gets or sets the page file name.
        /// </summary>
        [DataMember(Name = "fileName")]
        public string FileName { get; set; }

        #endregion

        #region Front

        /// <summary>
        /// Gets or sets the value indicating whether the page is the front page.
        /// </summary>
        [DataMember(Name = "front")]
        public bool Front { get; set; }

        #endregion

        #region Size

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        [DataMember(Name = "size")]
        public Size Size { get; set; }

        #endregion

        #region HorizontalResolution

        /// <summary>
        /// Gets or sets the document page horizontal resolution.
        /// </summary>
        [DataMember(Name = "hres")]
        public float HorizontalResolution { get; set; }

        #endregion

        #region VerticalResolution

        /// <summary>
        /// Gets or sets the document page vertical resolution.
        /// </summary>
        [DataMember(Name = "vres")]
        public float VerticalResolution { get; set; }

        #endregion

        #region Rotation

        /// <summary>
        /// Gets or sets the rotation of the page.
        /// </summary>
        [DataMember(Name = "rotation")]
        public DL.RotationType Rotation { get; set; }

        #endregion

        #region Rejected

        /// <summary>
        /// Gets or sets a value indicating whether the page is rejected.
        /// </summary>
        [DataMember(Name = "rejected")]
        public bool Rejected { get; set; }

        #endregion

        #region MovedWithSeparation

        /// <summary>
        /// Gets or sets a value indicating whether the page is moved with separation.
        /// </summary>
        [DataMember(Name = "movedWithSeparation")]
        public bool MovedWithSeparation { get; set; }

        #endregion

        #region RejectionNote

        /// <summary>
        /// Gets or sets the rejection note of the page.
        /// </summary>
        [DataMember(Name = "rejectNote")]
        public string RejectionNote { get; set; }

        #endregion

        #region Barcodes

        /// <summary>
        /// Gets or sets a collection of a page detected barcodes.
        /// </summary>
        [DataMember(Name = "barcodes")]
        public IList<Barcode> Barcodes { get; set; }

        #endregion

        #region Words

        /// <summary>
        /// The words.
        /// </summary>
        /// <value>
        /// The words.
        /// </value>
        [DataMember(Name = "words")]
        public IList<Word> Words { get; set; }

        #endregion

        #region Annotations

        /// <summary>
        /// Gets or sets a collection of a document page Annotations.
        /// </summary>
        [DataMember(Name = "annotations")]
        public IList<StickyNote> Annotations { get; set; }

        #endregion

        #region ImprintedText

        /// <summary>
        /// Gets or sets the imprinted text of the page.
        /// </summary>
        [DataMember(Name = "imprintedText")]
        public string ImprintedText { get; set; }

        /// <summary>
        /// Gets or sets the key-value predictions of the page, as JSON text.
        /// </summary>
        [DataMember(Name = "keyValuePredictions")]
        public string KeyValuePredictions { get; set; }

        #endregion

        #region VrsProcessed

        /// <summary>
        /// Gets or sets a value indicating whether to the page is VRS processed.
        /// </summary>
        [DataMember(Name = "vrsProcessed")]
        public bool VrsProcessed { get; set; }

        #endregion

        #region Renditions

        /// <summary>
        /// Gets or sets a collection of a document page renditions.
        /// </summary>
        [DataMember(Name = "renditions")]
        public IList<Rendition> Renditions
        {
            get
            {
                // The field can be null after deserialization skips field initializers, so the
                // getter recreates the list lazily.
                return _renditions ?? (_renditions = new List<Rendition>());
            }
            private set
            {
                // The incoming list is copied, so later changes to the caller's list do not reach
                // this page.
                _renditions = value != null 
                    ? new List<Rendition>(value) 
                    : new List<Rendition>();
            }
        }
        #endregion

        #region WordsID

        /// <summary>
        /// The words ID
        /// </summary>
        [DataMember(Name = "wordsID")]
        public string WordsID { get; set; }

        /// <summary>
        /// Gets the value indicating whether the words are loaded.
        /// </summary>
        /// <value>
        /// <c>true</c> if the words are loaded; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "wordsLoaded")]
        public bool WordsLoaded { get; internal set; }

        /// <summary>
        /// Gets or sets the size of the words buffer.
        /// </summary>
        /// <value>
        /// The size of the words buffer.
        /// </value>
        [DataMember(Name = "wordsBufferSize")]
        public long WordBufferSize { get; set; }

        #endregion

        #region IndexInDoc

        /// <summary>
        /// Gets or sets the index in document.
        /// </summary>
        internal int IndexInDoc { get; set; }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Update page defined with page size
        /// </summary>
        /// <param name="imageInfo">The image information.</param>
        public void Update(ImageInfo imageInfo)
        {
            Size = imageInfo.Size;
            HorizontalResolution = imageInfo.HorzRes;
            VerticalResolution = imageInfo.VertRes;
        }

        #endregion

        #region Internal methods

        #region UpdateImageInfo

        /// <summary>
        /// Update page information defined with image data.
        /// Actually page sends only an image size, but it could be extended.
        /// </summary>
        /// <param name="stream">The stream.</param>
        internal void UpdateImageInfo(Stream stream)
        {
            Update(Manager.ImageManager.ExtractImageInfo(stream));
        }

        /// <summary>
        /// Updates the image information.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="stream">The stream.</param>
        internal static void UpdateImageInfo(IPage dlPage, Stream stream)
        {
            UpdateImageInfo(dlPage, Manager.ImageManager.ExtractImageInfo(stream));
        }

        /// <summary>
        /// Updates the image information.
        /// </summary>
        /// <param name="dlPage">Data layer page.</param>
        /// <param name="imageInfo">Image information.</param>
        internal static void UpdateImageInfo(IPage dlPage, ImageInfo imageInfo)
        {
            dlPage.Size = imageInfo.Size;
            dlPage.HorizontalResolution = imageInfo.HorzRes;
            dlPage.VerticalResolution = imageInfo.VertRes;
        }

        /// <summary>
        /// Updates the image information.
        /// </summary>
        /// <param name="dlPage">Data layer page.</param>
        /// <param name="imageFile">Image File.</param>
        internal static void UpdateImageInfo(IPage dlPage, DLImaging.ImageFile imageFile)
        {
            dlPage.Size = imageFile.Size;
            dlPage.HorizontalResolution = imageFile.HorizontalResolution;
            dlPage.VerticalResolution = imageFile.VerticalResolution;
        }

        #endregion

        #region SetProperties

        /// <summary>
        /// Initializes page properties.
        /// </summary>
        /// <param name="properties">
        /// The page properties.
        /// </param>
        internal void SetProperties(IEnumerable<FieldIdentityValuePair> properties)
        {
            if (properties != null)
            {
                // Each pair is routed by its field id. Ids with no setter are ignored by the
                // dictionary lookup result.
                properties.ForEach(prop => SetSystemPropertyValue(prop.GetId(), prop.Value));
            }
        }

        /// <summary>
        /// Initializes page properties.
        /// </summary>
        /// <param name="dlPage">
        /// The underlying Data Layer page.
        /// </param>
        /// <param name="properties">
        /// The page properties.
        /// </param>
        internal static void SetDataLayerProperties(IPage dlPage, IEnumerable<FieldIdentityValuePair> properties)
        {
            // Unlike the instance overload, this one has no null check, so properties must not be
            // null.
            foreach (var propertyNameValue in properties)
            {
                SetSystemPropertyValue(dlPage, propertyNameValue.GetId(), propertyNameValue.Value);
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Loads the word data
        /// </summary>
        internal void LoadData()
        {
            // Loading happens once. It relies on _dlPage, which only the data layer constructor
            // sets.
            if (WordsLoaded)
            {
                return;
            }

            // Words of all lines are flattened into one list in line order.
            Words.Clear();

            var words = from dlLine in _dlPage.LoadTextLines()
                        from dlWord in dlLine.Words
                        select dlWord;

            foreach (var dlWord in words)
            {
                Words.Add(new Word(dlWord));
            }

            WordsLoaded = true;
        }

        #endregion

        #region Update (update dbtype)

        /// <summary>
        /// Updates this instance with the data layer type.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        internal void Update(IPage dlPage)
        {
            Id = dlPage.Id;

            HorizontalResolution = dlPage.HorizontalResolution;
            VerticalResolution = dlPage.VerticalResolution;
            Size = dlPage.Size;

            IBinaryData imageData = dlPage.SourceFile;
            IBinaryData thumbnailData = GetThumbnailData(dlPage);

            // MimeType, ImageId and ThumbnailId are refreshed only when a source file exists.
            // Size, resolutions and Id are always taken from dlPage.
            if (imageData != null)
            {
                MimeType = imageData.MimeType;
                ImageId = imageData.Id;

                if (thumbnailData != null)
                {
                    ThumbnailId = thumbnailData.Id;
                }
            }
        }

        #endregion

        #region UpdateDataLayer

        /// <summary>
        /// Updates the data layer Page instance.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer Page instance.
        /// </param>
        /// <param name="dlRepository">
        /// The underlying Data Layer repository.
        /// </param>
        /// <param name="delayedReports">
        /// The collection of reports to execute after operation completes.
        /// </param>
        /// <returns>
        /// The Data Layer page.
        /// </returns>
        internal IPage UpdateDataLayer(IPage dlPage, IList<Action<Reporting.IGaltarixReporting>> delayedReports, IRepository dlRepository = null)
        {
            #region Update the properties of the DL page

            dlPage.SheetId = SheetId;

            // The change is measured before the new value is written. Reading dlPage.Rejected
            // afterwards would always match and never queue a report.
            bool statusRejected = dlPage.Rejected != Rejected;
            dlPage.Rejected = Rejected;
            dlPage.RejectionReason = RejectionNote;
            if (statusRejected)
            {
                // Reports are only queued here, and the caller runs them after the operation
                // completes. The lambda reads dlPage when it runs, so it reports the final
                // rejected state and reason.
                delayedReports.Add((reporting) =>
                    {
                        if (dlPage.Rejected)
                        {
                            reporting.ReportRejectPage(dlPage.Document.Id, dlPage.Id, dlPage.RejectionReason);
                        }
                        else
                        {
                            reporting.ReportUnrejectPage(dlPage.Document.Id, dlPage.Id);
                        }
                    });
            }

            // Same pattern as rejection: compare first, then assign, then queue a rotate report
            // only on a real change.
            bool rotationChanged = dlPage.Rotation != Rotation;
            dlPage.Rotation = Rotation;
            if (rotationChanged)
            {
                delayedReports.Add((reporting) => reporting.ReportRotatePages(dlPage.Document.Id, new List<string> { dlPage.Id }));
            }

            dlPage.HorizontalResolution = HorizontalResolution;
            dlPage.VerticalResolution = VerticalResolution;
            // Front maps to FrontSide and anything else to BackSide, matching the Side getter,
            // which reads FrontSide as true.
            dlPage.Side = Front ? PageSide.FrontSide : PageSide.BackSide;
            dlPage.Size = Size;

            if (Logger.IsInformation())
            {
                Logger.LogInfo($"Page.UpdateDataLayer => id={Utils.ToString(dlPage.Id)} : imageId={Utils.ToString(ImageId)} : res={dlPage.HorizontalResolution}x{dlPage.VerticalResolution} : size={dlPage.Size.Width},{dlPage.Size.Height} : side={dlPage.Side}");
            }

            // Each step has its own try block so the log names the step that failed. Every block
            // rethrows, so a failure stops the later steps and leaves the earlier ones already
            // applied to dlPage.
            try
            {
                SetDataLayerRenditions(dlPage, dlRepository, Renditions);
            }
            catch (Exception e)
            {
                Logger.LogError("[Page.UpdateDataLayer] renditions [ERROR]: " + e.Message);
                Logger.LogError("[Page.UpdateDataLayer] renditions [STACKTRACE]: " + e.StackTrace);
                throw;
            }

            try
            {
                // Image and thumbnail share a block. ThumbnailId is written back because
                // SetDataLayerThumbnail may return the identifier of the stored binary instead of
                // the one passed in.
                SetDataLayerImage(dlPage, dlRepository, ImageId);
                ThumbnailId = SetDataLayerThumbnail(dlPage, dlRepository, ThumbnailId);
            }
            catch (Exception e)
            {
                Logger.LogError("[Page.UpdateDataLayer] map image with page [ERROR]: " + e.Message);
                Logger.LogError("[Page.UpdateDataLayer] map image with page [STACKTRACE]: " + e.StackTrace);
                throw;
            }

            try
            {
                // As with annotations, a null or empty list leaves the stored barcodes as they are.
                if (!Barcodes.IsNullOrEmpty())
                {
                    dlPage.Barcodes.Clear();
                }
                SetDataLayerBarcodes(dlPage, Barcodes);
            }
            catch (Exception e)
            {
                Logger.LogError("[Page.UpdateDataLayer] barcodes [ERROR]: " + e.Message);
                Logger.LogError("[Page.UpdateDataLayer] barcodes [STACKTRACE]: " + e.StackTrace);
                throw;
            }

            try
            {
                SetDataLayerAnnotations(dlPage, Annotations, delayedReports);
            }
            catch (Exception e)
            {
                Logger.LogError("[Page.UpdateDataLayer] annotations [ERROR]: " + e.Message);
                Logger.LogError("[Page.UpdateDataLayer] annotations [STACKTRACE]: " + e.StackTrace);
                throw;
            }

            try
            {
                SetDataLayerVrsProcessed(dlPage, VrsProcessed);
                SetDataLayerImprintedText(dlPage, ImprintedText);
            }
            catch (Exception e)
            {
                Logger.LogError("[Page.UpdateDataLayer] extensions [ERROR]: " + e.Message);
                Logger.LogError("[Page.UpdateDataLayer] extensions [STACKTRACE]: " + e.StackTrace);
                throw;
            }

            #endregion

            return dlPage;
        }

        #endregion

        #region ToAnnotations

        /// <summary>
        /// To the list of annotations.
        /// </summary>
        /// <param name="dlAnnotations">
        /// The Data Layer annotations.
        /// </param>
        /// <param name="pageIndex">
        /// The parent page index.
        /// </param>
        /// <returns>
        /// The list of annotations.
        /// </returns>
        internal static IList<StickyNote> ToAnnotations(ICollection<IAnnotation> dlAnnotations, int pageIndex)
        {
            IList<StickyNote> annotations = new List<StickyNote>();

            if (dlAnnotations != null)
            {
                foreach (IAnnotation dlAnnotation in dlAnnotations)
                {
                    annotations.Add(
                        new StickyNote(dlAnnotation)
                        {
                            PageIndex = pageIndex
                        });
                }
            }

            return annotations;
        }

        #endregion

        #region ToBarcodes

        /// <summary>
        /// To the list of barcodes.
        /// </summary>
        /// <param name="dlBarcodes">
        /// The Data Layer barcodes.
        /// </param>
        /// <param name="pageIndex">
        /// The parent page index.
        /// </param>
        /// <returns>
        /// The list of barcodes.
        /// </returns>
        internal static IList<Barcode> ToBarcodes(ICollection<IBarcode> dlBarcodes, int pageIndex)
        {
            IList<Barcode> barcodes = new List<Barcode>();

            if (dlBarcodes != null)
            {
                foreach (IBarcode dlBarcode in dlBarcodes)
                {
                    barcodes.Add(
                        new Barcode(dlBarcode)
                        {
                            PageIndex = pageIndex
                        });
                }
            }

            return barcodes;
        }

        #endregion

        #region ToClassificationResults

        /// <summary>
        /// To the list of classification results.
        /// </summary>
        /// <param name="dlClassificationResults">
        /// The Data Layer classification results.
        /// </param>
        /// <returns>
        /// The list of classification results.
        /// </returns>
        internal static IList<ClassificationResult> ToClassificationResults(DL.IReadOnlyCollection<DL.ClassificationResult> dlClassificationResults)
        {
            IList<ClassificationResult> classificationResults = new List<ClassificationResult>();

            if (dlClassificationResults != null)
            {
                foreach (DL.ClassificationResult dlClassificationResult in dlClassificationResults)
                {
                    classificationResults.Add(new ClassificationResult(dlClassificationResult));
                }
            }

            return classificationResults;
        }

        #endregion

        #region ToTextLines

        /// <summary>
        /// To the list of text line.
        /// </summary>
        /// <param name="dlTextLines">
        /// The Data Layer text lines.
        /// </param>
        /// <param name="pageIndex">
        /// The page index.
        /// </param>
        /// <returns>
        /// The list of text lines.
        /// </returns>
        internal static IList<TextLine> ToTextLines(DL.IReadOnlyCollection<DL.ITextLine> dlTextLines, int pageIndex)
        {
            IList<TextLine> textLines = new List<TextLine>();

            if (dlTextLines != null)
            {
                // LineIndex numbers lines from 0 in enumeration order, and the page index is the
                // same for all of them.
                int lineIndex = 0;
                foreach (DL.ITextLine dlTextLine in dlTextLines)
                {
                    textLines.Add(
                        new TextLine(dlTextLine, pageIndex)
                        {
                            LineIndex = lineIndex++
                        });
                }
            }

            return textLines;
        }

        #endregion

        #region ToWords

        /// <summary>
        /// To the list of words.
        /// </summary>
        /// <param name="dlTextLines">
        /// The Data Layer text lines.
        /// </param>
        /// <param name="pageIndex">
        /// The page index.
        /// </param>
        /// <returns>
        /// The list of words.
        /// </returns>
        internal static IList<Word> ToWords(DL.IReadOnlyCollection<DL.ITextLine> dlTextLines, int pageIndex)
        {
            var textLines = dlTextLines;
            // Word indexes are per line: IndexInTextLine restarts at 0 for each line. For lines of
            // 3 and 2 words, the indexes are 0,1,2,0,1.
            int textLinesCount = textLines.Count;
            IList<Word> words = new List<Word>();

            for (var lineIndex = 0; lineIndex < textLinesCount; lineIndex++)
            {
                DL.ITextLine dlLine = dlTextLines.ElementAt(lineIndex);
                int wordsCount = dlLine.Words.Count;
                for (var wordIndex = 0; wordIndex < wordsCount; wordIndex++)
                {
                    words.Add(
                        new Word(dlLine.Words[wordIndex])
                        {
                            PageIndex = pageIndex,
                            IndexInTextLine = wordIndex
                        });
                }
            }

            return words;
        }

        #endregion

        #region GetIsRejectedByFailure

        /// <summary>
        /// Gets the is rejected by failure flag.
        /// </summary>
        /// <param name="page">
        /// The page.
        /// </param>
        /// <returns>
        /// <c>true</c> if rejected by failure; otherwise, <c>false</c>.
        /// </returns>
        internal static bool GetIsRejectedByFailure(IPageInfo page)
        {
            // The flag counts only while the page is still rejected; a failure flag on an
            // unrejected page reads as false.
            return page.Rejected && page.RejectedByFailure;
        }

        #endregion

        #region GetThumbnailId

        /// <summary>
        /// Gets the thumbnail id.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <returns>The result.</returns>
        internal static string GetThumbnailId(IPageInfo dlPage)
        {
            string result = null;
            var binaryData = GetThumbnailData(dlPage);
            if (binaryData != null)
            {
                result = binaryData.Id;
            }
            return result;
        }

        #endregion

        #region IsVrsProcessed

        /// <summary>
        /// Value indicating whether the page is VRS processed.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer page.
        /// </param>
        /// <returns>
        /// <c>true</c> if the page is VRS processed; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsVrsProcessed(IPageInfo dlPage)
        {
            // A missing extension becomes an empty string and is trimmed, so missing, blank or
            // unparsable text all read as false.
            var extensionValue = dlPage.LoadTextExtension(PageVrsProcessed);
            return Utils.BoolFromString((extensionValue ?? string.Empty).Trim(), false);
        }

        #endregion

        #region SetDataLayerImage

        /// <summary>
        /// Sets the image in the data layer.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="dlRepository">The data layer repository.</param>
        /// <param name="imageId">The image id.</param>
        internal static void SetDataLayerImage(IPage dlPage, IRepository dlRepository, string imageId)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo("imageId='" + imageId + '\'');
            }

            // The image is replaced only when an identifier is given and it differs from the
            // current source file. Passing the same id again makes no call.
            if (dlRepository != null && !string.IsNullOrEmpty(imageId) &&
                (dlPage.SourceFile == null || !imageId.Equals(dlPage.SourceFile.Id)))
            {
                Manager.PageManager.SetPageImage(dlRepository, dlPage, imageId);
            }
        }

        #endregion

        #region SetDataLayerThumbnail

        /// <summary>
        /// Sets the thumbnail to the page.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="dlRepository">The data layer repository.</param>
        /// <param name="thumbnailId">The thumbnail id.</param>
        /// <returns>The thumbnailId, may be changed if it has been invalid.</returns>
        internal static string SetDataLayerThumbnail(IPage dlPage, IRepository dlRepository, string thumbnailId)
        {
            string newThumbnailId = thumbnailId;
            // With no repository or an empty id, the given id is returned unchanged and the page
            // is left alone.
            if (dlRepository != null && !string.IsNullOrEmpty(thumbnailId))
            {
                IBinaryData thumbnailData = dlRepository.BinaryStorage.Find(thumbnailId);
                IBinaryData oldThumbnailData = GetThumbnailData(dlPage);
                // When the binary is found, the extension is rewritten if the page has no thumbnail
                // yet or if the found binary differs from the stored one. The returned id then
                // comes from the stored binary.
                if (thumbnailData != null &&
                    (oldThumbnailData == null || !thumbnailData.Id.Equals(oldThumbnailData.Id)))
                {
                    SetThumbnailData(dlPage, thumbnailData);
                    newThumbnailId = thumbnailData.Id;
                }
            }
            return newThumbnailId;
        }

        /// <summary>
        /// Sets the thumbnail required for retieval of the thumbnail when no image server is used.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="thumbnailData">The thumbnail data.</param>
        internal static void SetThumbnailData(IPage dlPage, IBinaryData thumbnailData)
        {
            // The thumbnail is kept as a binary extension under ThumbnailIdentifier, which
            // GetThumbnailData reads back.
            dlPage.SetBinaryExtension(ThumbnailIdentifier, thumbnailData);
        }

        /// <summary>
        /// Gets the thumbnail data required for retieval of the thumbnail when no image server is used.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <returns>The thumbnail data.</returns>
        internal static IBinaryData GetThumbnailData(IPageInfo dlPage)
        {
            return dlPage.LoadBinaryExtension(ThumbnailIdentifier);
        }

        #endregion

        #region GetPageRendition

        /// <summary>
        /// Gets the rendition from the data layer page.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="rendition">The rendition name.</param>
        /// <returns>The rendition.</returns>
        internal static Rendition GetPageRendition(IPage dlPage, string rendition)
        {
            // A null page, an empty name or an unknown name all give null rather than throwing.
            if (dlPage == null || string.IsNullOrEmpty(rendition) || !dlPage.Renditions.ContainsKey(rendition))
            {
                return null;
            }

            return new Rendition(dlPage.Renditions[rendition]);
        }

        #endregion

        #region SetPageRendition

        /// <summary>
        /// Sets the rendition to the data layer page.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="dlRepository">The data layer repository.</param>
        /// <param name="rendition">The rendition.</param>
        internal static void SetPageRendition(IPage dlPage, IRepository dlRepository, Rendition rendition)
        {
            // Nothing is written without a repository, because the binary data cannot be looked up
            // or stored.
            if (dlRepository == null || string.IsNullOrEmpty(rendition.Name))
            {
                return;
            }

            // A rendition with no DataId gets a new empty binary stored as TIFF, so the data layer
            // always receives a binary object for the name.
            var renditionBinaryData = string.IsNullOrEmpty(rendition.DataId)
                ? dlRepository.BinaryStorage.Store(Stream.Null, DL.MimeType.Tiff.ContentType)
                : dlRepository.BinaryStorage.Find(rendition.DataId);

            dlPage.SetRendition(rendition.Name, renditionBinaryData, rendition.Size, rendition.HorizontalResolution, rendition.VerticalResolution);
        }

        /// <summary>
        /// Updates the rendition to the data layer page.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="dlRepository">The data layer repository.</param>
        /// <param name="rendition">The rendition name.</param>
        /// <param name="dataId">The data id.</param>
        internal static void UpdatePageRendition(IPage dlPage, IRepository dlRepository, string rendition, string dataId)
        {
            IRendition dlRendition;
            // Only a rendition that already exists is updated. Its size and resolutions are reused
            // and just the binary data is swapped.
            if (dlRepository == null || string.IsNullOrEmpty(rendition) || !dlPage.Renditions.TryGetValue(rendition, out dlRendition))
            {
                return;
            }

            IBinaryData renditionBinaryData = dlRepository.BinaryStorage.Find(dataId);
            dlPage.SetRendition(rendition, renditionBinaryData, dlRendition.Size, dlRendition.HorizontalResolution, dlRendition.VerticalResolution);
        }

        #endregion

        #endregion

        #region Private methods

        #region SetDataLayerAnnotations (DL)

        /// <summary>
        /// Saves annotations to the data layer page.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer page.
        /// </param>
        /// <param name="annotations">
        /// The collection of annotations.
        /// </param>
        /// <param name="delayedReports">
        /// The list of delayed reports.
        /// </param>
        private static void SetDataLayerAnnotations(IPage dlPage, IList<StickyNote> annotations, IList<Action<Reporting.IGaltarixReporting>> delayedReports)
        {
            if (!annotations.IsNullOrEmpty())
            {
                // Annotations are compared by count only. Adding one and removing another leaves
                // the counts equal and queues no report.
                int annotationDelta = annotations.Count - dlPage.Annotations.Count;
                if (annotationDelta > 0)
                {
                    delayedReports.Add((reporting) =>
                        {
                            // The difference is taken before the rebuild, so the number of
                            // reports reflects the change made by this save.
                            for (int index = 0; index < annotationDelta; index++)
                            {
                                reporting.ReportAnnotatePage(dlPage.Document.Id, dlPage.Id);
                            }
                        });

                }
                if (annotationDelta < 0)
                {
                    delayedReports.Add((reporting) =>
                        {
                            for (int index = 0; index < -annotationDelta; index++)
                            {
                                reporting.ReportDeleteAnnotation(dlPage.Document.Id, dlPage.Id);
                            }
                        });
                }
                // Annotations are rebuilt from scratch: every existing one is cleared and each
                // service annotation is recreated. If the list is null or empty, this whole block
                // is skipped and the stored annotations stay as they were.
                dlPage.Annotations.Clear();

                foreach (var annotation in annotations)
                {
                    var dlAnnotation = dlPage.CreateAnnotation();
                    annotation.UpdateDataLayer(dlAnnotation);
                }
            }
        }

        #endregion

        #region SetDataLayerVrsProcessed (DL)

        /// <summary>
        /// Saves vrs processed flag to the data layer page.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer page.
        /// </param>
        /// <param name="value">
        /// The value to persist.
        /// </param>
        private static void SetDataLayerVrsProcessed(IPage dlPage, bool value)
        {
            // A true flag is stored as the text "true". A false flag removes the extension, and
            // only if one holds non-blank text, so absence means false; IsVrsProcessed reads a
            // missing value as false.
            if (value)
            {
                dlPage.SetTextExtension(PageVrsProcessed, "true");
            }
            else if (!string.IsNullOrWhiteSpace(dlPage.GetTextExtension(PageVrsProcessed)))
            {
                dlPage.DeleteExtension(PageVrsProcessed);
            }
        }

        #endregion

        #region SetDataLayerImprintedText (DL)

        /// <summary>
        /// Saves imprinted text to the data layer page.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer page.
        /// </param>
        /// <param name="text">
        /// The value to persist.
        /// </param>
        private static void SetDataLayerImprintedText(IPage dlPage, string text)
        {
            // Empty or null text removes the stored extension instead of storing an empty value.
            // The read side then gets back whatever LoadTextExtension returns for a missing key.
            if (!string.IsNullOrEmpty(text))
            {
                dlPage.SetTextExtension(ImprintedTextExt, text);
            }
            else if (!string.IsNullOrWhiteSpace(dlPage.GetTextExtension(ImprintedTextExt)))
            {
                dlPage.DeleteExtension(ImprintedTextExt);
            }
        }

        #endregion

        #region SetDataLayerBarcodes (DL transient)

        /// <summary>
        /// Sets barcodes to the data layer transient page, i.e. the barcodes are saved in the same transaction.
        /// </summary>
        /// <param name="dlPage">
        /// The data layer transient page.
        /// </param>
        /// <param name="barcodes">
        /// The barcodes.
        /// </param>
        private static void SetDataLayerBarcodes(DL.IPage dlPage, IEnumerable<Barcode> barcodes)
        {
            // Barcodes are only added; existing data layer barcodes are not cleared first. Calling
            // this twice creates duplicates.
            if (barcodes != null)
            {
                foreach (var barcode in barcodes)
                {
                    var dlBarcode = dlPage.CreateBarcode();
                    barcode.UpdateDataLayer(dlBarcode);
                }
            }
        }

        #endregion

        #region SetDataLayerRenditions (DL)

        /// <summary>
        /// Sets renditions to the data layer page.
        /// </summary>
        /// <param name="dlPage">The data layer page.</param>
        /// <param name="dlRepository">The data layer repository.</param>
        /// <param name="renditions">The renditions.</param>
        private static void SetDataLayerRenditions(IPage dlPage, IRepository dlRepository, IEnumerable<Rendition> renditions)
        {
            foreach (var rendition in renditions)
            {
                if (string.IsNullOrEmpty(rendition.Name))
                {
                    continue;
                }

                // Add rendition to rendition collection only if the rendition name is not already there.
                if (!dlPage.Renditions.ContainsKey(rendition.Name))
                {
                    SetPageRendition(dlPage, dlRepository, rendition);
                }
            }
        }

        #endregion

        #region GetSystemPropertyValue (DL transient)

        /// <summary>
        /// Gets the value of the system property by the field ID from the specified DL transient page.
        /// </summary>
        /// <param name="dlPage">
        /// The DL transient page.
        /// </param>
        /// <param name="fieldId">
        /// The field ID.
        /// </param>
        /// <param name="value">
        /// The value of the system property.
        /// </param>
        /// <param name="type">
        /// The type of the system property.
        /// </param>
        /// <returns>
        /// <c>true</c> if resolved; otherwise, <c>false</c>.
        /// </returns>
        public static bool GetSystemPropertyValue(DL.IPage dlPage, string fieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(PageGetters, dlPage, fieldId, out value, out type);
        }

        #endregion

        #region SetSystemPropertyValue (DL)

        /// <summary>
        /// Sets the value of the system property by the field ID in the specified DL page.
        /// </summary>
        /// <param name="dlPage">
        /// The DL page.
        /// </param>
        /// <param name="fieldId">
        /// The field ID.
        /// </param>
        /// <param name="value">
        /// The value of the system property.
        /// </param>
        /// <returns>
        /// <c>true</c> if resolved; otherwise, <c>false</c>.
        /// </returns>
        internal static bool SetSystemPropertyValue(IPage dlPage, string fieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(DLSetters, dlPage, fieldId, value);
        }

        #endregion

        #region SetSystemPropertyValue (Service)

        /// <summary>
        /// Sets the value of the system property by the field ID in the current page.
        /// </summary>
        /// <param name="fieldId">
        /// The field ID.
        /// </param>
        /// <param name="value">
        /// The value of the system property.
        /// </param>
        /// <returns>
        /// <c>true</c> if resolved; otherwise, <c>false</c>.
        /// </returns>
        public bool SetSystemPropertyValue(string fieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(Setters, this, fieldId, value);
        }

        #endregion

        #endregion
    }
}
