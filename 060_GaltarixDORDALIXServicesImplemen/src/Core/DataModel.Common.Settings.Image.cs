namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{
    public class ColorMode
    {
    }

    public class FileType
    {
    }

    public class ImageDpi
    {
    }

    public class ImageNormalizer
    {
    }

    public class ScanSettings
    {
    }

    public class SideMode
    {
    }
}
