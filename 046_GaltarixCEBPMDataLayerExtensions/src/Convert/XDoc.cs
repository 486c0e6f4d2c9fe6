/*
 * Converts a document between its repository form and an xdoc XML element, plus learning side
 * files kept in a base directory. ToXml loads the document, builds page wrappers with GetPages,
 * lets the base class write its part right after the start tag, then writes child elements: cdoc
 * and representations unless FieldsOnly is set, then fields and xvalues. ParseXml walks the
 * children once, passing each known element to its own parser and skipping the rest, then saves
 * the pages and the document. The static invocation table maps attributes to document members, and
 * its converters look up document types through the callback and read or write the oll and dcx
 * files beside the document file.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Xml;
  using Api;
  using Implementation;
  using API = Api;
  using Properties;
  using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;
  using Galtarix.CEBPM.DataLayer.Extensions.Imaging;
  using AppResources = Galtarix.CEBPM.DataLayer.Properties.Resources;

  [FileScope(FileScope.XDocument)]
  internal class XDoc : ExtendedDataProvider, IRestore, IDocumentProvider
  {
    /// <summary>
    /// Root element name, returned by Name and, through Name, by Id, so every instance reports the
    /// same provider id.
    /// </summary>
    public const string ElementName = "xdoc";

    /// <summary>
    /// Extension given to the key=value online learning file, which takes the document file's name
    /// and sits in the base path.
    /// </summary>
    private const string OlExtension = "oll";

    /// <summary>
    /// Extension of the learning data files that ConvertOnlineLearning collects when parsing.
    /// </summary>
    private const string LimLocFileExtension = "dcx";

    /// <summary>
    /// Prefix of the numbered document extensions, such as this name followed by 0, 1 and so on,
    /// that hold learning data in the repository.
    /// </summary>
    private const string LimLocExtensionName = "Galtarix.CEBPM.LIMLoc";

    private const string FeaturesElementName = "features";

    private const string FeatureElementName = "feature";

    private const string RepresentationsElementName = "representations";

    private const string LocatorsElementName = "locators";

    private const string LocatorElementName = "locator";

    private const string ValidationRulesElementName = "valrules";

    private const string UserStatisticsElementName = "UsrStats";

    /// <summary>
    /// Written out through the Const "version" entry of the invocation table.
    /// </summary>
    private const string Version = "1.19";

    private const string OlUser = "NTUser";

    private const string OlStation = "NTStation";

    private const string OlClassification = "Classification";

    private const string OlExtraction = "Extraction";

    private const string OlSpecific = "Specific";

    private const string OlSeparation = "Separation";

    private const string OlComment = "Comment";

    /// <summary>
    /// The oll file stores each flag as 0 or 1, and on reading only OlTrue counts as set.
    /// </summary>
    private const string OlFalse = "0";

    private const string OlTrue = "1";

    /// <summary>
    /// Each entry pairs an attribute name with a document member path given as a string, or with a
    /// constant or null, optionally with a default, flags and a converter taking a Mode. The array
    /// reaches the base class through the InvocationInfo property. The last entry has an empty name
    /// and only drives ConvertOnlineLearning, which handles files instead of an attribute.
    /// </summary>
    private static readonly InvocationInfo[] _invocationInfo = new[]
                                                               {
                                                                 new InvocationInfo(
                                                                   "version",
                                                                   Version,
                                                                   InvocationFlags.Const),
                                                                 new InvocationInfo(
                                                                   "orgclass",
                                                                   (string)null,
                                                                   string.Empty,
                                                                   InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                                                                 new InvocationInfo(
                                                                   "clsB4red",
                                                                   "_document.OriginalTypeBeforeRedirection.Name",
                                                                   string.Empty,
                                                                   InvocationFlags.CheckDefault,
                                                                   ConvertDocumentTypeBeforeRedirection),
                                                                 new InvocationInfo(
                                                                   "extclass",
                                                                   "_document.DocumentType.Name",
                                                                   ConvertDocumentType),
                                                                 new InvocationInfo(
                                                                   "errdesc",
                                                                   "_document.ErrorDescription",
                                                                   ConvertReviewValid),
                                                                 new InvocationInfo(
                                                                   "orgClsclass",
                                                                   "_document.OriginalDocumentType.Name",
                                                                   string.Empty,
                                                                   InvocationFlags.XmlOnly,
                                                                   ConvertOriginalDocumentType),
                                                                 new InvocationInfo(
                                                                   "forceclsol",
                                                                   "_document.ForceClassificationOnlineLearning",
                                                                   false,
                                                                   InvocationFlags.CheckDefault),
                                                                 new InvocationInfo(
                                                                   "cunconf",
                                                                   "_document.ClassificationUnconfident",
                                                                   ConvertClassificationUnconfident),
                                                                 new InvocationInfo("valid", "_document.Valid"),
                                                                 new InvocationInfo("verify", "_document.Verified"),
                                                                 new InvocationInfo(
                                                                   "vldall",
                                                                   "_document.ValidateAllPerformed"),
                                                                 new InvocationInfo(
                                                                   "recls",
                                                                   "_document.IsReclassified",
                                                                   false,
                                                                   InvocationFlags.CheckDefault),
                                                                 new InvocationInfo(
                                                                   "tmextr",
                                                                   (string)null,
                                                                   0,
                                                                   InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                                                                 new InvocationInfo(
                                                                   "tmocr",
                                                                   (string)null,
                                                                   0,
                                                                   InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                                                                 new InvocationInfo("nextVI", "0", InvocationFlags.Const),
                                                                 new InvocationInfo(
                                                                   "DRforce",
                                                                   "_document.ReviewForceValid",
                                                                   false,
                                                                   InvocationFlags.CheckDefault),
                                                                 new InvocationInfo(
                                                                   "DRfDesc",
                                                                   "_document.ReviewForceValidReason",
                                                                   string.Empty,
                                                                   InvocationFlags.CheckDefault),
                                                                 new InvocationInfo(
                                                                   "tmcls",
                                                                   (string)null,
                                                                   0,
                                                                   InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                                                                 new InvocationInfo(
                                                                   "tmclssep",
                                                                   (string)null,
                                                                   0,
                                                                   InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                                                                 new InvocationInfo("guid", "_document.Id"),
                                                                 new InvocationInfo("Creator", "TA", InvocationFlags.Const),
                                                                 new InvocationInfo(
                                                                   string.Empty,
                                                                   "_document.OnlineLearningOptions",
                                                                   ConvertOnlineLearning)
                                                               };

    /// <summary>
    /// Used without null checks to look up document type XML, report features and predefined types,
    /// and build pages, so it must be set when those paths run.
    /// </summary>
    private readonly IConverterCallback _callback;

    /// <summary>
    /// May be null or empty, in which case ConvertOnlineLearning writes and reads no side files. If
    /// set, the constructor requires the directory to exist.
    /// </summary>
    private readonly string _basePath;

    private readonly IXmlHook _xmlHook;

    private readonly ConvertOptions _options;

    /// <summary>
    /// Gives the base name for the oll file and the dcx learning files; only its file name part
    /// without extension is used for the dcx names.
    /// </summary>
    private readonly string _documentFilename;

    private readonly API.IDocument _document;

    /// <summary>
    /// Set only by ToXml; ParseXml builds its own Representation and does not store it here.
    /// </summary>
    private Representation _representation;

    public XDoc(API.IDocument document, string basePath, IConverterCallback callback, IXmlHook xmlHook, ConvertOptions options, string documentFilename)
      : base(document)
    {
      // The directory check runs after base(document), and an empty path is allowed, so a null
      // document still fails with ArgumentNullException below when the path passes this check.
      if (!string.IsNullOrEmpty(basePath) && !Directory.Exists(basePath))
      {
        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.XDoc_XDoc_Path__0__does_not_exist_, basePath), "basePath");
      }

      _document = document ?? throw new ArgumentNullException(nameof(document));
      _basePath = basePath;
      _callback = callback;
      _xmlHook = xmlHook;
      _options = options;
      _documentFilename = documentFilename;
    }

    public override string Name
    {
      get
      {
        return ElementName;
      }
    }

    public Representation Representation
    {
      get
      {
        return _representation;
      }
    }

    /// <summary>
    /// Returns the element name, so the id is "xdoc" for every instance.
    /// </summary>
    public string Id
    {
      get
      {
        return Name;
      }
    }

    public IExtendedDataProvider ExtendedDataProvider
    {
      get
      {
        return this;
      }
    }

    public API.IDocument Document
    {
      get
      {
        return _document;
      }
    }

    protected internal override InvocationInfo[] InvocationInfo
    {
      get
      {
        return _invocationInfo;
      }
    }

    /// <summary>
    /// These properties are compared by reference against reader names, cast to object, in
    /// ParseXml. A match therefore needs the same string instances the reader returns, not just
    /// equal text.
    /// </summary>
    [NameTable("cdoc")]
    private static object CDocumentString { get; set; }

    [NameTable("ClsResults")]
    private static object ClassificationResultsString { get; set; }

    [NameTable("features")]
    private static object FeaturesString { get; set; }

    [NameTable("feature")]
    private static object FeatureString { get; set; }

    [NameTable("representations")]
    private static object RepresentationsString { get; set; }

    [NameTable("representation")]
    private static object RepresentationString { get; set; }

    [NameTable("fields")]
    private static object FieldsString { get; set; }

    [NameTable("locators")]
    private static object LocatorsString { get; set; }

    [NameTable("locator")]
    private static object LocatorString { get; set; }

    [NameTable("valrules")]
    private static object ValidationRulesString { get; set; }

    [NameTable("UsrStats")]
    private static object UserStatisticsString { get; set; }

    [NameTable("xvalues")]
    private static object XValuesString { get; set; }

    public override void ToXml(XmlWriter xmlWriter)
    {
      // Load comes first so the document's data is current before pages and child elements are
      // built from it.
      Load();
      IList<Page> pages = GetPages();

      xmlWriter.WriteStartElement(Name);

      // Runs right after WriteStartElement, while the writer can still take attributes on the xdoc
      // element.
      base.ToXml(xmlWriter);

      // With FieldsOnly the cdoc and representations are left out, but fields and xvalues are
      // always written.
      if (!_options.HasFlag(ConvertOptions.FieldsOnly))
      {
        CDoc cDoc = new CDoc(_document, pages, _basePath, _options);
        cDoc.ToXml(xmlWriter);

        xmlWriter.WriteStartElement(RepresentationsElementName);
        // The representation is kept in _representation so that it can be read through the
        // Representation property after writing.
        _representation = new Representation(_document, this, pages);
        _representation.ToXml(xmlWriter);
        xmlWriter.WriteEndElement();
      }

      Fields fields = new Fields(_document, this, pages);
      fields.ToXml(xmlWriter);

      XValues xValues = new XValues(_document, this);
      xValues.ToXml(xmlWriter);

      xmlWriter.WriteEndElement();
    }

    public override void ParseXml(XmlReader xmlReader)
    {
      if (xmlReader == null)
      {
        throw new ArgumentNullException(nameof(xmlReader));
      }

      // In learning mode only the oll and dcx files are read back into the document; the XML is
      // not read at all and nothing is saved.
      if (_options.HasFlag(ConvertOptions.Learning))
      {
        ConvertOnlineLearning(Mode.XmlToRepository, null, this, null, new CancelArgs());
        return;
      }

      IList<Page> pages = null;

      base.ParseXml(xmlReader);

      // The subtree reader keeps the loop inside the xdoc element. MoveToContent puts it on xdoc
      // itself and Read moves to its first child.
      XmlReader subTree = xmlReader.ReadSubtree();
      subTree.MoveToContent();
      subTree.Read();

      int representationsFound = 0;

      // Branches that end in continue leave the reader already on the next node, either by Skip or
      // by a parser that consumed the element. The others fall through to the Read at the bottom.
      while (!subTree.EOF)
      {
        if (subTree.NodeType == XmlNodeType.Element)
        {
          if ((object)subTree.Name == CDocumentString)
          {
            // A hook that accepts cdoc replaces CDoc parsing. Pages are built after the hook runs,
            // so they reflect what it loaded, and because continue follows, the hook must move the
            // reader off the element.
            if (_xmlHook != null && _xmlHook.CanParse(subTree.Name))
            {
              _xmlHook.Parse(subTree);

              pages = GetPages();

              continue;
            }

            // Pages are built here and passed on to representation and fields. If no cdoc comes
            // before those elements, they receive a null page list.
            pages = GetPages();

            CDoc cDoc = new CDoc(_document, pages, _basePath, _options);
            cDoc.ParseXml(subTree);
          }
          else if ((object)subTree.Name == ClassificationResultsString)
          {
            ClsResults clsResults = new ClsResults(new DocumentClassificationResultsWrapper(_document, this));
            clsResults.ParseXml(subTree);
          }
          else if ((object)subTree.Name != FeaturesString && (object)subTree.Name == FeatureString)
          {
            CallUsedFeature(subTree);
          }
          else if ((object)subTree.Name != RepresentationsString && (object)subTree.Name == RepresentationString)
          {
            // Only the first representation element is parsed. Any later ones are skipped whole,
            // and because they skip the counter, it stays at 1.
            if (representationsFound == 0)
            {
              Representation representation = new Representation(_document, this, pages);
              representation.ParseXml(subTree);
            }
            else
            {
              subTree.Skip();
              continue;
            }

            representationsFound++;
          }
          else if ((object)subTree.Name == FieldsString)
          {
            // SkipFields drops the whole fields element, so field values in the repository are
            // left as they are.
            if (_options.HasFlag(ConvertOptions.SkipFields))
            {
              subTree.Skip();
              continue;
            }

            Fields fields = new Fields(_document, this, pages);
            fields.ParseXml(subTree);
          }
          else if ((object)subTree.Name != LocatorsString && (object)subTree.Name == LocatorString)
          {
            string locType = subTree.GetAttribute("loctype");
            // Only locators of type PredefinedDocTypeLoc are read. The subtree reader handed on is
            // closed by the callee, which leaves this reader on the locator's end tag, and the
            // bottom Read then moves past it.
            if ("PredefinedDocTypeLoc".Equals(locType, StringComparison.OrdinalIgnoreCase))
            {
              CallPredefinedDocumentTypeExtracted(subTree.ReadSubtree());
              continue;
            }
            else
            {
              subTree.Skip();
              continue;
            }
          }
          else if ((object)subTree.Name == ValidationRulesString)
          {
            subTree.Skip();
            continue;
          }
          else if ((object)subTree.Name == UserStatisticsString)
          {
            subTree.Skip();
            continue;
          }
          else if ((object)subTree.Name == XValuesString)
          {
            XValues xValues = new XValues(_document, this);
            xValues.ParseXml(subTree);
            continue;
          }
        }

        subTree.Read();
      }

      // The page list is set by a cdoc element; without one, there are no pages to save here.
      foreach (Page page in pages ?? Enumerable.Empty<Page>())
      {
        page.Save();
      }

      // Pages are saved before the document, and this runs only after every child element has been
      // handled.
      Save();
    }

    /// <summary>
    /// Converter for "extclass". Either mode throws if the document has no type. Writing returns an
    /// empty string for the default type and otherwise the value it was given. Reading cancels the
    /// default assignment and returns null, since the type is resolved by name through the
    /// callback.
    /// </summary>
    internal static object ConvertDocumentType(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      IDocumentProvider documentProvider = element as IDocumentProvider;
      Api.IDocument document = documentProvider.Document;

      if (document.DocumentType == null)
      {
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.XDoc_ConvertDocumentType_, document.Id));
      }

      switch (mode)
      {
        case Mode.RepositoryToXml:
          return document.DocumentType.Id == AppResources.DefaultDocumentTypeId ? string.Empty : value;

        case Mode.XmlToRepository:
        {
          args.Cancel = true;

          // In reading mode the element must be an XDoc, because the callback is read from its
          // private field.
          XDoc xDoc = documentProvider as XDoc;
          string str = value as string ?? string.Empty;
          string xml = xDoc._callback.GetDocumentTypeXml(str);
          if (!string.IsNullOrEmpty(xml))
          {
            DocumentTypeXmlParser parser = new DocumentTypeXmlParser(xml);

            string id = parser.DocumentId;
            double version = parser.DocumentVersion;

            // Reloads only when the id differs or the versions differ by more than 1e-5. For
            // example, 2.0 against 2.000001 differs by 1e-6 and counts as the same version, so
            // nothing is reloaded.
            if (document.DocumentType.Id != id || Math.Abs(document.DocumentType.Version - version) > 1e-5)
            {
              document.SetDocumentTypeFromXml(parser.GetXmlWithResolvedDefaultValues(xDoc._callback));
              // After loading, the type's name must match the name in the XML; otherwise the same
              // resource message is formatted with the document id, the expected name and the
              // loaded name.
              if (!string.IsNullOrEmpty(str) && document.DocumentType.Name != str)
              {
                throw new InvalidOperationException(string.Format(
                  CultureInfo.InvariantCulture,
                  Resources.XDoc_ConvertDocumentType_,
                  document.Id,
                  str,
                  document.DocumentType.Name));
              }

              // Field state is reset from the new definitions. A definition with no manual
              // confirmation and default value X gives Valid true, ExtractionConfident true and
              // Confidence 1. One that needs confirmation and has no default gives Valid false,
              // ExtractionConfident false and keeps its confidence.
              foreach (FieldDefinition fieldDefinition in parser.FieldDefinitions)
              {
                Api.IField field = xDoc._document.Fields[fieldDefinition.Name];
                field.Valid = !fieldDefinition.RequireManualFieldConfirmation;
                field.ExtractionConfident = false;
                if (!string.IsNullOrEmpty(fieldDefinition.DefaultValue))
                {
                  field.ExtractionConfident = !fieldDefinition.RequireManualFieldConfirmation;
                  field.Confidence = 1;
                }
              }

              // An original type still at the default id takes the newly loaded type. The cast
              // needs the document to be the implementation's Document class.
              if (document.OriginalDocumentType.Id == AppResources.DefaultDocumentTypeId)
              {
                ((Galtarix.CEBPM.DataLayer.Implementation.Document)document).SetOriginalDocumentType(document.DocumentType);
              }
            }
          }

          break;
        }
      }

      return null;
    }

    /// <summary>
    /// Converter for "orgClsclass", marked XmlOnly. Writing gives an empty string when the original
    /// type is the default one. Reading cancels and returns null, so the attribute's value is never
    /// assigned back.
    /// </summary>
    internal static object ConvertOriginalDocumentType(
      Mode mode,
      InvocationInfo info,
      Element element,
      object value,
      CancelArgs args)
    {
      IDocumentProvider documentProvider = element as IDocumentProvider;

      // Checks DocumentType, not OriginalDocumentType, before either mode runs.
      if (documentProvider.Document.DocumentType == null)
      {
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.XDoc_ConvertDocumentType_, documentProvider.Document.Id));
      }

      switch (mode)
      {
        case Mode.RepositoryToXml:
          return documentProvider.Document.OriginalDocumentType.Id == AppResources.DefaultDocumentTypeId ? string.Empty : value;

        case Mode.XmlToRepository:
          args.Cancel = true;
          break;
      }

      return null;
    }

    /// <summary>
    /// Converter for "clsB4red". Writing gives an empty string when the pre-redirection type is the
    /// default one. Reading looks up the type XML by name through the callback and stores it as the
    /// pre-redirection type only when the lookup returns text; otherwise the document is left as it
    /// was.
    /// </summary>
    internal static object ConvertDocumentTypeBeforeRedirection(
      Mode mode,
      InvocationInfo info,
      Element element,
      object value,
      CancelArgs args)
    {
      IDocumentProvider documentProvider = element as IDocumentProvider;
      if (documentProvider.Document.DocumentType == null)
      {
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.XDoc_ConvertDocumentType_, documentProvider.Document.Id));
      }

      switch (mode)
      {
        case Mode.RepositoryToXml:
          return documentProvider.Document.OriginalTypeBeforeRedirection.Id == AppResources.DefaultDocumentTypeId ? string.Empty : value;

        case Mode.XmlToRepository:
        {
          args.Cancel = true;

          XDoc xDoc = documentProvider as XDoc;
          string str = value as string ?? string.Empty;
          string xml = xDoc._callback.GetDocumentTypeXml(str);

          if (!string.IsNullOrEmpty(xml))
          {
            xDoc._document.SetOriginalTypeBeforeRedirection(xml);
          }

          break;
        }
      }

      return null;
    }

    /// <summary>
    /// Builds one loaded Page wrapper per document page, in page order. An empty page list gives an
    /// empty result.
    /// </summary>
    internal IList<Page> GetPages()
    {
      // Images are rendered when any page has no source file. With UseDocumentSource set, any page
      // that has one also forces rendering, so that option renders for every non-empty document.
      bool renderImages = _document.Pages.Any(page => page.SourceFile == null);
      renderImages |= _options.HasFlag(ConvertOptions.UseDocumentSource) && _document.Pages.Any(page => page.SourceFile != null);

      List<Page> pages = new List<Page>();
      int pageNumberOverall = 0;

      foreach (API.IPage iPage in _document.Pages)
      {
        // When rendering, every page uses source 0 and its overall index within the rendered
        // image. Otherwise each page uses its own index as the source and 0 within the image. For
        // three pages that gives pairs (0,0) (0,1) (0,2) or (0,0) (1,0) (2,0).
        int pageSource = renderImages ? 0 : pageNumberOverall;
        int pageNumberInRenderedImage = renderImages ? pageNumberOverall : 0;

        Page page = new Page(iPage, pageSource, pageNumberInRenderedImage, _callback);

        pages.Add(page);
        page.Load();
        pageNumberOverall++;
      }

      return pages;
    }

    /// <summary>
    /// Converter for "errdesc". When reading, ReviewValid becomes true exactly when the error
    /// description is null or empty. The value is returned unchanged in both modes.
    /// </summary>
    private static object ConvertReviewValid(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      if (mode == Mode.XmlToRepository)
      {
        XDoc xDoc = element as XDoc;
        string strValue = value as string;

        xDoc._document.ReviewValid = string.IsNullOrEmpty(strValue);
      }

      return value;
    }

    /// <summary>
    /// Converter for "cunconf". When reading, a missing or non-bool value counts as false. It is
    /// forced to true when the document type is the default one or has an empty name, and a true
    /// result also clears ReviewValid.
    /// </summary>
    private static object ConvertClassificationUnconfident(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      if (mode == Mode.XmlToRepository)
      {
        XDoc xDoc = element as XDoc;
        bool unconfident = value is bool && (bool)value;

        if (!unconfident)
        {
          bool noDef = xDoc._document.DocumentType.Id == AppResources.DefaultDocumentTypeId;
          bool noName = string.IsNullOrEmpty(xDoc._document.DocumentType.Name);
          if (noDef || noName)
          {
            unconfident = true;
          }
        }

        // The adjusted flag replaces the value read from XML, so the document gets true even when
        // the attribute said false.
        value = unconfident;

        if (unconfident)
        {
          xDoc._document.ReviewValid = false;
        }
      }

      return value;
    }

    /// <summary>
    /// Cancels the default assignment in every mode and always returns null. All work goes to files
    /// beside the document, and with no base path nothing happens. For base path out and file
    /// doc1.xml, the learning file is doc1.oll in out.
    /// </summary>
    private static object ConvertOnlineLearning(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
    {
      args.Cancel = true;

      XDoc xDoc = element as XDoc;
      if (string.IsNullOrEmpty(xDoc._basePath))
      {
        return null;
      }

      string olFile = Path.ChangeExtension(Path.Combine(xDoc._basePath, xDoc._documentFilename), OlExtension);
      switch (mode)
      {
        case Mode.RepositoryToXml:
        {
          OnlineLearningOptions options = xDoc._document.OnlineLearningOptions;
          if (options != OnlineLearningOptions.NoOptions)
          {
            // The oll file is written only when some flag other than LearningDataAtDocLevel is
            // set. When that flag is the only one set, an existing oll file is left as it is.
            if ((options & ~OnlineLearningOptions.LearningDataAtDocLevel) != OnlineLearningOptions.NoOptions)
            {
              using (StreamWriter writer = System.IO.File.CreateText(olFile))
              {
                // One key=value line per entry: user and machine names, the four flags as 1 or 0,
                // then the comment text.
                writer.WriteLine("{0}={1}", OlUser, Environment.UserName);
                writer.WriteLine("{0}={1}", OlStation, Environment.MachineName);
                writer.WriteLine("{0}={1}", OlClassification, options.HasFlag(OnlineLearningOptions.SupervisedLearningClassification) ? OlTrue : OlFalse);
                writer.WriteLine("{0}={1}", OlExtraction, options.HasFlag(OnlineLearningOptions.SupervisedLearningExtraction) ? OlTrue : OlFalse);
                writer.WriteLine("{0}={1}", OlSpecific, options.HasFlag(OnlineLearningOptions.GenerateSpecificDocument) ? OlTrue : OlFalse);
                writer.WriteLine("{0}={1}", OlSeparation, options.HasFlag(OnlineLearningOptions.SupervisedLearningSeparation) ? OlTrue : OlFalse);
                writer.WriteLine("{0}={1}", OlComment, xDoc._document.OnlineLearningComments);
              }
            }

            if (options.HasFlag(OnlineLearningOptions.LearningDataAtDocLevel))
            {
              // Walks the numbered extensions from 0 and stops at the first one with no text. The
              // text is the file name suffix saved when parsing, so a gap in the numbering ends
              // the walk.
              for (int i = 0;; i++)
              {
                string extensionName = LimLocExtensionName + i.ToString(CultureInfo.InvariantCulture);

                string ext = xDoc.Document.GetTextExtension(extensionName);
                if (string.IsNullOrEmpty(ext))
                {
                  break;
                }

                // The output name is the document name without its extension plus the stored
                // suffix, for example doc1 plus _a.dcx gives doc1_a.dcx.
                string path = Path.GetFileNameWithoutExtension(xDoc._documentFilename) + ext;

                Stream buffer = xDoc.Document.GetBinaryExtension(extensionName);
                // An extension with text but no binary data writes no file, and the walk goes on
                // to the next number.
                if (buffer != null)
                {
                  using (buffer)
                  using (FileStream writer = System.IO.File.Create(Path.Combine(xDoc._basePath, path)))
                  {
                    buffer.CopyTo(writer);
                    writer.Close();
                  }
                }
              }
            }
          }
          else
          {
            // No learning options at all removes any earlier oll file, so a later parse does not
            // bring old flags back.
            DeleteFileIfExists(olFile);
          }

          break;
        }
        case Mode.XmlToRepository:
        {
          // Options are cleared first, so a missing oll file and no dcx files leave the document
          // with none.
          xDoc._document.OnlineLearningOptions = OnlineLearningOptions.NoOptions;
          if (System.IO.File.Exists(olFile))
          {
            bool learningClassification = false,
                 learningExtraction = false,
                 learningSpecific = false,
                 learningSeparation = false;
            string comments = string.Empty;
            using (StreamReader reader = System.IO.File.OpenText(olFile))
            {
              // Reading stops at the end of the file or at the first empty line. Splitting at the
              // first '=' only keeps any '=' inside the comment, and keys other than the five
              // flags and comment, such as user and station, are ignored.
              for (string s = reader.ReadLine(); !string.IsNullOrEmpty(s); s = reader.ReadLine())
              {
                string[] vals = s.Split(new[] { '=' }, 2);
                switch (vals[0])
                {
                  case OlClassification:
                    // Only the text 1 sets a flag; 0 or anything else leaves it off.
                    learningClassification = vals[1] == OlTrue;
                    break;
                  case OlExtraction:
                    learningExtraction = vals[1] == OlTrue;
                    break;
                  case OlSpecific:
                    learningSpecific = vals[1] == OlTrue;
                    break;
                  case OlSeparation:
                    learningSeparation = vals[1] == OlTrue;
                    break;
                  case OlComment:
                    comments = vals[1];
                    break;
                }
              }
            }

            OnlineLearningOptions options = OnlineLearningOptions.NoOptions;
            if (learningClassification)
            {
              options |= OnlineLearningOptions.SupervisedLearningClassification;
            }

            if (learningExtraction)
            {
              options |= OnlineLearningOptions.SupervisedLearningExtraction;
            }

            if (learningSpecific)
            {
              options |= OnlineLearningOptions.GenerateSpecificDocument;
            }

            if (learningSeparation)
            {
              options |= OnlineLearningOptions.SupervisedLearningSeparation;
            }

            // The comment is replaced even when the file has no Comment line, which leaves it
            // empty.
            xDoc._document.OnlineLearningOptions = options;
            xDoc._document.OnlineLearningComments = comments;
          }

          // Learning data files are found by the document name followed by "_" and the dcx
          // extension. They are numbered in the order the directory listing returns them, and each
          // stored suffix is the file name after the document name, so that writing it out again
          // gives back the same file name.
          string pattern = Path.GetFileNameWithoutExtension(xDoc._documentFilename) + "_*." + LimLocFileExtension;
          // Runs even when there is no oll file, so learning data files alone still give the
          // document LearningDataAtDocLevel.
          string[] files = Directory.GetFiles(xDoc._basePath, pattern);
          for (int i = 0; i < files.Count(); i++)
          {
            string extensionName = LimLocExtensionName + i.ToString(CultureInfo.InvariantCulture);

            string file = files[i];
            using (FileStream reader = System.IO.File.OpenRead(file))
            {
              xDoc.Document.SetBinaryExtension(extensionName, reader);

              // The suffix keeps the leading underscore: for doc1.xml and doc1_a.dcx it stores
              // _a.dcx, the text that ToXml later appends to doc1.
              string extension = Path.GetFileName(file).Substring(Path.GetFileNameWithoutExtension(xDoc._documentFilename).Length);
              xDoc.Document.SetTextExtension(extensionName, extension);
            }

            // Set once per file found; with no matching files the flag stays off.
            xDoc._document.OnlineLearningOptions |= OnlineLearningOptions.LearningDataAtDocLevel;
          }

          break;
        }
      }

      return null;
    }

    /// <summary>
    /// Reports one used feature to the callback with the document id parsed as a Guid. A missing id
    /// attribute converts to 0, and a non-numeric one throws.
    /// </summary>
    private void CallUsedFeature(XmlReader xmlReader)
    {
      int id = System.Convert.ToInt32(xmlReader.GetAttribute("id"), CultureInfo.InvariantCulture);
      string fName = xmlReader.GetAttribute("name");

      _callback.UsedFeature(new Guid(_document.Id), id, fName);
    }

    /// <summary>
    /// Looks only at the first alt element and the first xvalue inside it. It reports the value
    /// when that xvalue's key is DocTypeVersion, in any case, and the value is not empty.
    /// </summary>
    private void CallPredefinedDocumentTypeExtracted(XmlReader xmlReader)
    {
      if (xmlReader.ReadToDescendant("alt") && xmlReader.ReadToDescendant("xvalue"))
      {
        string key = xmlReader.GetAttribute("key");
        if ("DocTypeVersion".Equals(key, StringComparison.OrdinalIgnoreCase))
        {
          string val = xmlReader.GetAttribute("value");
          if (!string.IsNullOrEmpty(val))
          {
            _callback.PredefinedDocumentTypeExtracted(new Guid(_document.Id), val);
          }
        }
      }

      // Closing the subtree reader moves the parent reader to the locator's end tag, which
      // ParseXml depends on before its next Read.
      xmlReader.Close();
    }

    private static void DeleteFileIfExists(string path)
    {
      if (System.IO.File.Exists(path))
      {
        System.IO.File.Delete(path);
      }
    }
  }
}
