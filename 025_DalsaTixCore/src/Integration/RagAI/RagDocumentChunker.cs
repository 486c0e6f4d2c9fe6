/*
 * Splits extracted document content into text chunks for retrieval and returns them as lists
 * indexed from zero, choosing how to split from server settings. GetChunks reads the configuration
 * for the document's type and MIME type, then passes the document object model to a section, page
 * or fixed-size builder, which walks paragraphs, lines or words respectively. Each builder grows a
 * StringBuilder buffer and a bounding box through PopulateCoordinatesFromPolygon, and passes both
 * by reference to AddChunksToDictionary, which stores a chunk, resets the buffer and box, and
 * seeds the buffer with overlap text. Non-document response text is instead cut into fixed windows
 * and split again on "##" markers. NormalizeText cleans the content of every chunk produced.
 */
using Agility.Common.Validation;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// The three document builders share one state convention: a text buffer, a chunk heading that
    /// starts as an empty string, and a box whose corners start at 1, 1, 0, 0, meaning no polygon
    /// has been seen yet.
    /// </summary>
    public class RagDocumentChunker
    {
        /// <summary>
        /// constructor
        /// </summary>
        public RagDocumentChunker()
        {
        }

        /// <summary>
        /// Create Embedding Object for given chunk.
        /// </summary>
        /// <param name="aiRagIntegrationSettings"></param>
        /// <param name="chunk"></param>
        /// <param name="settings"></param>
        /// <param name="analysedOutput"></param>
        /// <returns></returns>
        public virtual RagOutput CreateEmbeddingObject(AIRagIntegrationSettings aiRagIntegrationSettings, String chunk,
            AddUpdateDocsRagActivitySettings settings, RagOutput analysedOutput, AIProxyServiceInfo aiProxyServiceInfo)
        {
            return new RagOutput();
        }

        /// <summary>
        /// get/generate Document object model for Document.
        /// </summary>
        /// <param name="analysedOutput"></param>
        /// <param name="aiRagIntegrationSettings"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public virtual RagOutput GetDocumentObjectModel(RagOutput analysedOutput, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings)
        {
            return new RagOutput();
        }

        /// <summary>
        /// Get the chunks for the Rag document.
        /// </summary>
        /// <param name="documentObjectModelData"></param>
        /// <param name="ragSourceDocumentData"></param>
        /// <returns></returns>
        public List<RagDocumentChunk> GetChunks(DocumentObjectModel documentObjectModelData, RagSourceDocumentData ragSourceDocumentData)
        {
            ArgumentValidator.ValidateForNotNull(nameof(documentObjectModelData), documentObjectModelData);
            ArgumentValidator.ValidateForNotNull(nameof(ragSourceDocumentData), ragSourceDocumentData);
            // Passing false selects the per-document lookup, so ragSourceDocumentData's type id
            // and MIME type decide which configuration is used.
            var chunkingConfiguration = GetChunkingConfiguration(ragSourceDocumentData, false);
            // The value is a percentage, and each builder passes it on as overlapSize.
            int overlapPercentage = chunkingConfiguration.OverlappingCharactersPercentage;
            var chunkList = new List<RagDocumentChunk>();
            // A chunking type not listed here matches no case, and the method returns the empty
            // list created above.
            switch (chunkingConfiguration.ChunkingType)
            {
                case Core.Model.Enumerations.DocumentChunkingType.Section:
                    chunkList = CreateSectionChunks(documentObjectModelData, overlapPercentage, ragSourceDocumentData.DocumentMimeType);
                    break;
                case Core.Model.Enumerations.DocumentChunkingType.Page:
                    chunkList = CreatePageChunks(documentObjectModelData, overlapPercentage);
                    break;
                case Core.Model.Enumerations.DocumentChunkingType.FixedSize:
                    chunkList = CreateFixedSizeChunks(documentObjectModelData, chunkingConfiguration.MaximumChunkSize, overlapPercentage, ragSourceDocumentData.DocumentMimeType);
                    break;
            }
            return chunkList;
        }

        /// <summary>
        /// Get the chunks for the Rag non document data.
        /// </summary>
        /// <param name="ragOutput"></param>
        /// <returns></returns>
        public List<RagDocumentChunk> GetNonDocumentDataChunks(RagOutput ragOutput)
        {
            ArgumentValidator.ValidateForNotNull(nameof(ragOutput), ragOutput);
            // Passing true returns before the document argument is read, so the null passed here
            // is not dereferenced.
            var chunkingConfiguration = GetChunkingConfiguration(null, true);

            var chunkList = new List<RagDocumentChunk>();
            // The overlap length is set only when the percentage is positive; otherwise it stays 0
            // and every window's overlap text is empty.
            double chunkOverlapLength = 0;
            String overlappingText;
            String chunkContent = string.Empty;
            int startIndex = 0;
            // Each window is the overlap carried from the previous window plus up to
            // MaximumChunkSize new characters. With size 1000, 10 percent and 2500 characters, the
            // windows hold 1000, 100+1000 and 110+500 characters, and the overlaps carried forward
            // are 100, 110 and 61.
            while (startIndex < ragOutput.ResponseText.Length)
            {
                int actualLength = Math.Min((int)chunkingConfiguration.MaximumChunkSize, ragOutput.ResponseText.Length - startIndex);
                chunkContent += ragOutput.ResponseText.Substring(startIndex, actualLength);
                if (chunkingConfiguration.OverlappingCharactersPercentage > 0)
                {
                    chunkOverlapLength = chunkContent.Length * (chunkingConfiguration.OverlappingCharactersPercentage / 100.0);
                }
                // The overlap is the tail of the combined window, truncated to a whole number of
                // characters, so 10 percent of 610 characters keeps the last 61.
                overlappingText = chunkContent.Substring(chunkContent.Length - (int)chunkOverlapLength);

                // One window can add several chunks, one per "##"-separated segment, and Index is
                // the running count of the list, so numbering stays continuous across windows.
                foreach (var text in Regex.Split(chunkContent, "##"))
                {
                    var normalizedContent = NormalizeText($"{text}");
                    chunkList.Add(new RagDocumentChunk
                    {
                        Index = chunkList.Count,
                        Title = "raw",
                        Content = normalizedContent
                    });
                }
                // The overlap goes into the next window before it is split, so the carried text
                // reappears at the start of that window's first segment.
                chunkContent = overlappingText;
                // The start moves by the full configured size, not by the characters taken,
                // because the overlap is carried in chunkContent rather than by re-reading the
                // source.
                startIndex += chunkingConfiguration.MaximumChunkSize;
            }
            return chunkList;
        }

        /// <summary>
        /// Get the Chunking configuration for the Rag Source Document Data.
        /// </summary>
        /// <param name="ragSourceDocumentData"></param>
        /// <param name="isNonDocumentData"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods",
             Justification = "Suppression for demonstration purposes")]
        public ChunkingConfiguration GetChunkingConfiguration(RagSourceDocumentData ragSourceDocumentData, bool isNonDocumentData)
        {
            var serverReader = new ServerReader();
            // The chunking settings are read from the server on every call through a new
            // ServerReader; there is no caching here.
            var mimeTypeChunkingConfiguration = serverReader.GetServerSettings3((short)ServerSettingsSection.ChunkingSettings).ServerSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration;
            if (isNonDocumentData)
            {
                return mimeTypeChunkingConfiguration.NonCaptureDataConfiguration;
            }

            ChunkingConfiguration chunkingConfiguration = null;

            // A blank or missing document type id skips the per-type lookup and goes straight to
            // the general configuration below.
            if (!string.IsNullOrWhiteSpace(ragSourceDocumentData.DocumentTypeId))
            {
                if (mimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations != null &&
                    mimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations.Count > 0)
                {
                    // The first per-type entry whose identity id equals the document's type id
                    // wins, compared with ordinal string equality.
                    var documentTypeConfiguration = mimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations.FirstOrDefault(item => item.DocumentTypeIdentity.Id == ragSourceDocumentData.DocumentTypeId);
                    if (documentTypeConfiguration != null)
                    {
                        // Only the "DOCX" MIME type, compared case-insensitively, takes the Word
                        // configuration; every other type takes the default one.
                        if (ragSourceDocumentData.DocumentMimeType.ToUpperInvariant() == "DOCX")
                        {
                            chunkingConfiguration = documentTypeConfiguration.WordChunkingConfiguration;
                        }
                        else
                        {
                            chunkingConfiguration = documentTypeConfiguration.DefaultChunkingConfiguration;
                        }
                    }
                }
            }

            // The fallback also runs when a per-type entry matched but the configuration it
            // selected is null, so a partial per-type entry still falls back to the general
            // settings.
            if (chunkingConfiguration == null)
            {
                if (ragSourceDocumentData.DocumentMimeType.ToUpperInvariant() == "DOCX")
                {
                    chunkingConfiguration = mimeTypeChunkingConfiguration.WordChunkingConfiguration;
                }
                else
                {
                    chunkingConfiguration = mimeTypeChunkingConfiguration.DefaultChunkingConfiguration;
                }
            }

            return chunkingConfiguration;
        }

        /// <summary>
        /// Split the page into sections of the given length.
        /// </summary>
        /// <param name="documentObjectModelData"></param>
        /// <returns></returns>
        private List<RagDocumentChunk> CreateSectionChunks(DocumentObjectModel documentObjectModelData, int overlapSize, String mimeType)
        {
            // The keys are positions in the paragraphs list, which are the same numbers that
            // "/paragraphs/N" element references use, so AddParagraph can replace a long paragraph
            // with its pieces.
            var overflowedParaGraphs = new Dictionary<int, List<Paragraph>>();

            // The section builder uses a fixed limit of 32000 characters and does not read
            // MaximumChunkSize from the configuration.
            int chunkLength = 32000;
            var coordinatesUnit = GetCoordinatesUnit(documentObjectModelData);

            //Get overflowed paragraphs and store them by paragraph index
            for (int i = 0; i < documentObjectModelData.paragraphs.Count; i++)
            {
                var para = documentObjectModelData.paragraphs[i];
                // Only paragraphs with at least one bounding region are pre-split; a longer
                // paragraph without regions is kept whole and reaches the flush logic below as a
                // single oversized paragraph.
                if (para.boundingRegions != null && para.boundingRegions.Count > 0 && para.content.Length > chunkLength)
                {
                    // Every piece copies the first region's polygon, so all pieces of one
                    // paragraph report the same box.
                    overflowedParaGraphs.Add(i, SplitParagraphContentIntoChunks(para.content, chunkLength, overlapSize, para.boundingRegions[0].polygon));
                }
            }

            var sectionChunkData = new Dictionary<string, RagDocumentChunk>();

            List<DocumentSection> sections = new List<DocumentSection>();
            for (int sectionIndex = 0; sectionIndex < documentObjectModelData.sections.Count; sectionIndex++)
            {
                var section = documentObjectModelData.sections[sectionIndex];
                // The section is appended before its elements are walked because AddParagraph
                // always writes into the last section in the list.
                sections.Add(new DocumentSection() { SectionId = sectionIndex });
                AddSectionElements(documentObjectModelData, sectionIndex, section, overflowedParaGraphs, ref sections);
            }

            float minX = 1;
            float minY = 1;
            float urX = 0;
            float urY = 0;
            String chunkHeading = string.Empty;
            StringBuilder chunkContent = new StringBuilder();
            for (int sectionIndex = 0; sectionIndex < sections.Count; sectionIndex++)
            {
                var currentSection = sections[sectionIndex];

                for (int pageIndex = 0; pageIndex < currentSection.Paragraphs.Keys.Count; pageIndex++)
                {
                    // Pages are visited in the order the section's dictionary enumerates its keys,
                    // and each key is a page number taken from a paragraph's bounding region.
                    var pageNumber = currentSection.Paragraphs.Keys.ElementAt(pageIndex);

                    for (int paraIndex = 0; paraIndex < currentSection.Paragraphs[pageNumber].Paragraphs.Count; paraIndex++)
                    {
                        var paragraph = currentSection.Paragraphs[pageNumber].Paragraphs[paraIndex];
                        if (paragraph.boundingRegions != null && paragraph.boundingRegions.Count > 0)
                        {
                            // The box is widened before the flush decision, so a flushed chunk's
                            // box also covers the paragraph that triggered the flush. When that
                            // paragraph is retried, it widens the new chunk's freshly reset box as
                            // well.
                            PopulateCoordinatesFromPolygon(paragraph.boundingRegions[0].polygon, ref minX, ref minY, ref urX, ref urY);
                        }

                        // The buffer plus the next paragraph decides whether to flush first, so a
                        // chunk never grows past the limit by appending. A paragraph over the
                        // limit on its own is added whole after the flush, and an empty buffer
                        // before it is not flushed as an empty chunk.
                        var sectionContent = chunkContent?.ToString() + paragraph.content;
                        if (sectionContent.Length > chunkLength && (paragraph.content.Length <= chunkLength || !string.IsNullOrWhiteSpace(chunkContent.ToString())))
                        {
                            // sectionIndex is passed as the chunk index, so the next chunk's title
                            // begins with the section number; pageNumber is recorded in the
                            // flushed chunk's coordinates.
                            AddChunksToDictionary(sectionChunkData, sectionIndex, pageNumber, overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                            //Need to decrement paraIndex as current paragraph has not been processed yet.
                            if (paragraph.content.Length <= chunkLength)
                            {
                                // After the flush the buffer holds only overlap text, so the
                                // retried paragraph is compared again against that shorter buffer.
                                paraIndex--;
                            }
                            else
                            {
                                chunkContent.Append(paragraph.content + Environment.NewLine);
                            }
                        }
                        else
                        {
                            chunkContent.Append(paragraph.content + Environment.NewLine);
                        }
                    }

                    // Each page's remaining text is emitted at the end of that page, and its
                    // overlap is carried into the buffer for the next page. A buffer holding only
                    // whitespace is not flushed and is carried forward.
                    if (!string.IsNullOrWhiteSpace(chunkContent.ToString()))
                    {
                        AddChunksToDictionary(sectionChunkData, sectionIndex, pageNumber, overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                    }
                }
            }
            // The MIME type decides whether the stored coordinates survive the conversion into the
            // list.
            var chunkList = ConvertChunkDictionaryToList(mimeType, sectionChunkData);
            return chunkList;
        }

        /// <summary>
        /// Converts chunkDictionary into chunklist
        /// </summary>
        /// <param name="mimeType"></param>
        /// <param name="chunkDic"></param>
        /// <returns></returns>
        private List<RagDocumentChunk> ConvertChunkDictionaryToList(string mimeType, Dictionary<string, RagDocumentChunk> chunkDic)
        {
            var chunkList = new List<RagDocumentChunk>();
            // Indexes are reassigned from zero in the order the dictionary enumerates its keys,
            // which are the chunk titles.
            foreach (var key in chunkDic.Keys)
            {
                var item = new RagDocumentChunk
                {
                    Index = chunkList.Count,
                    Content = chunkDic[key].Content,
                    Title = chunkDic[key].Title,
                    Coordinates = (mimeType.ToUpperInvariant() == "DOCX" || mimeType.ToUpperInvariant() == "PPTX"
                    || mimeType.ToUpperInvariant() == "XLSX" || mimeType.ToUpperInvariant() == "HTML") ? null : chunkDic[key].Coordinates
                };
                chunkList.Add(item);
            }

            return chunkList;
        }

        /// <summary>
        /// Splits the paragraph content into several smaller chunks and returns the chunks as a List of paragraphs.
        /// </summary>
        /// <param name="paragraphContent"></param>
        /// <param name="chunkSize"></param>
        /// <param name="overlapSize"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        private List<Paragraph> SplitParagraphContentIntoChunks(string paragraphContent, int chunkSize,
            int overlapSize, List<double> polygon)
        {
            // An empty or null paragraph is rejected, and the only caller passes content longer
            // than the chunk limit.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(paragraphContent), paragraphContent);
            ArgumentValidator.ValidateForNotNull(nameof(polygon), polygon);
            // This holds the content length, and the loop steps through it piece by piece.
            int totalChunks = paragraphContent.Length;
            List<Paragraph> paragraphList = new List<Paragraph>();
            for (int startIndex = 0; startIndex < totalChunks; )
            {
                // The first piece takes chunkSize characters and later pieces take chunkSize minus
                // overlapSize, and the start moves by the length taken. With 70000 characters,
                // 32000 and 10, the pieces are 0..32000, 32000..63990 and 63990..70000.
                String chunkText = paragraphContent.Substring(startIndex,
                    Math.Min(startIndex == 0 ? chunkSize : (chunkSize - overlapSize),
                    paragraphContent.Length - startIndex));
                // Each piece is a new Paragraph holding one span whose length is the piece's
                // length; the span carries no offset and the region carries no page number.
                paragraphList.Add(new Paragraph
                {
                    boundingRegions = new List<BoundingRegion>()
                    {
                        new BoundingRegion()
                        {
                            polygon = polygon
                        }
                    },
                    content = chunkText,
                    spans = new List<Span>()
                    {
                        new Span()
                        {
                            length = chunkText.Length
                        }
                    }
                });
                // The start moves by the length actually taken, so the last, shorter piece ends
                // the loop exactly at the content length.
                startIndex += chunkText.Length;
            }

            return paragraphList;
        }

        /// <summary>
        /// Split the page into sections of the given length.
        /// </summary>
        /// <param name="documentObjectModelData"></param>
        /// <param name="chunkLength"></param>
        /// <param name="overlapSize"></param>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private List<RagDocumentChunk> CreateFixedSizeChunks(DocumentObjectModel documentObjectModelData, int chunkLength, int overlapSize, String mimeType)
        {
            float minX = 1;
            float minY = 1;
            float urX = 0;
            float urY = 0;

            StringBuilder chunkContent = new StringBuilder();

            var chunkDic = new Dictionary<string, RagDocumentChunk>();

            var coordinatesUnit = GetCoordinatesUnit(documentObjectModelData);

            String chunkHeading = string.Empty;

            for (int pageIndex = 0; pageIndex < documentObjectModelData.pages.Count; pageIndex++)
            {
                var page = documentObjectModelData.pages[pageIndex];
                // Despite its name, lineIndex counts words on the page; the fixed-size builder
                // works word by word.
                for (int lineIndex = 0; lineIndex < page.words.Count; lineIndex++)
                {
                    var word = documentObjectModelData.pages[pageIndex].words[lineIndex];
                    PopulateCoordinatesFromPolygon(word.polygon, ref minX, ref minY, ref urX, ref urY);

                    // Each word is normalized on its own and followed by one space, so the buffer
                    // is a space-joined list of cleaned words.
                    var lineContent = NormalizeText(page.words[lineIndex].content) + " ";
                    chunkContent.Append(lineContent);

                    // The check runs after appending, so a chunk can pass the limit by up to one
                    // word. With a limit of 100, a 98-character buffer plus "word " reaches 103
                    // and is flushed at 103 characters.
                    if (chunkContent.Length > chunkLength)
                    {
                        // The word index is used only as the prefix of the next chunk's title; the
                        // page number is stored 1-based.
                        AddChunksToDictionary(chunkDic, lineIndex, (pageIndex + 1), overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                    }
                }
                //Adding the left-over lines in Page as a chunk.
                if (chunkContent.Length > 0)
                {
                    // The page-end chunk may consist only of overlap carried from a flush earlier
                    // on the same page, because any non-empty buffer is emitted here.
                    AddChunksToDictionary(chunkDic, 1, (pageIndex + 1), overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                }
            }

            var chunkList = ConvertChunkDictionaryToList(mimeType, chunkDic);

            return chunkList;
        }

        /// <summary>
        /// Used for single words and lines as they are appended, and again on each whole buffer
        /// when a chunk is stored, so content passes through it more than once.
        /// </summary>
        public string NormalizeText(string content)
        {
            content = Regex.Replace(content, @"\s+", " ").Trim();
            // In this pattern the period is escaped, so only a literal period followed by " ," is
            // removed.
            content = Regex.Replace(content, @"\. ,", "");
            // A single pass of Replace works on non-overlapping matches, so "..." becomes "..",
            // not ".".
            content = content.Replace("..", ".");
            content = content.Replace(". .", ".");
            // Only the first two entries are the control characters bell and backspace; the others
            // beginning with a double backslash are two-character texts such as a backslash
            // followed by "n". They are replaced before the lone backslash, so the letter is
            // removed too. For example, the text a\nb, c/d becomes "a b c d". Matching is
            // case-sensitive, so a backslash followed by "N" loses only the backslash.
            string[] repeatedChars = { "\a", "\b", "\\c", "\\d", "\\e", "\\f", "\\g", "\\h", "\\i", "\\j", "\\k", "\\l", "\\m", "\\n", "\\o", "\\p", "\\q", "\\r", "\\s", "\\t", "\\u", "\\v", "\\w", "\\x", "\\y", "\\z", @"\", @"/", Environment.NewLine, "\"", "," };
            foreach (string chr in repeatedChars)
            {
                content = content.Replace(chr, " ");
            }
            // The replacements above leave runs of spaces, which are collapsed again and trimmed.
            content = Regex.Replace(content, @"\s+", " ").Trim();
            return content;
        }

        /// <summary>
        /// Splits the chunks according to Page Data from the azure document.
        /// </summary>
        /// <param name="documentObjectModelData"></param>
        /// <param name="overlapSize"></param>
        /// <returns></returns>
        private List<RagDocumentChunk> CreatePageChunks(DocumentObjectModel documentObjectModelData, int overlapSize)
        {
            // The page builder uses a fixed limit of 32000 characters and walks lines rather than
            // words.
            int chunkLength = 32000;
            List<RagDocumentChunk> chunkList = new List<RagDocumentChunk>();

            float minX = 1;
            float minY = 1;
            float urX = 0;
            float urY = 0;
            StringBuilder chunkContent = new StringBuilder();
            var chunkDic = new Dictionary<string, RagDocumentChunk>();
            String chunkHeading = string.Empty;

            var coordinatesUnit = GetCoordinatesUnit(documentObjectModelData);

            //For Page Chunks, As Pages are already chunked by the Data Extractors.
            for (int pageIndex = 0; pageIndex < documentObjectModelData.pages.Count; pageIndex++)
            {
                var page = documentObjectModelData.pages[pageIndex];
                for (int lineIndex = 0; lineIndex < page.lines.Count; lineIndex++)
                {
                    var line = documentObjectModelData.pages[pageIndex].lines[lineIndex];
                    PopulateCoordinatesFromPolygon(line.polygon, ref minX, ref minY, ref urX, ref urY);
                    var lineContent = NormalizeText(page.lines[lineIndex].content) + " ";
                    chunkContent.Append(lineContent);
                    // As in the fixed-size builder, the flush happens after appending, so a chunk
                    // can exceed the limit by one line before it is emitted.
                    if (chunkContent.Length > chunkLength)
                    {
                        AddChunksToDictionary(chunkDic, lineIndex, (pageIndex + 1), overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                    }
                }

                //Adding the left-over lines in Page as a chunk.
                if (chunkContent.Length > 0)
                {
                    AddChunksToDictionary(chunkDic, 1, (pageIndex + 1), overlapSize, ref chunkContent, ref chunkHeading, ref minX, ref minY, ref urX, ref urY, coordinatesUnit);
                }
            }

            // Unlike ConvertChunkDictionaryToList, this copy keeps the coordinates for every MIME
            // type.
            foreach (var key in chunkDic.Keys)
            {
                chunkList.Add(new RagDocumentChunk
                {
                    Index = chunkList.Count,
                    Content = chunkDic[key].Content,
                    Title = chunkDic[key].Title,
                    Coordinates = chunkDic[key].Coordinates
                });
            }


            return chunkList;
        }

        /// <summary>
        /// Stores the current buffer as one chunk under the current heading, then replaces the
        /// caller's buffer, heading and box through the ref parameters. The new buffer starts with
        /// the overlap tail of the old one, unnormalized. The callers' flush and retry logic
        /// depends on this reset.
        /// </summary>
        private void AddChunksToDictionary(Dictionary<string, RagDocumentChunk> dict, int chunkIndex, int pageIndex, int overlapSize, ref StringBuilder chunkContent, ref String chunkHeading, ref float minX, ref float minY, ref float maxX, ref float maxY, CoordinatesUnit coordinatesUnit)
        {
            var overlappingText = string.Empty;
            double chunkOverlapLength = 0;
            // The buffer length is compared with the percentage value itself. For a buffer of
            // 32005 characters and 10 percent, the overlap is the last 3200 characters, since
            // 3200.5 is truncated.
            if (chunkContent.Length > overlapSize)
            {
                if (overlapSize > 0)
                {
                    chunkOverlapLength = chunkContent.ToString().Length * (overlapSize / 100.0);
                }
                // With a percentage of 0, the length stays 0 and Substring at the end of the
                // string yields an empty overlap.
                overlappingText = chunkContent.ToString().Substring(chunkContent.ToString().Length - (int)chunkOverlapLength);
            }
            // The box is stored as the top-left corner plus width and height, taken from the
            // minimum and maximum corners gathered so far.
            double height = maxY - minY;
            double width = maxX - minX;
            double x = minX;
            double y = minY;

            // Only the stored content is normalized; the overlap text carried forward keeps the
            // buffer's original form.
            RagDocumentChunk chunk = new RagDocumentChunk
            {
                Content = NormalizeText(chunkContent.ToString()),
                Title = chunkHeading,
                Coordinates = new DocumentChunkCoordinates
                {
                    XPosition = x.ToString("G17", CultureInfo.InvariantCulture),
                    YPosition = y.ToString("G17", CultureInfo.InvariantCulture),
                    PageIndex = pageIndex,
                    Height = height.ToString("G17", CultureInfo.InvariantCulture),
                    Width = width.ToString("G17", CultureInfo.InvariantCulture),
                    Unit = coordinatesUnit.ToString(),
                }
            };
            // The first chunk of each builder run is keyed and titled with the empty heading, and
            // later headings contain a new GUID, so keys differ. Dictionary.Add throws on a
            // duplicate key.
            dict.Add(chunkHeading, chunk);

            // The heading created here becomes the title of the next chunk, not the one just
            // stored.
            InitializeChunkParameters(chunkIndex, out chunkContent, out minX, out minY, out maxX, out maxY, out chunkHeading);
            chunkContent.Append(overlappingText);
        }

        /// <summary>
        /// Only the first page's unit is checked: a case-insensitive "Pixel" gives Pixel, and
        /// anything else, including no pages or no unit, gives Inch.
        /// </summary>
        private CoordinatesUnit GetCoordinatesUnit(DocumentObjectModel documentObjectModelData)
        {
            var coordinatesUnit = CoordinatesUnit.Inch;
            if (documentObjectModelData.pages.Count > 0 && documentObjectModelData.pages[0].unit != null)
            {
                if (documentObjectModelData.pages[0].unit.ToUpperInvariant() == CoordinatesUnit.Pixel.ToString().ToUpperInvariant())
                {
                    coordinatesUnit = CoordinatesUnit.Pixel;
                }
            }
            return coordinatesUnit;
        }

        /// <summary>
        /// The heading has the form index-GUID, for example "3-" followed by a new GUID, and the
        /// box returns to the 1, 1, 0, 0 starting values.
        /// </summary>
        private void InitializeChunkParameters(int chunkIndex, out StringBuilder chunkContent, out float minX, out float minY, out float maxX, out float maxY, out string chunkHeading)
        {
            chunkContent = new StringBuilder();

            minX = 1;
            minY = 1;
            maxX = 0;
            maxY = 0;

            chunkHeading = $"{chunkIndex}-{Guid.NewGuid()}";
        }

        /// <summary>
        /// The polygon is read as four x, y points in eight values, with even positions as x and
        /// odd positions as y, so it needs at least eight entries. For 2,3,5,3,5,4,2,4 the box
        /// becomes x 2 to 5 and y 3 to 4, giving width 3 and height 1.
        /// </summary>
        private void PopulateCoordinatesFromPolygon(List<double> polygon, ref float minX, ref float minY, ref float maxX, ref float maxY)
        {
            if (polygon != null && polygon.Count > 0)
            {
                // The starting value of 1 for both minimums means no point has been seen yet.
                // Without seeding them from the first point, the minimums could never rise above
                // 1.
                if (minX == 1 && minY == 1)
                {
                    minX = (float)polygon[0];
                    minY = (float)polygon[1];
                }
                for (int i = 0; i < 8; i++)
                {
                    if (i % 2 == 0)
                    {
                        maxX = Math.Max(maxX, (float)polygon[i]);
                        minX = Math.Min(minX, (float)polygon[i]);
                    }
                    else
                    {
                        maxY = Math.Max(maxY, (float)polygon[i]);
                        minY = Math.Min(minY, (float)polygon[i]);
                    }
                }
            }
        }

        /// <summary>
        /// currentElement is dynamic because sections, figures and table cells are all walked
        /// through their elements list of reference strings such as "/paragraphs/N". Paragraphs are
        /// added in reference order, and figures and tables are descended into recursively.
        /// </summary>
        private void AddSectionElements(DocumentObjectModel documentObjectModel, int sectionIndex, dynamic currentElement, Dictionary<int, List<Paragraph>> overflowedParaGraphs, ref List<DocumentSection> sections)
        {
            if (currentElement.elements != null)
            {
                for (int elementIndex = 0; elementIndex < currentElement.elements.Count; elementIndex++)
                {
                    // The paragraph check runs first, and a reference matching none of the three
                    // prefixes is ignored.
                    if (currentElement.elements[elementIndex].IndexOf("/paragraphs") >= 0)
                    {
                        AddParagraph(documentObjectModel, sectionIndex, currentElement.elements[elementIndex], overflowedParaGraphs, ref sections);
                    }
                    else if (currentElement.elements[elementIndex].IndexOf("/figures") >= 0)
                    {
                        // The number after the prefix is the position in the figures list; the
                        // figure's own elements are walked with the same section index.
                        int figureIndex = Convert.ToInt32(currentElement.elements[elementIndex].Replace("/figures/", string.Empty).Trim());
                        AddSectionElements(documentObjectModel, sectionIndex, documentObjectModel.figures[figureIndex], overflowedParaGraphs, ref sections);
                    }
                    else if (currentElement.elements[elementIndex].IndexOf("/tables") >= 0)
                    {
                        int tableIndex = Convert.ToInt32(currentElement.elements[elementIndex].Replace("/tables/", string.Empty).Trim());
                        // Each cell of the referenced table is walked in order, so table text
                        // enters the section cell by cell.
                        if (documentObjectModel.tables[tableIndex].cells != null)
                        {
                            for (int cellIndex = 0; cellIndex < documentObjectModel.tables[tableIndex].cells.Count; cellIndex++)
                            {
                                AddSectionElements(documentObjectModel, sectionIndex, documentObjectModel.tables[tableIndex].cells[cellIndex], overflowedParaGraphs, ref sections);
                            }
                        }
                    }
                }
            }
        }

        private void AddParagraph(DocumentObjectModel documentObjectModel, int sectionIndex, dynamic currentElement, Dictionary<int, List<Paragraph>> overflowedParaGraphs, ref List<DocumentSection> sections)
        {
            // A paragraph without a bounding region is placed on page 1.
            int pageNumber = 1;
            int index = Convert.ToInt32(currentElement.Replace("/paragraphs/", string.Empty).Trim());
            if (documentObjectModel.paragraphs.Count > 0)
            {
                if (documentObjectModel.paragraphs[index].boundingRegions != null && documentObjectModel.paragraphs[index].boundingRegions.Count > 0)
                {
                    pageNumber = documentObjectModel.paragraphs[index].boundingRegions[0].pageNumber;
                }
            }
            // The Id is set on the original paragraph even when its pre-split pieces are added in
            // its place.
            documentObjectModel.paragraphs[index].Id = index;

            //If the pagraph is once chunked, We will get it by its paragraphs index from the overflowedParagraph dictionary        
            if (overflowedParaGraphs.ContainsKey(index))
            {
                for (int chunkParaIndex = 0; chunkParaIndex < overflowedParaGraphs[index].Count; chunkParaIndex++)
                {
                    // Pieces of a split paragraph are added in order to the same page bucket of
                    // the section currently being built.
                    InternalAddParagraph(overflowedParaGraphs[index][chunkParaIndex], sections[sections.Count - 1], pageNumber);
                }
            }
            else
            {
                InternalAddParagraph(documentObjectModel.paragraphs[index], sections[sections.Count - 1], pageNumber);
            }
        }

        /// <summary>
        /// A page bucket is created the first time a paragraph for that page arrives in the
        /// section.
        /// </summary>
        private void InternalAddParagraph(Paragraph para, DocumentSection documentSection, int pageId)
        {
            if (!documentSection.Paragraphs.ContainsKey(pageId))
            {
                documentSection.Paragraphs.Add(pageId, new DocumentParagraphs());
            }
            documentSection.Paragraphs[pageId].Paragraphs.Add(para);
        }
    }
}
