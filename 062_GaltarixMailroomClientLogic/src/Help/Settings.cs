using System.IO;
using System.Xml.Linq;

namespace Galtarix.Transformation.Help
{
    /// <summary>
    /// The per-version config.xml of the product. The help settings are read and written; every
    /// other element stays as it was loaded.
    /// </summary>
    public class Settings
    {
        private XDocument _document = new XDocument(new XElement("Settings"));

        public HelpSettings HelpSettings { get; } = new HelpSettings();

        public void Load(string path)
        {
            _document = XDocument.Load(path);
            HelpSettings.Path = (string)_document.Root.Element("HelpSettings")?.Element("Path");
        }

        public void Save(string path)
        {
            var helpSettings = _document.Root.Element("HelpSettings");
            if (helpSettings == null)
            {
                helpSettings = new XElement("HelpSettings");
                _document.Root.Add(helpSettings);
            }

            helpSettings.SetElementValue("Path", HelpSettings.Path);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            _document.Save(path);
        }
    }

    public class HelpSettings
    {
        public string Path { get; set; }
    }
}
