/*
 * Reads a document type XML string and maps each capture field's identity Id to its lookup Id and
 * Name. The constructor only stores the text. Each call to ParseFieldsWithLookup parses it again
 * inside a logging activity. The walk goes from the single FieldGroups element, through each
 * FieldGroup and its single Fields element, to each CaptureField. Any exception during parsing is
 * logged together with the full XML and rethrown wrapped in a CPUServerException.
 */
namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    using System;
    using DalsaTix.Core.Model.Lookups;
    using System.Collections.Generic;
    using System.Linq;
    using Galtarix.CEBPM.CPUServer.Common;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using System.Xml.Linq;

    public class DocumentTypeParser
    {
        private const string FieldGroupsStr = "FieldGroups";
        private const string FieldGroupStr = "FieldGroup";
        private const string FieldsStr = "Fields";
        private const string CaptureFieldStr = "CaptureField";
        private const string IdentityStr = "Identity";
        private const string LookupStr = "Lookup";
        private const string IdStr = "Id";
        private const string NameStr = "Name";
        private const string FieldColumnsStr = "FieldColumns";

        private static readonly Logger Logger = Logger.GetAssemblyLogger<DocumentTypeParser>();

        private readonly string _typeXml;

        public DocumentTypeParser(string typeXml)
        {
            _typeXml = typeXml;
        }

        public Dictionary<string, LookupIdentity> ParseFieldsWithLookup()
        {
            using (Logger.StartNewActivity("Parse fields with lookup ids from document type XML"))
            {
                var retVal = new Dictionary<string, LookupIdentity>();
                try
                {
                    var xDocument = XDocument.Parse(_typeXml);
                    // SingleOrDefault throws when more than one FieldGroups element exists, which
                    // ends in the wrapped exception. With none, the result is an empty dictionary.
                    var fieldGroups = xDocument.Descendants(FieldGroupsStr).SingleOrDefault();
                    if (fieldGroups != null)   
                    {
                        // Descendants searches every depth, so FieldGroup elements nested anywhere
                        // below FieldGroups are included.
                        var fieldGroupElements = fieldGroups.Descendants(FieldGroupStr);

                        foreach (var fieldGroupElement in fieldGroupElements)
                        {
                            // Each FieldGroup may hold at most one Fields element at any depth.
                            // Two of them make SingleOrDefault throw.
                            var fields = fieldGroupElement.Descendants(FieldsStr).SingleOrDefault();
                            if (fields != null)
                            {
                                var captureFields = fields.Descendants(CaptureFieldStr);

                                foreach (var captureField in captureFields)
                                {
                                    // Table fields are currently not supported for lookups in transformation server.
                                    var isTableColumn = captureField.Descendants(FieldColumnsStr).Any();
                                    // A field is skipped when it has any FieldColumns element
                                    // anywhere inside it.
                                    if (isTableColumn)
                                    {
                                        Logger.LogInfo("Transformation server currently does not support Table Field lookups");
                                        continue;
                                    }

                                    // Single throws unless the field has exactly one Identity
                                    // element containing exactly one Id. The whole parse then
                                    // fails.
                                    var identity = captureField.Descendants(IdentityStr).Single().Descendants(IdStr).Single().Value;

                                    // Lookup must occur exactly once. A missing Id or Name under
                                    // it only skips the field.
                                    var lookupIdElement = captureField.Descendants(LookupStr).Single().Descendants(IdStr).SingleOrDefault();
                                    var lookupNameElement = captureField.Descendants(LookupStr).Single().Descendants(NameStr).SingleOrDefault();
                                    if (lookupIdElement != null && lookupNameElement != null)
                                    {
                                        // The indexer overwrites, so when two fields share
                                        // identity "X", the later field's lookup wins.
                                        retVal[identity] = new LookupIdentity
                                        {
                                            Id = lookupIdElement.Value,
                                            Name = lookupNameElement.Value
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The whole XML is logged, so large documents produce large log entries.
                    Logger.LogError("Failed to parse fields with lookup ids from document type XML: {0}", _typeXml);
                    throw new CPUServerException("Failed to parse fields with lookup ids from document type XML", ex);
                }

                return retVal;
            }
        }
    }
}
