namespace Galtarix.Common.Destinations.FileSystem
{
    public class FileSystemDestination
    {
        public global::DummyNs.D__FileSystemDestination__ExpandFieldMacros ExpandFieldMacros(params object[] a) { return null; }
    }
}
