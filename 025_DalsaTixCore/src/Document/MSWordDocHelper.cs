/*
 * Fills Word (.docx) templates by opening the bytes as an Open Packaging Conventions package and
 * loading the main document part, then its header and footer parts, as XML. Merge fields are found
 * in two shapes: w:fldSimple elements, and runs bracketed by begin, separate and end field
 * characters inside a single paragraph. A field whose name has a value is swapped for one plain
 * text run that keeps the field's run formatting. GetPlaceholders reads names with the same
 * parsing, and CreateDocument takes template bytes from the asset store or from GetMemoryStream.
 * The class holds no instance state.
 */
namespace DalsaTix.Core
{
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Xml.Linq;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Fills Word (.docx) document templates. The placeholders of a template are Word merge fields
    /// (MERGEFIELD name), as simple fields or as field-code runs within one paragraph; creating a
    /// document puts each field's value in place of the field.
    /// </summary>
    public class MSWordDocHelper
    {
        /// <summary>
        /// Every element and attribute lookup is built from this namespace, so elements in any
        /// other namespace are never matched.
        /// </summary>
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Relationship type at the package root that points to the main document part; GetMainPart
        /// finds that part through it.
        /// </summary>
        private const string OfficeDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";

        /// <summary>
        /// Reads the template at the given location (a file path or an http(s) address).
        /// </summary>
        public MemoryStream GetMemoryStream(System.Uri documentPath)
        {
            // A file URI or an absolute local path is read from disk; any other URI is downloaded.
            if (documentPath.IsFile)
            {
                return new MemoryStream(System.IO.File.ReadAllBytes(documentPath.LocalPath));
            }

            using (var client = new WebClient())
            {
                // The download sends the current Windows user's credentials.
                client.UseDefaultCredentials = true;
                return new MemoryStream(client.DownloadData(documentPath));
            }
        }

        /// <summary>
        /// Creates a document from the template: from the template asset of that name when
        /// loadFromStore is set, else from the template file. A document saved to a file path is
        /// written as outFilePath\outFileName (an existing file only when overwrite is set). Returns
        /// the document's bytes.
        /// </summary>
        public byte[] CreateDocument(string templatePath, string outFilePath, string outFileName, bool overwrite,
            DocumentFieldCollection docFields, bool loadFromStore, DocumentLocation documentSaveLocationType, DocumentType documentType)
        {
            byte[] template;
            if (loadFromStore)
            {
                var assetReader = new DalsaTix.Core.Assets.AssetReader();
                // Looks the template up by name with type DocumentTemplate; if either the identity
                // or the asset is missing, a FileNotFound user exception is raised.
                AssetIdentity assetIdentity = assetReader.GetAssetIdentity(new AssetIdentity { Name = templatePath, AssetType = AssetType.DocumentTemplate });
                Asset asset = assetIdentity == null ? null : assetReader.GetAsset(assetIdentity);
                if (asset == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FileNotFound, null);
                }

                template = asset.AssetData;
            }
            else
            {
                using (MemoryStream stream = GetMemoryStream(new System.Uri(templatePath)))
                {
                    template = stream.ToArray();
                }
            }

            // Fields are always filled before anything is saved.
            byte[] document = CreateDocument(template, docFields);
            // The file is written only for a FilePath location with a non-empty path and a Word
            // document type; in every other case the bytes are only returned.
            if (documentSaveLocationType == DocumentLocation.FilePath && !string.IsNullOrEmpty(outFilePath) && documentType == DocumentType.Word)
            {
                string outputFile = Path.Combine(outFilePath, outFileName);
                // An existing output file is replaced only when overwrite is true; otherwise
                // DocumentAlreadyExist is raised and nothing is written.
                if (System.IO.File.Exists(outputFile) && !overwrite)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentAlreadyExist, null);
                }

