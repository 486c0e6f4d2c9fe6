/*
 * Keeps an ordered collection of image types for COM callers. The types live in the Types list of
 * a single ImageTypesEnumAdapter, which also serves as the enumerator handed out by GetEnumerator.
 * Items are read or removed by position or by Name: an index whose string form parses as an
 * integer is taken as a position, and any other index is matched exactly against Name. Because
 * every enumeration shares that one enumerator, starting a new enumeration resets any enumeration
 * still in progress.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;


namespace DalsaTix.Export.ImageAdapter
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    [Guid("00030005-BEF2-11CF-9EB0-00AA0017B76B")]
    public class ImageTypesAdapter : IImageTypesAdapter, IEnumerable
    {
        private ImageTypesEnumAdapter imageTypes;
        public ImageTypesAdapter() 
        {
            imageTypes = new ImageTypesEnumAdapter();
        }

        public int Count
        {
            get { return imageTypes.Types.Count; }
        }

        public void Add(Object pObj)
        {
            // Objects that are not IImageTypeAdapter are stored as null entries, which the Name
            // lookups below skip.
            imageTypes.Types.Add(pObj as IImageTypeAdapter);
        }

        /// <summary>
        /// An index of "2" or 2 is read as position 2, never as a name, so a type named "2" cannot
        /// be found by name. A position outside the list throws from the list indexer, while an
        /// unmatched name returns null.
        /// </summary>
        public object get_Item(ref object index)
        {
            int output = 0;
            string i = index.ToString();
            if (int.TryParse(i, out output))
            {
                return imageTypes.Types[output];
            }
            else
            {
                IImageTypeAdapter itype = null;
                foreach (IImageTypeAdapter image in imageTypes.Types)
                {
                    if (image != null && i.Equals(image.Name))
                    {
                        itype = image;
                        break;
                    }
                }
                return itype;
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Returns the single shared enumerator, reset so each enumeration starts from the beginning.
            ((IEnumerator)imageTypes).Reset();
            return imageTypes;
        }

        /// <summary>
        /// Removal by name drops only the first matching entry, and an unmatched name leaves the
        /// list unchanged. An out-of-range position throws from RemoveAt.
        /// </summary>
        public void Remove(ref object index)
        {
            int output = 0;
            string i = index.ToString();
            if (int.TryParse(i, out output))
            {
                imageTypes.Types.RemoveAt(output);
            }
            else
            {
                IImageTypeAdapter itype = null;
                foreach (IImageTypeAdapter image in imageTypes.Types)
                {
                    if (image != null && i.Equals(image.Name))
                    {
                        itype = image;
                        break;
                    }
                }
                if (itype != null)
                {
                    imageTypes.Types.Remove(itype);
                }
            }
        }

        /// <summary>
        /// Empties the shared list, so any enumeration already in progress sees no further items.
        /// </summary>
        public void RemoveAll()
        {
            imageTypes.Types.Clear();
        }
    }
}
