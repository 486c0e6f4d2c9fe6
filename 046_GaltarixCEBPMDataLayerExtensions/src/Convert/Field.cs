/*
 * Converts one field to and from a "field" element: the attribute table, then child elements for
 * text, original text, table, word ids and alternatives. Any tracked-property-changes XML kept
 * from an earlier read follows. ParseXml applies attributes first, so "modif" and "ModFlags" are
 * known before the children. Text and table content are taken over only when the field is marked
 * modified. Valid, extrcon and conf are taken only when their ModFlags bit is set. Child names are
 * matched by reference against the name table's strings, so the reader must use that table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using JetBrains.Annotations;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    internal class Field : Element
    {
        private readonly IField _field;
        private readonly XDoc _doc;

        /// <summary>
        /// This is set from the "ModFlags" attribute through reflection and read by the convert
        /// delegates below; its bits follow ModifiedFlags.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
            Justification = "Used via reflection.")]
        private int _modifiedFlags;

        public Field([NotNull] IField field, [NotNull] XDoc doc)
        {
            _field = field;
            _doc = doc;
        }

        public override string Name
        {
            get { return ElementName; }
        }

        /// <summary>
        /// For example, a field named "Total" keeps its tracked changes in the document under
        /// "Total.trPChgs".
        /// </summary>
        private string ExtendedDataKey
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _field.Name, TrackedPropertyChangesElementName); }
        }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }

        /// <summary>
        /// ParseXml reads this element back as a semicolon-separated list of integer word ids.
        /// </summary>
        private string Words
        {
            get { return _field.ToIdString(_doc.Representation); }
        }

        /// <summary>
        /// The name table builder fills these with the atomized instance of each key; while they
        /// are null, no child name matches.
        /// </summary>
        [NameTable("text")]
        private static object TextString { get; set; }
        [NameTable("orgtext")]
        private static object OriginalTextString { get; set; }
        [NameTable("valtext")]
        private static object ValidatedTextString { get; set; }
        [NameTable("table")]
        private static object TableString { get; set; }
        [NameTable("words")]
        private static object WordsString { get; set; }
        [NameTable("alts")]
        private static object AlternativesString { get; set; }
        [NameTable("alt")]
        private static object AlternativeString { get; set; }
        [NameTable("subfield")]
        private static object SubFieldString { get; set; }
        [NameTable("chars")]
        private static object CharactersString { get; set; }
        [NameTable("kword")]
        private static object KeywordString { get; set; }
        [NameTable("trPChgs")]
        private static object TrackedPropertyChangesString { get; set; }

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);

            base.ToXml(xmlWriter);

            // Control characters are replaced so the text stays writable as XML.
            xmlWriter.WriteElementString(TextElementName, ConvertToXml(_field.Text));
            xmlWriter.WriteElementString(OriginalTextElementName, ConvertToXml(_field.OriginalText));

            var table = new Table(_field, _doc);
            table.ToXml(xmlWriter);

            xmlWriter.WriteElementString(WordsElementName, Words);

            // The alts wrapper is written only when there is at least one alternative.
            if (_field.Alternatives.Count > 0)
            {
                xmlWriter.WriteStartElement(AlternativesElementName);
                foreach (IAlternative alternative in _field.Alternatives)
                {
                    var alt = new Alternative(alternative);
                    alt.ToXml(xmlWriter);
                }
                xmlWriter.WriteEndElement();
            }

            // XML captured from a trPChgs element by ParseXml is written back verbatim.
            var str = _doc.GetValue(ExtendedDataKey) as string;
            if (str != null)
            {
                xmlWriter.WriteRaw(str);
            }

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml([NotNull] XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            var alts = new List<IAlternative>();

            // Attributes go first because _modified and _modifiedFlags come from them, and both
            // the child handling and the delegates read those values.
            base.ParseXml(xmlReader);

            // The subtree reader stops at this field's end tag; MoveToContent and Read step from
            // the field tag to its first child.
            XmlReader reader = xmlReader.ReadSubtree();
            reader.MoveToContent();
            reader.Read();
            while (!reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == TextString)
                    {
                        // The element is read in every case so the reader advances. Branches that
                        // consume their element use continue to skip the Read at the end of the
                        // loop.
                        string text = reader.ReadElementString();

                        // An unmodified field keeps its repository text.
                        if (!_modified) continue;
                        
                        _field.Text = text;
                        continue;
                    }
                    else if (reader.Name == OriginalTextString)
                    {
                        _field.OriginalText = reader.ReadElementString();
                        continue;
                    }
                    else if (reader.Name == ValidatedTextString)
                    {
                        // Validated text, and below it subfield, chars and kword, are skipped
                        // whole and not applied.
                        reader.Skip();
                        continue;
                    }
                    else if (reader.Name == TableString)
                    {
                        // Table content is applied only to table fields marked modified; otherwise
                        // the element is skipped whole.
                        if (_field.FieldType == FieldType.Table && _modified)
                        {
                            
                            var table = new Table(_field, _doc);                            
                            table.ParseXml(reader);
                        }
                        else
                        {
                            reader.Skip();
                            continue;
                        }

                    }
                    else if (reader.Name == WordsString)
                    {
                        var ids = reader.ReadElementString();
                        // For example, "3;7;;12" gives 3, 7 and 12. Empty entries are dropped, and
                        // non-numeric ones throw FormatException.
                        _field.SetOcrWordAssociations(ids.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
                        continue;
                    }
                    else if (reader.Name == AlternativesString)
                    {
                        // Steps into the wrapper; its alt children are handled one at a time
                        // below.
                        reader.Read();
                        continue;
                    }
                    else if (reader.Name == AlternativeString)
                    {
                        // Each alternative is created by the field and filled from XML, but
                        // committed only when the wrapper closes.
                        IAlternative alternative = _field.CreateAlternative();
                        new Alternative(alternative).ParseXml(reader);
                        alts.Add(alternative);
                    }
                    else if (reader.Name == SubFieldString)
                    {
                        reader.Skip();
                        continue;
                    }
                    else if (reader.Name == CharactersString)
                    {
                        reader.Skip();
                        continue;
                    }
                    else if (reader.Name == KeywordString)
                    {
                        reader.Skip();
                        continue;
                    }
                    else if (reader.Name == TrackedPropertyChangesString)
                    {
                        string outerXml = reader.ReadOuterXml();
                        // Stored as raw text on the document so ToXml can write it back unchanged.
                        _doc.SetValue(ExtendedDataKey, outerXml);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name == AlternativesString)
                    {
                        // The collected list replaces the alternatives; without an alts element,
                        // the existing ones are left alone.
                        _field.SetAlternatives(alts);
                    }
                }
                reader.Read();
            }
        }

        /// <summary>
        /// These are the bits of the "ModFlags" attribute. For example, 5 means Valid and
        /// Confidence, so valid and conf are applied while extrcon is dropped.
        /// </summary>
        [Flags]
        private enum ModifiedFlags
        {
            None = 0,
            Valid = 1 << 0,
            ExtractionConfident = 1 << 1,
            Confidence = 1 << 2
        }

        /// <summary>
        /// Order matters: "modif" and "ModFlags" must come before the entries whose delegates read
        /// _modifiedFlags. IgnoreIfNotInXml entries keep their value when the attribute is absent.
        /// CheckDefault entries are omitted on write when they match their default. A null
        /// DoubleValue gives "", like its null default. A null DateValue gives "0.000000". An
        /// OriginalLeft of -1 gives "-1".
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
            {
                new InvocationInfo("modif", "_modified", true, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("ModFlags", "_modifiedFlags"),
                new InvocationInfo("left", "_field.Left", 0, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("top", "_field.Top", 0, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("width", "_field.Width", 0, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("height", "_field.Height", 0, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("pagenr", "_field.PageIndex", -1, InvocationFlags.IgnoreIfNotInXml),
                new InvocationInfo("valid", "_field.Valid", ConvertValid),
                new InvocationInfo("verify", "_field.Verified"),
                new InvocationInfo("orgvald", null, false, InvocationFlags.XmlOnly),
                new InvocationInfo("extrcon", "_field.ExtractionConfident", ConvertExtractionConfident),
                new InvocationInfo("FORCECP", "0", InvocationFlags.Const),
                new InvocationInfo("orgvrfy", "_field.OriginalVerified"),
                new InvocationInfo("needsTraining", "_field.TrainingNeeded"),
                new InvocationInfo("suppressTraining", "_field.SuppressTraining"),
                new InvocationInfo("orpagein", "_field.OriginalPageIndex", "-1", InvocationFlags.CheckDefault),
                new InvocationInfo("orgleft", "_field.OriginalLeft", "-1", InvocationFlags.CheckDefault),
                new InvocationInfo("orgtop", "_field.OriginalTop", "-1", InvocationFlags.CheckDefault),
                new InvocationInfo("orgwidth", "_field.OriginalWidth", "-1", InvocationFlags.CheckDefault),
                new InvocationInfo("orgheig", "_field.OriginalHeight", "-1", InvocationFlags.CheckDefault),
                new InvocationInfo("repind", null, 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo("altind", null, 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo("conf", "_field.Confidence", 0.0d, InvocationFlags.CheckDefault, ConvertConfidence),
                new InvocationInfo("ltag", "_field.Tag", 0, InvocationFlags.CheckDefault),
                new InvocationInfo("stag", "_field.StringTag", string.Empty, InvocationFlags.CheckDefault),
                new InvocationInfo("edesc", "_field.ErrorDescription", string.Empty, InvocationFlags.CheckDefault),
                new InvocationInfo("loctype", null, string.Empty, InvocationFlags.CheckDefault|InvocationFlags.XmlOnly),
                new InvocationInfo("FORCED", "_field.ForcedValid", false, InvocationFlags.CheckDefault),
                new InvocationInfo("FORCEDD", "_field.ForcedValidDescription", string.Empty, InvocationFlags.CheckDefault),
                new InvocationInfo("name", "_field.Name"),
                new InvocationInfo("tindex", "-1", InvocationFlags.Const),
                new InvocationInfo("ftype", "_field.FieldType", ConvertFieldType),
                new InvocationInfo("DblVal", "_field.DoubleValue", null, InvocationFlags.CheckDefault),
                new InvocationInfo("DatVal2", "_field.DateValue", 0.0d, InvocationFlags.CheckDefault),
                new InvocationInfo("KWState", null, string.Empty, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo("UFStat", "_field.UseForStatistics", false, InvocationFlags.CheckDefault),
                new InvocationInfo("PreField", "_field.Preserve", false, InvocationFlags.CheckDefault)
            };

        /// <summary>
        /// These are the child element names; the NameTable keys above repeat them for matching on
        /// read.
        /// </summary>
        public const string ElementName = "field";
        const string TextElementName = "text";
        const string OriginalTextElementName = "orgtext";
        const string ValidatedTextElementName = "valtext";
        const string WordsElementName = "words";
        const string AlternativesElementName = "alts";
        const string SubFieldElementName = "subfield";
        const string CharactersElementName = "chars";
        const string KeywordElementName = "kword";
        const string TrackedPropertyChangesElementName = "trPChgs";

        /// <summary>
        /// Starts true and is set from "modif" only when that attribute is present. "1" keeps it
        /// true; any other value makes it false.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
            Justification = "Used via reflection.")]
        private bool _modified = true;

        // ReSharper disable UnusedMember.Local
        // ReSharper disable UnusedParameter.Local
        // Used via reflection.

        private static object StringToNullableBoolean(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            return null;
        }

        /// <summary>
        /// Written as 3 for table fields and 1 otherwise. On read the change is cancelled, so
        /// FieldType is never set from XML.
        /// </summary>
        private static object ConvertFieldType(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            if (mode == Mode.RepositoryToXml)
            {
                return ((FieldType) value == FieldType.Table) ? 3 : 1;
            }
            
            if (mode == Mode.XmlToRepository)
            {
                args.Cancel = true;
            }

            return null;
        }
        
        /// <summary>
        /// On read, the Valid value is applied only when the Valid bit of ModFlags is set; on write
        /// it passes through unchanged.
        /// </summary>
        private static object ConvertValid(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            if (mode == Mode.XmlToRepository)
            {
                Field field = element as Field;
                if (field != null)
                {
                    var modifiedFlags = (ModifiedFlags) field._modifiedFlags;
                    if (!modifiedFlags.HasFlag(ModifiedFlags.Valid))
                    {
                        args.Cancel = true;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// This uses the same gate as ConvertValid, keyed on the ExtractionConfident bit.
        /// </summary>
        private static object ConvertExtractionConfident(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            if (mode == Mode.XmlToRepository)
            {
                var field = element as Field;
                if (field != null)
                {
                    var modifiedFlags = (ModifiedFlags)field._modifiedFlags;
                    if (!modifiedFlags.HasFlag(ModifiedFlags.ExtractionConfident))
                    {
                        args.Cancel = true;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// This uses the same gate, keyed on the Confidence bit. On write the value goes on to
        /// CheckDefault, so a zero confidence is omitted.
        /// </summary>
        private static object ConvertConfidence(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            if (mode == Mode.XmlToRepository)
            {
                var field = element as Field;
                if (field != null)
                {
                    var modifiedFlags = (ModifiedFlags)field._modifiedFlags;
                    if (!modifiedFlags.HasFlag(ModifiedFlags.Confidence))
                    {
                        args.Cancel = true;
                    }
                }
            }
            return value;
        }

        // ReSharper restore UnusedParameter.Local
        // ReSharper restore UnusedMember.Local
        
    }
}
