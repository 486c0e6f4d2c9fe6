using System.IO;

namespace BugFix627021
{
    /// <summary>
    /// The program's resources: the Newtonsoft.Json.dll that replaces the faulty one in the
    /// installed server, embedded in the program.
    /// </summary>
    internal static class Resource
    {
        internal static byte[] Newtonsoft_Json
        {
            get
            {
                using (var stream = typeof(Resource).Assembly.GetManifestResourceStream("BugFix627021.Newtonsoft.Json.dll"))
                using (var bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
