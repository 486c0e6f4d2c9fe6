// Stand-in for the TIFF codec, TIFF documents and TIFF tags of Atalasoft DotImage (see
// AtalaImage.cs), on LibTiff.NET.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;
using LibTiff = BitMiracle.LibTiff.Classic.Tiff;
using LibTiffTag = BitMiracle.LibTiff.Classic.TiffTag;

namespace Atalasoft.Imaging.Codec
{
    public class TiffDecoder : MultiFramedImageDecoder
    {
        internal override bool Recognizes(byte[] head, int length)
        {
            return Starts(head, length, 0x49, 0x49, 0x2A, 0x00) || Starts(head, length, 0x4D, 0x4D, 0x00, 0x2A);
        }

        internal override ImageType Type(Stream stream)
        {
            return ImageType.Tiff;
        }

        public override int GetFrameCount(Stream stream)
        {
            using (LibTiff tiff = TiffFormat.Open(ReadAll(stream)))
                return tiff.NumberOfDirectories();
        }

        /// <summary>
        /// In this stub the progress handler is never called, unlike DotImage, whose decoders
        /// report reading progress through it.
        /// </summary>
        public override AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            return TiffFormat.Read(ReadAll(stream), frameIndex);
        }

        /// <summary>
        /// The tag of the page as the file stores it, or null: BYTE comes as byte, ASCII as string,
        /// SHORT as ushort, LONG as uint, RATIONAL as float (the first value of each).
        /// </summary>
        public static Metadata.TiffTag GetTiffTag(int tagId, Stream stream, int page)
        {
            byte[] data = ReadAll(stream);
            bool little = data.Length > 1 && data[0] == 0x49;
            Func<long, int> u16 = o => little ? data[o] | data[o + 1] << 8 : data[o] << 8 | data[o + 1];
            Func<long, uint> u32 = o => (uint)(little ? u16(o) | u16(o + 2) << 16 : u16(o) << 16 | u16(o + 2));

            long directory = u32(4);
            for (int p = 0; p < page && directory != 0; p++)
                directory = u32(directory + 2 + u16(directory) * 12L);
            if (directory == 0)
                return null;

            int entries = u16(directory);
            for (int i = 0; i < entries; i++)
            {
                long entry = directory + 2 + i * 12L;
                if (u16(entry) != tagId)
                    continue;

                int type = u16(entry + 2);
                uint count = u32(entry + 4);
                int[] sizes = { 0, 1, 1, 2, 4, 8 };
                long value = type < sizes.Length && sizes[type] * count <= 4 ? entry + 8 : u32(entry + 8);
                switch (type)
                {
                    case 1: return new Metadata.TiffTag(tagId, data[value]);
                    case 2: return new Metadata.TiffTag(tagId, System.Text.Encoding.ASCII.GetString(data, (int)value, (int)Math.Max(count, 1) - 1));
                    case 3: return new Metadata.TiffTag(tagId, (ushort)u16(value));
                    case 4: return new Metadata.TiffTag(tagId, u32(value));
                    case 5: return new Metadata.TiffTag(tagId, (float)u32(value) / u32(value + 4));
                    default: return new Metadata.TiffTag(tagId, null);
                }
            }

            return null;
        }
    }

    public class TiffEncoder : ImageEncoder
    {
        public TiffEncoder()
            : this(TiffCompression.Default, false)
        {
        }

        public TiffEncoder(TiffCompression compression, bool append)
        {
            Compression = compression;
            JpegQuality = 75;
            Append = append;
        }

        /// <summary>With Append, an image saved to a stream that holds a TIFF is added to it as a new last page.</summary>
        public bool Append { get; set; }

        public TiffCompression Compression { get; private set; }

        public int JpegQuality { get; set; }

        /// <summary>
        /// In this stub the progress handler is never called, unlike DotImage, whose encoders
        /// report saving progress through it.
        /// </summary>
        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            if (Append && stream.CanSeek && stream.Length > 0)
            {
                stream.Position = 0;
                var document = new Tiff.TiffDocument(new MemoryStream(ImageDecoder.ReadAll(stream)));
                document.Pages.Add(new Tiff.TiffPage(image));
                stream.SetLength(0);
                document.Save(stream);
                return;
            }

            TiffFormat.Write(stream, new[] { image }, i => Compression, JpegQuality);
        }

        /// <summary>
        /// In this stub the progress handler is never called here either, unlike DotImage, which
        /// reports saving progress through it.
        /// </summary>
        public void Save(Stream stream, ImageCollection images, ProgressEventHandler progress)
        {
            TiffFormat.Write(stream, images, i => Compression, JpegQuality);
        }

        /// <summary>Writes every image the source gives, releasing each when written.</summary>
        public void Save(Stream stream, ImageSource source, ProgressEventHandler progress)
        {
            TiffFormat.Write(stream, Acquire(source), i => Compression, JpegQuality);
        }

        private static IEnumerable<AtalaImage> Acquire(ImageSource source)
        {
            for (AtalaImage image = source.AcquireNext(); image != null; image = source.AcquireNext())
            {
                yield return image;
                source.Release(image);
            }
        }
    }

    /// <summary>TIFF reading and writing on LibTiff.NET.</summary>
    internal static class TiffFormat
    {
        private sealed class OpenStream : TiffStream
        {
            public override void Close(object clientData)
            {
            }
        }

        internal static LibTiff Open(byte[] data)
        {
            LibTiff tiff = LibTiff.ClientOpen("image", "r", new MemoryStream(data), new OpenStream());
            if (tiff == null)
                throw new InvalidDataException("The data is not a TIFF image.");
            return tiff;
        }

        internal static AtalaImage Read(byte[] data, int frame)
        {
            using (LibTiff tiff = Open(data))
            {
                if (!tiff.SetDirectory((short)frame))
                    throw new ArgumentOutOfRangeException("frame");

                int width = tiff.GetField(LibTiffTag.IMAGEWIDTH)[0].ToInt();
                int height = tiff.GetField(LibTiffTag.IMAGELENGTH)[0].ToInt();
                int bits = Value(tiff, LibTiffTag.BITSPERSAMPLE, 1);
                int samples = Value(tiff, LibTiffTag.SAMPLESPERPIXEL, 1);
                var photometric = (Photometric)Value(tiff, LibTiffTag.PHOTOMETRIC, 1);

                var raster = new int[width * height];
                if (!tiff.ReadRGBAImageOriented(width, height, raster, Orientation.TOPLEFT))
                    throw new InvalidDataException("The TIFF page cannot be read.");
                var pixels = raster.Select(p => (LibTiff.GetA(p) << 24) | (LibTiff.GetR(p) << 16) | (LibTiff.GetG(p) << 8) | LibTiff.GetB(p)).ToArray();

                PixelFormat format = samples == 1 && bits == 1 ? PixelFormat.Pixel1bppIndexed
                    : samples == 1 && photometric == Photometric.PALETTE ? PixelFormat.Pixel8bppIndexed
                    : samples == 1 ? PixelFormat.Pixel8bppGrayscale
                    : samples >= 4 ? PixelFormat.Pixel32bppBgra
                    : PixelFormat.Pixel24bppBgr;

                FieldValue[] x = tiff.GetField(LibTiffTag.XRESOLUTION);
                FieldValue[] y = tiff.GetField(LibTiffTag.YRESOLUTION);
                double perCentimetre = Value(tiff, LibTiffTag.RESOLUTIONUNIT, 2) == 3 ? 2.54 : 1;
                var resolution = x == null || y == null
                    ? new Dpi(96, 96, ResolutionUnit.DotsPerInch)
                    : new Dpi(x[0].ToFloat() * perCentimetre, y[0].ToFloat() * perCentimetre, ResolutionUnit.DotsPerInch);
                return Pixels.FromArgb(pixels, width, height, format, resolution);
            }
        }

        internal static TiffCompression CompressionOf(byte[] data, int frame)
        {
            using (LibTiff tiff = Open(data))
            {
                tiff.SetDirectory((short)frame);
                switch ((Compression)Value(tiff, LibTiffTag.COMPRESSION, 1))
                {
                    case BitMiracle.LibTiff.Classic.Compression.CCITTRLE: return TiffCompression.ModifiedHuffman;
                    case BitMiracle.LibTiff.Classic.Compression.CCITTFAX3: return TiffCompression.Group3;
                    case BitMiracle.LibTiff.Classic.Compression.CCITTFAX4: return TiffCompression.Group4;
                    case BitMiracle.LibTiff.Classic.Compression.LZW: return TiffCompression.Lzw;
                    case BitMiracle.LibTiff.Classic.Compression.OJPEG:
                    case BitMiracle.LibTiff.Classic.Compression.JPEG: return TiffCompression.Jpeg;
                    case BitMiracle.LibTiff.Classic.Compression.DEFLATE:
                    case BitMiracle.LibTiff.Classic.Compression.ADOBE_DEFLATE: return TiffCompression.Deflate;
                    case BitMiracle.LibTiff.Classic.Compression.PACKBITS: return TiffCompression.Packbits;
                    default: return TiffCompression.NoCompression;
                }
            }
        }

        private static int Value(LibTiff tiff, LibTiffTag tag, int absent)
        {
            FieldValue[] value = tiff.GetField(tag);
            return value == null ? absent : value[0].ToInt();
        }

        /// <summary>Writes the images as the pages of one TIFF file.</summary>
        internal static void Write(Stream output, IEnumerable<AtalaImage> images, Func<int, TiffCompression> compressionOf, int jpegQuality)
        {
            var file = new MemoryStream();
            using (LibTiff tiff = LibTiff.ClientOpen("image", "w", file, new OpenStream()))
            {
                int page = 0;
                foreach (AtalaImage image in images)
                {
                    WritePage(tiff, image, compressionOf(page++), jpegQuality);
                    tiff.WriteDirectory();
                }
            }

            file.Position = 0;
            file.CopyTo(output);
        }

        private static void WritePage(LibTiff tiff, AtalaImage image, TiffCompression compression, int jpegQuality)
        {
            Bitmap bitmap = image.Bitmap;
            int depth = image.ColorDepth;
            tiff.SetField(LibTiffTag.IMAGEWIDTH, image.Width);
            tiff.SetField(LibTiffTag.IMAGELENGTH, image.Height);
            tiff.SetField(LibTiffTag.BITSPERSAMPLE, depth == 1 ? 1 : 8);
            tiff.SetField(LibTiffTag.SAMPLESPERPIXEL, depth <= 8 ? 1 : depth / 8);
            tiff.SetField(LibTiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tiff.SetField(LibTiffTag.ROWSPERSTRIP, image.Height);
            tiff.SetField(LibTiffTag.SUBFILETYPE, FileType.PAGE);
            tiff.SetField(LibTiffTag.XRESOLUTION, (float)image.Resolution.X);
            tiff.SetField(LibTiffTag.YRESOLUTION, (float)image.Resolution.Y);
            tiff.SetField(LibTiffTag.RESOLUTIONUNIT, ResUnit.INCH);
            tiff.SetField(LibTiffTag.COMPRESSION, ToLibTiff(compression, depth));
            if (compression == TiffCompression.Jpeg)
                tiff.SetField(LibTiffTag.JPEGQUALITY, jpegQuality);

            if (image.PixelFormat == PixelFormat.Pixel8bppIndexed)
            {
                tiff.SetField(LibTiffTag.PHOTOMETRIC, Photometric.PALETTE);
                Color[] entries = bitmap.Palette.Entries;
                Func<Func<Color, int>, short[]> map = part => Enumerable.Range(0, 256).Select(i => (short)((i < entries.Length ? part(entries[i]) : 0) * 257)).ToArray();
                tiff.SetField(LibTiffTag.COLORMAP, map(c => c.R), map(c => c.G), map(c => c.B));
            }
            else
            {
                tiff.SetField(LibTiffTag.PHOTOMETRIC, depth <= 8 ? Photometric.MINISBLACK : Photometric.RGB);
            }

            if (depth == 32)
                tiff.SetField(LibTiffTag.EXTRASAMPLES, 1, new short[] { (short)ExtraSample.UNASSALPHA });

            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                int length = (image.Width * depth + 7) / 8;
                var row = new byte[length];
                for (int y = 0; y < image.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, length);
                    if (depth >= 24)
                    {
                        for (int x = 0; x < length; x += depth / 8)
                        {
                            byte blue = row[x];
                            row[x] = row[x + 2];
                            row[x + 2] = blue;
                        }
                    }

                    if (!tiff.WriteScanline(row, y))
                        throw new InvalidOperationException("The TIFF page cannot be written.");
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        private static Compression ToLibTiff(TiffCompression compression, int depth)
        {
            switch (compression)
            {
                case TiffCompression.NoCompression: return BitMiracle.LibTiff.Classic.Compression.NONE;
                case TiffCompression.Group3: return BitMiracle.LibTiff.Classic.Compression.CCITTFAX3;
                case TiffCompression.Group4: return BitMiracle.LibTiff.Classic.Compression.CCITTFAX4;
                case TiffCompression.ModifiedHuffman: return BitMiracle.LibTiff.Classic.Compression.CCITTRLE;
                case TiffCompression.Jpeg: return BitMiracle.LibTiff.Classic.Compression.JPEG;
                case TiffCompression.Packbits: return BitMiracle.LibTiff.Classic.Compression.PACKBITS;
                case TiffCompression.Deflate: return BitMiracle.LibTiff.Classic.Compression.ADOBE_DEFLATE;
                case TiffCompression.Lzw: return BitMiracle.LibTiff.Classic.Compression.LZW;
                default: return depth == 1 ? BitMiracle.LibTiff.Classic.Compression.CCITTFAX4 : BitMiracle.LibTiff.Classic.Compression.LZW;
            }
        }
    }
}

namespace Atalasoft.Imaging.Codec.Tiff
{
    /// <summary>A page of a TIFF document: the TIFF data it is read from and its place there.</summary>
    public class TiffPage
    {
        /// <summary>A page of the image, held as a TIFF file of its own in <see cref="Stream"/>.</summary>
        public TiffPage(AtalaImage image)
        {
            var stream = new MemoryStream();
            TiffFormat.Write(stream, new[] { image }, i => TiffCompression.Default, 75);
            Stream = stream;
            Data = stream.ToArray();
        }

        internal TiffPage(byte[] data, int index)
        {
            Data = data;
            Index = index;
        }

        public Stream Stream { get; private set; }

        internal byte[] Data { get; private set; }

        internal int Index { get; private set; }
    }

    public class TiffPageCollection : Collection<TiffPage>
    {
        public void Add(TiffPageCollection pages)
        {
            foreach (TiffPage page in pages.ToList())
                Add(page);
        }
    }

    /// <summary>A TIFF file as a list of pages, which keep their compression when saved.</summary>
    public class TiffDocument
    {
        public TiffDocument()
        {
            Pages = new TiffPageCollection();
        }

        public TiffDocument(Stream stream)
            : this()
        {
            byte[] data = ImageDecoder.ReadAll(stream);
            using (LibTiff tiff = TiffFormat.Open(data))
            {
                for (int i = 0; i < tiff.NumberOfDirectories(); i++)
                    Pages.Add(new TiffPage(data, i));
            }
        }

        public TiffPageCollection Pages { get; private set; }

        public void Save(Stream stream)
        {
            List<TiffPage> pages = Pages.ToList();
            var images = pages.Select(p => TiffFormat.Read(p.Data, p.Index)).ToList();
            try
            {
                TiffFormat.Write(stream, images, i => TiffFormat.CompressionOf(pages[i].Data, pages[i].Index), 75);
            }
            finally
            {
                images.ForEach(i => i.Dispose());
            }
        }
    }

    /// <summary>An image directory (a page) of a TIFF file.</summary>
    public class TiffDirectory
    {
        public TiffDirectory(AtalaImage image)
        {
            Page = new TiffPage(image);
        }

        internal TiffPage Page { get; private set; }
    }

    public class TiffDirectoryCollection : Collection<TiffDirectory>
    {
    }

    /// <summary>A TIFF file built from image directories, saved as one multi-page TIFF.</summary>
    public class TiffFile
    {
        public TiffFile()
        {
            Images = new TiffDirectoryCollection();
        }

        public TiffDirectoryCollection Images { get; private set; }

        public void Save(Stream stream)
        {
            var document = new TiffDocument();
            foreach (TiffDirectory directory in Images)
                document.Pages.Add(directory.Page);
            document.Save(stream);
        }

        public void Save(string fileName)
        {
            using (Stream stream = File.Create(fileName))
                Save(stream);
        }
    }
}

namespace Atalasoft.Imaging.Metadata
{
    public class TiffTag
    {
        internal TiffTag(int id, object data)
        {
            Id = id;
            Data = data;
        }

        public int Id { get; private set; }

        public object Data { get; private set; }
    }
}
