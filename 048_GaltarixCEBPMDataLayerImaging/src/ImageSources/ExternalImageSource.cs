/*
 * Presents a numbered series of streams, each holding one or more images, as one sequential image
 * source. A caller-supplied function returns the stream for each index from 0 to count-1, and each
 * stream is wrapped in a StreamImageSource. Its frames are handed out one at a time after passing
 * through the saver's PrepareImage. Only one file is open at a time. _currentStream (the next
 * index to fetch) and _currentImage (the next frame in the open file) drive acquiring, skipping
 * and reset.
 */
using System;
using System.IO;
using Atalasoft.Imaging;
using Galtarix.CEBPM.DataLayer.Imaging.Formats;

namespace Galtarix.CEBPM.DataLayer.Imaging.ImageSources
{
    internal class ExternalImageSource : ImageSource
    {
        private readonly Func<int, Stream> _streamRetriever;
        private readonly IImageSaver _saver;
        private readonly int _streamCount;
        private StreamImageSource _currentFile;
        private int _currentStream;
        private int _currentImage;

        public ExternalImageSource(Func<int, Stream> streamRetriever, int count, IImageSaver saver)
        {
            if (streamRetriever == null)
            {
                throw new ArgumentNullException("streamRetriever");
            }

            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (saver == null)
            {
                throw new ArgumentNullException("saver");
            }

            _streamRetriever = streamRetriever;
            _streamCount = count;
            _saver = saver;
            // Savers such as GifSaver check this flag and release each acquired image once it has
            // been written.
            ImmediateUnload = true;
        }

        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            // A new file is opened before the first acquisition and whenever the open one has
            // handed out all its frames.
            if (_currentFile == null || _currentImage == _currentFile.Count)
            {
                OpenNextFile();
            }

            if (_currentFile != null && _currentImage < _currentFile.Count)
            {
                var image = _currentFile[_currentImage++];
                var preparedImage = _saver.PrepareImage(image);
                // When the saver returns a converted copy, the original frame is disposed, so the
                // node owns only the prepared image.
                if (image != preparedImage)
                {
                    image.Dispose();
                }

                return new ImageSourceNode(preparedImage, null);
            }

            return null;
        }

        protected override bool LowLevelHasMoreImages()
        {
            // True while indices remain to fetch, or, once all are fetched, while the open file
            // still has frames. An index whose function returns null still counts as remaining,
            // and acquiring then yields null.
            return _currentStream < _streamCount || _currentStream == _streamCount && _currentFile != null && _currentImage < _currentFile.Count;
        }

        protected override void LowLevelReset()
        {
            _currentStream = 0;
            ReleaseCurrentStream();
        }

        protected override void LowLevelSkipNextImage()
        {
            if (_currentFile == null || _currentImage == _currentFile.Count)
            {
                OpenNextFile();
            }

            if (_currentFile != null)
            {
                if (_currentImage < _currentFile.Count)
                {
                    _currentImage++;
                }
                else
                {
                    OpenNextFile();
                }
            }
        }

        protected override void LowLevelDispose()
        {
            ReleaseCurrentStream();
        }

        protected override bool LowLevelFlushOnReset()
        {
            return true;
        }

        protected override int LowLevelTotalImages()
        {
            throw new NotSupportedException();
        }

        protected override bool LowLevelTotalImagesKnown()
        {
            return false;
        }

        private Stream GetNextStream()
        {
            Stream stream = null;
            while (stream == null && _currentStream < _streamCount)
            {
                // Indices whose function returns null are skipped, so the loop stops at the first
                // non-null stream or once all indices are used.
                stream = _streamRetriever(_currentStream++);
            }

            return stream;
        }

        private void ReleaseCurrentStream()
        {
            _currentImage = 0;
            if (_currentFile != null)
            {
                _currentFile.Dispose();
                _currentFile = null;
            }
        }

        private void OpenNextFile()
        {
            ReleaseCurrentStream();
            // The stream is disposed right after the StreamImageSource is built. With its default
            // arguments, that constructor copies the data into its own memory stream, so frames
            // stay readable.
            using (var stream = GetNextStream())
            {
                if (stream != null)
                {
                    _currentFile = new StreamImageSource(stream);
                }
            }
        }
    }
}
