/*
 * Builds an IpaInvoice from an IPA document and its XML data extension, driven by MapReader
 * definitions. Read fills the header from the root section against the XML root element, then from
 * the header section against the InvHeader child. It then appends one line per child element of
 * InvLines, TaxLines and GLLines, each tagged with a fixed line type. Each definition is read from
 * its XML tag if it has one, otherwise from the named document field, and converted by its
 * FieldType. The comma-separated active field list filters header fields only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Agility.Sdk.Model.Capture;
using Galtarix.ApAgility.IpaIntegration.FieldMap;

namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    /// <summary>
    /// IPA document reader. Used to read field data not only from IPA data extension but also from document fields.
    /// </summary>
    public class IpaInvoiceReader
    {
        private const string InvHeaderTag = "InvHeader";
        private const string InvLinesTag = "InvLines";
        private const string TaxLinesTag = "TaxLines";
        private const string GlLinesTag = "GLLines";

        /// <summary>
        /// Written into each line's LineType field: item lines get Item, tax lines Sales Tax and GL
        /// lines Freight.
        /// </summary>
        public const string ItemLineType = "Item";
        public const string TaxLineType = "Sales Tax";
        public const string FreightLineType = "Freight";
        public const string UnitOfQuantityTag = "UoQ";
        private readonly MapReader fieldMapReader;

        private IpaDateConverter dateConverter;
        private IpaAmountConverter amountConverter;

        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.IpaIntegration");

        /// <summary>
        /// Create instance of IPA document reader
        /// </summary>
        /// <param name="fieldMapReader">field map reader</param>
        public IpaInvoiceReader(MapReader fieldMapReader)
        {
            this.fieldMapReader = fieldMapReader;
        }

        /// <summary>
        /// Create IPA invoice object from IPA document
        /// </summary>
        /// <param name="document">IPA document</param>
        /// <param name="xmlData">IPA data extension</param>
        /// <param name="activeFields">List of active fields</param>
        /// <param name="dateFormat">Active date format</param>
        /// <returns>IPA invoice object</returns>
        public IpaInvoice Read(Document document, string xmlData, string activeFields, string dateFormat)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Reading fields for IPA document {0}", document.Id));

            var ipaInvoice = new IpaInvoice
            {
                Header = new FieldContainer()
            };

            // activeFields must not be null, because SplitFieldNames calls Split on it directly;
            // the resulting array is therefore never null for header reading.
            var activeFieldsDocument = SplitFieldNames(activeFields);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Number of active fields {0}", activeFieldsDocument.Length));
            // Converters are rebuilt on every call, so this call's dateFormat governs every date
            // field read below.
            InitializeConverters(dateFormat);
            var rootXml = new XmlSourceElement(xmlData);

            ReadFields(ipaInvoice.Header, document, rootXml, activeFieldsDocument, fieldMapReader.RootFields);
            // GetElement returns null when InvHeader is missing, and that null is passed on as the
            // element to read tags from, so the header section's tag-mapped fields expect
            // InvHeader to exist.
            ReadFields(ipaInvoice.Header, document, rootXml.GetElement(InvHeaderTag), activeFieldsDocument,
                fieldMapReader.HeaderFields);

            ReadLines(ipaInvoice.Lines, rootXml.GetElement(InvLinesTag), ItemLineType, fieldMapReader.LineFields);
            ReadLines(ipaInvoice.Lines, rootXml.GetElement(TaxLinesTag), TaxLineType, fieldMapReader.TaxFields);
            ReadLines(ipaInvoice.Lines, rootXml.GetElement(GlLinesTag), FreightLineType, fieldMapReader.GlLineFields);

            return ipaInvoice;
        }

        private void InitializeConverters(string dateFormat)
        {
            amountConverter = new IpaAmountConverter();
            dateConverter = new IpaDateConverter(dateFormat);
        }

        private void ReadFields(FieldContainer fields, Document document, XmlSourceElement rootElement, string[] activeFields, IEnumerable<FieldDefinition> fieldMap)
        {
            foreach (var fieldConfig in fieldMap)
            {
                TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Reading field {0}", fieldConfig.Name));

                // A tag mapping takes precedence: a definition with both TagName and DocumentField
                // reads only the XML tag.
                if (!string.IsNullOrEmpty(fieldConfig.TagName))
                {
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Reading from XML tag {0}", fieldConfig.TagName));
                    // Activity is still judged by DocumentField and DependsOn even though the
                    // value comes from the tag; an inactive field is not added at all, rather than
                    // added as null.
                    if (CheckFieldActive(fieldConfig, activeFields))
                    {
                        // read from data extension
                        var textValue = rootElement.GetElementValue(fieldConfig.TagName);
                        var fieldValue = ConvertField(fieldConfig.Type, textValue);
                        fields.Fields.Add(fieldConfig.Name, fieldValue);
                        TraceSource.TraceEvent(TraceEventType.Verbose, 0,
                            string.Format("{0} = {1}", fieldConfig.Column, fieldValue));
                    }
                }
                else if (!string.IsNullOrEmpty(fieldConfig.DocumentField) && document != null)
                {
                    // Reached only when there is no tag and a document is supplied; ReadLines
                    // passes a null document, so line definitions that name only a document field
                    // are never read.
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Reading from document field {0}", fieldConfig.DocumentField));
                    if (CheckFieldActive(fieldConfig, activeFields))
                    {
                        // read from document field
                        var textValue = GetDocumentField(document, fieldConfig.DocumentField);
                        var fieldValue = ConvertField(fieldConfig.Type, textValue);
                        fields.Fields.Add(fieldConfig.Name, fieldValue);
                        TraceSource.TraceEvent(TraceEventType.Verbose, 0,
                            string.Format("{0} = {1}", fieldConfig.Column, fieldValue));
                    }
                }
                else
                {
                    // Definitions with neither a tag nor a usable document field are only traced
                    // and leave no value.
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Field mapping is not found for {0}", fieldConfig.Column));
                }
            }
        }

        private void ReadLines(IList<FieldContainer> lines, XmlSourceElement linesRoot, string lineType, IEnumerable<FieldDefinition> fieldMap)
        {
            if (linesRoot != null)
            {
                // Every child element becomes a line, whatever its tag name.
                foreach (var line in linesRoot.GetElements())
                {
                    var fields = new FieldContainer();
                    // Passing null for activeFields makes CheckFieldActive treat every line
                    // definition as active.
                    ReadFields(fields, null, line, null, fieldMap);
                    fields.SetField(FieldNames.LineType, lineType);
                    // e.g. a line whose UoQ is missing or 0 is given 1.0; any other value, such as
                    // 2.5, is kept.
                    var qty = fields.GetField<double?>(UnitOfQuantityTag);
                    if (qty == null || qty == 0.0)
                    {
                        qty = 1.0;
                        fields.SetField(UnitOfQuantityTag, qty);
                    }
                    lines.Add(fields);
                }
            }
        }

        private object ConvertField(FieldType fieldType, string textValue)
        {
            object fieldValue = textValue;
            if (fieldType == FieldType.Amount)
            {
                fieldValue = amountConverter.ConvertAmount(textValue);
            }
            else if (fieldType == FieldType.Date)
            {
                fieldValue = dateConverter.ConvertDate(textValue);
            }
            else if (fieldType == FieldType.Int)
            {
                // Empty or missing text yields null; otherwise int.Parse uses the current culture
                // and throws FormatException on text such as "12.5", while "12" gives 12.
                if (!string.IsNullOrEmpty(textValue))
                {
                    fieldValue = int.Parse(textValue);
                }
                else
                {
                    fieldValue = null;
                }
            }

            return fieldValue;
        }

        private string GetDocumentField(Document document, string fieldName)
        {
            // The first field whose name matches exactly is used; a missing field and a null value
            // both give null.
            var field = document.Fields.FirstOrDefault(f => f.Name == fieldName);
            if (field == null)
            {
                return null; // field is not found
            }
            
            var value = field.Value;
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        private bool CheckFieldActive(FieldDefinition fieldConfig, string[] fieldList)
        {
            var active = true;
            // A field counts as active unless a list is supplied and the definition names a
            // document field; matching is exact and case-sensitive.
            if (fieldList != null && !string.IsNullOrEmpty(fieldConfig.DocumentField))
            {
                active = fieldList.Any(f => f == fieldConfig.DocumentField);
                if (!active && !string.IsNullOrEmpty(fieldConfig.DependsOn))
                {
                    // DependsOn activates a field whose own document field is inactive, e.g.
                    // DocumentField "Tax" with DependsOn "Total" is active for the list ["Total"].
                    active = fieldList.Any(f => f == fieldConfig.DependsOn);
                }
                if (!active)
                {
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Field {0} is inactive in IPA. It will be ignored", fieldConfig.DocumentField));
                }
            }
            return active;
        }

        private string[] SplitFieldNames(string activeFields)
        {
            // Each name is trimmed, so "A, B" gives ["A", "B"]; an empty string gives one empty
            // entry, which matches no document field.
            return activeFields.Split(',').Select(s => s.Trim()).ToArray();
        }
    }
}
