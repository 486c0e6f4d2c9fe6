// Stand-in for Atalasoft.Licensing (see AtalaImage.cs). It takes no licence: the licence given is
// never applied.
namespace Atalasoft.Licensing
{
    public static class AtalaLicense
    {
        public static void SetAssemblyLicense(string licenseXml)
        {
        }
    }
}
