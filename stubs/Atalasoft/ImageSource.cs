// Stand-in for the image sources of Atalasoft DotImage (see AtalaImage.cs): images acquired one
// after another or by index, kept while in use and released to the source.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Atalasoft.Imaging
{
    /// <summary>Reloads the image of a node that was unloaded.</summary>
    public interface IImageReloader : IDisposable
    {
        AtalaImage Reload();
    }

    /// <summary>An image acquired from a source and how to load it again.</summary>
    public class ImageSourceNode
    {
        public ImageSourceNode(AtalaImage image, IImageReloader reloader)
        {
            Image = image;
            Reloader = reloader;
        }

        public AtalaImage Image { get; internal set; }

        internal IImageReloader Reloader { get; private set; }

        internal int Index { get; set; }

        internal int References { get; set; }
    }

    public class ReleasingImageSourceNodeEventArgs : EventArgs
    {
        public ReleasingImageSourceNodeEventArgs(ImageSourceNode node)
        {
            Node = node;
        }

        public ImageSourceNode Node { get; private set; }
    }

    public class ImageCollection : Collection<AtalaImage>
    {
        public ImageCollection(AtalaImage[] images)
            : base(images.ToList())
        {
        }
    }

    /// <summary>
    /// A source of images. An acquired image stays with the source until it is released; then it
    /// is unloaded at once with <see cref="ImmediateUnload"/>, else when the images kept exceed
    /// <see cref="MemoryLimit"/>.
    /// </summary>
    public abstract class ImageSource : IDisposable
    {
        private readonly List<ImageSourceNode> _nodes = new List<ImageSourceNode>();
        private bool _disposed;

        public bool ImmediateUnload { get; set; }

        public long MemoryLimit { get; set; }

        public bool TotalImagesKnown
        {
            get { return LowLevelTotalImagesKnown(); }
        }

        public int TotalImages
        {
            get { return LowLevelTotalImages(); }
        }

        /// <summary>The next image, or null when there are no more.</summary>
        public AtalaImage AcquireNext()
        {
            if (!LowLevelHasMoreImages())
                return null;
            ImageSourceNode node = LowLevelAcquireNextImage();
            if (node == null || node.Image == null)
                return null;
            node.Index = -1;
            return Keep(node);
        }

        public bool ContainsImage(AtalaImage image)
        {
            return _nodes.Any(n => ReferenceEquals(n.Image, image));
        }

        public void Release(AtalaImage image)
        {
            ImageSourceNode node = _nodes.FirstOrDefault(n => ReferenceEquals(n.Image, image));
            if (node == null || --node.References > 0)
                return;
            if (ImmediateUnload)
                Unload(node);
            else
                Trim();
        }

        public void Reset()
        {
            LowLevelReset();
            if (LowLevelFlushOnReset())
                Flush();
        }

        internal ImageSourceNode Find(int index)
        {
            return _nodes.FirstOrDefault(n => n.Index == index);
        }

        internal AtalaImage Keep(ImageSourceNode node)
        {
            if (!_nodes.Contains(node))
                _nodes.Add(node);
            node.References++;
            return node.Image;
        }

        protected virtual void OnReleasing(ReleasingImageSourceNodeEventArgs e)
        {
        }

        protected abstract ImageSourceNode LowLevelAcquireNextImage();

        protected abstract bool LowLevelHasMoreImages();

        protected abstract void LowLevelReset();

        protected abstract void LowLevelSkipNextImage();

        protected abstract void LowLevelDispose();

        protected abstract bool LowLevelFlushOnReset();

        protected abstract int LowLevelTotalImages();

        protected virtual bool LowLevelTotalImagesKnown()
        {
            return true;
        }

        private void Unload(ImageSourceNode node)
        {
            OnReleasing(new ReleasingImageSourceNodeEventArgs(node));
            _nodes.Remove(node);
            node.Image.Dispose();
            if (node.Reloader != null)
                node.Reloader.Dispose();
        }

        /// <summary>Unloads released images, oldest first, while the kept images exceed the memory limit.</summary>
        private void Trim()
        {
            long size = _nodes.Sum(n => (long)n.Image.RowStride * n.Image.Height);
            foreach (ImageSourceNode node in _nodes.Where(n => n.References <= 0).ToList())
            {
                if (size <= MemoryLimit)
                    break;
                size -= (long)node.Image.RowStride * node.Image.Height;
                Unload(node);
            }
        }

        /// <summary>Unloads the released images and lets go of the ones still in use, which their users keep.</summary>
        private void Flush()
        {
            foreach (ImageSourceNode node in _nodes.ToList())
            {
                if (node.References <= 0)
                    Unload(node);
                else
                    _nodes.Remove(node);
            }
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            Flush();
            LowLevelDispose();
        }
    }

    /// <summary>An image source whose images can be had by index.</summary>
    public abstract class RandomAccessImageSource : ImageSource
    {
        public int Count
        {
            get { return TotalImages; }
        }

        /// <summary>The image with the index; release it to the source when done.</summary>
        public AtalaImage this[int index]
        {
            get
            {
                ImageSourceNode node = Find(index);
                if (node == null)
                {
                    node = LowLevelAcquire(index);
                    if (node == null)
                        return null;
                    node.Index = index;
                }

                return Keep(node);
            }
        }

        protected abstract ImageSourceNode LowLevelAcquire(int index);
    }
}
