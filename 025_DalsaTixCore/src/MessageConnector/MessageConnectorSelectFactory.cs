namespace DalsaTix.Core.MessageConnector
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Worker.ConnectorService;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using CommonValidator = Agility.Common.Validation.ArgumentValidator;

    /// <summary>
    /// This class is an implementation of Message Connector Service to get convert EMails as Pdf and other types of representations and data extraction using XML Data Schema.
    /// </summary>
    public class MessageConnectorSelectFactory
    {
        /// <summary>
        /// Import: Body and Attachments        
        /// </summary>
        public const short ImportBodyAndAttachments = 0;        

        /// <summary>
        /// Import: Attachments and Body       
        /// </summary>
        public const short ImportAttachmentsAndBody = 1;        

        /// <summary>
        /// Import: Only Attachments       
        /// </summary>
        public const short ImportOnlyAttachments = 2;        

        /// <summary>
        /// Import: Only Body       
        /// </summary>
        public const short ImportOnlyBody = 3;        

        /// <summary>
        /// Import: No Body and Attachments       
        /// </summary>
        public const short ImportNone = 4;        

        /// <summary>
        /// Constant for Message Header Options
        /// </summary>
        private enum Bodywithmessageheader
        {
            /// <summary>
            /// ExcludeMessageHeader
            /// </summary>
            ExcludeMessageHeader = 0,

            /// <summary>
            /// IncludeMessageHeaderOfEmailAsPDF
            /// </summary>
            IncludeMessageHeaderOfEmailAsPDF = 1,

            /// <summary>
            /// IncludeMessageHeaderOfEmbeddedEmailsAsPDF
            /// </summary>
            IncludeMessageHeaderOfEmbeddedEmailsAsPDF = 2,

            /// <summary>
            /// IncludeMessageHeaderOfEmailAsEML
            /// </summary>
            IncludeMessageHeaderOfEmailAsEML = 3,

            /// <summary>
            /// IncludeMessageHeaderOfEmbeddedEmailsAsEML
            /// </summary>
            IncludeMessageHeaderOfEmbeddedEmailsAsEML = 4,
        }

        /// <summary>
        ///  Creates Select XML Element with ConcatenateAttachementToBody option. Need to call this from direct implementation.
        /// </summary>
        /// <param name="importContentSetting">Value either ImportBodyAndAttachments, ImportAttachmentsAndBody, ImportOnlyAttachments, ImportOnlyBody or ImportNone.</param>
        /// <param name="documentPreparationSettings">PDF settings to use for the Import.</param>
        /// <param name="selectPdf">SelectPdf to convert EMails as Pdf.</param>
        /// <param name="selectPdfForBody">PDF SelectForBody selects the body (just body) of emails as PDF with Import content settings are: Include Attachments and No Body.</param>
        /// <returns>Select[] element contains all the type in selects for import content and pdf conversions </returns>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public CombinedViewType[] CreateSelectConcatenatePDF(short importContentSetting, DocumentPreparationSettings documentPreparationSettings, SelectType selectPdf, SelectType selectPdfForBody = null)
        {
            // Only documentPreparationSettings is validated. selectPdf and selectPdfForBody are
            // used as given, and selectPdfForBody may be null.
            CommonValidator.ValidateForNotNull(nameof(documentPreparationSettings), documentPreparationSettings);
            CombinedViewType[] combinedViews = new CombinedViewType[1];
            combinedViews[0] = new CombinedViewType();
            combinedViews[0].CombineOptions = new CombinedViewTypeCombineOptions();

            combinedViews[0].CombineOptions.CombineTo = CombinedViewTypeCombineOptionsCombineTo.PDF;
            combinedViews[0].CombineOptions.ConversionDetails = new ConversionDetailsType();
            // FlattenXfaForms and NormalizePdfToPdfA are compared with true, so they map to 1 or 0
            // for the service's integer flags, never to a boolean.
            combinedViews[0].CombineOptions.ConversionDetails.EnableALCConversion = documentPreparationSettings.FlattenXfaForms == true ? 1 : 0;
            combinedViews[0].CombineOptions.ConversionDetails.NormalizePdf = documentPreparationSettings.NormalizePdfToPdfA == true ? 1 : 0;

            if (documentPreparationSettings != null)
            {
                // The PDF/A level and the embed-original flag are resolved the same way in every
                // factory method, so the combined PDF and the per-part conversions follow the same
                // settings.
                combinedViews[0].CombineOptions.ConversionDetails.PDFACompliance = TranslateOutputPdfFormat(documentPreparationSettings.OutputPdfAFormat);
                // AttachSourceFile is 1 only when EmbedSourceFile is set and the output format is
                // one of the PDF/A-3 variants; any other format gives 0 even when embedding is
                // requested.
                combinedViews[0].CombineOptions.ConversionDetails.AttachSourceFile = ResolveAttachOriginalFlag(documentPreparationSettings.EmbedSourceFile, documentPreparationSettings.OutputPdfAFormat);
            }

            // ImportBodyAndAttachments puts the body first and ImportAttachmentsAndBody puts it
            // last. ImportOnlyAttachments, ImportOnlyBody, ImportNone and any value outside 0 to 4
            // fall through to AsReceived.
            if (importContentSetting == MessageConnectorSelectFactory.ImportBodyAndAttachments)
            {
                combinedViews[0].CombineOptions.CombineOrder = CombinedViewTypeCombineOptionsCombineOrder.BodyFirst;
            }
            else if (MessageConnectorSelectFactory.ImportAttachmentsAndBody == importContentSetting)
            {
                combinedViews[0].CombineOptions.CombineOrder = CombinedViewTypeCombineOptionsCombineOrder.BodyLast;
            }
            else
            {
                combinedViews[0].CombineOptions.CombineOrder = CombinedViewTypeCombineOptionsCombineOrder.AsReceived;
            }

            // The array always has two slots. When selectPdfForBody is null, the second slot stays
            // null and is returned that way.
            combinedViews[0].Select = new SelectType[2]; // one for All and one for Select the Body
            combinedViews[0].Select[0] = new SelectType();
            // selectPdf replaces the instance created on the line above, so slot 0 holds the
            // caller's object, or null if the caller passed null.
            combinedViews[0].Select[0] = selectPdf;
            if (selectPdfForBody != null)
            {
                combinedViews[0].Select[1] = selectPdfForBody;
            }

            return combinedViews;
        }

        /// <summary>
        /// Creates the select to convert Body (of tyes HTML and TEXT) into PDF or EML with message header.
        /// </summary>
        /// <param name="bodyWithMessageHeaderSetting">The message header type0 ExcludeMessageHeader, 1 IncludeMessageHeaderOfEmailAsPDF,
        /// 2 IncludeMessageHeaderOfEmbeddedEmailsAsPDF, 3 IncludeMessageHeaderOfEmailAsEML, 4 IncludeMessageHeaderOfEmbeddedEmailsAsEML.</param>
        /// <param name="documentPreparationSettings">PDF settings to use for the Import.</param>
        /// <returns>An instance of Select Type.</returns>
        public SelectType CreateSelectForBodyWithMessageHeader(int bodyWithMessageHeaderSetting, DocumentPreparationSettings documentPreparationSettings)
        {
            ConversionDetailsType convType = new ConversionDetailsType();
            SelectType selBody = new SelectType();

            if (documentPreparationSettings != null)
            {
                convType.PDFACompliance = TranslateOutputPdfFormat(documentPreparationSettings.OutputPdfAFormat);
                convType.AttachSourceFile = ResolveAttachOriginalFlag(documentPreparationSettings.EmbedSourceFile, documentPreparationSettings.OutputPdfAFormat);
            }

            // The select covers only the body. The three representations below cover binary,
            // non-binary and text bodies, so every body form gets the same header handling.
            selBody.ApplyTo = SelectTypeApplyTo.BODY;
            selBody.ApplyToSpecified = true;

            SelectTypeRepresentation selBinaryBody = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
            SelectTypeRepresentation selNonBinaryBody = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
            SelectTypeRepresentation selTextBody = this.CreateRepresentationForSelect(SelectTypeRepresentationType.TEXT);

            // Both "of email" settings, the PDF one (1) and the EML one (3), write the PDF header
            // value 1. What separates them is whether the block at the next condition adds a PDF
            // conversion.
            if (bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsPDF || bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsEML)
            {
                selBinaryBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsPDF;
                selNonBinaryBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsPDF;
                selTextBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsPDF;
            }
            else if (bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsPDF || bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsEML)
            {
                selBinaryBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsPDF;
                selNonBinaryBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsPDF;
                selTextBody.IncludeEmailHeader = (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsPDF;
            }

               // Only the PDF settings (1 and 2) set a PDF conversion. For the EML settings
               // ConvertTo stays unspecified, so the body is selected without conversion.
               if (bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmailAsPDF || bodyWithMessageHeaderSetting == (int)Bodywithmessageheader.IncludeMessageHeaderOfEmbeddedEmailsAsPDF)
            {
                selBinaryBody.ConvertToSpecified = true;
                selNonBinaryBody.ConvertToSpecified = true;
                selTextBody.ConvertToSpecified = true;
                selBinaryBody.ConvertTo = SelectTypeRepresentationConvertTo.PDF;
                selNonBinaryBody.ConvertTo = SelectTypeRepresentationConvertTo.PDF;
                selTextBody.ConvertTo = SelectTypeRepresentationConvertTo.PDF;
                // All three representations share one ConversionDetailsType instance, so a change
                // made to it through one of them shows in the others.
                selBinaryBody.ConversionDetails = convType;
                selNonBinaryBody.ConversionDetails = convType;
                selTextBody.ConversionDetails = convType;
            }

            // Representations are always added in binary, non-binary, text order, whatever setting
            // was given.
            selBody.Representation = new SelectTypeRepresentation[3];
            selBody.Representation[0] = selBinaryBody;
            selBody.Representation[1] = selNonBinaryBody;
            selBody.Representation[2] = selTextBody;

            return selBody;
        }

        /// <summary>
        /// Creates the select for textual representation of email.
        /// </summary>
        /// <returns>An instance of Select Type</returns>
        public SelectType CreateSelectForTextBody()
        {
            SelectType selTxtBody = new SelectType();
            selTxtBody.ApplyTo = SelectTypeApplyTo.BODY;
            selTxtBody.ApplyToSpecified = true;
            // PreferAlternativeText is an integer flag, where 1 asks for the text alternative of
            // the body. Only a TEXT representation is selected, with no conversion.
            selTxtBody.PreferAlternativeText = 1;
            SelectTypeRepresentation selTxtBodyRep = this.CreateRepresentationForSelect(SelectTypeRepresentationType.TEXT);
            selTxtBody.Representation = new SelectTypeRepresentation[1];
            selTxtBody.Representation[0] = selTxtBodyRep;

            return selTxtBody;
        }

        /// <summary>
        /// Creates the select for the root xml.
        /// </summary>
        /// <param name="destinationSettings">Email destination settings.</param>
        /// <returns>An instance of Select Type</returns>
        public SelectType CreateSelectForRootXml(EmailImportDestinationMappings destinationSettings)
        {
            SelectType selRootXml = new SelectType();
            // The root XML select applies to the whole message, whatever the import content
            // setting is.
            selRootXml.ApplyTo = SelectTypeApplyTo.ALL;
            selRootXml.ApplyToSpecified = true;
            selRootXml.Representation = new SelectTypeRepresentation[1];
            selRootXml.Representation[0] = this.CreateRepresentationForSelect(SelectTypeRepresentationType.ROOT_XML);

            // If the AllowImportFiles is not empty then we need to apply only to the specified extensions else we apply for all.
            if (destinationSettings?.AllowImportFiles?.Count > 0)
            {
                // Allowed types are joined with spaces and each gets a leading dot. For example,
                // "pdf" and ".tif" become ".pdf .tif".
                selRootXml.Representation[0].Extension = this.NormalizeExtensions(this.ReadExtensionsFromAllowFileTypes(destinationSettings.AllowImportFiles));
            }

            return selRootXml;
        }

        /// <summary>
        /// Creates the select to convert orginal attachments into PDF.
        /// </summary>
        /// <param name="importContentSetting">Value either ImportBodyAndAttachments, ImportAttachmentsAndBody, ImportOnlyAttachments, ImportOnlyBody or ImportNone.</param>
        /// <param name="destinationSettings">Email destination settings.</param>
        /// <param name="flattenPdfForms">A value indicating whether to flatten PDF forms.</param>
        /// <param name="doNormalizePdf">A value indicating whether to normalize PDF.</param>
        /// <param name="onlyImages">A value indicating whether to return only Images as Binaries</param>
        /// <param name="documentPreparationSettings">PDF settings to use for the Import.</param>
        /// <returns>An instance of Select Type.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public SelectType CreateSelectForOriginals(short importContentSetting, EmailImportDestinationMappings destinationSettings, bool flattenPdfForms, bool doNormalizePdf, bool onlyImages, DocumentPreparationSettings documentPreparationSettings)
        {
            SelectType selOrg = new SelectType();
            ConversionDetailsType convType = new ConversionDetailsType();
            // Here the flags come from the arguments, not from documentPreparationSettings.
            // documentPreparationSettings supplies only the PDF/A level and the embed flag.
            convType.EnableALCConversion = flattenPdfForms == true ? 1 : 0;
            convType.NormalizePdf = doNormalizePdf == true ? 1 : 0;

            if (documentPreparationSettings != null)
            {
                convType.PDFACompliance = TranslateOutputPdfFormat(documentPreparationSettings.OutputPdfAFormat);
                convType.AttachSourceFile = ResolveAttachOriginalFlag(documentPreparationSettings.EmbedSourceFile, documentPreparationSettings.OutputPdfAFormat);
            }

            // An empty string means no allow list. Every representation below then leaves
            // Extension unset and matches any extension.
            string exts = string.Empty;

            // When destinationSettings is not null and the AllowImportFiles collection is not empty, we need to set Extension part of the AllowImportFiles.
            if (destinationSettings != null && destinationSettings.AllowImportFiles?.Count > 0)
            {
                exts = this.NormalizeExtensions(this.ReadExtensionsFromAllowFileTypes(destinationSettings.AllowImportFiles));
            }

            // ImportContent sets ApplyTo. For ImportNone or an unknown value, ApplyToSpecified is
            // still true but ApplyTo keeps its default.
            this.UpdateSelectForImportContent(selOrg, importContentSetting);
            List<SelectTypeRepresentation> selReps = new List<SelectTypeRepresentation>();

            // When destinationSettings is not null, the AllowImportFiles collection is empty and the SkipImportingFiles has the data then we use them to set the Extension and apply the MinFileSize and MaxFileSize
            if (destinationSettings != null && destinationSettings.AllowImportFiles?.Count == 0)
            {
                this.CreateSelectForSkipImportFiles(destinationSettings, selReps);
            }

            // Reps for Images that are of Type BINARY_IMAGE. No need to convert to PDF for just image forms.
            if (onlyImages)
            {
                SelectTypeRepresentation selRepImageBody = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY_IMAGE);
                if (!string.IsNullOrEmpty(exts))
                {
                    selRepImageBody.Extension = exts;
                }

                // Only ConversionDetails is set, with no ConvertTo, so images are selected as they
                // are and not converted.
                selRepImageBody.ConversionDetails = convType;
                selReps.Add(selRepImageBody);

                selOrg.Representation = selReps.ToArray();
                return selOrg;
            }

            // When DoNormalizePDF or FlattenPDFForm is true then convert those file extensions to PDF .  ".PDF" only from the file extension.
            if (convType.EnableALCConversion == 1 || convType.NormalizePdf == 1)
            {
                SelectTypeRepresentation selRepPdf = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                selRepPdf.Extension = ".PDF";
                selRepPdf.ConversionDetails = convType;
                selRepPdf.ConvertTo = SelectTypeRepresentationConvertTo.PDF;
                selRepPdf.ConvertToSpecified = true;
                selReps.Add(selRepPdf);
            }

            // The binary, text and TCI representations share the same allow-list filter and
            // conversion details but set no ConvertTo.
            SelectTypeRepresentation selRepBin = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
            if (!string.IsNullOrEmpty(exts))
            {
                selRepBin.Extension = exts;
            }

            selRepBin.ConversionDetails = convType;
            selReps.Add(selRepBin);

            SelectTypeRepresentation selRepTextOrg = this.CreateRepresentationForSelect(SelectTypeRepresentationType.TEXT);
            if (!string.IsNullOrEmpty(exts))
            {
                selRepTextOrg.Extension = exts;
            }

            selRepTextOrg.ConversionDetails = convType;
            selReps.Add(selRepTextOrg);

            SelectTypeRepresentation selRepTciOrg = this.CreateRepresentationForSelect(SelectTypeRepresentationType.TCI);
            if (!string.IsNullOrEmpty(exts))
            {
                selRepTciOrg.Extension = exts;
            }

            selRepTciOrg.ConversionDetails = convType;
            selReps.Add(selRepTciOrg);

            // When the destinationSettings is not null, AllowImportFiles contains extensions, then we need to reject the refresentations if that is not in the AllowImportFile Extensions and create Attachment reps for same.
            if (!string.IsNullOrEmpty(exts))
            {
                this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.BINARY, selReps);
                this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.TEXT, selReps);
                this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.TCI, selReps);
            }

            selOrg.Representation = selReps.ToArray();
            return selOrg;
        }

        /// <summary>
        /// Adds representation for attachment when the represetation is not alowed to import as well as sets convert to null.
        /// </summary>
        /// <param name="representationType">The representation type.</param>
        /// <param name="reps">The representations.</param>
        private void AddRepresentationForAllowingAttachment(SelectTypeRepresentationType representationType, List<SelectTypeRepresentation> reps)
        {
            // Used with an allow list to keep parts of this type as plain attachments. ConvertTo
            // is set explicitly to NULL, binary references are turned off (0), and no Extension is
            // set, so the representation is not limited by extension.
            SelectTypeRepresentation attachmentRep = this.CreateRepresentationForSelect(representationType);
            attachmentRep.ConvertTo = SelectTypeRepresentationConvertTo.NULL;
            attachmentRep.ConvertToSpecified = true;
            attachmentRep.AcceptBinaryReference = 0;
            attachmentRep.Disposition = SelectTypeRepresentationDisposition.ATTACHMENT;
            reps.Add(attachmentRep);
        }

        /// <summary>
        /// Creates the select to convert orginal attachments into PDF, EML or TIFF depends on the value of SelectTypeRepresentationConvertTo.
        /// </summary>
        /// <param name="convertTo">The convert to representation.</param>
        /// <param name="importContentSetting">Import Content Setting that are IncludeBody and IncludeAttachments, IncludeAttachments and IncludeBody, IncludeOnlyAttachments, IncludeOnlyBody, IncludeNone.</param>
        /// <param name="flattenPdfForms">A value indicating whether to flatten PDF forms.</param>
        /// <param name="doNormalizePdf">A value indicating whether to normalize PDF.</param>
        /// <param name="doIncludeBinary">A value indicating whether to include binary representations also.</param>
        /// <param name="destinationSettings">Email destination settings.</param>
        /// <param name="doConvertImages">Should the Binary Image be converted to PDF.</param>
        /// <param name="documentPreparationSettings">PDF settings to use for the Import.</param>
        /// <returns>An instance of Select Type.</returns>
        public SelectType CreateSelectForConvertAttachments(SelectTypeRepresentationConvertTo convertTo, short importContentSetting, bool flattenPdfForms, bool doNormalizePdf, bool doIncludeBinary, EmailImportDestinationMappings destinationSettings, bool doConvertImages, DocumentPreparationSettings documentPreparationSettings)
        {
            SelectType select = new SelectType();
            ConversionDetailsType convType = new ConversionDetailsType();
            convType.EnableALCConversion = flattenPdfForms == true ? 1 : 0;
            convType.NormalizePdf = doNormalizePdf == true ? 1 : 0;

            if (documentPreparationSettings != null)
            {
                convType.PDFACompliance = TranslateOutputPdfFormat(documentPreparationSettings.OutputPdfAFormat);
                convType.AttachSourceFile = ResolveAttachOriginalFlag(documentPreparationSettings.EmbedSourceFile, documentPreparationSettings.OutputPdfAFormat);
            }

            string exts = string.Empty;

            // When destinationSettings is not null and the AllowImportFiles collection is not empty, we need to set Extension part of the AllowImportFiles.
            if (destinationSettings != null && destinationSettings.AllowImportFiles?.Count > 0)
            {
                exts = this.NormalizeExtensions(this.ReadExtensionsFromAllowFileTypes(destinationSettings.AllowImportFiles));
            }

            // Representation order is fixed: skip-import rules, then skip-conversion rules, then
            // the non-image and non-binary conversions, then the optional binary one, and finally
            // the attachment fallbacks.
            List<SelectTypeRepresentation> selReps = new List<SelectTypeRepresentation>();

            this.UpdateSelectForImportContent(select, importContentSetting);

            // When PrepareEmailForImport is provided, all the mappings needs to be checked for file types to Skip and Skip Conversion. Based on this change will be updated in the select for those specific conversions or import needs to be skipped.
            if (destinationSettings != null && destinationSettings.AllowImportFiles?.Count == 0)
            {
                // Skip or do attchment for specific file types from the SkipImportingFiles
                this.CreateSelectForSkipImportFiles(destinationSettings, selReps);

                // Skip or do attchment for specific file types from the SkipConversionFiles
                this.CreateSelectForSkipConversionFiles(documentPreparationSettings, selReps);
            }

            // Non-image binaries and non-binary parts are always converted to convertTo. Images
            // are converted only through the optional binary representation below.
            SelectTypeRepresentation selRepNonImage = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY_nonIMAGE);
            if (!string.IsNullOrEmpty(exts))
            {
                selRepNonImage.Extension = exts;
            }

            selRepNonImage.ConvertTo = convertTo;
            selRepNonImage.ConvertToSpecified = true;
            selRepNonImage.ConversionDetails = convType;

            SelectTypeRepresentation selRepNonImageNonBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
            if (!string.IsNullOrEmpty(exts))
            {
                selRepNonImageNonBinary.Extension = exts;
            }

            selRepNonImageNonBinary.ConvertTo = convertTo;
            selRepNonImageNonBinary.ConvertToSpecified = true;
            selRepNonImageNonBinary.ConversionDetails = convType;
            selReps.Add(selRepNonImage);
            selReps.Add(selRepNonImageNonBinary);

            // With doIncludeBinary false, no representation covers image binaries and
            // doConvertImages has no effect.
            if (doIncludeBinary)
            {
                SelectTypeRepresentation selRepImage = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                if (!string.IsNullOrEmpty(exts))
                {
                    selRepImage.Extension = exts;
                }

                selReps.Add(selRepImage);

                // When doConvertImages is false, the binary representation is added without
                // ConvertTo or ConversionDetails, so images are kept unconverted.
                if (doConvertImages)
                {
                    selRepImage.ConvertTo = convertTo;
                    selRepImage.ConvertToSpecified = true;
                    selRepImage.ConversionDetails = convType;
                }
            }

            // Attachments for specified file types will be selected and attachment should be done for file types that are not on the AllowImportList
            if (!string.IsNullOrEmpty(exts))
            {
                // The binary attachment fallback is added only when the binary representation was
                // added above, so every converting representation gets a matching fallback.
                if (doIncludeBinary)
                {
                    this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.BINARY, selReps);
                }

                this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.BINARY_nonIMAGE, selReps);
                this.AddRepresentationForAllowingAttachment(SelectTypeRepresentationType.nonBINARY, selReps);
            }

            select.Representation = selReps.ToArray();
            return select;
        }

        /// <summary>
        /// Reads the allowed attachment extensions from the email destination settings.
        /// </summary>
        /// <param name="allowFileTypes">Collection of allowed file types</param>
        /// <returns>Read the extensions seperated by blank.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "No need to localize the fileType")]
        public string ReadExtensionsFromAllowFileTypes(StringCollection allowFileTypes)
        {
            // Each entry is followed by a space and the end is trimmed, so "pdf", "doc" gives "pdf
            // doc". A null or empty collection gives an empty string.
            string exts = string.Empty;
            if (allowFileTypes != null)
            {
                foreach (var fileType in allowFileTypes)
                {
                    exts += fileType + " ";
                }
            }

            return exts.Trim();
        }

        /// <summary>
        /// Reads the extensions from the document preparation settings skip conversion files info.
        /// </summary>
        /// <param name="skipFileInfoList">The skip file info list.</param>
        /// <returns>Returns extensions seperated by blank</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "Localization is not required")]
        public string ReadExtensionsFromSkipFileInfo(SkipFileInfoCollection skipFileInfoList)
        {
            // Joins FileExtension values with single spaces. Size and operator are ignored, so it
            // suits only entries without a size.
            string exts = string.Empty;
            if (skipFileInfoList != null)
            {
                foreach (var item in skipFileInfoList)
                {
                    exts += item.FileExtension + " ";
                }
            }

            return exts.Trim();
        }

        /// <summary>
        /// Normalizes the extensions with . (dot).
        /// </summary>
        /// <param name="extensionsToFix">The extensions to fix.</param>
        /// <returns>Returns extensions by attaching . (dot)to the extensions if the extension is not already prefixed with .</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public string NormalizeExtensions(string extensionsToFix)
        {
            // Null or empty input gives an empty string, which callers treat as "no extension
            // filter".
            if (string.IsNullOrEmpty(extensionsToFix))
            {
                return string.Empty;
            }

            string[] exts = extensionsToFix.Split(' ');
            if (exts != null && exts.Length != 0)
            {
                // Entries without a leading dot get one. For example, "pdf .doc" becomes ".pdf
                // .doc". Existing dots are kept, and the original order and spacing are kept.
                for (int ext = 0; ext <= exts.Length - 1; ext++)
                {
                    if (!exts[ext].StartsWith(".", StringComparison.OrdinalIgnoreCase))
                    {
                        exts[ext] = "." + exts[ext];
                    }
                }

                return string.Join(" ", exts);
            }

            return extensionsToFix;
        }

        /// <summary>
        /// Normalize delimiter to blank.
        /// </summary>
        /// <param name="value">The string to normalize.</param>
        /// <returns>Returns value after removing unwanted delimitters (, and ;) to empty</returns>
        public string NormalizeDelimiterToBlank(string value)
        {
            // Commas and semicolons become spaces, and one pass then folds double spaces. For
            // example, "pdf, doc;tif" becomes "pdf  doc tif" and then "pdf doc tif".
            return this.NormalizeDelimiter(value, new string[] { ",", ";" }, " ").Replace("  ", " ");
        }

        /// <summary>
        /// Normalize delimiter to comma.
        /// </summary>
        /// <param name="value">The string to normalize.</param>
        /// <returns>Returns value after removing unwanted delimitters (blank and ;) , after normalized to ,</returns>
        public string NormalizeDelimiterToComma(string value)
        {
            // Spaces and semicolons become commas, and one pass then folds double commas. For
            // example, "pdf, doc" becomes "pdf,,doc" and then "pdf,doc".
            return this.NormalizeDelimiter(value, new string[] { " ", ";" }, ",").Replace(",,", ",");
        }

        /// <summary>
        /// Normalize delimiter.
        /// </summary>
        /// <param name="value">The string to normalize.</param>
        /// <param name="delimitersOld">The old delimiters.</param>
        /// <param name="delimiterNew">The new delimiter.</param>
        /// <returns>Returns the normalized delimiters.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private string NormalizeDelimiter(string value, string[] delimitersOld, string delimiterNew)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            if (delimitersOld == null || delimitersOld.Length == 0)
            {
                return value;
            }

            // Each delimiter is replaced in turn on the result of the previous one, so the order
            // of delimitersOld affects the intermediate string.
            foreach (string old in delimitersOld)
            {
                value = value.Replace(old, delimiterNew);
            }

            return value;
        }

        /// <summary>
        /// Updates the select based on the import content setting.
        /// </summary>
        /// <param name="select">The select.</param>
        /// <param name="importContentSetting">The import content setting.</param>
        private void UpdateSelectForImportContent(SelectType select, short importContentSetting)
        {
            select.ApplyToSpecified = true;
            // 0 and 1 differ only in combine order elsewhere. Here both select ALL. 2 selects
            // ATTACHMENT and 3 selects BODY. 4 has no case.
            switch (importContentSetting)
            {
                case 0:
                    select.ApplyTo = SelectTypeApplyTo.ALL;
                    break;
                case 1:
                    select.ApplyTo = SelectTypeApplyTo.ALL;
                    break;
                case 3:
                    select.ApplyTo = SelectTypeApplyTo.BODY;
                    break;
                case 2:
                    select.ApplyTo = SelectTypeApplyTo.ATTACHMENT;
                    break;
            }
        }

        /// <summary>
        /// Creates the representation for select.
        /// </summary>
        /// <param name="representationType">Type of the representation.</param>
        /// <returns>An instance of SelectTypeRepresentation</returns>
        private SelectTypeRepresentation CreateRepresentationForSelect(SelectTypeRepresentationType representationType)
        {
            // Every representation starts as an ORIGINAL rank with binary references accepted (1).
            // Callers override only what differs.
            return new SelectTypeRepresentation()
            {
                Type = representationType,
                TypeSpecified = true,
                Rank = SelectTypeRepresentationRank.ORIGINAL,
                RankSpecified = true,
                AcceptBinaryReference = 1
            };
        }

        /// <summary>
        /// Creates the select for skip conversion files, when the SkipConversionFiles collection contains data.
        /// </summary>
        /// <param name="documentPreparationSettings">The document preparation settings.</param>
        /// <param name="selectRepresentations">The select representations.</param>
        private void CreateSelectForSkipConversionFiles(DocumentPreparationSettings documentPreparationSettings, List<SelectTypeRepresentation> selectRepresentations)
        {
            // Rules with a size become one binary and one non-binary representation per entry.
            // Rules without a size are merged into a single pair that shares a space-separated
            // extension list.
            if (documentPreparationSettings?.SkipConversionFiles?.Count > 0)
            {
                ////Need to add max 1 byte to the given FileSize  to add as MaxFileSize or MinFileSize.
                long sizeToAdd = 1;

                SkipFileInfoCollection skipWithSize = new SkipFileInfoCollection();
                SkipFileInfoCollection skipWithoutSize = new SkipFileInfoCollection();

                skipWithSize.AddRange(documentPreparationSettings.SkipConversionFiles.Where(s => s.Size != 0));
                skipWithoutSize.AddRange(documentPreparationSettings.SkipConversionFiles.Where(s => s.Size == 0));

                if (skipWithSize?.Count > 0)
                {
                    foreach (var skip in skipWithSize)
                    {
                        SelectTypeRepresentation selRepBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                        // ConvertTo is left unspecified, so matching files are selected as they
                        // are. That is how conversion is skipped while the file is still imported.
                        selRepBinary.ConvertToSpecified = false;
                        selRepBinary.AcceptBinaryReference = 1;
                        // ".*" means any extension, so Extension is left unset and only the size
                        // bound limits the match.
                        if (string.Compare(skip.FileExtension, ".*", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            selRepBinary.Extension = skip.FileExtension;
                        }

                        // Any operator other than Greater or Less sets no bound, and such an entry
                        // matches every file of its extension.
                        if (skip.OperatorValue == DocumentConversionOperatorType.GreaterThan && skip.Size != 0)
                        {
                            selRepBinary.MinFileSize = skip.Size + sizeToAdd;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.LessThan && skip.Size != 0)
                        {
                            selRepBinary.MaxFileSize = skip.Size - sizeToAdd;
                        }

                        selectRepresentations.Add(selRepBinary);

                        SelectTypeRepresentation selRepNonBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
                        selRepNonBinary.ConvertToSpecified = false;
                        selRepNonBinary.AcceptBinaryReference = 1;

                        if (string.Compare(skip.FileExtension, ".*", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            selRepNonBinary.Extension = skip.FileExtension;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.GreaterThan && skip.Size != 0)
                        {
                            selRepNonBinary.MinFileSize = skip.Size + sizeToAdd;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.LessThan && skip.Size != 0)
                        {
                            selRepNonBinary.MaxFileSize = skip.Size - sizeToAdd;
                        }

                        selectRepresentations.Add(selRepNonBinary);
                    }
                }

                if (skipWithoutSize?.Count > 0)
                {
                    string extsSkipConv = string.Empty;
                    // Entries without a size match by extension only. For example, "doc" and
                    // ".txt" become ".doc .txt".
                    extsSkipConv = this.NormalizeExtensions(this.ReadExtensionsFromSkipFileInfo(skipWithoutSize));

                    SelectTypeRepresentation selRepBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                    selRepBinary.ConvertToSpecified = false;
                    selRepBinary.Extension = extsSkipConv;
                    selRepBinary.AcceptBinaryReference = 1;

                    selectRepresentations.Add(selRepBinary);

                    SelectTypeRepresentation selRepNonBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
                    selRepNonBinary.ConvertToSpecified = false;
                    selRepNonBinary.Extension = extsSkipConv;
                    selRepNonBinary.AcceptBinaryReference = 1;

                    selectRepresentations.Add(selRepNonBinary);
                }
            }
        }

        /// <summary>
        /// Creates the select for skip import files.
        /// </summary>
        /// <param name="destinationSettings">The destination settings.</param>
        /// <param name="selectRepresentations">The select representations.</param>
        private void CreateSelectForSkipImportFiles(EmailImportDestinationMappings destinationSettings, List<SelectTypeRepresentation> selectRepresentations)
        {
            // The structure mirrors the skip-conversion rules, but here ConvertTo is set
            // explicitly to NULL and no attachment disposition is set. This is the form used to
            // leave matching files out of the import.
            if (destinationSettings?.SkipImportingFiles?.Count > 0)
            {
                ////Need to add max 1 byte to the given FileSize  to add as MaxFileSize or MinFileSize.
                long sizeToAdd = 1;

                SkipFileInfoCollection skipWithSize = new SkipFileInfoCollection();
                SkipFileInfoCollection skipWithoutSize = new SkipFileInfoCollection();

                skipWithSize.AddRange(destinationSettings.SkipImportingFiles.Where(s => s.Size != 0));
                skipWithoutSize.AddRange(destinationSettings.SkipImportingFiles.Where(s => s.Size == 0));

                if (skipWithSize?.Count > 0)
                {
                    foreach (var skip in skipWithSize)
                    {
                        SelectTypeRepresentation selRepBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                        selRepBinary.ConvertTo = SelectTypeRepresentationConvertTo.NULL;
                        selRepBinary.ConvertToSpecified = true;

                        if (string.Compare(skip.FileExtension, ".*", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            selRepBinary.Extension = skip.FileExtension;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.GreaterThan && skip.Size != 0)
                        {
                            // Same exclusive bound as for conversion: "Greater 500" gives
                            // MinFileSize 501.
                            selRepBinary.MinFileSize = skip.Size + sizeToAdd;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.LessThan && skip.Size != 0)
                        {
                            // "Less 500" gives MaxFileSize 499.
                            selRepBinary.MaxFileSize = skip.Size - sizeToAdd;
                        }

                        selRepBinary.AcceptBinaryReference = 1;

                        selectRepresentations.Add(selRepBinary);

                        SelectTypeRepresentation selRepNonBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
                        selRepNonBinary.ConvertTo = SelectTypeRepresentationConvertTo.NULL;
                        selRepNonBinary.ConvertToSpecified = true;

                        if (string.Compare(skip.FileExtension, ".*", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            selRepNonBinary.Extension = skip.FileExtension;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.GreaterThan && skip.Size != 0)
                        {
                            selRepNonBinary.MinFileSize = skip.Size + sizeToAdd;
                        }

                        if (skip.OperatorValue == DocumentConversionOperatorType.LessThan && skip.Size != 0)
                        {
                            selRepNonBinary.MaxFileSize = skip.Size - sizeToAdd;
                        }

                        selRepNonBinary.AcceptBinaryReference = 1;

                        selectRepresentations.Add(selRepNonBinary);
                    }
                }

                if (skipWithoutSize?.Count > 0)
                {
                    string extsSkipImport = string.Empty;
                    // All size-free skip entries share one extension list, so a single pair of
                    // representations excludes them all.
                    extsSkipImport = this.NormalizeExtensions(this.ReadExtensionsFromSkipFileInfo(skipWithoutSize));

                    SelectTypeRepresentation selRepBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.BINARY);
                    selRepBinary.ConvertTo = SelectTypeRepresentationConvertTo.NULL;
                    selRepBinary.ConvertToSpecified = true;
                    selRepBinary.Extension = extsSkipImport;
                    selRepBinary.AcceptBinaryReference = 1;

                    selectRepresentations.Add(selRepBinary);

                    SelectTypeRepresentation selRepNonBinary = this.CreateRepresentationForSelect(SelectTypeRepresentationType.nonBINARY);
                    selRepNonBinary.ConvertTo = SelectTypeRepresentationConvertTo.NULL;
                    selRepNonBinary.ConvertToSpecified = true;
                    selRepNonBinary.Extension = extsSkipImport;
                    selRepNonBinary.AcceptBinaryReference = 1;

                    selectRepresentations.Add(selRepNonBinary);
                }
            }
        }

        /// <summary>
        /// Reads the input PDF conversion options and determine the value for the AttachSourceFile to use in message connector conversion call.
        /// </summary>
        /// <param name="flag">The embed source file flag.</param>
        /// <param name="format">The output Pdf/A format.</param>
        /// <returns>The value of the AttachSourceFile property used by the message connector conversion call.</returns>
        private int ResolveAttachOriginalFlag(bool flag, DocumentConversionOutputPdfAFormat format)
        {
            ////When embedding original is enabled, it should only apply to the following output PDF/A format types.
            switch (format)
            {
                case DocumentConversionOutputPdfAFormat.Pdfa3a:
                case DocumentConversionOutputPdfAFormat.Pdfa3b:
                case DocumentConversionOutputPdfAFormat.Pdfa3u:
                    return flag == true ? 1 : 0;
            }
        
            return 0;
        }

        /// <summary>
        /// Translate output PDF/A format from the TA product to the value used in the message connector conversion call.
        /// </summary>
        /// <param name="format">The TA PDF/A format.</param>
        /// <returns>The translated PDF/A format.</returns>
        private ConversionDetailsTypePDFACompliance TranslateOutputPdfFormat(DocumentConversionOutputPdfAFormat format)
        {
            // Each format maps one to one onto the service enum. Any value not listed falls back
            // to PDFA1b, not to plain PDF.
            switch (format)
            {
                case DocumentConversionOutputPdfAFormat.Pdf:
                    return ConversionDetailsTypePDFACompliance.PDF;
                case DocumentConversionOutputPdfAFormat.Pdfa1a:
                    return ConversionDetailsTypePDFACompliance.PDFA1a;
                case DocumentConversionOutputPdfAFormat.Pdfa1b:
                    return ConversionDetailsTypePDFACompliance.PDFA1b;
                case DocumentConversionOutputPdfAFormat.Pdfa2a:
                    return ConversionDetailsTypePDFACompliance.PDFA2a;
                case DocumentConversionOutputPdfAFormat.Pdfa2b:
                    return ConversionDetailsTypePDFACompliance.PDFA2b;
                case DocumentConversionOutputPdfAFormat.Pdfa2u:
                    return ConversionDetailsTypePDFACompliance.PDFA2u;
                case DocumentConversionOutputPdfAFormat.Pdfa3a:
                    return ConversionDetailsTypePDFACompliance.PDFA3a;
                case DocumentConversionOutputPdfAFormat.Pdfa3b:
                    return ConversionDetailsTypePDFACompliance.PDFA3b;
                case DocumentConversionOutputPdfAFormat.Pdfa3u:
                    return ConversionDetailsTypePDFACompliance.PDFA3u;
                default:
                    return ConversionDetailsTypePDFACompliance.PDFA1b;
            }
        }
    }
}
