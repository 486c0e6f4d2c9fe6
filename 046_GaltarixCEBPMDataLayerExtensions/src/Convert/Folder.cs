using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Folder structure element.
  /// </summary>
  [FileScope(FileScope.XFolder)]
  internal class Folder : ExtendedDataProvider
  {
    /// <summary>
    /// Element name.
    /// </summary>
    public const string ElementName = "folder";

    /// <summary>
    /// Validation rules element name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private const string ValidationRulesElementName = "valrules";

    /// <summary>
    /// x_value element name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
    private const string XValueElementName = "xvalue";

    /// <summary>
    /// Folder object.
    /// </summary>
    private readonly IFolder _folder;

    /// <summary>
    /// Path of the parent folder.
    /// </summary>
    private readonly string _basePath;

    /// <summary>
    /// Converter callback.
    /// </summary>
    private readonly IConverterCallback _callback;

    /// <summary>
    /// Convert options.
    /// </summary>
    private readonly ConvertOptions _options;

    /// <summary>
    /// Invocation info.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
      {
        new InvocationInfo("valid", "_folder.Valid"),
        new InvocationInfo("verify", "_folder.Verified"),
        new InvocationInfo("vldall", "_folder.ValidateAllPerformed"),
        new InvocationInfo("dspname", "_folder.DisplayName", string.Empty, InvocationFlags.CheckDefault),
        new InvocationInfo("ltag", "_folder.Tag"),
        new InvocationInfo("errdescr", "_folder.ErrorDescription", string.Empty, InvocationFlags.CheckDefault),
        new InvocationInfo("nextVI", "0", InvocationFlags.Const),
        new InvocationInfo("DRforce", "_folder.ReviewForceValid", false, InvocationFlags.CheckDefault),
        new InvocationInfo("guid", "_folder.Id"),

        // For auto batch.
        new InvocationInfo("Creator", "TA", InvocationFlags.Const)
      };

    /// <summary>
    /// Logger.
    /// </summary>
    private static readonly Logger Logger = Logger.GetDataLayerExtensionsLogger();

    /// <summary>
    /// Gets or sets the folder name table.
    /// </summary>
    [NameTable("folder")]
    private static object FolderString { get; set; }

    /// <summary>
    /// Gets or sets the folder field name table.
    /// </summary>
    [NameTable("field")]
    private static object FolderFieldString { get; set; }

    /// <summary>
    /// Gets or sets the document info name table.
    /// </summary>
    [NameTable("docinfo")]
    private static object DocInfoString { get; set; }

    /// <summary>
    /// Gets or sets the validation rules names table.
    /// </summary>
    [NameTable("valrules")]
    private static object ValidationRulesString { get; set; }

    /// <summary>
    /// Gets or sets the x-values names table.
    /// </summary>
    [NameTable("xvalue")]
    private static object XValuesString { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Folder"/> class.
    /// </summary>
    /// <param name="folder">Folder object.</param>
    /// <param name="basePath">Path of the parent folder.</param>
    /// <param name="callback">Converter callback.</param>
    /// <param name="options">Convert options.</param>
    public Folder(IFolder folder, string basePath, IConverterCallback callback, ConvertOptions options)
      : base(folder)
    {
      // The base constructor receives the folder before this null check runs, so the check only
      // guards this class's own use of it.
      if (folder == null)
      {
        throw new ArgumentNullException(ElementName);
      }

      // The base path must already exist because each document is saved to and loaded from files
      // under it.
      if (!Directory.Exists(basePath))
      {
        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.Folder_Folder_Path__0__does_not_exist_, basePath), "basePath");
      }

      this._folder = folder;
      this._basePath = basePath;
      this._callback = callback;
      this._options = options;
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
    /// Serializes folder element.
    /// </summary>
    /// <param name="xmlWriter">XML writer.</param>
    public override void ToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        throw new ArgumentNullException("xmlWriter");
      }

      // Values are loaded from the folder before any attribute is written, so the base serializer
      // sees current data.
      this.Load();

      xmlWriter.WriteStartElement(Name);

      base.ToXml(xmlWriter);

      // Subfolders are written first and share this folder's base path, callback and options, so
      // the whole tree lands in one directory.
      if (!this._options.HasFlag(ConvertOptions.ExcludeSubfolders))
      {
        foreach (IFolder subFolder in this._folder.Subfolders)
        {
          new Folder(subFolder, this._basePath, this._callback, this._options).ToXml(xmlWriter);
        }
      }

      foreach (IField field in this._folder.Fields)
      {
        new FolderField(field).ToXml(xmlWriter);
      }

      foreach (IDocument document in this._folder.Documents)
      {
        // In learning mode a document with missing page binaries is left out entirely, with
        // neither its file nor its docinfo entry written.
        if (this._options.HasFlag(ConvertOptions.Learning) && document.HasMissingPageBinaries())
        {
          Logger.LogWarning("Skip document " + document.Id + " due to missing binary data.");
          continue;
        }

        // The document file is saved before its docinfo is written, because the docinfo records
        // the file name that saving produces.
        XDocument xDocument = new XDocument(document, this._callback, options: this._options);
        xDocument.Save(this._basePath);

        new DocInfo(document, xDocument.FileName, this._options).ToXml(xmlWriter);
      }

      // X-values are written as the last children, after all documents.
      Element.XValuesToXmlWithoutParent(this._folder, this, xmlWriter);

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Deserializes folder element.
    /// </summary>
    /// <param name="xmlReader">XML reader.</param>
    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException("xmlReader");
      }

      // Subfolder elements are matched to existing subfolders by position, so the XML must list
      // them in the same order and no more of them than the folder has.
      int folderInd = 0;

      base.ParseXml(xmlReader);

      // Reading a subtree keeps the loop from consuming anything past this folder's end tag.
      XmlReader reader = xmlReader.ReadSubtree();
      reader.MoveToContent();
      // This moves past the folder's own start element so the loop sees only its children.
      reader.Read();
      while (!reader.EOF)
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          // Names are compared by reference against atomized name table entries, which only works
          // if the reader shares the name table these properties were filled from.
          if ((object)reader.Name == FolderString)
          {
            new Folder(this._folder.Subfolders[folderInd], this._basePath, this._callback, this._options).ParseXml(reader);
            folderInd++;
          }
          else if ((object)reader.Name == FolderFieldString)
          {
            // The field is looked up by its name attribute and not by position, so field order in
            // the XML does not matter.
            new FolderField(this._folder.Fields[reader.GetAttribute("name")]).ParseXml(reader);
          }
          else if ((object)reader.Name == DocInfoString)
          {
            // Skip already moves to the next node, so continue avoids an extra Read that would
            // jump over a sibling.
            reader.Skip();
            continue;
          }
          else if ((object)reader.Name == ValidationRulesString)
          {
            // Skip validation rules. Conversion to repository is not supported.
            reader.Skip();
            continue;
          }
          else if ((object)reader.Name == XValuesString)
          {
            // Skip x-values. Conversion to repository is not supported.
            reader.Skip();
            continue;
          }
        }

        // Only non-element nodes and elements handled by a nested parser reach this Read.
        reader.Read();
      }

      // Because of the error case creation.
      Save();

      // Documents are loaded from their files only after the folder is saved, and every document
      // in the folder is loaded, even those with no docinfo in the XML.
      foreach (IDocument document in this._folder.Documents)
      {
        new XDocument(document, this._callback, options: this._options).Load(this._basePath);
      }
    }
  }
}