                System.IO.File.WriteAllBytes(outputFile, document);
            }

            return document;
        }

        /// <summary>
        /// Returns a copy of the template with every merge field named in docFields replaced by
        /// the field's value (fields without a value become empty). Other fields stay as they are.
        /// </summary>
        public byte[] CreateDocument(byte[] template, DocumentFieldCollection docFields)
        {
            // Names are matched without regard to case, and the last of two duplicate names wins.
            // Values are formatted with the invariant culture, so a decimal 1.5 becomes "1.5"
            // whatever the server culture is.
            var values = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            if (docFields != null)
            {
                foreach (DocumentField field in docFields)
                {
                    if (!string.IsNullOrEmpty(field.Name))
                    {
                        values[field.Name] = field.Value == null ? string.Empty : System.Convert.ToString(field.Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            using (var stream = new MemoryStream())
            {
                // Copying into a new expandable stream leaves the caller's array untouched and
                // lets the package grow as parts are rewritten.
                stream.Write(template, 0, template.Length);
                using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
                {
                    foreach (PackagePart part in GetTextParts(package))
                    {
                        XDocument xml;
                        using (Stream partStream = part.GetStream(FileMode.Open, FileAccess.Read))
                        {
                            xml = XDocument.Load(partStream);
                        }

                        // A part is written back only when something was replaced; FileMode.Create
                        // truncates it before the new XML is saved.
                        if (ReplaceMergeFields(xml, values))
                        {
                            using (Stream partStream = part.GetStream(FileMode.Create, FileAccess.Write))
                            {
                                xml.Save(partStream);
                            }
                        }
                    }
                }

                // The stream is read after the package's using block, because disposing the
                // package flushes the changed parts into it.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns the merge fields of the template, once per name, in document order.
        /// </summary>
        public DocumentFieldCollection GetPlaceholders(byte[] template)
        {
            // Order is by part (body, then headers and footers), and within each part simple
            // fields come before field-code fields. The first spelling of a name is the one kept.
            var placeholders = new DocumentFieldCollection();
            using (var stream = new MemoryStream(template))
            using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart part in GetTextParts(package))
                {
                    XDocument xml;
                    using (Stream partStream = part.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        xml = XDocument.Load(partStream);
                    }

                    foreach (string name in GetFieldInstructions(xml).Select(GetMergeFieldName).Where(n => n != null))
                    {
                        if (!placeholders.Any(p => string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase)))
                        {
                            placeholders.Add(new DocumentField { Name = name });
                        }
                    }
                }
            }

            return placeholders;
        }

        /// <summary>
        /// Renders the text of the document as HTML: one paragraph element per Word paragraph and
        /// one table per Word table; formatting is not carried over.
        /// </summary>
        public string ConvertDocxToHTML(string templatePath, byte[] document)
        {
            var html = new StringBuilder("<html><body>");
            using (var stream = new MemoryStream(document))
            using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
            {
                PackagePart main = GetMainPart(package);
                XDocument xml;
                using (Stream partStream = main.GetStream(FileMode.Open, FileAccess.Read))
                {
                    xml = XDocument.Load(partStream);
                }

                // Only the body of the main part is rendered; headers and footers are left out.
                XElement body = xml.Root.Element(W + "body");
                if (body != null)
                {
                    AppendHtml(body, html);
                }
            }

            html.Append("</body></html>");
            return html.ToString();
        }

        private static void AppendHtml(XElement container, StringBuilder html)
        {
            foreach (XElement element in container.Elements())
            {
                if (element.Name == W + "p")
                {
                    // Paragraph text is every w:t descendant joined without separators and then
                    // HTML-encoded, so markup characters in the document come out as text.
                    html.Append("<p>").Append(System.Web.HttpUtility.HtmlEncode(string.Concat(element.Descendants(W + "t").Select(t => t.Value)))).Append("</p>");
                }
                else if (element.Name == W + "tbl")
                {
                    html.Append("<table>");
                    foreach (XElement row in element.Elements(W + "tr"))
                    {
                        html.Append("<tr>");
                        foreach (XElement cell in row.Elements(W + "tc"))
                        {
                            html.Append("<td>");
                            // Cells recurse, so paragraphs and nested tables inside a cell are
                            // rendered inside its td.
                            AppendHtml(cell, html);
                            html.Append("</td>");
                        }

                        html.Append("</tr>");
                    }

                    html.Append("</table>");
                }
                else if (element.Name == W + "sdt")
                {
                    // Content controls are unwrapped and their content is rendered in place;
                    // elements other than paragraphs, tables and content controls produce no
                    // output.
                    XElement content = element.Element(W + "sdtContent");
                    if (content != null)
                    {
                        AppendHtml(content, html);
                    }
                }
            }
        }

        private static PackagePart GetMainPart(Package package)
        {
            // Takes the first officeDocument relationship; a package without one raises
            // InvalidInputParameter.
            PackageRelationship relationship = package.GetRelationshipsByType(OfficeDocumentRelationshipType).FirstOrDefault();
            if (relationship == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameter);
            }

            // Package-level relationship targets are resolved against the package root "/".
            return package.GetPart(PackUriHelper.ResolvePartUri(new System.Uri("/", System.UriKind.Relative), relationship.TargetUri));
        }

        // The document body, then its headers and footers.
        private static IEnumerable<PackagePart> GetTextParts(Package package)
        {
            // This is an iterator, so the main part is looked up only when enumeration starts, not
            // when the method is called.
            PackagePart main = GetMainPart(package);
            yield return main;
            // The relationships are copied first so that enumeration does not run over the live
            // collection while callers read and rewrite parts.
            foreach (PackageRelationship relationship in main.GetRelationships().ToList())
            {
                // External targets are skipped, and relationship types are matched only by their
                // header or footer suffix.
                if (relationship.TargetMode == TargetMode.Internal
                    && (relationship.RelationshipType.EndsWith("/header", System.StringComparison.Ordinal) || relationship.RelationshipType.EndsWith("/footer", System.StringComparison.Ordinal)))
                {
                    yield return package.GetPart(PackUriHelper.ResolvePartUri(main.Uri, relationship.TargetUri));
                }
            }
        }

        private static IEnumerable<string> GetFieldInstructions(XDocument xml)
        {
            foreach (XElement simpleField in xml.Descendants(W + "fldSimple"))
            {
                // A fldSimple element without an instr attribute yields null, which
                // GetMergeFieldName turns into null.
                yield return (string)simpleField.Attribute(W + "instr");
            }

            // Only direct w:r children of a paragraph are scanned, so field runs nested inside
            // other elements are not seen here.
            foreach (XElement paragraph in xml.Descendants(W + "p"))
            {
                StringBuilder instruction = null;
                foreach (XElement run in paragraph.Elements(W + "r"))
                {
                    string fieldCharType = (string)run.Element(W + "fldChar")?.Attribute(W + "fldCharType");
                    if (fieldCharType == "begin")
                    {
                        // A second begin before any separate or end throws away the text gathered
                        // so far and starts again.
                        instruction = new StringBuilder();
                    }
                    else if (fieldCharType == "separate" || fieldCharType == "end")
                    {
                        if (instruction != null)
                        {
                            // The instruction is yielded at separate, and the buffer is cleared,
                            // so the end that follows yields nothing and each field is reported
                            // once.
                            yield return instruction.ToString();
                        }

                        instruction = null;
                    }
                    else if (instruction != null)
                    {
                        instruction.Append(string.Concat(run.Elements(W + "instrText").Select(t => t.Value)));
                    }
                }
            }
        }

        // " MERGEFIELD  Name \* MERGEFORMAT " gives Name; any other field gives null.
        private static string GetMergeFieldName(string instruction)
        {
            if (string.IsNullOrWhiteSpace(instruction))
            {
                return null;
            }

            // Splits on spaces only, so MERGEFIELD "City" \* MERGEFORMAT gives the parts
            // MERGEFIELD, "City", \* and MERGEFORMAT, and the name City once the quotes are
            // trimmed.
            string[] parts = instruction.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2 || !string.Equals(parts[0], "MERGEFIELD", System.StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return parts[1].Trim('"');
        }

        private static XElement CreateTextRun(XElement runProperties, string value)
        {
            // The run properties are deep-copied so the new text keeps the field's formatting;
            // xml:space preserve keeps any leading or trailing spaces in the value.
            var run = new XElement(W + "r");
            if (runProperties != null)
            {
                run.Add(new XElement(runProperties));
            }

            run.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), value));
            return run;
        }

        private static bool ReplaceMergeFields(XDocument xml, IDictionary<string, string> values)
        {
            bool changed = false;
            // The list is a snapshot, because ReplaceWith changes the tree while it is being
            // walked. The formatting comes from the first rPr anywhere in the field.
            foreach (XElement simpleField in xml.Descendants(W + "fldSimple").ToList())
            {
                string name = GetMergeFieldName((string)simpleField.Attribute(W + "instr"));
                string value;
                if (name != null && values.TryGetValue(name, out value))
                {
                    XElement runProperties = simpleField.Descendants(W + "rPr").FirstOrDefault();
                    simpleField.ReplaceWith(CreateTextRun(runProperties, value));
                    changed = true;
                }
            }

            foreach (XElement paragraph in xml.Descendants(W + "p").ToList())
            {
                // The run list is a copy, so its indexes stay valid while runs are removed from
                // the paragraph.
                List<XElement> runs = paragraph.Elements(W + "r").ToList();
                for (int begin = 0; begin < runs.Count; begin++)
                {
                    if ((string)runs[begin].Element(W + "fldChar")?.Attribute(W + "fldCharType") != "begin")
                    {
                        continue;
                    }

                    // Takes the first end at or after begin; if a paragraph has a begin with no
                    // end, the rest of that paragraph is left as it is.
                    int end = runs.FindIndex(begin, r => (string)r.Element(W + "fldChar")?.Attribute(W + "fldCharType") == "end");
                    if (end < 0)
                    {
                        break;
                    }

                    // Searches for separate only between begin and the run before end; without
                    // one, the instruction runs up to end.
                    int separate = runs.FindIndex(begin, end - begin, r => (string)r.Element(W + "fldChar")?.Attribute(W + "fldCharType") == "separate");
                    int instructionEnd = separate >= 0 ? separate : end;
                    // For begin 2, separate 4 and end 6, Skip(3).Take(1) reads the instrText of
                    // run 3 only.
                    string instruction = string.Concat(runs.Skip(begin + 1).Take(instructionEnd - begin - 1).SelectMany(r => r.Elements(W + "instrText")).Select(t => t.Value));
                    string name = GetMergeFieldName(instruction);
                    string value;
                    if (name != null && values.TryGetValue(name, out value))
                    {
                        XElement runProperties = runs[begin].Element(W + "rPr");
                        // The new run goes in before begin, and then every run from begin through
                        // end, including the old result text, is removed.
                        runs[begin].AddBeforeSelf(CreateTextRun(runProperties, value));
                        for (int i = begin; i <= end; i++)
                        {
                            runs[i].Remove();
                        }

                        changed = true;
                    }

                    // Scanning resumes after this field, because the loop's increment moves begin
                    // to end + 1, whether or not the field was replaced.
                    begin = end;
                }
            }

            return changed;
        }
    }
}
