using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;
using Galtarix.CEBPM.DataLayer.Extensions.Imaging;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Page element.
  /// </summary>
  /// <remarks>
  /// This class is also used in a customer project, do not change the constructor signature!
  /// </remarks>
  [FileScope(FileScope.XDocument)]
  internal class Page : ExtendedDataProvider, IRestore
  {
    /// <summary>
    /// Element name.
    /// </summary>
    public new const string ElementName = "page";

    /// <summary>
    /// Height attribute.
    /// </summary>
    private const string Height = "height";

    /// <summary>
    /// Width attribute.
    /// </summary>
    private const string Width = "width";

    /// <summary>
    /// Page object.
    /// </summary>
    private readonly IPage _page;

    /// <summary>
    /// Index of the page in a document.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Performance",
      "CA1823:AvoidUnusedPrivateFields",
      Justification = "Used via reflection.")]
    private readonly int _index;

    /// <summary>
    /// Index of the source file where the page is extracted from.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Performance",
      "CA1823:AvoidUnusedPrivateFields",
      Justification = "Used via reflection.")]
    private readonly int _sourceFileIndex;

    /// <summary>
    /// Converter callback.
    /// </summary>
    private readonly IConverterCallback _callback;

    /// <summary>
    /// Page size.
    /// </summary>
    private Size _size;

    /// <summary>
    /// Payed license.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Performance",
      "CA1823:AvoidUnusedPrivateFields",
      Justification = "Used via reflection.")]
    private string _licensePayed;

    /// <summary>
    /// Page rotation.
    /// </summary>
    private RotationType _rotation = (RotationType)(-1);

    /// <summary>
    /// Invocation info.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
      {
        new InvocationInfo("rotation", "_page.Rotation", ConvertRotation),
        new InvocationInfo("xres", "_page.HorizontalResolution"),
        new InvocationInfo("yres", "_page.VerticalResolution"),
        new InvocationInfo("sfindex", "_sourceFileIndex"),
        new InvocationInfo("height", "_page.Size.Height", ConvertSize),
        new InvocationInfo("width", "_page.Size.Width", ConvertSize),
        new InvocationInfo("ind-sf", "_index"),
        new InvocationInfo("splitpage", "_page.SplitPage", ConvertSplitPage),
        new InvocationInfo("orgSplt", null, false, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("DsplFlN", null, string.Empty, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("DsplPI", null, -1, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("DBRefPath", null, string.Empty, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("SuppOCR", "_page.SuppressOcr", false, InvocationFlags.CheckDefault),
        new InvocationInfo("PgClsRes", null, string.Empty, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("PgClsConf", null, 0.0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
        new InvocationInfo("guid", "_page.Id", InvocationFlags.XmlOnly),
        new InvocationInfo("licnpayed", "_licensePayed", ConvertLicensePayed)
      };

    /// <summary>
    /// Gets or sets the classification results name table.
    /// </summary>
    [NameTable("ClsResults")]
    private static object ClassificationResultsString { get; set; }

    /// <summary>
    /// Gets or sets the TDS results name table.
    /// </summary>
    [NameTable("TDSResults")]
    private static object TdsResultsString { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Page"/> class.
    /// </summary>
    /// <param name="page">Page object.</param>
    /// <param name="index">Page index.</param>
    /// <param name="sourceFileIndex">Source file index.</param>
    /// <param name="callback">Converter callback.</param>
    /// <remarks>
    /// This class is also used in a customer project, do not change the constructor signature!
    /// </remarks>
    public Page(IPage page, int index, int sourceFileIndex, IConverterCallback callback)
      : base(page)
    {
      if (page == null)
      {
        throw new ArgumentNullException(ElementName);
      }

      this._page = page;
      this._index = index;
      this._sourceFileIndex = sourceFileIndex;
      this._callback = callback;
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
    /// Gets element's unique identifier.
    /// </summary>
    string IRestore.Id
    {
      get
      {
        return Name;
      }
    }

    /// <summary>
    /// Gets the extended data provider instance.
    /// </summary>
    public IExtendedDataProvider ExtendedDataProvider
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// Gets the source file index.
    /// </summary>
    /// <value>The source file index.</value>
    internal int SourceFileIndex
    {
      get
      {
        return this._sourceFileIndex;
      }
    }

    /// <summary>
    /// Gets the page index.
    /// </summary>
    internal int Index
    {
      get
      {
        return this._index;
      }
    }

    /// <summary>
    /// Gets the page ID.
    /// </summary>
    internal string Id
    {
      get
      {
        return this._page.Id;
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
    /// Serializes page element.
    /// </summary>
    /// <param name="xmlWriter">XML writer.</param>
    public override void ToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      new TdsResults(new PageTdsResultsWrapper(this._page, this)).ToXml(xmlWriter);

      // DO NOT SERIALIZE: ClsResults object is deprecated.

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Deserializes page element.
    /// </summary>
    /// <param name="xmlReader">XML reader.</param>
    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      // Text lines are cleared before parsing, so a page ends up with only the lines found in the
      // XML.
      this._page.SetTextLines(new List<ITextLine>());

      base.ParseXml(xmlReader);

      XmlReader reader = xmlReader.ReadSubtree();
      reader.MoveToContent();
      reader.Read();
      while (!reader.EOF)
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          if ((object)reader.Name == ClassificationResultsString)
          {
            new ClsResults(new PageLayoutClassificationResultsWrapper(this._page, this)).ParseXml(reader);
          }
          else if ((object)reader.Name == TdsResultsString)
          {
            new TdsResults(new PageTdsResultsWrapper(this._page, this)).ParseXml(reader);
          }
        }

        reader.Read();
      }
    }

    /// <summary>
    /// Actually applies pending rotation.
    /// </summary>
    internal void DoPendingRotation()
    {
      // A value of -1 means no rotation was cached during parsing, and no-rotation needs no work.
      // In either case the size stays as it is.
      if (this._rotation != (RotationType)(-1) && this._rotation != RotationType.RotateNoRotate)
      {
        this._page.RotatePage(this._rotation);
        // The size cached during parsing is set again after rotating, because RotatePage may
        // change the page size.
        this._page.Size = this._size;
      }
    }

    /// <summary>
    /// Converts split page flag between repository and XML representation.
    /// </summary>
    /// <param name="mode">Current operation mode.</param>
    /// <param name="info">Invocation info.</param>
    /// <param name="element">Current element.</param>
    /// <param name="value">Original value.</param>
    /// <param name="args">Cancel param.</param>
    /// <returns>Converted value.</returns>
    private static object ConvertSplitPage(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      Page page = element as Page;

      bool splitPage = false;
      switch (mode)
      {
        case Mode.RepositoryToXml:
          // A missing or unreadable extension value leaves the flag false.
          bool.TryParse(
            page._page.GetTextExtension("Galtarix.CEBPM.DataLayer.Extensions.Converter.SplitPage"),
            out splitPage);

          break;
        case Mode.XmlToRepository:
          // Cancel stops the generic setter, because the flag is kept as a text extension and not
          // as a property.
          args.Cancel = true;

          splitPage = (bool)value;
          // A false value writes nothing, so an extension already set to true is not cleared.
          if (splitPage)
          {
            page._page.SetTextExtension("Galtarix.CEBPM.DataLayer.Extensions.Converter.SplitPage", bool.TrueString);
          }

          break;
      }

      return splitPage;
    }

    /// <summary>
    /// Converts page height and width between repository and XML representation.
    /// </summary>
    /// <param name="mode">Current operation mode.</param>
    /// <param name="info">Invocation info.</param>
    /// <param name="element">Current element.</param>
    /// <param name="value">Original value.</param>
    /// <param name="args">Cancel param.</param>
    /// <returns>Converted value.</returns>
    private static object ConvertSize(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      if (mode == Mode.XmlToRepository)
      {
        // Width and height arrive as separate attributes, so each call changes one dimension of
        // the current size and keeps the other.
        args.Cancel = true;
        Page page = element as Page;
        Size size = page._page.Size;
        if (info.XmlElementName == Width)
        {
          size.Width = (int)value;

          // The value is also cached in _size so DoPendingRotation can set it again after a
          // rotation.
          page._size.Width = size.Width;
        }
        else if (info.XmlElementName == Height)
        {
          size.Height = (int)value;

          page._size.Height = size.Height;
        }

        page._page.Size = size;
      }

      return value;
    }

    /// <summary>
    /// Converts page rotation between repository and XML representation.
    /// </summary>
    /// <param name="mode">Current operation mode.</param>
    /// <param name="info">Invocation info.</param>
    /// <param name="element">Current element.</param>
    /// <param name="value">Original value.</param>
    /// <param name="args">Cancel param.</param>
    /// <returns>Converted value.</returns>
    private static object ConvertRotation(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      Page page = element as Page;

      if (mode == Mode.RepositoryToXml)
      {
        RotationType rotation = (RotationType)value;
        // A page with a source file is written as 4 when its rotation is -1 and as 0 for any other
        // value.
        if (page._page.SourceFile != null)
        {
          return rotation == (RotationType)(-1) ?
            4 /* Original page rotation. */ :
            0 /* No rotation. */;
        }

        // XML codes: 4 is original, 0 none, 1 270 degrees, 2 90 degrees, 3 180 degrees. A rotation
        // not in this table throws KeyNotFoundException.
        return new Dictionary<RotationType, int>
          {
            { (RotationType)(-1), 4 },  // Original page rotation.
            { RotationType.RotateNoRotate, 0 },
            { RotationType.Rotate90, 2 },
            { RotationType.Rotate180, 3 },
            { RotationType.Rotate270, 1 }
        }[rotation];
      }
      else if (mode == Mode.XmlToRepository)
      {
        int rotation = (int)value;
        // Code 4 leaves the rotation as it is.
        if (rotation == 4)
        {
          // Original page rotation.
          args.Cancel = true;
          return null;
        }
        else if (rotation == 0)
        {
          // No rotation.
          if ((RotationType)GetValue(info.MemberName, element) == (RotationType)(-1))
          {
            return RotationType.RotateNoRotate;
          }

          // DO NOT ROTATE! If rotation is recalculated and does not yield the same result as the
          // original, 0 appears in the XML. In this case we should not do any rotation.
          args.Cancel = true;
          return null;
        }

        // A code outside 1 to 3 falls through as no rotation.
        RotationType newRotation = RotationType.RotateNoRotate;
        if (rotation == 1)
        {
          // Rotate 270 degrees.
          newRotation = RotationType.Rotate270;
        }
        else if (rotation == 2)
        {
          // Rotate 90 degrees.
          newRotation = RotationType.Rotate90;
        }
        else if (rotation == 3)
        {
          // Rotate 180 degrees.
          newRotation = RotationType.Rotate180;
        }

        // When the page has a source file, it is rotated at once and the callback is told, even
        // for zero rotation, which would not otherwise mark the page as changed.
        if (page._page.SourceFile != null)
        {
          // Because the page will be marked as changed only if there is a non-zero absolute value
          // of rotation. So, the callback is called explicitly to notify about the change also in
          // the zero rotation case.
          page._page.RotatePage(newRotation);
          page._callback.RotationChanged(page._page, newRotation);
        }
        else
        {
          // Because the page is outside of RDO, it may not be in the same state as it was when
          // converted to XML. Therefore rotation or size might have changed.
          // Do not call RotatePage() because the page will be marked as changed only if there is a
          // non-zero absolute value of rotation.
          page._page.Rotation = newRotation;

          // Rotation also need to be restored back (IPage::Rotation cannot be used to get current
          // page rotation on temporary page, so cache it here).
          page._rotation = newRotation;
        }

        args.Cancel = true;
        return null;
      }

      return null;
    }

    /// <summary>
    /// Converts license payment between repository and XML representation.
    /// </summary>
    /// <param name="mode">Current operation mode.</param>
    /// <param name="info">Invocation info.</param>
    /// <param name="element">Current element.</param>
    /// <param name="value">Original value.</param>
    /// <param name="args">Cancel param.</param>
    /// <returns>Converted value.</returns>
    private static object ConvertLicensePayed(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      if (mode == Mode.XmlToRepository)
      {
        Page page = element as Page;

        string licenses = value as string;
        if (!string.IsNullOrEmpty(licenses))
        {
          // The format is "kind:index" entries separated by ';'. For example, "1:2;0" pays kind 1
          // at index 2 and then kind 0 at index 1.
          foreach (string license in licenses.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
          {
            string[] kindIndex = license.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            // Splitting "::" with RemoveEmptyEntries gives no parts, so this throws. Parts that
            // are not numbers throw FormatException from ToInt32.
            if (kindIndex.Length < 1)
            {
              throw new InvalidOperationException("Invalid format of the license information.");
            }

            // ID (0 or 1) or invoice (licence sub type).
            int kind = System.Convert.ToInt32(kindIndex[0], CultureInfo.InvariantCulture);

            // Index.
            int index = 1;
            if (kindIndex.Length > 1)
            {
              index = System.Convert.ToInt32(kindIndex[1], CultureInfo.InvariantCulture);
            }

            // The page Id must parse as a Guid, or the Guid constructor throws.
            page._callback.PayLicense(new Guid(page._page.Id), kind, index);
          }
        }
      }

      // Cancel is set in both directions, so _licensePayed is never written from XML, and reading
      // back to XML returns null.
      args.Cancel = true;
      return null;
    }
  }
}
