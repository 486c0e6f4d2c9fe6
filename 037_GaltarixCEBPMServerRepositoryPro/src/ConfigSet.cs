using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Wraps the parsed XML of a configuration set.
    /// </summary>
    public class ConfigSet
    {
        /// <summary>
        /// Gets or sets the document tree.
        /// </summary>
        /// <value>The document tree contains the xml content of the
        /// configuration set.</value>
        public XDocument DocumentTree { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigSet"/> class.
        /// </summary>
        public ConfigSet()
        {
            DocumentTree = new XDocument();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigSet"/> class.
        /// </summary>
        public ConfigSet(string xml)
        {
            // XDocument.Parse throws on malformed or null input.
            DocumentTree = XDocument.Parse(xml);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The declaration is written by hand because XDocument.ToString leaves it out.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + this.DocumentTree.ToString().Replace("\r\n", "\n") /* Write Unix-style line breaks only */;
        }
    }
}
