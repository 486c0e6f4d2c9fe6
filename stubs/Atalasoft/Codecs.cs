// Stand-in for the codecs of Atalasoft DotImage (see AtalaImage.cs). BMP, GIF, JPEG and PNG are
// read and written with System.Drawing, TIFF with LibTiff.NET. JPEG XR, JBIG2, JPEG 2000, PCX and
// DICOM, PDF and Office documents have no codec here: their decoders recognise the files and their
// coders refuse the work.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Atalasoft.Imaging.Codec
{
    public enum ImageType
    {
        Unknown,
        Bmp,
        Gif,
        Jpeg,
        Png,
        Tiff,
        Jpeg2000,
        Pcx
    }

    /// <summary>Values as the compressions of the imaging part.</summary>
    public enum TiffCompression
    {
        NoCompression,
        Group3,
        Group4,
        Jpeg,
        Packbits,
        Deflate,
        Lzw,
        ModifiedHuffman,
        Default
    }

    /// <summary>What a decoder tells of an image file.</summary>
    public class ImageInfo
    {
        internal ImageInfo(ImageType imageType, int colorDepth, Size size, Dpi resolution, int frameCount)
        {
            ImageType = imageType;
            ColorDepth = colorDepth;
            Size = size;
            Resolution = resolution;
            FrameCount = frameCount;
        }

        public ImageType ImageType { get; private set; }

        public int ColorDepth { get; private set; }

        public Size Size { get; private set; }

        public Dpi Resolution { get; private set; }

        public int FrameCount { get; private set; }
    }

    public abstract class ImageDecoder
    {
        internal abstract ImageType Type(Stream stream);

        /// <summary>Whether the data from the stream position on is of this decoder's format.</summary>
        public bool IsValidFormat(Stream stream)
        {
            long start = stream.Position;
            var head = new byte[132];
            int read = stream.Read(head, 0, head.Length);
            stream.Position = start;
            return Recognizes(head, read);
        }

        internal abstract bool Recognizes(byte[] head, int length);

        public abstract AtalaImage Read(Stream stream, ProgressEventHandler progress);

        /// <summary>Reads the image in the stream (from its position on) for its type, size, colour depth, resolution and frame count.</summary>
        public ImageInfo GetImageInfo(Stream stream)
        {
            byte[] data = ReadAll(stream);
            using (AtalaImage image = Read(new MemoryStream(data), null))
                return new ImageInfo(Type(new MemoryStream(data)), image.ColorDepth, image.Size, image.Resolution, FrameCount(new MemoryStream(data)));
        }

        internal virtual int FrameCount(Stream stream)
        {
            return 1;
        }

        internal static byte[] ReadAll(Stream stream)
        {
            long start = stream.CanSeek ? stream.Position : 0;
            var data = new MemoryStream();
            stream.CopyTo(data);
            if (stream.CanSeek)
                stream.Position = start;
            return data.ToArray();
        }

        internal static bool Starts(byte[] head, int length, params byte[] signature)
        {
            if (length < signature.Length)
                return false;
            for (int i = 0; i < signature.Length; i++)
                if (head[i] != signature[i])
                    return false;
            return true;
        }
    }

    public abstract class MultiFramedImageDecoder : ImageDecoder
    {
        public abstract int GetFrameCount(Stream stream);

        public abstract AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress);

        public override AtalaImage Read(Stream stream, ProgressEventHandler progress)
        {
            return Read(stream, 0, progress);
        }

        internal override int FrameCount(Stream stream)
        {
            return GetFrameCount(stream);
        }
    }

    /// <summary>BMP, GIF (with its frames), JPEG and PNG through System.Drawing.</summary>
    internal class GdiDecoder : MultiFramedImageDecoder
    {
        internal override bool Recognizes(byte[] head, int length)
        {
            return Type(head, length) != ImageType.Unknown;
        }

        internal override ImageType Type(Stream stream)
        {
            long start = stream.Position;
            var head = new byte[8];
            int read = stream.Read(head, 0, head.Length);
            stream.Position = start;
            return Type(head, read);
        }

        private static ImageType Type(byte[] head, int length)
        {
            if (Starts(head, length, 0x42, 0x4D))
                return ImageType.Bmp;
            if (Starts(head, length, 0x47, 0x49, 0x46, 0x38))
                return ImageType.Gif;
            if (Starts(head, length, 0xFF, 0xD8))
                return ImageType.Jpeg;
            if (Starts(head, length, 0x89, 0x50, 0x4E, 0x47))
                return ImageType.Png;
            return ImageType.Unknown;
        }

        public override int GetFrameCount(Stream stream)
        {
            using (var image = Image.FromStream(new MemoryStream(ReadAll(stream))))
                return image.FrameDimensionsList.Contains(FrameDimension.Time.Guid) ? image.GetFrameCount(FrameDimension.Time) : 1;
        }

        public override AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            var data = ReadAll(stream);
            using (var image = (Bitmap)Image.FromStream(new MemoryStream(data)))
            {
                if (frameIndex > 0)
                    image.SelectActiveFrame(FrameDimension.Time, frameIndex);

                // GDI+ on Mono does not read the resolution of a bitmap file: take it from its
                // header (pixels per metre).
                if (Type(data, data.Length) == ImageType.Bmp && data.Length >= 46 && BitConverter.ToInt32(data, 38) > 0 && BitConverter.ToInt32(data, 42) > 0)
                    image.SetResolution((float)Math.Round(BitConverter.ToInt32(data, 38) * 0.0254), (float)Math.Round(BitConverter.ToInt32(data, 42) * 0.0254));
                return AtalaImage.FromBitmap(image);
            }
        }
    }

    /// <summary>A decoder of a format that has no codec here: it knows the files and cannot read them.</summary>
    public abstract class UnavailableDecoder : ImageDecoder
    {
        private readonly string _format;
        private readonly int _offset;
        private readonly byte[] _signature;

        internal UnavailableDecoder(string format, int offset, params byte[] signature)
        {
            _format = format;
            _offset = offset;
            _signature = signature;
        }

        internal override ImageType Type(Stream stream)
        {
            return _format == "JPEG 2000" ? ImageType.Jpeg2000 : ImageType.Unknown;
        }

        internal override bool Recognizes(byte[] head, int length)
        {
            return Starts(head.Skip(_offset).ToArray(), length - _offset, _signature);
        }

        public override AtalaImage Read(Stream stream, ProgressEventHandler progress)
        {
            // Every read throws NotSupportedException in this stub; in DotImage, the JPEG 2000,
            // JBIG2, DICOM, PDF and Office decoders decode their files into images.
            throw new NotSupportedException(_format + " images cannot be read here.");
        }

        public override string ToString()
        {
            return _format + " decoder";
        }
    }

    public class JpegXrDecoder : UnavailableDecoder
    {
        public JpegXrDecoder()
            : base("JPEG XR", 0, 0x49, 0x49, 0xBC)
        {
        }
    }

    public class DecoderCollection : Collection<ImageDecoder>
    {
    }

    /// <summary>The decoders that images are read with, asked in turn.</summary>
    public static class RegisteredDecoders
    {
        /// <summary>
        /// Only a TIFF decoder and the System.Drawing decoder are registered in this stub. DotImage
        /// registers decoders for more formats, PCX among them, so files that DotImage reads can
        /// fail here with InvalidDataException.
        /// </summary>
        private static readonly DecoderCollection _decoders = new DecoderCollection { new TiffDecoder(), new GdiDecoder() };

        public static DecoderCollection Decoders
        {
            get { return _decoders; }
        }

        public static ImageDecoder GetDecoder(Stream stream)
        {
            ImageDecoder decoder = _decoders.FirstOrDefault(d => d.IsValidFormat(stream));
            if (decoder == null)
                throw new InvalidDataException("No registered decoder recognises the image.");
            return decoder;
        }

        public static ImageInfo GetImageInfo(Stream stream)
        {
            return GetDecoder(stream).GetImageInfo(stream);
        }
    }

    public abstract class ImageEncoder
    {
        public abstract void Save(Stream stream, AtalaImage image, ProgressEventHandler progress);
    }

    /// <summary>Writes through System.Drawing.</summary>
    public abstract class GdiEncoder : ImageEncoder
    {
        private readonly ImageFormat _format;

        internal GdiEncoder(ImageFormat format)
        {
            _format = format;
        }

        internal virtual EncoderParameters Parameters
        {
            get { return null; }
        }

        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == _format.Guid);
            image.Bitmap.Save(stream, codec, Parameters);
        }
    }

    public class BmpEncoder : GdiEncoder
    {
        public BmpEncoder()
            : base(ImageFormat.Bmp)
        {
        }
    }

    public class PngEncoder : GdiEncoder
    {
        public PngEncoder()
            : base(ImageFormat.Png)
        {
        }
    }

    public class JpegEncoder : GdiEncoder
    {
        public JpegEncoder()
            : this(75)
        {
        }

        public JpegEncoder(int quality)
            : base(ImageFormat.Jpeg)
        {
            Quality = quality;
        }

        public int Quality { get; private set; }

        internal override EncoderParameters Parameters
        {
            get
            {
                var parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Quality);
                return parameters;
            }
        }

        /// <summary>JPEG holds gray or colour: other images are written as 24 bpp.</summary>
        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            if (image.PixelFormat == PixelFormat.Pixel8bppGrayscale || image.ColorDepth >= 24)
            {
                base.Save(stream, image, progress);
                return;
            }

            using (AtalaImage color = image.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr))
                base.Save(stream, color, progress);
        }
    }

    public class GifFrame
    {
        public GifFrame(AtalaImage image)
        {
            Image = image;
        }

        internal AtalaImage Image { get; private set; }
    }

    public class GifFrameCollection : Collection<GifFrame>
    {
    }

    public class GifEncoder : GdiEncoder
    {
        public GifEncoder()
            : base(ImageFormat.Gif)
        {
        }

        /// <summary>Writes the frames as one GIF: each frame keeps its own colour table.</summary>
        public void Save(Stream stream, GifFrameCollection frames, ProgressEventHandler progress)
        {
            var files = new List<byte[]>();
            foreach (GifFrame frame in frames)
            {
                using (var single = new MemoryStream())
                {
                    Save(single, frame.Image, progress);
                    files.Add(single.ToArray());
                }
            }

            GifFrames.Merge(files, stream);
        }
    }

    /// <summary>A coder of a format that has no codec here: it refuses the work.</summary>
    public abstract class UnavailableEncoder : ImageEncoder
    {
        private readonly string _format;

        internal UnavailableEncoder(string format)
        {
            _format = format;
        }

        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            // Every save throws NotSupportedException in this stub; in DotImage, the JPEG 2000,
            // JBIG2 and PCX encoders write files of their format.
            throw new NotSupportedException(_format + " images cannot be written here.");
        }
    }

    public class JpegXrEncoder : UnavailableEncoder
    {
        public JpegXrEncoder()
            : base("JPEG XR")
        {
        }
    }

    public class PcxEncoder : UnavailableEncoder
    {
        public PcxEncoder()
            : base("PCX")
        {
        }
    }

    /// <summary>Joins single-frame GIF files into one file of frames.</summary>
    internal static class GifFrames
    {
        internal static void Merge(IList<byte[]> files, Stream output)
        {
            for (int f = 0; f < files.Count; f++)
            {
                byte[] gif = files[f];
                int globalTable = (gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0;
                int position = 13 + globalTable;
                if (f == 0)
                    output.Write(gif, 0, position);

                while (position < gif.Length && gif[position] != 0x3B)
                {
                    int start = position;
                    if (gif[position] == 0x21)
                    {
                        position = SkipSubBlocks(gif, position + 2);
                        if (f == 0 || gif[start + 1] == 0xF9)
                            output.Write(gif, start, position - start);
                        continue;
                    }

                    // image descriptor: a frame without a table of its own takes its file's global table
                    var descriptor = new byte[10];
                    Array.Copy(gif, position, descriptor, 0, 10);
                    position += 10;
                    int localTable = (descriptor[9] & 0x80) != 0 ? 3 << ((descriptor[9] & 7) + 1) : 0;
                    if (localTable == 0 && f > 0 && globalTable > 0)
                    {
                        descriptor[9] = (byte)((descriptor[9] & 0x78) | 0x80 | (gif[10] & 7));
                        output.Write(descriptor, 0, 10);
                        output.Write(gif, 13, globalTable);
                    }
                    else
                    {
                        output.Write(descriptor, 0, 10);
                    }

                    int data = position + localTable;
                    position = SkipSubBlocks(gif, data + 1);
                    output.Write(gif, data - localTable, position - data + localTable);
                }
            }

            output.WriteByte(0x3B);
        }

        private static int SkipSubBlocks(byte[] gif, int position)
        {
            while (gif[position] != 0)
                position += gif[position] + 1;
            return position + 1;
        }
    }
}

