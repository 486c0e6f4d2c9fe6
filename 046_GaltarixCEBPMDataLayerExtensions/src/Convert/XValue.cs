/*
 * Round-trips one text extension as an "xvalue" element whose key, value and mustsync members the
 * base class fills from the invocation table. ToXml reads the current value stored under "XValue."
 * plus the key and always sets mustsync. ParseXml writes the value back only when the parsed
 * mustsync is true.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Globalization;
    using System.Xml;

    using Galtarix.CEBPM.DataLayer.Api;

    [FileScope(FileScope.XFolder | FileScope.XDocument)]
    internal class XValue : Element
    {
        public const string ElementName = "xvalue";

        internal const string ExtensionNamePrefix = "XValue.";

        private readonly IExtendedData _extendedData;

        private readonly string _key;

        private string _value;

        private bool _mustSync;

        private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
        {
            new InvocationInfo("key", "_key"),
            new InvocationInfo("value", "_value"),
            new InvocationInfo("mustsync", "_mustSync")
        };

        public XValue(IExtendedData extendedData)
        {
            this._extendedData = extendedData;
        }

        public XValue(IExtendedData extendedData, string key) : this(extendedData)
        {
            // RemovePrefix removes every occurrence of the prefix, not only a leading one:
            // "XValue.a.XValue.b" becomes "a.b". The one-argument constructor leaves the key null
            // until ParseXml fills it, and ToXml needs the key set, since Replace is called on it.
            this._key = RemovePrefix(key);
        }

        public override string Name
        {
            get { return ElementName; }
        }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(this.Name);

            this._value = this._extendedData.GetTextExtension(InsertPrefix(this._key));
            this._mustSync = true;

            base.ToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException(nameof(xmlReader));
            }

            base.ParseXml(xmlReader);

            if (this._mustSync)
            {
                this._extendedData.SetTextExtension(InsertPrefix(this._key), this._value);
            }
        }

        private static string RemovePrefix(string key)
        {
            return key.Replace(ExtensionNamePrefix, string.Empty);
        }

        private static string InsertPrefix(string key)
        {
            // Strips the prefix first so that a key which already has it is not prefixed twice:
            // "x" and "XValue.x" both give "XValue.x".
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", ExtensionNamePrefix, RemovePrefix(key));
        }
    }
}
