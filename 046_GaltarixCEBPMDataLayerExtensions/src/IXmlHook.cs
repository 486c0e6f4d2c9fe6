/*
 * Lets a handler claim XML elements by name and then parse them.
 */
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    internal interface IXmlHook
    {
        bool CanParse(string elementName);

        void Parse(XmlReader xmlReader);
    }
}