namespace Atalasoft.Imaging.Codec.Jbig2
{
    public class Jb2Decoder : UnavailableDecoder
    {
        public Jb2Decoder()
            : base("JBIG2", 0, 0x97, 0x4A, 0x42, 0x32, 0x0D, 0x0A, 0x1A, 0x0A)
        {
        }
    }

    public class Jb2Encoder : UnavailableEncoder
    {
        public Jb2Encoder()
            : base("JBIG2")
        {
        }
    }
}

namespace Atalasoft.Imaging.Codec.Jpeg2000
{
    public class Jp2Decoder : UnavailableDecoder
    {
        public Jp2Decoder()
            : base("JPEG 2000", 4, 0x6A, 0x50, 0x20, 0x20)
        {
        }
    }

    public class Jpeg2000Encoder : UnavailableEncoder
    {
        public Jpeg2000Encoder()
            : base("JPEG 2000")
        {
        }
    }
}

namespace Atalasoft.Imaging.Codec.Dicom
{
    public class DicomDecoder : UnavailableDecoder
    {
        public DicomDecoder()
            : base("DICOM", 128, 0x44, 0x49, 0x43, 0x4D)
        {
        }
    }
}

namespace Atalasoft.Imaging.Codec.Office
{
    /// <summary>Office documents (OOXML packages and OLE compound files): known, not rendered here.</summary>
    public class OfficeDecoder : UnavailableDecoder
    {
        public OfficeDecoder()
            : base("Office document", 0, 0x50, 0x4B, 0x03, 0x04)
        {
        }

        internal override bool Recognizes(byte[] head, int length)
        {
            return base.Recognizes(head, length) || Starts(head, length, 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1);
        }
    }
}

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class PdfDecoder : UnavailableDecoder
    {
        public PdfDecoder()
            : base("PDF", 0, 0x25, 0x50, 0x44, 0x46)
        {
        }
    }
}
