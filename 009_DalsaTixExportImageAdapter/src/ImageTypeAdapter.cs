/*
 * Holds one image type's name, description, numeric type and multiple-page flag as a COM-visible,
 * serializable object. Only MultiplePage can be set after construction; the other properties are
 * fixed by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ImageAdapter
{
    /// <summary>
    /// This class to allows us to serialize the image types.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    [Guid("00030007-BEF2-11CF-9EB0-00AA0017B76B")]
    public class ImageTypeAdapter : IImageTypeAdapter
    {
        /// <summary>
        /// Leaves Name and Description null and Type zero.
        /// </summary>
        public ImageTypeAdapter()
        {
            
        }

        /// <summary>
        /// An empty or null name falls back to the description, so ("", "TIFF", 3) gives Name
        /// "TIFF" as well as Description "TIFF".
        /// </summary>
        public ImageTypeAdapter(string name, string desc, int type)
        {
            if (String.IsNullOrEmpty(name))
            {
                Name = desc;
            }
            else
            {
                Name = name;
            }
            Description = desc;
            Type = type;
        }

        #region IImageType Members

        public string Name { get; private set; }

        public string Description { get; private set; }

        public int MultiplePage { get; set; }

        public int Type { get; private set; }

        #endregion
    }
}
