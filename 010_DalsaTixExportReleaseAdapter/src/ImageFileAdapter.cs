/*
 * Serializable data holder for one image file entry; COM clients reach it only through
 * IImageFileAdapter.
 */
using DalsaTix.Export.ReleaseAdapter;

using System;
using System.Runtime.InteropServices;
namespace DalsaTix.Export.ReleaseAdapter
{
    // ImageFileAdapter

    [Serializable]
    [Guid("0005000A-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageFileAdapter : IImageFileAdapter
    {
        #region public properties

        /// <summary>
        /// The setters exist only on the class, so COM callers can read these values but only .NET
        /// code can set them.
        /// </summary>
        public string FileName { get; set; }
        public string NonImageFileExtension { get; set; }
        public string RawOriginalFileName { get; set; }
        
        #endregion
    }
}
