/*
 * Random-access image source over a list of ImageFile entries, fetching each page on demand
 * through a caller-supplied function. Every fetched image is cloned, and consumers only ever see
 * the clone. The cache maps each clone to its ImageFile and the fetched original. When the clone
 * is released or the source disposed, the original is either handed back to the file's Source or
 * disposed. Each node's reloader refetches the same index, producing a fresh clone and cache
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atalasoft.Imaging;

namespace Galtarix.CEBPM.DataLayer.Imaging.ImageSources
{
    internal class PagesCollectionSource : RandomAccessImageSource
    {
        private readonly Func<ImageFile, AtalaImage> _imageRetreiver;
        private readonly IDictionary<AtalaImage, Tuple<ImageFile, AtalaImage>> _retreivedImagesCache = new Dictionary<AtalaImage, Tuple<ImageFile, AtalaImage>>(); // cache for images loaded on demand

        private readonly IList<ImageFile> _imageFiles = new List<ImageFile>();
        private int _currentFrame;

        public PagesCollectionSource(IEnumerable<ImageFile> images, Func<ImageFile, AtalaImage> imageRetreiver)
        {
            if (images == null)
            {
                throw new ArgumentNullException("images");
            }

            if (imageRetreiver == null)
            {
                throw new ArgumentNullException("imageRetreiver");
            }

            // The sequence is copied once, so later changes to the caller's enumerable do not
            // shift page indices.
            _imageFiles = images.ToList();
            _imageRetreiver = imageRetreiver;
            ImmediateUnload = true;
        }

        internal AtalaImage GetImage(int index)
        {
            // Out-of-range indices and a null result from the function both give null, which
            // LowLevelAcquire turns into a null node.
            if (index < 0 || index >= _imageFiles.Count)
            {
                return null;
            }

            var imageFile = _imageFiles[index];
            
            var raw = _imageRetreiver(imageFile);
            if (raw != null)
            {
                // Each call clones anew, so fetching one index twice yields two distinct clones,
                // each with its own cache entry.
                var clone = (AtalaImage) raw.Clone();
                _retreivedImagesCache[clone] = new Tuple<ImageFile, AtalaImage>(imageFile, raw);
                return clone;
            }

            return null;
        }

        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            // The frame counter advances even when the acquire yields null.
            return LowLevelAcquire(_currentFrame++);
        }

        protected override bool LowLevelHasMoreImages()
        {
            return _currentFrame < _imageFiles.Count;
        }

        protected override void LowLevelReset()
        {
            _currentFrame = 0;
        }

        protected override void LowLevelSkipNextImage()
        {
            _currentFrame++;
        }

        protected override void OnReleasing(ReleasingImageSourceNodeEventArgs e)
        {
            Tuple<ImageFile, AtalaImage> imageFileImageTuple;
            // Only clones created by GetImage are found here. The original goes back to its file's
            // Source if that Source still holds it and is disposed otherwise. The entry is removed
            // before the base handler runs.
            if (_retreivedImagesCache.TryGetValue(e.Node.Image, out imageFileImageTuple))
            {
                if (imageFileImageTuple.Item1.Source.ContainsImage(imageFileImageTuple.Item2))
                {
                    imageFileImageTuple.Item1.Source.ReleaseImage(imageFileImageTuple.Item2);
                }
                else
                {
                    imageFileImageTuple.Item2.Dispose();
                }

                _retreivedImagesCache.Remove(e.Node.Image);
            }

            base.OnReleasing(e);
        }

        protected override void LowLevelDispose()
        {
            // Applies the same rule as OnReleasing to every clone not yet released; the clones
            // themselves are not disposed here.
            foreach (var i in _retreivedImagesCache)
            {
                if (i.Value.Item1.Source.ContainsImage(i.Value.Item2))
                {
                    i.Value.Item1.Source.ReleaseImage(i.Value.Item2);
                }
                else
                {
                    i.Value.Item2.Dispose();
                }
            }

            _retreivedImagesCache.Clear();
        }
        
        protected override bool LowLevelFlushOnReset()
        {
            return true;
        }

        protected override int LowLevelTotalImages()
        {
            return _imageFiles.Count;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            var image = GetImage(index);
            if (image == null)
            {
                return null;
            }

            return new ImageSourceNode(image, new PagesCollectionSourceImageReloader(this, index));
        }

        private class PagesCollectionSourceImageReloader : IImageReloader
        {
            private readonly int _index;
            private readonly PagesCollectionSource _source;

            public PagesCollectionSourceImageReloader(PagesCollectionSource source, int index)
            {
                _source = source;
                _index = index;
            }

            public AtalaImage Reload()
            {
                return _source.GetImage(_index);
            }

            public void Dispose()
            {
            }
        }
    }
}
