/*
 * Serializable holder for one PDF file name, reachable from COM only through IPDFFileAdapter; that
 * interface has no setter, so only .NET code assigns FileName.
 */
using DalsaTix.Export.ReleaseAdapter;

using System;
using System.Runtime.InteropServices;
namespace DalsaTix.Export.ReleaseAdapter
{
    // PDFFileAdapter

    [Serializable]
    [Guid("0005000E-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PDFFileAdapter : IPDFFileAdapter
    {
        #region public properties

        public string FileName { get; set; }
        
        #endregion
    }
}
