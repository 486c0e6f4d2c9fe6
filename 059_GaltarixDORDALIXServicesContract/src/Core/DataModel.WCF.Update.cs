namespace Galtarix.DORDALIX.DataModel.WCF.Update
{
    public class DORDALIXPatchFile
    {
    }

    public class FileListResponse
    {
    }

    public class DORDALIXUpdateFileInfo
    {
    }
}
