using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Field structure element.
  /// </summary>
  [FileScope(FileScope.XFolder)]
  internal class FolderField : Element
  {
    /// <summary>
    /// Element name.
    /// </summary>
    public const string ElementName = "field";

    /// <summary>
    /// Text element name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private const string TextElementName = "text";

    /// <summary>
    /// Original text element name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private const string OriginalTextElementName = "orgtext";

    /// <summary>
    /// Validated text element name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private const string ValidatedTextElementName = "valtext";

    /// <summary>
    /// Field object.
    /// </summary>
    private readonly IField _field;

    /// <summary>
    /// Invocation info.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
      {
        new InvocationInfo("left", "_field.Left"),
        new InvocationInfo("top", "_field.Top"),
        new InvocationInfo("width", "_field.Width"),
        new InvocationInfo("height", "_field.Height"),
        new InvocationInfo("pagenr", "_field.PageIndex"),
        new InvocationInfo("valid", "_field.Valid"),
        new InvocationInfo("derived", "_field.Inherited", InvocationFlags.XmlOnly),
        new InvocationInfo("orgvald", null, false, InvocationFlags.XmlOnly),
        new InvocationInfo("modif", null, false, InvocationFlags.XmlOnly),
        new InvocationInfo("extrcon", "_field.ExtractionConfident"),
        new InvocationInfo("FORCECP", "0", InvocationFlags.Const),
        new InvocationInfo("name", "_field.Name"),
        new InvocationInfo("verify", "_field.Verified"),
        new InvocationInfo("orgvrfy", "0", InvocationFlags.Const),
        new InvocationInfo("docind", null, 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("conf", "_field.Confidence", 0.0, InvocationFlags.CheckDefault),
        new InvocationInfo("ltag", "_field.Tag", 0, InvocationFlags.CheckDefault),
        new InvocationInfo("stag", "_field.StringTag", string.Empty, InvocationFlags.CheckDefault),
        new InvocationInfo("edesc", "_field.ErrorDescription", string.Empty, InvocationFlags.CheckDefault),
        new InvocationInfo("DblVal", "_field.DoubleValue", null, InvocationFlags.CheckDefault),
        new InvocationInfo("DatVal2", "_field.DateValue", 0.0, InvocationFlags.CheckDefault),
        new InvocationInfo("FORCED", "_field.ForcedValid", false, InvocationFlags.CheckDefault)
      };

    /// <summary>
    /// Gets or sets the text name table.
    /// </summary>
    [NameTable("text")]
    private static object TextString { get; set; }

    /// <summary>
    /// Gets or sets the original text name table.
    /// </summary>
    [NameTable("orgtext")]
    private static object OriginalTextString { get; set; }

    /// <summary>
    /// Gets or sets the validated text name table.
    /// </summary>
    [NameTable("valtext")]
    private static object ValidatedTextString { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderField"/> class.
    /// </summary>
    /// <param name="field">Field object.</param>
    public FolderField(IField field)
    {
      this._field = field;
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
    /// Serializes field element.
    /// </summary>
    /// <param name="xmlWriter">XML writer.</param>
    public override void ToXml(XmlWriter xmlWriter)
    {
      // Unlike the other parsers, this method has no null check, so a null writer fails at the
      // first call.
      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      // The text is always written as a child element, even when empty, after the attributes
      // written by the base.
      xmlWriter.WriteElementString(TextElementName, ConvertToXml(this._field.Text));

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Deserializes field element.
    /// </summary>
    /// <param name="xmlReader">XML reader.</param>
    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      // Attributes are applied before child elements, so the text element read later is set after
      // them.
      base.ParseXml(xmlReader);

      XmlReader reader = xmlReader.ReadSubtree();
      reader.MoveToContent();
      reader.Read();
      // The loop works on a subtree reader, so it ends at this field's end tag and does not run
      // into sibling fields.
      while (!reader.EOF)
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          if ((object)reader.Name == TextString)
          {
            // ReadElementString leaves the reader on the next node, so continue avoids a second
            // Read.
            this._field.Text = reader.ReadElementString();
            continue;
          }
          else if ((object)reader.Name == OriginalTextString)
          {
            // Skip original text. Conversion to repository is not supported.
            reader.Skip();
            // Skip already advances, so continue avoids a second Read.
            continue;
          }
          else if ((object)reader.Name == ValidatedTextString)
          {
            // Skip validated text. Conversion to repository is not supported.
            reader.Skip();
            continue;
          }
        }

        reader.Read();
      }
    }
  }
}
