/*
 * Decodes the images in one stream as a random-access source of frames. The constructor either
 * copies the input into a private memory stream or, when told not to copy, uses the caller's
 * seekable stream directly. ResetSource then picks a decoder once, counts the frames and, for
 * TIFF, records the first page's compression. GetFrame decodes a frame on every acquire or reload,
 * under a lock and from a rewound stream. When the registered decoder fails, it falls back to WPF
 * decoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Metadata;
using Atalasoft.Imaging.Wpf;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging.Properties;

namespace Galtarix.CEBPM.DataLayer.Imaging.ImageSources
{
    /// <summary>
    /// Image source based on a single image file.
    /// </summary>
    internal class StreamImageSource : RandomAccessImageSource
    {
        private static readonly Logger Log = Logger.GetDataLayerImagingLogger();

        /// <summary>
        /// True only for the private copy, so a stream owned by the caller is not disposed by this
        /// source.
        /// </summary>
        private readonly bool _disposeStream;
        /// <summary>
        /// Guards the shared stream position. GetFrame and UseStream both rewind and read the
        /// stream, so reads on different threads would interleave without it.
        /// </summary>
        private readonly object _lock = new object();
        private ImageDecoder _decoder;
        private int _currentFrame;
        private int _totalFrames;
        private Stream _stream = new MemoryStream();

        public StreamImageSource(Stream fileStream, bool copyInputStream = true)
        {
            // A seekable input is rewound so copying or decoding starts at its beginning. A
            // non-seekable input is accepted only when copied, because frames are later read by
            // repositioning the stream.
            if (fileStream.CanSeek)
                fileStream.Seek(0, SeekOrigin.Begin);
            else
            {
                if (!copyInputStream)
                    throw new ImageOperationException(Resources.InputStreamShouldBeSeekable);
            }

            if (copyInputStream)
            {
                fileStream.CopyTo(_stream);
            }
            else
            {
                _stream = fileStream;
            }

            // Decoder lookup happens here, so a stream whose lookup or frame count throws fails
            // construction with ImageOperationException.
            _disposeStream = copyInputStream;
            ResetSource();
        }

        /// <summary>
        /// Null when the input is not TIFF or when its first page's compression value matches none
        /// of the known cases.
        /// </summary>
        internal TiffCompression? SourceTiffCompression { get; private set; }
       
        internal ImageDecoder Decoder
        {
            get { return _decoder; }
        }

        internal void UseStream(Action<Stream> processAction)
        {
            lock (_lock)
            {
                // The action gets the stream at position 0 and must finish reading within the
                // call, while the lock is held.
                processAction(GetImageStream());
            }
        }

        protected override void LowLevelReset()
        {
            ResetSource();
        }

        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            if (_currentFrame >= _totalFrames)
            {
                return null;
            }

            var image = LowLevelAcquire(_currentFrame);
            _currentFrame++;
            return image;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            if (index < 0 || index >= _totalFrames)
            {
                return null;
            }

            var raw = GetFrame(index);
            if (raw == null)
            {
                return null;
            }

            // Each node carries a reloader bound to its index, and reloading decodes that frame
            // again from the stream.
            return new ImageSourceNode(raw, new StreamImageReloader(this, index));
        }

        protected override bool LowLevelTotalImagesKnown()
        {
            return true;
        }

        protected override int LowLevelTotalImages()
        {
            return _totalFrames;
        }

        protected override bool LowLevelHasMoreImages()
        {
            return _currentFrame < _totalFrames;
        }

        protected override void LowLevelSkipNextImage()
        {
            _currentFrame++;
        }

        protected override bool LowLevelFlushOnReset()
        {
            return true;
        }

        protected override void LowLevelDispose()
        {
            // The stream reference is cleared even when it belongs to the caller, so any later
            // GetFrame or UseStream call finds no stream.
            _currentFrame = 0;
            _totalFrames = 0;
            if (_disposeStream)
            {
                _stream.Dispose();
            }

            _stream = null;
        }

        private Stream GetImageStream()
        {
            // Every caller gets the stream at position 0, so each decode starts from the beginning
            // wherever an earlier read left it.
            _stream.Position = 0;

            return _stream;
        }

        private void ResetSource()
        {
            // The decoder is chosen only once; later resets just move the cursor back to frame 0.
            if (_decoder == null)
            {
                try
                {
                    _decoder = RegisteredDecoders.GetDecoder(GetImageStream());

                    var multipageDecoder = _decoder as MultiFramedImageDecoder;

                    _totalFrames = multipageDecoder != null ? multipageDecoder.GetFrameCount(GetImageStream()) : 1;
                    
                    var decoder = _decoder as TiffDecoder;
                    if (decoder != null)
                    {
                        SourceTiffCompression = GetTiffCompression(GetImageStream(), 0);
                    }
                    
                }
                catch (Exception e)
                {
                    // Any failure while choosing a decoder, counting frames or reading the TIFF
                    // tag is logged, then rethrown with the original as the inner exception.
                    Log.LogWarning("Atalasoft failed to open the image: {0}", e);
                    throw new ImageOperationException(Resources.InvalidImageStream, e);
                }
            }

            _currentFrame = 0;
        }

        private AtalaImage GetFrame(int index)
        {
            lock (_lock)
            {
                var stream = GetImageStream();

                var multipageDecoder = _decoder as MultiFramedImageDecoder;

                AtalaImage image;
                try
                {
                    // Multi-frame decoders read the requested index. A single-frame decoder
                    // ignores it, and LowLevelAcquire has already kept the index at 0 for that one
                    // frame.
                    image = multipageDecoder != null ? multipageDecoder.Read(stream, index, null) : _decoder.Read(stream, null);
                }
                catch (Exception e)
                {
                    Log.LogWarning("Atalasoft failed to open the image: {0}", e);

                    // We got exception trying to read with Dot Image. 
                    // Possibly we'll succeed with help of the .NET classes.

                    try
                    {
                        // The fallback gets a freshly rewound stream, since the failed read may
                        // have moved the position.
                        image = ReadWithWpf(GetImageStream(), index);
                    }
                    catch (Exception e2)
                    {
                        Log.LogWarning(".NET classes failed to open the image as well: {0}", e2);
                        // When both readers fail, the thrown exception wraps the first decoder's
                        // exception; the WPF one is only logged.
                        throw new ImageOperationException(Resources.InvalidImageStream, e);
                    }
                }

                return image;
            }
        }
        /// <summary>
        /// The fallback decode through WPF, in a method of its own so that where WPF is missing (Mono)
        /// only the fallback fails, not the reading of every frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static AtalaImage ReadWithWpf(Stream stream, int index)
        {
            // OnLoad decodes the frame fully before the stream is returned to other readers, and
            // PreservePixelFormat keeps the stored format. An index beyond Frames throws, which
            // GetFrame treats as a failed read.
            return WpfConverter.BitmapSourceToAtalaImage(BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[index]);
        }

        /// <summary>
        /// Method to get tiff compressiontype
        /// </summary>
        internal static TiffCompression? GetTiffCompression(Stream imageStream, int frameIndex)
        {
            if (imageStream == null)
                throw new ArgumentNullException("imageStream");

            if (frameIndex < 0)
                throw new ArgumentOutOfRangeException("frameIndex");

            // 259 is the Compression field defined by the TIFF standard, read here for the
            // requested page.
            const int compressionTagId = 259;

            TiffCompression? retSourceTiffCompression = null;

            try
            {
                TiffTag compressionTiffTag = TiffDecoder.GetTiffTag(compressionTagId, imageStream, frameIndex);
                if (compressionTiffTag != null)
                {
                    // Values outside these cases leave the result null. For example, 7 maps to
                    // Jpeg like 6, and 0x80b2 maps to Deflate like 8.
                    switch ((ushort)compressionTiffTag.Data)
                    {
                        case 0x01:
                            retSourceTiffCompression = TiffCompression.NoCompression;
                            break;
                        case 0x02:
                            retSourceTiffCompression = TiffCompression.ModifiedHuffman;
                            break;
                        case 0x03:
                            retSourceTiffCompression = TiffCompression.Group3;
                            break;
                        case 0x04:
                            retSourceTiffCompression = TiffCompression.Group4;
                            break;
                        case 0x05:
                            retSourceTiffCompression = TiffCompression.Lzw;
                            break;
                        case 0x06:
                        case 0x07:
                            retSourceTiffCompression = TiffCompression.Jpeg;
                            break;
                        case 0x08:       //COMPRESSION_DEFLATE -- deflate compression
                        case 0x80b2:     //COMPRESSION_ADOBE_DEFLATE -- Adobe deflate compression
                            retSourceTiffCompression = TiffCompression.Deflate;
                            break;
                        case 0x8005:     // Packbits
                            retSourceTiffCompression = TiffCompression.Packbits;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Read failures are logged and swallowed, so callers get null instead of an
                // exception; only the argument checks throw.
                Log.LogWarning(string.Format("StreamImageSource.GetTiffCompression(): unable to retrieve the compression: {0}", e));
            }
            return retSourceTiffCompression;
        }

        private class StreamImageReloader : IImageReloader
        {
            private readonly int _frame;
            private readonly StreamImageSource _source;

            public StreamImageReloader(StreamImageSource source, int frame)
            {
                _source = source;
                _frame = frame;
            }

            public AtalaImage Reload()
            {
                // Goes through GetFrame, so a reload takes the same lock and the same WPF fallback
                // as the first read.
                return _source.GetFrame(_frame);
            }

            public void Dispose()
            {
            }
        }
    }
}
