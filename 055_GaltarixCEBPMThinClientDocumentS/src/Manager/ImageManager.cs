namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Imaging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using ImageInfo = Galtarix.CEBPM.ThinClient.DocumentServices.ImageInfo;

    /// <summary>
    /// Stores images and their thumbnails in the repository's binary storage, and reads, converts,
    /// resizes and combines stored images.
    /// </summary>
    internal class ImageManager
    {
        private static readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Thumbnails fit in a box of 88 by 114 pixels.
        /// </summary>
        internal static readonly Size ThumbnailSize = new Size(88, 114);

        internal const string ThumbnailMimeType = "image/png";

        internal ImageManager(IRepository repository)
        {
            Repository = repository;
        }

        internal IRepository Repository { get; private set; }

        #region Storing

        /// <summary>
        /// Stores the image, and a thumbnail of it when asked; with includeImageInfo the identifier
        /// also carries the size, resolutions and page count of the image.
        /// </summary>
        internal ImageIdentifier SaveBinaryData(Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false)
        {
            var identifier = InternalSaveBinaryData(Repository, stream, mimeType, generateThumbnail).ImageIdentifier;
            if (includeImageInfo)
            {
                identifier.ImageInfo = ExtractImageInfo(stream);
            }
            return identifier;
        }

        /// <summary>
        /// Joins the uploaded chunks into one stored image; the thumbnail and the image information
        /// are made from the joined image.
        /// </summary>
        internal ImageIdentifier CommitImageChunks(string chunkId, string mimeType, bool generateThumbnail, bool includeImageInfo)
        {
            IBinaryData imageData = Repository.BinaryStorage.CommitChunks(chunkId, mimeType);
            var identifier = new ImageIdentifier { ImageId = imageData.Id };
            if (generateThumbnail || includeImageInfo)
            {
                using (var stream = ToSeekable(imageData.Download()))
                {
                    if (generateThumbnail)
                    {
                        identifier.ThumbnailId = GenerateAndSaveThumbnail(Repository, stream, ThumbnailMimeType).Id;
                    }
                    if (includeImageInfo)
                    {
                        identifier.ImageInfo = ExtractImageInfo(stream);
                    }
                }
            }
            return identifier;
        }

        internal IBinaryData StoreImageToRepository(Stream stream, string mimeType)
        {
            return StoreImageToRepository(Repository, stream, mimeType, false);
        }

        /// <summary>
        /// Stores the stream from its start. With validateImage the stream must hold an image the
        /// imaging library can read.
        /// </summary>
        internal static IBinaryData StoreImageToRepository(IRepository repository, Stream stream, string mimeType, bool validateImage)
        {
            if (validateImage)
            {
                ExtractImageInfo(stream);
            }
            Rewind(stream);
            return repository.BinaryStorage.Store(stream, mimeType);
        }

        internal IBinaryData GetBinaryData(string binaryId)
        {
            return Repository.BinaryStorage.Find(binaryId);
        }

        internal IBinaryData GenerateAndSaveThumbnail(Stream original, string mimeType)
        {
            return GenerateAndSaveThumbnail(Repository, original, mimeType);
        }

        /// <summary>
        /// Makes a thumbnail of the stored image with the given id.
        /// </summary>
        internal static IBinaryData GenerateAndSaveThumbnail(IRepository repository, string binaryId, string mimeType)
        {
            using (var original = ToSeekable(repository.BinaryStorage.Find(binaryId).Download()))
            {
                return GenerateAndSaveThumbnail(repository, original, mimeType);
            }
        }

        /// <summary>
        /// Makes a thumbnail of the image in the stream (read from its start) and stores it in the
        /// given format.
        /// </summary>
        internal static IBinaryData GenerateAndSaveThumbnail(IRepository repository, Stream original, string mimeType)
        {
            using (var image = ConstructImageFile(original, false))
            using (var thumbnail = CreateThumbnail(image))
            using (var thumbnailStream = thumbnail.ToStream(Utils.ToRepositoryImageFormat(mimeType, true)))
            {
                Rewind(thumbnailStream);
                return repository.BinaryStorage.Store(thumbnailStream, mimeType);
            }
        }

        /// <summary>
        /// Stores the image and, when asked, a PNG thumbnail of it.
        /// </summary>
        internal static InternalImageIdentifier InternalSaveBinaryData(IRepository repository, Stream stream, string mimeType, bool generateThumbnail)
        {
            IBinaryData imageData = StoreImageToRepository(repository, stream, mimeType, false);
            IBinaryData thumbnailData = generateThumbnail ? GenerateAndSaveThumbnail(repository, stream, ThumbnailMimeType) : null;
            var identifier = new ImageIdentifier
            {
                ImageId = imageData.Id,
                ThumbnailId = thumbnailData != null ? thumbnailData.Id : null
            };
            return new InternalImageIdentifier(identifier, imageData, thumbnailData);
        }

        #endregion

        #region Reading and converting

        /// <summary>
        /// Reads the first page of the image in the stream from its start; with copyStream the
        /// image is read from a copy, so the stream may be closed afterwards.
        /// </summary>
        internal static ImageFile ConstructImageFile(Stream stream, bool copyStream, bool keepPosition = true)
        {
            long position = stream.CanSeek ? stream.Position : 0;
            Rewind(stream);
            Stream source = stream;
            if (copyStream)
            {
                source = new MemoryStream();
                stream.CopyTo(source);
                source.Position = 0;
            }
            var image = new ImageFile(source);
            if (keepPosition && stream.CanSeek)
            {
                stream.Position = position;
            }
            return image;
        }

        internal static ImageFile CreateThumbnail(ImageFile image)
        {
            return image.CreateThumbnail(ThumbnailSize);
        }

        /// <summary>
        /// Size, resolutions and page count of the image in the stream; the stream is rewound.
        /// </summary>
        internal static ImageInfo ExtractImageInfo(Stream stream)
        {
            Rewind(stream);
            var info = ImageFile.GetImageInfo(stream);
            Rewind(stream);
            return new ImageInfo
            {
                Size = info.Size,
                HorzRes = info.HorizontalResolution,
                VertRes = info.VerticalResolution,
                NumPages = info.PageCount
            };
        }

        /// <summary>
        /// The stored image in its own format, or converted to the desired format; a thumbnail, or
        /// an image resized to a positive width and height, is made from the stored one.
        /// </summary>
        internal static Stream GetImage(IBinaryData binaryData, out string mimeType, bool isThumbnail, int desiredWidth, int desiredHeight, string desiredFormat = null)
        {
            if (binaryData == null)
            {
                mimeType = null;
                return null;
            }

            string targetType = string.IsNullOrEmpty(desiredFormat) ? binaryData.MimeType : Utils.ToMimeType(desiredFormat);
            bool resize = desiredWidth > 0 && desiredHeight > 0;
            if (!isThumbnail && !resize && string.Equals(targetType, binaryData.MimeType, StringComparison.OrdinalIgnoreCase))
            {
                mimeType = binaryData.MimeType;
                return binaryData.Download();
            }

            using (var source = ToSeekable(binaryData.Download()))
            using (var image = ConstructImageFile(source, false))
            {
                ImageFile result = isThumbnail
                    ? CreateThumbnail(image)
                    : resize ? image.Resize(new Size(desiredWidth, desiredHeight)) : null;
                try
                {
                    mimeType = targetType;
                    var output = (result ?? image).ToStream(Utils.ToRepositoryImageFormat(targetType, true));
                    Rewind(output);
                    return output;
                }
                finally
                {
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The data of the page's rendition, or its source image when no rendition is named.
        /// </summary>
        internal static IBinaryData GetPageBinaryData(IPage page, string renditionName)
        {
            if (string.IsNullOrEmpty(renditionName))
            {
                return page.SourceFile;
            }
            IRendition rendition;
            return page.Renditions.TryGetValue(renditionName, out rendition) ? rendition.Data : null;
        }

        /// <summary>
        /// Writes the pages (their renditions when named) as one multipage file. With no MIME type
        /// the format of the first page is used, and mimeType tells which one.
        /// </summary>
        internal static void ToMultiPageStream(Stream output, IEnumerable<IPage> pages, string renditionName, ref string mimeType, ICompressionSettings compression)
        {
            var binaries = pages.Select(page => GetPageBinaryData(page, renditionName)).Where(data => data != null).ToList();
            if (string.IsNullOrEmpty(mimeType))
            {
                mimeType = binaries.Count > 0 ? binaries[0].MimeType : MimeType.Tiff.ContentType;
            }
            var format = Utils.ToRepositoryImageFormat(mimeType, true);
            MultipageFile.CombineImages(output, index => ToSeekable(binaries[index].Download()), binaries.Count, format, compression ?? CompressionSettings.Default);
        }

        /// <summary>
        /// Converts the image to the MIME type (TIFF when none is given and tiffIfNoMimeType is
        /// set, else the image's own format), size and pixel format asked for; null when the
        /// stream holds no image.
        /// </summary>
        internal static Stream ConvertImage(Stream stream, string mimeType, bool tiffIfNoMimeType, Size? size, ImagePixelFormat? pixelFormat)
        {
            Rewind(stream);
            var info = ImageFile.GetImageInfo(stream);
            if (info.PageCount == 0)
            {
                return null;
            }
            var format = !string.IsNullOrEmpty(mimeType)
                ? Utils.ToRepositoryImageFormat(mimeType, true)
                : tiffIfNoMimeType ? RepositoryImageFormat.Tiff : info.ImageFormat;

            var images = new List<ImageFile>();
            try
            {
                ImageFile image = ConstructImageFile(stream, false);
                images.Add(image);
                if (size.HasValue)
                {
                    image = image.Resize(size.Value);
                    images.Add(image);
                }
                if (pixelFormat.HasValue)
                {
                    switch (pixelFormat.Value)
                    {
                        case ImagePixelFormat.Binary:
                            image = image.ToBinary();
                            break;
                        case ImagePixelFormat.Gray:
                            image = image.ToGrayscale();
                            break;
                        case ImagePixelFormat.Color:
                            image = image.ToColor();
                            break;
                        case ImagePixelFormat.Indexed:
                            image = image.ToIndexed();
                            break;
                    }
                    images.Add(image);
                }
                var output = image.ToStream(format);
                Rewind(output);
                return output;
            }
            finally
            {
                foreach (var image in images)
                {
                    image.Dispose();
                }
            }
        }

        #endregion

        private static void Rewind(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        private static Stream ToSeekable(Stream stream)
        {
            bool isNew;
            return Utils.ToSeekableStream(stream, out isNew);
        }
    }
}
