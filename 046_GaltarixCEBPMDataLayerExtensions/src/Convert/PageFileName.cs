using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Page file name element.
  /// </summary>
  [FileScope(FileScope.XFolder)]
  internal class PageFileName : Element
  {
    /// <summary>
    /// Element name.
    /// </summary>
    public new const string ElementName = "pfname";

    /// <summary>
    /// Binary object.
    /// </summary>
    private readonly IBinaryData _binary;

    /// <summary>
    /// Document object.
    /// </summary>
    private readonly IDocument _document;

    /// <summary>
    /// Index.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Performance",
      "CA1823:AvoidUnusedPrivateFields",
      Justification = "Used via reflection.")]
    private readonly int _index;

    /// <summary>
    /// Invocation info.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
      {
        new InvocationInfo("pfIndex", "_index", 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("pfguid", "_binary.Id")
      };

    /// <summary>
    /// Initializes a new instance of the <see cref="PageFileName"/> class.
    /// </summary>
    /// <param name="binary">Binary object.</param>
    /// <param name="document">Document object.</param>
    /// <param name="index">Index.</param>
    public PageFileName(IBinaryData binary, IDocument document, int index)
    {
      this._binary = binary;
      this._document = document;
      this._index = index;
    }

    /// <summary>
    /// Gets the element name.
    /// </summary>
    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    /// <summary>
    /// Gets the invocation info.
    /// </summary>
    protected internal override InvocationInfo[] InvocationInfo
    {
      get
      {
        return _invocationInfo;
      }
    }

    /// <summary>
    /// Serializes page file name element.
    /// </summary>
    /// <param name="xmlWriter">XML writer.</param>
    public override void ToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      // The file name is worked out from the binary, document Id and index at the time of writing,
      // so it always reflects the current data.
      xmlWriter.WriteString(new Binary(this._binary, this._document.Id, this._index).FileName);

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Deserializes page file name element.
    /// </summary>
    /// <param name="xmlReader">XML reader.</param>
    /// <remarks>
    /// Because name of the binary is recalculated at the time of saving repository to the file.
    /// </remarks>
    public override void ParseXml(XmlReader xmlReader)
    {
    }
  }
}
