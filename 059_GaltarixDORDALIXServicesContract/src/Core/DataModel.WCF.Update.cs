/*
 * Client update shapes: a list of update file names with an error code and message, and a patch
 * pairing a FileStream with a DORDALIXUpdateFileInfo whose own FileName holds the name string.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Update
{
    public class DORDALIXPatchFile
    {
        public global::System.IO.FileStream Stream { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Update.DORDALIXUpdateFileInfo FileName { get; set; }
    }

    public class FileListResponse
    {
        public global::System.Collections.Generic.List<string> FileList { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class DORDALIXUpdateFileInfo
    {
        public string FileName { get; set; }
    }
}
