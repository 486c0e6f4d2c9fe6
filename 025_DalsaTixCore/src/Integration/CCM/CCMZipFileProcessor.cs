/*
 * Reads document-pack archives and data-definition archives held as byte arrays, entirely in
 * memory. A pack's root manifest.xml is deserialized into a documentPack, which names the data
 * backbone file and the generated documents. Backbone extraction makes two passes over the same
 * archive: first it finds the file name in the manifest, then it reads that entry.
 * ExtractManifestFromDocumentPack returns the parsed manifest together with its raw text, and
 * ExtractDocumentFromDocumentPack takes a parsed manifest plus the original bytes to pull out one
 * template's rendered file. Each method opens its own read-only archive over a MemoryStream and
 * keeps no state.
 */
namespace DalsaTix.Core.Integration.CCM
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    
    /// <summary>
    /// Helper class to extract dataBackBone from zip file.
    /// </summary>
    public static class CCMZipFileProcessor
    {
        /// <summary>
        /// This is compared case-insensitively against an entry's FullName, so only a manifest at
        /// the archive root matches.
        /// </summary>
        private const string ManifestName = "manifest.xml";

        /// <summary>
        /// Extracts the data backbone from document pack.
        /// </summary>
        /// <param name="documentPackData">The document pack.</param>
        /// <returns>The data backbone.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        public static string ExtractDataBackboneFromDocumentPack(byte[] documentPackData)
        {    
            string fileContent = string.Empty;
            // This stays null when no manifest is found. String.Equals returns false for a null
            // argument, so the second pass then matches nothing and an empty string is returned.
            string databackboneFileName = null;

            using (MemoryStream stream = new MemoryStream(documentPackData))
            {
                using (ZipArchive documentPackZipFile = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in documentPackZipFile.Entries)
                    {
                        if (entry.FullName.Equals(ManifestName, StringComparison.OrdinalIgnoreCase))
                        {
                            string manifestXml = string.Empty;
                            using (Stream entryStream = entry.Open())
                            {
                                using (StreamReader reader = new StreamReader(entryStream))
                                {
                                    ////// Need to get file name of dataBackBone from manifest.xml
                                    manifestXml = reader.ReadToEnd();
                                    documentPack manifestData = (documentPack)XmlConverter.ConvertFromXml(manifestXml, typeof(documentPack));
                                    if (manifestData != null)
                                    {
                                        databackboneFileName = manifestData.databackbone;
                                        // Only the part after the last backslash is kept, so it
                                        // can be matched against entry names whatever folder the
                                        // entry sits in. For example, "data\backbone.xml" becomes
                                        // "backbone.xml".
                                        int fileNameStart = databackboneFileName.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase);
                                        if (fileNameStart != -1)
                                        {
                                            databackboneFileName = databackboneFileName.Substring(fileNameStart + 1);
                                        }

                                        // The scan leaves the entry loop once a manifest has been
                                        // parsed; a manifest that deserializes to null lets the
                                        // scan continue.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    foreach (ZipArchiveEntry entry in documentPackZipFile.Entries)
                    {
                        // Matching on Name, the file name without directories, finds the backbone
                        // in any folder, and the first match is the one read.
                        if (entry.Name.Equals(databackboneFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            ////// Got the databack bone, extracting.
                            using (Stream entryStream = entry.Open())
                            {
                                using (StreamReader reader = new StreamReader(entryStream))
                                {
                                    fileContent = reader.ReadToEnd();
                                    break;
                                }
                            }
                        }
                    }
                }
            }           
            
            return fileContent;
        }

        /// <summary>
        /// Extracts the XSD from zip file.
        /// </summary>
        /// <param name="dataBackboneDefinitionArray">The data backbone definition array.</param>
        /// <returns>The extracted xsd.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        public static string ExtractXsdFromZipFile(byte[] dataBackboneDefinitionArray)
        {
            // An empty string is returned when every entry name contains a hyphen.
            string fileContent = string.Empty;
            using (MemoryStream stream = new MemoryStream(dataBackboneDefinitionArray))
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        ////// Ignore CCM XSDs like ccm-data-record-definition-1.0.xsd for data backbone extraction.
                        if (!entry.Name.Contains("-"))
                        {
                            // The first hyphen-free entry in archive order is taken, for example
                            // "Customer.xsd" rather than "ccm-data-record-definition-1.0.xsd". Any
                            // further candidates are ignored.
                            using (Stream entryStream = entry.Open())
                            {
                                using (StreamReader reader = new StreamReader(entryStream))
                                {
                                    fileContent = reader.ReadToEnd();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            return fileContent;
        }

        /// <summary>
        /// Extracts the manifest from document pack.
        /// </summary>
        /// <param name="documentPackAssetData">The document pack asset data.</param>
        /// <param name="manifestXml">The manifest XML.</param>
        /// <returns>the extracted manifest</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "This is required")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        public static documentPack ExtractManifestFromDocumentPack(byte[] documentPackAssetData, out string manifestXml)
        {
            // Without a manifest entry the caller gets an empty documentPack and an empty
            // manifestXml.
            manifestXml = string.Empty;
            documentPack data = new documentPack();
            using (MemoryStream stream = new MemoryStream(documentPackAssetData))
            {
                using (ZipArchive documentPackZipFile = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in documentPackZipFile.Entries)
                    {
                        if (entry.FullName.Equals(ManifestName, StringComparison.OrdinalIgnoreCase))
                        {
                            using (Stream entryStream = entry.Open())
                            {
                                using (StreamReader reader = new StreamReader(entryStream))
                                {
                                    // The raw text is handed back as well as the parsed object, so
                                    // callers can also run XPath over it, for example with
                                    // GetDocumentPackElements.
                                    manifestXml = reader.ReadToEnd();
                                    data = (documentPack)XmlConverter.ConvertFromXml(manifestXml, typeof(documentPack));
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Extracts the document from document pack.
        /// </summary>
        /// <param name="documentPackObj">The document pack object.</param>
        /// <param name="templateName">Name of the template.</param>
        /// <param name="documentPack">The document pack.</param>
        /// <returns>The runtime document.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        public static RuntimeDocument ExtractDocumentFromDocumentPack(documentPack documentPackObj, string templateName, byte[] documentPack)
        {
            ArgumentValidator.ValidateForNotNull("documentPackObj", documentPackObj);
            RuntimeDocument returnData = new RuntimeDocument();
            string documentLocation = string.Empty;

            // Items are scanned in manifest order, and the loop stops after the first matching
            // item that yields a location.
            foreach (documentPackItem item in documentPackObj.item)
            {
                string itemName = item.name;
                if (string.IsNullOrEmpty(itemName))
                {
                    // An item without a name of its own takes its document template's name, with
                    // Item cast directly to that type.
                    itemName = ((documentPackItemDocumentTemplate)item.Item).name;
                }

                // Template names are matched case-insensitively.
                if (itemName.Equals(templateName, StringComparison.OrdinalIgnoreCase))
                {
                    bool hasPdfSrcInformation = false;
                    foreach (documentPackItemDocument itemDoc in item.result)
                    {
                        // Only pdf, pdf/a-1b and docx results count. A PDF result ends the scan at
                        // once, while a docx result is recorded and can still be replaced by a
                        // later PDF. For results [docx, pdf] the pdf wins; for [pdf, docx] the pdf
                        // is taken and the docx is never examined.
                        if ((itemDoc.format == "pdf") || (itemDoc.format == "pdf/a-1b") || (itemDoc.format == "docx"))
                        {
                            if ((itemDoc.format == "pdf") || (itemDoc.format == "pdf/a-1b"))
                            {
                                documentLocation = itemDoc.Value;
                                // Both PDF variants are reported with the plain pdf MIME type.
                                returnData.MimeType = Utils.ToMimeType("pdf");
                                hasPdfSrcInformation = true;
                            }

                            if (hasPdfSrcInformation)
                            {
                                break;
                            }

                            documentLocation = itemDoc.Value;
                            returnData.MimeType = Utils.ToMimeType(itemDoc.format);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(documentLocation))
                {
                    break;
                }
            }

            // Backslashes in the manifest location are turned into forward slashes before the
            // location is compared with zip entry FullNames.
            documentLocation = documentLocation.Replace("\\", "/");

            ////// Extract docPack and get the dataBackBone..
            using (MemoryStream stream = new MemoryStream(documentPack))
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // When no location was found, no entry matches, and this method assigns
                        // neither Data nor MimeType.
                        if (entry.FullName.Equals(documentLocation, StringComparison.OrdinalIgnoreCase))
                        {
                            using (MemoryStream decompressFileStream = new MemoryStream())
                            {
                                // The entry stream from Open is disposed once it has been copied.
                                using (Stream entryStream = entry.Open())
                                {
                                    entryStream.CopyTo(decompressFileStream);
                                }
                                // The entry is decompressed fully into memory and returned as a
                                // byte array.
                                returnData.Data = decompressFileStream.ToArray();
                            }
                        }
                    }
                }
            }

            return returnData;
        }
    }
}
