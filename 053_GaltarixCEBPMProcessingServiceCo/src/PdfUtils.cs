/*
 * Splits, merges and builds PDF files on disk by passing the work to PdfHelper and PdfCreator,
 * with file handling and logging around them. Split writes each page of an input PDF to its own
 * uniquely named file and returns the paths and indices, deleting every written page if anything
 * fails. Merge opens all page files, pairs each with its rotation and combines them into one
 * output file, closing the inputs afterwards. Create turns metadata, optimization settings and
 * pairs of page paths into build options and page data, then writes the finished document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.DataLayer.Imaging.PDF;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.CEBPM.PdfCreator;
using System.IO;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// Holds no state of its own; each method works only on its arguments and the shared assembly
    /// logger.
    /// </summary>
    public static class PdfUtils
    {
        private static readonly OldLogger Logger = OldLogger.GetCurrentAssemblyLogger();

        /// <summary>
        /// Returns one entry per page the splitter reports, in callback order, each with its own
        /// file. Password candidates are copied into SecureString objects, and the finally block
        /// disposes them on every outcome. With no candidates, null is passed to the splitter.
        /// </summary>
        public static List<PdfSplitPage> Split(string inputFile, string pageFolder, List<string> passwords)
        {
            var pages = new List<PdfSplitPage>();
            List<SecureString> securePasswordCandidates = null;
            try
            {
                // convert passwords to secure strings
                if (passwords != null && passwords.Count > 0)
                {
                    securePasswordCandidates = new List<SecureString>();
                    foreach (var passwordCandidate in passwords)
                    {
                        var securePasswordCandidate = new SecureString();
                        foreach (char passwordChar in passwordCandidate)
                        {
                            securePasswordCandidate.AppendChar(passwordChar);
                        }
                        securePasswordCandidates.Add(securePasswordCandidate);
                    }
                }

                using (Logger.StartNewActivity("Split PDF " + inputFile))
                {
                    using (var stream = File.OpenRead(inputFile))
                    {
                        PdfHelper.Split(stream, (pageStream, index) =>
                            {
                                // A GUID in N format gives each page a unique name, so pages from
                                // repeated splits into the same folder do not collide.
                                var pageFile = Path.Combine(pageFolder, Guid.NewGuid().ToString("N") + ".pdf");
                                try
                                {
                                    using (FileStream fStream = File.Create(pageFile))
                                    {
                                        // Rewinds the page stream before copying so the whole page
                                        // is written. If the write fails, its partial file is
                                        // removed before the exception is rethrown.
                                        pageStream.Position = 0;
                                        pageStream.CopyTo(fStream);
                                    }
                                }
                                catch
                                {
                                    Utilities.RemoveFile(pageFile);
                                    throw;
                                }
                                // A page is recorded only after its file is fully written. The
                                // outer catch deletes these complete pages, and the inner catch
                                // handles the page in progress.
                                pages.Add(new PdfSplitPage
                                {
                                    FilePath = pageFile,
                                    Index = index
                                });

                                // The callback disposes each page stream once it has been copied.
                                pageStream.Dispose();
                            },
                            securePasswordCandidates);
                    }
                }
                return pages;
            }
            catch
            {
                // Removes every page file written so far before rethrowing.
                foreach (var page in pages)
                    Utilities.RemoveFile(page.FilePath);

                throw;
            }
            finally
            {
                if (securePasswordCandidates != null)
                {
                    foreach (var securePassword in securePasswordCandidates)
                        securePassword.Dispose();
                }
            }
        }


        /// <summary>
        /// All page files are opened before merging and stay open until the merged output stream is
        /// closed. The finally block disposes every stream that was opened, also when a later open
        /// fails. Metadata may be null; it is logged only when present and is passed on as given.
        /// </summary>
        public static void Merge((string Path, ImageRotation PageRotation)[] pageFiles, string outputFile, PdfMetadata metadata)
        {
            var openedStreams = new List<(FileStream, ImageRotation)>();

            try
            {
                using (var stream = File.Create(outputFile))
                {
                    foreach (var pageFile in pageFiles)
                    {
                        var pageStream = File.OpenRead(pageFile.Path);

                        openedStreams.Add((pageStream, pageFile.PageRotation));
                    }

                    using (Logger.StartNewActivity("Merging PDF pages"))
                    {
                        if (metadata != null)
                        {
                            Logger.LogVerbose($"Metadata Title: '{metadata.Title}'; Subject: '{metadata.Subject}'; Author: '{metadata.Author}'; Keywords: '{metadata.Keywords}'; Creator: '{metadata.Creator}'; Producer: '{metadata.Producer}'");
                        }
                        PdfHelper.Merge(openedStreams.ToArray(), stream, metadata);
                    }
                }
            }
            finally
            {
                foreach (var stream in openedStreams.Select(p => p.Item1))
                    stream.Dispose();
            }
        }

        /// <summary>
        /// metaData and optimizationSettings are dereferenced at once and must not be null. version
        /// and compliance are cast straight to PdfVersion and PdfACompliance, so they must hold
        /// values of those enums. Each tuple becomes a PageData from its input path and page path,
        /// in the given order. The output file is created or overwritten before the build writes
        /// into it.
        /// </summary>
        public static void Create((string InputFilePath, string PageFilePath)[] pages, string outputFile, int version, int compliance, OptimizationSettings optimizationSettings, bool autoTag, PdfMetadata metaData, List<string> embeddedFiles)
        {
            var createData = new DocumentInfo
            {
                Author = metaData.Author,
                Creator = metaData.Creator,
                Keywords = metaData.Keywords,
                Producer = metaData.Producer,
                Subject = metaData.Subject,
                Title = metaData.Title
            };

            var imageCompressionOptions = new ImageCompressionOptions
            {
                MaxResolution = optimizationSettings.MaximumResolution,
                ImageQuality = optimizationSettings.ImageQuality,
                Encoding = optimizationSettings.ImageEncoding
            };

            var builder = new BuildOptions
            {
                Info = createData,
                Version = (PdfVersion)version,
                Compliance = (PdfACompliance)compliance,
                AutoTag = autoTag,
                EmbeddedFiles = embeddedFiles,
                ImageCompressionOptions = imageCompressionOptions
            };

            var pageData = new List<PageData>();

            foreach ((string InputFilePath, string PageFilePath) in pages)
            {
                string inputFilePath = InputFilePath;
                string pageFilePath = PageFilePath;

                pageData.Add(new PageData(inputFilePath, pageFilePath));
            }

            var creator = new PdfCreator.PdfCreator(pageData);

            using (Logger.StartNewActivity("Building PDF..."))
            {
                using (FileStream stream = File.Create(outputFile))
                {
                    creator.Build(stream, builder);
                }
            }
        }
    }
}
