/*
 * Exposes to COM an image-export adapter that fetches a captured document's page images and,
 * optionally, its source document from the capture document service and writes them to disk.
 * Callers first register files with AddAFile, which seeds the work list from the shared static
 * documentImageDataMap. They then call DoConvert with a destination and an image type code, and
 * finally read result paths with GetConvertedFileName. When no core server location is configured,
 * DoConvert hands the service a file provider that does the writing. Otherwise it fetches streams
 * and saves them itself, splitting page requests into chunks once the page count reaches the
 * configured maximum. AC_IMAGE_TYPE codes decide the extension, the TIFF compression and whether
 * pages are combined into one file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using AC = DalsaTix.Core.Model;
using ACSC = DalsaTix.Common.Configuration;
using ACSL = DalsaTix.Common.Logging;
using AESC = DalsaTix.Common.Configuration.ApplicationSettings;
using AEXPA = DalsaTix.Export.UtilsAdapter;
using FC = Galtarix.CEBPM.ThinClient.DocumentServices.Helpers.ImageOperations;
using T = Agility.Common.Strings;
using SN = Agility.Common.StringName;
using IO = System.IO;

namespace DalsaTix.Export.ImageAdapter
{
    #region Interaces

    /// <summary>
    /// COM clients bind to this collection interface by its fixed GUID, and because it extends
    /// IEnumerable they can also iterate it.
    /// </summary>
    [Guid("00030003-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IImageTypesAdapter: IEnumerable
    {
        #region Properties

        int Count { get; }

        #endregion

        #region Methods

        void Add(object pObj);

        /// <summary>
        /// The index is an object passed by ref, so callers must box the position first, as
        /// GetImageTypeAdapterBy does with each loop counter.
        /// </summary>
        object get_Item(ref object index);

        void Remove(ref object index);

        void RemoveAll();

        #endregion
    }

    /// <summary>
    /// Describes one export image type; MultiplePage is an int flag, and MultiplePage(int) treats
    /// any non-zero value as "combine all pages into one file".
    /// </summary>
    [Guid("00030006-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IImageTypeAdapter
    {
        #region Properties

        string Name { get; }

        string Description { get; }

        int Type { get; }

        /// <summary>
        /// Set to 1 for the six MTIFF entries and 0 for the other entries built in InitImageTypes.
        /// </summary>
        int MultiplePage { get; }

        #endregion
    }

    [Guid("00030001-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IImageServicesAdapter
    {
        #region Properties

        ImageTypesAdapter AllImageTypes { get; }

        #endregion

        #region Methods

        string ImageTypeExt(int nImageType);

        bool MultiplePage(int nImageType);        

        /// <summary>
        /// The expected call order is AddAFile, so the work list exists, then DoConvert, then
        /// GetConvertedFileName, which reads the paths DoConvert stored.
        /// </summary>
        void DoConvert(string strDestDir, int nImageType);

        void AddAFile(string strFileName, string strDestFileName);

        /// <summary>
        /// The item number is 1-based, not 0-based.
        /// </summary>
        string GetConvertedFileName(int nItem);

        void RemoveAll();

        #endregion
    }

    #endregion

    /// <summary>
    /// One work-list entry, copied field by field from a DocumentImageData key of
    /// documentImageDataMap when AddAFile seeds the list.
    /// </summary>
    internal class FileObj
    {
        #region Properties

        /// <summary>
        /// Filled in by DoConvert with the pages output path or the source document path, depending
        /// on which kind of entry this is.
        /// </summary>
        public string ConvertedFileName { get; set; }

        public string DestFileName { get; set; }

        public string DocumentId { get; set; }

        /// <summary>
        /// Sent to the service only when TakePageImageFromRendition is true; otherwise DoConvert
        /// sends rendition 0.
        /// </summary>
        public short PageRenditionNumber { get; set; }

        public bool TakePageImageFromRendition { get; set; }

        public bool SkipFirstPage { get; set; }

        /// <summary>
        /// A non-empty value marks this as the source-document entry; DoConvert splits entries into
        /// page and source-document entries on this test alone.
        /// </summary>
        public string SourceDocFileName { get; set; }

        /// <summary>
        /// Cast to IncludeAnnotationOption when DoConvert builds the retrieval options.
        /// </summary>
        public short IncludeAnnotations { get; set; }

        #endregion
    }

    #region Classes

    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the IImageServicesAdapter members,
    /// reached through that interface's GUID.
    /// </summary>
    [Guid("00030002-BEF2-11CF-9EB0-00AA0017B76B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Serializable]
    public class ImageServicesAdapter : IImageServicesAdapter
    {
        #region Constructors

        public ImageServicesAdapter()
        {
            // The image type table is built per instance, and both lists start empty, so the first
            // AddAFile call seeds the work list from documentImageDataMap.
            InitImageTypes();
            imageFiles = new List<FileObj>();
            fileNames = new List<string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live table built by InitImageTypes, so anything a caller adds to it also
        /// affects the lookups made by MultiplePage.
        /// </summary>
        public ImageTypesAdapter AllImageTypes => imageTypes;

        #endregion

        #region Methods

        public string ImageTypeExt(int nImageType)
        {
            // Gives the short file extensions such as "TIF" or "JPG", not the conversion names
            // that are sent to the service.
            return GetImageExtension(nImageType, false);
        }

        public bool MultiplePage(int nImageType)
        {
            // An unknown code is logged and reported as single-page, so DoConvert then treats the
            // destination as a directory.
            ImageTypeAdapter imageType = GetImageTypeAdapterBy(nImageType);
            if (imageType == null)
            {
                AEXPA.LogManager.GetInstance().Log(this, string.Format("Cannot get the ImageTypeAdapter with the image type: {0}", nImageType));
                return false;
            }
            return imageType.MultiplePage != 0;
        }

        public void RemoveAll()
        {
            // Only imageFiles is null-checked because the constructor creates both lists together.
            // Once cleared, the next AddAFile reseeds from the static map. The map and the stored
            // output paths are left untouched.
            if (imageFiles != null)
            {
                imageFiles.Clear();
                fileNames.Clear();
            }
        }

        public void DoConvert(string strDestDir, int nImageType)
        {
            try
            {
                // Kept in a field so that GetConvertedFileName can later tell whether every page
                // went into one file.
                combinedPages = MultiplePage(nImageType);
                string imagesOutputPath = strDestDir;
                if (combinedPages)
                {
                    // Builds a file name for the combined output. For example, "C:\out\batch1"
                    // becomes "C:\out\batch1.TIF", and "C:\out\batch1." becomes
                    // "C:\out\batch1.TIF" without doubling the dot, because Path.HasExtension is
                    // false for a trailing dot.
                    if (!IO.Path.HasExtension(imagesOutputPath))
                    {
                        if (imagesOutputPath[imagesOutputPath.Length - 1] == '.')
                        {
                            imagesOutputPath = string.Concat(strDestDir, ImageTypeExt(nImageType));
                        }
                        else
                        {
                            imagesOutputPath = string.Concat(strDestDir, ".", ImageTypeExt(nImageType));
                        }
                    }
                    // An earlier combined file at the same path is removed before the new one is
                    // written.
                    if (File.Exists(imagesOutputPath))
                    {
                        File.Delete(imagesOutputPath);
                    }
                }

                using (var captureDocumentServiceChannelFactory = AC.CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureServiceClientProxy = captureDocumentServiceChannelFactory.CreateChannel();
                    // The channel is created before this check, so an empty work list still opens
                    // the factory and then returns without doing any export.
                    if (imageFiles == null || imageFiles.Count == 0)
                    {
                        return;
                    }

                    // item is the first page-image entry and item1 the first source-document
                    // entry. Any non-empty list yields at least one of them, and the document id
                    // is taken from the page entry when it exists.
                    var item = imageFiles.FirstOrDefault(x => string.IsNullOrEmpty(x.SourceDocFileName));
                    var item1 = imageFiles.FirstOrDefault(x => !string.IsNullOrEmpty(x.SourceDocFileName));
                    var documentId = item != null ? item.DocumentId : item1.DocumentId;
                    // Both paths are reset on every run, so GetConvertedFileName never reports
                    // paths left over from a previous conversion.
                    pagesOutputPath = string.Empty;
                    docOutputPath = string.Empty;
                    var renditionNumber = item != null && item.TakePageImageFromRendition ? item.PageRenditionNumber : (short)0;
                    // The flags accumulate, so when both kinds of entry are present the request
                    // asks for both PageImages and SourceDocument.
                    var exportFormats = DocumentExportFormats.None;
                    if (item != null)
                    {
                        exportFormats |= DocumentExportFormats.PageImages;
                        // In combined mode this is the full file path built above; otherwise it is
                        // strDestDir itself, a directory that SaveImage appends per-page names to.
                        pagesOutputPath = imagesOutputPath;
                        item.ConvertedFileName = pagesOutputPath;
                    }

                    if (item1 != null)
                    {
                        exportFormats |= DocumentExportFormats.SourceDocument;
                        //set source doc path to same folder we publish pages
                        docOutputPath = IO.Path.Combine(strDestDir, item1.SourceDocFileName);
                        item1.ConvertedFileName = docOutputPath;
                    }

                    // FileType uses the conversion names (the ExportImageType member names) rather
                    // than the short extensions. SkipFirstPage comes only from the page entry.
                    // Annotations come from the page entry and fall back to the source-document
                    // entry.
                    var options = new AC.Capture.FileRetrievingOptions
                    {
                        FileType = GetImageExtension(nImageType, true),
                        CombinePages = combinedPages,
                        TiffCompressionOption = GetImageCompression(nImageType),
                        SkipFirstPage = item != null && item.SkipFirstPage,
                        ExportFormats = exportFormats,
                        IncludeAnnotations = (IncludeAnnotationOption)(item != null ? item.IncludeAnnotations : item1.IncludeAnnotations)
                    };

                    // With no core server location, the service writes through an
                    // ExportFileProvider built from both paths, the combine flag and the short
                    // extension, so this class saves nothing itself.
                    if (string.IsNullOrEmpty(AESC.CoreServerServiceLocation))
                    {
                        var fileProvider = new AC.Capture.Export.ExportFileProvider(pagesOutputPath, docOutputPath, string.Empty, combinedPages, ImageTypeExt(nImageType));
                        captureServiceClientProxy.GetDocumentFilesForExport(AC.GlobalSettings.SystemSessionId, fileProvider, documentId, renditionNumber, options);
                    }
                    else
                    {
                        ACSL.Logger.LogMessage("GetDocumentContentSummary", ACSL.LogCategory.Debug);
                        // The summary is cached by document id, so repeated exports of the same
                        // document skip the service call; on a miss it is fetched and then stored.
                        AC.Capture.DocumentContentSummary documentContentSummary = DocumentContentSummaryCache.GetItem(documentId);

                        if (documentContentSummary == null)
                        {
                            documentContentSummary = captureServiceClientProxy.GetDocumentContentSummary(AC.GlobalSettings.SystemSessionId, documentId);
                            DocumentContentSummaryCache.AddItem(documentId, documentContentSummary);
                        }

                        var maxPageCount = ACSC.ConfigSettings.ExportDocumentMaxPageCount();
                        // The comparison is strict: with a maximum of 100, a 99-page document goes
                        // in one pass, while a 100-page document takes the chunked path.
                        if (documentContentSummary.PageImageIdsCollection.Count < maxPageCount)
                        {
                            // The page count is under the max limit so we can get the pages in one pass
                            GetDocumentFilesAndSave(nImageType, captureServiceClientProxy, documentId, item, renditionNumber, options, combinedPages, pagesOutputPath, docOutputPath);
                        }
                        else
                        {
                            // For files that have more than the max pages, we need to break the request into chunks
                            if (item1 != null)
                            {
                                // The shared options object is changed in place. The source
                                // document is requested alone with a null page path, so
                                // GetDocumentFilesAndSave writes only the source stream.
                                options.ExportFormats = DocumentExportFormats.SourceDocument;
                                GetDocumentFilesAndSave(nImageType, captureServiceClientProxy, documentId, item, renditionNumber, options, combinedPages, null, docOutputPath);
                            }

                            // Pages are fetched in chunks only when a page path was set, which
                            // happens only when a page-image entry existed.
                            if (pagesOutputPath != null && pagesOutputPath != "")
                            {
                                options.ExportFormats = DocumentExportFormats.PageImages;
                                GetDocumentFilesAndSaveInChunks(captureServiceClientProxy, documentId, item, renditionNumber, options, nImageType, combinedPages, documentContentSummary, maxPageCount, pagesOutputPath);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and then the bare throw keeps the original
                // stack for the COM caller.
                AEXPA.LogManager.GetInstance().Log(this, ex.ToString());
                throw;
            }
        }

        public void AddAFile(string strFileName, string strDestFileName)
        {
            // The work list is built from the static map only while it is empty. Later calls only
            // append names. The map itself is read here and never cleared.
            if (imageFiles == null
                || imageFiles.Count() == 0)
            {
                imageFiles = new List<FileObj>();
                foreach (var imageDataMapEntry in documentImageDataMap)
                {
                    var file = new FileObj();
                    file.DestFileName = imageDataMapEntry.Value;
                    var imageData = imageDataMapEntry.Key;
                    file.DocumentId = imageData.DocumentId;
                    file.PageRenditionNumber = imageData.PageRenditionNumber;
                    file.TakePageImageFromRendition = imageData.TakePageImageFromRendition;
                    file.SkipFirstPage = imageData.SkipFirstPage;
                    file.SourceDocFileName = imageData.SourceDocFileName;
                    file.IncludeAnnotations = imageData.IncludeAnnotations;

                    imageFiles.Add(file);
                }
            }

            // The order of these names fixes the 1-based positions that GetConvertedFileName
            // resolves; strFileName is appended on every call.
            fileNames.Add(strFileName);
        }

        public string GetConvertedFileName(int nItem)
        {
            string convertedFileName = string.Empty;

            try
            {
                // When a source document was exported, item 1 is its path. In combined mode every
                // other number returns the single combined file. Otherwise, item 3 gives
                // pagesOutputPath + "\" + fileNames[2], because the index is not shifted for the
                // source document.
                if (nItem == 1 && !string.IsNullOrEmpty(docOutputPath))
                {
                    return docOutputPath;
                }
                if (combinedPages)
                {
                    return pagesOutputPath;
                }
                string name = fileNames[nItem - 1];
                return pagesOutputPath + @"\" + name;
            }
            catch (Exception ex)
            {
                // Any failure, such as an index past the end of fileNames, is logged by message
                // only, and the empty string below is returned.
                AEXPA.LogManager.GetInstance().Log(this, ex.Message);

                //item may not exists in collection
            }
            return convertedFileName;
        }

        #endregion

        #region Methods Domain

        /// <summary>
        /// Get Document Files in chunks and Save.
        /// </summary>
        /// <param name="captureServiceClientProxy">The Capture Service Client Proxy.</param>
        /// <param name="documentId">The Document Id.</param>        
        /// <param name="renditionNumber">The Document Page's Rendition Number.</param>
        /// <param name="options">The File Retrieval Options.</param>
        /// <param name="nImageType">The Image Type</param>
        /// <param name="combinedPages">The Flag to indicate whether to combine the pages
        /// to create a multi-page tiff.</param>
        /// <param name="documentContentSummary">The Document Content Summary.</param>
        /// <param name="maxPageCount">The Max Page Count.</param>
        private void GetDocumentFilesAndSaveInChunks(
            AC.Interfaces.Services.ICaptureDocumentService captureServiceClientProxy,
            string documentId,
            FileObj item,
            short renditionNumber,
            AC.Capture.FileRetrievingOptions options,
            int nImageType,
            bool combinedPages,
            AC.Capture.DocumentContentSummary documentContentSummary,
            int maxPageCount,
            string imagesOutputPath)
        {
            // pageIndex is passed by ref through every SaveImage call in every chunk, so generated
            // page names keep counting across chunks instead of restarting.
            var pageIndex = 1;
            var startPageIndex = 0;
            var numberPages = 0;
            // With SkipFirstPage, one page fewer is requested. Because the start index below is
            // derived from the total count, the first chunk then starts at index 1 and page 0 is
            // never fetched.
            var pageCountRemaining = options.SkipFirstPage ? documentContentSummary.PageImageIdsCollection.Count - 1 : documentContentSummary.PageImageIdsCollection.Count;
            var pagesFiles = new AC.StringCollection();
            string outputPath;

            // get the file name in case we are saving each page file
            var outputFilename = Path.GetFileNameWithoutExtension(imagesOutputPath);
            while (pageCountRemaining > 0)
            {
                // Example with 250 pages, a maximum of 100 and SkipFirstPage: remaining starts at
                // 249. The chunks are start 1 with 100 pages, start 101 with 100, then start 201
                // with 49. In combined mode the temporary files are name_1.ext, name_101.ext and
                // name_201.ext beside the output file.
                startPageIndex = documentContentSummary.PageImageIdsCollection.Count - pageCountRemaining;

                // create an output path for current pages if we are creating a combined file
                outputPath = combinedPages ? Path.Combine(Path.GetDirectoryName(imagesOutputPath), string.Format("{0}_{1}{2}", outputFilename, startPageIndex, Path.GetExtension(imagesOutputPath))) : imagesOutputPath;

                // update the requested number of pages
                numberPages = Math.Min(pageCountRemaining, maxPageCount);

                // set the start page index and page count
                options.StartPageIndex = startPageIndex;
                // These overwrite StartPageIndex and PageCount on the caller's options object on
                // every pass.
                options.PageCount = numberPages;

                // get the file data for the files and save them
                var documentDatas = captureServiceClientProxy.GetDocumentFilesForExport(AC.GlobalSettings.SystemSessionId, null, documentId, renditionNumber, options);

                // If the service returns null, no file is recorded for that chunk, but its pages
                // are still counted off, so the loop always ends.
                if (documentDatas != null)
                {
                    foreach (var documentData in documentDatas)
                    {
                        // With isPageCollection false, combined mode writes each stream straight
                        // to the chunk's temporary path. Otherwise each page becomes its own file
                        // in the output directory.
                        SaveImage(combinedPages, documentData.Stream, item, ref pageIndex, outputPath, nImageType, false);
                    }

                    // for combined pages, we need to save the individual outputs so we can put them back together again in one file    
                    if (combinedPages)
                    {
                        pagesFiles.Add(outputPath);
                    }
                }

                // decrement the page count
                pageCountRemaining -= numberPages;
            }

            // create the multi-page tiff if we have any temporary tiffs
            if (combinedPages && pagesFiles.Count > 0)
            {
                // if we had more than one tiff, combine them into a multi-page tiff
                if (pagesFiles.Count > 1)
                {
                    // Two or more chunk files are merged into a fresh file at imagesOutputPath,
                    // since FileMode.Create truncates any existing file, and the temporary files
                    // are then deleted.
                    ACSL.Logger.LogMessage("CreateTiffFromImageFiles", ACSL.LogCategory.Debug);

                    // combine the tiffs into a multi-page tiff
                    using (var outputStream = new FileStream(imagesOutputPath, FileMode.Create))
                    {
                        FC.CreateTiffFromImageFiles(pagesFiles, outputStream);
                    }

                    ACSL.Logger.LogMessage("CreateTiffFromImageFiles Complete", ACSL.LogCategory.Debug);

                    // remove the temporary files
                    foreach (var filename in pagesFiles)
                    {
                        // The temporary names are canonicalized before deletion, the same way
                        // SaveStream canonicalizes them before creating them.
                        System.IO.File.Delete(PathUtility.CanonicalizePath(filename));
                    }
                }
                else
                {
                    // othewise move the single tiff to the output since we only had one call to make
                    System.IO.File.Move(pagesFiles[0], imagesOutputPath);
                }
            }
        }

        /// <summary>
        /// Get Document Files and Save.
        /// </summary>
        /// <param name="captureServiceClientProxy">The Capture Service Client Proxy.</param>
        /// <param name="documentId">The Document Id.</param>
        /// <param name="imagesOutputPath">The Output Path.</param>
        /// <param name="renditionNumber">The Document Page's Rendition Number.</param>
        /// <param name="options">The File Retrieval Options.</param>        
        private void GetDocumentFilesAndSave(
            int nImageType,
            AC.Interfaces.Services.ICaptureDocumentService captureServiceClientProxy,
            string documentId,
            FileObj item,
            short renditionNumber,
            AC.Capture.FileRetrievingOptions options,
            bool combinedPages,
            string imagesOutputPath,
            string srcDocOutputPath)
        {
            // A single service call with the caller's options; the returned collection can mix
            // source-document and page-image entries, which are told apart by Format.
            var images = captureServiceClientProxy.GetDocumentFilesForExport(AC.GlobalSettings.SystemSessionId, null, documentId, renditionNumber, options);
            ACSL.Logger.LogMessage("GetDocumentFiles Completed", ACSL.LogCategory.Debug);
            // Page numbering starts at 1 for every call, so generated names restart with each
            // one-pass request.
            var pageIndex = 1;

            if (images != null)
            {
                foreach (var file in images)
                {
                    // The source-document stream always goes to srcDocOutputPath.
                    if (file.Format == DocumentExportFormats.SourceDocument)
                    {
                        SaveStream(file.Stream, srcDocOutputPath);
                    }
                    else if (imagesOutputPath != null && imagesOutputPath != "")
                    {
                        // Page streams are saved only when a page path was given, which is how the
                        // chunked branch's source-only call skips them.
                        SaveImage(combinedPages, file.Stream, item, ref pageIndex, imagesOutputPath, nImageType, false);
                    }
                }
            }
        }

        /// <summary>
        /// Save the Image.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="outputPath">The Output Path.</param>
        /// <param name="nImageType">The Image Type.</param>
        /// <returns>The path of the saved file.</returns>
        private string SaveImage(
            bool combinedPages,
            Stream stream,
            FileObj item,
            ref int pageIndex,
            string outputPath,
            int nImageType,
            bool isPageCollection
            )
        {
            // In combined mode outputPath is already the target file. In non-combined mode it is a
            // directory, and a file name is built inside it.
            string outputDir = combinedPages ? IO.Path.GetDirectoryName(outputPath) : outputPath;
            if (!combinedPages || isPageCollection)
            {
                var pageFileName = item.DestFileName;
                if (string.IsNullOrEmpty(pageFileName))
                {
                    // Without a destination name, pages are named by a hexadecimal counter:
                    // pageIndex 10 gives "A" and 16 gives "10", so files such as "A.TIF" appear.
                    pageFileName = pageIndex.ToString(@"X");
                    pageIndex += 1;
                }
                outputPath = Path.Combine(outputDir, pageFileName + '.' + ImageTypeExt(nImageType));
                
                // An existing file at the computed path is deleted before the new page is written.
                if (File.Exists(outputPath))
                {
                    outputPath = PathUtility.CanonicalizePath(outputPath);
                    File.Delete(outputPath);
                }
            }
            
            // In combined mode without isPageCollection, the stream is written to outputPath
            // exactly as passed in.
            SaveStream(stream, outputPath);

            return outputPath;
        }

        /// <summary>
        /// Save the Stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="outputFile"></param>
        private void SaveStream(Stream stream, string outputFile)
        {
            try
            {
                // A null or zero-length stream writes nothing and creates no file.
                if (stream != null && stream.Length > 0)
                {
                    outputFile = PathUtility.CanonicalizePath(outputFile);
                    using (Stream outputStream = File.Create(outputFile))
                    {
                        // Rewinding to the start means a stream that has already been read is
                        // still copied whole; Length and Seek require a seekable stream.
                        stream.Seek(0, SeekOrigin.Begin);
                        // The copy reads and writes one byte at a time until ReadByte returns -1
                        // at the end of the stream.
                        int readByte = stream.ReadByte();
                        while (readByte != -1)
                        {
                            outputStream.WriteByte((byte)readByte);
                            readByte = stream.ReadByte();
                        }
                    }
                    // The input stream is closed here, so callers cannot reuse it after the copy.
                    stream.Close();
                }
            }
            catch (Exception)
            {
                // On any failure the partly written output file is deleted, and the exception then
                // goes to the caller.
                FileAccessor.DeleteFile(outputFile);
                throw;
            }
        }

        #endregion

        #region Methods Helpers

        // initial image types
        private void InitImageTypes()
        {
            // Fourteen entries are added, six of them MTIFF types flagged as multi-page. Codes
            // without an entry here, such as MTIFF_TIFF2, CALS_G4 or the PDF codes, make
            // MultiplePage return false.
            imageTypes = new ImageTypesAdapter();
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_G4),
                (int)AC_IMAGE_TYPE.MTIFF_G4) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_G31D),
                (int)AC_IMAGE_TYPE.MTIFF_G31D) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_RAW),
                (int)AC_IMAGE_TYPE.MTIFF_RAW) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_G32D),
                (int)AC_IMAGE_TYPE.MTIFF_G32D) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_JPEG),
                (int)AC_IMAGE_TYPE.MTIFF_JPEG) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.MTIFF_LZW),
                (int)AC_IMAGE_TYPE.MTIFF_LZW) { MultiplePage = 1 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.TIFF_G4),
                (int)AC_IMAGE_TYPE.TIFF_G4) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.TIFF_G31D),
                (int)AC_IMAGE_TYPE.TIFF_G31D) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.TIFF_RAW),
                (int)AC_IMAGE_TYPE.TIFF_RAW) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.TIFF_G32D),
                (int)AC_IMAGE_TYPE.TIFF_G32D) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.TIFF_JPEG),
                (int)AC_IMAGE_TYPE.TIFF_JPEG) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.PCX_PACKBYTES),
                (int)AC_IMAGE_TYPE.PCX_PACKBYTES) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.BMP_PACKDIB),
                (int)AC_IMAGE_TYPE.BMP_PACKDIB) { MultiplePage = 0 });
            imageTypes.Add(new ImageTypeAdapter(string.Empty, T.GetString(SN.JPG_JPEG),
                (int)AC_IMAGE_TYPE.JPG_JPEG) { MultiplePage = 0 });
        }

        // get the file extension for a given image type
        private string GetImageExtension(int nImageType, bool imageConversion)
        {
            // When true, this gives names the service uses as FileType (Tiff, Bmp, Jpg, Pcx, Pdf);
            // when false, it gives the short extensions used in file paths.
            if (imageConversion)
            {
                switch ((AC_IMAGE_TYPE)nImageType)
                {
                    case AC_IMAGE_TYPE.MTIFF_G31D:
                    case AC_IMAGE_TYPE.MTIFF_G32D:
                    case AC_IMAGE_TYPE.MTIFF_G4:
                    case AC_IMAGE_TYPE.MTIFF_JPEG:
                    case AC_IMAGE_TYPE.MTIFF_LZW:
                    case AC_IMAGE_TYPE.MTIFF_RAW:
                    case AC_IMAGE_TYPE.TIFF_G31D:
                    case AC_IMAGE_TYPE.TIFF_G32D:
                    case AC_IMAGE_TYPE.TIFF_G4:
                    case AC_IMAGE_TYPE.TIFF_JPEG:
                    case AC_IMAGE_TYPE.TIFF_RAW:
                        return ExportImageType.Tiff.ToString();
                    case AC_IMAGE_TYPE.BMP_PACKDIB:
                        return ExportImageType.Bmp.ToString();
                    case AC_IMAGE_TYPE.JPG_JPEG:
                        return ExportImageType.Jpg.ToString();
                    case AC_IMAGE_TYPE.PCX_PACKBYTES:
                        return ExportImageType.Pcx.ToString();
                    case AC_IMAGE_TYPE.GALTARIX_PDF:
                    case AC_IMAGE_TYPE.PDF:
                    case AC_IMAGE_TYPE.PDF_JPEG:
                    case AC_IMAGE_TYPE.PDF_MULTI:
                    case AC_IMAGE_TYPE.PDF_PCX:
                    case AC_IMAGE_TYPE.PDF_SINGLE:
                        return ExportImageType.Pdf.ToString();
                    default:
                        // Codes not listed above fall back to the short-extension lookup, which
                        // yields an empty string for them too.
                        return GetImageExtension((AC_IMAGE_TYPE)nImageType);
                }
            }
            else
            {
                return GetImageExtension((AC_IMAGE_TYPE)nImageType);
            }
        }

        // get the file compression for a given image type
        private AC.Enumerations.TiffCompressionType GetImageCompression(int nImageType)
        {
            // RAW TIFFs and every non-TIFF type get Default; MTIFF_LZW is the only code mapped to
            // Lzw.
            switch ((AC_IMAGE_TYPE)nImageType)
            {
                case AC_IMAGE_TYPE.MTIFF_G31D:
                case AC_IMAGE_TYPE.MTIFF_G32D:
                case AC_IMAGE_TYPE.TIFF_G31D:
                case AC_IMAGE_TYPE.TIFF_G32D:
                    return AC.Enumerations.TiffCompressionType.Group3;
                case AC_IMAGE_TYPE.MTIFF_G4:
                case AC_IMAGE_TYPE.TIFF_G4:
                    return AC.Enumerations.TiffCompressionType.Group4;
                case AC_IMAGE_TYPE.MTIFF_JPEG:
                case AC_IMAGE_TYPE.TIFF_JPEG:
                    return AC.Enumerations.TiffCompressionType.Jpeg;
                case AC_IMAGE_TYPE.MTIFF_LZW:
                    return AC.Enumerations.TiffCompressionType.Lzw;
                default:
                    return AC.Enumerations.TiffCompressionType.Default;
            }
        }

        private ImageTypeAdapter GetImageTypeAdapterBy(int nImageType)
        {
            ImageTypeAdapter imageType = null;
            // The loop does not stop at a match, so the last matching entry would win; the codes
            // added in InitImageTypes are all distinct, so at most one entry matches.
            for (int i = 0; i < imageTypes.Count; i++)
            {
                object index = i;
                if (nImageType == ((ImageTypeAdapter)imageTypes.get_Item(ref index)).Type)
                {
                    imageType = (ImageTypeAdapter)imageTypes.get_Item(ref index);
                }
            }

            return imageType;
        }

        /// <summary>
        /// Maps a code to the short extension; JPEG and TIFF use the literal three-letter forms,
        /// while the others use ExportImageType member names.
        /// </summary>
        private string GetImageExtension(AC_IMAGE_TYPE imageType)
        {
            string strExt = string.Empty;

            switch (imageType)
            {
                case AC_IMAGE_TYPE.BMP_PACKDIB:
                    return ExportImageType.Bmp.ToString();

                case AC_IMAGE_TYPE.JPG_JPEG:
                    return "JPG";

                case AC_IMAGE_TYPE.MTIFF_G31D:
                case AC_IMAGE_TYPE.MTIFF_G32D:
                case AC_IMAGE_TYPE.MTIFF_G4:
                case AC_IMAGE_TYPE.MTIFF_JPEG:
                case AC_IMAGE_TYPE.MTIFF_LZW:
                case AC_IMAGE_TYPE.MTIFF_RAW:
                case AC_IMAGE_TYPE.TIFF_G31D:
                case AC_IMAGE_TYPE.TIFF_G32D:
                case AC_IMAGE_TYPE.TIFF_G4:
                case AC_IMAGE_TYPE.TIFF_JPEG:
                case AC_IMAGE_TYPE.TIFF_RAW:
                    return "TIF";

                case AC_IMAGE_TYPE.PCX_PACKBYTES:
                    return ExportImageType.Pcx.ToString();

                case AC_IMAGE_TYPE.GALTARIX_PDF:
                case AC_IMAGE_TYPE.PDF:
                case AC_IMAGE_TYPE.PDF_JPEG:
                case AC_IMAGE_TYPE.PDF_MULTI:
                case AC_IMAGE_TYPE.PDF_PCX:
                case AC_IMAGE_TYPE.PDF_SINGLE:
                    return ExportImageType.Pdf.ToString();
            }

            // Codes with no case, such as NONE, MTIFF_TIFF2, TIFF_TIFF2 and CALS_G4, return the
            // empty string.
            return strExt;
        }

        #endregion

        // 1 - 999 internal custom defined image type for Agility
        public enum AC_IMAGE_TYPE
        {
            /// <summary>
            /// The ints that COM callers pass in are cast straight to this enum. The implicit
            /// numbering runs from MTIFF_G4 = 0 to MTIFF_LZW = 16, so, for example, TIFF_G4 is 6
            /// and JPG_JPEG is 14.
            /// </summary>
            NONE = -1,

            MTIFF_G4 = 0,
            MTIFF_G31D,
            MTIFF_RAW,
            MTIFF_G32D,
            MTIFF_TIFF2,
            MTIFF_JPEG,
            TIFF_G4,
            TIFF_G31D,
            TIFF_RAW,
            TIFF_G32D,
            TIFF_TIFF2,
            TIFF_JPEG,
            PCX_PACKBYTES,
            BMP_PACKDIB,
            JPG_JPEG,
            CALS_G4,
            MTIFF_LZW,
            GALTARIX_PDF = 200,

            PDF_SINGLE = 995,
            PDF_MULTI = 996,
            PDF_JPEG = 997,
            PDF_PCX = 998,
            PDF = 999
        }

        #region Data members

        /// <summary>
        /// Built once per instance by InitImageTypes and searched linearly by
        /// GetImageTypeAdapterBy.
        /// </summary>
        private ImageTypesAdapter imageTypes;

        /// <summary>
        /// The work list, seeded by AddAFile and read by DoConvert, which picks its first page
        /// entry and its first source-document entry.
        /// </summary>
        private List<FileObj> imageFiles;

        /// <summary>
        /// Names appended by AddAFile, read by 1-based position in GetConvertedFileName.
        /// </summary>
        private List<string> fileNames;

        /// <summary>
        /// Set by DoConvert to the combined file path, the destination directory, or empty when
        /// there is no page entry.
        /// </summary>
        private string pagesOutputPath;

        /// <summary>
        /// Set by DoConvert to strDestDir combined with the source document file name, or empty
        /// when there is no source-document entry.
        /// </summary>
        private string docOutputPath;

        private bool combinedPages;

        /// <summary>
        /// Public and static, so every instance shares it. Entries must be in place before the
        /// first AddAFile after construction or RemoveAll, because the map is read only while the
        /// work list is empty.
        /// </summary>
        public static Dictionary<AC.Capture.Export.DocumentImageData, string> documentImageDataMap = new Dictionary<AC.Capture.Export.DocumentImageData, string>();

        #endregion
        
    }

    #endregion
}
