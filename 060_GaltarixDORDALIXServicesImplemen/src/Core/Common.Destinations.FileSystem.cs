namespace Galtarix.Common.Destinations.FileSystem
{
    public class FileSystemDestination
    {
    }
}
